/*
 * Callback type for tag changes; it passes the affected ids and the reason.
 */
using Sellelio.DotNetSDK.Model.Base;
namespace Sellelio.DotNetSDK.Model
{
    public delegate void TagsChangeDelegate(int[] ids, TagChangeReason reason);
}
