using System.Collections.Generic;
using System.Linq;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Data;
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

        /// <summary>
        /// Creates a named type with an INT32 field "a" (4 bytes) and a REAL64 field "b" (8 bytes).
        /// </summary>
        private static string CreateType(BaseImpl b)
        {
            string name = StandIn.Name("nt");
            Assert.True(b.CreateNamedType(name, new[]
            {
                new NameDataTypeField { FieldName = "a", Type = DataType.INT32, Length = 4, Desc = "da" },
                new NameDataTypeField { FieldName = "b", Type = DataType.REAL64, Length = 8, Desc = "db" }
            }, "type"));
            return name;
        }

        private static int InsertNamedPoint(BaseImpl b, int tableId, string type, string tag)
        {
            var p = new NamedTypePoint { NamedTypeName = type };
            p.BasePoint.Tag = tag;
            p.BasePoint.TableId = tableId;
            return b.InsertNamedTypePoint(p);
        }

        [Fact]
        public void NamedTypesCreateListModifyAndRemove()
        {
            using (RTDBConnection conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                int types = b.GetNamedTypesCount();
                int reals = b.GetBaseTypePointsCount(DataType.REAL32);
                string name = CreateType(b);
                Assert.Equal(types + 1, b.GetNamedTypesCount());
                Assert.Contains(name, b.GetAllNamedTypes());
                Assert.Equal(2, b.GetAllNamedTypesAndFieldsCount().Single(t => t.Name == name).Count);
                NamedType type = b.GetNamedType(name);
                Assert.Equal(new[] { "a", "b" }, type.TypeFields.Select(f => f.FieldName));
                Assert.Equal(new[] { 4, 8 }, type.TypeFields.Select(f => f.Length));
                Assert.Equal(DataType.REAL64, type.TypeFields[1].Type);

                int tableId = b.AppendTable(StandIn.Name("tn"), "named");
                int p1 = InsertNamedPoint(b, tableId, name, "n1");
                int p2 = InsertNamedPoint(b, tableId, name, "n2");
                int real = InsertPoints(b, DataType.REAL32)[0];
                Assert.Equal(2, b.GetNamedTypePointsCount(name));
                Assert.Equal(reals + 1, b.GetBaseTypePointsCount(DataType.REAL32));
                // The plain point and the unknown id are left out.
                var names = b.GetNamedTypeNamesProperty(new[] { p1, real, -3, p2 });
                Assert.Equal(new[] { p1, p2 }, names.Select(n => n.ID));
                Assert.All(names, n => Assert.Equal(name, n.Name));

                string renamed = StandIn.Name("nr");
                Assert.True(b.ModifyNamedType(name, renamed, "new", new[] { "x", "y" }, null));
                Assert.Null(b.GetNamedType(name));
                Assert.Equal(new[] { "x", "y" }, b.GetNamedType(renamed).TypeFields.Select(f => f.FieldName));
                Assert.Equal(new[] { "da", "db" }, b.GetNamedType(renamed).TypeFields.Select(f => f.Desc));
                Assert.Equal(renamed, b.GetNamedTypeNamesProperty(new[] { p1 })[0].Name);
                // A type that points use cannot be removed; an unused one can.
                Assert.Throws<RTDBException>(() => b.RemoveNamedType(renamed));
                string unused = CreateType(b);
                Assert.True(b.RemoveNamedType(unused));
                Assert.DoesNotContain(unused, b.GetAllNamedTypes());
                Assert.Throws<RTDBException>(() => b.CreateNamedType(renamed, new[] { new NameDataTypeField { FieldName = "q", Type = DataType.INT8, Length = 1 } }, ""));
            }
        }

        [Fact]
        public void NamedTypeFieldsRoundTrip()
        {
            using (RTDBConnection conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                var s = new ServerImpl(conn);
                string name = CreateType(b);
                int id = InsertNamedPoint(b, b.AppendTable(StandIn.Name("tf"), "fields"), name, "f1");
                byte[] bytes = s.WriteNamedTypeFieldByName(new NamedTypeDataModel
                {
                    Id = id,
                    Value = new List<NamedTypeFieldValue> { new NamedTypeFieldValue { FieldName = "b", Value = 2.5 }, new NamedTypeFieldValue { FieldName = "a", Value = 7 } }
                });
                Assert.Equal(12, bytes.Length);
                Assert.Equal(7, System.BitConverter.ToInt32(bytes, 0));
                Assert.Equal(2.5, System.BitConverter.ToDouble(bytes, 4));
                var fields = s.ReadNamedTypeFieldByName(id, bytes);
                Assert.Equal(new object[] { 7, 2.5 }, fields.Select(f => f.Value));
                var again = s.WriteNamedTypeFieldByName(new NamedTypeDataModel { Id = id, Value = new List<NamedTypeFieldValue> { new NamedTypeFieldValue { FieldName = "a", Value = -1 } } }, b);
                Assert.Equal(-1, s.ReadNamedTypeFieldByName(id, again, b)[0].Value);
                Assert.True(s.NamedTypeNameFieldCheck("field_1"));
                Assert.False(s.NamedTypeNameFieldCheck("1field"));
                Assert.False(s.NamedTypeNameFieldCheck("a-b"));
                // A field the type does not have is refused before it reaches the server.
                Assert.Throws<KeyNotFoundException>(() => s.WriteNamedTypeFieldByName(new NamedTypeDataModel { Id = id, Value = new List<NamedTypeFieldValue> { new NamedTypeFieldValue { FieldName = "zz", Value = 1 } } }));
            }
        }
    }
}
