/*
 * Keeps one RTDBConnectionPool per connection string in a static Hashtable, and RTDBConnection's
 * Open and Close both reach their pool through GetConnectionPool. All lookups and changes run
 * under one lazily created lock object. The min and max sizes count only when a pool is first
 * built, so a later call with the same string gets the existing pool whatever sizes it passes.
 * RemoveConnectionPool only drops the table entry, while CleanupConnectionPool disconnects the
 * queued connections and leaves the pool registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
namespace Sellelio.DotNetSDK.Common
{
    /// <summary>
    /// 链接池管理器
    /// </summary>
    class RTDBConnectionPoolManager
    {
        /// <summary>
        /// Pools are keyed by connection string, so each user, password, host, port and set of
        /// sizes gets its own pool.
        /// </summary>
        private static readonly Hashtable m_ConnectionPools = new Hashtable();

        static object s_InternalSyncObject;
        static object InternalSyncObject
        {
            get
            {
                if (s_InternalSyncObject == null)
                {
                    object obj = new object();
                    // If two threads race here, CompareExchange stores only the first object, so
                    // every caller ends up locking the same instance.
                    Interlocked.CompareExchange(ref s_InternalSyncObject, obj, null);
                }
                return s_InternalSyncObject;
            }
        }

        internal static RTDBConnectionPool GetConnectionPool(int minPoolSize, int maxPoolSize, String connectionStr)
        {
            String key = connectionStr;
            RTDBConnectionPool connectionPool;
            lock (InternalSyncObject)
            {
                connectionPool = (RTDBConnectionPool)m_ConnectionPools[key];
                if (connectionPool == null)
                {
                    // The pool constructor opens server connections while the lock is held, so
                    // other callers wait; if it throws, nothing is stored for this key.
                    connectionPool = new RTDBConnectionPool(minPoolSize, maxPoolSize, connectionStr);
                    m_ConnectionPools[key] = connectionPool;
                }
                return connectionPool;
            }
        }

        internal static Boolean RemoveConnectionPool(String connectionStr)
        {
            String key = connectionStr;
            RTDBConnectionPool connectionPool;
            lock (InternalSyncObject)
            {
                connectionPool = (RTDBConnectionPool)m_ConnectionPools[key];
                if (connectionPool != null)
                {
                    m_ConnectionPools[key] = null;
                    m_ConnectionPools.Remove(key);
                    return true;
                }
            }
            return false;

        }
        internal static void CleanupConnectionPool(String connectionStr)
        {
            String key = connectionStr;
            RTDBConnectionPool connectionPool;
            lock (InternalSyncObject)
            {
                connectionPool = (RTDBConnectionPool)m_ConnectionPools[key];
                if (connectionPool != null)
                {
                    // Only idle connections sitting in the queue are disconnected; connections
                    // currently handed out are not touched.
                    connectionPool.ClearQueue();
                }
            }
        }
    }
}
