/*
 * Tests server administration through ServerImpl and the connection behaviour of RTDBConnection
 * against a server on localhost port 6327. The areas covered are opening, closing and killing
 * connections, connection pools and their size limits, refused logins, users and privilege groups,
 * IP authorizations and blacklists, host and parameter queries, and browsing the server's file
 * system. Most tests build a ServerImpl on a separate connection from StandIn.Open and use it to
 * watch the server side, such as the connection count, while a second connection is acted on.
 * Failures are checked as RTDBException, sometimes also against the server's message text.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model.Server;
using Xunit;

namespace Backend.Tests
{
    public class NetTests
    {
        /// <summary>
        /// Builds a connection string for the given login against the same host and port that
        /// StandIn uses.
        /// </summary>
        private static string UserConnStr(string user, string password)
        {
            return "server=localhost;port=6327;username=" + user + ";Password=" + password;
        }

        [Fact]
        public void ConnectionOpensAndCloses()
        {
            var server = new ServerImpl(StandIn.Open());
            var conn = StandIn.Open();
            // The count is read after conn is open, so closing it should lower the count by
            // exactly one.
            int count = server.GetConnectionCount();
            Assert.Equal(ConnectionState.Open, conn.State);
            // A connection from StandIn.Open belongs to the SA privilege group.
            Assert.Equal(PrivGroup.SA, conn.PrivGroup);
            Assert.True(server.JudgeConnectStatus(conn.Handler));
            conn.Close();
            Assert.Equal(ConnectionState.Closed, conn.State);
            Assert.Equal(count - 1, server.GetConnectionCount());
            // After Close, the old handle no longer counts as connected.
            Assert.False(server.JudgeConnectStatus(conn.Handler));
            // Disconnect ends the session of the connection it was made with.
            var other = StandIn.Open();
            Assert.True(new ServerImpl(other).Disconnect("localhost", 6327));
            Assert.False(server.JudgeConnectStatus(other.Handler));
        }

        [Fact]
        public void PooledConnectionGoesBackToThePool()
        {
            var server = new ServerImpl(StandIn.Open());
            // The count below is taken while this pooled connection is open.
            var conn = StandIn.Open(StandIn.ConnStr + ";pooling=true");
            int count = server.GetConnectionCount();
            Assert.Equal(ConnectionState.Open, conn.State);
            Assert.True(new ServerImpl(conn).JudgeConnectStatus(conn.Handler));
            conn.Close();
            Assert.Equal(ConnectionState.Closed, conn.State);
            // Closing a pooled connection keeps its server session alive, so the server's count
            // does not drop.
            Assert.Equal(count, server.GetConnectionCount());
            StandIn.Open(StandIn.ConnStr.Replace("localhost", "127.0.0.1") + ";pooling=true");
            Assert.Equal("localhost", server.GetConnectionInfo(StandIn.Open(StandIn.ConnStr + ";pooling=true").Handler).Ipaddr);
            // A wrong password fails with pooling on as well.
            Assert.Throws<RTDBException>(() => StandIn.Open(UserConnStr("admin", "wrong") + ";pooling=true"));
            // A pool capped at two connections: the first two opens succeed, and the third throws
            // because neither was closed.
            string small = StandIn.ConnStr + ";pooling=true;maxpoolsize=2;minpoolsize=1";
            StandIn.Open(small);
            Assert.Equal(ConnectionState.Open, StandIn.Open(small).State);
            Assert.Throws<RTDBException>(() => StandIn.Open(small));
        }

        [Fact]
        public async Task PoolReplacesDeadConnectionsAndGivesUpOnFailedOpens()
        {
            var server = new ServerImpl(StandIn.Open());
            // A unique app name gives this test a connection string of its own, with a maximum of
            // two connections.
            string pooled = StandIn.ConnStr + ";pooling=true;maxpoolsize=2;minpoolsize=1;app=" + StandIn.Name("dead");
            var first = StandIn.Open(pooled);
            int dead = first.Handler;
            first.Close();
            // The first connection is killed on the server while it sits closed in the pool.
            server.KillConnection(dead);
            // The dead connection leaves the pool's count, so both slots can still be used.
            Assert.NotEqual(dead, StandIn.Open(pooled).Handler);
            Assert.Equal(ConnectionState.Open, StandIn.Open(pooled).State);

            string name = StandIn.Name("pooluser");
            // An RO user whose pool is opened once and whose password is then changed, so any
            // further login with the old password fails.
            server.AddUser(name, "pw", PrivGroup.RO);
            string userPool = UserConnStr(name, "pw") + ";pooling=true;maxpoolsize=5;minpoolsize=1";
            StandIn.Open(userPool);
            server.ChangePassword(name, "other");
            // No new connection can log in: Open fails instead of retrying for ever.
            var open = Task.Run(() => Assert.Throws<RTDBException>(() => StandIn.Open(userPool)));
            // The open must finish within ten seconds, otherwise the delay wins and Assert.Same
            // fails.
            Assert.Same(open, await Task.WhenAny(open, Task.Delay(10000)));
            // Awaiting the task rethrows any assertion failure from inside it.
            await open;
        }

        [Fact]
        public void BadLoginsAreRefused()
        {
            // Building a connection from a string without a password already throws, whereas the
            // wrong-password connection below only fails at Open.
            Assert.Throws<RTDBException>(() => new RTDBConnection("server=127.0.0.1;port=6327;username=admin;pooling=false"));
            var e = Assert.Throws<RTDBException>(() => StandIn.Open(UserConnStr("admin", "wrong")));
            // The message carries the server's text for a failed login.
            Assert.Contains("用户名或密码错误", e.Message);
            Assert.Throws<RTDBException>(() => StandIn.Open(UserConnStr(StandIn.Name("nobody"), "admin")));
            // A refused login disconnects the socket it was tried on.
            var refused = new RTDBConnection(UserConnStr("admin", "wrong"));
            Assert.Throws<RTDBException>(() => refused.Open());
            // After the refused Open, a direct disconnect on that handle returns a nonzero code.
            Assert.NotEqual(0u, RTDB.Data.Client.NetFunctions.Disconnect(refused.Handler));
        }

        [Fact]
        public void UsersAndPrivileges()
        {
            var server = new ServerImpl(StandIn.Open());
            string name = StandIn.Name("user");
            server.AddUser(name, "pw", PrivGroup.DW);
            // Reused memory may hold "\n\0" after a name: leave some behind for GetUsers' buffers.
            foreach (IntPtr used in Enumerable.Range(0, 7).Select(i => Marshal.AllocCoTaskMem(1024)).ToList())
            {
                Marshal.Copy(Enumerable.Repeat(new byte[] { 10, 0 }, 512).SelectMany(b => b).ToArray(), 0, used, 1024);
                Marshal.FreeCoTaskMem(used);
            }
            var users = server.GetUsers(100);
            Assert.Equal(users.Count, users.Data.Count);
            // The exact name comparison fails if stray bytes follow the name, and the new user
            // must show up once with DW.
            Assert.Single(users.Data, u => u.User == name && u.Priv == PrivGroup.DW);
            var mine = new ServerImpl(StandIn.Open(UserConnStr(name, "pw")));
            Assert.Equal(PrivGroup.DW, mine.GetPriv());
            // A DW connection may not add users, and the message carries the server's text for
            // missing privileges.
            var e = Assert.Throws<RTDBException>(() => mine.AddUser(StandIn.Name("user"), "pw", PrivGroup.RO));
            Assert.Contains("权限不足", e.Message);
            // Changing your own password requires the current one, so a wrong old password throws.
            Assert.Throws<RTDBException>(() => mine.ChangeMyPassword("bad", "pw2"));
            mine.ChangeMyPassword("pw", "pw2");
            int count = server.GetConnectionCount();
            Assert.True(server.Login("localhost", 6327, name, "pw2"));
            // The test expects Login to leave the server's connection count unchanged.
            Assert.Equal(count, server.GetConnectionCount());

            server.ChangePriv(name, PrivGroup.TA);
            server.ChangePassword(name, "Pw3");
            // "Pw3" replaces "pw2", so logging in with the old password now throws.
            Assert.Throws<RTDBException>(() => server.Login("localhost", 6327, name, "pw2"));
            Assert.Equal(PrivGroup.TA, new ServerImpl(StandIn.Open(UserConnStr(name, "Pw3"))).GetPriv());
            server.RemoveUser(name);
            Assert.DoesNotContain(server.GetUsers(100).Data, u => u.User == name);
            // Removing the same user twice throws, with the server's text for a missing user.
            e = Assert.Throws<RTDBException>(() => server.RemoveUser(name));
            Assert.Contains("用户不存在", e.Message);
        }

        [Fact]
        public void AuthorizationsAndBlacklists()
        {
            var server = new ServerImpl(StandIn.Open());
            server.AddAuthorization("10.0.0.0", "255.0.0.0", PrivGroup.DW, "plant");
            // An update is keyed by the old address and mask and replaces all four fields.
            server.UpdateAuthorization("10.0.0.0", "255.0.0.0",
                new AuthorizationInfo { IpAddr = "10.1.0.0", Mask = "255.255.0.0", Priv = PrivGroup.TA, Desc = "unit" });
            var auth = server.GetAuthorizations(100).Data.Single(a => a.IpAddr == "10.1.0.0");
            Assert.Equal(("255.255.0.0", PrivGroup.TA, "unit"), (auth.Mask, auth.Priv, auth.Desc));
            // Adding an address and mask that already exist throws.
            Assert.Throws<RTDBException>(() => server.AddAuthorization("10.1.0.0", "255.255.0.0", PrivGroup.RO, ""));
            server.RemoveAuthorization("10.1.0.0", "255.255.0.0");
            Assert.DoesNotContain(server.GetAuthorizations(100).Data, a => a.IpAddr.StartsWith("10."));
            // Removing an entry that no longer exists throws.
            Assert.Throws<RTDBException>(() => server.RemoveAuthorization("10.1.0.0", "255.255.0.0"));

            server.AddBlacklist(new BlackListInfo { Addr = "192.168.5.7", Mask = "255.255.255.255", Desc = "old" });
            // As with authorizations, a blacklist update finds its entry by the old address and
            // mask.
            server.UpdateBlacklist("192.168.5.7", "255.255.255.255",
                new BlackListInfo { Addr = "192.168.5.8", Mask = "255.255.255.255", Desc = "new" });
            var black = server.GetBlacklists(100).Data.Single(b => b.Addr.StartsWith("192.168.5."));
            Assert.Equal(("192.168.5.8", "new"), (black.Addr, black.Desc));
            server.RemoveBlacklist("192.168.5.8", "255.255.255.255");
            Assert.DoesNotContain(server.GetBlacklists(100).Data, b => b.Addr.StartsWith("192.168.5."));
        }

        [Fact]
        public void ConnectionsAndHostInformation()
        {
            var server = new ServerImpl(StandIn.Open());
            var other = StandIn.Open();
            int count = server.GetConnectionCount();
            Assert.Contains(other.Handler, server.GetConnections(count));
            // Asking for more handles than exist still returns exactly count entries.
            Assert.Equal(count, server.GetConnections(count + 5).Length);
            Assert.NotEmpty(server.GetConnectInfos());
            var info = server.GetConnectionInfo(other.Handler);
            // A StandIn.Open connection is reported from localhost on port 6327 as user admin.
            Assert.Equal(("localhost", 6327, "admin"), (info.Ipaddr, info.Port, info.User));
            // The connect time, measured by the server's clock, must fall within the last minute.
            Assert.InRange((server.GetHostTime() - info.ConnectTime).TotalSeconds, 0, 60);
            server.KillConnection(other.Handler);
            Assert.Equal(count - 1, server.GetConnectionCount());
            Assert.False(server.JudgeConnectStatus(other.Handler));
            // Calls made on a killed connection throw, with the server's text for an invalid
            // handle.
            var e = Assert.Throws<RTDBException>(() => new ServerImpl(other).GetHostTime());
            Assert.Contains("无效的连接句柄", e.Message);

            // The formatted message for this code ends with the same failed-login text that
            // BadLoginsAreRefused looks for.
            Assert.EndsWith("用户名或密码错误", server.FormatMessage(0xFFFF0003));
            // For this code the test expects the message to end with its fixed prefix and nothing
            // after it.
            Assert.EndsWith("错误信息为：", server.FormatMessage(0x12345));
            Assert.Equal("MERGE", server.GetJobMessage(1).JobName);
            // A 64-character path, long enough that a 256-byte buffer holds it but a 5-byte buffer
            // does not.
            string logDir = "/var/log/rtdb/" + new string('x', 50);
            server.SetDbInfo1(DBParamIndex.LOG_DIR, logDir);
            Assert.Equal(logDir, server.GetDbInfo1(DBParamIndex.LOG_DIR, 256));
            // A buffer too short for the stored value throws instead of returning a truncated
            // string.
            Assert.Throws<RTDBException>(() => server.GetDbInfo1(DBParamIndex.LOG_DIR, 5));
            server.SetDbInfo2(DBParamIndex.PARAM_ARCHIVE_BATCH_SIZE, 42);
            Assert.Equal(42, server.GetDbInfo2(DBParamIndex.PARAM_ARCHIVE_BATCH_SIZE));
            Assert.True(server.GetMaxBlobLen() > 0);
            server.ReConnection(IsReConnection.RECONNECTION);
            var texts = server.FormatQuality(new ushort[] { 0, 5, 0x101 }).Select(q => q.FormatMsg);
            // The three quality codes are expected to format as GOOD, BAD and OPC+1, in that
            // order.
            Assert.Equal(new[] { "GOOD", "BAD", "OPC+1" }, texts);
        }

        [Fact]
        public void ServerFileBrowsing()
        {
            var server = new ServerImpl(StandIn.Open());
            // A unique directory under the temp path, which the server creates with MkDir.
            string dir = Path.Combine(Path.GetTempPath(), StandIn.Name("rtdb"));
            server.MkDir(dir);
            server.MkDir(Path.Combine(dir, "sub"));
            // Creating a directory that already exists throws.
            Assert.Throws<RTDBException>(() => server.MkDir(dir));
            string file = Path.Combine(dir, "a_quite_long_file_name.txt");
            // The file is written locally but read through the server below, so the server must
            // see the same temp directory as this process.
            File.WriteAllText(file, "hello world");
            try
            {
                Assert.Equal("/", server.GetLogicalDrivers());
                var e = Assert.Throws<RTDBException>(() => server.ReadPath());
                // ReadPath before OpenPath throws, with the server's text for a path that has not
                // been opened.
                Assert.Contains("尚未打开路径", e.Message);
                server.OpenPath(dir);
                var a = server.ReadPath();
                // The file entry comes first, with IsDir 0 and the 11 bytes of "hello world".
                Assert.Equal(("a_quite_long_file_name.txt", (short)0, 11L), (a.Path, a.IsDir, a.Size));
                var sub = server.ReadPath();
                Assert.Equal(("sub", (short)1), (sub.Path, sub.IsDir));
                // Once the file and "sub" have been read, a further ReadPath throws.
                Assert.Throws<RTDBException>(() => server.ReadPath());
                server.ClosePath();
                Assert.Equal(11, server.GetFileSize(file));
                // Reads 5 bytes starting at offset 6, just past "hello ", which gives "world".
                Assert.Equal("world", server.ReadFile(file, 6, 5));
            }
            finally
            {
                // Deletes the whole tree even when an assertion above has failed.
                Directory.Delete(dir, true);
            }
        }
    }
}
