namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// Links a server to a service driver.
    /// </summary>
    public class ServiceConfig
    {
        /// <summary>
        /// Key of the row in the ServiceConfig table.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Id of the ServerConfig.
        /// </summary>
        public string ServerId { get; set; }

        /// <summary>
        /// Id of the ServiceDriver.
        /// </summary>
        public string ServiceId { get; set; }
    }
}
