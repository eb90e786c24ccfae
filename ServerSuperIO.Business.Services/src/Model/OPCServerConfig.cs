namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// Settings of one OPC server.
    /// </summary>
    public class OPCServerConfig
    {
        /// <summary>
        /// Key of the row in the OPCServerConfig table.
        /// </summary>
        public string Id { get; set; }
    }
}
