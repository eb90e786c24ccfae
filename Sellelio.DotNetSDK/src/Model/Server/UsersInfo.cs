/*
 * Pairs a user name string with a PrivGroup, and both are stored as given.
 */
namespace Sellelio.DotNetSDK.Model.Server
{
    public class UsersInfo
    {
        // Fields
        private string _User;
        private PrivGroup _Priv;

        // Properties
        public string User
        {
            get => _User;
            set => _User = value;
        }

        public PrivGroup Priv
        {
            get => _Priv;
            set => _Priv = value;
        }
    }
}
