/*
 * Mirrors a native calculation-point record for interop: the marshaler lays the fields out in
 * declared order with natural alignment, so reordering or retyping them breaks the match.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Const;

namespace RTDB.Data.Client.Struct
{
    /// <summary>
    /// 计算标签点属性
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Sellelio_CalcPoint
    {
        public int id;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_EQUATION_SIZE)]
        public string equation;
        public byte trigger;
        public byte timecopy;
        public int period;
    }
}
