// Stand-in for the codec device (a video codec of a telepresence room). It is not the device: it
// answers the telnet API port, the debug port and the web server the programs use, from its own
// in-memory state, so the programs can be run and tested on this machine.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace CodecStandIn
{
    public partial class Codec
    {
        public string Address = "127.0.0.1";
        public int ApiPort = 24, DebugPort = 23, HttpPort = 80;
        public string Password = "";
        public string Version = "3.1.0.2";
        public string SystemName = "Codec";
        public Color CameraColor = Color.Gray;
        /// <summary>Commands that "help" reports as supported.</summary>
        public HashSet<string> Commands = new HashSet<string> { "camera near getgencmd", "tpxcamcommand", "contentsplash", "tpapimode", "ismcu callid" };
        /// <summary>Seats whose calibration fails.</summary>
        public HashSet<string> FailSeats = new HashSet<string>();

        public Dictionary<string, string> Settings = new Dictionary<string, string>
        {
            { "model", "HDX 9004" }, { "primarycamera", "1" }, { "modelcamera1", "Dratavia EagleEye" },
            { "cameracontent", "People" }, { "cameracontent1", "People" }, { "cameracontent2", "Content" }, { "cameracontent3", "People" },
            { "telepresence", "FLEX" }, { "videoonweb", "off" }, { "snapshotsize", "normal" }, { "camerauserconfig", "default" },
            { "monitor1videoout", "4:3" }, { "monitoroutputsignal", "dvi" }, { "dviresolution", "1920x1080p" }, { "hdaccelerator", "" },
        };
        public int Pan, Tilt, Zoom;
        public string Moving = "stop";
        public Dictionary<int, int[]> Presets = new Dictionary<int, int[]>();
        public Dictionary<string, string> JvcRegisters = new Dictionary<string, string>();
        public Dictionary<string, string> SonyRegisters = new Dictionary<string, string>();
        public Dictionary<string, string> PanasonicRegisters = new Dictionary<string, string>();
        public Dictionary<int, string> CameraSlots = new Dictionary<int, string>();
        public int SelectedCamera = 1;
        public string Screen = "main";
        /// <summary>Calls by id: address and status.</summary>
        public Dictionary<int, string[]> Calls = new Dictionary<int, string[]>();
        public bool SendingContent;
        public List<string> Log = new List<string>();
        public List<string> DebugLog = new List<string>();

        private TcpListener api, debug;
        private List<Session> sessions = new List<Session>();
        private int nextCall = 1;

        public static void Main(string[] args)
        {
            Codec c = new Codec();
            for (int i = 0; i + 1 < args.Length; i += 2)
                c.Option(args[i], args[i + 1]);
            c.Start();
            Console.WriteLine("Codec stand-in on " + c.Address + ": API " + c.ApiPort + ", debug " + c.DebugPort + ", web " + c.HttpPort);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Option(string name, string value)
        {
            switch (name)
            {
                case "--addr": Address = value; break;
                case "--api": ApiPort = int.Parse(value); break;
                case "--debug": DebugPort = int.Parse(value); break;
                case "--http": HttpPort = int.Parse(value); break;
                case "--password": Password = value; break;
                case "--version": Version = value; break;
                case "--name": SystemName = value; break;
                case "--color": CameraColor = ColorTranslator.FromHtml("#" + value); break;
                case "--camera": Settings["modelcamera1"] = value; break;
                case "--model": Settings["model"] = value; break;
                case "--command": Commands.Add(value); break;
                case "--fail-seat": FailSeats.Add(value); break;
                case "--directory": DirectoryXml = File.ReadAllText(value); break;
                case "--data": LoadData(value); break;
                default: throw new ArgumentException("unknown option " + name);
            }
        }

        public void Start()
        {
            IPAddress ip = IPAddress.Parse(Address);
            api = new TcpListener(ip, ApiPort);
            api.Start();
            new Thread(() => Accept(api, false)) { IsBackground = true }.Start();
            debug = new TcpListener(ip, DebugPort);
            debug.Start();
            new Thread(() => Accept(debug, true)) { IsBackground = true }.Start();
            StartWeb();
        }

        public void Stop()
        {
            api.Stop();
            debug.Stop();
            StopWeb();
            lock (sessions)
                foreach (Session s in sessions.ToArray())
                    s.Close();
        }

        private void Accept(TcpListener l, bool isDebug)
        {
            try
            {
                while (true)
                {
                    TcpClient c = l.AcceptTcpClient();
                    new Thread(() => Serve(new Session(c, isDebug))) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }

        /// <summary>One telnet connection.</summary>
        private class Session
        {
            public TcpClient Client;
            public NetworkStream Stream;
            public bool IsDebug;
            public HashSet<string> Notify = new HashSet<string>();
            public Session(TcpClient c, bool d) { Client = c; Stream = c.GetStream(); IsDebug = d; }
            public void Write(string s)
            {
                byte[] b = Encoding.ASCII.GetBytes(s);
                lock (this)
                {
                    try { Stream.Write(b, 0, b.Length); } catch (Exception) { }
                }
            }
            public void Line(string s) { Write(s + "\r\n"); }
            public void Close() { try { Client.Close(); } catch (Exception) { } }
        }

        private void Serve(Session s)
        {
            try
            {
                s.Stream.Write(new byte[] { 0xFF, 0xFB, 0x01 }, 0, 3);
                Thread.Sleep(400);
                LineReader r = new LineReader(s.Stream);
                if (Password.Length > 0)
                {
                    s.Write("Password:");
                    string pw = r.ReadLine();
                    if (pw != Password)
                    {
                        s.Write("Login incorrect - password failed\r\n".PadRight(200));
                        Thread.Sleep(500);
                        s.Close();
                        return;
                    }
                }
                string banner = (s.IsDebug ? "Debug shell\r\n" : "Hi, my name is: " + SystemName + "\r\n") +
                    "Model:               HDX\r\nSoftware Version:    Release " + Version + " - " + Version + "\r\n";
                s.Write(banner.PadRight(210) + "\r\n");
                lock (sessions) sessions.Add(s);
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    if (line.Length == 0)
                        continue;
                    if (line == "exit")
                        break;
                    lock (this)
                    {
                        if (s.IsDebug) { DebugLog.Add(line); DebugCommand(s, line); }
                        else { Log.Add(line); Command(s, line); }
                    }
                }
            }
            catch (Exception) { }
            lock (sessions) sessions.Remove(s);
            s.Close();
        }

        /// <summary>Reads CR or LF ended lines, dropping telnet IAC sequences.</summary>
        private class LineReader
        {
            private Stream stream;
            private bool lastCr;
            public LineReader(Stream s) { stream = s; }
            public string ReadLine()
            {
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    int b = stream.ReadByte();
                    if (b < 0)
                        return sb.Length > 0 ? sb.ToString() : null;
                    if (b == 0xFF) { stream.ReadByte(); stream.ReadByte(); continue; }
                    if (b == '\n' && lastCr) { lastCr = false; continue; }
                    lastCr = b == '\r';
                    if (b == '\r' || b == '\n')
                        return sb.ToString();
                    if (b != 0)
                        sb.Append((char)b);
                }
            }
        }

        private void Broadcast(string kind, string text)
        {
            lock (sessions)
                foreach (Session s in sessions)
                    if (!s.IsDebug && (kind == null || s.Notify.Contains(kind)))
                        s.Line(text);
        }

        private static string Unquote(string s) { return s.Trim().Trim('"'); }

        private void Command(Session s, string line)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Match m;
            if (ImportLine(s, line) || DirectoryCommand(s, line))
                return;
            switch (w[0])
            {
                case "version":
                    s.Line("version \"Release " + Version + " - " + Version + "\"");
                    return;
                case "echo":
                    s.Line(line.Length > 5 ? line.Substring(5) : "");
                    return;
                case "help":
                    string cmd = line.Substring(5).Trim();
                    s.Line("help " + cmd + (Commands.Contains(cmd) ? " supported" : " command not found"));
                    return;
                case "systemsetting":
                    if (w.Length >= 3 && w[1] == "get")
                    {
                        string v;
                        Settings.TryGetValue(w[2], out v);
                        s.Line("systemsetting " + w[2] + " " + (v ?? ""));
                    }
                    else if (w.Length >= 3)
                    {
                        Settings[w[1]] = Unquote(line.Substring(line.IndexOf(w[1]) + w[1].Length));
                        s.Line("systemsetting " + w[1] + " " + Settings[w[1]]);
                    }
                    return;
                case "systemname":
                    s.Line("systemname \"" + SystemName + "\"");
                    return;
                case "screen":
                    if (w.Length == 1) { s.Line("screen: " + Screen); return; }
                    if (w[1] == "register" || w[1] == "unregister") { s.Line("screen " + w[1] + "ed"); return; }
                    Screen = w[1];
                    s.Line("screen: " + Screen);
                    return;
                case "sleep":
                    s.Line("sleep " + (w.Length > 1 ? w[1] + "ed" : ""));
                    return;
                case "notify":
                case "nonotify":
                    if (w.Length < 2) return;
                    bool on = w[0] == "notify";
                    if (on && s.Notify.Contains(w[1]))
                        s.Line("info: event/notification already active:" + w[1]);
                    else
                        s.Line(w[0] + " " + w[1] + " success");
                    if (on) s.Notify.Add(w[1]); else s.Notify.Remove(w[1]);
                    return;
                case "volume":
                    s.Line("volume " + (w.Length > 1 ? w[1] : ""));
                    return;
                case "dial":
                    // dial manual <speed> <address> [type]
                    if (w.Length >= 4)
                    {
                        // The call is stored and announced as connected at once, with no network
                        // call placed and no ringing or connecting states, unlike a real codec,
                        // which reaches connected only after the far end answers.
                        int id = nextCall++;
                        Calls[id] = new[] { w[3], "connected", w[2] };
                        Broadcast("callstatus", "notification:callstatus:outgoing:" + id + ":" + w[3] + ":" + w[3] + ":connected:" + w[2] + ":0:videocall");
                    }
                    return;
                case "hangup":
                    foreach (KeyValuePair<int, string[]> c in Calls.ToArray())
                    {
                        Calls.Remove(c.Key);
                        Broadcast("callstatus", "notification:callstatus:outgoing:" + c.Key + ":" + c.Value[0] + ":" + c.Value[0] + ":disconnected:" + c.Value[2] + ":16:videocall");
                    }
                    return;
                case "preset":
                    // preset near set|go <n>
                    if (w.Length == 4 && w[1] == "near" && int.TryParse(w[3], out int n))
                    {
                        if (w[2] == "set") Presets[n] = new[] { Pan, Tilt, Zoom };
                        else if (w[2] == "go" && Presets.ContainsKey(n)) { Pan = Presets[n][0]; Tilt = Presets[n][1]; Zoom = Presets[n][2]; }
                        s.Line("preset near " + w[2] + " " + n);
                    }
                    return;
                case "vcbutton":
                    // "vcbutton play" starts content, as the room's laptop or remote does.
                    if (!SendingContent && w.Length > 1 && w[1] == "play")
                        StartContent();
                    else if (SendingContent && w.Length > 1 && w[1] == "stop")
                    {
                        SendingContent = false;
                        Broadcast("content", "notification:content:near:2:content:stop");
                    }
                    return;
                case "reboot":
                    Broadcast(null, "notification:reboot");
                    // Reboot here only sends the notification and drops the telnet sessions after
                    // 300 ms, while the listeners, settings and Calls stay as they were, whereas a
                    // real codec restarts and cannot be reached while it boots.
                    new Thread(() => { Thread.Sleep(300); lock (sessions) foreach (Session x in sessions.ToArray()) x.Close(); }).Start();
                    return;
                case "tpxcamcommand":
                    // tpxcamcommand set <i> <value> | tpxcamcommand get <i>
                    if (w.Length >= 3 && int.TryParse(w[2], out int slot))
                    {
                        if (w[1] == "set")
                            CameraSlots[slot] = line.Substring(line.IndexOf(w[2], 18) + w[2].Length).Trim();
                        else
                            s.Line("tpxcamcommand " + slot + " " + (CameraSlots.ContainsKey(slot) ? CameraSlots[slot] : ""));
                    }
                    return;
                case "pancamread":
                case "pancamwrite":
                    if (w.Length >= 3)
                    {
                        if (w[0] == "pancamwrite" && w.Length >= 4) { PanasonicRegisters[w[2]] = w[3]; s.Line(line.Trim()); }
                        else if (w[0] == "pancamread") s.Line(line.Trim() + " " + (PanasonicRegisters.ContainsKey(w[2]) ? PanasonicRegisters[w[2]] : "00"));
                    }
                    return;
                case "camera":
                    Camera(s, line, w);
                    return;
                case "multisite":
                    Multisite(line, w);
                    return;
            }
            if ((m = Regex.Match(line, "^(\\w+)( |$)")).Success && !Commands.Contains(m.Groups[1].Value))
                s.Line("error: command not found");
        }

        private void Camera(Session s, string line, string[] w)
        {
            if (w.Length < 3) return;
            if (w[1] == "near" && int.TryParse(w[2], out int cam)) { SelectedCamera = cam; return; }
            switch (w[2])
            {
                case "getposition":
                    s.Line("camera near position " + Pan + " " + Tilt + " " + Zoom);
                    return;
                case "setposition":
                    Pan = int.Parse(w[3]); Tilt = int.Parse(w[4]); Zoom = int.Parse(w[5]);
                    return;
                case "move":
                    // Each move shifts the stored position by a fixed 100 at once, and "stop"
                    // changes nothing but Moving, whereas a real camera keeps moving until it is
                    // told to stop.
                    Moving = w[3];
                    if (Moving == "left") Pan -= 100; else if (Moving == "right") Pan += 100;
                    else if (Moving == "up") Tilt += 100; else if (Moving == "down") Tilt -= 100;
                    else if (Moving == "zoom+") Zoom += 100; else if (Moving == "zoom-") Zoom -= 100;
                    return;
                case "setgencmd":
                    SetGenCmd(w.Skip(3).ToArray());
                    return;
                case "getgencmd":
                    string r = GetGenCmd(w.Skip(3).ToArray());
                    if (r != null) s.Line("camera near getgencmd " + w[3] + " " + r);
                    return;
            }
        }

        /// <summary>Stores a camera register write: n len 8x ... (JVC) or n len 81 01 ... ff (VISCA).</summary>
        private void SetGenCmd(string[] b)
        {
            if (b.Length < 4) return;
            // Register writes are only stored so that later reads can return them, and nothing in
            // the picture or the position changes, as it would on a real camera.
            string[] data = b.Skip(2).ToArray();
            if (data[0] == "81")
            {
                // VISCA: 81 01 04 <reg> <bytes> ff, pan/tilt 81 01 06 02 <speeds> <8 nibbles> ff
                if (data[2] == "04" && data.Length > 5) SonyRegisters[data[3].ToLower()] = string.Join(" ", data.Skip(4).Take(data.Length - 5));
                else if (data[2] == "06" && data[3] == "02") SonyRegisters["pt"] = string.Join(" ", data.Skip(6).Take(8));
            }
            else if (data.Length >= 3)
            {
                // JVC: 8x 4g p <values>
                int group = Convert.ToInt32(data[1], 16) & 0x0F;
                JvcRegisters[group.ToString("x2") + " " + data[2].ToLower()] = string.Join(" ", data.Skip(3)).ToLower();
            }
        }

        private string GetGenCmd(string[] b)
        {
            if (b.Length < 4) return null;
            string[] data = b.Skip(2).ToArray();
            if (data[0] == "81")
            {
                string key = data[2] == "06" ? "pt" : data[3].ToLower();
                string v;
                if (!SonyRegisters.TryGetValue(key, out v)) v = key == "pt" ? "00 00 00 00 00 00 00 00" : "00";
                return (v.Split(' ').Length + 3) + " 90 50 " + v + " ff";
            }
            string val = JvcValue(data[1], data[2]);
            int len = 3 + val.Split(' ').Length;
            return len + " " + (0x80 + len - 1).ToString("x2") + " " + (0x40 + Convert.ToInt32(data[1], 16)).ToString("x2") + " " + data[2].ToLower() + " " + val;
        }

        private string JvcValue(string group, string prop)
        {
            string key = Convert.ToInt32(group, 16).ToString("x2") + " " + prop.ToLower();
            string v;
            if (JvcRegisters.TryGetValue(key, out v)) return v;
            return key.StartsWith("03") ? "00 00" : key == "01 50" ? "00 00 00 00 00 00 00 00" : "00";
        }

        private void DebugCommand(Session s, string line)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (line.StartsWith("cameratest debug jvc") && w.Length > 4)
            {
                string[] args = w.Skip(5).ToArray();
                switch (w[4])
                {
                    case "setgencmd":
                        SetGenCmd(new[] { "0" }.Concat(args).ToArray());
                        break;
                    case "getgencmd":
                        string v = JvcValue(args[2], args[3]);
                        string bytes = string.Join(" ", v.Split(' ').Select(x => "0x" + x));
                        s.Line("JVC Camera Response: 0x" + (0x80 + v.Split(' ').Length + 2).ToString("x2") + " 0x" + (0x40 + Convert.ToInt32(args[2], 16)).ToString("x2") + " 0x" + args[3] + " " + bytes);
                        break;
                    case "getptzpos":
                        s.Line("PAN TILT ZOOM INQ: pan pos = " + Pan + "[" + Pan + "] tilt pos = " + Tilt + "[" + Tilt + "] zoom pos = " + Zoom + "[" + Zoom + "]");
                        break;
                    case "gotoptzpos":
                        Pan = int.Parse(args[0]); Tilt = int.Parse(args[1]); Zoom = int.Parse(args[2]);
                        break;
                }
            }
            else if (line.StartsWith("pbox rpe CeilingMic_TIP Calib") && w.Length >= 5)
            {
                string seat = w[4];
                // The calibration result comes from FailSeats alone after a fixed half second, and
                // no audio is played or measured as it is on the device.
                string result = FailSeats.Contains(seat) ? "TIP_AUDIO_CALIB_FAILURE" : "TIP_AUDIO_CALIB_SUCCESS";
                new Thread(() => { Thread.Sleep(500); s.Line(".....Sending UI the msg = " + result + " " + seat); }).Start();
            }
        }

        /// <summary>Starts sending content from the near site, as a presenter does.</summary>
        public void StartContent()
        {
            SendingContent = true;
            Broadcast("content", "notification:content:near:2:content:start");
        }

        /// <summary>The camera picture: a plain colour, 320 x 240.</summary>
        public byte[] Snapshot()
        {
            int scale = Settings["snapshotsize"] == "high" ? 2 : 1;
            using (Bitmap b = new Bitmap(320 * scale, 240 * scale))
            using (Graphics g = Graphics.FromImage(b))
            using (MemoryStream m = new MemoryStream())
            {
                // The picture ignores Pan, Tilt, Zoom and SelectedCamera, so camera moves and
                // switches never show in it as they would in the device's snapshot.
                g.Clear(CameraColor);
                b.Save(m, ImageFormat.Jpeg);
                return m.ToArray();
            }
        }
    }
}
