/*
 * Process names numbered 1 to 4, where FIRST shares HISTORIAN's value.
 */
namespace Sellelio.DotNetSDK.Model.Archive
{
    public enum ProcessName
    {
        FIRST = HISTORIAN,
        HISTORIAN = 1,
        EQUATION = 2,
        BASE = 3,
        LAST = 4
    }
}
