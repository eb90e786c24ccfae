namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// Settings of one OPC group, which belongs to a server.
    /// </summary>
    public class OPCGroupConfig
    {
        /// <summary>
        /// Key of the row in the OPCGroupConfig table.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Id of the ServerConfig the group belongs to.
        /// </summary>
        public string ServerId { get; set; }
    }
}
