/*
 * Wraps one Repository<OPCServerConfig> to add, delete, update and read OPC server configuration
 * records, and to run raw SQL. Each method forwards to the repository field. The Repository
 * property exposes that field for operations not wrapped here. Instance builds a new service over
 * DbContext.Context on each read. Writes ignore a null entity, and calls do nothing or return null
 * when the repository field is null. Dispose and the finalizer release the repository.
 */
namespace ServerSuperIO.Business.Services
{
    using ServerSuperIO.Business.Data;
    using ServerSuperIO.Business.Model;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    public class OPCServerConfigService : IBaseService, IDisposable
    {
        /// <summary>
        /// The service's only state, also handed out by the Repository property and released by
        /// Dispose.
        /// </summary>
        private Repository<OPCServerConfig> _opcserverConfigRepository;

        /// <summary>
        /// Every read creates a separate service and repository; callers own and dispose the
        /// result.
        /// </summary>
        public static OPCServerConfigService Instance
        {
            get
            {
                return new OPCServerConfigService(new Repository<OPCServerConfig>(DbContext.Context));
            }
        }

        public OPCServerConfigService(Repository<OPCServerConfig> opcserverConfigRepository)
        {
            this._opcserverConfigRepository = opcserverConfigRepository;
        }

        /// <summary>
        /// Calls Dispose on finalization so the repository is released if no caller disposed the
        /// service.
        /// </summary>
        ~OPCServerConfigService()
        {
            this.Dispose();
        }

        /// <summary>
        /// Returns the same object Dispose releases, so using it after disposal acts on a disposed
        /// repository.
        /// </summary>
        public Repository<OPCServerConfig> Repository
        {
            get
            {
                return this._opcserverConfigRepository;
            }
        }

        public void AddOPCServerConfig(OPCServerConfig osc)
        {
            if (osc == null)
            {
                return;
            }
            if (this._opcserverConfigRepository != null)
            {
                this._opcserverConfigRepository.Insert(osc);
            }
        }

        public void DeleteOPCServerConfig(OPCServerConfig osc)
        {
            if (osc == null)
            {
                return;
            }
            if (this._opcserverConfigRepository != null)
            {
                this._opcserverConfigRepository.Delete(osc);
            }
        }

        public void DeleteOPCServerConfig(string id)
        {
            if (this._opcserverConfigRepository != null)
            {
                this._opcserverConfigRepository.Delete(id);
            }
        }

        /// <summary>
        /// Passes the id array as one batch to the repository.
        /// </summary>
        public void DeleteOPCServerConfig(string[] ids)
        {
            if (this._opcserverConfigRepository != null)
            {
                this._opcserverConfigRepository.Delete(ids);
            }
        }

        public void UpdateOPCServerConfig(OPCServerConfig osc)
        {
            if (osc == null)
            {
                return;
            }
            if (this._opcserverConfigRepository != null)
            {
                this._opcserverConfigRepository.Update(osc);
            }
        }

        /// <summary>
        /// Returns null when no repository is set; otherwise whatever GetById returns for the id.
        /// </summary>
        public OPCServerConfig GetOPCServerConfig(string id)
        {
            if (this._opcserverConfigRepository != null)
            {
                return this._opcserverConfigRepository.GetById(id);
            }
            return null;
        }

        public IList<OPCServerConfig> GetAllOPCServerConfig()
        {
            if (this._opcserverConfigRepository != null)
            {
                return this._opcserverConfigRepository.Table;
            }
            return null;
        }

        /// <summary>
        /// Runs the given SQL with its parameters through the repository; unlike most methods here,
        /// it has no null check on the field.
        /// </summary>
        public int ExecuteCommand(string sql, params SqlParameter[] paras)
        {
            return this._opcserverConfigRepository.ExecuteCommand(sql, paras);
        }

        public void Dispose()
        {
            if (null != this._opcserverConfigRepository)
            {
                this._opcserverConfigRepository.Dispose();
            }
        }
    }
}
