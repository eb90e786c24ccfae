namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// Settings of one server. Devices, OPC groups and service links refer to it by ServerId.
    /// </summary>
    public class ServerConfig
    {
        /// <summary>
        /// Key of the row in the ServerConfig table.
        /// </summary>
        public string Id { get; set; }
    }
}
