/*
 * Search field codes run in sequence from 0 to 40. Some of them are marker pairs that enclose a
 * group of fields.
 */
namespace Sellelio.DotNetSDK.Model.Base
{
    /// <summary>
    /// Search mask 搜索掩码
    /// </summary>
    public enum SearchMask
    {
        SEARCH_NULL = 0,
        SEARCH_COMPDEV = 1,
        SEARCH_COMPMAX = 2,
        SEARCH_COMPMIN = 3,
        SEARCH_EXCDEV = 4,
        SEARCH_EXCMAX = 5,
        SEARCH_EXCMIN = 6,
        SEARCH_SUMMARY = 7,
        SEARCH_MIRROR = 8,
        SEARCH_COMPRESS = 9,
        SEARCH_STEP = 10,
        SEARCH_SHUTDOWN = 11,
        SEARCH_ARCHIVE = 12,
        SEARCH_CHANGER = 13,
        SEARCH_CREATOR = 14,
        SEARCH_LOWLIMIT = 15,
        SEARCH_HIGHLIMIT = 16,
        SEARCH_TYPICAL = 17,
        SEARCH_CHANGEDATE = 18,
        SEARCH_CREATEDATE = 19,
        SEARCH_DIGITS = 20,
        SEARCH_COMPDEVPERCENT = 21,
        SEARCH_EXCDEVPERCENT = 22,
        /// <summary>
        /// SEARCH_SCAN_BEGIN and SEARCH_SCAN_END enclose codes 24 to 33. New scan entries must go
        /// between them, or the group breaks.
        /// </summary>
        SEARCH_SCAN_BEGIN = 23,
        SEARCH_SCAN = 24,
        SEARCH_LOCATION1 = 25,
        SEARCH_LOCATION2 = 26,
        SEARCH_LOCATION3 = 27,
        SEARCH_LOCATION4 = 28,
        SEARCH_LOCATION5 = 29,
        SEARCH_USERINT1 = 30,
        SEARCH_USERINT2 = 31,
        SEARCH_USERREAL1 = 32,
        SEARCH_USERREAL2 = 33,
        SEARCH_SCAN_END = 34,
        /// <summary>
        /// SEARCH_CALC_BEGIN and SEARCH_CALC_END likewise enclose codes 36 to 39.
        /// </summary>
        SEARCH_CALC_BEGIN = 35,
        SEARCH_EQUATION = 36,
        SEARCH_TRIGGER = 37,
        SEARCH_TIMECOPY = 38,
        SEARCH_PERIOD = 39,
        SEARCH_CALC_END = 40
    }
}
