/*
 * Native data-table record: two ints, then name and desc as fixed-size ANSI strings cut off at
 * their SizeConst less one character.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Const;

namespace RTDB.Data.Client.Struct
{
    /// <summary>
    /// 数据表属性
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Sellelio_Table
    {
        public int id;
        public int type;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_TAG_SIZE)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_DESC_SIZE)]
        public string desc;
    }
}
