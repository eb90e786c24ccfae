namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// DESCEND, CASE_SENSITIVE and RECYCLED are separate bits, so they can be ORed together. For
    /// example, 3 means descending and case sensitive. DEFAULT is 0 and sets none of them, which
    /// means ascending and not case sensitive.
    /// </summary>
    public enum TagSortFlag
    {
        /* define DEFAULT */
        DEFAULT = 0,
        /* define DESCEND */
        DESCEND = 1,
        /* define CASE_SENSITIVE */
        CASE_SENSITIVE = 2,
        /* define RECYCLED */
        RECYCLED = 4
    }
}
