namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// Settings of one device, which belongs to a server.
    /// </summary>
    public class DeviceConfig
    {
        /// <summary>
        /// Key of the row in the DeviceConfig table.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Id of the ServerConfig the device belongs to.
        /// </summary>
        public string ServerId { get; set; }
    }
}
