/*
 * Sort keys for base data: by table, by tag or by id.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    public enum DataSort
    {
        TABLE = 0,
        TAG = 1,
        ID = 2
    }
}
