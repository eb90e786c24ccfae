/*
 * Native client-connection record marshaled with fixed-size ANSI strings; each string slot's
 * length comes from Sellelio_SysConst and must equal the native array size.
 */
using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Const;

namespace RTDB.Data.Client.Struct
{
    /// <summary>
    /// 客户端连接信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Sellelio_HostConnectInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_TAG_SIZE)]
        public string ipaddr;
        public int port;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_TAG_SIZE)]
        public string job;
        public int job_time;
        public int connect_time;
        /// <summary>
        /// client uses the host-name size rather than SELLELIO_TAG_SIZE like the other text fields,
        /// so changing either constant shifts every later offset.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_MAX_HOSTNAME_SIZE)]
        public string client;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_TAG_SIZE)]
        public string process;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Sellelio_SysConst.SELLELIO_USER_SIZE)]
        public string user;
    }
}
