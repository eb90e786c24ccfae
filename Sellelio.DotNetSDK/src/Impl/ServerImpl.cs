using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sellelio.DotNetSDK.Model.Server;
using Sellelio.DotNetSDK.Model.Data;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Inter;
using Sellelio.DotNetSDK.Util;
using System.Runtime.InteropServices;
using Sellelio.DotNetSDK.Common;
using RTDB.Data.Client;
using RTDB.Data.Client.Struct;
using RTDB.Data.Client.Enum;
using RTDB.Data.Client.Const;

namespace Sellelio.DotNetSDK.Impl
{
    /// <summary>
    /// Wraps the server administration calls of NetFunctions around one RTDBConnection. Every
    /// native error code is turned into an RTDBException, so the bool results are true whenever
    /// they return.
    /// </summary>
    public class ServerImpl : IServer
    {
        private RTDBConnection _connection;

        /// <summary>
        /// String fields of named types are GB2312, which .NET Core and later only know once its
        /// code-page provider is registered.
        /// </summary>
        static ServerImpl()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public ServerImpl(RTDBConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Replaces the connection used by all later calls. It does not close the previous one.
        /// </summary>
        public void SetConnection(RTDBConnection conn)
        {
            _connection = conn;
        }


        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <param name="_result"></param>
        private void GetErrorMessage(uint _result)
        {
            // Any non-zero native result becomes an RTDBException carrying the library's error
            // text. Zero means success.
            if (_result != 0)
                throw new RTDBException(RTDBError.GetError(_result));
        }

        /// <summary>
        /// 连接数据库服务器
        /// c++原型:Sellelio_error_code Sellelio_connect(Sellelio_int32& socket, const char* hostname, Sellelio_int32 port);
        /// </summary>
        /// <param name="hostname">ip地址</param>
        /// <param name="port">端口号</param>
        /// <returns>连接的句柄</returns>
        public int Connect(string hostname, int port)
        {
            int socket = 0;
            uint result = NetFunctions.Connect(hostname, port, out socket);
            GetErrorMessage(result);
            return socket;
        }

        /// <summary>
        /// 连接并登录数据库服务器
        /// </summary>
        /// <param name="hostname">服务器名称或IP地址</param>
        /// <param name="port">端口</param>
        /// <param name="user">登录的用户名</param>
        /// <param name="password">登录密码</param>
        /// <returns></returns>
        public bool Login(string hostname, int port, string user, string password)
        {
            // A new connection is opened on every call to check the login, and disconnected again.
            // The socket and the returned permission are not stored in _connection, so later calls
            // on this object still use _connection.Handler.
            int socket = Connect(hostname, port);
            Sellelio_UserPermission priv;
            uint result = NetFunctions.Login(socket, user, password, out priv);
            NetFunctions.Disconnect(socket);
            GetErrorMessage(result);
            return true;
        }


        /// <summary>
        /// 断开服务端连接
        /// c++原型：Sellelio_error_code Sellelio_disconnect(Sellelio_int32 socket);
        /// </summary>
        /// <param name="hostname"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool Disconnect(string hostname, int port)
        {
            // This disconnects the socket of _connection.
            int socket = _connection.Handler;
            uint result = NetFunctions.Disconnect(socket);
            GetErrorMessage(result);
            return true;
        }


        /// <summary>
        /// 获取已登录的用户数量
        /// c++原型：Sellelio_error_code Sellelio_connection_count(Sellelio_hostHandle handle, Sellelio_int32& count);
        /// </summary>
        /// <returns></returns>
        public int GetConnectionCount()
        {
            int count = 0;
            uint result = NetFunctions.ConnectionCount(_connection.Handler, out count);
            GetErrorMessage(result);
            return count;
        }

        /// <summary>
        /// 获取已登录的用户的句柄
        /// c++原型：Sellelio_error_code Sellelio_get_connections(Sellelio_hostHandle handle, Sellelio_int32* sockets, Sellelio_int32& count);
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public int[] GetConnections(int count)
        {
            // The array length sets how many sockets the server may return. The count written
            // back by the native call is how many it filled, and only those are returned.
            int[] sockets = new int[count];
            uint result = NetFunctions.GetConnections(_connection.Handler, sockets, out count);
            GetErrorMessage(result);
            return sockets.Take(count).ToArray();
        }

        /// <summary>
        /// 获取指定连接的其他信息
        /// c++原型：Sellelio_error_code Sellelio_get_connection_info(Sellelio_hostHandle handle, Sellelio_int32 sockets, Sellelio_hostConnectInfo& connect_info);
        /// </summary>
        /// <param name="socket"></param>
        /// <returns></returns>
        public HostConnectInfo GetConnectionInfo(int socket)
        {
            Sellelio_HostConnectInfo connect_info = new Sellelio_HostConnectInfo();
            uint result = NetFunctions.GetConnectionInfo(_connection.Handler, socket, ref connect_info);
            GetErrorMessage(result);

            // Server times arrive as integer seconds and are converted with
            // RTDBConvert.ConvertToDateTime.
            return new HostConnectInfo
            {
                Ipaddr = connect_info.ipaddr.ToString(),
                Port = connect_info.port,
                Job = connect_info.job.ToString(),
                JobTime = RTDBConvert.ConvertToDateTime(connect_info.job_time),
                ConnectTime = RTDBConvert.ConvertToDateTime(connect_info.connect_time),
                Client = connect_info.client,
                Process = connect_info.process,
                User = connect_info.user
            };
        }

        /// <summary>
        /// 获取已连接的客户端信息
        /// </summary>
        /// <returns></returns>
        public List<HostConnectInfo> GetConnectInfos()
        {
            List<HostConnectInfo> connectInfoList = new List<HostConnectInfo>();
            // At most 100 sessions are requested.
            int[] socketId = GetConnections(100);

            // GetConnections always returns an array, so this branch is not reached through it.
            if (socketId == null)
            {
                throw new Exception("没有连接服务器数据库");
            }

            // Socket ids are taken in order until the first non-positive one. Ids after a zero are
            // never visited.
            foreach (int id in socketId)
            {
                if (id > 0)
                {
                    HostConnectInfo info = GetConnectionInfo(id);
                    connectInfoList.Add(info);
                }
                else
                {
                    break;
                }
            }

            return connectInfoList;
        }

        /// <summary>
        /// 修改登录用户的密码
        /// </summary>
        /// <param name="user">用户名</param>
        /// <param name="password">密码</param>
        /// <returns></returns>
        public bool ChangePassword(string user, string password)
        {
            uint result = NetFunctions.ChangePassword(_connection.Handler, user, password);
            GetErrorMessage(result);
            return true;
        }

        /// <summary>
        /// 修改本用户密码
        /// c++原型：Sellelio_error_code Sellelio_change_my_password(Sellelio_hostHandle handle, const char* oldPassword, const char* newPassword);
        /// </summary>
        /// <param name="oldPassword">旧密码</param>
        /// <param name="newPassword">新密码</param>
        /// <returns></returns>
        public bool ChangeMyPassword(string oldPassword, string newPassword)
        {
            uint result = NetFunctions.ChangeMyPassword(_connection.Handler, oldPassword, newPassword);
            GetErrorMessage(result);
            return true;
        }

        /// <summary>
        /// 修改登录用户的权限
        /// c++原型：Sellelio_error_code Sellelio_change_priv(Sellelio_hostHandle handle, const char* user, Sellelio_variant priv);
        /// </summary>
        /// <param name="user">用户名</param>
        /// <param name="priv">权限</param>
        /// <returns></returns>
        public bool ChangePriv(string user, PrivGroup priv)
        {
            uint result = NetFunctions.ChangePriv(_connection.Handler, user, (int)priv);
            GetErrorMessage(result);
            return true;
        }

        /// <summary>
        /// 添加登录用户
        /// c++原型：Sellelio_error_code Sellelio_add_user(Sellelio_hostHandle handle, const char* username, const char* password, Sellelio_variant priv);
        /// </summary>
        /// <param name="user">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="priv">权限</param>
        /// <returns></returns>
        public bool AddUser(string user, string password, PrivGroup priv)
        {
            uint result = NetFunctions.AddUser(_connection.Handler, user, password, (int)priv);
            GetErrorMessage(result);
            return true;
        }

        /// <summary>
        /// 删除登录用户
        /// c++原型：Sellelio_error_code Sellelio_remove_user(Sellelio_hostHandle handle, const char* username);
        /// </summary>
        /// <param name="user">用户名</param>
        /// <returns></returns>
        public bool RemoveUser(string user)
        {
            uint result = NetFunctions.RemoveUser(_connection.Handler, user);
            GetErrorMessage(result);
            return true;
        }

        /// <summary>
        /// 查询所有带用户名和权限的登录名
        /// c++原型：Sellelio_error_code Sellelio_get_users(Sellelio_hostHandle handle, Sellelio_int32& count, char** usernames, Sellelio_int32* privs);
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public Entity<UsersInfo> GetUsers(int count)
        {
            // A non-positive count returns null, not an empty Entity. Callers must handle both
            // outcomes.
            if (count <= 0) return null;

            int slotCount = count;
            Int32[] privs = new Int32[slotCount];
            List<byte[]> bytes = new List<byte[]>();
            // Each slot gets its own 1024-byte unmanaged buffer for the native function to write a
            // C string into. A user name longer than that has no room in its slot.
            IntPtr[] usernames = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                bytes.Add(new byte[1024]);
                usernames[i] = Marshal.AllocCoTaskMem((Marshal.SizeOf(typeof(Byte)) * 1024));
            }

            // count is passed by ref. On input it gives the number of slots allocated, and on
            // return it is the number of users the server filled in. Every slot is freed, and the
            // loop after that uses the returned value.
            uint result = NetFunctions.GetUsers(_connection.Handler, ref count, usernames, privs);

            for (int i = 0; i < slotCount; i++)
            {
                // The whole 1024 bytes are copied and freed immediately. After this, only the
                // managed copies in bytes are read.
                Marshal.Copy(usernames[i], bytes[i], 0, bytes[i].Length);
                Marshal.FreeCoTaskMem(usernames[i]);
            }
            GetErrorMessage(result);

            Entity<UsersInfo> usersInfo = new Entity<UsersInfo>();
            for (int i = 0; i < count; i++)
            {
                // Decoding uses the system ANSI code page, and the result includes the zero
                // padding after the name. The checks below cut at the first "\n" or "\0".
                string username = Encoding.Default.GetString(bytes[i], 0, 1024);
                if (string.IsNullOrEmpty(username)) continue;

                // Some entries end in "\n\0". The newline is cut here so it does not become part
                // of the name.
                if (username.Contains("\n\0"))
                {
                    int index = username.IndexOf('\n');
                    username = username.Substring(0, index);
                }

                if (username.Contains("\0"))
                {
                    int index = username.IndexOf('\0');
                    username = username.Substring(0, index);
                }
                usersInfo.Data.Add(new UsersInfo() { User = username, Priv = (PrivGroup)privs[i] });
            }

            usersInfo.Count = count;
            return usersInfo;
        }

        /// <summary>
        /// 添加授权信息
        /// c++原型：Sellelio_error_code Sellelio_add_authorization(Sellelio_hostHandle handle, const char* ipaddr, const char* ipmask, Sellelio_variant priv, const char* description);
        /// </summary>
        /// <returns></returns>
        public bool AddAuthorization(string addr, string mask, PrivGroup priv, string desc)
        {
            uint result = NetFunctions.AddAuthorization(_connection.Handler, addr, mask, (int)priv, desc);
            GetErrorMessage(result);
            return true;
        }

        /// <summary>
        /// 删除授权信息
        /// c++原型：Sellelio_error_code Sellelio_remove_authorization(Sellelio_hostHandle handle, const char* ipaddr, const char* ipmask);
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public bool RemoveAuthorization(string addr, string mask)
        {
            uint result = NetFunctions.RemoveAuthorization(_connection.Handler, addr, mask);
            GetErrorMessage(result);
            return true;
        }

        /// <summary>
        /// 获取全部授权信息
        /// c++原型：Sellelio_error_code Sellelio_get_authorizations(Sellelio_hostHandle handle, char** ipaddrs, char** ipmasks, Sellelio_int32* privs, char** descriptions, Sellelio_int32& count);
        /// </summary>
        /// <returns></returns>
        public Entity<AuthorizationInfo> GetAuthorizations(int count)
        {
            // A non-positive count returns null, not an empty Entity.
            if (count <= 0) return null;

            int slotCount = count;
            List<byte[]> ipaddrsBytes = new List<byte[]>();
            IntPtr[] ipaddrs = new IntPtr[count];
            List<byte[]> masksBytes = new List<byte[]>();
            IntPtr[] masks = new IntPtr[count];
            List<byte[]> descsBytes = new List<byte[]>();
            IntPtr[] descs = new IntPtr[count];
            Int32[] privs = new Int32[slotCount];
            // Three 1024-byte unmanaged buffers are allocated per slot: address, mask and
            // description. Each is a separate C string the native call fills.
            for (int i = 0; i < count; i++)
            {
                ipaddrsBytes.Add(new byte[1024]);
                ipaddrs[i] = Marshal.AllocCoTaskMem((Marshal.SizeOf(typeof(Byte)) * 1024));
                masksBytes.Add(new byte[1024]);
                masks[i] = Marshal.AllocCoTaskMem((Marshal.SizeOf(typeof(Byte)) * 1024));
                descsBytes.Add(new byte[1024]);
                descs[i] = Marshal.AllocCoTaskMem((Marshal.SizeOf(typeof(Byte)) * 1024));
            }

            // count is updated by the server to the number of authorizations actually returned.
            uint result = NetFunctions.GetAuthorizations(_connection.Handler, ipaddrs, masks, privs, descs, ref count);

            // This loop runs over slotCount, the allocated slot count, so every unmanaged buffer is
            // copied and freed, including slots the server left unused, before an error is thrown.
            for (int i = 0; i < slotCount; i++)
            {
                Marshal.Copy(ipaddrs[i], ipaddrsBytes[i], 0, ipaddrsBytes[i].Length);
                Marshal.FreeCoTaskMem(ipaddrs[i]);
                Marshal.Copy(masks[i], masksBytes[i], 0, masksBytes[i].Length);
                Marshal.FreeCoTaskMem(masks[i]);
                Marshal.Copy(descs[i], descsBytes[i], 0, descsBytes[i].Length);
                Marshal.FreeCoTaskMem(descs[i]);
            }
            GetErrorMessage(result);

            Entity<AuthorizationInfo> authorizations = new Entity<AuthorizationInfo>();
            // Only the first count slots, as reported by the server, are turned into records.
            for (int i = 0; i < count; i++)
            {
                string ipaddress = Encoding.Default.GetString(ipaddrsBytes[i], 0, 1024);
                string mask = Encoding.Default.GetString(masksBytes[i], 0, 1024);
                string desc = Encoding.Default.GetString(descsBytes[i], 0, 1024);

                int index;
                // Each string is first cut at "\n" when it ends in "\n\0", and then cut at the
                // first "\0", to remove the padding of the 1024-byte buffer.
                if (ipaddress.Contains("\n\0"))
                {
                    index = ipaddress.IndexOf('\n');
                    ipaddress = ipaddress.Substring(0, index);
                }
                if (ipaddress.Contains("\0"))
                {
                    index = ipaddress.IndexOf('\0');
                    ipaddress = ipaddress.Substring(0, index);
                }

                if (mask.Contains("\n\0"))
                {
                    index = mask.IndexOf('\n');
                    mask = mask.Substring(0, index);
                }
                if (mask.Contains("\0"))
                {
                    index = mask.IndexOf('\0');
                    mask = mask.Substring(0, index);
                }

                if (desc.Contains("\n\0"))
                {
                    index = desc.IndexOf('\n');
                    desc = desc.Substring(0, index);
                }
                if (desc.Contains("\0"))
                {
                    index = desc.IndexOf('\0');
                    desc = desc.Substring(0, index);
                }
                authorizations.Data.Add(new AuthorizationInfo
                {
                    IpAddr = ipaddress,
                    Mask = mask,
                    Priv = (PrivGroup)privs[i],
                    Desc = desc
                });
            }

            authorizations.Count = count;
            return authorizations;
        }

        /// <summary>
        /// 获取服务器时间
        /// c++原型：Sellelio_error_code Sellelio_get_host_time(Sellelio_hostHandle handle, Sellelio_uint32& _time);
        /// </summary>
        /// <returns></returns>
        public DateTime GetHostTime()
        {
            int hostTime=0;
            uint result = NetFunctions.GetHostTime(_connection.Handler, out hostTime);
            GetErrorMessage(result);
            return RTDBConvert.ConvertToDateTime(hostTime);
        }

        /// <summary>
        /// 格式化消息
        /// c++原型：Sellelio_error_code Sellelio_format_message(Sellelio_error_code ecode, char* message, char* line, Sellelio_int32 len);
        /// </summary>
        /// <param name="ecode"></param>
        /// <returns></returns>
        public string FormatMessage(uint ecode)
        {
            // Both buffers hold 1024 characters, and 1024 is passed as their length to the native
            // call. The line text is filled in but not used in the returned string.
            StringBuilder message = new StringBuilder(1024);
            StringBuilder line = new StringBuilder(1024);

            // The result code of this call is ignored, so it never throws. An unknown code gives
            // an empty message part.
            NetFunctions.FormatMessage(ecode, message,line, 1024);
            return string.Format("错误码为：{0};错误信息为：{1}", ecode,message);
        }

        /// <summary>
        /// 返回jobId，jobName，jobDesc
        /// c++原型：Sellelio_error_code Sellelio_job_message(int job, char* desc, char* name, int len);
        /// </summary>
        /// <param name="jobId"></param>
        /// <returns></returns>
        public JobMessage GetJobMessage(int jobId)
        {
            // Name and description are limited to the 100-character buffers given here, and the
            // native result is ignored.
            int len = 100;
            StringBuilder desc = new StringBuilder(len);
            StringBuilder name = new StringBuilder(len);

            NetFunctions.JobMessage(jobId, desc, name, len);

            return new JobMessage
            {
                JobId = jobId,
                JobName = name.ToString(),
                JobDesc = desc.ToString()
            };
        }

        /// <summary>
        /// 移除指定句柄的连接数
        /// c++原型：Sellelio_error_code Sellelio_kill_connection(Sellelio_hostHandle handle, Sellelio_int32 socket);
        /// </summary>
        /// <param name="socket"></param>
        /// <returns></returns>
        public bool KillConnection(int socket)
        {
            uint result = NetFunctions.KillConnection(_connection.Handler, socket);
            GetErrorMessage(result);

            return true;
        }

        /// <summary>
        /// 读取对应数据配置
        /// c++原型：Sellelio_error_code Sellelio_get_dbinfo1(Sellelio_hostHandle handle, Sellelio_int32 index, char* str, Sellelio_int32 size);
        /// </summary>
        /// <param name="index"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public string GetDbInfo1(DBParamIndex index, int size)
        {
            // size is both the builder's capacity and the buffer length sent to the server.
            StringBuilder str = new StringBuilder(size);

            uint result = NetFunctions.GetDbInfo1(_connection.Handler, (int)index, str, size);
            GetErrorMessage(result);

            return str.ToString();
        }

        /// <summary>
        /// 读取对应表中的对应数据
        /// c++原型：Sellelio_error_code Sellelio_get_dbinfo2(Sellelio_hostHandle handle, Sellelio_int32 index, Sellelio_uint32& value);
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetDbInfo2(DBParamIndex index)
        {
            uint value = 0;

            uint result = NetFunctions.GetDbInfo2(_connection.Handler, (int)index, out value);
            GetErrorMessage(result);

            // The native value is unsigned 32-bit. Values above int.MaxValue come back negative
            // after this cast.
            return (int)value;
        }

        /// <summary>
        /// 设置对应数据配置
        /// c++原型：Sellelio_error_code Sellelio_set_dbinfo1(Sellelio_hostHandle handle, Sellelio_int32 index, char* str);
        /// </summary>
        /// <param name="index"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool SetDbInfo1(DBParamIndex index, string str)
        {
            uint result = NetFunctions.SetDbInfo1(_connection.Handler, (int)index, str);
            GetErrorMessage(result);

            return true;
        }

        /// <summary>
        /// 设置对应表中的对应数据
        /// c++原型：Sellelio_error_code Sellelio_set_dbinfo2(Sellelio_hostHandle handle, Sellelio_int32 index, Sellelio_uint32 value);
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetDbInfo2(DBParamIndex index, int value)
        {
            // Negative inputs are reinterpreted as large unsigned values by this cast. For
            // example, -1 becomes 4294967295.
            uint result = NetFunctions.SetDbInfo2(_connection.Handler, (int)index, (uint)value);
            GetErrorMessage(result);

            return true;
        }


        /// <summary>
        /// 以逗号做分割符，返回服务器可用的盘符
        /// c++原型：Sellelio_error_code Sellelio_get_logical_drivers(Sellelio_hostHandle handle, char *message);
        /// </summary>
        /// <returns></returns>
        public string GetLogicalDrivers()
        {
            // The server returns the drive letters separated by commas in this buffer.
            StringBuilder message = new StringBuilder(Sellelio_SysConst.SELLELIO_PATH_SIZE);

            uint result = NetFunctions.GetLogicalDrivers(_connection.Handler, message);
            GetErrorMessage(result);

            return message.ToString();
        }

        /// <summary>
        /// 打开路径或文件
        /// c++原型：Sellelio_error_code Sellelio_open_path(Sellelio_hostHandle handle, const char *pathname);
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public bool OpenPath(string dir)
        {
            uint result = NetFunctions.OpenPath(_connection.Handler, dir);
            GetErrorMessage(result);

            return true;
        }

        /// <summary>
        ///  读取路径或文件信息
        /// c++原型：Sellelio_error_code Sellelio_read_path(Sellelio_hostHandle handle, char *pathname, Sellelio_int16 *isdir,Sellelio_int32 *lastaccess, Sellelio_int32 *createtime,  Sellelio_int32 *modifytime,Sellelio_int64 *size);
        /// </summary>
        /// <returns></returns>
        public RTDBFilePath ReadPath()
        {
            // ReadPath returns one entry of the path opened by OpenPath. The expected order is
            // OpenPath, then repeated ReadPath calls, then ClosePath.
            StringBuilder pathname = new StringBuilder(Sellelio_SysConst.SELLELIO_PATH_SIZE);
            Int16 isDir = 0;
            Int32 lastAccess = 0;
            Int32 createTime = 0;
            Int32 modifyTime = 0;
            Int64 size = 0;

            uint result = NetFunctions.ReadPath(_connection.Handler, pathname, out isDir, out lastAccess,
                out createTime, out modifyTime, out size);

            GetErrorMessage(result);
            RTDBFilePath filePath = new RTDBFilePath();
            filePath.Path = pathname.ToString();
            // IsDir keeps the raw Int16 flag returned by the server.
            filePath.IsDir = isDir;
            filePath.Actiontime = RTDBConvert.ConvertToDateTime(lastAccess);
            filePath.Createtime = RTDBConvert.ConvertToDateTime(createTime);
            filePath.Modifytime = RTDBConvert.ConvertToDateTime(modifyTime);
            filePath.Size = size;
            return filePath;
        }

        /// <summary>
        /// 关闭路径或文件
        /// c++原型：Sellelio_error_code Sellelio_close_path(Sellelio_hostHandle handle);
        /// </summary>
        /// <returns></returns>
        public bool ClosePath()
        {
            uint result = NetFunctions.ClosePath(_connection.Handler);
            GetErrorMessage(result);

            return true;
        }

        /// <summary>
        /// 新建目录
        /// c++原型：Sellelio_error_code Sellelio_mkdir(Sellelio_hostHandle handle, const char *dirname);
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public bool MkDir(string dir)
        {
            uint result = NetFunctions.MakeDir(_connection.Handler, dir);
            GetErrorMessage(result);

            return true;
        }

        /// <summary>
        /// 获取文件大小
        /// c++原型：Sellelio_error_code Sellelio_get_file_size(Sellelio_hostHandle handle, const char *filename,Sellelio_int64 *size);
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public long GetFileSize(string file)
        {
            Int64 size = 0;
            uint result = NetFunctions.GetFileSize(_connection.Handler,file, out size);
            GetErrorMessage(result);

            return size;
        }

        /// <summary>
        /// 读取文件内容
        /// c++原型：Sellelio_error_code Sellelio_read_file(Sellelio_hostHandle handle, const char *filename, char *data,Sellelio_int64 pos, Sellelio_int64* size);
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pos"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public string ReadFile(string file,int pos, int size)
        {
            // size is used both as the buffer capacity and as the requested byte count. The byte
            // count the server actually read is not returned.
            StringBuilder data=new StringBuilder(size);
            Int64 bytesRead = size;

            uint result = NetFunctions.ReadFile(_connection.Handler, file, data,pos, out bytesRead);
            GetErrorMessage(result);

            return data.ToString();
        }

        /// <summary>
        ///  增加黑名单
        /// c++原型：Sellelio_error_code Sellelio_add_blacklist(Sellelio_hostHandle handle, const char* ipaddr, const char* ipmask, const char* description);
        /// </summary>
        /// <param name="black"></param>
        /// <returns></returns>
        public bool AddBlacklist(BlackListInfo black)
        {
            uint result = NetFunctions.AddBlacklist(_connection.Handler, black.Addr, black.Mask, black.Desc);
            GetErrorMessage(result);

            return true;
        }

        /// <summary>
        /// 更新黑名单信息
        /// c++原型：Sellelio_error_code Sellelio_update_blacklist(Sellelio_hostHandle handle, const char* old_ipaddr, const char* old_ipmask, const char* new_ipaddr, const char* new_ipmask, const char* description);
        /// </summary>
        /// <param name="oldAddr"></param>
        /// <param name="oldMask"></param>
        /// <param name="black"></param>
        /// <returns></returns>
        public bool UpdateBlacklist(string oldAddr, string oldMask, BlackListInfo black)
        {
            uint result = NetFunctions.UpdateBlacklist(_connection.Handler, oldAddr, oldMask, black.Addr, black.Mask, black.Desc);
            GetErrorMessage(result);

            return true;
        }

        /// <summary>
        /// 移除黑名单
        /// c++原型：Sellelio_error_code Sellelio_remove_blacklist(Sellelio_hostHandle handle, const char* ipaddr, const char* ipmask);
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public bool RemoveBlacklist(string addr, string mask)
        {
            uint result = NetFunctions.RemoveBlacklist(_connection.Handler, addr, mask);
            GetErrorMessage(result);

            return true;
        }

        /// <summary>
        /// 获取当前使用的黑名单列表
        /// c++原型：Sellelio_error_code Sellelio_get_blacklists(Sellelio_hostHandle handle, char** ipaddres, char** ipmasks, char** descriptions, Sellelio_int32& count);
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public Entity<BlackListInfo> GetBlacklists(int count)
        {
            // A non-positive count returns null, not an empty Entity.
            if (count <= 0)
            {
                return null;
            }

            int slotCount = count;
            List<byte[]> ipaddrsBytes = new List<byte[]>();
            IntPtr[] ipaddrs = new IntPtr[count];
            List<byte[]> masksBytes = new List<byte[]>();
            IntPtr[] masks = new IntPtr[count];
            List<byte[]> descsBytes = new List<byte[]>();
            IntPtr[] descs = new IntPtr[count];

            for (int i = 0; i < count; i++)
            {
                ipaddrsBytes.Add(new byte[1024]);
                ipaddrs[i] = Marshal.AllocCoTaskMem((Marshal.SizeOf(typeof(Byte)) * 1024));
                masksBytes.Add(new byte[1024]);
                masks[i] = Marshal.AllocCoTaskMem((Marshal.SizeOf(typeof(Byte)) * 1024));
                descsBytes.Add(new byte[1024]);
                descs[i] = Marshal.AllocCoTaskMem((Marshal.SizeOf(typeof(Byte)) * 1024));
            }


            // count comes back as the number of blacklist entries the server returned.
            uint result = NetFunctions.GetBlacklists(_connection.Handler, ipaddrs, masks, descs, ref count);

            // Copying and freeing here runs over every allocated slot, before an error is thrown.
            for (int i = 0; i < slotCount; i++)
            {
                Marshal.Copy(ipaddrs[i], ipaddrsBytes[i], 0, ipaddrsBytes[i].Length);
                Marshal.FreeCoTaskMem(ipaddrs[i]);
                Marshal.Copy(masks[i], masksBytes[i], 0, masksBytes[i].Length);
                Marshal.FreeCoTaskMem(masks[i]);
                Marshal.Copy(descs[i], descsBytes[i], 0, descsBytes[i].Length);
                Marshal.FreeCoTaskMem(descs[i]);
            }
            GetErrorMessage(result);


            Entity<BlackListInfo> blackInfo = new Entity<BlackListInfo>();
            for (int i = 0; i < count; i++)
            {
                string ipaddress = Encoding.Default.GetString(ipaddrsBytes[i], 0, 1024);
                string mask = Encoding.Default.GetString(masksBytes[i], 0, 1024);
                string desc = Encoding.Default.GetString(descsBytes[i], 0, 1024);

                int index;
                // This applies the same "\n" then "\0" trimming as in GetAuthorizations.
                if (ipaddress.Contains("\n\0"))
                {
                    index = ipaddress.IndexOf('\n');
                    ipaddress = ipaddress.Substring(0, index);
                }
                if (ipaddress.Contains("\0"))
                {
                    index = ipaddress.IndexOf('\0');
                    ipaddress = ipaddress.Substring(0, index);
                }

                if (mask.Contains("\n\0"))
                {
                    index = mask.IndexOf('\n');
                    mask = mask.Substring(0, index);
                }
                if (mask.Contains("\0"))
                {
                    index = mask.IndexOf('\0');
                    mask = mask.Substring(0, index);
                }

                if (desc.Contains("\n\0"))
                {
                    index = desc.IndexOf('\n');
                    desc = desc.Substring(0, index);
                }
                if (desc.Contains("\0"))
                {
                    index = desc.IndexOf('\0');
                    desc = desc.Substring(0, index);
                }

                blackInfo.Data.Add(new BlackListInfo
                {
                    Addr = ipaddress,
                    Mask = mask,
                    Desc = desc
                });
            }

            blackInfo.Count = count;
            return blackInfo;
        }

        /// <summary>
        /// 更新授权信息
        /// c++原型：Sellelio_error_code Sellelio_update_authorization(Sellelio_hostHandle handle, Sellelio_ipString old_ipaddr, Sellelio_ipString old_ipmask, Sellelio_ipString ipaddr, Sellelio_ipString ipmask, Sellelio_variant priv, const char* description);
        /// </summary>
        /// <param name="oldAddr"></param>
        /// <param name="oldMask"></param>
        /// <param name="authorization"></param>
        /// <returns></returns>
        public bool UpdateAuthorization(string oldAddr, string oldMask, AuthorizationInfo authorization)
        {
            uint result = NetFunctions.UpdateAuthorization(_connection.Handler, oldAddr, oldMask,
                authorization.IpAddr, authorization.Mask, (int)authorization.Priv, authorization.Desc);
            GetErrorMessage(result);
            return true;
        }

        /// <summary>
        /// 得到权限
        /// </summary>
        /// <returns></returns>
        public PrivGroup GetPriv()
        {
            // A non-positive handle is treated as not logged in, and no server call is made.
            if (_connection.Handler <= 0)
            {
                return PrivGroup.NO;
            }

            return _connection.PrivGroup;
        }

        /// <summary>
        /// 以字节为单位，返回BLOB的最大容量
        /// c++原型：Sellelio_error_code Sellelio_get_max_blob_len(Sellelio_hostHandle handle, Sellelio_int32& maxLen);
        /// </summary>
        /// <returns></returns>
        public int GetMaxBlobLen()
        {
            int maxLen=0;
            uint result = NetFunctions.GetMaxBlobLen(_connection.Handler, out maxLen);
            if (result != 0)
            {
                throw  new RTDBException(RTDBError.GetError(result));
            }

            return maxLen;
        }

        /// <summary>
        /// 设置Golden.dll库重连的选项
        /// c++原型：Sellelio_error_code Sellelio_set_option(Sellelio_int32 type, Sellelio_int32 value);
        /// </summary>
        /// <param name="option"></param>
        public void ReConnection(IsReConnection option)
        {
            // Option type 0 is the reconnect option of the native library. This setting is global
            // to the library, not tied to _connection.
            uint result = NetFunctions.SetOption(0, (int)option);
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
        }


        /// <summary>
        /// 格式化属性的质量值
        /// </summary>
        /// <param name="qualities"></param>
        /// <returns></returns>
        public List<QualityFormat> FormatQuality(UInt16[] qualities)
        {
            // len is passed by ref and comes back as the number of formatted qualities.
            int len = qualities.Length;

            int bufferSize = 1024;
            // Each message buffer is 1024 bytes. lengths tells the native call the capacity of each
            // slot, and gives the byte count copied back below.
            int[] lengths = new int[len];
            IntPtr[] buffers = new IntPtr[len];
            for (int i = 0; i < len; i++)
            {
                lengths[i] = bufferSize;
            }

            for (int i = 0; i < len; i++)
            {
                buffers[i] = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(Byte)) * bufferSize));
            }

            uint result = NetFunctions.FormatQuality(_connection.Handler, ref len, qualities, buffers, lengths);

            // Slots past the returned len are freed here, all of them when the call fails; the
            // others are freed in the loop below.
            for (int i = result != 0 ? 0 : Math.Max(len, 0); i < buffers.Length; i++)
            {
                Marshal.FreeHGlobal(buffers[i]);
            }
            if (result != 0)
            {
                throw new RTDBException(RTDBError.GetError(result));
            }
            // A zero count returns null, not an empty list.
            if (len <= 0)
            {
                return null;
            }

            List<QualityFormat> list = new List<QualityFormat>();
            byte[] bytes = null;
            for (int i = 0; i < len; i++)
            {
                bytes = new byte[lengths[i]];
                Marshal.Copy(buffers[i], bytes, 0, lengths[i]);
                Marshal.FreeHGlobal(buffers[i]);

                string text = Encoding.Default.GetString(bytes, 0, lengths[i]);
                // The newline and all NUL padding are removed with Replace rather than by cutting
                // at the first NUL, so text after an embedded NUL is kept.
                if (text.Contains("\n\0"))
                {
                    text = text.Replace("\n\0", "");
                }
                if (text.Contains("\0"))
                {
                    text = text.Replace("\0", "");
                }

                list.Add(new QualityFormat
                {
                    Quality = qualities[i],
                    FormatMsg = text
                });
            }

            return list;
        }

        /// <summary>
        /// 命名类型名域校验
        /// </summary>
        /// <param name="fieldName">要验证的域名称</param>
        /// <returns></returns>
        public bool NamedTypeNameFieldCheck(string fieldName)
        {
            // Null or empty names are rejected locally, and the native check is skipped.
            if (string.IsNullOrEmpty(fieldName)) return false;

            uint result = NetFunctions.NamedTypeNameFieldCheck(fieldName, 0);

            // Only a zero result counts as a valid field name. Any other code gives false instead
            // of an exception.
            return result == 0;
        }

        /// <summary>
        /// 将命名类型域值写入到内存字节（内存中）
        /// </summary>
        /// <param name="namedTypeData">命名类型域值数据项</param>
        /// <returns></returns>
        public byte[] WriteNamedTypeFieldByName(NamedTypeDataModel namedTypeData)
        {
            // A new BaseImpl over the same connection is used to look up the type definition.
            return WriteNamedTypeFieldByName(namedTypeData, new BaseImpl(_connection));
        }

        /// <summary>
        /// 将命名类型域值写入到内存字节（内存中）
        /// </summary>
        /// <param name="namedTypeData">命名类型域值数据项</param>
        /// <param name="iBase">base的接口</param>
        /// <returns></returns>
        public byte[] WriteNamedTypeFieldByName(NamedTypeDataModel namedTypeData, IBase iBase)
        {
            int tagId = namedTypeData.Id;
            List<NamedTypeFieldValue> fieldValue = namedTypeData.Value;
            // Invalid input returns an empty array rather than null or an exception.
            if (tagId <= 0 || fieldValue == null || fieldValue.Count == 0 || iBase == null)
            {
                return new byte[] {};
            }

            // The tag id is resolved to its named type name, and then to the full field list. This
            // costs two server round trips on every write.
            NamedTypeNameToFieldsCount typeNameCount = iBase.GetNamedTypeNamesProperty(new[] {tagId})[0];
            NamedType namedType = iBase.GetNamedType(typeNameCount.Name);
            Dictionary<string, NameDataTypeField> namedFieldList = new Dictionary<string, NameDataTypeField>(namedType.TypeFields.Count);
            foreach (NameDataTypeField field in namedType.TypeFields)
            {
                // Dictionary.Add throws if the type definition ever lists the same field name
                // twice.
                namedFieldList.Add(field.FieldName, field);
            }

            // The record buffer is sized as the sum of all declared field lengths. For example,
            // fields of 4, 8 and 16 bytes give a 28-byte buffer that every native write call fills
            // in place.
            int bytelen = namedFieldList.Values.Sum(item => item.Length);
            byte[] totalBytes = new byte[bytelen];
            // Only the fields the caller lists are written. Fields left out keep their zero bytes
            // in totalBytes.
            foreach (NamedTypeFieldValue field in fieldValue)
            {
                // Length and type come from the server's type definition and override whatever the
                // caller set. A FieldName not defined in the type throws KeyNotFoundException from
                // the dictionary.
                field.FieldLength = namedFieldList[field.FieldName].Length;
                field.FieldType = namedFieldList[field.FieldName].Type;
                byte[] bytes = GetBytesFromFieldValue(field);
                // The same totalBytes array is passed on every iteration, so each call adds one
                // field to the shared record. The lengths are cast to Int16, so records or values
                // longer than 32767 bytes do not fit this signature.
                uint result = NetFunctions.WriteNamedTypeFieldByName(_connection.Handler, typeNameCount.Name,
                    field.FieldName, (int) field.FieldType, totalBytes, (Int16) totalBytes.Length, bytes, (Int16) bytes.Length);
                // The first failing field throws, and any fields already written are discarded
                // with the buffer.
                if (result != 0)
                {
                    throw new RTDBException(RTDBError.GetError(result));
                }
            }

            return totalBytes;
        }

        /// <summary>
        /// 将域值转换为字节数组
        /// </summary>
        /// <param name="field">域数据集</param>
        /// <returns></returns>
        private byte[] GetBytesFromFieldValue(NamedTypeFieldValue field)
        {
            // The switch below leaves value empty for BLOB, REAL16 and unlisted types. Callers
            // receive null for a null field.
            if (field == null)
            {
                return null;
            }


            byte[] value = new byte[0];
            switch (field.FieldType)
            {
                case DataType.BLOB:
                    break;
                case DataType.BOOL:
                    // Booleans are stored as a single byte: 1 for true and 0 for false.
                    value = new byte[1] { (Convert.ToBoolean(field.Value) == true) ? (byte)1 : (byte)0 };
                    break;
                case DataType.CHAR:
                    // Only the low byte of the UTF-16 char is kept. Characters above 0xFF lose
                    // their high byte.
                    value = new byte[1] { BitConverter.GetBytes(Convert.ToChar(field.Value))[0] };
                    break;
                case DataType.COOR:
                    // COOR values are passed through as the caller's byte array, without checking
                    // them against FieldLength.
                    value = (byte[])field.Value;
                    break;
                case DataType.DateTime:
                    // DateTime is stored as a 64-bit millisecond count from
                    // RTDBConvert.ConvertToMsSeconds. The read side decodes it with ToInt64, so
                    // both sides must keep using the same 8-byte form.
                    value = BitConverter.GetBytes(RTDBConvert.ConvertToMsSeconds(Convert.ToDateTime(field.Value)));
                    break;
                case DataType.INT16:
                    value = BitConverter.GetBytes(Convert.ToInt16(field.Value));
                    break;
                case DataType.INT32:
                    value = BitConverter.GetBytes(Convert.ToInt32(field.Value));
                    break;
                case DataType.INT64:
                    value = BitConverter.GetBytes(Convert.ToInt64(field.Value));
                    break;
                case DataType.INT8:
                    value = new byte[1] { (byte)Convert.ToSByte(field.Value) };
                    break;
                case DataType.REAL16:
                    break;
                case DataType.REAL32:
                    value = BitConverter.GetBytes(Convert.ToSingle(field.Value));
                    break;
                case DataType.REAL64:
                    value = BitConverter.GetBytes(Convert.ToDouble(field.Value));
                    break;
                case DataType.STRING:
                    value = GetBytesFromString(Convert.ToString(field.Value), field.FieldLength);
                    break;
                case DataType.UINT16:
                    value = BitConverter.GetBytes(Convert.ToUInt16(field.Value));
                    break;
                case DataType.UINT32:
                    value = BitConverter.GetBytes(Convert.ToUInt32(field.Value));
                    break;
                case DataType.UINT8:
                    value = new byte[1] { Convert.ToByte(field.Value) };
                    break;
                default:
                    break;
            }
            return value;
        }

        /// <summary>
        /// Converts a string into a field of exactly byteLength bytes in GB2312. A shorter string
        /// is padded with spaces (byte 32), and a longer one is cut to its first byteLength bytes.
        /// For example, "ab" with byteLength 5 gives 61 62 20 20 20. A null or empty string gives a
        /// field of spaces.
        /// </summary>
        private byte[] GetBytesFromString(string value, int byteLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                value = string.Empty;
            }

            byte[] result = Encoding.GetEncoding("GB2312").GetBytes(value);
            List<byte> byteList = new List<byte>(byteLength);
            int len;
            // Both branches leave byteList with exactly byteLength entries, so the result always
            // matches the declared field length of the named type.
            if (result.Length <= byteLength)
            {
                byteList.AddRange(result);
                #region 自动填充空格
                len = result.Length;
                for (; len < byteLength; len++)
                {
                    byteList.Add((byte)' ');
                }
                #endregion
            }
            else
            {
                // Truncation is by byte, not by character. A multi-byte GB2312 character that
                // straddles byteLength is therefore split.
                len = 0;
                for (; len < byteLength; len++)
                {
                    byteList.Add(result[len]);
                }
            }
            return byteList.ToArray();
        }

        /// <summary>
        /// 将命名类型域值转入至结构体变量中
        /// </summary>
        ///  <param name="bytes">具体的字节数据</param>
        /// <param name="tagId"></param>
        public List<NamedTypeFieldValue> ReadNamedTypeFieldByName(int tagId, byte[] bytes)
        {
            return ReadNamedTypeFieldByName(tagId, bytes, new BaseImpl(_connection));
        }

        /// <summary>
        /// 将命名类型域值转入至结构体变量中
        /// </summary>
        /// <param name="tagId"></param>
        /// <param name="bytes">具体的字节数据</param>
        /// <param name="iBase">base的接口</param>
        /// <returns></returns>
        public List<NamedTypeFieldValue> ReadNamedTypeFieldByName(int tagId, byte[] bytes, IBase iBase)
        {
            // Invalid input returns null.
            if (tagId <= 0 || bytes == null || bytes.Length == 0 || iBase == null)
            {
                return null;
            }

            // FirstOrDefault yields null when the server returns nothing for the tag. In that case
            // the Name access on the next line throws NullReferenceException.
            NamedTypeNameToFieldsCount typeNameCount = iBase.GetNamedTypeNamesProperty(new[] { tagId }).FirstOrDefault();
            NamedType namedType = iBase.GetNamedType(typeNameCount.Name);

            List<NamedTypeFieldValue> fieldValues = new List<NamedTypeFieldValue>(namedType.TypeFields.Count);
            // Fields are decoded in the order the type defines them, not in the order they sit in
            // the byte buffer. Each field gets a fresh buffer of its declared length.
            foreach (NameDataTypeField field in namedType.TypeFields)
            {
                byte[] fieldBytes = new byte[field.Length];
                // A failed read throws with the server's message.
                uint result = NetFunctions.ReadNamedTypeFieldByName(_connection.Handler, typeNameCount.Name, field.FieldName, (int)field.Type, bytes, (short)bytes.Length, fieldBytes, (short)fieldBytes.Length);
                GetErrorMessage(result);
                NamedTypeFieldValue value = new NamedTypeFieldValue { FieldLength = field.Length, FieldName = field.FieldName, 
                    FieldType = field.Type, Value = GetFieldValueFromByte(fieldBytes, field.Type) };
                fieldValues.Add(value);
            }

            return fieldValues;
        }

        /// <summary>
        /// 将字节集合转换为 域数据值
        /// </summary>
        /// <param name="bytes">字节集合</param>
        /// <param name="type">域值类型</param>
        /// <returns></returns>
        private object GetFieldValueFromByte(byte[] bytes, DataType type)
        {
            object value = null;
            // An empty or null buffer decodes to null, whatever the type.
            if (bytes == null || bytes.Length == 0)
            {
                return value;
            }

            switch (type)
            {
                case DataType.BOOL:
                    value = BitConverter.ToBoolean(bytes, 0);
                    break;
                case DataType.CHAR:
                    value = (char)bytes[0];
                    break;
                case DataType.COOR:
                    value = bytes;
                    break;
                case DataType.DateTime:
                    // This reverses the millisecond encoding used by GetBytesFromFieldValue for
                    // DateTime fields.
                    value = RTDBConvert.ConvertToDateTime(BitConverter.ToInt64(bytes, 0));
                    break;
                case DataType.INT16:
                    value = BitConverter.ToInt16(bytes, 0);
                    break;
                case DataType.INT32:
                    value = BitConverter.ToInt32(bytes, 0);
                    break;
                case DataType.INT64:
                    value = BitConverter.ToInt64(bytes, 0);
                    break;
                case DataType.INT8:
                    value = (sbyte)bytes[0];
                    break;
                case DataType.REAL16:
                    break;
                case DataType.REAL32:
                    value = BitConverter.ToSingle(bytes, 0);
                    break;
                case DataType.REAL64:
                    value = BitConverter.ToDouble(bytes, 0);
                    break;
                case DataType.STRING:
                    // The trailing spaces added by GetBytesFromString are removed here. Spaces the
                    // caller wrote at the end of a string value do not survive a write and read
                    // round trip.
                    value = Encoding.GetEncoding("GB2312").GetString(bytes).TrimEnd();
                    break;
                case DataType.UINT16:
                    value = BitConverter.ToUInt16(bytes, 0);
                    break;
                case DataType.UINT32:
                    value = BitConverter.ToUInt32(bytes, 0);
                    break;
                case DataType.UINT8:
                    value = bytes[0];
                    break;
                default:
                    break;
            }

            return value;
        }

        public bool JudgeConnectStatus(int handle)
        {

            // Non-positive handles are reported as disconnected without a native call.
            if(handle <= 0) return false;

            uint result = NetFunctions.JudgeConnectStatus(handle);
            // Only a zero result from the native status check means connected.
            if (result == 0)
            {
                return true;
            }

            return false;
        }
    }

}
