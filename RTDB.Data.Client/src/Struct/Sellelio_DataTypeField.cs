/*
 * Mirrors one native field description of a user-defined type, with name and desc as fixed-size
 * inline ANSI character arrays.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Const;

namespace RTDB.Data.Client.Struct
{
    /// <summary>
    /// 自定义类型字段
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Sellelio_DataTypeField
    {
        /// <summary>
        /// Text longer than SizeConst minus one character is cut off, because the last slot holds
        /// the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_TYPE_NAME_SIZE)]
        public string name;
        public int type;
        public int length;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_DESC_SIZE)]
        public string desc;
    }
}
