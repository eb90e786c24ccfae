/*
 * Runs the ServerSuperIO business services against one SQLite file and checks their add, read,
 * update, list and delete round trips, plus the queries that list rows by owner: devices and OPC
 * groups of a server, tags of a device or group, public tags of a service, and service drivers of
 * a load type or server. The static constructor deletes the file and names it in the
 * connection-string setting before any test runs. AddGetUpdateListDelete drives the common
 * sequence through delegates bound to each service. Most checks filter listings down to ids made
 * in the test, so rows written by other tests do not change them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using ServerSuperIO.Business.Data;
using ServerSuperIO.Business.Model;
using ServerSuperIO.Business.Services;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The ServerSuperIO services over a SQLite file that this class makes fresh for the test process.
    /// DbContext.Context is built on first use, after the static constructor has set the setting.
    /// </summary>
    public class BusinessServicesTests
    {
        /// <summary>
        /// Runs once, before the first test instance is made. File.Delete does not throw when the
        /// file is absent, so a first run and a rerun both start with no file.
        /// </summary>
        static BusinessServicesTests()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "business-services-tests.db");
            File.Delete(file);
            // DbContext.ConnectionStringSetting is used here as the name of an environment
            // variable, so the setting reaches DbContext through the process environment.
            Environment.SetEnvironmentVariable(DbContext.ConnectionStringSetting, "Data Source=" + file);
        }

        /// <summary>
        /// All row ids in these tests come from here, and the list comparisons only hold if
        /// successive calls return different strings.
        /// </summary>
        private static string Id()
        {
            return StandIn.Name("p3-");
        }

        /// <summary>The ids of rows, in order, keeping only those listed in mine.</summary>
        private static string[] Ids<T>(IEnumerable<T> rows, params string[] mine)
        {
            // Reads the property named Id by reflection, so T needs a public Id property that
            // holds a string, or the call throws. Output keeps the order of rows, not of mine:
            // rows with ids x, y, z and mine {z, x} give [x, z]. An empty mine keeps every row.
            return rows.Select(r => (string)typeof(T).GetProperty("Id").GetValue(r)).Where(id => mine.Length == 0 || mine.Contains(id)).ToArray();
        }

        /// <summary>
        /// Adds a, b and a null (which is ignored), updates a, lists and reads them back, then
        /// deletes a by entity and b by id.
        /// </summary>
        private static void AddGetUpdateListDelete<T>(T a, T b, Action<T> add, Func<string, T> get, Action<T> update, Func<IList<T>> all, Action<T> delete, Action<string> deleteById)
        {
            // Taken before anything is added, so this is the expected order, a then b, for the
            // listing check.
            string[] ids = Ids(new[] { a, b });
            // The count is relative because the database file is shared with the other tests,
            // which may already have left rows.
            int before = all().Count;
            add(a);
            add(b);
            // The count check below expects before + 2, so this call must add no row.
            add(default(T));
            // a is unchanged, so updating an existing row must leave the count and the listing as
            // they were.
            update(a);
            Assert.Equal(before + 2, all().Count);
            // Requires the listing to return a and b in the order they were added.
            Assert.Equal(ids, Ids(all(), ids));
            // If get returns null, Ids throws on the null row, so a missing row fails here by
            // exception.
            Assert.Equal(new[] { ids[1] }, Ids(new[] { get(ids[1]) }));
            delete(a);
            // Both delete overloads are exercised, the first with the entity and the second with
            // the id string.
            deleteById(ids[1]);
            Assert.Empty(Ids(all(), ids));
            // A read of a deleted id must return null, not throw.
            Assert.Null(get(ids[0]));
        }

        [Fact]
        public void ServerConfigs()
        {
            using (ServerConfigService s = ServerConfigService.Instance)
            {
                // The same method group is passed for both delete delegates; C# overload
                // resolution picks the entity overload for Action<T> and the string overload for
                // Action<string>.
                AddGetUpdateListDelete(new ServerConfig { Id = Id() }, new ServerConfig { Id = Id() }, s.AddServerConfig, s.GetServerConfig, s.UpdateServerConfig, s.GetAllServerConfig, s.DeleteServerConfig, s.DeleteServerConfig);
            }
        }

        [Fact]
        public void OPCServerConfigs()
        {
            using (OPCServerConfigService s = OPCServerConfigService.Instance)
            {
                AddGetUpdateListDelete(new OPCServerConfig { Id = Id() }, new OPCServerConfig { Id = Id() }, s.AddOPCServerConfig, s.GetOPCServerConfig, s.UpdateOPCServerConfig, s.GetAllOPCServerConfig, s.DeleteOPCServerConfig, s.DeleteOPCServerConfig);
            }
        }

        [Fact]
        public void DeviceDrivers()
        {
            // This service is built directly on a Repository over a new DbContext rather than
            // taken from an Instance property.
            using (DeviceDriverService s = new DeviceDriverService(new Repository<DeviceDriver>(new DbContext())))
            {
                AddGetUpdateListDelete(new DeviceDriver { Id = Id() }, new DeviceDriver { Id = Id() }, s.AddDriverConfig, s.GetDriverConfig, s.UpdateDriverConfig, s.GetAllDriverConfig, s.DeleteDriverConfig, s.DeleteDriverConfig);
            }
        }

        [Fact]
        public void DeviceConfigsOfAServer()
        {
            using (DeviceConfigService s = DeviceConfigService.Instance)
            {
                string server = Id(), other = Id();
                // Only the first helper row has a ServerId. Both helper rows are deleted inside
                // the helper, so neither shows up in the server queries below.
                AddGetUpdateListDelete(new DeviceConfig { Id = Id(), ServerId = server }, new DeviceConfig { Id = Id() }, s.AddDeviceConfig, s.GetDeviceConfig, s.UpdateDeviceConfig, s.GetAllDeviceConfig, s.DeleteDeviceConfig, s.DeleteDeviceConfig);
                DeviceConfig[] d = { new DeviceConfig { Id = Id(), ServerId = server }, new DeviceConfig { Id = Id(), ServerId = server }, new DeviceConfig { Id = Id(), ServerId = server } };
                Array.ForEach(d, s.AddDeviceConfig);
                d[0].ServerId = other;
                // Moving d[0] to the other server through the service, then reading it back,
                // confirms the update reached the ServerId column.
                s.UpdateDeviceConfig(d[0]);
                Assert.Equal(other, s.GetDeviceConfig(d[0].Id).ServerId);
                // Only d[1] and d[2] remain on the server, listed in the order they were added.
                Assert.Equal(Ids(d.Skip(1)), Ids(s.GetDeviceConfigOfServer(server)));
                // ExecuteCommand runs raw parameterised SQL and returns the number of rows
                // changed, 1 here because one Id matches. It moves d[0] back.
                Assert.Equal(1, s.ExecuteCommand("update DeviceConfig set ServerId=@ServerId where Id=@Id", new SqlParameter("@ServerId", server), new SqlParameter("@Id", d[0].Id)));
                // All three are back, in the order d[0], d[1], d[2], so the listing follows the
                // order the rows were added, not the order they were changed.
                Assert.Equal(Ids(d), Ids(s.GetDeviceConfigOfServer(server)));
                // The array overload deletes all three in one call.
                s.DeleteDeviceConfig(new[] { d[0].Id, d[1].Id, d[2].Id });
                Assert.Empty(s.GetDeviceConfigOfServer(server));
            }
        }

        [Fact]
        public void OPCGroupConfigsOfAServer()
        {
            using (OPCGroupConfigService s = OPCGroupConfigService.Instance)
            {
                string server = Id();
                AddGetUpdateListDelete(new OPCGroupConfig { Id = Id(), ServerId = server }, new OPCGroupConfig { Id = Id() }, s.AddOPCGroupConfig, s.GetOPCGroupConfig, s.UpdateOPCGroupConfig, s.GetAllOPCGroupConfig, s.DeleteOPCGroupConfig, s.DeleteOPCGroupConfig);
                // g[1] starts on a server of its own, so it only joins the listing after the
                // update below.
                OPCGroupConfig[] g = { new OPCGroupConfig { Id = Id(), ServerId = server }, new OPCGroupConfig { Id = Id(), ServerId = Id() }, new OPCGroupConfig { Id = Id(), ServerId = server } };
                Array.ForEach(g, s.AddOPCGroupConfig);
                g[1].ServerId = server;
                s.UpdateOPCGroupConfig(g[1]);
                Assert.Equal(Ids(g), Ids(s.GetOPCGroupConfigOfServer(server)));
                // Ids(g) yields a string[], which selects the overload that deletes by an array of
                // ids.
                s.DeleteOPCGroupConfig(Ids(g));
                Assert.Empty(s.GetOPCGroupConfigOfServer(server));
            }
        }

        /// <summary>
        /// Fills every column except MinValue with fixed values, so the read-back check can compare
        /// each field. MinValue is first set by the update.
        /// </summary>
        private static TagConfig Tag(string device, string name)
        {
            return new TagConfig { Id = Id(), DeviceOrGroupId = device, TagName = name, TagDataType = 3, MaxValue = 99.5, Note = "n", Function = 4, Mode = 2 };
        }

        [Fact]
        public void TagConfigsOfADeviceOrGroup()
        {
            using (TagConfigService s = TagConfigService.Instance)
            {
                string device = Id(), group = Id();
                // t[3] belongs to the group and sits between device tags, so the device listing
                // must skip a position: a, b, c, e.
                TagConfig[] t = { Tag(device, "a"), Tag(device, "b"), Tag(device, "c"), Tag(group, "d"), Tag(device, "e") };
                Array.ForEach(t, s.AddTagConfig);
                t[1].TagName = "B";
                t[1].MinValue = -1.25;
                s.UpdateTagConfig(t[1]);
                TagConfig read = s.GetTagConfig(t[1].Id);
                // The values are boxed, so they are compared by type as well as by value. A stored
                // 3 read back as long or as double would not equal the int 3.
                Assert.Equal(new object[] { device, "B", 3, 99.5, -1.25, "n", 4, 2 }, new object[] { read.DeviceOrGroupId, read.TagName, read.TagDataType, read.MaxValue, read.MinValue, read.Note, read.Function, read.Mode });
                Assert.Equal(Ids(t, t[0].Id, t[1].Id, t[2].Id, t[4].Id), Ids(s.GetTagConfigOfDevice(device)));
                // The same query serves group ids, since DeviceOrGroupId holds either kind of
                // owner.
                Assert.Equal(new[] { t[3].Id }, Ids(s.GetTagConfigOfDevice(group)));
                s.DeleteTagConfig(t[0]);
                s.DeleteTagConfig(t[1].Id);
                Assert.Equal(Ids(t, t[2].Id, t[3].Id, t[4].Id), Ids(s.GetAllTagConfig(), Ids(t)));
                // This removes the two remaining device tags, t[2] and t[4], and leaves the
                // group's t[3], as the last check shows.
                s.DeleteTagConfigOfDevice(device);
                Assert.Empty(s.GetTagConfigOfDevice(device));
                Assert.Equal(new[] { t[3].Id }, Ids(s.GetAllTagConfig(), Ids(t)));
            }
        }

        [Fact]
        public void PublicTagsOfAService()
        {
            using (TagConfigService tags = TagConfigService.Instance)
            using (PublicTagService s = PublicTagService.Instance)
            {
                string service = Id(), other = Id();
                // Each tag gets its own owner, so only the public-tag links tie them to a service.
                TagConfig[] t = { Tag(Id(), "x"), Tag(Id(), "y"), Tag(Id(), "z") };
                Array.ForEach(t, tags.AddTagConfig);
                // p[0] and p[1] publish t[0] and t[2] for service, and p[2] publishes t[1] for
                // other.
                PublicTag[] p = { new PublicTag { Id = Id(), ServiceId = service, TagId = t[0].Id }, new PublicTag { Id = Id(), ServiceId = service, TagId = t[2].Id }, new PublicTag { Id = Id(), ServiceId = other, TagId = t[1].Id } };
                s.AddPublicTag(p[0]);
                s.AddPublicTags(p.Skip(1).ToList());
                Assert.Equal(Ids(p), Ids(s.GetAllPublicTags(), Ids(p)));
                // The result holds TagConfig rows reached through PublicTag.TagId, not PublicTag
                // rows.
                IList<TagConfig> published = s.GetPublicTagsOfService(service);
                Assert.Equal(Ids(t, t[0].Id, t[2].Id), Ids(published));
                // published[1] is t[2], and its fields must match those written by Tag.
                Assert.Equal(new object[] { t[2].DeviceOrGroupId, "z", 99.5, 4, 2 }, new object[] { published[1].DeviceOrGroupId, published[1].TagName, published[1].MaxValue, published[1].Function, published[1].Mode });
                s.DeletePublicTag(p[0].Id);
                s.DeletePublicTag(p[1]);
                Assert.Empty(s.GetPublicTagsOfService(service));
                // Removes p[2], the only link left, so none of this test's public tags remain.
                s.DeletePublicTagsOfService(other);
                Assert.Empty(Ids(s.GetAllPublicTags(), Ids(p)));
            }
        }

        [Fact]
        public void OneRowSettings()
        {
            using (OPCClientConfigService c = OPCClientConfigService.Instance)
            using (PublicOpcServerService o = PublicOpcServerService.Instance)
            {
                OPCClientConfig[] cs = { new OPCClientConfig(), new OPCClientConfig() };
                PublicOpcServer[] os = { new PublicOpcServer(), new PublicOpcServer() };
                // The objects start without an Id. After these calls each carries an id that the
                // checks below read, 32 lowercase hex digits by the format check.
                Array.ForEach(cs, c.UpdateOPCClientConfig);
                Array.ForEach(os, o.UpdateOpcPublicOpcServer);
                c.UpdateOPCClientConfig(cs[1]);
                o.UpdateOpcPublicOpcServer(os[1]);
                Assert.Matches("^[0-9a-f]{32}$", cs[0].Id);
                // Each getter returns the row whose id was given to the first object.
                Assert.Equal(cs[0].Id, c.GetOPCClientConfig().Id);
                Assert.Equal(os[0].Id, o.GetPublicOpcServer().Id);
                // These compare whole tables with no filter, so each table holds exactly the two
                // ids in this order. The repeated update of the second object adds no third row.
                Assert.Equal(Ids(cs), Ids(new Repository<OPCClientConfig>(new DbContext()).Table));
                Assert.Equal(Ids(os), Ids(new Repository<PublicOpcServer>(new DbContext()).Table));
            }
        }

        [Fact]
        public void ServiceDriversAndTheirServers()
        {
            using (ServiceDriverService s = ServiceDriverService.Instance)
            {
                string load = Id(), server = Id();
                ServiceDriver[] d = { new ServiceDriver { Id = Id(), LoadType = load }, new ServiceDriver { Id = Id(), LoadType = Id() }, new ServiceDriver { Id = Id(), LoadType = load } };
                Array.ForEach(d, s.AddServiceConfig);
                d[1].LoadType = load;
                s.UpdateServiceConfig(d[1]);
                // After its update d[1] shares the load type, so all three are listed in the order
                // they were added.
                Assert.Equal(Ids(d), Ids(s.GetServiceConfigOfLoad(load)));
                Assert.Equal(load, s.GetServiceConfig(d[1].Id).LoadType);
                s.AddServiceConfigOfServer(new ServiceConfig { Id = Id(), ServerId = server, ServiceId = d[2].Id });
                s.AddServiceConfigOfServer(new ServiceConfig { Id = Id(), ServerId = server, ServiceId = d[0].Id });
                // Servers list drivers in the order the links were added, d[2] before d[0], not in
                // driver order.
                Assert.Equal(new[] { d[2].Id, d[0].Id }, Ids(s.GetServiceOfServer(server)));
                // Removes only the links. The drivers stay and are deleted below by entity, by id
                // and by array of ids.
                s.DeleteServiceConfigOfServer(server);
                Assert.Empty(s.GetServiceOfServer(server));
                s.DeleteServiceConfig(d[0]);
                s.DeleteServiceConfig(d[1].Id);
                s.DeleteServiceConfig(new[] { d[2].Id });
                Assert.Empty(Ids(s.GetAllServiceConfig(), Ids(d)));
            }
        }

        [Fact]
        public void LinkWhoseDriverIsMissingIsSkipped()
        {
            using (ServiceDriverService s = ServiceDriverService.Instance)
            {
                string server = Id();
                ServiceDriver driver = new ServiceDriver { Id = Id() };
                s.AddServiceConfig(driver);
                // This link names a driver id with no row behind it, and the listing must leave it
                // out rather than fail.
                s.AddServiceConfigOfServer(new ServiceConfig { Id = Id(), ServerId = server, ServiceId = Id() });
                s.AddServiceConfigOfServer(new ServiceConfig { Id = Id(), ServerId = server, ServiceId = driver.Id });
                Assert.Equal(new[] { driver.Id }, Ids(s.GetServiceOfServer(server)));
            }
        }

        [Fact]
        public void NullIdsDeleteNothing()
        {
            using (TagConfigService s = TagConfigService.Instance)
            {
                TagConfig t = Tag(null, "n");
                s.AddTagConfig(t);
                // A null id or device must not remove the row. The raw update below still finds
                // the row, which confirms this.
                s.DeleteTagConfig((string)null);
                s.DeleteTagConfigOfDevice(null);
                Assert.Equal(1, s.ExecuteCommand("update tagconfig set Id=null where Id=@Id", new SqlParameter("@Id", t.Id)));
                // Even with the stored Id now null, a null argument deletes nothing, so the raw
                // delete finds exactly one row. That delete also clears the row out.
                s.DeleteTagConfig((string)null);
                Assert.Equal(1, s.ExecuteCommand("delete from tagconfig where Id is null"));
            }
        }
    }
}
