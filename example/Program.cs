/*
 * Connects to a real-time database using the connection string given as the first argument, or a
 * local default, and creates a table with two REAL64 points. It writes a snapshot of each point
 * and four archived values of the first, then reads them back, along with a summary over the same
 * span. It then points the ServerSuperIO SQLite setting at a new temporary file and stores a
 * server, a device and two tags through the services. Finally it lists the device's tags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Data;
using ServerSuperIO.Business.Data;
using ServerSuperIO.Business.Model;
using ServerSuperIO.Business.Services;

// Shows the SDK's calls against the stand-in (stubs/), then the ServerSuperIO services on SQLite.
// Usage: dotnet run --project example [connection string]
string connStr = args.Length > 0 ? args[0] : "server=localhost;port=6327;username=admin;password=admin";
using (RTDBConnection conn = new RTDBConnection(connStr))
{
    conn.Open();
    Console.WriteLine("connected as " + conn.PrivGroup);

    BaseImpl baseImpl = new BaseImpl(conn);
    int tableId = baseImpl.AppendTable("demo", "example table");
    // The ids come back in tag order, so ids[0] is demo.flow and ids[1] is demo.level.
    int[] ids = new[] { "flow", "level" }.Select(tag =>
    {
        FullPoint point = new FullPoint();
        point.BasePoint.Tag = tag;
        point.BasePoint.TableId = tableId;
        point.BasePoint.DataType = DataType.REAL64;
        return baseImpl.InsertPoint(point);
    }).ToArray();
    Console.WriteLine("points demo.flow = " + ids[0] + ", demo.level = " + ids[1]);

    DateTime now = DateTime.Now;
    // Drops the part below one second, so 12:00:05.734 becomes 12:00:05.000.
    now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
    SnapshotImpl snapshot = new SnapshotImpl(conn);
    snapshot.PutFloatSnapshotsCollection(new List<FloatData>
    {
        new FloatData { Id = ids[0], Time = now, Value = 1.5 },
        new FloatData { Id = ids[1], Time = now, Value = 42 },
    });
    foreach (FloatData data in snapshot.GetFloatSnapshots(ids).Data)
        Console.WriteLine("snapshot " + data.Id + ": " + data.Value + " at " + data.Time);

    HistorianImpl historian = new HistorianImpl(conn);
    DateTime start = now.AddMinutes(-10);
    // Values are stamped 10*i seconds after start: 10 at +0 s, 20 at +10 s, 40 at +20 s and 10 at
    // +30 s.
    historian.PutFloatArchivedCollection(new[] { 10.0, 20.0, 40.0, 10.0 }
        .Select((value, i) => new FloatData { Id = ids[0], Time = start.AddSeconds(10 * i), Value = value }).ToList());
    // The span from start to start+30 s includes all four stamps written above.
    foreach (FloatData data in historian.GetFloatArchivedValues(ids[0], 10, start, start.AddSeconds(30)).Data)
        Console.WriteLine("archived " + data.Time.ToString("HH:mm:ss") + ": " + data.Value);
    var summary = historian.GetNumberSummary(ids[0], start, start.AddSeconds(30));
    Console.WriteLine("summary max " + summary.Max + ", min " + summary.Min + ", total " + summary.Total + ", average " + summary.CalcAvg + ", time-weighted " + summary.PowerAvg);
    conn.Close();
}

// The ServerSuperIO services read their SQLite connection string from SERVERSUPERIO_DB; here a file in a temporary folder.
string folder = Path.Combine(Path.GetTempPath(), "backend-example-" + Guid.NewGuid().ToString("N"));
Directory.CreateDirectory(folder);
// DbContext reads this variable only when it is built, and DbContext.Context keeps the first one
// built, so the variable must be set before anything builds that context.
Environment.SetEnvironmentVariable(DbContext.ConnectionStringSetting, "Data Source=" + Path.Combine(folder, "config.db"));
using (ServerConfigService servers = ServerConfigService.Instance)
    servers.AddServerConfig(new ServerConfig { Id = "server1" });
using (DeviceConfigService devices = DeviceConfigService.Instance)
    devices.AddDeviceConfig(new DeviceConfig { Id = "device1", ServerId = "server1" });
using (TagConfigService tags = TagConfigService.Instance)
{
    // Both tags point at device1 through DeviceOrGroupId, which is what GetTagConfigOfDevice is
    // given.
    tags.AddTagConfig(new TagConfig { Id = "tag1", DeviceOrGroupId = "device1", TagName = "temperature" });
    tags.AddTagConfig(new TagConfig { Id = "tag2", DeviceOrGroupId = "device1", TagName = "pressure" });
    foreach (TagConfig tag in tags.GetTagConfigOfDevice("device1"))
        Console.WriteLine("tag of device1: " + tag.Id + " " + tag.TagName);
}
Console.WriteLine("database " + Path.Combine(folder, "config.db"));
