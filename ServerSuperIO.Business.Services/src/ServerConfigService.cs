/*
 * Wraps one Repository<ServerConfig> to add, delete, update and read server configuration records,
 * and to run raw SQL. Each method forwards to the repository field. Instance builds a new service
 * over DbContext.Context on each read. Writes ignore null entities, and calls do nothing or return
 * null when the repository field is null. Dispose, which the finalizer also calls, releases the
 * repository.
 */
namespace ServerSuperIO.Business.Services
{
    using ServerSuperIO.Business.Data;
    using ServerSuperIO.Business.Model;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    public class ServerConfigService : IBaseService, IDisposable
    {
        /// <summary>
        /// The only state; set by the constructor, read by every method and released by Dispose.
        /// </summary>
        private Repository<ServerConfig> _serverConfigRepository;

        /// <summary>
        /// Each read creates a fresh service and repository rather than a cached one, so the caller
        /// must dispose it.
        /// </summary>
        public static ServerConfigService Instance
        {
            get
            {
                return new ServerConfigService(new Repository<ServerConfig>(DbContext.Context));
            }
        }

        public ServerConfigService(Repository<ServerConfig> serverConfigRepository)
        {
            this._serverConfigRepository = serverConfigRepository;
        }

        /// <summary>
        /// Forwards finalization to Dispose so the repository is released even if no caller
        /// disposed the service.
        /// </summary>
        ~ServerConfigService()
        {
            this.Dispose();
        }

        public void AddServerConfig(ServerConfig sc)
        {
            if (sc == null)
            {
                return;
            }
            if (this._serverConfigRepository != null)
            {
                this._serverConfigRepository.Insert(sc);
            }
        }

        public void DeleteServerConfig(ServerConfig sc)
        {
            if (sc == null)
            {
                return;
            }
            if (this._serverConfigRepository != null)
            {
                this._serverConfigRepository.Delete(sc);
            }
        }

        /// <summary>
        /// Forwards the id to the repository's Delete overload for ids; nothing is checked here
        /// besides the repository being non-null.
        /// </summary>
        public void DeleteServerConfig(string id)
        {
            if (this._serverConfigRepository != null)
            {
                this._serverConfigRepository.Delete(id);
            }
        }

        public void UpdateServerConfig(ServerConfig sc)
        {
            if (sc == null)
            {
                return;
            }
            if (this._serverConfigRepository != null)
            {
                this._serverConfigRepository.Update(sc);
            }
        }

        public ServerConfig GetServerConfig(string id)
        {
            if (this._serverConfigRepository != null)
            {
                return this._serverConfigRepository.GetById(id);
            }
            return null;
        }

        /// <summary>
        /// Returns the repository's Table list as is, or null if no repository is set.
        /// </summary>
        public IList<ServerConfig> GetAllServerConfig()
        {
            if (this._serverConfigRepository != null)
            {
                return this._serverConfigRepository.Table;
            }
            return null;
        }

        /// <summary>
        /// Runs arbitrary SQL with parameters through the repository and returns its int result,
        /// without the null check used by the other methods.
        /// </summary>
        public int ExecuteCommand(string sql, params SqlParameter[] paras)
        {
            return this._serverConfigRepository.ExecuteCommand(sql, paras);
        }

        public void Dispose()
        {
            if (null != this._serverConfigRepository)
            {
                this._serverConfigRepository.Dispose();
            }
        }
    }
}
