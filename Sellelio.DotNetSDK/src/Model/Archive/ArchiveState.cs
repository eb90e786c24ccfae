/*
 * Archive states, numbered 0 to 3, with INVALID as the zero default.
 */
namespace Sellelio.DotNetSDK.Model.Archive
{
    public enum ArchiveState
    {
        INVALID = 0,
        ACTIVED = 1,
        NORMAL = 2,
        READONLY = 3
    }
}
