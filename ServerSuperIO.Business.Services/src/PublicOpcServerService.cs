/*
 * Stores one public OPC server record. The read takes the first row of the table, and the save
 * inserts a record without an Id under a new Guid or updates one that has an Id. Instance creates
 * a new service over DbContext.Context on each read, and Dispose or the finalizer releases the
 * repository.
 */
namespace ServerSuperIO.Business.Services
{
    using ServerSuperIO.Business.Data;
    using ServerSuperIO.Business.Model;
    using System;
    using System.Linq;

    public class PublicOpcServerService : IBaseService, IDisposable
    {
        private Repository<PublicOpcServer> _publicOpcRepository;

        public static PublicOpcServerService Instance
        {
            get
            {
                return new PublicOpcServerService(new Repository<PublicOpcServer>(DbContext.Context));
            }
        }

        public PublicOpcServerService(Repository<PublicOpcServer> publicOpcRepository)
        {
            this._publicOpcRepository = publicOpcRepository;
        }

        ~PublicOpcServerService()
        {
            this.Dispose();
        }

        public PublicOpcServer GetPublicOpcServer()
        {
            // Returns the first row, or null when the table is empty.
            return _publicOpcRepository.Table.FirstOrDefault();
        }

        /// <summary>
        /// An empty or null Id marks a new record: it gets a 32-character Guid without hyphens and
        /// is inserted, then the early return skips Update. A null config throws on the Id read.
        /// </summary>
        public void UpdateOpcPublicOpcServer(PublicOpcServer config)
        {
            if (string.IsNullOrEmpty(config.Id))
            {
                config.Id = Guid.NewGuid().ToString("N");
                this._publicOpcRepository.Insert(config);
                return;
            }
            this._publicOpcRepository.Update(config);
        }

        public void Dispose()
        {
            if (this._publicOpcRepository != null)
            {
                this._publicOpcRepository.Dispose();
            }
        }
    }
}
