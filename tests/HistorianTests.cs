/*
 * Exercises the historian client against a live connection from StandIn.Open. Each test makes
 * fresh points with NewPoint or StandIn.NamedTypePoints and writes archived values through
 * HistorianImpl's single, batch and collection put calls. It then reads them back to check values,
 * times, milliseconds, qualities and ordering. The collection writes return a success count plus a
 * list of per-record error codes, so one bad record does not stop the others. Depending on the
 * call, a failure comes back as an RTDBException (checked by message through Fails), as an empty
 * Data list, or as null. Paged reads only work after GetNumberArchivedValuesInBatches has been
 * called for the same point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RTDB.Data.Client;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Data;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// History writes and reads of archived values through HistorianImpl, on points made through
    /// BaseImpl.
    /// </summary>
    public class HistorianTests
    {
        /// <summary>
        /// Base time for every record; offsets with fractional seconds produce the millisecond part
        /// that the reads check through Ms.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 3, 1, 8, 0, 0);

        /// <summary>
        /// Creates a point of the given data type in a new table and returns the id that the
        /// historian calls take.
        /// </summary>
        private static int NewPoint(RTDBConnection conn, DataType type)
        {
            var b = new BaseImpl(conn);
            var p = new FullPoint();
            p.BasePoint.Tag = "p";
            // Every call appends its own table with a name from StandIn.Name, so all points can
            // share the tag "p".
            p.BasePoint.TableId = b.AppendTable(StandIn.Name("his"), "");
            p.BasePoint.DataType = type;
            return b.InsertPoint(p);
        }

        /// <summary>
        /// Asserts that the call throws an RTDBException whose message is exactly the text
        /// RTDBError.GetError gives for the code.
        /// </summary>
        private static void Fails(uint code, Action call)
        {
            Assert.Equal(RTDBError.GetError(code), Assert.Throws<RTDBException>(call).Message);
        }

        [Fact]
        public void NumericHistory()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int i = NewPoint(conn, DataType.INT32), f = NewPoint(conn, DataType.REAL64);
                // The BAD quality written here is checked later on the first record read back.
                Assert.True(h.PutIntSingleValue(new IntData { Id = i, Time = T0, Value = 10, Qualitie = Quality.BAD }));
                Assert.True(h.PutFloatSingleValue(new FloatData { Id = f, Time = T0, Value = 1.5 }));
                var ints = new Entity<IntData> { Count = 2 };
                ints.Data.Add(new IntData { Id = i, Time = T0.AddSeconds(1), Value = 11 });
                ints.Data.Add(new IntData { Id = i, Time = T0.AddSeconds(2), Value = 12 });
                // The return value is the number of records stored from the batch, here both of
                // them.
                Assert.Equal(2, h.PutIntArchivedValues(ints));
                var floats = new Entity<FloatData> { Count = 1 };
                floats.Data.Add(new FloatData { Id = f, Time = T0.AddSeconds(1.5), Value = 2.5 });
                Assert.Equal(1, h.PutFloatArchivedValues(floats));
                // T0+3s is stored as 13, but T0+1s already holds 11, so the 99 is rejected; the
                // read below still returns 11 at that time.
                var r = h.PutIntArchivedCollection(new List<IntData> {
                    new IntData { Id = i, Time = T0.AddSeconds(3), Value = 13 },
                    new IntData { Id = i, Time = T0.AddSeconds(1), Value = 99 } });
                Assert.Equal(1, r.SuccessCount);
                // Only one record fails, and the error code it carries is the one asserted.
                Assert.Equal(0xFFFF2004u, r.ErrorList.Single().Error);
                Assert.Equal(2, h.PutFloatArchivedCollection(new List<FloatData> {
                    new FloatData { Id = f, Time = T0.AddSeconds(2), Value = 3.5 },
                    new FloatData { Id = f, Time = T0.AddSeconds(3), Value = 4.5 } }).SuccessCount);
                Assert.Equal(2, h.PutFloatArchivedCollection(new List<FloatData> {
                    new FloatData { Id = f, Time = T0.AddSeconds(4.25), Value = 5 },
                    new FloatData { Id = f, Time = T0.AddSeconds(4.75), Value = 6 } }).SuccessCount);

                // Both range ends are inclusive: T0 and T0+3s give four values, and the limit of
                // 10 is never reached.
                var got = h.GetIntArchivedValues(i, 10, T0, T0.AddSeconds(3));
                Assert.Equal(new long[] { 10, 11, 12, 13 }, got.Data.Select(d => d.Value));
                Assert.Equal(Quality.BAD, got.Data[0].Qualitie);
                Assert.Equal(T0.AddSeconds(2), got.Data[2].Time);
                // Ms is the sub-second part of each time: 1.5s gives 500, 4.25s gives 250 and
                // 4.75s gives 750, while whole seconds give 0.
                Assert.Equal(new[] { (1.5, 0), (2.5, 500), (3.5, 0), (4.5, 0), (5.0, 250), (6.0, 750) },
                    h.GetFloatArchivedValues(f, 10, T0, T0.AddSeconds(5)).Data.Select(d => (d.Value, (int)d.Ms)));
                // Backward reads start at the newest value, so a limit of 2 keeps 13 and 12 and
                // drops the two older ones.
                Assert.Equal(new long[] { 13, 12 }, h.GetIntArchivedValuesBackward(i, 2, T0, T0.AddSeconds(3)).Data.Select(d => d.Value));
                Assert.Equal(new[] { (i, 13L), (i, 12L), (i, 11L), (i, 10L) }, h.GetIntArchivedValuesBackward(i, 10, T0, T0.AddSeconds(3)).Data.Select(d => (d.Id, d.Value)));
                // The start T0+1s excludes the 1.5 at T0 but keeps the 2.5 at T0+1.5s; the result
                // is newest first, and each record carries the point id.
                Assert.Equal(new[] { (f, 4.5), (f, 3.5), (f, 2.5) }, h.GetFloatArchivedValuesBackward(f, 10, T0.AddSeconds(1), T0.AddSeconds(3)).Data.Select(d => (d.Id, d.Value)));
                // Counts the values at 1, 2 and 3 seconds, which are 11, 12 and 13.
                Assert.Equal(3, h.GetNumberArchivedValuesCount(i, T0.AddSeconds(1), T0.AddSeconds(3)));

                // Opens a paged read of the range for point i, and the test expects it to return
                // 1; the Next calls below must come after it.
                Assert.Equal(1, h.GetNumberArchivedValuesInBatches(i, T0, T0.AddSeconds(3)));
                var first = h.GetIntNextArchivedValues(i, 3);
                var rest = h.GetIntNextArchivedValues(i, 3);
                Assert.Equal(new long[] { 10, 11, 12 }, first.Data.Select(d => d.Value));
                Assert.Equal(new long[] { 13 }, rest.Data.Select(d => d.Value));
                // Once the four values have been paged out, a further Next call returns an empty
                // Data list rather than throwing.
                Assert.Empty(h.GetIntNextArchivedValues(i, 3).Data);
                // A new paged read on the float point, limited to 2s to 3s, so only 3.5 and 4.5
                // come back; its return value is not checked.
                h.GetNumberArchivedValuesInBatches(f, T0.AddSeconds(2), T0.AddSeconds(3));
                Assert.Equal(new[] { 3.5, 4.5 }, h.GetFloatNextArchivedValues(f, 3).Data.Select(d => d.Value));
            }
        }

        [Fact]
        public void CoordinateHistory()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int c = NewPoint(conn, DataType.COOR);
                // The single put carries no milliseconds, so its Ms reads back as 0.
                Assert.True(h.PutCoorSingleValue(new CoorData { Id = c, Time = T0, X = 1, Y = 2 }));
                var batch = new Entity<CoorData> { Count = 1 };
                batch.Data.Add(new CoorData { Id = c, Time = T0.AddSeconds(1.5), X = 3, Y = 4 });
                Assert.True(h.PutCoorArchivedValues(batch));
                // The record with id -1 fails with POINT_NOT_FOUND while the valid one is stored,
                // so SuccessCount is 1.
                var r = h.PutCoorArchivedCollection(new List<CoorData> {
                    new CoorData { Id = c, Time = T0.AddSeconds(2.25), X = 5, Y = 6, Qualitie = Quality.CREATED },
                    new CoorData { Id = -1, Time = T0.AddSeconds(2) } });
                Assert.Equal(1, r.SuccessCount);
                Assert.Equal((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND, r.ErrorList.Single().Error);

                var got = h.GetCoorArchivedValues(c, 5, T0, T0.AddSeconds(3));
                Assert.Equal(new float[] { 1, 3, 5 }, got.Data.Select(d => d.X));
                // The times T0, T0+1.5s and T0+2.25s give millisecond parts of 0, 500 and 250.
                Assert.Equal(new short[] { 0, 500, 250 }, got.Data.Select(d => d.Ms));
                Assert.Equal(new float[] { 2, 4, 6 }, got.Data.Select(d => d.Y));
                // The CREATED quality set on the collection write is kept with the stored record.
                Assert.Equal(Quality.CREATED, got.Data[2].Qualitie);
                var back = h.GetCoorArchivedValuesBackward(c, 5, T0, T0.AddSeconds(3));
                // The backward read returns the same three records newest first.
                Assert.Equal(new float[] { 5, 3, 1 }, back.Data.Select(d => d.X));
            }
        }

        [Fact]
        public void StringBlobAndDateTimeHistory()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int s = NewPoint(conn, DataType.STRING), b = NewPoint(conn, DataType.BLOB), d = NewPoint(conn, DataType.DateTime);
                Assert.True(h.PutStringSingleValue(new StringData { Id = s, Time = T0, Value = "alpha" }));
                Assert.Equal(1, h.PutStringArchivedValues(new List<StringData> { new StringData { Id = s, Time = T0.AddSeconds(3), Value = "delta" } }));
                // These times lie before the "delta" already written at T0+3s yet are still
                // accepted, because neither time holds a value yet.
                Assert.Equal(2, h.PutStringArchivedCollection(new List<StringData> {
                    new StringData { Id = s, Time = T0.AddSeconds(1), Value = "beta" },
                    new StringData { Id = s, Time = T0.AddSeconds(2), Value = "gamma" } }).SuccessCount);
                // The read returns values in time order, not in the order they were written.
                Assert.Equal(new[] { "alpha", "beta", "gamma", "delta" }, h.GetStringArchiveValues(s, 5, T0, T0.AddSeconds(9)).Data.Select(x => x.Value));

                Assert.True(h.PutBlobSingleValue(new BlobData { Id = b, Time = T0, Value = new byte[] { 1, 2 } }));
                Assert.Equal(1, h.PutBlobArchivedValues(new List<BlobData> { new BlobData { Id = b, Time = T0.AddSeconds(1), Value = new byte[] { 3 } } }));
                // The second record is addressed to the DateTime point, so it is rejected with the
                // asserted code while the first is stored.
                var br = h.PutBlobArchivedCollection(new List<BlobData> {
                    new BlobData { Id = b, Time = T0.AddSeconds(2), Value = new byte[] { 0, 4, 5 } },
                    new BlobData { Id = d, Time = T0.AddSeconds(2), Value = new byte[] { 9 } } });
                Assert.Equal(1, br.SuccessCount);
                Assert.Equal(0xFFFF1005u, br.ErrorList.Single().Error);
                var blobs = h.GetBlobArchiveValues(b, 5, T0, T0.AddSeconds(2));
                // Joining each byte array shows that every blob keeps its full length, including
                // the leading zero byte of the third.
                Assert.Equal(new[] { "1,2", "3", "0,4,5" }, blobs.Data.Select(x => string.Join(",", x.Value)));
                // A failed read throws; only "no data" gives an empty result.
                Assert.Throws<RTDBException>(() => h.GetStringArchiveValues(-1, 5, T0, T0.AddSeconds(9)));
                Assert.Throws<RTDBException>(() => h.GetBlobArchiveValues(-1, 5, T0, T0.AddSeconds(9)));
                // A range past the last blob returns empty Data without throwing, unlike the
                // invalid id above.
                Assert.Empty(h.GetBlobArchiveValues(b, 5, T0.AddSeconds(5), T0.AddSeconds(9)).Data);

                var v = new DateTime(2020, 5, 6, 7, 8, 9);
                // No quality is set here, and this record reads back as GOOD in the check below.
                Assert.True(h.PutDatetimeSingleValues(new DateTimeData { Id = d, Time = T0, Value = v }));
                Assert.Equal(1, h.PutDateTimeArchivedCollection(new List<DateTimeData> { new DateTimeData { Id = d, Time = T0.AddSeconds(1), Value = v.AddDays(1), Qualitie = Quality.BAD } }).SuccessCount);
                // This overload reports per-record errors through the out list; with one valid
                // record, the list is empty.
                Assert.Equal(1, h.PutDateTimeArchivedValues(new List<DateTimeData> { new DateTimeData { Id = d, Time = T0.AddSeconds(2), Value = v.AddDays(2), Qualitie = Quality.USER } }, out var errors));
                Assert.Empty(errors);
                var dts = h.GetArchivedDateTimeValues(d, 5, T0, T0.AddSeconds(2));
                Assert.Equal(new[] { v, v.AddDays(1), v.AddDays(2) }, dts.Data.Select(x => x.Value));
                // Each record keeps its own quality: GOOD when none was given, otherwise the BAD
                // and USER that were written.
                Assert.Equal(new[] { Quality.GOOD, Quality.BAD, Quality.USER }, dts.Data.Select(x => x.Qualitie));
                Assert.Equal(T0.AddSeconds(1), dts.Data[1].Time);
            }
        }

        [Fact]
        public void NamedTypeHistory()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                var h = new HistorianImpl(conn);
                // Takes the id of the first point that StandIn.NamedTypePoints creates; the field
                // names "a" and "b" used below match that point's type.
                int id = StandIn.NamedTypePoints(b, 1)[0];
                // Builds the field-by-field form of one value: field "a" gets an int, and field
                // "b" gets a double.
                Func<int, double, List<NamedTypeFieldValue>> fields = (a, x) => new List<NamedTypeFieldValue> {
                    new NamedTypeFieldValue { FieldName = "a", Value = a }, new NamedTypeFieldValue { FieldName = "b", Value = x } };
                // Builds the raw form of the same value: the 4 bytes of the int followed by the 8
                // bytes of the double, in BitConverter's machine byte order.
                Func<int, double, byte[]> raw = (a, x) => BitConverter.GetBytes(a).Concat(BitConverter.GetBytes(x)).ToArray();

                Assert.True(h.PutSingleNamedTypeValue(new NamedTypeDataModel { Id = id, Time = T0, Value = fields(1, 1.5) }));
                Assert.True(h.PutSingleNamedTypeByteValue(new NamedTypeDataByte { Id = id, Time = T0.AddSeconds(1), Value = raw(2, 2.5) }));
                // The second record reuses T0, which already holds the value written above, so
                // only one of the two is stored.
                Assert.Equal(1, h.PutArchivedNamedTypeValue(new List<NamedTypeDataModel> {
                    new NamedTypeDataModel { Id = id, Time = T0.AddSeconds(2), Value = fields(3, 3.5) },
                    new NamedTypeDataModel { Id = id, Time = T0, Value = fields(9, 9) } }, out var errors));
                Assert.Equal(0xFFFF2004u, errors.Single().Error);
                Assert.Equal(1, h.PutArchivedNamedTypeValueByte(new List<NamedTypeDataByte> {
                    new NamedTypeDataByte { Id = id, Time = T0.AddSeconds(3), Value = raw(4, 4.5), Qualitie = Quality.BAD } }, out var byteErrors));
                Assert.Empty(byteErrors);

                // Both the field and byte writes count: T0, 1s, 2s and 3s give four records.
                Assert.Equal(4, h.GetArchivedNamedTypeValue(id, T0, T0.AddSeconds(3), 10).Count);
                // The helpers follow SetConnection: the first connection may close.
                var other = StandIn.Open();
                h.SetConnection(other);
                conn.Close();
                // This read runs on the second connection, after the first has been closed.
                var got = h.GetArchivedNamedTypeValue(id, T0, T0.AddSeconds(3), 10).Data;
                // Records written as raw bytes come back split into fields just like the others,
                // so 2 and 4 appear as boxed ints and 2.5 and 4.5 as doubles.
                Assert.Equal(new object[] { 1, 2, 3, 4 }, got.Select(m => m.Value[0].Value));
                Assert.Equal(new object[] { 1.5, 2.5, 3.5, 4.5 }, got.Select(m => m.Value[1].Value));
                Assert.Equal(Quality.BAD, got[3].Qualitie);
                // For a range with no records, this call returns null instead of an empty result.
                Assert.Null(h.GetArchivedNamedTypeValue(id, T0.AddHours(1), T0.AddHours(2), 10));
                other.Close();
            }
        }

        [Fact]
        public void Corrections()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int i = NewPoint(conn, DataType.INT16), f = NewPoint(conn, DataType.REAL32), c = NewPoint(conn, DataType.COOR);
                // Writes 0, 1, 2 and 3 at T0 through T0+3s, which gives the update and removal
                // calls below values to act on.
                for (int k = 0; k < 4; k++)
                {
                    h.PutIntSingleValue(new IntData { Id = i, Time = T0.AddSeconds(k), Value = k });
                }
                h.PutFloatSingleValue(new FloatData { Id = f, Time = T0, Value = 1 });
                h.PutCoorSingleValue(new CoorData { Id = c, Time = T0, X = 1, Y = 1 });
                Assert.True(h.UpdateIntValue(new IntData { Id = i, Time = T0.AddSeconds(1), Value = 100, Qualitie = Quality.USER }));
                // 7.25 is exact in a 32-bit float, so the REAL32 point can return it unchanged for
                // the equality check below.
                Assert.True(h.UpdateFloatValue(new FloatData { Id = f, Time = T0, Value = 7.25 }));
                Assert.True(h.UpdateCoorValue(new CoorData { Id = c, Time = T0, X = 8, Y = 9 }));
                Assert.Equal(7.25, h.GetFloatArchivedValues(f, 1, T0, T0).Data[0].Value);
                Assert.Equal(9, h.GetCoorArchivedValues(c, 1, T0, T0).Data[0].Y);
                // An update only replaces a value that already exists; T0+1h has none, so the call
                // throws.
                Fails((uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND, () => h.UpdateIntValue(new IntData { Id = i, Time = T0.AddHours(1), Value = 1 }));

                // Removes the 0 at T0; RemoveValues then removes the 3 at T0+3s, since its range
                // runs from 3s to 9s.
                Assert.True(h.RemoveValue(i, T0));
                Assert.True(h.RemoveValues(i, T0.AddSeconds(3), T0.AddSeconds(9)));
                var left = h.GetIntArchivedValues(i, 10, T0, T0.AddSeconds(9)).Data;
                // The only values left are the updated 100 at 1s and the 2 at 2s.
                Assert.Equal(new long[] { 100, 2 }, left.Select(d => d.Value));
                Assert.Equal(Quality.USER, left[0].Qualitie);
                // The test expects 4 from the first flush and 0 from a second flush straight after
                // it.
                Assert.Equal(4, h.FlushArchivedValues(i));
                Assert.Equal(0, h.FlushArchivedValues(i));
            }
        }

        [Fact]
        public void ReadRules()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int i = NewPoint(conn, DataType.INT64);
                // Five values, 0 to 4, at T0 through T0+4s.
                var data = Enumerable.Range(0, 5).Select(k => new IntData { Id = i, Time = T0.AddSeconds(k), Value = k }).ToList();
                h.PutIntArchivedCollection(data);
                // Backward reads start from the end of the range; the count limits both directions.
                Assert.Equal(new long[] { 0, 1 }, h.GetIntArchivedValues(i, 2, T0, T0.AddSeconds(4)).Data.Select(d => d.Value));
                var back = h.GetIntArchivedValuesBackward(i, 3, T0, T0.AddSeconds(3));
                Assert.Equal(new long[] { 3, 2, 1 }, back.Data.Select(d => d.Value));
                // An empty range gives no values, and the count call reports no data.
                Assert.Empty(h.GetIntArchivedValues(i, 3, T0.AddHours(1), T0.AddHours(2)).Data);
                Fails((uint)HistorianError.HISTORIAN_C_RESULT_NO_DATA_FOUND, () => h.GetNumberArchivedValuesCount(i, T0.AddHours(1), T0.AddHours(2)));
                // A point that does not exist.
                Fails((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND, () => h.GetIntArchivedValues(i + 100000, 3, T0, T0.AddSeconds(4)));
                // Writes to an unknown point fail the same way reads do.
                Fails((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND, () => h.PutIntSingleValue(new IntData { Id = i + 100000, Time = T0 }));
            }
        }
    }
}
