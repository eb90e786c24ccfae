using System;
using System.Threading;
using Sellelio.DotNetSDK.Common;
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
    }
}
