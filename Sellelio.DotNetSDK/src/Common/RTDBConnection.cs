using System;
using RTDB.Data.Client;
using RTDB.Data.Client.Enum;
using System.Data;
using Sellelio.DotNetSDK.Model;
using System.Text.RegularExpressions;

namespace Sellelio.DotNetSDK.Common
{
    /// <summary>
    /// 数据库连接
    /// </summary>
    public class RTDBConnection : IDisposable
    {

        #region 成员变量
        private string _connStr;
        /// <summary>
        /// 服务器路径
        /// </summary>
        private string _hostname;
        /// <summary>
        /// 监听端口
        /// </summary>
        private int _port;
        /// <summary>
        /// 用户名
        /// </summary>
        private string _username;
        /// <summary>
        /// 密码
        /// </summary>
        private string _password;
        /// <summary>
        /// 连接池状态
        /// </summary>
        private ConnectionState _state = ConnectionState.Closed;
        /// <summary>
        /// 用户权限
        /// </summary>
        private Model.Server.PrivGroup _privGroup;
        private readonly Boolean _pooling;
        private int _maxPoolSize;
        private int _minPoolSize;
        /// <summary>
        /// 连接ID
        /// </summary>
        private int _handler;
        private uint result;
        private FloatDataChangeDelegate floatDataChangeDelegate;
        private IntDataChangeDelegate intDataChangeDelegate;
        private TagsChangeDelegate tagsChangeDelegate;

        #endregion
        #region 外部访问接口
        public int Handler
        {
            get { return _handler; }
        }

        public ConnectionState State
        {
            get { return _state; }
        }

        public Model.Server.PrivGroup PrivGroup
        {
            get { return _privGroup; }
        }
        public string HostName
        {
            get { return _hostname; }
        }

        public int Port
        {
            get { return _port; }
        }
        #endregion
        #region 构造方法

        /// <summary>
        /// Keys are matched in any case, and values are kept as given. At least four segments
        /// separated by ';' are required before any key is read.
        /// </summary>
        public RTDBConnection(String connStr)
        {
            if (String.IsNullOrEmpty(connStr))
                throw new RTDBException("链接字符串不能为空值");

            String[] strSource = connStr.Split(';');
            if (strSource.Length < 4)
                throw new RTDBException("链接字符串有一个重要的信息没有提供.");

            Match match;
            foreach (String source in strSource)
            {
                // Each key is taken from its first match only, because a set field skips that
                // branch. Segments matching no key are ignored. For port, pooling and the pool
                // sizes the unset value is 0 or false, so "port=0" or "pooling=false" leaves the
                // key open to a later segment.
                if (_hostname == null && (match = Regex.Match(source, @"server=(?<server>.*)", RegexOptions.IgnoreCase)).Success)
                    _hostname = match.Groups["server"].Value;
                else if (_port == 0 && (match = Regex.Match(source, @"port=(?<port>\d{0,5})", RegexOptions.IgnoreCase)).Success)
                    _port = int.Parse(match.Groups["port"].Value);
                else if (_username == null && (match = Regex.Match(source, @"username=(?<name>.*)", RegexOptions.IgnoreCase)).Success)
                    _username = match.Groups["name"].Value;
                else if (_password == null && (match = Regex.Match(source, @"password=(?<password>.*)", RegexOptions.IgnoreCase)).Success)
                    _password = match.Groups["password"].Value;
                else if (_pooling == false && (match = Regex.Match(source, @"pooling=(?<pooling>.*)", RegexOptions.IgnoreCase)).Success)
                    _pooling = (match.Groups["pooling"].Value.ToLower() == "true" ? true : false);
                else if (_maxPoolSize == 0 && (match = Regex.Match(source, @"maxpoolsize=(?<maxpoolsize>.*)", RegexOptions.IgnoreCase)).Success)
                    _maxPoolSize = int.Parse(match.Groups["maxpoolsize"].Value);
                else if (_minPoolSize == 0 && (match = Regex.Match(source, @"minpoolsize=(?<minpoolsize>.*)", RegexOptions.IgnoreCase)).Success)
                    _minPoolSize = int.Parse(match.Groups["minpoolsize"].Value);
                else
                {
                    // 某些扩展性信息，暂不处理
                }
            }

            // Server, port, user name and password are mandatory. Pool sizes may stay 0, and the
            // pool then picks its own values.
            if (String.IsNullOrEmpty(_hostname) || _port == 0 || String.IsNullOrEmpty(_username) || String.IsNullOrEmpty(_password))
                throw new RTDBException("连接字符串写法不符合规则,请重新修改!");

            // The string is kept so the pool can build new connections with the same settings.
            this._connStr = connStr;
        }
        #endregion

        #region 数据库连接
        /// <summary>
        /// 打开链接
        /// </summary>
        public void Open()
        {
            // With pooling, the connection comes from the pool for this connection string.
            // Without it, a direct connection is made.
            if (_pooling)
            {
                GetConnectionFromPool();
            }
            else
            {
                OpenPriv();
            }
        }
        /// <summary>
        /// 打开连接
        /// </summary>
        internal void OpenPriv()
        {

            // Open on an open connection does nothing. State becomes Open only after both Connect
            // and Login return 0. Any nonzero code throws with the server's message, and a failed
            // Login disconnects the handle first.
            if (State == ConnectionState.Closed)
            {
                this.result = NetFunctions.Connect(_hostname, _port, out _handler);
                if (this.result != 0)
                {
                    throw new RTDBException(RTDBError.GetError(this.result));
                }

                Sellelio_UserPermission privGroup;
                this.result = NetFunctions.Login(_handler, _username, _password, out privGroup);
                if (this.result != 0)
                {
                    NetFunctions.Disconnect(_handler);
                    throw new RTDBException(RTDBError.GetError(this.result));
                }
                this._state = ConnectionState.Open;
                this._privGroup = (Model.Server.PrivGroup)privGroup;
            }
        }
        /// <summary>
        /// 数据库链接
        /// </summary>
        public void Close()
        {
            // With pooling, Close hands a copy of this open connection to the pool, which either
            // queues it for reuse or disconnects it, and this object becomes Closed. Closing a
            // closed connection has no effect.
            if (_pooling && State != ConnectionState.Closed)
            {
                RTDBConnectionPool pool = RTDBConnectionPoolManager.GetConnectionPool(_minPoolSize, _maxPoolSize, this._connStr);
                pool.Enqueue((RTDBConnection)MemberwiseClone());
                _state = ConnectionState.Closed;
            }
            else
            {
                ClosePriv();
            }
        }

        /// <summary>
        /// 私有方法，数据库的关闭
        /// </summary>
        internal void ClosePriv()
        {
            // Closing twice has no effect. The state becomes Closed whatever Disconnect returns.
            if (State != ConnectionState.Closed)
            {
                result = NetFunctions.Disconnect(_handler);
                _state = ConnectionState.Closed;
            }
        }

        /// <summary>
        /// Goes through Close, so a pooled connection is returned to the pool rather than always
        /// disconnected.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion
        #region 相关方法
        /// <summary>
        /// 从连接池获取连接
        /// </summary>
        private void GetConnectionFromPool()
        {
            // This object takes over the pooled connection's handle and rights. If TryDequeue
            // returns false, the state stays unchanged and an RTDBException is thrown.
            RTDBConnectionPool pool = RTDBConnectionPoolManager.GetConnectionPool(_minPoolSize, _maxPoolSize, this._connStr);
            RTDBConnection conn = null;
            if (pool.TryDequeue(out conn) && conn != null)
            {
                this._handler = conn.Handler;
                this._state = ConnectionState.Open;
                this._privGroup = conn.PrivGroup;

            }
            else
            {
                throw new RTDBException("连接池中没有可用的连接");
            }

        }

        #endregion
        #region 事件回调

        public IntDataChangeDelegate IntDataChangeDelegate
        {
            get { return intDataChangeDelegate; }
            set { intDataChangeDelegate = value; }
        }

        public FloatDataChangeDelegate FloatDataChangeDelegate
        {
            get { return floatDataChangeDelegate; }
            set { floatDataChangeDelegate = value; }
        }

        public TagsChangeDelegate TagsChangeDelegate
        {
            get { return tagsChangeDelegate; }
            set { tagsChangeDelegate = value; }
        }
        #endregion
    }
}
