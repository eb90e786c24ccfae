/*
 * Exercises the archive calls of ArchiveImpl over a connection from StandIn.Open: creating,
 * appending, listing, activating, updating, removing and running jobs on archive files, plus
 * history recomputation through ComputerImpl. Each test opens its own connection in a using block
 * and makes its files under Dir, so the tests share only the server's archive list. Find walks
 * that list with GetFirstArchive and GetNextArchive. RunJob checks the job that QueryBigJob
 * reports and the time written into the header that GetArchiveInfo returns. AddPoint sets up
 * points through BaseImpl, and values are written through HistorianImpl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model.Archive;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Computer;
using Sellelio.DotNetSDK.Model.Data;
using Xunit;

namespace Backend.Tests
{
    public class ArchiveTests
    {
        // Paths and (from Create) file names longer than 16 characters, which come back whole.
        private const string Dir = "/var/lib/rtdb/archives";

        /// <summary>
        /// The third argument to CreateArchive is the size that GetArchiveInfo later reports as
        /// Size for the file.
        /// </summary>
        private static string Create(ArchiveImpl a)
        {
            string file = StandIn.Name("history_archive_");
            a.CreateArchive(Dir, file, 8);
            return file;
        }

        // Walks the list as a caller would: the first file, then the next one up to the count.
        private static ArchiveEntity Find(ArchiveImpl a, string path, string file)
        {
            // The loop stops once the list is as long as the count, so it never asks
            // GetNextArchive for a file after the last one, which throws (see
            // GetNextArchiveFollowsTheListToItsEnd).
            var list = new List<ArchiveEntity> { a.GetFirstArchive() };
            for (int n = a.GetArchivesCount(); list.Count < n;)
            {
                list.Add(a.GetNextArchive(list[list.Count - 1].Path, list[list.Count - 1].File));
            }
            // Returns null when no listed entry matches, which the removal test relies on to show
            // a file is gone.
            return list.Find(e => e.Path == path && e.File == file);
        }

        private static void Recent(DateTime time)
        {
            // Server times are checked against the local clock inside a two-minute window, so the
            // test and server clocks must agree to within a minute.
            Assert.InRange(time, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        // Runs a job on a new file; checks that QueryBigJob names it and that the header holds
        // its time, and returns the header.
        private static HeaderPage RunJob(ArchiveImpl a, Func<string, string, bool> job, BigJobName name, Func<HeaderPage, DateTime> time)
        {
            string f = Create(a);
            // The job's bool result is not checked; success is judged by QueryBigJob and by the
            // time written into the header.
            job(Dir, f);
            Assert.Equal(name, a.QueryBigJob(ProcessName.HISTORIAN).Job);
            HeaderPage info = a.GetArchiveInfo(Dir, f, 0);
            Recent(time(info));
            return info;
        }

        private static int AddPoint(RTDBConnection conn, string equation, int period, string tag = null)
        {
            var b = new BaseImpl(conn);
            var p = new FullPoint();
            // A new tag is made when none is given, and every point gets its own new table, so
            // tags cannot clash between calls.
            p.BasePoint.Tag = tag ?? StandIn.Name("p");
            p.BasePoint.TableId = b.AppendTable(StandIn.Name("t"), "");
            p.BasePoint.DataType = DataType.REAL32;
            // An empty equation with period 0 gives a plain point; ComputeHistoryGivesAnErrorPerId
            // shows that such a point draws a per-id error from ComputeHistory.
            p.ClacPoint.Equation = equation;
            p.ClacPoint.Period = period;
            return b.InsertPoint(p);
        }

        [Fact]
        public void CreateArchiveListsTheFileOnce()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f = Create(a);
                Assert.NotNull(Find(a, Dir, f));
                // Creating the same path and file a second time throws, so the file can be listed
                // only once.
                Assert.Throws<RTDBException>(() => a.CreateArchive(Dir, f, 8));
            }
        }

        [Fact]
        public void CreateRangedArchiveKeepsItsRange()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f = StandIn.Name("f");
                DateTime begin = new DateTime(1987, 3, 1), end = new DateTime(1987, 3, 2);
                a.CreateRangedArchive(begin, end, Dir, f, 4);
                HeaderPage info = a.GetArchiveInfo(Dir, f, 0);
                Assert.Equal(begin, info.Begin);
                Assert.Equal(end, info.End);
                // Swapping begin and end is refused; the new file name keeps the failure down to
                // the reversed range.
                Assert.Throws<RTDBException>(() => a.CreateRangedArchive(end, begin, Dir, StandIn.Name("f"), 4));
            }
        }

        [Fact]
        public void AppendArchiveAddsTheFileInItsState()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f = StandIn.Name("f");
                a.AppendArchive(Dir, f, ArchiveState.READONLY);
                Assert.Equal(ArchiveState.READONLY, Find(a, Dir, f).State);
                // INVALID is not accepted as the state of an appended file.
                Assert.Throws<RTDBException>(() => a.AppendArchive(Dir, StandIn.Name("f"), ArchiveState.INVALID));
            }
        }

        [Fact]
        public void GetArchivesCountCountsEveryFile()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                int before = a.GetArchivesCount();
                Create(a);
                Create(a);
                Assert.Equal(before + 2, a.GetArchivesCount());
            }
        }

        [Fact]
        public void GetFirstArchiveNamesAListedFile()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                Create(a);
                ArchiveEntity first = a.GetFirstArchive();
                // The file named by GetFirstArchive must open through GetArchiveInfo, and the
                // header's FileName must match it.
                Assert.Equal(first.File, a.GetArchiveInfo(first.Path, first.File, 0).FileName);
                Assert.NotEqual(ArchiveState.INVALID, first.State);
            }
        }

        [Fact]
        public void GetNextArchiveFollowsTheListToItsEnd()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f1 = Create(a), f2 = Create(a);
                // The test expects f2, created right after f1, to follow it in the list, and
                // asking for the file after f2 to throw because f2 is last.
                ArchiveEntity next = a.GetNextArchive(Dir, f1);
                Assert.Equal(Dir, next.Path);
                Assert.Equal(f2, next.File);
                Assert.Throws<RTDBException>(() => a.GetNextArchive(Dir, f2));
            }
        }

        [Fact]
        public void GetArchiveInfoTakesItsTimesFromTheValuesInItsRange()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f = StandIn.Name("f");
                DateTime t = new DateTime(1988, 5, 1);
                // The range spans one hour from t; of the three values written below, only those
                // at 10 and 30 minutes fall inside it.
                a.CreateRangedArchive(t, t.AddHours(1), Dir, f, 8);
                var h = new HistorianImpl(conn);
                int id = AddPoint(conn, "", 0);
                h.PutFloatSingleValue(new FloatData { Id = id, Time = t.AddMinutes(10), Ms = 250, Value = 1 });
                h.PutFloatSingleValue(new FloatData { Id = id, Time = t.AddMinutes(30), Value = 2 });
                // Two hours past t lies outside the range, so this value must not move End.
                h.PutFloatSingleValue(new FloatData { Id = id, Time = t.AddHours(2), Value = 3 });
                HeaderPage info = a.GetArchiveInfo(Dir, f, 0);
                // Begin and End follow the first and last stored values (t+10 min with 250 ms, and
                // t+30 min), not the range given at creation.
                Assert.Equal(t.AddMinutes(10), info.Begin);
                Assert.Equal(250, info.BeginMs);
                Assert.Equal(t.AddMinutes(30), info.End);
                Assert.Equal(1, info.IdOrCount);
                Assert.Equal(8, info.Size);
                Assert.Equal(f, info.FileName);
                Recent(info.CreateTime);
            }
        }

        [Fact]
        public void ShiftActivedActivatesTheNextFile()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f1 = Create(a), f2 = Create(a);
                // Making f1 active first gives ShiftActived a known starting file; the shift hands
                // ACTIVED to the next file, f2, and leaves f1 NORMAL.
                a.ReactiveArchive(Dir, f1);
                a.ShiftActived();
                Assert.Equal(ArchiveState.NORMAL, Find(a, Dir, f1).State);
                Assert.Equal(ArchiveState.ACTIVED, Find(a, Dir, f2).State);
            }
        }

        [Fact]
        public void ReactiveArchiveMovesTheActiveFile()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f1 = Create(a), f2 = Create(a);
                // Activating f2 and then f1 shows that only one file is ACTIVED at a time, because
                // the earlier file drops back to NORMAL. The reactivation is then reported as the
                // HISTORIAN job.
                a.ReactiveArchive(Dir, f2);
                a.ReactiveArchive(Dir, f1);
                Assert.Equal(ArchiveState.ACTIVED, Find(a, Dir, f1).State);
                Assert.Equal(ArchiveState.NORMAL, Find(a, Dir, f2).State);
                Assert.Equal(BigJobName.REACTIVE, a.QueryBigJob(ProcessName.HISTORIAN).Job);
            }
        }

        [Fact]
        public void UpdateArchiveChangesCapacitiesAndFlags()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f = Create(a);
                a.UpdateArchive(Dir, f, 10, 20, true, false);
                // Passing -1 for either capacity keeps the earlier value, so 10 and 20 remain
                // while the two flags switch to merge off and arrange on.
                a.UpdateArchive(Dir, f, -1, -1, false, true);
                HeaderPage info = a.GetArchiveInfo(Dir, f, 0);
                Assert.Equal(new long[] { 10, 20, 0, 1 }, new long[] { info.RatedCapacity, info.ExCapacity, info.AutoMerge, info.AutoArrange });
                Assert.Throws<RTDBException>(() => a.UpdateArchive(Dir, f, 193, 0, false, false));
            }
        }

        [Fact]
        public void RemoveArchiveDropsAFileButNotTheActiveOne()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f1 = Create(a), f2 = Create(a);
                // f2 is made active so that the last assertion can show the active file cannot be
                // removed.
                a.ReactiveArchive(Dir, f2);
                int before = a.GetArchivesCount();
                a.RemoveArchive(Dir, f1);
                Assert.Equal(before - 1, a.GetArchivesCount());
                Assert.Null(Find(a, Dir, f1));
                // A second removal of f1 throws because the file is no longer listed.
                Assert.Throws<RTDBException>(() => a.RemoveArchive(Dir, f1));
                Assert.Throws<RTDBException>(() => a.RemoveArchive(Dir, f2));
            }
        }

        [Fact]
        public void MergeArchiveMarksTheFileMerged()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                // RunJob creates a new file, merges it and returns its header, whose Merged flag
                // must then be 1.
                Assert.Equal(1, RunJob(a, a.MergeArchive, BigJobName.MERGE, i => i.MergeTime).Merged);
            }
        }

        [Fact]
        public void ArrangeArchiveMarksTheFileArranged()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                Assert.Equal(1, RunJob(a, a.ArrangeArchive, BigJobName.ARRANGE, i => i.ArrangeTime).Arranged);
            }
        }

        [Fact]
        public void ReindexArchiveRecordsItsTime()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                RunJob(a, a.ReindexArchive, BigJobName.REINDEX, i => i.ReindexTime);
            }
        }

        [Fact]
        public void BackupArchiveAddsAReadOnlyCopyUnderDest()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                // The lambda fixes the destination /b so that BackupArchive fits RunJob's
                // two-argument job; the copy keeps the source file name and is listed under /b as
                // READONLY.
                string f = RunJob(a, (p, n) => a.BackupArchive(p, n, "/b"), BigJobName.BACKUP, i => i.BackupTime).FileName;
                Assert.Equal(ArchiveState.READONLY, Find(a, "/b", f).State);
                // A second backup of the same file to /b throws.
                Assert.Throws<RTDBException>(() => a.BackupArchive(Dir, f, "/b"));
            }
        }

        [Fact]
        public void QueryBigJobReportsTheLastJobOfEachProcess()
        {
            using (var conn = StandIn.Open())
            {
                var a = new ArchiveImpl(conn);
                string f = Create(a);
                a.MergeArchive(Dir, f);
                BigJob job = a.QueryBigJob(ProcessName.HISTORIAN);
                // QueryBigJob reports the path and file of the merge just run, with the state
                // done, progress 100 and an end time close to now.
                Assert.Equal(new[] { Dir, f }, new[] { job.Path, job.File });
                Assert.Equal(BigJobState.BIGJOBDONE, job.State);
                Assert.Equal(100f, job.Progress);
                Recent(job.End_time);
                // Even an empty id list over an empty time range records a COMPUTE job, and it is
                // reported under the EQUATION process, not HISTORIAN.
                new ComputerImpl(conn).ComputeHistory(new int[0], ComputerFlag.Recalculation, DateTime.Now, DateTime.Now);
                Assert.Equal(BigJobName.COMPUTE, a.QueryBigJob(ProcessName.EQUATION).Job);
                // ProcessName.LAST is refused as a process to query.
                Assert.Throws<RTDBException>(() => a.QueryBigJob(ProcessName.LAST));
            }
        }

        [Fact]
        public void ComputeHistoryRewritesTheRangeFromTheEquation()
        {
            using (var conn = StandIn.Open())
            {
                var h = new HistorianImpl(conn);
                DateTime t = new DateTime(1990, 6, 1);
                string tag = StandIn.Name("s");
                // src is a plain point, copy's equation is src's tag in quotes, and num's equation
                // is the constant 2.5 with a period of 60.
                int src = AddPoint(conn, "", 0, tag), copy = AddPoint(conn, "'" + tag + "'", 0), num = AddPoint(conn, "2.5", 60);
                // Each tuple is id, seconds after t, value: src gets values at t, t+10 s and t+2
                // h, copy gets a stray 99.0 at t+5 s, and num gets 7.0 at t+60 s.
                foreach (var v in new[] { (src, 0, 1.5), (src, 10, 3.5), (src, 7200, 9.0), (copy, 5, 99.0), (num, 60, 7.0) })
                {
                    h.PutFloatSingleValue(new FloatData { Id = v.Item1, Time = t.AddSeconds(v.Item2), Value = v.Item3 });
                }
                var c = new ComputerImpl(conn);
                // Supplement over t to t+2 min with period 60 adds 2.5 at t and at t+120 s but
                // keeps the 7.0 already stored at t+60 s, so the series reads 2.5, 7.0, 2.5.
                c.ComputeHistory(new[] { num }, ComputerFlag.Supplement, t, t.AddMinutes(2));
                Assert.Equal(new[] { 2.5, 7.0, 2.5 }, h.GetFloatArchivedValues(num, 10, t, t.AddHours(3)).Data.Select(d => d.Value));
                // Recalculation replaces what is in the range. copy loses its 99.0 and takes src's
                // 1.5 at t and 3.5 at t+10 s, while src's value at t+2 h is outside the range and
                // is not copied. num's 7.0 becomes 2.5.
                var result = c.ComputeHistory(new[] { copy, num }, ComputerFlag.Recalculation, t, t.AddMinutes(2));
                // The result holds one entry for each of the two requested ids.
                Assert.Equal(2, result.Count);
                var copied = h.GetFloatArchivedValues(copy, 10, t, t.AddHours(3)).Data;
                Assert.Equal(new[] { 1.5, 3.5 }, copied.Select(d => d.Value));
                Assert.Equal(t.AddSeconds(10), copied[1].Time);
                Assert.Equal(new[] { 2.5, 2.5, 2.5 }, h.GetFloatArchivedValues(num, 10, t, t.AddHours(3)).Data.Select(d => d.Value));
            }
        }

        [Fact]
        public void ComputeHistoryGivesAnErrorPerId()
        {
            using (var conn = StandIn.Open())
            {
                int calc = AddPoint(conn, "1.5", 0), plain = AddPoint(conn, "", 0), odd = AddPoint(conn, "a+b", 0);
                DateTime t = new DateTime(1989, 1, 1);
                // Of calc, plain, the unknown id -1 and odd, only calc is computed, so Count is 1.
                // Data still holds one error code per id in request order, with 0 for calc.
                var result = new ComputerImpl(conn).ComputeHistory(new[] { calc, plain, -1, odd }, ComputerFlag.Supplement, t, t.AddHours(1));
                Assert.Equal(1, result.Count);
                Assert.Equal(new uint[] { 0, 0xFFFF100A, 0xFFFF1003, 0xFFFF3102 }, result.Data.ConvertAll(e => e.Error));
            }
        }
    }
}
