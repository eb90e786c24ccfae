using Sellelio.DotNetSDK.Common;
using Xunit;

namespace Backend.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void ConnectionStringWithoutPasswordIsRefused()
        {
            Assert.Throws<RTDBException>(() => new RTDBConnection("server=127.0.0.1;port=6327;username=admin;pooling=false"));
        }
    }
}
