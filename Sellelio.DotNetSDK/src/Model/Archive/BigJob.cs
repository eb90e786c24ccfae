/*
 * Describes one job by its BigJobName, ProcessName, path, file, BigJobState, end time and
 * progress. Each property passes straight through to a private field, so values are kept exactly
 * as given with no validation.
 */
namespace Sellelio.DotNetSDK.Model.Archive
{
    using Sellelio.DotNetSDK.Model.Base;
    using System;

    public class BigJob
    {
        // Fields
        private BigJobName _Job;
        private ProcessName _Process;
        private string _Path;
        private string _File;
        private BigJobState _State;
        /// <summary>
        /// Because this is a DateTime field, an instance whose end time was never set reports
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _End_time;
        /// <summary>
        /// No range is enforced here, and an unset progress reads as 0.
        /// </summary>
        private float _Progress;

        // Properties
        public ProcessName Process
        {
            get => _Process;
            set => _Process = value;
        }

        public string Path
        {
            get => _Path;
            set => _Path = value;
        }

        public string File
        {
            get => _File;
            set => _File = value;
        }

        public BigJobName Job
        {
            get => _Job;
            set => _Job = value;
        }

        public BigJobState State
        {
            get => _State;
            set => _State = value;
        }

        public DateTime End_time
        {
            get => _End_time;
            set => _End_time = value;
        }

        public float Progress
        {
            get => _Progress;
            set => _Progress = value;
        }
    }
}
