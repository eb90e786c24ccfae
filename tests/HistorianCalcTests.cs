/*
 * Tests the values that HistorianImpl computes from archived data over an RTDB connection:
 * interpolation at given times, evenly spaced and interval samples, single values by mode, plot
 * reduction, cross sections, summaries, filter expressions and playback. Each test opens a
 * connection with StandIn.Open, makes new points through BaseImpl and writes archive values with
 * the Put calls before reading them through the Get calls. Expected numbers are worked out from
 * the written series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using RTDB.Data.Client;
using RTDB.Data.Client.Delegate;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Data;
using Sellelio.DotNetSDK.Model.Historian;
using Sellelio.DotNetSDK.Util;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Values computed from the archive. Most points hold 10, 20, 40, 10 at seconds 0, 10, 20, 30
    /// after T0, so that between stored times the answer is a straight line between neighbours.
    /// </summary>
    public class HistorianCalcTests
    {
        /// <summary>
        /// Every write and read is relative to this instant, so expected times and the playback
        /// seconds can be built from the same base.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 1, 1, 8, 0, 0);

        /// <summary>
        /// Takes fractional seconds, so T(2.5) is 2.5 seconds after T0.
        /// </summary>
        private static DateTime T(double seconds) => T0.AddSeconds(seconds);

        /// <summary>
        /// Each call appends a new table under a name from StandIn.Name, inserts one point of the
        /// given type and tag into it, and returns the id that InsertPoint gives.
        /// </summary>
        private static int NewPoint(RTDBConnection conn, DataType type, string tag)
        {
            var b = new BaseImpl(conn);
            var p = new FullPoint();
            p.BasePoint.Tag = tag;
            p.BasePoint.TableId = b.AppendTable(StandIn.Name("hc"), "");
            p.BasePoint.DataType = type;
            return b.InsertPoint(p);
        }

        /// <summary>A new INT32 (or REAL64) point holding values[i] at second 10*i.</summary>
        private static int Point(RTDBConnection conn, bool real, params long[] values)
        {
            int id = NewPoint(conn, real ? DataType.REAL64 : DataType.INT32, StandIn.Name("n"));
            var h = new HistorianImpl(conn);
            // Index i is written at 10*i seconds, so Point(conn, false, 0, 2) holds 0 at second 0
            // and 2 at second 10.
            if (real) h.PutFloatArchivedCollection(values.Select((v, i) => new FloatData { Id = id, Time = T(10 * i), Value = v }).ToList());
            else h.PutIntArchivedCollection(values.Select((v, i) => new IntData { Id = id, Time = T(10 * i), Value = v }).ToList());
            return id;
        }

        private static int Point(RTDBConnection conn, bool real = false) => Point(conn, real, 10, 20, 40, 10);

        [Fact]
        public void TimedValuesInterpolateBetweenNeighbours()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                // At second 5, between 10 and 20, the value is 15. At 10 the stored 20 comes back.
                // At 25, between 40 and 10, the value is 25. At 40, past the last stored time, the
                // value is 0 with NODATA quality.
                var ints = h.GetIntTimedValues(Point(conn), new[] { T(5), T(10), T(25), T(40) }).Data;
                Assert.Equal(new long[] { 15, 20, 25, 0 }, ints.Select(d => d.Value));
                Assert.Equal(new[] { Quality.GOOD, Quality.GOOD, Quality.GOOD, Quality.NODATA }, ints.Select(d => d.Qualitie));
                // 2.5 s gives 10 + 10*0.25 = 12.5, and 22.5 s gives 40 - 30*0.25 = 32.5.
                Assert.Equal(new[] { 12.5, 32.5 }, h.GetFloatTimedValues(Point(conn, true), new[] { T(2.5), T(22.5) }).Data.Select(d => d.Value));
                int coor = NewPoint(conn, DataType.COOR, StandIn.Name("c"));
                h.PutCoorArchivedCollection(new List<CoorData> { new CoorData { Id = coor, Time = T(0), X = 1, Y = 2 }, new CoorData { Id = coor, Time = T(10), X = 3, Y = 6 } });
                var c = h.GetCoorTimedValues(coor, new[] { T(5) }).Data[0];
                // Each axis is interpolated on its own: X goes from 1 to 3, giving 2, and Y from 2
                // to 6, giving 4.
                Assert.Equal((2f, 4f), (c.X, c.Y));
            }
        }

        [Fact]
        public void InterpolatedAndIntervalValues()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int i = Point(conn), f = Point(conn, true);
                var five = new double[] { 10, 15, 20, 30, 40 };
                // Five values from second 0 to second 20 are spaced 5 s apart: 0, 5, 10, 15 and 20
                // seconds give 10, 15, 20, 30 and 40.
                Assert.Equal(five, h.GetIntInterpoValues(i, 5, T(0), T(20)).Data.Select(d => (double)d.Value));
                Assert.Equal(five, h.GetFloatInterpoValues(f, 5, T(0), T(20)).Data.Select(d => d.Value));
                // Over the INT32 point this returns a plain sequence of doubles rather than a
                // result with Data.
                Assert.Equal(five, h.GetFloatInterpoValuesDouble(i, 5, T(0), T(20)));
                // Three values 5000 ms apart from second 20 fall at 20, 25 and 30: 40, then
                // halfway from 40 to 10 is 25, then 10.
                Assert.Equal(new long[] { 40, 25, 10 }, h.GetIntIntervalValues(i, 3, 5000, T(20), T(30)).Data.Select(d => d.Value));
                // Steps of 7.5 s from 0 fall at 0, 7.5, 15 and 22.5: 10, 10 + 10*0.75 = 17.5, 30,
                // and 40 - 30*0.25 = 32.5.
                Assert.Equal(new[] { 10, 17.5, 30, 32.5 }, h.GetFloatIntervalValues(f, 4, 7500, T(0), T(30)).Data.Select(d => d.Value));
            }
        }

        [Fact]
        public void NumberSingleValueByModeAtAndBetweenStoredTimes()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int i = Point(conn), f = Point(conn, true);
                // Returns (Time, Value), or null when the call gives no IntData.
                Func<HistorianMode, double, object> at = (m, s) => h.GetIntSingleValue(i, T(s), m) is IntData d ? (d.Time, d.Value) : null;
                // At a stored time, NEXT and PREVIOUS skip that time and take the neighbours at 20
                // and 0, while EXACT and INTER return the stored 20.
                Assert.Equal((T(20), 40L), at(HistorianMode.NEXT, 10));
                Assert.Equal((T(0), 10L), at(HistorianMode.PREVIOUS, 10));
                Assert.Equal((T(10), 20L), at(HistorianMode.EXACT, 10));
                Assert.Equal((T(10), 20L), at(HistorianMode.INTER, 10));
                Assert.Equal((T(20), 40L), at(HistorianMode.NEXT, 15));
                Assert.Equal((T(10), 20L), at(HistorianMode.PREVIOUS, 15));
                // No value is stored at 15, so EXACT gives nothing, while INTER gives 30 stamped
                // at 15 itself.
                Assert.Null(at(HistorianMode.EXACT, 15));
                Assert.Equal((T(15), 30L), at(HistorianMode.INTER, 15));
                // Nothing follows the last stored time at 30, and INTER past it gives nothing
                // either.
                Assert.Null(at(HistorianMode.NEXT, 30));
                Assert.Null(at(HistorianMode.INTER, 31));
                Assert.Equal(30, h.GetFloatSingleValue(f, T(15), HistorianMode.INTER).Value);
                Assert.Equal(10, h.GetFloatSingleValue(f, T(30), HistorianMode.EXACT).Value);
            }
        }

        [Fact]
        public void CoorStringBlobAndDateTimeSingleValues()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int coor = NewPoint(conn, DataType.COOR, StandIn.Name("c"));
                h.PutCoorArchivedCollection(new List<CoorData> { new CoorData { Id = coor, Time = T(0), X = 1, Y = 2 }, new CoorData { Id = coor, Time = T(10), X = 3, Y = 6 } });
                Assert.Equal((3f, 6f), h.GetCoorSingleValue(coor, T(5), HistorianMode.NEXT) is CoorData c ? (c.X, c.Y) : default);
                Assert.Equal((2f, 4f), h.GetCoorSingleValue(coor, T(5), HistorianMode.INTER) is CoorData d ? (d.X, d.Y) : default);
                // Ms is the millisecond part of the time. NEXT from 20 finds this value at 30 and
                // keeps Ms 500.
                h.PutCoorSingleValue(new CoorData { Id = coor, Time = T(30), Ms = 500, X = 5, Y = 5 });
                Assert.Equal(500, h.GetCoorSingleValue(coor, T(20), HistorianMode.NEXT).Ms);

                int s = NewPoint(conn, DataType.STRING, StandIn.Name("s"));
                h.PutStringArchivedCollection(new List<StringData> { new StringData { Id = s, Time = T(0), Value = "ab" }, new StringData { Id = s, Time = T(10), Value = "cd" } });
                Assert.Equal("cd", h.GetStringSingleValue(s, T(5), HistorianMode.NEXT).Value);
                Assert.Equal("ab", h.GetStringSingleValue(s, T(5), HistorianMode.PREVIOUS).Value);
                // Strings are not interpolated: INTER between two stored strings returns the
                // earlier one.
                Assert.Equal("ab", h.GetStringSingleValue(s, T(5), HistorianMode.INTER).Value);
                Assert.Null(h.GetStringSingleValue(s, T(5), HistorianMode.EXACT));
                Assert.Equal("cd", h.GetStringSingleValue(s, T(10), HistorianMode.EXACT).Value);

                int b = NewPoint(conn, DataType.BLOB, StandIn.Name("b"));
                h.PutBlobSingleValue(new BlobData { Id = b, Time = T(10), Value = new byte[] { 7, 8 } });
                Assert.Equal(new byte[] { 7, 8 }, h.GetBlobSingleValue(b, T(0), HistorianMode.NEXT).Value);

                int t = NewPoint(conn, DataType.DateTime, StandIn.Name("t"));
                var when = new DateTime(2023, 5, 6, 7, 8, 9);
                h.PutDatetimeSingleValues(new DateTimeData { Id = t, Time = T(10), Value = when });
                // The stored DateTime value is separate from the timestamp at 10 s, and PREVIOUS
                // from 20 returns that value unchanged.
                Assert.Equal(when, h.GetDateTimeSingleValue(t, T(20), HistorianMode.PREVIOUS).Value);
            }
        }

        [Fact]
        public void NamedTypeSingleValue()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                string type = StandIn.Name("nt");
                // One INT32 field of length 4 matches the 4 bytes that BitConverter.GetBytes(42)
                // writes below.
                b.CreateNamedType(type, new[] { new NameDataTypeField { FieldName = "a", Type = DataType.INT32, Length = 4 } }, "");
                var p = new NamedTypePoint { NamedTypeName = type };
                p.BasePoint.Tag = StandIn.Name("np");
                p.BasePoint.TableId = b.AppendTable(StandIn.Name("hc"), "");
                p.BasePoint.DataType = DataType.NamedTypeT;
                int id = b.InsertNamedTypePoint(p);
                var h = new HistorianImpl(conn);
                h.PutSingleNamedTypeByteValue(new NamedTypeDataByte { Id = id, Time = T(10), Value = BitConverter.GetBytes(42) });
                var v = h.GetSingleNamedTypeValue(id, HistorianMode.NEXT, T(5));
                // The value comes back as a list of fields, and the one field "a" reads 42.
                Assert.Equal((T(10), 42), (v.Time, v.Value[0].Value));
                Assert.Null(h.GetSingleNamedTypeValue(id, HistorianMode.PREVIOUS, T(5)));
            }
        }

        [Fact]
        public void PlotValuesKeepFirstMinMaxLastPerInterval()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                // [0, 50 s): 5 1 9 3 2 drops 3; [50, 60]: 8 4.
                var plot = new long[] { 5, 1, 9, 2, 8, 4 };
                // Values 5, 1, 9, 3, 2, 8, 4 lie at seconds 0 to 60. In the first interval 5 is
                // first, 1 the minimum, 9 the maximum and 2 the last, so 3 is none of these. In
                // the second interval 8 and 4 are kept. All are kept in time order.
                Assert.Equal(plot, h.GetIntPlotValues(Point(conn, false, 5, 1, 9, 3, 2, 8, 4), 50, 10, T(0), T(60)).Data.Select(d => d.Value));
                Assert.Equal(plot.Select(x => (double)x), h.GetFloatPlotValues(Point(conn, true, 5, 1, 9, 3, 2, 8, 4), 50, 10, T(0), T(60)).Data.Select(d => d.Value));
            }
        }

        [Fact]
        public void CrossSectionValuesSkipPointsWithoutValue()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int a = Point(conn), b = Point(conn, false, 0, 2);
                // -1 names no point, and b's last stored time is 10, so INTER at 15 yields only a,
                // at 30.
                var ints = h.GetIntCrossSectionValues(new[] { a, -1, b }, HistorianMode.INTER, T(15)).Data;
                Assert.Equal(new[] { (a, 30L) }, ints.Select(d => (d.Id, d.Value)));
                // PREVIOUS at 15 takes each point's value stored at 10: 20 for a and 2 for b.
                var floats = h.GetFloatCrossSectionValues(new[] { a, b }, HistorianMode.PREVIOUS, T(15)).Data;
                Assert.Equal(new[] { (a, 20.0), (b, 2.0) }, floats.Select(d => (d.Id, d.Value)));
            }
        }

        [Fact]
        public void Summaries()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int id = Point(conn);
                // Time-weighted: (15*10 + 30*10 + 25*10) / 30.
                var s = h.GetNumberSummary(id, T(0), T(30));
                // Max and Min are 40 and 10, Total 10+20+40+10 = 80, and CalcAvg 80/4 = 20.
                Assert.Equal((40.0, 10.0, 80.0, 20.0, T(0), T(30)), (s.Max, s.Min, s.Total, s.CalcAvg, s.StartTime, s.EndTime));
                Assert.Equal(700.0 / 30, s.PowerAvg, 9);
                var ex = h.GetNumberSummaryEx(id, T(5), T(25));
                // Only the values at 10 and 20 lie inside 5 to 25, so Count is 2. StartTime and
                // EndTime are their times, and the time-weighted average over 10 to 20 is
                // (20+40)/2 = 30.
                Assert.Equal((40.0, 20.0, 60.0, 30.0, 30.0, 2, T(10), T(20)), (ex.Max, ex.Min, ex.Total, ex.CalcAvg, ex.PowerAvg, ex.Count, ex.StartTime, ex.EndTime));
                var batches = h.GetNumberSummaryInBatches(id, 5, 20000, T(0), T(30));
                // Batches of 20000 ms over 30 s give two, although 5 was passed. The first batch
                // holds 10 and 20, with average 15. The second holds 40 and 10, with average 25.
                Assert.Equal(2, batches.Count);
                Assert.Equal(new[] { (20.0, 15.0, T(0)), (40.0, 25.0, T(20)) }, batches.Data.Select(x => (x.Max, x.PowerAvg, x.StartTime)));
                var none = h.GetNumberSummary(id, T(100), T(200));
                // With no stored value in the range, the summary comes back with StartTime at
                // DateTime.MinValue and Max at 0.
                Assert.Equal((DateTime.MinValue, 0.0), (none.StartTime, none.Max));
            }
        }

        [Fact]
        public void FilteredQueriesKeepTimesWhereTheFilterHolds()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                string tag = StandIn.Name("flt");
                int a = Point(conn), f = NewPoint(conn, DataType.REAL64, tag);
                h.PutFloatArchivedCollection(new[] { 0, 1, 1, 0 }.Select((v, i) => new FloatData { Id = f, Time = T(10 * i), Value = v }).ToList());
                // 'tag' is 0, .5, 1, 1, 1, .5, 0 at seconds 0, 5, ... 30.
                string filter = "'" + tag + "' > 0.5";
                // Double quotes, >=, AND and OR with constant clauses select the same times as the
                // filter below: the stored values at 10 and 20, that is 20 and 40.
                Assert.Equal(new long[] { 20, 40 }, h.GetIntArchivedValuesFilt(a, "(\"" + tag + "\" >= 1 AND 0 < 1) or 1 = 2", 10, T(0), T(30)).Data.Select(d => d.Value));
                Assert.Equal(new[] { 20.0, 40.0 }, h.GetFloatArchivedValuesFilt(a, filter, 10, T(0), T(30)).Data.Select(d => d.Value));
                // Seven values 5 s apart over 0 to 30 are tested, and the filter holds only at 10,
                // 15 and 20, giving 20, 30 and 40.
                Assert.Equal(new long[] { 20, 30, 40 }, h.GetIntInterpoValuesFilt(a, filter, 7, T(0), T(30)).Data.Select(d => d.Value));
                // Only the first four entries are checked. The fourth reads 0.
                Assert.Equal(new long[] { 20, 30, 40, 0 }, h.GetIntIntervalValuesFilt(a, filter, 5000, 7, T(0), T(30)).Data.Take(4).Select(d => d.Value));
                Assert.Equal(new[] { 20.0, 30.0, 40.0 }, h.GetFloatInterpoValuesFilt(a, filter, 7, T(0), T(30)).Data.Select(d => d.Value));
                Assert.Equal(new[] { 20.0, 30.0, 40.0, 0 }, h.GetFloatIntervalValuesFilt(a, filter, 5000, 7, T(0), T(30)).Data.Take(4).Select(d => d.Value));
                var s = h.GetNumberSummaryFilt(a, filter, T(0), T(30));
                // Statistics cover only the filtered stored times at 10 and 20, which matches the
                // unfiltered summary over 5 to 25.
                Assert.Equal((40.0, 20.0, 60.0, 30.0, T(10), T(20)), (s.Max, s.Min, s.Total, s.CalcAvg, s.StartTime, s.EndTime));
                Assert.Equal(2, h.GetNumberSummaryFiltEx(a, filter, T(0), T(30)).Count);
                var batches = h.GetNumberSummaryFiltInBatches(a, filter, 5, 20000, T(0), T(30));
                // Only the first batches.Count entries are read. The first batch holds only 20, at
                // 10 s, and the second only 40, at 20 s.
                Assert.Equal(new[] { 20.0, 40.0 }, batches.Data.Take(batches.Count).Select(x => x.Total));
            }
        }

        [Fact]
        public void FilterThatDoesNotParseOrNamesNoPointIsRefused()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int a = Point(conn);
                // A dangling operator, an unclosed parenthesis, an unknown word and an unclosed
                // quote each give the message for the same error code.
                foreach (string bad in new[] { "'x' >", "('x' > 1", "1 > 0 xor 1", "'x" })
                {
                    var e = Assert.Throws<RTDBException>(() => h.GetNumberSummaryFilt(a, bad, T(0), T(30)));
                    Assert.Equal(RTDBError.GetError(0xFFFF2003), e.Message);
                }
                // A filter that parses but names a tag no point has gives the point-not-found
                // message instead.
                var unknown = Assert.Throws<RTDBException>(() => h.GetNumberSummaryFilt(a, "'" + StandIn.Name("none") + "' > 1", T(0), T(30)));
                Assert.Equal(RTDBError.GetError((uint)HistorianError.HISTORIAN_C_RESULT_POINT_NOT_FOUND), unknown.Message);
            }
        }

        [Fact]
        public void PlaybackCallsBackEachStepUntilStopped()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                int a = Point(conn);
                var seen = new List<(int, long)>();
                bool stop = false;
                // The arguments are native pointers. The callback records the first int32 of
                // datetimes with the first of count int64 entries copied from states.
                GohDataPlayback callback = (count, ids, datetimes, ms, values, states, qualities, errors) =>
                {
                    var s = new long[count];
                    Marshal.Copy(states, s, 0, count);
                    seen.Add((Marshal.ReadInt32(datetimes), s[0]));
                    // When stop is set, playback is stopped from inside the first callback.
                    if (stop) h.StopPlayback();
                    return 0;
                };
                h.SubscribePlayback(new[] { a }, T(0), T(30), 15, callback);
                int t0 = RTDBConvert.ConvertToSeconds(T(0));
                // Calls arrive at 0, 10 and 30 seconds after T0 with 10, 20 and 10. The 40 stored
                // at second 20 is not among them.
                Assert.Equal(new[] { (t0, 10L), (t0 + 10, 20L), (t0 + 30, 10L) }, seen);
                seen.Clear();
                stop = true;
                h.SubscribePlayback(new[] { a }, T(0), T(30), 15, callback);
                // Stopping in the first callback leaves exactly one recorded call.
                Assert.Single(seen);
                // Keeps the delegate reachable until both playback calls have returned, so the
                // garbage collector cannot collect it while native code may still call it.
                GC.KeepAlive(callback);
            }
        }
    }
}
