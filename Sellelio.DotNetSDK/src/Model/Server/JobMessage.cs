/*
 * Pairs an int job id with a job name and a description. The three plain properties are stored as
 * given, and the strings stay null until set.
 */
namespace Sellelio.DotNetSDK.Model.Server
{
    public class JobMessage
    {
        // Fields
        private int _JobId;
        private string _JobName;
        private string _JobDesc;

        // Properties
        public int JobId
        {
            get => _JobId;
            set => _JobId = value;
        }

        public string JobName
        {
            get => _JobName;
            set => _JobName = value;
        }

        public string JobDesc
        {
            get => _JobDesc;
            set => _JobDesc = value;
        }
    }
}
