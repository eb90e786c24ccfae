/*
 * Time precision for a point: whole seconds or milliseconds.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    public enum PointTimePoke
    {
        SECOND = 0,
        MILLISESECOND = 1,
    }
}
