using System;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telepresence.Tests
{
    /// <summary>Shared test helpers: temporary folders and waiting for a condition.</summary>
    static class Util
    {
        public static string TempDir()
        {
            string d = Path.Combine(Path.GetTempPath(), "tp-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        public static bool WaitFor(Func<bool> f, int ms = 20000)
        {
            int start = Environment.TickCount;
            while (!f())
            {
                if (Environment.TickCount - start > ms)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>Runs f and returns what the library logged meanwhile.</summary>
        public static string Logged(Action f)
        {
            StringWriter w = new StringWriter();
            var listener = new System.Diagnostics.TextWriterTraceListener(w);
            System.Diagnostics.Trace.Listeners.Add(listener);
            try { f(); }
            finally { System.Diagnostics.Trace.Listeners.Remove(listener); }
            return w.ToString();
        }

        /// <summary>Each stand-in gets ports of its own, from a base that differs between runs.</summary>
        static int nextPort = 10000 + (Environment.TickCount & 0xfff) * 3;

        /// <summary>A stand-in codec on 127.0.0.1 and free high ports.</summary>
        public static CodecStandIn.Codec Codec(string addr = "127.0.0.1", int basePort = 0, params string[] options)
        {
            if (basePort == 0)
                basePort = Interlocked.Add(ref nextPort, 3);
            CodecStandIn.Codec c = new CodecStandIn.Codec();
            c.Address = addr;
            c.ApiPort = basePort;
            c.DebugPort = basePort + 1;
            c.HttpPort = basePort + 2;
            for (int i = 0; i + 1 < options.Length; i += 2)
                c.Option(options[i], options[i + 1]);
            c.Start();
            return c;
        }
    }
}
