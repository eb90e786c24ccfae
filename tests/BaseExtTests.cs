/*
 * Tests the extended BaseImpl calls: named types and their points, packing and unpacking
 * named-type records through ServerImpl and BaseImpl, per-field lookups over several points,
 * memory-residency flags, equations read by id or from a file, and the named types of recycled
 * points. Each test opens its own connection and builds its own tables with StandIn.Name names, so
 * global counts are compared as changes from values read at the start. CreateType defines the
 * 12-byte type that most tests use, with the INT32 field a at offset 0 and the REAL64 field b at
 * offset 4. InsertNamedPoint adds a point of a named type to a table.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
        /// Inserts n points p0, p1, ... into a new table, each set up by set(point, index), and
        /// returns their ids.
        /// </summary>
        private static int[] InsertPoints(BaseImpl b, int n, Action<FullPoint, int> set)
        {
            // All the points go into one new table, so their tags p0, p1 and so on only need to
            // differ from each other; set may overwrite the tag, as PerFieldListsOfSeveralPoints
            // does.
            int tableId = b.AppendTable(StandIn.Name("tx"), "ext");
            return Enumerable.Range(0, n).Select(i =>
            {
                var p = new FullPoint();
                p.BasePoint.Tag = "p" + i;
                p.BasePoint.TableId = tableId;
                set(p, i);
                return b.InsertPoint(p);
            }).ToArray();
        }

        /// <summary>
        /// Creates a named type with an INT32 field "a" (4 bytes) and a REAL64 field "b" (8 bytes).
        /// </summary>
        private static string CreateType(BaseImpl b)
        {
            string name = StandIn.Name("nt");
            // The fields keep the order given here, and that order fixes the record layout that
            // NamedTypeFieldsRoundTrip reads back.
            Assert.True(b.CreateNamedType(name, new[]
            {
                new NameDataTypeField { FieldName = "a", Type = DataType.INT32, Length = 4, Desc = "da" },
                new NameDataTypeField { FieldName = "b", Type = DataType.REAL64, Length = 8, Desc = "db" }
            }, "type"));
            return name;
        }

        private static int InsertNamedPoint(BaseImpl b, int tableId, string type, string tag)
        {
            // The point is tied to its type by the type's name.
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
                // Both counts are read before anything is added, so the later checks compare
                // changes and do not depend on what the server already holds.
                int types = b.GetNamedTypesCount();
                int reals = b.GetBaseTypePointsCount(DataType.REAL32);
                string name = CreateType(b);
                Assert.Equal(types + 1, b.GetNamedTypesCount());
                Assert.Contains(name, b.GetAllNamedTypes());
                // GetAllNamedTypesAndFieldsCount pairs each type with its number of fields, and
                // the new type has two.
                Assert.Equal(2, b.GetAllNamedTypesAndFieldsCount().Single(t => t.Name == name).Count);
                NamedType type = b.GetNamedType(name);
                Assert.Equal(new[] { "a", "b" }, type.TypeFields.Select(f => f.FieldName));
                Assert.Equal(new[] { 4, 8 }, type.TypeFields.Select(f => f.Length));
                Assert.Equal(DataType.REAL64, type.TypeFields[1].Type);
                Assert.Equal("type", type.Desc);

                int tableId = b.AppendTable(StandIn.Name("tn"), "named");
                int p1 = InsertNamedPoint(b, tableId, name, "n1");
                int p2 = InsertNamedPoint(b, tableId, name, "n2");
                // A plain REAL32 point in its own table; it raises the base-type count by one and
                // must be left out of GetNamedTypeNamesProperty.
                int real = InsertPoints(b, 1, (p, i) => p.BasePoint.DataType = DataType.REAL32)[0];
                Assert.Equal(2, b.GetNamedTypePointsCount(name));
                Assert.Equal(reals + 1, b.GetBaseTypePointsCount(DataType.REAL32));
                // The plain point and the unknown id are left out.
                var names = b.GetNamedTypeNamesProperty(new[] { p1, real, -3, p2 });
                // The matching ids come back in request order, p1 then p2.
                Assert.Equal(new[] { p1, p2 }, names.Select(n => n.ID));
                Assert.All(names, n => Assert.Equal(name, n.Name));

                string renamed = StandIn.Name("nr");
                // The rename passes new field names x and y with null descriptions. The test
                // expects the descriptions da and db to stay, the old name to stop resolving, and
                // existing points to report the new name.
                Assert.True(b.ModifyNamedType(name, renamed, "new", new[] { "x", "y" }, null));
                Assert.Null(b.GetNamedType(name));
                Assert.Equal(new[] { "x", "y" }, b.GetNamedType(renamed).TypeFields.Select(f => f.FieldName));
                Assert.Equal(new[] { "da", "db" }, b.GetNamedType(renamed).TypeFields.Select(f => f.Desc));
                Assert.Equal("new", b.GetNamedType(renamed).Desc);
                Assert.Equal(renamed, b.GetNamedTypeNamesProperty(new[] { p1 })[0].Name);
                // A type that points use cannot be removed; an unused one can.
                Assert.Throws<RTDBException>(() => b.RemoveNamedType(renamed));
                string unused = CreateType(b);
                Assert.True(b.RemoveNamedType(unused));
                Assert.DoesNotContain(unused, b.GetAllNamedTypes());
                // The renamed type now holds that name, so creating another type under it throws.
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
                // The values are given with b before a, yet the record follows the type's field
                // order: a as 4 bytes at offset 0, then b as 8 bytes at offset 4, 12 bytes in all.
                byte[] bytes = s.WriteNamedTypeFieldByName(new NamedTypeDataModel
                {
                    Id = id,
                    Value = new List<NamedTypeFieldValue> { new NamedTypeFieldValue { FieldName = "b", Value = 2.5 }, new NamedTypeFieldValue { FieldName = "a", Value = 7 } }
                });
                Assert.Equal(12, bytes.Length);
                // BitConverter decodes with the machine's byte order, so these checks hold only
                // when the record uses that order too.
                Assert.Equal(7, System.BitConverter.ToInt32(bytes, 0));
                Assert.Equal(2.5, System.BitConverter.ToDouble(bytes, 4));
                // BaseImpl.WriteNamedTypeFieldByName, given the fields in type order, must produce
                // the same bytes as the ServerImpl call.
                Assert.Equal(bytes, b.WriteNamedTypeFieldByName(id, new List<NamedTypeFieldValue> { new NamedTypeFieldValue { FieldName = "a", Value = 7 }, new NamedTypeFieldValue { FieldName = "b", Value = 2.5 } }));
                var fields = s.ReadNamedTypeFieldByName(id, bytes);
                // Each field is read back typed by its definition: an int for INT32 and a double
                // for REAL64.
                Assert.Equal(new object[] { 7, 2.5 }, fields.Select(f => f.Value));
                // The overloads that also take b must round-trip as well: a record written with
                // only a = -1 reads back -1.
                var again = s.WriteNamedTypeFieldByName(new NamedTypeDataModel { Id = id, Value = new List<NamedTypeFieldValue> { new NamedTypeFieldValue { FieldName = "a", Value = -1 } } }, b);
                Assert.Equal(-1, s.ReadNamedTypeFieldByName(id, again, b)[0].Value);
                string text = StandIn.Name("ts");
                // A second type mixes an 8-byte STRING with one-byte signed and unsigned integers
                // to check how each is converted.
                Assert.True(b.CreateNamedType(text, new[] { new NameDataTypeField { FieldName = "s", Type = DataType.STRING, Length = 8, Desc = "" },
                    new NameDataTypeField { FieldName = "i", Type = DataType.INT8, Length = 1 }, new NameDataTypeField { FieldName = "u", Type = DataType.UINT8, Length = 1 } }, "text"));
                int textId = InsertNamedPoint(b, b.AppendTable(StandIn.Name("tf"), "text"), text, "f2");
                byte[] textBytes = s.WriteNamedTypeFieldByName(new NamedTypeDataModel { Id = textId, Value = new List<NamedTypeFieldValue> { new NamedTypeFieldValue { FieldName = "s", Value = "abc" },
                    new NamedTypeFieldValue { FieldName = "i", Value = -5 }, new NamedTypeFieldValue { FieldName = "u", Value = 200 } } });
                // INT8 reads back as the sbyte -5 and UINT8 as the byte 200, so the type of each
                // value follows the field type, not the int that was written.
                Assert.Equal(new object[] { "abc", (sbyte)-5, (byte)200 }, s.ReadNamedTypeFieldByName(textId, textBytes).Select(f => f.Value));
                // An empty string is written as a field of spaces and reads back empty.
                byte[] emptyBytes = b.WriteNamedTypeFieldByName(textId, new List<NamedTypeFieldValue> { new NamedTypeFieldValue { FieldName = "s", Value = "" } });
                Assert.Equal("", s.ReadNamedTypeFieldByName(textId, emptyBytes)[0].Value);
                // A record too short for the type is refused, not read as zeros.
                Assert.Throws<RTDBException>(() => s.ReadNamedTypeFieldByName(id, new byte[] { 1 }));
                // Field names may hold letters, digits and underscores but must not start with a
                // digit, and a hyphen is refused.
                Assert.True(s.NamedTypeNameFieldCheck("field_1"));
                Assert.False(s.NamedTypeNameFieldCheck("1field"));
                Assert.False(s.NamedTypeNameFieldCheck("a-b"));
                // A field the type does not have is refused before it reaches the server.
                Assert.Throws<KeyNotFoundException>(() => s.WriteNamedTypeFieldByName(new NamedTypeDataModel { Id = id, Value = new List<NamedTypeFieldValue> { new NamedTypeFieldValue { FieldName = "zz", Value = 1 } } }));
            }
        }

        [Fact]
        public void PerFieldListsOfSeveralPoints()
        {
            using (RTDBConnection conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                // The three points use different data types, so GetPointValueTypes and
                // GetTypesProperties have a distinct value to return for each.
                var types = new[] { DataType.REAL32, DataType.INT32, DataType.STRING };
                // The last point's strings are longer than 80 bytes (its table.tag as well).
                string[] tagNames = { "p0", "p1", new string('p', 79) }, descs = { "d0", "d1", new string('d', 95) },
                    sources = { "s0", "s1", new string('s', 250) }, equations = { "x+0", "x+1", "x+" + new string('1', 1500) };
                // Each field is derived from the point index i: low limit i, digits i, 10+i in the
                // third location, 20+i in the second user int, i+0.5 in the first user real and a
                // period of 30+i. Every getter's result can therefore be checked against the
                // index.
                int[] ids = InsertPoints(b, 3, (p, i) =>
                {
                    p.BasePoint.Tag = tagNames[i];
                    p.BasePoint.DataType = types[i];
                    p.BasePoint.Desc = descs[i];
                    p.BasePoint.LowLimit = i;
                    p.BasePoint.Digits = (short)i;
                    p.ScanPoint.Source = sources[i];
                    p.ScanPoint.Locations = new[] { 0, 0, 10 + i, 0, 0 };
                    p.ScanPoint.UserInts = new[] { 0, 20 + i };
                    p.ScanPoint.UserReals = new[] { i + 0.5f, 0 };
                    p.ClacPoint.Equation = equations[i];
                    p.ClacPoint.Period = 30 + i;
                });
                // Each bare-value getter returns one entry per id in request order, and the long
                // strings of the last point come back whole.
                Assert.Equal(descs, b.GetDescs(ids));
                Assert.Equal(new[] { 0f, 1f, 2f }, b.GetLowLimits(ids));
                Assert.Equal(new short[] { 0, 1, 2 }, b.GetDigits(ids));
                Assert.Equal(sources, b.GetSources(ids));
                Assert.Equal(new[] { 20, 21, 22 }, b.GetUserInts(ids, UserIntValue.UserIntSecond));
                Assert.Equal(new[] { 0.5f, 1.5f, 2.5f }, b.GetUserReals(ids, UserRealValue.UserRealFirst));
                Assert.Equal(equations, b.GetEquations(ids));
                Assert.Equal(new[] { 30, 31, 32 }, b.GetPeriods(ids));
                Assert.Equal(tagNames, b.GetTagNames(ids));
                // Only the end of the table.tag name is checked, not the generated table name in
                // front of it.
                Assert.EndsWith("." + tagNames[2], b.GetTableTagNames(ids)[2]);
                Assert.Equal(types, b.GetPointValueTypes(ids));
                // Calls that return one entry per id keep a per-id error for an unknown id.
                var props = b.GetTypesProperties(new[] { ids[1], -5 });
                Assert.Equal(DataType.INT32, props[0].Type);
                Assert.Equal(new[] { false, true }, props.Select(p => p.Error != 0));
                // The unknown id in the middle gets location 0 and a nonzero error, while the ids
                // around it keep their values 10 and 12.
                var locations = b.GetLocationsProperties(new[] { ids[0], -1, ids[2] }, LocationValue.LocationThird);
                Assert.Equal(new[] { 10, 0, 12 }, locations.Select(l => l.Location));
                Assert.Equal(new[] { false, true, false }, locations.Select(l => l.Error != 0));
                var tags = b.GetTableTagNamesProperties(new[] { -1, ids[1] });
                Assert.NotEqual(0u, tags[0].Error);
                Assert.EndsWith(".p1", tags[1].TableTagName);
                // Calls that return bare values fail as a whole.
                Assert.Throws<RTDBException>(() => b.GetDescs(new[] { ids[0], -1 }));
                Assert.Throws<RTDBException>(() => b.GetPeriods(new[] { -1 }));
            }
        }

        [Fact]
        public void MemoryResidencyFlags()
        {
            using (RTDBConnection conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                // SetLoadMemory returns 2 for the two flags it was given.
                Assert.Equal(2, b.SetLoadMemory(new[] { TagLoadMemoryFlag.LOAD_DESC, TagLoadMemoryFlag.LOAD_LOCATION1 }));
                var kept = b.QueryLoadMemory();
                Assert.Contains(TagLoadMemoryFlag.LOAD_DESC, kept);
                Assert.Contains(TagLoadMemoryFlag.LOAD_LOCATION1, kept);
                Assert.DoesNotContain(TagLoadMemoryFlag.LOAD_UNIT, kept);
                // A description takes 100 bytes and a location 4 for every point.
                long desc = b.QueryNeedMemorySize(TagLoadMemoryFlag.LOAD_DESC);
                long location = b.QueryNeedMemorySize(TagLoadMemoryFlag.LOAD_LOCATION1);
                // Three new points should add 3 × 100 = 300 bytes for descriptions and 3 × 4 = 12
                // for first locations to the figures read before.
                InsertPoints(b, 3, (p, i) => { });
                Assert.Equal(desc + 300, b.QueryNeedMemorySize(TagLoadMemoryFlag.LOAD_DESC));
                Assert.Equal(location + 12, b.QueryNeedMemorySize(TagLoadMemoryFlag.LOAD_LOCATION1));
                // LOAD_EMPTY_POINT needs no memory, whatever the number of points.
                Assert.Equal(0, b.QueryNeedMemorySize(TagLoadMemoryFlag.LOAD_EMPTY_POINT));
            }
        }

        [Fact]
        public void EquationsByIdAndFile()
        {
            using (RTDBConnection conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                // Only point 0 gets an equation; point 1 gets an empty one.
                int[] ids = InsertPoints(b, 2, (p, i) => p.ClacPoint.Equation = i == 0 ? "'a' + 1" : "");
                Assert.Equal("'a' + 1", b.GetEquationById(ids[0]));
                // A point without an equation is not a calculation point.
                Assert.Throws<RTDBException>(() => b.GetEquationById(ids[1]));
                // int.MaxValue serves as an id that no point has.
                Assert.Throws<RTDBException>(() => b.GetEquationById(int.MaxValue));
                // The file is deleted before the last call, so reading an equation from a missing
                // file must throw.
                string file = Path.GetTempFileName();
                File.WriteAllText(file, "'b' * 2");
                Assert.Equal("'b' * 2", b.GetEquationByFileName(file));
                File.Delete(file);
                Assert.Throws<RTDBException>(() => b.GetEquationByFileName(file));
            }
        }

        [Fact]
        public void RemovedTypeOfRecycledPoint()
        {
            using (RTDBConnection conn = StandIn.Open())
            {
                var b = new BaseImpl(conn);
                string name = CreateType(b);
                int id = InsertNamedPoint(b, b.AppendTable(StandIn.Name("tr"), "recycled"), name, "r1");
                // Removing the point moves it to the recycle bin, and from then on
                // GetNamedTypeNamesProperty no longer reports it.
                Assert.True(b.RemovePointById(id));
                Assert.Empty(b.GetNamedTypeNamesProperty(new[] { id }));
                // Only a recycled point uses the type now, so it can be removed.
                Assert.True(b.RemoveNamedType(name));
                Assert.Null(b.GetNamedType(name));
                // The recycled point still reports the removed type's name and its two fields,
                // while the unknown id -1 gets no entry.
                var recycled = b.GetRecycledNamedTypeNamesProperty(new[] { id, -1 });
                Assert.Equal(name, recycled.Single().Name);
                Assert.Equal(2, recycled[0].Count);
            }
        }
    }
}
