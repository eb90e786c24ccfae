/*
 * Wraps one Repository<TagConfig> to add, delete, update and read tag configurations, filter them
 * by device or group, remove all tags of one device or group with a single statement, and run raw
 * SQL. Each method forwards to the repository field. The Repository property exposes that field
 * for operations not wrapped here. Instance creates a new service over DbContext.Context on each
 * read. Writes ignore null entities, and most calls do nothing or return null when the field is
 * null. Dispose and the finalizer release the repository.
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

    public class TagConfigService : IBaseService, IDisposable
    {
        /// <summary>
        /// Set by the constructor, exposed through Repository and released by Dispose.
        /// </summary>
        private Repository<TagConfig> _tagConfigRepository;

        /// <summary>
        /// Each read makes a new service and repository; the caller owns and disposes them.
        /// </summary>
        public static TagConfigService Instance
        {
            get
            {
                return new TagConfigService(new Repository<TagConfig>(DbContext.Context));
            }
        }

        public TagConfigService(Repository<TagConfig> tagConfigRepository)
        {
            this._tagConfigRepository = tagConfigRepository;
        }

        /// <summary>
        /// Finalizer that calls Dispose so the repository is released even if the caller never
        /// disposed the service.
        /// </summary>
        ~TagConfigService()
        {
            this.Dispose();
        }

        /// <summary>
        /// Returns the same repository instance that Dispose releases, so it is usable only while
        /// the service is alive.
        /// </summary>
        public Repository<TagConfig> Repository
        {
            get
            {
                return this._tagConfigRepository;
            }
        }

        public void AddTagConfig(TagConfig tc)
        {
            if (tc == null)
            {
                return;
            }
            if (this._tagConfigRepository != null)
            {
                this._tagConfigRepository.Insert(tc);
            }
        }

        public void DeleteTagConfig(TagConfig tc)
        {
            if (tc == null)
            {
                return;
            }
            if (this._tagConfigRepository != null)
            {
                this._tagConfigRepository.Delete(tc);
            }
        }

        public void DeleteTagConfig(string id)
        {
            if (this._tagConfigRepository != null)
            {
                this._tagConfigRepository.Delete(id);
            }
        }

        /// <summary>
        /// Deletes every tag whose DeviceOrGroupId matches, in one SQL statement without loading
        /// rows. Null becomes the empty string, so only tags with an empty DeviceOrGroupId would
        /// match.
        /// </summary>
        public void DeleteTagConfigOfDevice(string deviceOrGroupId)
        {
            this._tagConfigRepository.ExecuteCommand("delete from tagconfig where DeviceOrGroupId=@DeviceOrGroupId", new SqlParameter[] { new SqlParameter("@DeviceOrGroupId", deviceOrGroupId ?? string.Empty) });
        }

        public void UpdateTagConfig(TagConfig tc)
        {
            if (tc == null)
            {
                return;
            }
            if (this._tagConfigRepository != null)
            {
                this._tagConfigRepository.Update(tc);
            }
        }

        public TagConfig GetTagConfig(string id)
        {
            if (this._tagConfigRepository != null)
            {
                return this._tagConfigRepository.GetById(id);
            }
            return null;
        }

        /// <summary>
        /// Copies the tags whose DeviceOrGroupId equals deviceId into a new list. This method has
        /// no repository null check.
        /// </summary>
        public IList<TagConfig> GetTagConfigOfDevice(string deviceId)
        {
            return this._tagConfigRepository.Queryable.Where(d => d.DeviceOrGroupId == deviceId).ToList();
        }

        /// <summary>
        /// Returns the repository's Table list directly, or null when no repository is set.
        /// </summary>
        public IList<TagConfig> GetAllTagConfig()
        {
            if (this._tagConfigRepository != null)
            {
                return this._tagConfigRepository.Table;
            }
            return null;
        }

        /// <summary>
        /// Passes arbitrary SQL and parameters through to the repository and returns its int
        /// result.
        /// </summary>
        public int ExecuteCommand(string sql, params SqlParameter[] paras)
        {
            return this._tagConfigRepository.ExecuteCommand(sql, paras);
        }

        public void Dispose()
        {
            if (null != this._tagConfigRepository)
            {
                this._tagConfigRepository.Dispose();
            }
        }
    }
}
