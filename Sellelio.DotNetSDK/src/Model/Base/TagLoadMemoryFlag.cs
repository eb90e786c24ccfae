namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// These are bit flags that are meant to be ORed together to pick which point fields get
    /// loaded. Base fields take bits 0 to 12, and LOAD_BASE_POINT (0x1FFF) is all thirteen of them.
    /// Scan fields take bits 16 to 27, and LOAD_SCAN_POINT (0xFFF0000) is all twelve of them. Bits
    /// 13 to 15 are not used, which is why LOAD_ALL_POINT is 0x1FFF | 0xFFF0000 = 0xFFF1FFF.
    /// LOAD_EMPTY_POINT is 0 and sets no bits, so ORing it into a mask has no effect. A new base or
    /// scan flag must also be added to its group mask and to LOAD_ALL_POINT. The enum has no
    /// [Flags] attribute, so ToString on a combined mask such as 0x0006 prints the number, not
    /// member names.
    /// </summary>
    public enum TagLoadMemoryFlag
    {
        // define LOAD_EMPTY_POINT (0x0000)
        LOAD_EMPTY_POINT = 0x0000,
        // define LOAD_TABLE_DOT_TAG (0x0001)
        LOAD_TABLE_DOT_TAG = 0x0001,
        // define LOAD_DESC (0x0002)
        LOAD_DESC = 0x0002,
        // define LOAD_UNIT (0x0004)
        LOAD_UNIT = 0x0004,
        // define LOAD_CHANGER (0x0008)
        LOAD_CHANGER = 0x0008,
        // define LOAD_CREATOR (0x0010)
        LOAD_CREATOR = 0x0010,
        // define LOAD_LOWLIMIT (0x0020)
        LOAD_LOWLIMIT = 0x0020,
        // define LOAD_HIGHLIMIT (0x0040)
        LOAD_HIGHLIMIT = 0x0040,
        // define LOAD_TYPICAL (0x0080)
        LOAD_TYPICAL = 0x0080,
        // define LOAD_CHANGEDATE (0x0100)
        LOAD_CHANGEDATE = 0x0100,
        // define LOAD_CREATEDATE (0x0200)
        LOAD_CREATEDATE = 0x0200,
        // define LOAD_DIGITS (0x0400)
        LOAD_DIGITS = 0x0400,
        // define LOAD_COMPDEVPERCENT (0x0800)
        LOAD_COMPDEVPERCENT = 0x0800,
        // define LOAD_EXCDEVPERCENT (0x1000)
        LOAD_EXCDEVPERCENT = 0x1000,


        // define LOAD_SOURCE (0x10000)
        LOAD_SOURCE = 0x10000,
        // define LOAD_SCAN (0x20000)
        LOAD_SCAN = 0x20000,
        // define LOAD_INSTRUMENT (0x40000)
        LOAD_INSTRUMENT = 0x40000,
        // define LOAD_LOCATION1 (0x80000)
        LOAD_LOCATION1 = 0x80000,
        // define LOAD_LOCATION2 (0x100000)
        LOAD_LOCATION2 = 0x100000,
        // define LOAD_LOCATION3 (0x200000)
        LOAD_LOCATION3 = 0x200000,
        // define LOAD_LOCATION4 (0x400000)
        LOAD_LOCATION4 = 0x400000,
        // define LOAD_LOCATION5 (0x800000)
        LOAD_LOCATION5 = 0x800000,
        // define LOAD_USERINT1 (0x1000000)
        LOAD_USERINT1 = 0x1000000,
        // define LOAD_USERINT2 (0x2000000)
        LOAD_USERINT2 = 0x2000000,
        // define LOAD_USERREAL1 (0x4000000)
        LOAD_USERREAL1 = 0x4000000,
        // define LOAD_USERREAL2 (0x8000000)
        LOAD_USERREAL2 = 0x8000000,

        //{{{{define LOAD_BASE_POINT (0x1FFF)
        LOAD_BASE_POINT = 0x1FFF,
        //}}}}

        //{{{{define LOAD_SCAN_POINT (0xFFF0000)
        LOAD_SCAN_POINT = 0xFFF0000,
        //}}}}

        //{{{{define LOAD_ALL_POINT (0xFFF1FFF)
        LOAD_ALL_POINT = 0xFFF1FFF
        //}}}}
    }
}
