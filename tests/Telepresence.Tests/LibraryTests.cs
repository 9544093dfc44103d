/*
 * Exercises the VsxApi codec link and the camera classes against a local codec object from
 * Util.Codec, whose ports, settings and register tables each test reads back. Connect points one
 * shared VsxApi at that codec's API, debug and HTTP ports, waits until the link is up or refused,
 * and returns the same instance. Dispose disconnects it and stops the codec, and xUnit builds a
 * new class instance per test, so each test gets a fresh pair. Camera tests write through a camera
 * class, wait until the codec has recorded the write, then read the value back through the same
 * class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Dratavia.vertical;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>The codec link and commands through VsxApi and the camera classes, against the stand-in.</summary>
    public class VsxApiTests : IDisposable
    {
        /// <summary>
        /// Null until Connect runs; tests that never call it leave it null, which Dispose checks.
        /// </summary>
        CodecStandIn.Codec codec;
        /// <summary>
        /// One link per test instance; Dispose disconnects it whether or not the test connected it.
        /// </summary>
        VsxApi api = new VsxApi();

        VsxApi Connect(string password = "", string codecPassword = "")
        {
            codec = Util.Codec("127.0.0.1", 0, "--password", codecPassword);
            api.setAddr("127.0.0.1:" + codec.ApiPort);
            api.TelnetPortNumberDebug = codec.DebugPort;
            api.HttpPortNumber = codec.HttpPort;
            api.setPassword(password);
            // Auto reconnect is turned off so that each test deals with one connect attempt, whose
            // outcome the wait below observes.
            api.allowAutoReconnect(false);
            string failed = null;
            bool up = false;
            // Handlers are attached before connect() because the outcome is raised on the connect
            // thread and may come before connect() returns.
            api.OnConnectFailed += (s, e) => failed = e.EventString;
            // The startup commands (notify callstatus...) are sent just before OnConnected.
            api.OnConnected += (s, e) => up = true;
            api.connect();
            // Ends on either outcome, so a refused password does not hold the test until timeout.
            Util.WaitFor(() => up || failed != null);
            return api;
        }

        public void Dispose()
        {
            // Runs after every test, connected or not.
            api.disconnect();
            if (codec != null) codec.Stop();
        }

        [Fact]
        public void ConnectsWithPasswordAndDisconnects()
        {
            // sender is captured to check that OnConnected passes the VsxApi itself as its sender.
            object sender = null;
            api.OnConnected += (s, e) => sender = s;
            bool down = false;
            api.OnDisconnected += (s, e) => down = true;
            // Both sides use the same password, so the link comes up.
            Connect("secret", "secret");
            Assert.True(api.isConnected);
            // The link counts as up just before OnConnected is raised on the connect thread.
            Assert.True(Util.WaitFor(() => sender != null, 5000));
            Assert.Same(api, sender);
            Assert.Equal(0x3102, api.getCodecVersion());
            // down is asserted straight after disconnect returns, so OnDisconnected must have been
            // raised by then.
            api.disconnect();
            Assert.False(api.isConnected);
            Assert.True(down);
        }

        [Fact]
        public void WrongPasswordFailsWithItsMessage()
        {
            string msg = null;
            api.OnConnectFailed += (s, e) => msg = e.EventString;
            Connect("wrong", "secret");
            // The test expects the codec's rejection text to reach the handler unchanged as
            // EventString.
            Assert.Equal("wrong password", msg);
            Assert.False(api.isConnected);
        }

        [Fact]
        public void RefusedConnectionFails()
        {
            string msg = null;
            // Port 1 on the loopback address with no codec started, so the connect is refused;
            // Connect is not used here because it would start a codec.
            api.setAddr("127.0.0.1:1");
            api.allowAutoReconnect(false);
            api.OnConnectFailed += (s, e) => msg = e.EventString;
            api.connect();
            Assert.True(Util.WaitFor(() => msg != null));
            Assert.False(api.isConnected);
        }

        [Fact]
        public void SendAndWaitReturnsTheWholeMatchingLineOrEmptyOnTimeout()
        {
            Connect();
            string reply;
            // The reply is the whole received line that contains the match text: the codec echoes
            // "hello world", which contains "world".
            Assert.True(api.SendAndWait("echo hello world", "world", 2000, out reply));
            Assert.Equal("hello world", reply);
            // No line contains "never", so after 300 ms the call returns false and sets reply to
            // the empty string, not null.
            Assert.False(api.SendAndWait("echo a", "never", 300, out reply));
            Assert.Equal("", reply);
        }

        [Fact]
        public void SetupScriptIfTakesEveryConditionAndAWaitEndsAtItsDeadline()
        {
            Connect();
            ApiScript script = new ApiScript(api);
            // Bounds each wait in the script, in milliseconds.
            script.WaitTimeout = 1000;
            List<string> said = new List<string>();
            // ECHO steps report their text through OnStatusEvent, which said collects in order.
            script.OnStatusEvent += (s, e) => said.Add(e.Status);
            // The third condition fails, so the ELSE branch runs; mixed operators are refused.
            Assert.Equal(0, script.DoCommandResponse("IF#echo a#a#AND#echo b#b#AND#echo c#x#THEN#ECHO#all#ELSE#ECHO#not all"));
            Assert.Equal(new[] { "not all" }, said);
            // DoCommandResponse returns 0 when the line ran and 1 when it is refused or a wait
            // fails; AND followed by OR in one IF is refused.
            Assert.Equal(1, script.DoCommandResponse("IF#echo a#a#AND#echo b#b#OR#echo c#c#THEN#ECHO#mixed"));

            // Other messages keep arriving past the deadline (for 8 s): the wait still ends at it.
            Thread other = new Thread(() => { for (int i = 0; i < 40; i++) { api.SendAPICommand("echo other"); Thread.Sleep(200); } });
            other.Start();
            System.Diagnostics.Stopwatch w = System.Diagnostics.Stopwatch.StartNew();
            // Sends echo a and waits for a line containing never; none comes, so the result is 1.
            Assert.Equal(1, script.DoCommandResponse("echo a#never"));
            // Finishing under 4 s rather than near 8 s shows that unrelated incoming lines do not
            // push the deadline back.
            Assert.True(w.ElapsedMilliseconds < 4000, w.ElapsedMilliseconds + " ms");
            // Joined so the sender has finished before Dispose disconnects the link.
            other.Join();
        }

        [Fact]
        public void ReadsAndWritesSystemSettings()
        {
            Connect();
            Assert.Equal("HDX 9004", api.getSystemsetting("model"));
            // A quoted value containing a space is set by a raw command, then read back both
            // through the API and from the codec's own settings table.
            api.SendAPICommand("systemsetting cameracustomgainmode \"6 db\"");
            Assert.Equal("6 db", api.getSystemsetting("cameracustomgainmode"));
            Assert.Equal("6 db", codec.Settings["cameracustomgainmode"]);
            Assert.Equal("Content", api.getCameraContent(3));
            Assert.True(api.IsCommandSupported("camera near getgencmd"));
            // pancamread is not in the codec's command list by default.
            Assert.False(api.IsCommandSupported("pancamread"));
        }

        [Fact]
        public void GenericCameraMovesStepsAndRecallsPresets()
        {
            Connect();
            Camera cam = new Camera(api, 1);
            // The position is set on the codec directly, so GetPTZPosition has known values to
            // read.
            api.SendAPICommand("camera near setposition 100 200 300");
            int p, t, z;
            Assert.True(cam.GetPTZPosition(out p, out t, out z));
            Assert.Equal(new[] { 100, 200, 300 }, new[] { p, t, z });
            // Trace: pan 100 plus a step of 50 gives 150; preset 3 then stores 150; moving left
            // and stopping leaves pan at 50; recalling preset 3 brings it back to 150.
            Assert.True(cam.PTZStep(50, 0, 0));
            Assert.True(Util.WaitFor(() => codec.Pan == 150));
            api.PresetSet(3);
            cam.PTZMove(-1, 0, 0);
            cam.PTZStop();
            Assert.True(Util.WaitFor(() => codec.Pan == 50 && codec.Moving == "stop"));
            cam.PresetGo(3);
            Assert.True(Util.WaitFor(() => codec.Pan == 150));
        }

        [Fact]
        public void JvcCameraReadsAndWritesItsRegisters()
        {
            Connect();
            JvcCamera2 cam = new JvcCamera2(api, 1);
            // Every setter is checked by its getter later, but only after the wait on the codec's
            // register table, since the writes show up there after some delay.
            cam.SetGainModeInt(2);
            cam.SetIrisPosition(300);
            cam.SetFocusPosition(368);
            cam.SetRedGain(-5);
            cam.SetBlueGain(7);
            Assert.True(Util.WaitFor(() => codec.JvcRegisters.ContainsKey("03 41")));
            Assert.Equal(2, cam.GetGainModeInt());
            Assert.Equal(300, cam.GetIrisPosition());
            Assert.Equal(368, cam.GetFocusPosition());
            Assert.Equal(-5, cam.GetRedGain());
            Assert.Equal(7, cam.GetBlueGain());
            cam.DoOneTouchWB();
            // The one-touch white balance shows up as a register write on the codec.
            Assert.True(Util.WaitFor(() => codec.JvcRegisters.ContainsKey("05 17")));
        }

        [Fact]
        public void JvcCameraOverTheDebugLinkReadsItsRegisters()
        {
            Connect();
            // This camera class is the one tested over the debug link whose port Connect set
            // through TelnetPortNumberDebug.
            JvcCamera cam = new JvcCamera(api, 1);
            cam.SetGainModeInt(3);
            Assert.True(Util.WaitFor(() => codec.JvcRegisters.ContainsKey("01 31")));
            Assert.Equal(3, cam.GetGainModeInt());
            // A factory reset that moved the output mode from 1080i 60 to 1080i 50 is undone.
            codec.JvcRegisters["01 13"] = "08";
            cam.SetFactoryDefault();
            codec.JvcRegisters["01 13"] = "18";
            // RestoreVideoOutputMode is not public, so Ui.Call invokes it by name.
            Ui.Call(cam, "RestoreVideoOutputMode");
            Assert.Equal("08", codec.JvcRegisters["01 13"]);
        }

        [Fact]
        public void SonyCameraReadsAndWritesItsRegisters()
        {
            Connect();
            SonyCamera cam = new SonyCamera(api, 1);
            cam.SetIrisPosition(17);
            cam.SetRedGain(12);
            cam.SetBlueGain(9);
            cam.SetFocusPosition(20);
            // The wait comes before the reads because the writes reach the codec's register table
            // after some delay.
            Assert.True(Util.WaitFor(() => codec.SonyRegisters.ContainsKey("48")));
            Assert.Equal(17, cam.GetIrisPosition());
            Assert.Equal(12, cam.GetRedGain());
            Assert.Equal(9, cam.GetBlueGain());
            Assert.Equal(20, cam.GetFocusPosition());
        }

        [Fact]
        public void PanasonicCameraReadsAndWritesItsRegisters()
        {
            Connect();
            // pancamread is unsupported by default (see ReadsAndWritesSystemSettings), so it is
            // added before the camera class is used.
            codec.Commands.Add("pancamread");
            PanasonicCamera cam = new PanasonicCamera(api, 1);
            cam.SetGain(-3);
            // Asserted with no wait, so the write has finished when SetGain returns; -3 is stored
            // as the byte FD, its two's-complement form.
            Assert.Equal("FD", codec.PanasonicRegisters["0107"]);
            Assert.Equal(-3, cam.GetGain());
            cam.SetRedGain(4);
            Assert.Equal(4, cam.GetRedGain());
        }

        [Fact]
        public void CallAndHangupReportCallStatus()
        {
            Connect();
            var events = new List<VsxApi.callEventArgs>();
            // Call events arrive on the link's thread, hence the lock while adding.
            api.OnCallEvent += (s, e) => { lock (events) events.Add(e); };
            api.call("10.1.1.1", "1024");
            Assert.True(Util.WaitFor(() => api.isInConference()));
            api.hangup();
            // One event for the connect and one for the hangup, in that order.
            Assert.True(Util.WaitFor(() => events.Count == 2));
            Assert.Equal("connected", events[0].Status);
            Assert.Equal("10.1.1.1", events[0].SiteAddr);
            Assert.Equal(1024, events[0].Rate);
            Assert.Equal("disconnected", events[1].Status);
            Assert.Equal(16, events[1].Cause);
            Assert.False(api.isInConference());
        }

        [Fact]
        public void SnapshotIsTheCodecsJpegWhileVideoOnWebIsOn()
        {
            Connect();
            codec.CameraColor = Color.Blue;
            string f = Path.Combine(Util.TempDir(), "cam.jpg");
            Assert.False(api.getVideoOnWebEnabled());
            // While video on web is off, getCamSnapshot returns false.
            Assert.False(api.getCamSnapshot(f));
            api.enableVideoOnWeb(true);
            api.jpegSnapshotHiRes();
            Assert.True(api.getVideoOnWebEnabled());
            Assert.True(api.getCamSnapshot(f));
            using (Bitmap b = new Bitmap(f))
            {
                // Width 640 and a strongly blue pixel show the file is the codec's picture in
                // CameraColor; the threshold of 200 rather than 255 allows for JPEG compression
                // losses.
                Assert.Equal(640, b.Width);
                Assert.True(b.GetPixel(10, 10).B > 200);
            }
        }

        [Fact]
        public void NotificationLinesRaiseTheirEvents()
        {
            // A VsxApi that never connects: lines go straight to ParseNotification, so no codec is
            // needed.
            VsxApi a = new VsxApi();
            VsxApi.contentEventArgs content = null;
            VsxApi.vsxSleepEventArgs sleep = null;
            string name = null;
            bool reboot = false;
            VsxApi.callEventArgs call = null;
            a.OnContentEvent += (s, e) => content = e;
            a.OnVSXSleepEvent += (s, e) => sleep = e;
            a.OnSystemNameEvent += (s, e) => name = e.SystemName;
            a.OnRebootEvent += s => reboot = true;
            a.OnCallEvent += (s, e) => call = e;
            a.ParseNotification("notification:content:near:2:laptop:start");
            a.ParseNotification("sleep");
            a.ParseNotification("systemname \"Room A\"");
            a.ParseNotification("notification:reboot");
            // The test expects this callstatus line to raise no OnCallEvent, which the Null assert
            // below checks.
            a.ParseNotification("notification:callstatus:outgoing:4:Far:10.0.0.9:connected");
            Assert.True(content.Starting);
            Assert.True(a.isSendingContent);
            Assert.True(sleep.IsSleeping);
            Assert.Equal("Room A", name);
            Assert.True(reboot);
            Assert.Null(call);
            // ScreenName turns a vsxScreen value into the screen name sent to the codec, here
            // tpmain.
            Assert.Equal("tpmain", VsxApi.ScreenName(VsxApi.vsxScreen.vsTpMain));
        }
    }
}
