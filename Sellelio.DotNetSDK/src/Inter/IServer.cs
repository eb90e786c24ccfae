using Sellelio.DotNetSDK.Model.Data;
using Sellelio.DotNetSDK.Model.Server;
using System;
using System.Collections.Generic;

namespace Sellelio.DotNetSDK.Inter
{
    /// <summary>
    /// Server级别相关操作接口
    /// </summary>
    public interface IServer
    {
        /// <summary>
        /// 指定连接对象
        /// </summary>
        /// <param name="conn">Conn.</param>
        void SetConnection(Sellelio.DotNetSDK.Common.RTDBConnection conn);



        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <returns>连接的 socket 号（大于等于 0）或出错码.</returns>
        /// <param name="hostname">主机名或 IP 地址.</param>
        /// <param name="port">端口号.</param>
        int Connect(string hostname, int port);

        /// <summary>
        /// 登录
        /// </summary>
        /// <returns>ture/false    是否成功.</returns>
        /// <param name="hostname">主机名或 IP 地址.</param>
        /// <param name="port">端口号.</param>
        /// <param name="user">用户名.</param>
        /// <param name="password">口令.</param>
        bool Login(string hostname, int port, string user, string password);

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <returns>ture/false    是否成功.</returns>
        /// <param name="hostname">主机名或 IP 地址.</param>
        /// <param name="port">端口号.</param>
        bool Disconnect(string hostname, int port);

        /// <summary>
        /// 获取连接数量
        /// </summary>
        /// <returns>连接数量.</returns>
        int GetConnectionCount();

        /// <summary>
        /// 获取所有连接 Socket id
        /// </summary>
        /// <returns>所有连接的 Socket id 数组.</returns>
        /// <param name="count">Count.</param>
        int[] GetConnections(int count);

        /// <summary>
        /// 获取单个连接信息
        /// </summary>
        /// <returns>Socket连接的信息.</returns>
        /// <param name="socket">Socket.</param>
        HostConnectInfo GetConnectionInfo(int socket);

        /// <summary>
        /// 查询所有连接的信息
        /// </summary>
        /// <returns>所有连接的信息列表.</returns>
        List<HostConnectInfo> GetConnectInfos();

        /// <summary>
        /// 修改用户密码
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="user">要修改的用户名.</param>
        /// <param name="password">要修改的用户密码.</param>
        bool ChangePassword(string user, string password);


        /// <summary>
        /// 修改自己的密码
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="oldPassword">Old password.</param>
        /// <param name="newPassword">New password.</param>
        bool ChangeMyPassword(string oldPassword, string newPassword);

        /// <summary>
        ///修改用户的操作权限
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="user">用户名.</param>
        /// <param name="priv">权限.</param>
        bool ChangePriv(string user, PrivGroup priv);

        /// <summary>
        ///添加用户
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="user">用户名.</param>
        /// <param name="password">密码.</param>
        /// <param name="priv">权限.</param>
        bool AddUser(string user, string password, PrivGroup priv);

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="user">用户名.</param>
        bool RemoveUser(string user);

        /// <summary>
        /// 获取用户权限
        /// </summary>
        /// <returns>用户权限.</returns>
        /// <param name="count">查询个数.</param>
        Entity<UsersInfo> GetUsers(int count);

        /// <summary>
        /// 添加授权信息
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="addr">IP 地址 "aaa.bbb.ccc.ddd".</param>
        /// <param name="mask">子网掩码 "aaa.bbb.ccc.ddd".</param>
        /// <param name="priv">添加授权对象用户指定的操作权限.</param>
        /// <param name="desc">客户端描述信息.</param>
        bool AddAuthorization(string addr, string mask, PrivGroup priv, string desc);

        /// <summary>
        /// 删除授权信息
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="addr">IP 地址 "aaa.bbb.ccc.ddd".</param>
        /// <param name="mask">子网掩码 "aaa.bbb.ccc.ddd".</param>
        bool RemoveAuthorization(string addr, string mask);


        /// <summary>
        /// 获取全部授权信息
        /// </summary>
        /// <returns>授权信息列表.</returns>
        /// <param name="count">个数.</param>
        Entity<AuthorizationInfo> GetAuthorizations(int count);


        /// <summary>
        /// 获取服务器端时间
        /// </summary>
        /// <returns>服务器端时间.</returns>
        DateTime GetHostTime();


        /// <summary>
        /// 转换错误码
        /// </summary>
        /// <returns>错误码.</returns>
        /// <param name="ecode">Ecode.</param>
        string FormatMessage(UInt32 ecode);

        /// <summary>
        /// 获得 job 的执行情况、优先级、任务名称等
        /// </summary>
        /// <returns>job 信息.</returns>
        /// <param name="jobId">Job identifier.</param>
        JobMessage GetJobMessage(int jobId);


        /// <summary>
        /// 踢除客户端
        /// </summary>
        /// <returns>成功与否.</returns>
        /// <param name="socket">客户端socket.</param>
        bool KillConnection(int socket);

        /// <summary>
        /// 获得数据库信息(字符串)
        /// </summary>
        /// <returns>获取的数据.</returns>
        /// <param name="index">枚举类型.</param>
        /// <param name="size">字符串的长度.</param>
        string GetDbInfo1(DBParamIndex index, int size);

        /// <summary>
        /// 获得数据库信息
        /// </summary>
        /// <returns>整形的备选.</returns>
        /// <param name="index">枚举类型.</param>
        int GetDbInfo2(DBParamIndex index);


        /// <summary>
        /// 设置数据库信息
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="index">枚举.</param>
        /// <param name="str">将要修改的字符串.</param>
        bool SetDbInfo1(DBParamIndex index, String str);


        /// <summary>
        /// 设置数据库信息
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="index">枚举.</param>
        /// <param name="value">将要修改的整数.</param>
        bool SetDbInfo2(DBParamIndex index, int value);

        /// <summary>
        /// 获取逻辑驱动器列表
        /// </summary>
        /// <returns>驱动器列表.</returns>
        string GetLogicalDrivers();


        /// <summary>
        /// 浏览指定的文件夹目录
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="dir">浏览的目录.</param>
        bool OpenPath(string dir);

        /// <summary>
        /// 获取路径及文件信息
        /// </summary>
        /// <returns>目录和文件信息.</returns>
        RTDBFilePath ReadPath();

        /// <summary>
        /// 关闭正在浏览的路径
        /// </summary>
        /// <returns>操作是否成功.</returns>
        bool ClosePath();

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="dir">创建的目录.</param>
        bool MkDir(string dir);

        /// <summary>
        /// 获得服务器端文件的大小
        /// </summary>
        /// <returns>服务器端文件的大小.</returns>
        /// <param name="file">文件路径.</param>
        long GetFileSize(String file);

        /// <summary>
        /// 读取文件的内容
        /// </summary>
        /// <returns>读取的内容.</returns>
        /// <param name="file">文件路径.</param>
        /// <param name="pos">位置.</param>
        /// <param name="size">需要读取的文件大小.</param>
        string ReadFile(String file, int pos, int size);

        /// <summary>
        /// 添加黑名单信息
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="black">Black.</param>
        bool AddBlacklist(BlackListInfo black);

        /// <summary>
        /// 更新黑名单信息
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="oldAddr">Old address.</param>
        /// <param name="oldMask">Old mask.</param>
        /// <param name="black">Black.</param>
        bool UpdateBlacklist(String oldAddr, String oldMask, BlackListInfo black);

        /// <summary>
        /// 删除黑名单
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="addr">Addr.</param>
        /// <param name="mask">Mask.</param>
        bool RemoveBlacklist(String addr, String mask);


        /// <summary>
        /// 获取黑名单
        /// </summary>
        /// <returns>所有的黑名单信息.</returns>
        /// <param name="count">个数.</param>
        Entity<BlackListInfo> GetBlacklists(int count);

        /// <summary>
        /// 更新授权信息
        /// </summary>
        /// <returns>操作成功与否.</returns>
        /// <param name="oldAddr">Old address.</param>
        /// <param name="oldMask">Old mask.</param>
        /// <param name="authorization">修改后授权的信息.</param>
        bool UpdateAuthorization(String oldAddr, String oldMask, AuthorizationInfo authorization);

        /// <summary>
        /// 获取用户权限值
        /// </summary>
        /// <returns>权限值.</returns>
        PrivGroup GetPriv();

        /// <summary>
        /// 获取最大字节长度
        /// </summary>
        /// <returns>最大字节长度.</returns>
        int GetMaxBlobLen();

        /// <summary>
        /// 设置是否断线重连
        /// </summary>
        /// <param name="option">重连需要设置的参数.</param>
        void ReConnection(IsReConnection option);

        /// <summary>
        /// quality位格式化
        /// </summary>
        /// <returns>格式化后的quality位</returns>
        /// <param name="qualities">需要格式化的值数组.</param>
        List<QualityFormat> FormatQuality(ushort[] qualities);

        /// <summary>
        /// NamedType,检查字段名称。
        /// </summary>
        /// <returns>检查是否成功。.</returns>
        /// <param name="fieldName">字段名称。.</param>
        bool NamedTypeNameFieldCheck(string fieldName);

        /// <summary>
        /// NamedType,使用字段按下标方式写入。
        /// </summary>
        /// <returns>写入后的二进制。.</returns>
        /// <param name="namedTypeData">模型数据.</param>
        byte[] WriteNamedTypeFieldByName(NamedTypeDataModel namedTypeData);

        /// <summary>
        /// NamedType,使用字段按下标方式写入。
        /// </summary>
        /// <returns>写入后的二进制。.</returns>
        /// <param name="namedTypeData">模型数据。.</param>
        /// <param name="iBase">可提供单位，和枚举映射表。.</param>
        byte[] WriteNamedTypeFieldByName(NamedTypeDataModel namedTypeData, IBase iBase);

        /// <summary>
        /// NamedType,使用字段按下标方式读取。
        /// </summary>
        /// <returns>模型数据的存储。.</returns>
        /// <param name="tagId">Tag identifier.</param>
        /// <param name="bytes">二进制数据.</param>
        List<NamedTypeFieldValue> ReadNamedTypeFieldByName(int tagId, byte[] bytes);

        /// <summary>
        /// NamedType,使用字段按下标方式读取。
        /// </summary>
        /// <returns>返回模型数据的存储。.</returns>
        /// <param name="tagId">Tag identifier.</param>
        /// <param name="bytes">二进制数据.</param>
        /// <param name="ibase">可提供单位，和枚举映射表。.</param>
        List<NamedTypeFieldValue> ReadNamedTypeFieldByName(int tagId, byte[] bytes, IBase ibase);

        /// <summary>
        /// 判断当前连接是否处于连接状态  
        /// </summary>
        /// <returns>true为连接状态，false为未连接状态.</returns>
        /// <param name="handle">连接句柄.</param>
        bool JudgeConnectStatus(int handle);

    }
}
