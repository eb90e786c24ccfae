namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// The settings of the published OPC server, kept as one row.
    /// </summary>
    public class PublicOpcServer
    {
        /// <summary>
        /// Key of the row in the PublicOpcServer table.
        /// </summary>
        public string Id { get; set; }
    }
}
