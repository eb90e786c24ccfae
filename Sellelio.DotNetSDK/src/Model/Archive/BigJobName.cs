/*
 * Names for large archive jobs. The numbers have gaps, so keep the listed values exactly.
 */
namespace Sellelio.DotNetSDK.Model.Archive
{
    public enum BigJobName
    {
        MERGE = 1,
        ARRANGE = 2,
        REINDEX = 3,
        BACKUP = 4,
        REACTIVE = 5,
        COMPUTE = 11,
        UPDATE_TABLE = 21,
        REMOVE_TABLE = 22
    }
}
