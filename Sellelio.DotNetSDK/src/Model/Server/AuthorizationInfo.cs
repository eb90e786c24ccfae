/*
 * Pairs an address and a mask, both kept as strings, with a PrivGroup and a description. No
 * address or mask format is parsed or checked here.
 */
namespace Sellelio.DotNetSDK.Model.Server
{
    public class AuthorizationInfo
    {
        // Fields
        private string _IpAddr;
        private string _Mask;
        private PrivGroup _Priv;
        private string _Desc;

        // Properties
        public string IpAddr
        {
            get => _IpAddr;
            set => _IpAddr = value;
        }

        public string Mask
        {
            get => _Mask;
            set => _Mask = value;
        }

        public PrivGroup Priv
        {
            get => _Priv;
            set => _Priv = value;
        }

        public string Desc
        {
            get => _Desc;
            set => _Desc = value;
        }
    }
}
