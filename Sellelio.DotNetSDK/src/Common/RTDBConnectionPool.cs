using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RTDB.Data.Client;
using System.Threading;
using System.Runtime.CompilerServices;
using Sellelio.DotNetSDK.Model.Server;

namespace Sellelio.DotNetSDK.Common
{
    /// <summary>
    /// 连接池，以队列的形式存储
    /// </summary>
    class RTDBConnectionPool
    {
        private ConcurrentQueue<RTDBConnection> connectionPool = null;

        private String _connectionStr = String.Empty;

        private int _maxSize = 0;

        private int _dbAllowMaxSize = 0;

        /// <summary>
        /// A minimum of 3 applies when minPoolSize is 0.
        /// </summary>
        private int _minSize = 3;

        private int _allCount = 0;

        /// <summary>
        /// The constructor talks to the server. It opens one connection to read the server's
        /// connection limit, then fills the queue. Example: maxPoolSize 0 with a server limit of
        /// 100 gives _maxSize 100, and maxPoolSize 200 is capped to 100.
        /// </summary>
        public RTDBConnectionPool(int minPoolSize, int maxPoolSize, String connection)
        {
            _connectionStr = connection;
            _dbAllowMaxSize = GetMaxConnections();
            _maxSize = maxPoolSize == 0 ? _dbAllowMaxSize : maxPoolSize;
            if (_maxSize > _dbAllowMaxSize) //服务器数据库最大连接数最大
            {
                _maxSize = _dbAllowMaxSize;
            }
            if (minPoolSize != 0) //最小数量 当程序启动时 数据库连接的数目
            {
                _minSize = minPoolSize;
            }
            InitConnectionQueue();
        }
        /// <summary>
        /// 最大数量
        /// </summary>
        internal int MaxPoolSize
        {
            get { return _maxSize; }
        }
        /// <summary>
        /// 最小数量
        /// </summary>
        internal int MinPoolSize
        {
            get { return _minSize; }
        }

        internal int Count
        {
            get { return _allCount; }
        }

        /// <summary>
        /// 获取连接
        /// </summary>
        /// <returns></returns>
        internal bool TryDequeue(out RTDBConnection connection)
        {
            // Loops until a connection is obtained or the live count reaches the pool's maximum
            // (_maxSize, never above the server limit). An empty queue under the limit opens a new
            // connection, and a failed open ends the loop.
            connection = null;
            Boolean result = false;
            while (!result) //尝试获取
            {
                if (!connectionPool.IsEmpty)
                {
                    result = connectionPool.TryDequeue(out connection);
                    // At the limit the loop stops, even if a concurrent caller emptied the queue
                    // first.
                    if (_allCount >= _maxSize)
                    {
                        break;
                    }
                }
                else
                {
                    if (_allCount < _maxSize)
                    {
                        result = TryNewConnection(ref connection);
                        if (!result)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (result)
            {
                // A dequeued connection is checked with JudgeConnectStatus. If the check returns
                // nonzero, the connection is disconnected and replaced by a freshly opened one.
                result = IsConnectionAvailable(ref connection);
            }
            return result;
        }
        internal void Enqueue(RTDBConnection connection)
        {
            if (null == connection) //如果链接为空则不进行重新加入
                return;

            // Up to _minSize idle connections are kept. Example: with a minimum of 3 and 3 already
            // queued, a fourth returned connection is disconnected.
            if (connectionPool.Count >= _minSize) //进行销毁
            {
                DisposeConnection(connection);
            }
            else //重新加入队列
            {
                connectionPool.Enqueue(connection);
            }
        }
        /// <summary>
        /// 清空连接
        /// </summary>
        internal void ClearQueue() //清空连接
        {
            // Only idle queued connections are disconnected. Connections currently handed out are
            // unaffected.
            while (!connectionPool.IsEmpty)
            {
                RTDBConnection connection = null;
                Boolean result = connectionPool.TryDequeue(out connection);
                if (result)
                {
                    DisposeConnection(connection);
                }
            }
        }
        /// <summary>
        /// 判断链接有效性
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private bool IsConnectionAvailable(ref RTDBConnection connection)
        {
            //判断ipc的连接有效性
            uint result = NetFunctions.JudgeConnectStatus(connection.Handler);
            if (result != 0)
            {
                DisposeConnection(connection);
                return TryNewConnection(ref connection); //如果无效则新建连接
            }
            return true;

        }
        /// <summary>
        /// 新建连接
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private bool TryNewConnection(ref RTDBConnection connection)
        {
            // _allCount counts only connections whose OpenPriv succeeded. An open failure is
            // swallowed and reported as false.
            connection = new RTDBConnection(_connectionStr);
            try
            {
                connection.OpenPriv();
                Interlocked.Increment(ref _allCount);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 销毁连接
        /// </summary>
        /// <param name="connection"></param>
        private void DisposeConnection(RTDBConnection connection)
        {
            connection.ClosePriv();
            Interlocked.Decrement(ref _allCount);
        }

        /// <summary>
        /// Failed opens during the initial fill are skipped, so the queue can start with fewer than
        /// _minSize connections.
        /// </summary>
        private void InitConnectionQueue() //初始化连接队列
        {
            connectionPool = new ConcurrentQueue<RTDBConnection>();
            if (_minSize > 0)
            {
                for (int i = 0; i < _minSize; i++)
                {
                    RTDBConnection connection = null;
                    if (TryNewConnection(ref connection))
                    {
                        connectionPool.Enqueue(connection);
                    }
                }
            }

        }
        /// <summary>
        /// 获取服务器最大连接数
        /// </summary>
        /// <returns></returns>
        internal int GetMaxConnections()
        {
            // Opens a separate connection just to read the limit, and closes it again. If a failure
            // occurs after it is created, it is closed and the exception rethrown.
            RTDBConnection connection = null;
            try
            {
                UInt32 dbMaxConnections = 0;
                connection = new RTDBConnection(_connectionStr);
                connection.OpenPriv();
                UInt32 result = NetFunctions.GetDbInfo2(connection.Handler, (int)DBParamIndex.PARAM_ONE_CLINET_MAX_CONNECTION_COUNT, out dbMaxConnections); //返回最大连接数
                if (result != 0)
                {
                    throw new RTDBException(RTDBError.GetError(result));
                }
                connection.ClosePriv();
                return (int)dbMaxConnections;
            }
            catch (Exception)
            {
                connection.ClosePriv(); //出现异常一定要关闭连接
                throw;
            }
        }

        private int GetHashCode(RTDBConnection conn)
        {
            IEqualityComparer<RTDBConnection> comparer = EqualityComparer<RTDBConnection>.Default;
            return comparer.GetHashCode(conn) & int.MaxValue;
        }

    }
}
