/*
 * Reasons for a change to a tag or a table. The values start at 1, so 0 names no reason.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// Tag更改原因
    /// </summary>
    public enum TagChangeReason
    {
        TAG_CREATED = 1,
        TAG_UPDATED = 2,
        TAG_REMOVED = 3,
        TAG_RECOVERD = 4,
        TAG_PURGED = 5,
        TAB_UPDATED = 6,
        TAB_REMOVED = 7
    }
}
