namespace ServerSuperIO.Business.Services
{
    using ServerSuperIO.Business.Data;
    using ServerSuperIO.Business.Model;
    using ServerSuperIO.DbRepository;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Service over OPC group settings, each linked to a server by ServerId.
    /// </summary>
    public class OPCGroupConfigService : IBaseService, IDisposable
    {
        private Repository<ServerSuperIO.Business.Model.OPCGroupConfig> _opcgroupConfigRepository;

        /// <summary>
        /// Each read builds a new service and repository over the shared DbContext.Context. Keep
        /// the result and dispose it.
        /// </summary>
        public static OPCGroupConfigService Instance
        {
            get
            {
                return new OPCGroupConfigService(new Repository<ServerSuperIO.Business.Model.OPCGroupConfig>(DbContext.Context));
            }
        }

        public OPCGroupConfigService(Repository<ServerSuperIO.Business.Model.OPCGroupConfig> opcgroupConfigRepository)
        {
            this._opcgroupConfigRepository = opcgroupConfigRepository;
        }

        /// <summary>
        /// Runs even after an explicit Dispose, so the repository's Dispose may be called twice.
        /// </summary>
        ~OPCGroupConfigService()
        {
            this.Dispose();
        }

        /// <summary>
        /// Hands out the same repository object this service disposes. Callers must not use it
        /// after the service is disposed or finalized.
        /// </summary>
        public Repository<ServerSuperIO.Business.Model.OPCGroupConfig> Repository
        {
            get
            {
                return this._opcgroupConfigRepository;
            }
        }

        /// <summary>
        /// A null entity is ignored without error, as in the other write methods.
        /// </summary>
        public void AddOPCGroupConfig(ServerSuperIO.Business.Model.OPCGroupConfig entity)
        {
            if (entity == null)
            {
                return;
            }
            if (this._opcgroupConfigRepository != null)
            {
                this._opcgroupConfigRepository.Insert(entity);
            }
        }

        public void DeleteOPCGroupConfig(ServerSuperIO.Business.Model.OPCGroupConfig entity)
        {
            if (entity == null)
            {
                return;
            }
            if (this._opcgroupConfigRepository != null)
            {
                this._opcgroupConfigRepository.Delete(entity);
            }
        }

        public void DeleteOPCGroupConfig(string id)
        {
            if (this._opcgroupConfigRepository != null)
            {
                this._opcgroupConfigRepository.Delete(id);
            }
        }

        public void DeleteOPCGroupConfig(string[] ids)
        {
            if (this._opcgroupConfigRepository != null)
            {
                this._opcgroupConfigRepository.Delete(ids);
            }
        }

        public void UpdateOPCGroupConfig(ServerSuperIO.Business.Model.OPCGroupConfig entity)
        {
            if (entity == null)
            {
                return;
            }
            if (this._opcgroupConfigRepository != null)
            {
                this._opcgroupConfigRepository.Update(entity);
            }
        }

        public ServerSuperIO.Business.Model.OPCGroupConfig GetOPCGroupConfig(string id)
        {
            if (this._opcgroupConfigRepository != null)
            {
                return this._opcgroupConfigRepository.GetById(id);
            }
            return null;
        }

        /// <summary>
        /// Reads through the repository without a null check, so a null repository throws here. The
        /// other getters return null instead.
        /// </summary>
        public IList<ServerSuperIO.Business.Model.OPCGroupConfig> GetOPCGroupConfigOfServer(string serverId)
        {
            return ISugarISugarQueryableExtensions.ToList<ServerSuperIO.Business.Model.OPCGroupConfig>(ISugarISugarQueryableExtensions.Where<ServerSuperIO.Business.Model.OPCGroupConfig>(this._opcgroupConfigRepository.Queryable, d => d.ServerId == serverId));
        }

        public IList<ServerSuperIO.Business.Model.OPCGroupConfig> GetAllOPCGroupConfig()
        {
            if (this._opcgroupConfigRepository != null)
            {
                return this._opcgroupConfigRepository.Table;
            }
            return null;
        }

        /// <summary>
        /// Raw SQL on the repository's connection, with values passed as SqlParameter objects in
        /// paras. Throws when the repository is null.
        /// </summary>
        public int ExecuteCommand(string sql, params SqlParameter[] paras)
        {
            return this._opcgroupConfigRepository.ExecuteCommand(sql, paras);
        }

        public void Dispose()
        {
            if (null != this._opcgroupConfigRepository)
            {
                this._opcgroupConfigRepository.Dispose();
            }
        }
    }
}
