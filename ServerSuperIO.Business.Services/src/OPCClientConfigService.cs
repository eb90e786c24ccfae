/*
 * Stores a single OPC client configuration record. The read returns the first row of the table,
 * and the save inserts or updates depending on whether the record already has an Id. Instance
 * builds a new service over DbContext.Context on each read, and Dispose or the finalizer releases
 * the repository.
 */
namespace ServerSuperIO.Business.Services
{
    using ServerSuperIO.Business.Data;
    using ServerSuperIO.Business.Model;
    using System;
    using System.Linq;

    public class OPCClientConfigService : IBaseService, IDisposable
    {
        private Repository<OPCClientConfig> _opcConfigRepository;

        public static OPCClientConfigService Instance
        {
            get
            {
                return new OPCClientConfigService(new Repository<OPCClientConfig>(DbContext.Context));
            }
        }

        public OPCClientConfigService(Repository<OPCClientConfig> opcConfigRepository)
        {
            this._opcConfigRepository = opcConfigRepository;
        }

        ~OPCClientConfigService()
        {
            this.Dispose();
        }

        /// <summary>
        /// FirstOrDefault gives the first row, or null when the table is empty.
        /// </summary>
        public OPCClientConfig GetOPCClientConfig()
        {
            return this._opcConfigRepository.Table.FirstOrDefault();
        }

        /// <summary>
        /// A null or empty Id means the record is new. Such a record gets a 32-character
        /// hyphen-free Guid ("N" format) and is inserted; any other record is updated. A null
        /// config throws on the Id read.
        /// </summary>
        public void UpdateOPCClientConfig(OPCClientConfig config)
        {
            if (string.IsNullOrEmpty(config.Id))
            {
                config.Id = Guid.NewGuid().ToString("N");
                this._opcConfigRepository.Insert(config);
            }
            else
            {
                this._opcConfigRepository.Update(config);
            }
        }

        public void Dispose()
        {
            if (this._opcConfigRepository != null)
            {
                this._opcConfigRepository.Dispose();
            }
        }
    }
}
