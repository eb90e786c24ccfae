/*
 * Native base-point record for interop; the marshaler copies fields in declared order with natural
 * alignment, and any change in order, type or slot size misplaces every following field.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Const;

namespace RTDB.Data.Client.Struct
{
    /// <summary>
    /// 基本标签点属性
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Sellelio_Point
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_TAG_SIZE)]
        public string tag;
        public int id;
        public int type;
        public int table;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_DESC_SIZE)]
        public string desc;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_UNIT_SIZE)]
        public string unit;
        /// <summary>
        /// archive, shutdown, step and compress are single bytes among shorts, floats and ints, so
        /// the marshaler may insert padding after each to align the next field.
        /// </summary>
        public byte archive;
        public short digits;
        public byte shutdown;
        public float lowlimit;
        public float highlimit;
        public byte step;
        public float typical;
        public byte compress;
        public float compdev;
        public float compdevpercent;
        public int comptimemax;
        public int comptimemin;
        public float excdev;
        public float excdevpercent;
        public int exctimemax;
        public int exctimemin;
        public uint classof;
        public int changedate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_USER_SIZE)]
        public string changer;
        public int createdate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_USER_SIZE)]
        public string creator;
        public byte mirror;
        public byte microsecond;
        public uint scanindex;
        public uint calcindex;
        public uint alarmindex;
        /// <summary>
        /// table_dot_tag reserves twice the SELLELIO_TAG_SIZE characters of tag; text beyond that,
        /// less the terminator, is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_TAG_SIZE * 2)]
        public string table_dot_tag;
        /// <summary>
        /// When marshaling to native memory, padding must hold at least SELLELIO_PACK_OF_BASE_POINT
        /// bytes or the marshaler throws; reading back yields an array of exactly that size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Sellelio_SysConst.SELLELIO_PACK_OF_BASE_POINT)]
        public byte[] padding;
    }
}
