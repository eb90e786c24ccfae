/*
 * Describes one connection: an address string and int port, a job name with its time, the connect
 * time, and the client, process and user names. All values are stored as given.
 */
namespace Sellelio.DotNetSDK.Model.Server
{
    using Sellelio.DotNetSDK.Model.Base;
    using System;

    public class HostConnectInfo
    {
        // Fields
        private string _Ipaddr;
        /// <summary>
        /// Port is an int, so values outside 0 to 65535 are accepted, since no range is checked.
        /// </summary>
        private int _Port;
        /// <summary>
        /// Unlike BigJob, this class keeps Job and Process as plain strings.
        /// </summary>
        private string _Job;
        /// <summary>
        /// JobTime and ConnectTime are independent, no order between them is enforced, and an unset
        /// one reads DateTime.MinValue.
        /// </summary>
        private DateTime _JobTime;
        private DateTime _ConnectTime;
        private string _Client;
        private string _Process;
        private string _User;

        // Properties
        public string Ipaddr
        {
            get => _Ipaddr;
            set => _Ipaddr = value;
        }

        public int Port
        {
            get => _Port;
            set => _Port = value;
        }

        public string Job
        {
            get => _Job;
            set => _Job = value;
        }

        public DateTime JobTime
        {
            get => _JobTime;
            set => _JobTime = value;
        }

        public DateTime ConnectTime
        {
            get => _ConnectTime;
            set => _ConnectTime = value;
        }

        public string Client
        {
            get => _Client;
            set => _Client = value;
        }

        public string Process
        {
            get => _Process;
            set => _Process = value;
        }

        public string User
        {
            get => _User;
            set => _User = value;
        }
    }
}
