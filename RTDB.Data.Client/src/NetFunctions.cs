/*
 * Binds the go_ exports of goldenapi.dll for connections, logins, users, IP authorization and
 * blacklist lists, server settings, remote files and named-type fields, plus helpers for time and
 * error text. Connect yields the int handle that most imports here, and all those in
 * HistorianFunctions and SnapshotFunctions, take first; Disconnect takes it back. The list reads
 * of users, authorizations and blacklist share one pattern: count is ref, giving capacity in and
 * the filled number out, and string slots are IntPtr buffers the caller allocates and frees.
 * Strings going in are ANSI; text coming out lands in StringBuilder buffers whose Capacity the
 * caller sets.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using RTDB.Data.Client.Enum;
using RTDB.Data.Client.Struct;

namespace RTDB.Data.Client
{
    /*网络操作 API*/
    /// <summary>
    /// 网络操作 API
    /// </summary>
    public class NetFunctions
    {
        /// <summary>
        /// Each class declares its own copy of this name, so changing it here alone would bind this
        /// class to a different module than the other two.
        /// </summary>
        private const string API_DLL = "goldenapi.dll";
        /// <summary>
        /// Prefix for this class only: "go_" + "connect" binds go_connect, while the historian and
        /// snapshot classes use goh_ and gos_.
        /// </summary>
        private const string com_header = "go_";

        /// <summary>
        /// hostname goes in as an ANSI string; handle receives the connection handle that Login and
        /// every handle-taking import then use.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "connect")]
        public static extern uint Connect(
            [MarshalAs(UnmanagedType.LPStr)]string hostname,
            int port,
            out int handle);

        /// <summary>
        /// priv is an out Sellelio_UserPermission, so the enum's underlying size must match the
        /// native integer. ChangePriv, AddUser and AddAuthorization take the privilege as a plain
        /// int instead.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "login")]
        public static extern uint Login(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string user,
            [MarshalAs(UnmanagedType.LPStr)]string password,
            out Sellelio_UserPermission priv);

        /// <summary>
        /// The count reported here can size the sockets array for GetConnections.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "connection_count")]
        public static extern uint ConnectionCount(int handle, out int count);

        /// <summary>
        /// SizeParamIndex 2 refers to count, so the native side sees sockets sized by it.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_connections")]
        public static extern uint GetConnections(int handle,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] int[] sockets,
            out int count);

        /// <summary>
        /// socket is an int of the kind GetConnections lists, also taken by SetTimeout, GetTimeout
        /// and KillConnection. info is ref, so the caller's struct is passed in and overwritten
        /// with what the call stores.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_connection_info")]
        public static extern uint GetConnectionInfo(int handle,
            int socket, ref Sellelio_HostConnectInfo info);

        /// <summary>
        /// Takes only the handle and is the counterpart of Connect.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "disconnect")]
        public static extern uint Disconnect(int handle);

        /// <summary>
        /// Names the target user explicitly, while ChangeMyPassword works on the logged-in session
        /// and needs the old password; both pass their strings as ANSI.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "change_password")]
        public static extern uint ChangePassword(int handle,
             [MarshalAs(UnmanagedType.LPStr)]string user,
            [MarshalAs(UnmanagedType.LPStr)]string password);

        [DllImport(API_DLL, EntryPoint = com_header + "change_my_password")]
        public static extern uint ChangeMyPassword(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string old_pwd
             , [MarshalAs(UnmanagedType.LPStr)]string new_pwd);

        /// <summary>
        /// priv is an int, not the Sellelio_UserPermission that Login returns, so cast the enum
        /// when passing it.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "change_priv")]
        public static extern uint ChangePriv(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string user,
            int priv);

        /// <summary>
        /// Creates a user from a name, a password and an int privilege in one call.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "add_user")]
        public static extern uint AddUser(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string user,
            [MarshalAs(UnmanagedType.LPStr)]string password, int priv);
        [DllImport(API_DLL, EntryPoint = com_header + "remove_user")]
        public static extern uint RemoveUser(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string user);

        /// <summary>
        /// Count is in and out: on entry the capacity of users and privs, up to
        /// SELLELIO_MAX_USER_COUNT, and on return the number filled. Each users pointer must
        /// reference a buffer of SELLELIO_USER_SIZE bytes.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_users")]
        public static extern uint GetUsers(int handle, ref int count,
            [In, Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]IntPtr[] users,
            int[] privs);

        /// <summary>
        /// addr, mask and desc are ANSI strings, and priv is an int. RemoveAuthorization finds an
        /// entry by addr and mask alone, and UpdateAuthorization by the old addr and mask.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "add_authorization")]
        public static extern uint AddAuthorization(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string addr,
            [MarshalAs(UnmanagedType.LPStr)]string mask, int priv,
            [MarshalAs(UnmanagedType.LPStr)]string desc);

        [DllImport(API_DLL, EntryPoint = com_header + "remove_authorization")]
        public static extern uint RemoveAuthorization(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string addr,
            [MarshalAs(UnmanagedType.LPStr)]string mask);

        /// <summary>
        /// Each IntPtr must point to preallocated native memory; count is in and out and bounded by
        /// SELLELIO_MAX_AUTH_COUNT.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_authorizations")]
        public static extern uint GetAuthorizations(int handle,
            [In, Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)]IntPtr[] addr,
            [In, Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)]IntPtr[] mask,
            int[] privs,
            [In, Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)]IntPtr[] descs,
            ref int count);

        /// <summary>
        /// hosttime is an int, the same type as the datetime arguments of the historian and
        /// snapshot imports.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "host_time")]
        public static extern uint GetHostTime(int handle, out int hosttime);

        /// <summary>
        /// str receives the text but no size is passed, so the StringBuilder's Capacity is the only
        /// room the marshaler provides; set it before the call.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "format_timespan")]
        public static extern uint FormatTimespan(StringBuilder str, int timespan);

        /// <summary>
        /// Opposite direction of FormatTimespan: ANSI text in, int timespan out.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "parse_timespan")]
        public static extern uint ParseTimespan([MarshalAs(UnmanagedType.LPStr)]string str, out int timespan);

        /// <summary>
        /// Produces a time as the datetime plus Int16 ms pair that the historian and snapshot
        /// imports take.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "parse_time")]
        public static extern uint ParseTime([MarshalAs(UnmanagedType.LPStr)]string str, out int datetime, out Int16 ms);

        /// <summary>
        /// Turns a uint error code into text in message and name. size is passed once for both
        /// buffers, so give each StringBuilder a Capacity of at least size. Needs no handle.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "format_message")]
        public static extern void FormatMessage(uint ecode,
            StringBuilder message, StringBuilder name, int size);

        /// <summary>
        /// Same buffer rule as FormatMessage, keyed by an int job_id instead of an error code.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "job_message")]
        public static extern void JobMessage(int job_id, StringBuilder desc, StringBuilder name, int size);

        /// <summary>
        /// The timeout applies to a socket of the connection, not to the handle alone; the native
        /// library defines its unit.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "set_timeout")]
        public static extern uint SetTimeout(int handle, int socket, int timeout);

        [DllImport(API_DLL, EntryPoint = com_header + "get_timeout")]
        public static extern uint GetTimeout(int handle, int socket, out int timeout);

        /// <summary>
        /// Takes a socket in addition to the handle, as SetTimeout does.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "kill_connection")]
        public static extern uint KillConnection(int handle, int socket);

        /// <summary>
        /// The two Info pairs split settings by type: the 1 pair carries strings through a
        /// StringBuilder with an explicit size, and the 2 pair carries a uint. index selects the
        /// item, and the native library defines what each index means.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_db_info1")]
        public static extern uint GetDbInfo1(int handle, int index, StringBuilder str, int size);

        [DllImport(API_DLL, EntryPoint = com_header + "get_db_info2")]
        public static extern uint GetDbInfo2(int handle, int index, out uint value);

        /// <summary>
        /// String counterpart of GetDbInfo1, writing at index.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "set_db_info1")]
        public static extern uint SetDbInfo1(int handle,
            int index, [MarshalAs(UnmanagedType.LPStr)]string str);

        /// <summary>
        /// uint counterpart of GetDbInfo2.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "set_db_info2")]
        public static extern uint SetDbInfo2(int handle,
            int index, uint value);

        /// <summary>
        /// drivers is filled with no size argument, so its Capacity bounds the result.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_logical_drivers")]
        public static extern uint GetLogicalDrivers(int handle, StringBuilder drivers);

        /// <summary>
        /// OpenPath, ReadPath and ClosePath share only the handle. ReadPath takes no directory, so
        /// the listing it walks is the one opened on that handle.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "open_path")]
        public static extern uint OpenPath(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string dir);

        /// <summary>
        /// Each call fills one entry: the path text into a StringBuilder that gets no size
        /// argument, is_dir as an Int16, three int times and an Int64 size.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "read_path")]
        public static extern uint ReadPath(int handle, StringBuilder path,
            out Int16 is_dir, out int atime, out int ctime, out int mtime, out Int64 size);

        [DllImport(API_DLL, EntryPoint = com_header + "close_path")]
        public static extern uint ClosePath(int handle);

        [DllImport(API_DLL, EntryPoint = com_header + "mkdir")]
        public static extern uint MakeDir(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string dir);

        /// <summary>
        /// size is Int64, the same type ReadFile uses for pos and size.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_file_size")]
        public static extern uint GetFileSize(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string file, out Int64 size);

        /// <summary>
        /// content is a StringBuilder with no length argument, so its Capacity is the room for data
        /// read starting at pos; size reports back through out.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "read_file")]
        public static extern uint ReadFile(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string file,
            StringBuilder content,
            Int64 pos, out Int64 size);

        /// <summary>
        /// Blacklist entries are keyed by addr and mask, as UpdateBlacklist and RemoveBlacklist
        /// show, with desc as free text.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "add_blacklist")]
        public static extern uint AddBlacklist(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string addr,
            [MarshalAs(UnmanagedType.LPStr)]string mask,
            [MarshalAs(UnmanagedType.LPStr)]string desc);

        [DllImport(API_DLL, EntryPoint = com_header + "update_blacklist")]
        public static extern uint UpdateBlacklist(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string oldAddr,
            [MarshalAs(UnmanagedType.LPStr)]string oldMask,
            [MarshalAs(UnmanagedType.LPStr)]string newAddr,
            [MarshalAs(UnmanagedType.LPStr)]string newMask,
            [MarshalAs(UnmanagedType.LPStr)]string desc);

        [DllImport(API_DLL, EntryPoint = com_header + "remove_blacklist")]
        public static extern uint RemoveBlacklist(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string addr,
            [MarshalAs(UnmanagedType.LPStr)]string mask);

        /// <summary>
        /// Count is in and out and bounded by SELLELIO_MAX_BLACKLIST_LEN; every IntPtr needs a
        /// preallocated buffer.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_blacklist")]
        public static extern uint GetBlacklists(int handle,
            [In, Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)]IntPtr[] addr,
            [In,Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)]IntPtr[] mask,
            [In, Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)]IntPtr[] descs,
            ref int count);

        /// <summary>
        /// Like UpdateBlacklist, but it also sets priv; the entry is found by oldAddr and oldMask.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "update_authorization")]
        public static extern uint UpdateAuthorization(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string oldAddr,
            [MarshalAs(UnmanagedType.LPStr)]string oldMask,
            [MarshalAs(UnmanagedType.LPStr)]string newAddr,
            [MarshalAs(UnmanagedType.LPStr)]string newMask,
            int priv,
            [MarshalAs(UnmanagedType.LPStr)]string desc);

        /// <summary>
        /// Returns the length as an out int, while the blob imports carry lengths as Int16.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "get_max_blob_len")]
        public static extern uint GetMaxBlobLen(int handle, out int len);

        /// <summary>
        /// Takes no handle; type and value are plain ints.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "set_option")]
        public static extern uint SetOption(int type, int value);

        /// <summary>
        /// count is ref and sizes qualities through SizeParamIndex 1. definitions are
        /// caller-allocated IntPtr buffers, and lens is output only.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "format_quality")]
        public static extern uint FormatQuality(int handle, ref int count,
            [In, Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]UInt16[] qualities,
            [In, Out][MarshalAs(UnmanagedType.LPArray)]IntPtr[] definitions,
            [Out][MarshalAs(UnmanagedType.LPArray)]int[] lens);

        /// <summary>
        /// flag defaults to 0 through a C# optional parameter, which the compiler fills in at each
        /// call site; needs no handle.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "named_type_name_field_check")]
        public static extern uint NamedTypeNameFieldCheck([MarshalAs(UnmanagedType.LPStr)]string fieldName,
            byte flag = 0);

        /// <summary>
        /// objectBytes and fieldBytes are blittable byte arrays pinned for the call. objLen and
        /// fieldLen are Int16 and must stay within the arrays' lengths, since no other bound is
        /// passed.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "write_named_type_field_by_name")]
        public static extern uint WriteNamedTypeFieldByName(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string typeName,
            [MarshalAs(UnmanagedType.LPStr)]string fieldName,
            int fieldType,
            [MarshalAs(UnmanagedType.LPArray)]byte[] objectBytes,
            Int16 objLen,
            [MarshalAs(UnmanagedType.LPArray)]byte[] fieldBytes,
            Int16 fieldLen);

        /// <summary>
        /// Same as WriteNamedTypeFieldByName, but the field is chosen by an int position.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "write_named_type_field_by_pos")]
        public static extern uint WriteNamedTypeFieldByPos(int handle,
             [MarshalAs(UnmanagedType.LPStr)]string typeName,
            int fieldPos,
            int fieldType,
            [MarshalAs(UnmanagedType.LPArray)]byte[] objectBytes,
            Int16 objLen,
            [MarshalAs(UnmanagedType.LPArray)]byte[] fieldBytes,
            Int16 fieldLen);

        /// <summary>
        /// Same parameters as the write form. Because fieldBytes is pinned, bytes the native side
        /// stores there are visible in the managed array after the call.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "read_named_type_field_by_name")]
        public static extern uint ReadNamedTypeFieldByName(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string typeName,
            [MarshalAs(UnmanagedType.LPStr)]string fieldName,
            int fieldType,
            [MarshalAs(UnmanagedType.LPArray)]byte[] objectBytes,
            Int16 objLen,
            [MarshalAs(UnmanagedType.LPArray)]byte[] fieldBytes,
            Int16 fieldLen);

        /// <summary>
        /// Read counterpart of WriteNamedTypeFieldByPos, with the same pinned-buffer behavior as
        /// ReadNamedTypeFieldByName.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "read_named_type_field_by_pos")]
        public static extern uint ReadNamedTypeFieldByPos(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string typeName,
            int fieldPos,
            int fieldType,
            [MarshalAs(UnmanagedType.LPArray)]byte[] objectBytes,
            Int16 objLen,
            [MarshalAs(UnmanagedType.LPArray)]byte[] fieldBytes,
            Int16 fieldLen);  

        /// <summary>
        /// Takes only the handle; the status comes back as the uint return.
        /// </summary>
        [DllImport(API_DLL, EntryPoint = com_header + "judge_connect_status")]
        public static extern uint JudgeConnectStatus(int handle);
    }
}
