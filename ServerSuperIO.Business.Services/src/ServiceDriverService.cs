/*
 * Manages service driver records and the ServiceConfig rows that assign services to servers.
 * ServiceDriver reads and writes go through the repository field. ServiceConfig rows use
 * short-lived repositories, each with its own new DbContext, created and disposed inside one call.
 * To list a server's services, the code reads that server's ServiceConfig rows and resolves each
 * ServiceId to a ServiceDriver through the main repository. Instance creates a new DbContext for
 * each service instead of using the shared one. Dispose and the finalizer release the repository.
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

    public class ServiceDriverService : IBaseService, IDisposable
    {
        /// <summary>
        /// Holds ServiceDriver records only; the ServiceConfig link rows are reached through
        /// temporary repositories or raw SQL.
        /// </summary>
        private Repository<ServiceDriver> _repository;

        /// <summary>
        /// Each read builds a new service over a new DbContext, so nothing is shared with other
        /// Instance results; the caller disposes it.
        /// </summary>
        public static ServiceDriverService Instance
        {
            get
            {
                return new ServiceDriverService(new Repository<ServiceDriver>(new DbContext()));
            }
        }

        public ServiceDriverService(Repository<ServiceDriver> repository)
        {
            this._repository = repository;
        }

        ~ServiceDriverService()
        {
            this.Dispose();
        }

        public void AddServiceConfig(ServiceDriver entity)
        {
            if (entity == null)
            {
                return;
            }
            if (this._repository != null)
            {
                this._repository.Insert(entity);
            }
        }

        /// <summary>
        /// Inserts the link row through its own repository and DbContext, which the using block
        /// disposes as soon as the insert returns. No null check is done on entity.
        /// </summary>
        public void AddServiceConfigOfServer(ServiceConfig entity)
        {
            using (Repository<ServiceConfig> repository = new Repository<ServiceConfig>(new DbContext()))
            {
                repository.Insert(entity);
            }
        }

        public void DeleteServiceConfig(ServiceDriver entity)
        {
            if (entity == null)
            {
                return;
            }
            if (this._repository != null)
            {
                this._repository.Delete(entity);
            }
        }

        public void DeleteServiceConfig(string id)
        {
            if (this._repository != null)
            {
                this._repository.Delete(id);
            }
        }

        /// <summary>
        /// Passes the id array to the repository in one call.
        /// </summary>
        public void DeleteServiceConfig(string[] ids)
        {
            if (this._repository != null)
            {
                this._repository.Delete(ids);
            }
        }

        /// <summary>
        /// Runs SQL against the ServiceConfig table through the ServiceDriver repository, removing
        /// every link for the server while leaving the ServiceDriver records in place. Null becomes
        /// the empty string so the parameter has a value.
        /// </summary>
        public void DeleteServiceConfigOfServer(string serverId)
        {
            this._repository.ExecuteCommand("delete from ServiceConfig where ServerId=@ServerId", new SqlParameter[] { new SqlParameter("@ServerId", serverId ?? string.Empty) });
        }

        public void UpdateServiceConfig(ServiceDriver entity)
        {
            if (entity == null)
            {
                return;
            }
            if (this._repository != null)
            {
                this._repository.Update(entity);
            }
        }

        public ServiceDriver GetServiceConfig(string id)
        {
            if (this._repository != null)
            {
                return this._repository.GetById(id);
            }
            return null;
        }

        /// <summary>
        /// Returns a new list of the drivers whose LoadType equals loadType exactly; there is no
        /// repository null check here.
        /// </summary>
        public IList<ServiceDriver> GetServiceConfigOfLoad(string loadType)
        {
            return this._repository.Queryable.Where(t => t.LoadType == loadType).ToList();
        }

        public IList<ServiceDriver> GetAllServiceConfig()
        {
            if (this._repository != null)
            {
                return this._repository.Table;
            }
            return null;
        }

        /// <summary>
        /// Collects the ServiceConfig rows for the server into a list, then looks up each ServiceId
        /// with GetServiceConfig. Links whose driver is missing are skipped. For example, three
        /// links where one points at a deleted driver yield two drivers, in link-row order. Each
        /// link costs one GetById call.
        /// </summary>
        public IList<ServiceDriver> GetServiceOfServer(string serverId)
        {
            List<ServiceDriver> list = new List<ServiceDriver>();
            // This temporary repository has its own DbContext and is disposed when the loop ends;
            // the driver lookups use this.GetServiceConfig and so go through the main repository.
            using (Repository<ServiceConfig> repository = new Repository<ServiceConfig>(new DbContext()))
            {
                foreach (ServiceConfig entity in repository.Queryable.Where(t => t.ServerId == serverId).ToList())
                {
                    ServiceDriver serviceConfig = this.GetServiceConfig(entity.ServiceId);
                    if (serviceConfig != null)
                    {
                        list.Add(serviceConfig);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Forwards any SQL and parameters to the ServiceDriver repository and returns its int
        /// result unchanged.
        /// </summary>
        public int ExecuteCommand(string sql, params SqlParameter[] paras)
        {
            return this._repository.ExecuteCommand(sql, paras);
        }

        public void Dispose()
        {
            if (null != this._repository)
            {
                this._repository.Dispose();
            }
        }
    }
}
