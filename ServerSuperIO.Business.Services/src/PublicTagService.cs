/*
 * Manages the link rows that publish tags to a service. It lists the tag configurations a service
 * publishes, adds and deletes links one at a time or in bulk, and clears every link for a service.
 * Reads and writes go through one Repository<PublicTag>; the per-service list runs SQL through
 * that repository's Context. None of these methods checks for a null entity or a null repository.
 * Instance builds a new service over DbContext.Context on each read, and Dispose or the finalizer
 * releases the repository.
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

    public class PublicTagService : IBaseService, IDisposable
    {
        private Repository<PublicTag> _publicTagRepository;

        /// <summary>
        /// Returns a new service with its own repository on each read, so callers dispose it.
        /// </summary>
        public static PublicTagService Instance
        {
            get
            {
                return new PublicTagService(new Repository<PublicTag>(DbContext.Context));
            }
        }

        public PublicTagService(Repository<PublicTag> publicTagRepository)
        {
            this._publicTagRepository = publicTagRepository;
        }

        ~PublicTagService()
        {
            this.Dispose();
        }

        /// <summary>
        /// Joins tagconfig to publictag on TagId and keeps the rows whose ServiceId matches, so the
        /// result contains TagConfig rows rather than PublicTag rows. A null serviceId becomes the
        /// empty string, so only links with an empty ServiceId can match.
        /// </summary>
        public IList<TagConfig> GetPublicTagsOfService(string serviceId)
        {
            return _publicTagRepository.Context.SqlQuery<TagConfig>("select a.Id,DeviceOrGroupId,TagName,TagNote,TagDataType,SourceType,DefaultValue,UpLimitValue2,UpLimitValue1,DownLimitValue1,DownLimitValue2,a.MaxValue,MinValue,Note,SlaveId,a.Function,Address,Quantity,a.Mode from tagconfig a,publictag b where b.ServiceId=@ServiceId and b.TagId=a.Id", new { ServiceId = serviceId ?? string.Empty }).ToList();
        }
        public IList<PublicTag> GetAllPublicTags()
        {
            return this._publicTagRepository.Table;
        }

        public void AddPublicTag(PublicTag entity)
        {
            this._publicTagRepository.Insert(entity);
        }

        /// <summary>
        /// Hands the whole list to the repository's Insert overload in one call.
        /// </summary>
        public void AddPublicTags(List<PublicTag> tags)
        {
            this._publicTagRepository.Insert(tags);
        }

        public void DeletePublicTag(string id)
        {
            this._publicTagRepository.Delete(id);
        }

        public void DeletePublicTag(PublicTag entity)
        {
            this._publicTagRepository.Delete(entity);
        }

        /// <summary>
        /// Deletes every publictag row for the service in one statement without loading the rows
        /// first. Null becomes the empty string, so the parameter always carries a value.
        /// </summary>
        public void DeletePublicTagsOfService(string serviceId)
        {
            this._publicTagRepository.ExecuteCommand("delete from publictag where ServiceId=@ServiceId", new SqlParameter("@ServiceId", serviceId ?? string.Empty));
        }

        public void Dispose()
        {
            if (this._publicTagRepository != null)
            {
                this._publicTagRepository.Dispose();
            }
        }
    }
}
