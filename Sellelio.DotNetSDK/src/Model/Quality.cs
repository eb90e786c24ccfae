/*
 * Quality codes run from 0 to 7. OPC and USER sit in higher bits, at 0x100 and 0x200.
 */
namespace Sellelio.DotNetSDK.Model
{
    public enum Quality
    {
        GOOD = 0,
        NODATA = 1,
        CREATED = 2,
        SHUTDOWN = 3,
        CALCOFF = 4,
        BAD = 5,
        DIVBYZERO = 6,
        REMOVED = 7,
        OPC = 0x100,
        USER = 0x200
    }
}
