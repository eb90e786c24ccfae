/*
 * Wraps one Repository<DeviceConfig> to add, delete, update and read device configuration records,
 * filter them by server, and run raw SQL. Every public method forwards to the repository field set
 * in the constructor. The static Instance property builds a new service around DbContext.Context
 * on each read. Write methods silently ignore a null entity, and most calls do nothing or return
 * null when the repository field is null. Disposing the service, or finalizing it, disposes that
 * repository.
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

    public class DeviceConfigService : IBaseService, IDisposable
    {
        /// <summary>
        /// The service's only state: every method reads it and Dispose releases it. It is null only
        /// if the constructor was given null.
        /// </summary>
        private Repository<DeviceConfig> _deviceConfigRepository;

        /// <summary>
        /// Not a singleton: each read creates a fresh service and repository over the shared
        /// DbContext.Context, so each caller owns and should dispose what it gets.
        /// </summary>
        public static DeviceConfigService Instance
        {
            get
            {
                return new DeviceConfigService(new Repository<DeviceConfig>(DbContext.Context));
            }
        }

        public DeviceConfigService(Repository<DeviceConfig> deviceConfigRepository)
        {
            this._deviceConfigRepository = deviceConfigRepository;
        }

        /// <summary>
        /// Runs Dispose when the garbage collector finalizes the service, so the repository is
        /// still released if no caller disposed it.
        /// </summary>
        ~DeviceConfigService()
        {
            this.Dispose();
        }

        public void AddDeviceConfig(DeviceConfig dc)
        {
            if (dc == null)
            {
                return;
            }
            if (this._deviceConfigRepository != null)
            {
                this._deviceConfigRepository.Insert(dc);
            }
        }

        public void DeleteDeviceConfig(DeviceConfig dc)
        {
            if (dc == null)
            {
                return;
            }
            if (this._deviceConfigRepository != null)
            {
                this._deviceConfigRepository.Delete(dc);
            }
        }

        public void DeleteDeviceConfig(string id)
        {
            if (this._deviceConfigRepository != null)
            {
                this._deviceConfigRepository.Delete(id);
            }
        }

        /// <summary>
        /// The whole id array goes to the repository in one call; this method does not check the
        /// array or its entries.
        /// </summary>
        public void DeleteDeviceConfig(string[] ids)
        {
            if (this._deviceConfigRepository != null)
            {
                this._deviceConfigRepository.Delete(ids);
            }
        }

        public void UpdateDeviceConfig(DeviceConfig dc)
        {
            if (dc == null)
            {
                return;
            }
            if (this._deviceConfigRepository != null)
            {
                this._deviceConfigRepository.Update(dc);
            }
        }

        public DeviceConfig GetDeviceConfig(string id)
        {
            if (this._deviceConfigRepository != null)
            {
                return this._deviceConfigRepository.GetById(id);
            }
            return null;
        }

        /// <summary>
        /// Filters through Queryable and copies the matches into a new list with ToList. There is
        /// no repository null check here, so a null field throws instead of returning null.
        /// </summary>
        public IList<DeviceConfig> GetDeviceConfigOfServer(string serverId)
        {
            return this._deviceConfigRepository.Queryable.Where(d => d.ServerId == serverId).ToList();
        }

        public IList<DeviceConfig> GetAllDeviceConfig()
        {
            if (this._deviceConfigRepository != null)
            {
                // Returns the repository's Table list directly rather than a filtered copy.
                return this._deviceConfigRepository.Table;
            }
            return null;
        }

        /// <summary>
        /// Passes any SQL text and parameters straight to the repository and returns its int result
        /// unchanged.
        /// </summary>
        public int ExecuteCommand(string sql, params SqlParameter[] paras)
        {
            return this._deviceConfigRepository.ExecuteCommand(sql, paras);
        }

        public void Dispose()
        {
            if (null != this._deviceConfigRepository)
            {
                this._deviceConfigRepository.Dispose();
            }
        }
    }
}
