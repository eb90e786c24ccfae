namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// The OPC client settings, kept as one row.
    /// </summary>
    public class OPCClientConfig
    {
        /// <summary>
        /// Key of the row in the OPCClientConfig table.
        /// </summary>
        public string Id { get; set; }
    }
}
