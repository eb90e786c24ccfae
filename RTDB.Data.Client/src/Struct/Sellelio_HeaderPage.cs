/*
 * Native layout of an archive file's header page for interop: declared order, ANSI text and
 * natural alignment must match the native struct exactly.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Const;

namespace RTDB.Data.Client.Struct
{
    /// <summary>
    /// 存档文件头页
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Sellelio_HeaderPage
    {
        public int db_ver;
        public int data_ver;
        public int begin;
        public int end;
        public int begin_ms;
        public int end_ms;
        public int create_time;
        public int modify_time;
        public int merge_time;
        public int arrange_time;
        public int reindex_time;
        public int backup_time;
        /// <summary>
        /// The eight long fields follow twelve ints (48 bytes), so they start on an 8-byte boundary
        /// without padding.
        /// </summary>
        public long rated_capacity;
        public long capacity;
        public long size;
        public long ex_capacity;
        public byte is_main;
        public byte page_size;
        public byte id_or_count;
        public byte auto_merge;
        public byte auto_arrange;
        public byte merged;
        public byte arranged;
        public byte reserved_1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_FILE_NAME_SIZE)]
        public string file_name;
        /// <summary>
        /// Aligned to 4 bytes, so padding may sit between file_name and crc32, depending on
        /// SELLELIO_FILE_NAME_SIZE.
        /// </summary>
        public int crc32;
        public byte ids;
    }
}
