namespace ServerSuperIO.Business.Model
{
    /// <summary>
    /// Settings of one tag, which belongs to a device or to a group.
    /// </summary>
    public class TagConfig
    {
        /// <summary>
        /// Key of the row in the TagConfig table.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Id of the device or group the tag belongs to.
        /// </summary>
        public string DeviceOrGroupId { get; set; }

        /// <summary>
        /// Name of the tag.
        /// </summary>
        public string TagName { get; set; }

        /// <summary>
        /// Description of the tag.
        /// </summary>
        public string TagNote { get; set; }

        /// <summary>
        /// Data type of the tag value.
        /// </summary>
        public int TagDataType { get; set; }

        /// <summary>
        /// Where the value comes from.
        /// </summary>
        public int SourceType { get; set; }

        /// <summary>
        /// Value before the first reading.
        /// </summary>
        public double DefaultValue { get; set; }

        /// <summary>
        /// Second upper limit.
        /// </summary>
        public double UpLimitValue2 { get; set; }

        /// <summary>
        /// First upper limit.
        /// </summary>
        public double UpLimitValue1 { get; set; }

        /// <summary>
        /// First lower limit.
        /// </summary>
        public double DownLimitValue1 { get; set; }

        /// <summary>
        /// Second lower limit.
        /// </summary>
        public double DownLimitValue2 { get; set; }

        /// <summary>
        /// Largest valid value.
        /// </summary>
        public double MaxValue { get; set; }

        /// <summary>
        /// Smallest valid value.
        /// </summary>
        public double MinValue { get; set; }

        /// <summary>
        /// Free note.
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Id of the slave the value is read from.
        /// </summary>
        public int SlaveId { get; set; }

        /// <summary>
        /// Function used to read the value.
        /// </summary>
        public int Function { get; set; }

        /// <summary>
        /// Address of the value.
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// Number of values read from Address.
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Read mode.
        /// </summary>
        public int Mode { get; set; }
    }
}
