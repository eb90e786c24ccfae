/*
 * Same layout as Sellelio_CalcPoint except that the equation slot uses SELLELIO_MAX_EQUATION_SIZE,
 * so longer expressions fit; the capitalised Id name has no effect on marshaling.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Const;

namespace RTDB.Data.Client.Struct
{
    /// <summary>
    /// 最大计算标签点属性（长表达式）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Sellelio_MaxCalcPoint
    {
        public int Id;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_MAX_EQUATION_SIZE)]
        public string equation;
        public byte trigger;
        public byte timecopy;
        public int period;
    }
}
