using System;
using System.Linq;
using System.Threading;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Impl;
using Sellelio.DotNetSDK.Model.Base;
using Xunit;

// The stand-in keeps one server per process, so tests that count what it holds run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// Opens connections to the stand-in (stubs/), which keeps one server per test process, and
    /// hands out names that no other test uses.
    /// </summary>
    internal static class StandIn
    {
        public const string ConnStr = "server=localhost;port=6327;username=admin;password=admin";
        private static int counter;

        public static RTDBConnection Open(string connStr = ConnStr)
        {
            RTDBConnection conn = new RTDBConnection(connStr);
            conn.Open();
            return conn;
        }

        public static string Name(string prefix)
        {
            return prefix + Interlocked.Increment(ref counter);
        }

        /// <summary>
        /// Creates a named type with the fields a (INT32) and b (REAL64), and count points of it
        /// in a new table; returns their ids.
        /// </summary>
        public static int[] NamedTypePoints(BaseImpl b, int count)
        {
            string type = Name("nt");
            b.CreateNamedType(type, new[] {
                new NameDataTypeField { FieldName = "a", Type = DataType.INT32, Length = 4 },
                new NameDataTypeField { FieldName = "b", Type = DataType.REAL64, Length = 8 } }, "");
            int table = b.AppendTable(Name("ntt"), "");
            return Enumerable.Range(0, count).Select(i =>
            {
                var p = new NamedTypePoint { NamedTypeName = type };
                p.BasePoint.Tag = Name("n");
                p.BasePoint.TableId = table;
                return b.InsertNamedTypePoint(p);
            }).ToArray();
        }
    }
}
