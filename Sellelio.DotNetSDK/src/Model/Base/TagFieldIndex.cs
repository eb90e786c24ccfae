namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// Field indices fall into four groups: base fields from 0, scan fields from 0x1000, calc
    /// fields from 0x2000 and snapshot fields from 0x3000. The high nibble of the low 16 bits picks
    /// the group, so 0x1003 is the fourth scan field. Each *_FIRST marker equals the first real
    /// member of its group. Each *_LAST marker is one past the group's last member, so a group
    /// holds i where FIRST &lt;= i &lt; LAST, and LAST - FIRST gives its size: base is 30 - 0 = 30,
    /// scan is 0x100c - 0x1000 = 12, calc is 4 and snapshot is 3. A new field goes directly before
    /// its group's LAST marker, and that marker must then go up by one, or range checks will skip
    /// the new field. Because each FIRST marker shares its value with a real member
    /// (INDEX_BASE_FIRST and INDEX_TAG are both 0), Enum.ToString and Enum.GetName may return
    /// either name for that value.
    /// </summary>
    public enum TagFieldIndex
    {
        //{{{{ define INDEX_BASE_FIRST (0)
        INDEX_BASE_FIRST = 0,
        //}}}}

        // define INDEX_TAG (0)
        INDEX_TAG = 0,
        // define INDEX_ID (1)
        INDEX_ID = 1,
        // define INDEX_TYPE (2)
        INDEX_TYPE = 2,
        // define INDEX_TABLE (3)
        INDEX_TABLE = 3,
        // define INDEX_DESC (4)
        INDEX_DESC = 4,
        // define INDEX_UNIT (5)
        INDEX_UNIT = 5,
        // define INDEX_ARCHIVE (6)
        INDEX_ARCHIVE = 6,
        // define INDEX_DIGITS (7)
        INDEX_DIGITS = 7,
        // define INDEX_SHUTDOWN (8)
        INDEX_SHUTDOWN = 8,
        // define INDEX_LOWLIMIT (9)
        INDEX_LOWLIMIT = 9,
        // define INDEX_HIGHLIMIT (10)
        INDEX_HIGHLIMIT = 10,
        // define INDEX_STEP (11)
        INDEX_STEP = 11,
        // define INDEX_TYPICAL (12)
        INDEX_TYPICAL = 12,
        // define INDEX_COMPRESS (13)
        INDEX_COMPRESS = 13,
        // define INDEX_COMPDEV (14)
        INDEX_COMPDEV = 14,
        // define INDEX_COMPDEVPERCENT (15)
        INDEX_COMPDEVPERCENT = 15,
        // define INDEX_COMPTIMEMAX (16)
        INDEX_COMPTIMEMAX = 16,
        // define INDEX_COMPTIMEMIN (17)
        INDEX_COMPTIMEMIN = 17,
        // define INDEX_EXCDEV (18)
        INDEX_EXCDEV = 18,
        // define INDEX_EXCDEVPERCENT (19)
        INDEX_EXCDEVPERCENT = 19,
        // define INDEX_EXCTIMEMAX (20)
        INDEX_EXCTIMEMAX = 20,
        // define INDEX_EXCTIMEMIN (21)
        INDEX_EXCTIMEMIN = 21,
        // define INDEX_CLASSOF (22)
        INDEX_CLASSOF = 22,
        // define INDEX_CHANGEDATE (23)
        INDEX_CHANGEDATE = 23,
        // define INDEX_CHANGER (24)
        INDEX_CHANGER = 24,
        // define INDEX_CREATEDATE (25)
        INDEX_CREATEDATE = 25,
        // define INDEX_CREATOR (26)
        INDEX_CREATOR = 26,
        // define INDEX_MIRROR (27)
        INDEX_MIRROR = 27,
        // define INDEX_MS (28)
        INDEX_MS = 28,
        // define INDEX_FULLNAME (29)
        INDEX_FULLNAME = 29,
        //{{{{ define INDEX_BASE_LAST (30)
        INDEX_BASE_LAST = 30,
        //}}}}

        //{{{{ define INDEX_SCAN_FIRST (0x1000)
        INDEX_SCAN_FIRST = 0x1000,
        //}}}}

        // define INDEX_SOURCE (0x1000)
        INDEX_SOURCE = 0x1000,
        // define INDEX_SCAN (0x1001)
        INDEX_SCAN = 0x1001,
        // define INDEX_INSTRUMENT (0x1002)
        INDEX_INSTRUMENT = 0x1002,
        // define INDEX_LOCATION1 (0x1003)
        INDEX_LOCATION1 = 0x1003,
        // define INDEX_LOCATION2 (0x1004)
        INDEX_LOCATION2 = 0x1004,
        // define INDEX_LOCATION3 (0x1005)
        INDEX_LOCATION3 = 0x1005,
        // define INDEX_LOCATION4 (0x1006)
        INDEX_LOCATION4 = 0x1006,
        // define INDEX_LOCATION5 (0x1007)
        INDEX_LOCATION5 = 0x1007,
        // define INDEX_USERINT1 (0x1008)
        INDEX_USERINT1 = 0x1008,
        // define INDEX_USERINT2 (0x1009)
        INDEX_USERINT2 = 0x1009,
        // define INDEX_USERREAL1 (0x100a)
        INDEX_USERREAL1 = 0x100a,
        // define INDEX_USERREAL2 (0x100b)
        INDEX_USERREAL2 = 0x100b,

        //{{{{ define INDEX_SCAN_LAST (0x100c)
        INDEX_SCAN_LAST = 0x100c,
        //}}}}

        //{{{{ define INDEX_CALC_FIRST (0x2000)
        INDEX_CALC_FIRST = 0x2000,
        //}}}}

        // define INDEX_EQUATION (0x2000)
        INDEX_EQUATION = 0x2000,
        // define INDEX_TRIGGER (0x2001)
        INDEX_TRIGGER = 0x2001,
        // define INDEX_TIMECOPY (0x2002)
        INDEX_TIMECOPY = 0x2002,
        // define INDEX_PERIOD (0x2003)
        INDEX_PERIOD = 0x2003,

        //{{{{ define INDEX_CALC_LAST (0x2004)
        INDEX_CALC_LAST = 0x2004,
        //}}}}

        //{{{{ define INDEX_SNAPSHOT_FIRST (0x3000)
        INDEX_SNAPSHOT_FIRST = 0x3000,
        //}}}}

        // define INDEX_TIMESTAMP (0x3000)
        INDEX_TIMESTAMP = 0x3000,
        // define INDEX_VALUE (0x3001)
        INDEX_VALUE = 0x3001,
        // define INDEX_QUALITY (0x3002)
        INDEX_QUALITY = 0x3002,

        //{{{{ define INDEX_SNAPSHOT_LAST (0x3003)
        INDEX_SNAPSHOT_LAST = 0X3003,
        //}}}}

    };
}
