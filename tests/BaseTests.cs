using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model.Base;
using Xunit;

namespace Backend.Tests
{
    public class BaseTests
    {
        [Fact]
        public void InsertPointIntoNewTable()
        {
            using (var conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                string table = StandIn.Name("t");
                int tableId = b.AppendTable(table, "desc");
                var p = new FullPoint();
                p.BasePoint.Tag = "p1";
                p.BasePoint.TableId = tableId;
                p.BasePoint.DataType = DataType.REAL32;
                int id = b.InsertPoint(p);
                Assert.True(id > 0);
            }
        }
    }
}
