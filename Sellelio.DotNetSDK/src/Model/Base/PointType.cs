/*
 * Point kinds, where Every is -1 and lies outside 0, 1, 2 and 4.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    public enum PointType
    {
        Every =-1,
        BASE = 0,
        SCAN = 1,
        CALC =2,
        ALARM =4
    }
}
