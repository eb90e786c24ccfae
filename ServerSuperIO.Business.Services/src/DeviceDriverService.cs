/*
 * Wraps one Repository<DeviceDriver> to add, delete, update and read device driver records, and to
 * run raw SQL against them. Each public method forwards to the repository held in a field. The
 * static Instance property builds a new service around DbContext.Context on each read. Write
 * methods ignore a null entity, and calls do nothing or return null when the repository field is
 * null. Dispose, which the finalizer also calls, releases the repository.
 */
namespace ServerSuperIO.Business.Services
{
    using ServerSuperIO.Business.Data;
    using ServerSuperIO.Business.Model;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    public class DeviceDriverService : IBaseService, IDisposable
    {
        /// <summary>
        /// The only state; set once by the constructor and released by Dispose.
        /// </summary>
        private Repository<DeviceDriver> _driverConfigRepository;

        /// <summary>
        /// Each read returns a new service with its own repository over DbContext.Context, so the
        /// caller is responsible for disposing it.
        /// </summary>
        public static DeviceDriverService Instance
        {
            get
            {
                return new DeviceDriverService(new Repository<DeviceDriver>(DbContext.Context));
            }
        }

        public DeviceDriverService(Repository<DeviceDriver> driverConfigRepository)
        {
            this._driverConfigRepository = driverConfigRepository;
        }

        /// <summary>
        /// Calls Dispose from the finalizer so an undisposed service still releases its repository
        /// when it is collected.
        /// </summary>
        ~DeviceDriverService()
        {
            this.Dispose();
        }

        public void AddDriverConfig(DeviceDriver dc)
        {
            if (dc == null)
            {
                return;
            }
            if (this._driverConfigRepository != null)
            {
                this._driverConfigRepository.Insert(dc);
            }
        }

        public void DeleteDriverConfig(DeviceDriver dc)
        {
            if (dc == null)
            {
                return;
            }
            if (this._driverConfigRepository != null)
            {
                this._driverConfigRepository.Delete(dc);
            }
        }

        public void DeleteDriverConfig(string id)
        {
            if (this._driverConfigRepository != null)
            {
                this._driverConfigRepository.Delete(id);
            }
        }

        /// <summary>
        /// Hands the whole id array to the repository in a single call, with no check on the array
        /// itself.
        /// </summary>
        public void DeleteDriverConfig(string[] ids)
        {
            if (this._driverConfigRepository != null)
            {
                this._driverConfigRepository.Delete(ids);
            }
        }

        public void UpdateDriverConfig(DeviceDriver dc)
        {
            if (dc == null)
            {
                return;
            }
            if (this._driverConfigRepository != null)
            {
                this._driverConfigRepository.Update(dc);
            }
        }

        /// <summary>
        /// Returns null when the repository field is null; otherwise returns whatever GetById
        /// yields for the id.
        /// </summary>
        public DeviceDriver GetDriverConfig(string id)
        {
            if (this._driverConfigRepository != null)
            {
                return this._driverConfigRepository.GetById(id);
            }
            return null;
        }

        public IList<DeviceDriver> GetAllDriverConfig()
        {
            if (this._driverConfigRepository != null)
            {
                return this._driverConfigRepository.Table;
            }
            return null;
        }

        /// <summary>
        /// Forwards arbitrary SQL and parameters to the repository; the repository null check used
        /// elsewhere is absent here.
        /// </summary>
        public int ExecuteCommand(string sql, params SqlParameter[] paras)
        {
            return this._driverConfigRepository.ExecuteCommand(sql, paras);
        }

        public void Dispose()
        {
            if (null != this._driverConfigRepository)
            {
                this._driverConfigRepository.Dispose();
            }
        }
    }
}
