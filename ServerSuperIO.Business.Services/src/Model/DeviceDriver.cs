namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// One device driver.
    /// </summary>
    public class DeviceDriver
    {
        /// <summary>
        /// Key of the row in the DeviceDriver table.
        /// </summary>
        public string Id { get; set; }
    }
}
