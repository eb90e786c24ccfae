namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// Publishes one tag through one service.
    /// </summary>
    public class PublicTag
    {
        /// <summary>
        /// Key of the row in the PublicTag table.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Id of the service that publishes the tag.
        /// </summary>
        public string ServiceId { get; set; }

        /// <summary>
        /// Id of the published TagConfig.
        /// </summary>
        public string TagId { get; set; }
    }
}
