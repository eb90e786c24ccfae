using System.Linq;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model.Base;
using Xunit;

namespace Backend.Tests
{
    public class BaseExtTests
    {
        /// <summary>
        /// Inserts one point of each given type into a new table and returns their ids.
        /// </summary>
        private static int[] InsertPoints(BaseImpl b, params DataType[] types)
        {
            int tableId = b.AppendTable(StandIn.Name("tx"), "ext");
            return types.Select((t, i) =>
            {
                var p = new FullPoint();
                p.BasePoint.Tag = "p" + i;
                p.BasePoint.TableId = tableId;
                p.BasePoint.DataType = t;
                return b.InsertPoint(p);
            }).ToArray();
        }

        [Fact]
        public void TypesOfSeveralPointsWithUnknownId()
        {
            using (RTDBConnection conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                int[] ids = InsertPoints(b, DataType.REAL32, DataType.INT32, DataType.STRING);
                var props = b.GetTypesProperties(new[] { ids[0], ids[1], ids[2], -5 });
                Assert.Equal(new[] { DataType.REAL32, DataType.INT32, DataType.STRING }, props.Take(3).Select(p => p.Type));
                Assert.Equal(0u, props[0].Error);
                Assert.NotEqual(0u, props[3].Error);
                Assert.Equal(DataType.INT32, b.GetPointValueTypes(new[] { ids[1] })[0]);
            }
        }
    }
}
