/*
 * Native scan-point record with fixed-size inline strings and arrays, marshaled in declared order.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Const;

namespace RTDB.Data.Client.Struct
{
    /// <summary>
    /// 采集标签点属性
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Sellelio_ScanPoint
    {
        public int id;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_SOURCE_SIZE)]
        public string source;
        /// <summary>
        /// scan is a byte before instrument's character slot, and characters need no alignment, so
        /// no padding sits between them.
        /// </summary>
        public byte scan;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_INSTRUMENT_SIZE)]
        public string instrument;
        /// <summary>
        /// Each ByValArray field is copied as exactly SizeConst elements; a managed array shorter
        /// than that fails marshaling to native, so fill locations, userints, userreals and padding
        /// first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Sellelio_SysConst.SELLELIO_LOCATIONS_SIZE)]
        public int[] locations;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Sellelio_SysConst.SELLELIO_USERINT_SIZE)]
        public int[] userints;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Sellelio_SysConst.SELLELIO_USERREAL_SIZE)]
        public float[] userreals;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Sellelio_SysConst.SELLELIO_PACK_OF_SCAN)]
        public byte[] padding;
    }
}
