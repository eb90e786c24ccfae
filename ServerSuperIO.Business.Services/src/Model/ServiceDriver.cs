namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// One service driver.
    /// </summary>
    public class ServiceDriver
    {
        /// <summary>
        /// Key of the row in the ServiceDriver table.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// How the service is loaded; ServiceDriverService lists the drivers of one load type.
        /// </summary>
        public string LoadType { get; set; }
    }
}
