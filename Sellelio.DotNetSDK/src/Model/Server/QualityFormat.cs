/*
 * Pairs a ushort quality code, covering 0 to 65535, with a message string. Both are stored as
 * given, and the class does no formatting itself.
 */
namespace Sellelio.DotNetSDK.Model.Server
{
    public class QualityFormat
    {
        // Fields
        private ushort _Quality;
        private string _FormatMsg;

        // Properties
        public ushort Quality
        {
            get => _Quality;
            set => _Quality = value;
        }

        public string FormatMsg
        {
            get => _FormatMsg;
            set => _FormatMsg = value;
        }
    }
}
