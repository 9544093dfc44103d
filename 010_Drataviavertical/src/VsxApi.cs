/*
 * Talks to one codec over its text command link. connect builds a TelnetPort for the current host
 * and port and hands it to the ConnectionManager. port_OnEvent receives each line from the port,
 * resets the manager's timer, raises OnRawEvent, feeds the Link waiter and parses notifications
 * into typed events. Commands go out without waiting through SendAPICommand, or are paired with a
 * reply line through SendAndWait, which getSystemsetting, IsCommandSupported and the screen
 * methods build on. A second, optional link on TelnetPortNumberDebug works the same way for debug
 * commands, and HTTP requests fetch snapshots and pages from the codec's web server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace Dratavia.vertical
{
    /// <summary>
    /// The command API of one codec. It owns the ConnectionManager and the TelnetPort of the API
    /// link (and a second pair for the debug link), turns the codec's lines into events and offers
    /// the commands the camera, directory and room classes use.
    /// </summary>
    public class VsxApi
    {
        #region Nested types and events
        /// <summary>
        /// ScreenName turns each member into the name sent to and read from the codec, so the
        /// member names matter; getCurrentScreen also returns NULL when no known name comes back.
        /// </summary>
        public enum vsxScreen { vsNone, vsBlank, vsBlack, vsMain, vsTpMain, vs6Button, vs9Button, vs12Button, vsConnect, vsRecents,
            NULL, SPLASH_SCREEN, HOME, NOT_INITALIZED, SCREENSAVER, RESTART };

        public delegate void cmEvent(object sender, ConnectionManager.cmEventArgs ev);
        public event cmEvent OnConnected;
        public event cmEvent OnConnectFailed;
        public event cmEvent OnDisconnected;

        public class rawEventArgs : EventArgs
        {
            private string _s;
            public rawEventArgs(string s) { _s = s; }
            public string String_event { get { return _s; } }
        }
        public delegate void rawEvent(object sender, rawEventArgs ev);
        public event rawEvent OnRawEvent;
        public event rawEvent OnRawDebugEvent;

        public class callEventArgs : EventArgs
        {
            public string Status, SiteAddr, SiteName;
            public int Cause, Rate;
        }
        public delegate void callEvent(object sender, callEventArgs ev);
        public event callEvent OnCallEvent;

        public class systemNameEventArgs : EventArgs
        {
            public string SystemName;
        }
        public delegate void systemNameEvent(object sender, systemNameEventArgs ev);
        public event systemNameEvent OnSystemNameEvent;

        public class versionEventArgs : EventArgs
        {
            public string Version;
        }
        public delegate void versionEvent(object sender, versionEventArgs ev);
        public event versionEvent OnVersionEvent;

        public delegate void rebootEvent(object sender);
        public event rebootEvent OnRebootEvent;

        public class contentEventArgs : EventArgs
        {
            public string Name, Near, Source;
            public bool Starting;
        }
        public delegate void contentEvent(object sender, contentEventArgs ev);
        public event contentEvent OnContentEvent;

        public class vsxSleepEventArgs : EventArgs
        {
            public bool IsSleeping;
        }
        public delegate void vsxSleepEvent(object sender, vsxSleepEventArgs ev);
        public event vsxSleepEvent OnVSXSleepEvent;
        #endregion

        /// <summary>
        /// Port used when the address names none. A setting, so programs that cannot set the
        /// port can still be pointed at another one.
        /// </summary>
        public static int DefaultTelnetPortNumber = 24;

        private string host = "";
        private string password = "";
        private bool skipStartupCommands = false;
        private ConnectionManager cm = new ConnectionManager();
        private TelnetPort port;
        private Link main = new Link();
        private ConnectionManager debugCm;
        private TelnetPort debugPort;
        private Link debug = new Link();
        /// <summary>
        /// Either outcome of a debug connection sets this event, so connectDebug stops waiting on
        /// success or failure, not only on its timeout.
        /// </summary>
        private ManualResetEvent debugDone = new ManualResetEvent(false);
        /// <summary>
        /// Caches IsCommandSupported answers by command text; it is emptied on each new connection.
        /// </summary>
        private Dictionary<string, bool> supported = new Dictionary<string, bool>();
        /// <summary>
        /// Maps a call id, field 3 of a callstatus notification, to that call's latest status;
        /// isInConference looks for any "connected" value.
        /// </summary>
        private Dictionary<string, string> calls = new Dictionary<string, string>();
        /// <summary>
        /// Set by getVersion; only while it is set does a version line raise OnVersionEvent, and
        /// that happens once.
        /// </summary>
        private bool versionRequested = false;
        private bool sleeping = false;
        private bool sendingContent = false;
        private HdxWeb web;

        public int HttpPortNumber { get; set; }
        public int TelnetPortNumber { get; set; }
        public int TelnetPortNumberDebug { get; set; }
        /// <summary>
        /// Assigned values are discarded.
        /// </summary>
        public int CharDelay { set { } }
        public string Address { get { return host; } }
        public bool isConnected { get { return cm.isConnected; } }
        public bool isSleeping { get { return sleeping; } }
        public bool isSendingContent { get { return sendingContent; } }
        public bool SkipStartupCommands
        {
            // Kept here for ports made later and for the startup commands in cm_OnConnected, and
            // passed on to the connection manager.
            set { skipStartupCommands = value; cm.SkipStartupCommands = value; }
        }

        public VsxApi()
        {
            HttpPortNumber = 80;
            // The static default is read only when the object is made, so changing it later
            // affects only VsxApi objects created afterwards.
            TelnetPortNumber = DefaultTelnetPortNumber;
            TelnetPortNumberDebug = 23;
            cm.OnConnected += new ConnectionManager.cmEvent(cm_OnConnected);
            cm.OnConnectFailed += delegate(object s, ConnectionManager.cmEventArgs ev) { if (OnConnectFailed != null) OnConnectFailed(this, ev); };
            cm.OnDisconnected += delegate(object s, ConnectionManager.cmEventArgs ev) { if (OnDisconnected != null) OnDisconnected(this, ev); };
        }

        /// <summary>
        /// Sets the codec's address; "host:port" also sets the API port.
        /// </summary>
        public void setAddr(string addr)
        {
            // With "codec1:2424" the port becomes 2424 and the host "codec1"; with no colon, or
            // one at index 0, the whole string becomes the host and the port is left as it was. A
            // non-numeric part after the colon makes int.Parse throw.
            int colon = addr.LastIndexOf(':');
            if (colon > 0)
            {
                TelnetPortNumber = int.Parse(addr.Substring(colon + 1));
                addr = addr.Substring(0, colon);
            }
            host = addr;
        }

        public void setPassword(string pw)
        {
            password = pw;
            // The password is also kept here for the debug link and the web requests.
            cm.setPassword(pw);
        }

        public void allowAutoReconnect(bool b) { cm.AllowAutoReconnect = b; }
        public void enableHeartbeat(bool b) { cm.enableHeartbeat(b); }

        public void connect()
        {
            // A port is bound to one address; a new one is made only when the address changed.
            if (port == null || port.Address != host || portNumber != TelnetPortNumber)
            {
                port = new TelnetPort(host, TelnetPortNumber);
                // Recording the number the port was built with means a later change to
                // TelnetPortNumber also builds a new port, even for the same host.
                portNumber = TelnetPortNumber;
                port.SkipStartupCommands = skipStartupCommands;
                // Handlers are attached only to a newly built port, so reconnecting with the same
                // port does not subscribe them twice.
                port.OnEvent += new VsxPort.portEvent(port_OnEvent);
                port.OnVersion += new VsxPort.portEvent(port_OnVersion);
                cm.setPort(port);
            }
            cm.startConnect();
        }
        private int portNumber;

        public void disconnect()
        {
            // The debug link is closed first, and only if it is up; it never reconnects on its
            // own.
            if (debugCm != null && debugCm.isConnected)
                debugCm.disconnect();
            cm.disconnect();
        }

        private void cm_OnConnected(object sender, ConnectionManager.cmEventArgs ev)
        {
            // Drops answers cached on the previous connection; supported is locked here as in
            // every other use.
            lock (supported) supported.Clear();
            calls.Clear();
            sleeping = false;
            sendingContent = false;
            // These requests ask for the call status, content and sleep notifications that
            // ParseNotification handles; with SkipStartupCommands set, none is sent.
            if (!skipStartupCommands)
            {
                SendAPICommand("notify callstatus");
                SendAPICommand("notify content");
                SendAPICommand("sleep register");
            }
            // OnConnected is raised after the reset and the requests, so its handlers see cleared
            // state.
            if (OnConnected != null)
                OnConnected(this, ev);
        }

        #region Lines from the codec
        private void port_OnVersion(object sender, VsxPort.portEventArgs ev)
        {
            // Version lines also feed the waiter, so SendAndWait can match them too.
            main.Feed(ev.EventString);
            if (versionRequested && OnVersionEvent != null)
            {
                // The flag is cleared before the event is raised, so only the first version line
                // after getVersion becomes an event.
                versionRequested = false;
                versionEventArgs a = new versionEventArgs();
                a.Version = ev.EventString.Substring(8).Trim(' ', '"');
                OnVersionEvent(this, a);
            }
        }

        private void port_OnEvent(object sender, VsxPort.portEventArgs ev)
        {
            string s = ev.EventString;
            // Every line received resets the connection manager's timer.
            cm.resetTimer();
            if (OnRawEvent != null)
                OnRawEvent(this, new rawEventArgs(s));
            main.Feed(s);
            ParseNotification(s);
        }

        /// <summary>
        /// Turns a notification line into its event.
        /// </summary>
        internal void ParseNotification(string s)
        {
            if (s.StartsWith("notification:callstatus:"))
            {
                // A line such as notification:callstatus:a:34:RoomB:5551:connected:1920:16 gives
                // call id 34, site RoomB, address 5551, status connected, rate 1920 and cause 16;
                // lines with fewer than nine fields are ignored.
                string[] f = s.Split(':');
                if (f.Length < 9)
                    return;
                callEventArgs c = new callEventArgs();
                c.SiteName = f[4];
                c.SiteAddr = f[5];
                c.Status = f[6];
                // TryParse leaves 0 in Rate or Cause when the field is not a number.
                int.TryParse(f[7], out c.Rate);
                int.TryParse(f[8], out c.Cause);
                // Updated under the same lock that isInConference reads with.
                lock (calls) calls[f[3]] = c.Status;
                if (OnCallEvent != null)
                    OnCallEvent(this, c);
            }
            else if (s.StartsWith("notification:content:"))
            {
                // notification:content:<near|far>:<source>:<name>:<start|stop>
                string[] f = s.Split(':');
                if (f.Length < 6)
                    return;
                contentEventArgs c = new contentEventArgs();
                c.Near = f[2];
                c.Source = f[3];
                c.Name = f[4];
                c.Starting = f[5] == "start";
                // Only near content changes isSendingContent; far content still raises the event.
                if (c.Near == "near")
                    sendingContent = c.Starting;
                if (OnContentEvent != null)
                    OnContentEvent(this, c);
            }
            else if (s.StartsWith("systemname "))
            {
                systemNameEventArgs n = new systemNameEventArgs();
                // Substring(11) drops the "systemname " prefix, then spaces and quotes are trimmed
                // from both ends.
                n.SystemName = s.Substring(11).Trim(' ', '"');
                if (OnSystemNameEvent != null)
                    OnSystemNameEvent(this, n);
            }
            else if (s == "sleep" || s == "wake")
            {
                sleeping = s == "sleep";
                vsxSleepEventArgs a = new vsxSleepEventArgs();
                a.IsSleeping = sleeping;
                if (OnVSXSleepEvent != null)
                    OnVSXSleepEvent(this, a);
            }
            else if (s == "notification:reboot")
            {
                if (OnRebootEvent != null)
                    OnRebootEvent(this);
            }
        }

        private void debugPort_OnEvent(object sender, VsxPort.portEventArgs ev)
        {
            if (OnRawDebugEvent != null)
                OnRawDebugEvent(this, new rawEventArgs(ev.EventString));
            // Debug lines feed their own waiter, separate from the API link's.
            debug.Feed(ev.EventString);
        }
        #endregion

        #region Commands
        public void SendAPICommand(string cmd)
        {
            // While disconnected, the command is dropped and nothing is reported.
            if (cm.isConnected)
                port.Send(cmd);
        }

        /// <summary>
        /// Sends a command and waits for the first later line that contains match; reply is that
        /// whole line, or "" when none came within ms milliseconds.
        /// </summary>
        public bool SendAndWait(string cmd, string match, int ms, out string reply)
        {
            // When disconnected, a null port is passed, and Link returns false at once with reply
            // "".
            return main.SendAndWait(cm.isConnected ? port : null, cmd, match, ms, out reply);
        }

        public void connectDebug()
        {
            // The manager is made once and reused; it skips startup commands and has no heartbeat
            // and no automatic reconnect.
            if (debugCm == null)
            {
                debugCm = new ConnectionManager();
                debugCm.SkipStartupCommands = true;
                debugCm.enableHeartbeat(false);
                debugCm.AllowAutoReconnect = false;
                debugCm.OnConnected += delegate { debugDone.Set(); };
                debugCm.OnConnectFailed += delegate { debugDone.Set(); };
            }
            if (debugCm.isConnected)
                return;
            // The debug port is rebuilt only when the host has changed; otherwise the existing one
            // is reused.
            if (debugPort == null || debugPort.Address != host)
            {
                debugPort = new TelnetPort(host, TelnetPortNumberDebug);
                debugPort.OnEvent += new VsxPort.portEvent(debugPort_OnEvent);
                debugCm.setPort(debugPort);
            }
            debugCm.setPassword(password);
            // Resetting before startConnect keeps a signal left over from an earlier attempt from
            // ending this wait early.
            debugDone.Reset();
            debugCm.startConnect();
            // Blocks the caller for up to 15 seconds and returns whether or not the link came up.
            debugDone.WaitOne(15000);
        }

        public void SendDebugCommand(string cmd)
        {
            if (debugCm != null && debugCm.isConnected)
                debugPort.Send(cmd);
        }

        public bool SendAndWaitDebug(string cmd, string match, int ms, out string reply)
        {
            return debug.SendAndWait(debugCm != null && debugCm.isConnected ? debugPort : null, cmd, match, ms, out reply);
        }

        /// <summary>
        /// Value of a system setting, trimmed of spaces and quotes; "" when there is no answer.
        /// </summary>
        public string getSystemsetting(string name)
        {
            string reply;
            string match = "systemsetting " + name;
            if (!SendAndWait("systemsetting get " + name, match, 3000, out reply))
                return "";
            // For name "uiready", a reply line "systemsetting uiready yes" gives "yes": the text
            // after the match, with spaces and quotes trimmed.
            return reply.Substring(reply.IndexOf(match) + match.Length).Trim(' ', '"');
        }

        public bool IsCommandSupported(string cmd)
        {
            lock (supported)
            {
                bool b;
                // A cached answer returns without asking the codec; the lock is released before
                // the query, so a slow query does not hold up other lookups.
                if (supported.TryGetValue(cmd, out b))
                    return b;
            }
            string reply;
            bool ok = SendAndWait("help " + cmd, "help " + cmd, 3000, out reply);
            // A timeout returns false without caching anything, so the next call asks again.
            if (!ok)
                return false;
            // Any reply that lacks "command not found" counts as supported.
            bool result = reply.IndexOf("command not found") == -1;
            lock (supported) supported[cmd] = result;
            return result;
        }

        public string getCameraContent(int cam)
        {
            // Camera 1 reads "cameracontent" and camera n above 1 reads "cameracontent" followed
            // by n-1, so camera 3 reads "cameracontent2".
            return getSystemsetting(cam == 1 ? "cameracontent" : "cameracontent" + (cam - 1));
        }

        public vsxScreen getCurrentScreen()
        {
            string reply;
            if (!SendAndWait("screen", "screen: ", 3000, out reply))
                return vsxScreen.NULL;
            // The 8 skips "screen: "; the rest is compared with each member's ScreenName, and an
            // unknown name gives NULL.
            string name = reply.Substring(reply.IndexOf("screen: ") + 8).Trim();
            foreach (vsxScreen s in Enum.GetValues(typeof(vsxScreen)))
                if (ScreenName(s) == name)
                    return s;
            return vsxScreen.NULL;
        }

        public void gotoScreen(vsxScreen s)
        {
            SendAPICommand("screen " + ScreenName(s));
        }

        /// <summary>
        /// With wait set, returns once the codec confirms the new screen (or after 3 s).
        /// </summary>
        public void gotoScreen(vsxScreen s, bool wait)
        {
            string reply;
            if (wait)
                SendAndWait("screen " + ScreenName(s), "screen: " + ScreenName(s), 3000, out reply);
            else
                gotoScreen(s);
        }

        /// <summary>
        /// The codec's name of a screen: vsTpMain is "tpmain", SPLASH_SCREEN "splash_screen".
        /// </summary>
        internal static string ScreenName(vsxScreen s)
        {
            string n = s.ToString();
            // Lower-cased after dropping "vs": vs6Button becomes "6button", and HOME becomes
            // "home".
            return (n.StartsWith("vs") ? n.Substring(2) : n).ToLower();
        }

        public bool isInConference()
        {
            // True while any call's last reported status is "connected".
            lock (calls) return calls.ContainsValue("connected");
        }

        public void PresetSet(int n) { SendAPICommand("preset near set " + n); }
        public void PresetGo(int n) { SendAPICommand("preset near go " + n); }
        public void call(string addr, string speed) { SendAPICommand("dial manual " + speed + " " + addr); }
        public void hangup() { SendAPICommand("hangup all"); }
        public void getSystemName() { SendAPICommand("systemname get"); }

        public void getVersion()
        {
            versionRequested = true;
            SendAPICommand("version");
        }

        public int getCodecVersion()
        {
            try
            {
                return cm.getCodecVersion();
            }
            catch (Exception)
            {
                // A version part too large to read.
                return 0;
            }
        }

        public void micSwap() { SendAPICommand("micswap"); }
        public bool getTpApiMode() { return getSystemsetting("tpapimode") == "on"; }
        public bool isUIReady() { return getSystemsetting("uiready") == "yes"; }
        public string getTpDnDTime() { return getSystemsetting("tpdndtime"); }
        public string getSystemIPAddress() { return getSystemsetting("ipaddress"); }
        #endregion

        #region Snapshots and web pages
        public void jpegSnapshotHiRes() { SendAPICommand("systemsetting snapshotsize high"); }
        public void jpegSnapshotNormal() { SendAPICommand("systemsetting snapshotsize normal"); }
        public bool getVideoOnWebEnabled() { return getSystemsetting("videoonweb") == "on"; }
        public void enableVideoOnWeb(bool b) { SendAPICommand("systemsetting videoonweb " + (b ? "on" : "off")); }

        private string WebRoot()
        {
            return "http://" + host + (HttpPortNumber == 80 ? "" : ":" + HttpPortNumber) + "/";
        }

        /// <summary>
        /// Saves the codec's current camera picture, a JPEG from its web server, to file.
        /// </summary>
        public bool getCamSnapshot(string file)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(WebRoot() + "a_snapshot.jpg");
                // Uses the saved codec password with the fixed user name admin.
                req.Credentials = new NetworkCredential("admin", password);
                req.Timeout = 10000;
                using (WebResponse rsp = req.GetResponse())
                using (Stream s = rsp.GetResponseStream())
                using (FileStream f = File.Create(file))
                    s.CopyTo(f);
                return true;
            }
            catch (Exception e)
            {
                // Any failure, whether in the request or in writing the file, is logged and
                // reported as false.
                log.Log("getCamSnapshot: " + e.Message);
                return false;
            }
        }

        public void loadWebPage(object webBrowser, string page)
        {
            // Created on first use and reused for later pages.
            if (web == null)
                web = new HdxWeb();
            web.LoadPage(webBrowser, WebRoot() + page, password);
        }
        #endregion

        /// <summary>
        /// One link's waiter: SendAndWait arms it before sending, the line handler feeds it.
        /// </summary>
        private class Link
        {
            /// <summary>
            /// busy allows one exchange at a time per link, while lock(this) guards match and found
            /// between the waiting sender and Feed.
            /// </summary>
            private object busy = new object();
            private string match;
            private string found;
            private AutoResetEvent got = new AutoResetEvent(false);

            public bool SendAndWait(VsxPort p, string cmd, string m, int ms, out string reply)
            {
                reply = "";
                if (p == null)
                    return false;
                lock (busy)
                {
                    // The waiter is armed before the command goes out, so a reply that arrives
                    // right after sending cannot be missed.
                    lock (this) { match = m; found = null; got.Reset(); }
                    p.Send(cmd);
                    // The wait's result is not used; found decides, so a match that lands just as
                    // the time runs out still counts.
                    got.WaitOne(ms);
                    lock (this)
                    {
                        // Clearing match disarms the waiter, so later lines are not recorded.
                        match = null;
                        reply = found ?? "";
                        return found != null;
                    }
                }
            }

            public void Feed(string line)
            {
                lock (this)
                {
                    // Only the first matching line is kept; when no exchange is waiting, lines
                    // pass through untouched.
                    if (match != null && found == null && line.Contains(match))
                    {
                        found = line.Trim();
                        got.Set();
                    }
                }
            }
        }
    }
}
