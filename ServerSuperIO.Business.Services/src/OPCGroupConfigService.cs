/*
 * Wraps one Repository<OPCGroupConfig> to add, delete, update and read OPC group configuration
 * records, filter them by server, and run raw SQL. Each method forwards to the repository field.
 * The Repository property also exposes that field, so callers can use repository operations this
 * class does not wrap. Instance creates a new service over DbContext.Context on each read. Write
 * methods ignore null entities, and most calls do nothing or return null when the repository field
 * is null. Dispose and the finalizer release the repository.
 */
namespace ServerSuperIO.Business.Services
{
    using ServerSuperIO.Business.Data;
    using ServerSuperIO.Business.Model;
    using ServerSuperIO.DbRepository;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;

    public class OPCGroupConfigService : IBaseService, IDisposable
    {
        /// <summary>
        /// Set once by the constructor; shared by every method and by the Repository property, and
        /// released by Dispose.
        /// </summary>
        private Repository<OPCGroupConfig> _opcgroupConfigRepository;

        /// <summary>
        /// Not cached: each read builds a new service and repository, and the caller should dispose
        /// it.
        /// </summary>
        public static OPCGroupConfigService Instance
        {
            get
            {
                return new OPCGroupConfigService(new Repository<OPCGroupConfig>(DbContext.Context));
            }
        }

        public OPCGroupConfigService(Repository<OPCGroupConfig> opcgroupConfigRepository)
        {
            this._opcgroupConfigRepository = opcgroupConfigRepository;
        }

        /// <summary>
        /// Finalizer that forwards to Dispose so the repository is released even without an
        /// explicit Dispose call.
        /// </summary>
        ~OPCGroupConfigService()
        {
            this.Dispose();
        }

        /// <summary>
        /// Exposes the same repository instance this service disposes, so it must not be used after
        /// the service is disposed.
        /// </summary>
        public Repository<OPCGroupConfig> Repository
        {
            get
            {
                return this._opcgroupConfigRepository;
            }
        }

        public void AddOPCGroupConfig(OPCGroupConfig entity)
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

        public void DeleteOPCGroupConfig(OPCGroupConfig entity)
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

        /// <summary>
        /// Sends the full id array to the repository in one call.
        /// </summary>
        public void DeleteOPCGroupConfig(string[] ids)
        {
            if (this._opcgroupConfigRepository != null)
            {
                this._opcgroupConfigRepository.Delete(ids);
            }
        }

        public void UpdateOPCGroupConfig(OPCGroupConfig entity)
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

        public OPCGroupConfig GetOPCGroupConfig(string id)
        {
            if (this._opcgroupConfigRepository != null)
            {
                return this._opcgroupConfigRepository.GetById(id);
            }
            return null;
        }

        /// <summary>
        /// Materializes the rows whose ServerId equals serverId into a new list. There is no
        /// repository null check, so a null field throws here.
        /// </summary>
        public IList<OPCGroupConfig> GetOPCGroupConfigOfServer(string serverId)
        {
            return this._opcgroupConfigRepository.Queryable.Where(d => d.ServerId == serverId).ToList();
        }

        /// <summary>
        /// Returns the repository's Table list itself, or null when there is no repository.
        /// </summary>
        public IList<OPCGroupConfig> GetAllOPCGroupConfig()
        {
            if (this._opcgroupConfigRepository != null)
            {
                return this._opcgroupConfigRepository.Table;
            }
            return null;
        }

        /// <summary>
        /// Forwards any SQL text and parameters to the repository and returns its int result
        /// unchanged.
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
