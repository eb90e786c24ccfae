/*
 * Progress states of a large job: done, in progress or cancelled.
 */
namespace Sellelio.DotNetSDK.Model.Archive
{
    public enum BigJobState
    {
        BIGJOBDONE = 0,
        BIGJOBISDOING =1,
        BIGJOBCANCEL =2,
    }
}
