/*
 * Tests the core BaseImpl calls on points and tables: inserting, reading, updating and removing
 * points of normal and maximum size, managing tables, searching and sorting, the recycle bin, and
 * change notifications through SubscribeTags. Each test opens its own connection and makes its own
 * tables with StandIn.Name, so tags only need to be unique inside a table and global counts are
 * checked as changes. Point builds the REAL32 point that most tests insert. Refusals are expected
 * as RTDBException, and some tests compare the end of the server's message.
 */
using System.Collections.Generic;
using System.Linq;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model.Base;
using Xunit;

namespace Backend.Tests
{
    public class BaseTests
    {
        /// <summary>
        /// Unit stays null unless a unit is given, which the search tests use to filter by unit.
        /// </summary>
        private static FullPoint Point(int tableId, string tag, string unit = null)
        {
            var p = new FullPoint();
            p.BasePoint.Tag = tag;
            p.BasePoint.TableId = tableId;
            p.BasePoint.DataType = DataType.REAL32;
            p.BasePoint.Unit = unit;
            return p;
        }

        [Fact]
        public void InsertPointIntoNewTable()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                string table = StandIn.Name("t");
                int tableId = b.AppendTable(table, "desc");
                var p = Point(tableId, "p1");
                p.ClacPoint.Equation = "1+1";
                int id = b.InsertPoint(p);
                // The min point names its table by name instead of id; MILLISESECOND precision
                // reads back as MicroSecond 1, and the creator reads back as admin.
                int min = b.InsertMinPoint(new MinPoint { Tag = "p2", TableName = table, Type = DataType.INT32, TimePoke = PointTimePoke.MILLISESECOND });
                var maxPoint = Point(tableId, "p3");
                // A 3000-character equation, which the test reads back whole through
                // GetMaxPointsProperty.
                maxPoint.ClacPoint.Equation = new string('x', 3000);
                int max = b.InsertMaxPoint(maxPoint);

                // The unknown id 99999 is dropped rather than reported, so two points come back in
                // request order.
                List<FullPoint> read = b.GetPointsProperty(new[] { id, min, 99999 });
                Assert.Equal(new[] { "p1", "p2" }, read.Select(x => x.BasePoint.Tag));
                Assert.Equal(table + ".p1", read[0].BasePoint.TableDotTag);
                Assert.Equal("1+1", read[0].ClacPoint.Equation);
                Assert.Equal(DataType.INT32, read[1].BasePoint.DataType);
                Assert.Equal(1, read[1].BasePoint.MicroSecond);
                Assert.Equal("admin", read[1].BasePoint.Creator);
                Assert.Equal(3000, b.GetMaxPointsProperty(new[] { max })[0].ClacPoint.Equation.Length);

                // Lookup by table.tag ignores case, so P3 finds p3; the missing name is left out
                // of both results.
                string[] names = { table + ".p1", table + ".P3", table + ".none" };
                Assert.Equal(new[] { id, max }, b.FindPoints(names).Select(x => x.PointId));
                var mins = b.GetMinPointProperty(names);
                Assert.Equal(2, mins.Count);
                // Data[1] is the min view of p3, which carries its table's name.
                Assert.Equal(table, mins.Data[1].TableName);
            }
        }

        [Fact]
        public void UpdateAndRemovePoints()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                string table = StandIn.Name("t");
                int tableId = b.AppendTable(table, "");
                int id = b.InsertPoint(Point(tableId, "a"));
                int max = b.InsertMaxPoint(Point(tableId, "m"));

                // The point is read back whole, three fields are changed and it is written back,
                // so the other fields keep their values.
                FullPoint p = b.GetPointsProperty(new[] { id })[0];
                p.BasePoint.Tag = "a2";
                p.BasePoint.Desc = "new";
                p.ScanPoint.Source = "src";
                Assert.True(b.UpdatePointProperty(p));
                FullPoint m = b.GetMaxPointsProperty(new[] { max })[0];
                m.ClacPoint.Equation = new string('y', 2500);
                Assert.True(b.UpdateMaxPointProperty(m));

                FullPoint read = b.GetPointsProperty(new[] { id })[0];
                // Renaming the tag also changes the point's table.tag name.
                Assert.Equal(new[] { "a2", "new", "src", table + ".a2" }, new[] { read.BasePoint.Tag, read.BasePoint.Desc, read.ScanPoint.Source, read.BasePoint.TableDotTag });
                Assert.Equal(2500, b.GetMaxPointsProperty(new[] { max })[0].ClacPoint.Equation.Length);

                // One point is removed by id and the max point by table.tag name; afterwards
                // neither is returned and the table holds none.
                Assert.True(b.RemovePointById(id));
                Assert.True(b.RemovePointByName(table + ".m"));
                Assert.Empty(b.GetPointsProperty(new[] { id, max }));
                Assert.Equal(0, b.GetTableSizeById(tableId));
            }
        }

        [Fact]
        public void DuplicateTagsAndUnknownIdsAreRefused()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                string table = StandIn.Name("t");
                int tableId = b.AppendTable(table, "");
                int other = b.AppendTable(StandIn.Name("t"), "");
                b.InsertPoint(Point(tableId, "dup"));
                int second = b.InsertPoint(Point(tableId, "second"));
                // The same tag in another table is allowed.
                Assert.True(b.InsertPoint(Point(other, "dup")) > 0);

                // Tags are compared without case, so DUP clashes with dup in the same table; only
                // the end of the message is compared.
                var e = Assert.Throws<RTDBException>(() => b.InsertPoint(Point(tableId, "DUP")));
                Assert.EndsWith("表中已有同名标签点", e.Message);
                FullPoint p = b.GetPointsProperty(new[] { second })[0];
                p.BasePoint.Tag = "dup";
                // Renaming a live point to a tag already in use is refused like an insert, and so
                // is a second table with the same name.
                Assert.Throws<RTDBException>(() => b.UpdatePointProperty(p));
                Assert.Throws<RTDBException>(() => b.AppendTable(table, ""));

                // Unknown ids and names throw instead of returning false or zero.
                Assert.EndsWith("标签点不存在", Assert.Throws<RTDBException>(() => b.RemovePointById(99999)).Message);
                Assert.Throws<RTDBException>(() => b.RemovePointByName(table + ".none"));
                Assert.Throws<RTDBException>(() => b.GetTableSizeById(99999));
                // Purging applies to recycled points, and second is still live, so this throws.
                Assert.Throws<RTDBException>(() => b.PurgePoint(second));
                // One unknown id makes the whole sort fail.
                Assert.Throws<RTDBException>(() => b.SortPoints(new[] { second, 99999 }, TagFieldIndex.INDEX_TAG, TagSortFlag.DEFAULT));
            }
        }

        [Fact]
        public void Tables()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                int before = b.GetTablesCount();
                string t1 = StandIn.Name("t"), t2 = StandIn.Name("t");
                int id1 = b.AppendTable(t1, "one");
                int id2 = b.AppendTable(t2, "two");
                Assert.Equal(before + 2, b.GetTablesCount());
                Assert.Contains(id2, b.GetTablesId());
                int p1 = b.InsertPoint(Point(id1, "p1"));
                b.InsertPoint(Point(id1, "p2"));
                Assert.Equal(2, b.GetTableSizeById(id1));
                Assert.Equal(0, b.GetTableSizeByName(t2));
                Assert.Equal("one", b.GetTablePropertyById(id1).Desc);
                Assert.Equal(id2, b.GetTablePropertyByName(t2).Id);
                Assert.True(b.ExistTable(t1));
                Assert.False(b.ExistTable(t1 + "x"));
                // An unknown table name gives null here, while the size call throws for an unknown
                // table id.
                Assert.Null(b.GetTablePropertyByName(t1 + "x"));

                string renamed = StandIn.Name("r");
                // Renaming the table also changes the table.tag names of its points.
                Assert.True(b.UpdateTableName(id1, renamed));
                Assert.True(b.UpdateTableDescById(id1, "d1"));
                Assert.True(b.UpdateTableDescByName(t2, "d2"));
                Assert.Equal(renamed, b.GetTablePropertyById(id1).Name);
                Assert.Equal("d1", b.GetTablePropertyByName(renamed).Desc);
                Assert.Equal("d2", b.GetTablePropertyById(id2).Desc);
                Assert.Equal(renamed + ".p1", b.GetPointsProperty(new[] { p1 })[0].BasePoint.TableDotTag);

                // Removing a table sends its points to the recycle bin; t2 is empty, so only p1
                // and p2 are added.
                int recycled = b.GetRecycledPointsCount();
                Assert.True(b.RemoveTableById(id1));
                Assert.True(b.RemoveTableByName(t2));
                Assert.Equal(before, b.GetTablesCount());
                Assert.Equal(recycled + 2, b.GetRecycledPointsCount());
                Assert.Throws<RTDBException>(() => b.RemoveTableById(id1));
            }
        }

        [Fact]
        public void SearchAndSort()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                string table = StandIn.Name("s");
                int tableId = b.AppendTable(table, "");
                var c = Point(tableId, "c_flow", "m3");
                c.BasePoint.Digits = 3;
                int idC = b.InsertPoint(c);
                int idA = b.InsertPoint(Point(tableId, "a_flow", "t"));
                int idB = b.InsertPoint(Point(tableId, "b_level", "m3"));

                // Tag patterns use * as a wildcard. Results come sorted by tag (a_flow, c_flow) or
                // by id (c_flow was inserted first), and the count argument caps how many come
                // back.
                var cond = new SearchCondition { Table = table, Tag = "*flow" };
                Assert.Equal(new[] { idA, idC }, b.Search(cond, 10, DataSort.TAG));
                Assert.Equal(new[] { idC, idA }, b.Search(cond, 10, DataSort.ID));
                Assert.Equal(new[] { idA }, b.Search(cond, 1, DataSort.TAG));
                // Starting at index 1 of the three tag-sorted points skips a_flow and leaves
                // b_level and c_flow; Count reports the two returned.
                var batch = b.SearchInBatches(1, new SearchCondition { Table = table }, 5, DataSort.TAG);
                Assert.Equal(new[] { idB, idC }, batch.Data);
                Assert.Equal(2, batch.Count);

                // Unit M? matches m3 without regard to case but not t, and real* matches the
                // REAL32 type, so a_flow drops out.
                var total = new SearchConditionTotal { Table = table, Unit = "M?", ValueTypeString = "real*" };
                Assert.Equal(new[] { idC, idB }, b.Search(total, 10, DataSort.ID));
                Assert.Equal(2, b.SearchPointsCount(total));
                // With SEARCH_DIGITS and mask value 3 4, only c_flow, the one point with 3 digits,
                // is kept.
                total.SearchCondition = SearchMask.SEARCH_DIGITS;
                total.SearchMaskValue = "3 4";
                Assert.Equal(new[] { idC }, b.Search(total, 10, DataSort.ID));
                total.SearchCondition = SearchMask.SEARCH_SCAN_BEGIN;
                // SEARCH_SCAN_BEGIN is refused as a search mask; only the end of the message is
                // compared.
                Assert.EndsWith("无效的搜索掩码", Assert.Throws<RTDBException>(() => b.SearchPointsCount(total)).Message);

                int[] ids = { idA, idB, idC };
                // SortPoints reorders the array in place; sorting by tag in descending order gives
                // c, b, a.
                b.SortPoints(ids, TagFieldIndex.INDEX_TAG, TagSortFlag.DESCEND);
                Assert.Equal(new[] { idC, idB, idA }, ids);
                // Sorting by unit puts m3 ahead of t, and the two m3 points keep the order they
                // already had.
                b.SortPoints(ids, TagFieldIndex.INDEX_UNIT, TagSortFlag.DEFAULT);
                Assert.Equal(new[] { idC, idB, idA }, ids);
                // Sorting by id gives the insert order c, a, b.
                b.SortPoints(ids, TagFieldIndex.INDEX_ID, TagSortFlag.DEFAULT);
                Assert.Equal(new[] { idC, idA, idB }, ids);
            }
        }

        [Fact]
        public void RecycleBin()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                string table = StandIn.Name("r");
                int tableId = b.AppendTable(table, "");
                int id1 = b.InsertPoint(Point(tableId, "x1"));
                int id2 = b.InsertPoint(Point(tableId, "x2"));
                int max = b.InsertMaxPoint(Point(tableId, "x3"));
                int before = b.GetRecycledPointsCount();
                b.RemovePointById(id1);
                b.RemovePointById(id2);
                b.RemovePointById(max);
                Assert.Equal(before + 3, b.GetRecycledPointsCount());
                // GetRecycledPoints is asked for as many entries as the bin holds, which includes
                // the three points just removed.
                Assert.Contains(id2, b.GetRecycledPoints(before + 3).Data);

                // The argument order differs from Search: the sort comes before the count here.
                var found = b.SearchRecycledPoints(new SearchCondition { Table = table }, DataSort.TAG, 5);
                Assert.Equal(new[] { id1, id2, max }, found.Data);
                Assert.Equal(3, found.Count);
                // Starting at index 2 of the tag-sorted x1, x2, x3 leaves only the max point x3.
                Assert.Equal(new[] { max }, b.SearchRecycledPointsInBatches(2, new SearchCondition { Table = table }, DataSort.TAG, 2).Data);
                Assert.Equal("x2", b.GetRecycledPointProperty(id2).BasePoint.Tag);
                // The max-point lookup takes a FullPoint that carries only the id.
                var maxPoint = new FullPoint();
                maxPoint.BasePoint.Id = max;
                Assert.Equal("x3", b.GetRecycledMaxPointProperty(maxPoint).BasePoint.Tag);
                int[] ids = { id2, id1 };
                // The RECYCLED flag lets SortPoints work on recycled ids.
                b.SortPoints(ids, TagFieldIndex.INDEX_TAG, TagSortFlag.RECYCLED);
                Assert.Equal(new[] { id1, id2 }, ids);

                // Recovery puts x1 back in its table. Purging x2 removes it from the bin, after
                // which it can be neither read nor recovered.
                Assert.True(b.RecoverPoint(tableId, id1));
                Assert.Equal("x1", b.GetPointsProperty(new[] { id1 })[0].BasePoint.Tag);
                Assert.True(b.PurgePoint(id2));
                Assert.Throws<RTDBException>(() => b.GetRecycledPointProperty(id2));
                Assert.Throws<RTDBException>(() => b.RecoverPoint(tableId, id2));
                // Clearing the recycler empties the whole bin, not only the points of this test.
                Assert.True(b.ClearRecycler());
                Assert.Equal(0, b.GetRecycledPointsCount());
            }
        }

        [Fact]
        public void SubscribeTagsReportsEachChange()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                var seen = new List<string>();
                string table = StandIn.Name("n");
                int tableId = b.AppendTable(table, "");
                // Each notification is recorded as reason:ids, so the whole sequence of events can
                // be compared in one assertion.
                b.SubscribeTags((ids, reason) => seen.Add(reason + ":" + string.Join(",", ids)));
                try
                {
                    int id = b.InsertPoint(Point(tableId, "a"));
                    int id2 = b.InsertPoint(Point(tableId, "b"));
                    b.UpdatePointProperty(b.GetPointsProperty(new[] { id })[0]);
                    b.RemovePointById(id);
                    b.RecoverPoint(tableId, id);
                    b.UpdateTableDescById(tableId, "d");
                    // Removing the table first reports its points as removed together, id then
                    // id2, and then the table itself; id2 is then in the bin, which lets it be
                    // purged.
                    b.RemoveTableById(tableId);
                    b.PurgePoint(id2);
                    Assert.Equal(new[] { "TAG_CREATED:" + id, "TAG_CREATED:" + id2, "TAG_UPDATED:" + id, "TAG_REMOVED:" + id,
                        "TAG_RECOVERD:" + id, "TAB_UPDATED:" + tableId, "TAG_REMOVED:" + id + "," + id2,
                        "TAB_REMOVED:" + tableId, "TAG_PURGED:" + id2 }, seen);
                }
                finally
                {
                    // Cancelling in finally keeps the callback from outliving the test even when
                    // an assertion fails.
                    Assert.True(b.CancelSubscribeTags(conn.Handler));
                }
                // After cancelling, a new table and point add nothing to the nine recorded events.
                b.InsertPoint(Point(b.AppendTable(StandIn.Name("n"), ""), "z"));
                Assert.Equal(9, seen.Count);
            }
        }
    }
}
