/*
 * Runs the RpxSnapshot tool through reflection against codec servers from Util.Codec, and treats
 * its console output as the log. Run creates a Program instance through its non-public constructor
 * and swaps Console.Out for a StringWriter while the private Run method executes. The tests cover
 * three things: the stitched image's tile order and colors, codec settings after a run, and the
 * refusal of bad arguments or an unreachable codec without producing a file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>RpxSnapshot through its own Run, against stand-in codecs.</summary>
    public class RpxSnapshotTests
    {
        static readonly Type program = Assembly.Load("RpxSnapshot").GetType("RpxSnapshot.Program");

        /// <summary>Runs the tool and returns what it printed.</summary>
        static string Run(params string[] args)
        {
            object app = Activator.CreateInstance(program, true);
            TextWriter old = Console.Out;
            StringWriter w = new StringWriter();
            Console.SetOut(w);
            // Invoke wraps any exception from Run in a TargetInvocationException, and the finally
            // block restores Console.Out before it propagates, so later tests still write to the
            // real console.
            try { program.GetMethod("Run", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(app, new object[] { args }); }
            finally { Console.SetOut(old); }
            return w.ToString();
        }

        [Fact]
        public void ThreeCodecsAreStitchedInRoomOrderAndVideoOnWebIsRestored()
        {
            var c1 = Util.Codec("127.0.0.1", 0, "--color", "ff0000");
            var c2 = Util.Codec("127.0.0.2", 0, "--color", "00ff00", "--password", "two");
            var c3 = Util.Codec("127.0.0.3", 0, "--color", "0000ff");
            // Codec 2 starts with videoonweb on, and the end of the test checks that it is still
            // on after the run.
            c2.Settings["videoonweb"] = "on";
            string output = Path.Combine(Util.TempDir(), "room.jpg");
            try
            {
                string log = Run("-a1", "127.0.0.1:" + c1.ApiPort, "-h1", "" + c1.HttpPort,
                    "-a2", "127.0.0.2:" + c2.ApiPort, "-h2", "" + c2.HttpPort, "-p2", "two",
                    "-a3", "127.0.0.3:" + c3.ApiPort, "-h3", "" + c3.HttpPort, "-o", output);
                Assert.Contains("Received snapshots from all codecs", log);
                Assert.Contains("Output file is " + output, log);
                using (Bitmap b = new Bitmap(output))
                {
                    // The output is read as three equal-width tiles, each sampled at its
                    // horizontal middle, 10 pixels from the top; for a 600-pixel-wide image w is
                    // 200 and the samples fall at x=100, 300 and 500.
                    int w = b.Width / 3;
                    Assert.True(w > 150);
                    Color left = b.GetPixel(w / 2, 10), mid = b.GetPixel(w + w / 2, 10), right = b.GetPixel(2 * w + w / 2, 10);
                    // Codec 2 (green) lands in the leftmost tile and codec 1 (red) in the middle,
                    // so tile order does not follow the -a numbering.
                    Assert.True(left.G > 200 && left.R < 50, "tile 1 is codec 2");
                    Assert.True(mid.R > 200 && mid.G < 50, "tile 2 is codec 1");
                    Assert.True(right.B > 200 && right.R < 50, "tile 3 is codec 3");
                }
                Assert.Equal("off", c1.Settings["videoonweb"]);
                Assert.Equal("on", c2.Settings["videoonweb"]);
                Assert.Equal("normal", c3.Settings["snapshotsize"]);
            }
            finally { c1.Stop(); c2.Stop(); c3.Stop(); }
        }

        [Fact]
        public void MissingOrUnknownArgumentsPrintTheUsageWithoutConnecting()
        {
            // The first call lacks -o and the second lacks -a1; both print the usage.
            Assert.Contains("Usage: RpxSnapshot", Run("-a1", "127.0.0.1"));
            Assert.Contains("Usage: RpxSnapshot", Run("-o", "x.jpg", "-a2", "127.0.0.2"));
            // An unknown flag is named in the log, followed by usage text that mentions the JPEG
            // image, and no connection is attempted.
            string log = Run("-a1", "127.0.0.1", "-x", "1", "-o", "x.jpg");
            Assert.Contains("Unrecognized parameter: -x", log);
            Assert.Contains("JPEG image", log);
            Assert.DoesNotContain("Connecting", log);
        }

        [Fact]
        public void ACodecThatDoesNotAnswerGivesNoOutput()
        {
            var c1 = Util.Codec("127.0.0.1");
            string output = Path.Combine(Util.TempDir(), "room.jpg");
            try
            {
                string log = Run("-a1", "127.0.0.1:" + c1.ApiPort, "-a2", "127.0.0.2:1", "-o", output);
                Assert.Contains("Could not connect to 127.0.0.2:1", log);
                Assert.DoesNotContain("Combining", log);
                Assert.False(File.Exists(output));
            }
            finally { c1.Stop(); }
        }
    }
}
