/*
 * Holds an address, a mask and a description as plain strings. Nothing here parses the address or
 * mask, and each stays null until set.
 */
namespace Sellelio.DotNetSDK.Model.Server
{
    public class BlackListInfo
    {
        // Fields
        private string _Addr;
        private string _Mask;
        private string _Desc;

        // Properties
        public string Addr
        {
            get => _Addr;
            set => _Addr = value;
        }

        public string Mask
        {
            get => _Mask;
            set => _Mask = value;
        }

        public string Desc
        {
            get => _Desc;
            set => _Desc = value;
        }
    }
}
