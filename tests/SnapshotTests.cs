/*
 * Tests that snapshot values of each point kind can be written, corrected and read back through
 * SnapshotImpl. Each test opens its own connection with StandIn.Open, which the using block
 * disposes at the end. The test then creates fresh points in a new, uniquely named table through
 * Points or StandIn.NamedTypePoints. Next it writes values with the Put, Fix or Collection methods
 * and checks them with the matching Get methods. Every timestamp is built from the shared constant
 * T, so read-back times can be compared exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Data;
using Xunit;

namespace Backend.Tests
{
    public class SnapshotTests
    {
        /// <summary>
        /// Per-item error codes, matched against the Error field of ErrorList entries and of read
        /// results. Failures on individual items are reported here rather than thrown.
        /// </summary>
        private const uint PointNotFound = 0xFFFF1003, TypeMismatch = 0xFFFF1005;
        /// <summary>
        /// Has no millisecond part, so a Time read back can equal T exactly; sub-second offsets are
        /// carried in Ms or added explicitly where a test checks them.
        /// </summary>
        private static readonly DateTime T = new DateTime(2024, 5, 6, 7, 8, 9);

        /// <summary>
        /// Creates one point of each type in a new table and returns their ids.
        /// </summary>
        private static int[] Points(RTDBConnection conn, params DataType[] types)
        {
            // Each call makes a new table named through StandIn.Name, so points from separate
            // tests or calls never share a table or a tag.
            var b = new BaseImpl(conn);
            int table = b.AppendTable(StandIn.Name("snap"), "");
            // Ids come back in the order of the types passed, and tests index them by position.
            // For example, Points(conn, INT32, INT64, REAL64, REAL32) gives ids[2] to the REAL64
            // point.
            return types.Select(t =>
            {
                var p = new FullPoint();
                p.BasePoint.Tag = StandIn.Name("p");
                p.BasePoint.TableId = table;
                p.BasePoint.DataType = t;
                return b.InsertPoint(p);
            }).ToArray();
        }

        [Fact]
        public void NumericSnapshots()
        {
            using (var conn = StandIn.Open())
            {
                var s = new SnapshotImpl(conn);
                // The INT64 point is written through the IntData methods and the REAL32 point
                // through the FloatData methods, so each method family covers more than one width.
                int[] ids = Points(conn, DataType.INT32, DataType.INT64, DataType.REAL64, DataType.REAL32);
                // The second item leaves Ms and Qualitie unset, so it goes in with their default
                // values.
                var ints = s.PutIntSnapshotsCollection(new List<IntData> {
                    new IntData { Id = ids[0], Time = T, Ms = 5, Value = 42, Qualitie = Quality.GOOD },
                    new IntData { Id = ids[1], Time = T, Value = -7 } });
                var floats = s.PutFloatSnapshotsCollection(new List<FloatData> { new FloatData { Id = ids[2], Time = T, Value = 1.5 } });
                // SuccessCount counts the accepted items per call: two ints and one float.
                Assert.Equal(new[] { 2, 1 }, new[] { ints.SuccessCount, floats.SuccessCount });
                Assert.Empty(ints.ErrorList);
                var gotInts = s.GetIntSnapshots(new[] { ids[0], ids[1] });
                // Results come back in the order of the requested ids, not in the order the values
                // were written.
                Assert.Equal(new long[] { 42, -7 }, gotInts.Data.Select(d => d.Value));
                Assert.Equal(T, gotInts.Data[0].Time);
                Assert.Equal(5, gotInts.Data[0].Ms);

                var entity = new Entity<FloatData>();
                entity.Data.Add(new FloatData { Id = ids[3], Time = T, Value = 2.25, Qualitie = Quality.BAD });
                Assert.Equal(1, s.PutFloatSnapshots(entity));
                // The same entity is edited and sent again through Fix. Only Value changes, so the
                // quality read back at the end is still BAD.
                entity.Data[0].Value = 3.5;
                Assert.Equal(1, s.FixFloatSnapshots(entity));
                var intEntity = new Entity<IntData>();
                intEntity.Data.Add(new IntData { Id = ids[0], Time = T, Value = 43 });
                // Overwrites the 42 written earlier for ids[0]. The read at the end expects 43.
                Assert.Equal(1, s.FixIntSnapshots(intEntity));
                Assert.Equal(1, s.PutIntSnapshots(new Entity<IntData> { Data = { new IntData { Id = ids[1], Time = T, Value = 8 } } }));
                var gotFloats = s.GetFloatSnapshots(new[] { ids[2], ids[3] });
                Assert.Equal(new[] { 1.5, 3.5 }, gotFloats.Data.Select(d => d.Value));
                Assert.Equal(Quality.BAD, gotFloats.Data[1].Qualitie);
                Assert.Equal(new long[] { 43, 8 }, s.GetIntSnapshots(new[] { ids[0], ids[1] }).Data.Select(d => d.Value));
            }
        }

        [Fact]
        public void CoorSnapshots()
        {
            using (var conn = StandIn.Open())
            {
                var s = new SnapshotImpl(conn);
                int[] ids = Points(conn, DataType.COOR, DataType.COOR);
                // Each point gets X = id and Y = -id, so the two values differ before the
                // corrections below.
                var r = s.PutCoorSnapshotsCollection(ids.Select(id => new CoorData { Id = id, Time = T, X = id, Y = -id }).ToList());
                Assert.Equal(2, r.SuccessCount);
                var fix = new Entity<CoorData>();
                fix.Data.Add(new CoorData { Id = ids[1], Time = T, X = 9, Y = 10 });
                Assert.Equal(1, s.FixCoorSnapshots(fix));
                // Reuses the entity and changes only Id and X. ids[0] therefore gets X 4 with the
                // Y of 10 left over from the previous fix.
                fix.Data[0].Id = ids[0];
                fix.Data[0].X = 4;
                Assert.Equal(1, s.PutCoorSnapshots(fix));
                var got = s.GetCoorSnapshots(ids);
                // Expects ToString to format a coordinate as "X,Y", in id order: ids[0] then
                // ids[1].
                Assert.Equal(new[] { "4,10", "9,10" }, got.Data.Select(d => d.ToString()));
            }
        }

        [Fact]
        public void StringAndBlobSnapshots()
        {
            using (var conn = StandIn.Open())
            {
                var s = new SnapshotImpl(conn);
                int[] ids = Points(conn, DataType.STRING, DataType.STRING, DataType.BLOB);
                // The empty string on ids[1] is counted as a success and must read back as empty
                // rather than as missing.
                Assert.Equal(2, s.PutStringSnapshotsCollection(new List<StringData> {
                    new StringData { Id = ids[0], Time = T, Value = "hello" },
                    new StringData { Id = ids[1], Time = T, Value = "" } }).SuccessCount);
                Assert.Equal(1, s.PutBlobSnapshotsCollection(new List<BlobData> { new BlobData { Id = ids[2], Time = T, Value = new byte[] { 1, 2, 3 } } }).SuccessCount);
                Assert.Equal(new[] { "hello", "" }, s.GetStringSnapshots(new[] { ids[0], ids[1] }).Data.Select(d => d.Value));
                Assert.Equal(new byte[] { 1, 2, 3 }, s.GetBlobSnapshots(new[] { ids[2] }).Data[0].Value);

                // A non-ASCII character checks that string values round-trip without losing it.
                Assert.Equal(1, s.PutStringSnapshots(new Entity<StringData> { Data = { new StringData { Id = ids[1], Time = T, Value = "wörld" } } }));
                // Replaces three bytes with two, including both extreme byte values. The read then
                // confirms the old, longer value is gone.
                Assert.Equal(1, s.PutBlobSnapshots(new Entity<BlobData> { Data = { new BlobData { Id = ids[2], Time = T, Value = new byte[] { 0, 255 } } } }));
                Assert.Equal("wörld", s.GetStringSnapshots(new[] { ids[1] }).Data[0].Value);
                Assert.Equal(new byte[] { 0, 255 }, s.GetBlobSnapshots(new[] { ids[2] }).Data[0].Value);
            }
        }

        [Fact]
        public void DateTimeSnapshots()
        {
            using (var conn = StandIn.Open())
            {
                var s = new SnapshotImpl(conn);
                int[] ids = Points(conn, DataType.DateTime, DataType.DateTime);
                DateTime v1 = new DateTime(2001, 2, 3, 4, 5, 6), v2 = v1.AddDays(1);
                Assert.Equal(1, s.PutDateTimeSnapshots(new List<DateTimeData> { new DateTimeData { Id = ids[0], Time = T.AddMilliseconds(250), Value = v1 } }));
                List<DateTimeData> errors;
                // This overload also returns the rejected items. It should be empty when the
                // single item succeeds.
                Assert.Equal(1, s.PutDateTimeSnapshots(new List<DateTimeData> { new DateTimeData { Id = ids[1], Time = T, Value = v2 } }, out errors));
                Assert.Empty(errors);
                var got = s.GetDateTimeSnapshots(ids);
                Assert.Equal(new[] { v1, v2 }, got.Data.Select(d => d.Value));
                Assert.Equal(T.AddMilliseconds(250), got.Data[0].Time);

                // Each value depends on its id (v2 plus id days), so a result returned in the
                // wrong order would fail the comparison below.
                var r = s.PutDateTimeSnapshotsCollection(ids.Select(id => new DateTimeData { Id = id, Time = T, Value = v2.AddDays(id) }).ToList());
                Assert.Equal(2, r.SuccessCount);
                Assert.Equal(ids.Select(id => v2.AddDays(id)), s.GetDateTimeSnapshots(ids).Data.Select(d => d.Value));
            }
        }

        [Fact]
        public void NamedTypeSnapshots()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                var s = new SnapshotImpl(conn);
                // Two points of a named type with field a (INT32) and field b (REAL64).
                int[] ids = StandIn.NamedTypePoints(b, 2);
                // Builds a model value whose fields are listed in the type's own order, a then b,
                // with Ms fixed at 3.
                Func<int, int, double, NamedTypeDataModel> model = (id, a, v) => new NamedTypeDataModel { Id = id, Time = T, Ms = 3, Value = new List<NamedTypeFieldValue> {
                    new NamedTypeFieldValue { FieldName = "a", Value = a }, new NamedTypeFieldValue { FieldName = "b", Value = v } } };
                // The raw form is the 4 bytes of int 9 followed by the 8 bytes of double 1.25,
                // making 12 bytes. That matches the type's total length.
                byte[] raw = BitConverter.GetBytes(9).Concat(BitConverter.GetBytes(1.25)).ToArray();

                Assert.True(s.PutNamedTypeSnapshot(model(ids[0], 7, 2.5)));
                var one = s.GetNamedTypeSnapshotModel(ids[0]);
                Assert.Equal(new object[] { 7, 2.5 }, one.Value.Select(f => f.Value));
                // Len is 4 + 8 = 12 from the two field lengths. Ms is the 3 set by the model.
                Assert.Equal(new[] { 12, 3 }, new int[] { one.Len, one.Ms });
                Assert.True(s.PutNamedTypeSnapshot(new NamedTypeDataByte { Id = ids[1], Time = T, Value = raw }));
                // The caller supplies the expected byte length, here 12, for the read.
                Assert.Equal(raw, s.GetNamedTypeSnapshotByte(ids[1], 12).Value);

                List<NamedTypeDataModel> modelErrors;
                Assert.Equal(2, s.PutNamedTypeSnapshots(new List<NamedTypeDataModel> { model(ids[0], 1, 1.5), model(ids[1], 2, 2.5) }, out modelErrors));
                Assert.Empty(modelErrors);
                // Flattening the models in id order gives the fields of ids[0] (1, 1.5) followed
                // by those of ids[1] (2, 2.5).
                Assert.Equal(new object[] { 1, 1.5, 2, 2.5 }, s.GetNamedTypeSnapshotsModel(ids).SelectMany(m => m.Value.Select(f => f.Value)));
                Assert.Equal(1, s.PutNamedTypeSnapshots(new List<NamedTypeDataModel> { model(ids[1], 4, 4.5) }));
                Assert.Equal(1, s.PutNamedTypeSnapshots(new List<NamedTypeDataByte> { new NamedTypeDataByte { Id = ids[0], Time = T, Value = raw } }));
                List<NamedTypeDataByte> byteErrors;
                // One valid item and one with unknown id -5. The count is 1, and the unknown item
                // alone comes back in byteErrors.
                Assert.Equal(1, s.PutNamedTypeSnapshots(new List<NamedTypeDataByte> {
                    new NamedTypeDataByte { Id = ids[1], Time = T, Value = raw }, new NamedTypeDataByte { Id = -5, Time = T, Value = raw } }, out byteErrors));
                Assert.Equal(PointNotFound, Assert.Single(byteErrors).Error);
                // Maps each id to the byte length to read for it.
                var bytes = s.GetNamedTypeSnapshotsByte(new Dictionary<int, int> { { ids[0], 12 }, { ids[1], 12 } });
                Assert.All(bytes, x => Assert.Equal(raw, x.Value));
                // More bytes than the type holds would not fit the single read's buffer.
                Assert.Throws<RTDBException>(() => s.PutNamedTypeSnapshot(new NamedTypeDataByte { Id = ids[0], Time = T, Value = new byte[13] }));
            }
        }

        [Fact]
        public void SubscribeSnapshotsSeesPutsUntilCancelled()
        {
            using (var conn = StandIn.Open())
            {
                var s = new SnapshotImpl(conn);
                // The INT16 point is subscribed through the int subscription, alongside the INT32
                // one.
                int[] ids = Points(conn, DataType.INT32, DataType.INT16, DataType.REAL64);
                var seen = new List<IntData>();
                // The callback appends each delivered batch. The assertions directly after the put
                // expect it to have run by then.
                s.IntSubscribeSnapshots(new[] { ids[0], ids[1] }, list => seen.AddRange(list.Data));
                s.PutIntSnapshotsCollection(ids.Take(2).Select(id => new IntData { Id = id, Time = T, Value = id * 10 }).ToList());
                // The cast to long matches the type of IntData.Value. Expected values are id * 10
                // for the two subscribed points.
                Assert.Equal(ids.Take(2).Select(id => (long)id * 10), seen.Select(d => d.Value));
                Assert.Equal(T, seen[0].Time);

                var floats = new List<FloatData>();
                // A second subscription on the same SnapshotImpl. Fix as well as Put must reach
                // it.
                s.FloatSubscribeSnapshots(new[] { ids[2] }, list => floats.AddRange(list.Data));
                var fix = new Entity<FloatData>();
                fix.Data.Add(new FloatData { Id = ids[2], Time = T, Value = 0.5 });
                s.FixFloatSnapshots(fix);
                Assert.Equal(0.5, Assert.Single(floats).Value);

                // Takes no ids, and the checks below expect it to stop both the int and the float
                // subscriptions.
                s.CancelSubscribeSnapshots();
                s.FixFloatSnapshots(fix);
                s.PutIntSnapshotsCollection(new List<IntData> { new IntData { Id = ids[0], Time = T, Value = 1 } });
                // Still one float and two ints after the later fix and put, so nothing arrived
                // after cancelling.
                Assert.Single(floats);
                Assert.Equal(2, seen.Count);
            }
        }

        [Fact]
        public void UnknownIdOrWrongKindIsAPerItemError()
        {
            using (var conn = StandIn.Open())
            {
                var s = new SnapshotImpl(conn);
                int[] ids = Points(conn, DataType.INT32, DataType.STRING);
                // Three items: a valid one, an unknown id, and the id of the STRING point, which
                // has the wrong kind for int data.
                var r = s.PutIntSnapshotsCollection(new List<IntData> {
                    new IntData { Id = ids[0], Time = T, Value = 1 },
                    new IntData { Id = -5, Time = T },
                    new IntData { Id = ids[1], Time = T } });
                Assert.Equal(1, r.SuccessCount);
                // Failed items keep their input order in ErrorList, each with its own code.
                Assert.Equal(new[] { PointNotFound, TypeMismatch }, r.ErrorList.Select(d => d.Error));
                // Reads also report per item: 0 for the found point and PointNotFound for -5, with
                // no exception.
                Assert.Equal(new[] { 0u, PointNotFound }, s.GetIntSnapshots(new[] { ids[0], -5 }).Data.Select(d => d.Error));
                // Writing a string to the INT32 point is rejected the same way from the other
                // side.
                Assert.Equal(TypeMismatch, Assert.Single(s.PutStringSnapshotsCollection(new List<StringData> { new StringData { Id = ids[0], Time = T, Value = "x" } }).ErrorList).Error);
                // Unlike puts and gets, subscribing to an unknown id throws instead of reporting a
                // per-item error.
                Assert.Throws<RTDBException>(() => s.IntSubscribeSnapshots(new[] { -5 }, list => { }));
            }
        }
    }
}
