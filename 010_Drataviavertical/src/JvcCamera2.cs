/*
 * Drives a camera by sending text commands through VsxApi: live setgencmd commands change gain,
 * iris, focus, white balance, video output and pan/tilt/zoom, and getgencmd replies are parsed
 * back into numbers. A numbered list of codec config slots holds a start-up script that Init
 * builds from FormatConfigEntries, with the camera number in entry 0 and a script version after
 * "END". NeedToConvertSettings reads those slots back and compares them. GetConversionScript then
 * writes a command file that reapplies gain, iris and focus and rewrites the slots. A ready time
 * set in Init and pushed forward on wake holds off readiness, and multi-byte values travel as
 * 7-bit groups, most significant first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;

namespace Dratavia.vertical
{
    public class JvcCamera2 : JvcCamera
    {
        /// <summary>
        /// Milliseconds before IsCameraReady can return true, counted from a wake event or from
        /// Init while the screen is one of the start-up or idle screens listed there.
        /// </summary>
        private const int WakeupDelay = 40000;
        /// <summary>
        /// Milliseconds before readiness when Init runs on any other screen.
        /// </summary>
        private const int ConnectDelay = 10000;

#region ----- variables -----

        /// <summary>
        /// Tri-state cache for NeedToConvertSettings: Unknown forces a fresh check, while Yes and
        /// No are returned as they stand until update is reset.
        /// </summary>
        protected enum UpdateConfigEntries { Unknown, Yes, No }
        /// <summary>
        /// Intended contents of the codec config slots, indexed by slot. Entry 0 is the camera
        /// number saved under TpxCameraConfig, and entries 1 and up are written to slots 1 and up;
        /// built once in Init.
        /// </summary>
        protected string[] ConfigEntries;
        /// <summary>
        /// Formats for ConfigEntries. {0} is the camera number, except in the last entry, where it
        /// is CurrentScriptVersion; {1} in the gain, focus and iris entries takes the hex groups
        /// from toString. Those three positions must stay equal to the indices set in Init, and
        /// "END" must stay just before the version entry, because readCodecConfigEntries looks for
        /// the version only right after it.
        /// </summary>
        private string[] FormatConfigEntries = { 
            "{0}",

            "\"sleep 20000\"",                                                 // sleep to let ptzcam initialize first
            "\"camera near setgencmd {0} 4 83 41 02 01\"",                     // set exposure mode to full auto
            "\"sleep 500\"",

            "\"camera near setgencmd {0} 4 83 41 31 {1}\"",                    // set gain mode
            "\"sleep 500\"",
            "\"camera near setgencmd {0} 4 83 42 09 00\"",                     // turn auto-focus off
            "\"sleep 1000\"",
            "\"camera near setgencmd {0} 5 84 43 03 {1}\"",                    // set focus
            "\"sleep 500\"",

            "\"camera near setgencmd {0} 4 83 42 15 00\"",                     // set exposure mode to manual
            "\"sleep 500\"",
            "\"camera near setgencmd {0} 4 83 42 11 00\"",                     // set shutter mode to auto
            "\"sleep 500\"",

            "\"camera near setgencmd {0} 5 84 43 00 {1}\"",                    // set iris

            "END"                                                              // script version 1
            ,"\"sleep {0}\""                                                     // script version
        };
        /// <summary>
        /// Version read back from the codec slots: -1 until readCodecConfigEntries finds entries, 1
        /// when no valid version follows END, otherwise the parsed value from 1 to 99.
        /// </summary>
        protected int codecScriptVersion = -1;
        /// <summary>
        /// Slot contents read from the codec, trimmed and lowercased, with the camera number
        /// inserted at index 0 so indices match ConfigEntries.
        /// </summary>
        protected string[] codecConfigEntries;
        /// <summary>
        /// Slot indices for the gain, focus and iris entries. At -1 the Set methods only send the
        /// live command and skip storing it; Init sets them to 4, 8 and 14.
        /// </summary>
        protected int iConfigGainMode = -1;
        protected int iConfigFocusPosition = -1;
        protected int iConfigIrisPosition = -1;
        /// <summary>
        /// Slot numbers passed to tpxcamcommand set: 19 holds the focus-toggle sequence from
        /// toggleFocusOnPreset, and 20 holds the position sequence from ContentPresetSet.
        /// </summary>
        protected int iConfigPrimaryPreset = 19;
        protected int iConfigContentPreset = 20;
        /// <summary>
        /// Highest slot readCodecConfigEntries will query.
        /// </summary>
        protected int MaxNumConfigEntries = 20;
        /// <summary>
        /// Earliest time IsCameraReady may report ready, and the point up to which
        /// getConversionScript_V1 pads its script with sleeps.
        /// </summary>
        protected DateTime tReady;
        /// <summary>
        /// System setting name that holds the camera number once the slot script is saved, or -1
        /// after SetFactoryDefault.
        /// </summary>
        protected string TpxCameraConfig = "tpxcameraconfig";
        protected UpdateConfigEntries update;
        protected enum PTZDirection { None, Pan, Tilt, Zoom }
        /// <summary>
        /// Axis of the last PTZMoveRaw command, so PTZStopRaw can send the matching stop; None
        /// means nothing is moving.
        /// </summary>
        protected PTZDirection lastPTZMove;
#endregion
        public override int CodecScriptVersion
        {
            get
            {
                return codecScriptVersion;
            }
        }
        /// <summary>
        /// Version this class writes into the last config entry, which Init formats as a quoted
        /// "sleep 2".
        /// </summary>
        public override int CurrentScriptVersion
        {
            get
            {
                return 2;
            }
        }
        public JvcCamera2(VsxApi a, int camNum)
            : base(a, camNum)
        {
            // nop
        }
        /// <summary>
        /// Fills ConfigEntries from FormatConfigEntries, sets the first ready time and subscribes
        /// to wake events. The three config indices are set before the loop because the loop uses
        /// them to choose which entries get a value argument.
        /// </summary>
        protected override void Init(VsxApi a, int camNum)
        {
            iConfigGainMode = 4;
            iConfigFocusPosition = 8;
            iConfigIrisPosition = 14;

            ConfigEntries = new string[FormatConfigEntries.Length];
            int lastIndex = FormatConfigEntries.Length - 1;
            for (int index = 0; index < lastIndex; ++index)
            {
                if (index == iConfigGainMode)
                {
                    // Gain takes one 7-bit group, while iris and focus take two; for example, a
                    // focus of 368 formats as " 02 70".
                    ConfigEntries[index] = String.Format(FormatConfigEntries[index], camNum, toString(DefaultGain, 1));
                }
                else if (index == iConfigIrisPosition)
                {
                    ConfigEntries[index] = String.Format(FormatConfigEntries[index], camNum, toString(DefaultIris, 2));
                }
                else if (index == iConfigFocusPosition)
                {
                    ConfigEntries[index] = String.Format(FormatConfigEntries[index], camNum, toString(DefaultFocus, 2));
                }
                else
                {
                    // Sleep entries have no placeholder, so the camera number argument simply goes
                    // unused for them.
                    ConfigEntries[index] = String.Format(FormatConfigEntries[index], camNum);
                }
            }
            // The last entry takes the script version instead of the camera number.
            ConfigEntries[lastIndex] = String.Format(FormatConfigEntries[lastIndex], CurrentScriptVersion);

            // A screen that shows the system starting or idle gets the longer delay; any other
            // screen gets the shorter one.
            VsxApi.vsxScreen screen = api.getCurrentScreen();
            if (screen == VsxApi.vsxScreen.NULL
                || screen == VsxApi.vsxScreen.SPLASH_SCREEN
                || screen == VsxApi.vsxScreen.HOME
                || screen == VsxApi.vsxScreen.RESTART
                || screen == VsxApi.vsxScreen.SCREENSAVER)
            {
                tReady = DateTime.Now.AddMilliseconds(WakeupDelay);
            }
            else
            {
                tReady = DateTime.Now.AddMilliseconds(ConnectDelay);
            }
            // Wake events push tReady forward again.
            api.OnVSXSleepEvent += new VsxApi.vsxSleepEvent(api_OnVSXSleepEvent);
        }
        /// <summary>
        /// Only a change to awake moves tReady; while asleep, IsCameraReady already returns false
        /// through api.isSleeping.
        /// </summary>
        void api_OnVSXSleepEvent(object sender, VsxApi.vsxSleepEventArgs ev)
        {
            if (!ev.IsSleeping)
            {
                tReady = DateTime.Now.AddMilliseconds(WakeupDelay);
            }
        }
        /// <summary>
        /// Puts the sleep and ready-time checks in front of the base check. getConversionScript_V1
        /// calls the base check directly so it can run before tReady.
        /// </summary>
        public override bool IsCameraReady()
        {
            if (api.isSleeping || tReady > DateTime.Now)
            {
                return false;
            }
            return base.IsCameraReady();
        }
        /// <summary>
        /// Writes the default slot script to the codec and applies the same settings live.
        /// TpxCameraConfig is saved last, and needToUpdateConfigEntries compares slots only when
        /// that setting equals this camera number.
        /// </summary>
        public override void ConfigForSimba()
        {
            // clear exiting settings
            for (int entry = 1; entry < ConfigEntries.Length; ++entry)
            {
                // Writes slots 1 to 16 from ConfigEntries; index 0 is not a slot.
                api.SendAPICommand(getCameraConfigCmd(entry, ConfigEntries[entry]));
            }
            // Blanks every slot from ConfigEntries.Length through 20, so with 17 entries slots 17
            // to 20 are sent empty; readCodecConfigEntries stops at the first empty slot.
            for (int entry = ConfigEntries.Length; entry <= 20; ++entry)
            {
                api.SendAPICommand(getCameraConfigCmd(entry, ""));
            }

            // set new settings
            Thread.Sleep(2000);
            RestoreVideoOutputMode();  // class JvcCamera needs this execution order
            api.SendAPICommand("camera near setgencmd " + camNum + " 4 83 41 02 01");  // set exposure mode to full auto
            Thread.Sleep(2000);
            // The Set calls apply the value live and also rewrite their own config slot;
            // SetFocusPosition also rewrites preset slot 19.
            SetGainModeInt(DefaultGain);
            Thread.Sleep(2000);
            api.SendAPICommand("camera near setgencmd " + camNum + " 4 83 42 15 00");  // set exposure mode to manual
            Thread.Sleep(2000);
            api.SendAPICommand("camera near setgencmd " + camNum + " 4 83 42 11 00");  // set shutter mode to auto
            Thread.Sleep(2000);
            SetIrisPosition(DefaultIris);
            Thread.Sleep(2000);
            api.SendAPICommand("camera near setgencmd " + camNum + " 4 83 42 09 00");  // set focus mode to manual
            Thread.Sleep(2000);
            SetFocusPosition(DefaultFocus);
            Thread.Sleep(2000);
            api.SendAPICommand("camera near setgencmd " + camNum + " 4 83 42 12 04");  // restore auto white balance
            // The camera-side white balance command is paired with the system white balance
            // setting.
            api.SendAPICommand("systemsetting whitebalancemode awc");

            Thread.Sleep(1000);
            // Runs before the save, so a pending custom-config reset is sent while update is still
            // Yes.
            OnUpdateComplete();

            // save config
            api.SendAPICommand("systemsetting " + TpxCameraConfig + " " + ConfigEntries[0]);
        }
        public override void DoOneTouchWB()
        {
            api.SendAPICommand("camera near setgencmd " + camNum + " 3 82 45 17");  // one push auto white balance
        }
        /// <summary>
        /// Records the current video output mode in videoOutputModeSaved before the reset. It then
        /// marks the saved slot script as belonging to no camera (-1), so needToUpdateConfigEntries
        /// will not compare slots.
        /// </summary>
        public override void SetFactoryDefault()
        {
            videoOutputModeSaved = GetVideoOutputMode();
            api.SendAPICommand("systemsetting " + TpxCameraConfig + " -1");
            api.SendAPICommand("camera near setgencmd " + camNum + " 4 83 45 32 01");
        }
        public override void PerformDeadPixelCompensation()
        {
            api.SendAPICommand("camera near setgencmd " + camNum + " 4 83 41 30 00");
        }

#region ----- Property Get/Set -----
        /// <summary>
        /// Encodes value as byteCount hex pairs of 7 bits each, most significant first, each with a
        /// leading space. Example: 368 with byteCount 2 gives 368 &amp; 0x7F = 0x70 on the first
        /// pass, leaving value at 2; the second pass gives 0x02, so the result is " 02 70". Bits
        /// above the 16-bit mask are dropped, and with byteCount 1 only the low 7 bits are sent.
        /// </summary>
        protected string toString(int value, int byteCount)
        {
            string s = "";
            for (int i = 0; i < byteCount; ++i)
            {
                int byteval = value & 0x0000007F;
                s = " " + ((byte)byteval).ToString("X2") + s;
                value = (value & 0x0000FF80) >> 7;
            }
            return s;
        }
        /// <summary>
        /// Sends a getgencmd and waits up to 500 ms for a reply. It returns ERROR on a timeout, on
        /// a reply that does not match, or when the echoed property id differs from property. With
        /// two value groups the result is (first &lt;&lt; 7) + second, the inverse of toString:
        /// property 3 with "02 70" gives (2 &lt;&lt; 7) + 0x70 = 368.
        /// </summary>
        int getGenericProperty(string cmdArgs, int property)
        {
            string cmd, pattern, reply;
            int ret;
            cmd = "camera near getgencmd " + camNum.ToString() + " " + cmdArgs;
            // Reply form: the camera number, a digit, 8x and 4x bytes, the property id, then one
            // or two hex value groups.
            pattern = "camera near getgencmd " + camNum.ToString() + " \\d 8\\d 4\\d ([0-9a-fA-F]+) ([0-9a-fA-F]+)\\s?([0-9a-fA-F]+)?";
            ret = ERROR;
            if (api.SendAndWait(cmd, "camera near getgencmd", 500, out reply))
            {
                Match m = Regex.Match(reply, pattern);
                if (m.Success && property == int.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber))
                {
                    ret = int.Parse(m.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
                    if (m.Groups[3].Value.Length > 0)
                    {
                        ret <<= 7;
                        ret += int.Parse(m.Groups[3].Value, System.Globalization.NumberStyles.HexNumber);
                    }
                }
            }
            return ret;
        }
        public override int GetGainModeInt()
        {
            // Property 0x31 is the same id that SetGainModeInt writes.
            return getGenericProperty("3 82 01 31", 0x31);
        }
        /// <summary>
        /// Sends the gain live. When a slot index is set, it also stores the same command in quotes
        /// in the gain slot, so the start-up script reapplies it.
        /// </summary>
        public override void SetGainModeInt(int gain)
        {
            string cmd = "camera near setgencmd " + camNum + " 4 83 41 31" + toString(gain, 1);
            api.SendAPICommand(cmd);
            if (iConfigGainMode != -1)
            {
                cmd = "\"" + cmd + "\"";
                api.SendAPICommand(getCameraConfigCmd(iConfigGainMode, cmd));
            }
        }
        public override bool IsExposureModeManual()
        {
            // A reply of 0x00 returns true; ERROR or any other value returns false.
            int reply = getGenericProperty("3 82 02 11", 0x11);
            if (reply == 0x00) return true;
            return false;
        }
        public override int GetIrisPosition()
        {
            return getGenericProperty("3 82 03 00", 0x00);
        }
        /// <summary>
        /// Same pattern as SetGainModeInt, but with two 7-bit groups for the value.
        /// </summary>
        public override void SetIrisPosition(int value)
        {
            string cmd = "camera near setgencmd " + camNum + " 5 84 43 00" + toString(value, 2);
            api.SendAPICommand(cmd);
            if (iConfigIrisPosition != -1)
            {
                cmd = "\"" + cmd + "\"";
                api.SendAPICommand(getCameraConfigCmd(iConfigIrisPosition, cmd));
            }
        }
        public override bool IsFocusModeManual()
        {
            int reply = getGenericProperty("3 82 02 09", 9);
            if (reply == 0x00) return true;
            return false;
        }
        public override int GetFocusPosition()
        {
            return getGenericProperty("3 82 03 03", 3);
        }
        /// <summary>
        /// Storing the focus also rebuilds preset slot 19 through toggleFocusOnPreset, and only
        /// when the focus slot index is set.
        /// </summary>
        public override void SetFocusPosition(int value)
        {
            string cmd = "camera near setgencmd " + camNum + " 5 84 43 03" + toString(value, 2);
            api.SendAPICommand(cmd);
            if (iConfigFocusPosition != -1)
            {
                cmd = "\"" + cmd + "\"";
                api.SendAPICommand(getCameraConfigCmd(iConfigFocusPosition, cmd));

                toggleFocusOnPreset(value);
            }
        }
        public override bool IsWhiteBalanceModeManual()
        {
            // A reply of 0x04 returns true; every other value, ERROR included, returns false.
            int reply = getGenericProperty("3 82 02 12", 0x12);
            if (reply == 0x04) return true;
            return false;
        }
        /// <summary>
        /// The camera value is centred on 0x80, so a decoded 0x90 returns 16; ERROR is passed
        /// through unchanged.
        /// </summary>
        public override int GetRedGain()
        {
            int reply = getGenericProperty("3 82 03 40", 0x40);
            if (reply != ERROR) reply -= 0x80;
            return reply;
        }
        /// <summary>
        /// Adds the 0x80 offset back before encoding: -16 becomes 0x70 and is sent as " 00 70".
        /// </summary>
        public override void SetRedGain(int value)
        {
            string cmd = "camera near setgencmd " + camNum + " 5 84 43 40" + toString(value + 0x80, 2);
            api.SendAPICommand(cmd);
        }
        public override int GetBlueGain()
        {
            int reply = getGenericProperty("3 82 03 41", 0x41);
            if (reply != ERROR) reply -= 0x80;
            return reply;
        }
        public override void SetBlueGain(int value)
        {
            string cmd = "camera near setgencmd " + camNum + " 5 84 43 41" + toString(value + 0x80, 2);
            api.SendAPICommand(cmd);
        }
        public override int GetVideoOutputMode()
        {
            // SetFactoryDefault saves this value before its reset command.
            return getGenericProperty("3 82 01 13", 0x13);
        }
        public override void SetVideoOutputMode(int mode)
        {
            string cmd = "camera near setgencmd " + camNum + " 4 83 41 13" + toString(mode, 1);
            api.SendAPICommand(cmd);
        }
#endregion

#region ----- Camera Config Settings -----
        /// <summary>
        /// Decides once whether conversion is needed and caches the answer in update. A
        /// camerauserconfig of custom forces Yes without reading the slots, which leaves
        /// codecScriptVersion at -1 unless an earlier read set it, and so selects the V0 path.
        /// </summary>
        public override bool NeedToConvertSettings()
        {
            if (update == UpdateConfigEntries.Unknown)
            {
                if (api.getSystemsetting("camerauserconfig").Equals("custom"))
                {
                    update = UpdateConfigEntries.Yes;
                }
                else if (needToUpdateConfigEntries())
                {
                    update = UpdateConfigEntries.Yes;
                }
                else
                {
                    update = UpdateConfigEntries.No;
                }
            }
            return (update == UpdateConfigEntries.Yes);
        }
        /// <summary>
        /// Returns true only when the codec slots hold a recognisable script for this camera, of a
        /// version not above CurrentScriptVersion, whose command sequence differs from
        /// ConfigEntries. Sleep, END and version entries that differ are rewritten on the spot
        /// without counting as a difference.
        /// </summary>
        protected bool needToUpdateConfigEntries()
        {
            string val = api.getSystemsetting(TpxCameraConfig);
            // Slots saved for another camera number, or reset to -1, are left alone.
            if (!val.Equals(camNum.ToString()))
            {
                return false;
            }

            codecConfigEntries = readCodecConfigEntries();
            if (codecConfigEntries == null)
            {
                return false;
            }

            if (codecScriptVersion > CurrentScriptVersion)
            {
                return false;
            }

            if (!isValidScript(codecConfigEntries))
            {
                return false;
            }

            bool different = false;
            char[] trim = { '\"' };
            // Captures the four hex tokens after the camera number, which name the command; the
            // value bytes after them are not compared. So a saved gain of 05 against a default of
            // 03 still counts as the same entry.
            string setGainPreset = "camera near setgencmd " + camNum + " ([0-9a-fA-F]+ [0-9a-fA-F]+ [0-9a-fA-F]+ [0-9a-fA-F]+) ";
            for (int index = 1; index < ConfigEntries.Length; index++)
            {
                string codecVal = "";
                // A codec list shorter than ConfigEntries is compared against an empty string, so
                // a missing command entry counts as different.
                if (index < codecConfigEntries.Length)
                {
                    codecVal = codecConfigEntries[index];
                }
                // Quotes are trimmed and the text lowercased, matching how readCodecConfigEntries
                // stored the codec side.
                string newVal = ConfigEntries[index].Trim(trim).ToLower();

                if (!codecVal.Equals(newVal))
                {
                    if (newVal.StartsWith("sleep "))
                    {
                        api.SendAPICommand(getCameraConfigCmd(index, ConfigEntries[index]));
                    }
                    else if (newVal.Equals("end"))
                    {
                        api.SendAPICommand(getCameraConfigCmd(index, ConfigEntries[index]));
                    }
                    else
                    {
                        Match m = Regex.Match(newVal, setGainPreset);
                        Match c = Regex.Match(codecVal, setGainPreset);
                        // A line that fails the pattern on either side, for example a setgencmd
                        // without a value after the four tokens, also counts as different.
                        if (!m.Success || !c.Success || !m.Groups[1].Value.Equals(c.Groups[1].Value))
                        {
                            different = true;
                            break;
                        }
                    }
                }
            }

            // Runs whether or not a difference was found, but only after every earlier check has
            // passed.
            updatePrimaryPresetConfig(codecConfigEntries);
            return different;
        }

        /// <summary>
        /// Reads slots 1 upward with a 2 s wait each, and any timeout returns null. Reading stops
        /// at the first empty slot, and after END only one more slot is read. Example: a list
        /// ending in end and then sleep 2 sets codecScriptVersion to 2, while a list ending in end
        /// with nothing after it stays at version 1.
        /// </summary>
        protected string[] readCodecConfigEntries()
        {
            char[] trim = { '\"', ' ' };
            List<string> config = new List<string>();
            int maxIndex = MaxNumConfigEntries;
            for (int index = 1; index <= maxIndex; ++index)
            {
                string cmd = getCameraConfigCmd(index);
                // The reply is expected to echo the get command without " get"; the entry is
                // whatever follows that echo.
                string substr = cmd.Replace(" get", "");
                string reply;
                if(!api.SendAndWait(cmd, substr, 2000, out reply))
                {
                    return null;
                }

                string entry = reply.Substring(reply.IndexOf(substr) + substr.Length);
                entry = entry.Trim(trim).ToLower();
                if (entry.Length == 0)
                {
                    break;
                }
                config.Add(entry);

                // Allows exactly one slot after END, which holds the version.
                if (entry.Equals("end") && index < maxIndex)
                {
                    maxIndex = index + 1;
                }
            }
            if (config.Count > 0)
            {
                codecScriptVersion = 1;
                int index = config.Count - 1;
                if (index > 0 && config[index-1].Equals("end") && config[index].StartsWith("sleep"))
                {
                    try
                    {
                        // Skips the six characters of "sleep ", so "sleep 2" parses as 2; an
                        // unparsable value or one outside 1 to 99 keeps version 1.
                        int newVersion = int.Parse(config[index].Substring(6));
                        if (newVersion > 0 && newVersion < 100)
                        {
                            codecScriptVersion = newVersion;
                        }
                    }
                    catch (Exception) { }
                }
                // Index 0 becomes the camera number, so indices line up with ConfigEntries.
                config.Insert(0, camNum.ToString());
                return config.ToArray();
            }
            // When nothing is read, codecScriptVersion keeps its previous value.
            return null;
        }

        /// <summary>
        /// Clears the conversion flag once settings are applied. When the conversion took the V0
        /// path (version below 1), it also sets camerauserconfig back to default.
        /// </summary>
        protected virtual void OnUpdateComplete()
        {
            if (update == UpdateConfigEntries.Yes && codecScriptVersion < 1)
            {
                api.SendAPICommand("systemsetting camerauserconfig default");
            }
            update = UpdateConfigEntries.No;
        }

        /// <summary>
        /// Routes to the V0 script when no versioned slot script was read, and to V1 for versions 1
        /// through CurrentScriptVersion; a newer version returns false.
        /// </summary>
        public override bool GetConversionScript(string file)
        {
            if (!NeedToConvertSettings())
            {
                return false;
            }

            if (codecScriptVersion < 1)
            {
                return getConversionScript_V0(file);
            }
            else if(codecScriptVersion <= CurrentScriptVersion)
            {
                return getConversionScript_V1(file);
            }

            return false;
        }
        /// <summary>
        /// Builds the script from legacy system settings. Focus defaults to 368 and gain to 0 when
        /// those settings are empty, and an unrecognised value is logged and returns false without
        /// writing a file.
        /// </summary>
        protected bool getConversionScript_V0(string file)
        {
            bool success = false;
            int focus = 368;
            string val = api.getSystemsetting("cameracustomfocusposition");
            if (val.Length > 0)
            {
                try
                {
                    focus = int.Parse(val);
                }
                catch (Exception)
                {
                    log.Log("Failed to update Eagle Eye camera settings: invalid focus position " + val);
                    return false;
                }
            }
            
            int gainMode = 0;
            val = api.getSystemsetting("cameracustomgainmode");
            if (val.Length > 0)
            {
                bool found = false;
                // GainModes and GainModesInt are parallel arrays: the name matched in one gives
                // the number at the same index in the other.
                for (int i = 0; i < GainModes.Length; ++i)
                {
                    if (val.Equals(GainModes[i]))
                    {                    
                        found = true;
                        gainMode = (int)GainModesInt[i];
                        break;
                    }
                }
                if (!found)
                {
                    log.Log("Failed to update Eagle Eye camera settings: invalid gain mode " + val);
                    return false;
                }
            }
            
            // The iris is read only when exposure is already manual, or when gain is manual after
            // switching to manual exposure with auto shutter. A read of 0 or ERROR falls back to
            // DefaultIris.
            int irisPosition = ERROR;
            if (IsExposureModeManual())
            {
                irisPosition = GetIrisPosition();
            }
            else if (IsGainManual())
            {
                api.SendAPICommand("camera near setgencmd " + camNum + " 4 83 42 15 00");  // set exposure mode to manual
                Thread.Sleep(500);
                api.SendAPICommand("camera near setgencmd " + camNum + " 4 83 42 11 00");  // set shutter mode to auto
                Thread.Sleep(500);
                irisPosition = GetIrisPosition();
            }
            if (irisPosition == ERROR || irisPosition == 0)
            {
                irisPosition = DefaultIris;
            }

            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(file);
                writeConversionScript(sw, gainMode, irisPosition, focus);

                // V0 scripts end by clearing the custom user config, and update goes back to
                // Unknown so the next check reads the slots again.
                addCommandToScript(sw, "systemsetting camerauserconfig default");
                update = UpdateConfigEntries.Unknown;
                success = true;
            }
            catch (System.Exception ex)
            {
                log.Log("Failed to convert camera settings: " + ex.ToString());
            }
            // The writer is closed whether or not writing threw.
            if (sw != null)
            {
                sw.Close();
            }

            return success;
        }

        /// <summary>
        /// Builds the script from values in the saved slots, so it relies on codecConfigEntries
        /// having been filled by needToUpdateConfigEntries. It uses the base readiness check
        /// because the wait for tReady is written into the script instead.
        /// </summary>
        protected bool getConversionScript_V1(string file)
        {
            bool success = false;

            if (!base.IsCameraReady())
            {
                return false;
            }

            int gainMode = DefaultGain;
            int irisPosition = DefaultIris;
            int focusPosition = DefaultFocus;
            // Gain has one value group, while focus and iris may have two, combined as (first <<
            // 7) + second like getGenericProperty. Values with no matching entry keep the
            // defaults, and a later match overrides an earlier one.
            string pattern0 = "camera near setgencmd " + camNum + " 4 83 41 31 ([0-9a-fA-F]+)";
            string pattern1 = "camera near setgencmd " + camNum + " 5 84 43 03 ([0-9a-fA-F]+)\\s?([0-9a-fA-F]+)?";
            string pattern2 = "camera near setgencmd " + camNum + " 5 84 43 00 ([0-9a-fA-F]+)\\s?([0-9a-fA-F]+)?";
            for (int index = 1; index < codecConfigEntries.Length; ++index)
            {
                string codecVal = codecConfigEntries[index];
                Match m;
                if ((m = Regex.Match(codecVal, pattern0)).Success)
                {
                    gainMode = int.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
                }
                else if ((m = Regex.Match(codecVal, pattern1)).Success)
                {
                    focusPosition = int.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
                    if (m.Groups[2].Value.Length > 0)
                    {
                        focusPosition <<= 7;
                        focusPosition += int.Parse(m.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
                    }
                }
                else if ((m = Regex.Match(codecVal, pattern2)).Success)
                {
                    irisPosition = int.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
                    if (m.Groups[2].Value.Length > 0)
                    {
                        irisPosition <<= 7;
                        irisPosition += int.Parse(m.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
                    }
                }
            }

            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(file);
                // This line has '#' at position 0, so addCommandToScript still appends #NULL to
                // it.
                addCommandToScript(sw, "#dummy---------------------------------------------------");
                // postpone until camera is guaranteed to be awake
                for (DateTime t = DateTime.Now; t < tReady; t = t.AddMilliseconds(2000))
                {
                    // Adds one 2 s sleep for every 2 s still left before tReady, rounding up. With
                    // 7 s left, sleeps start at 0, 2, 4 and 6 s, giving four lines and 8 s in all;
                    // a tReady already past adds none.
                    addCommandToScript(sw, "SLEEP#2000");
                }
                writeConversionScript(sw, gainMode, irisPosition, focusPosition);
                update = UpdateConfigEntries.Unknown;
                success = true;
            }
            catch (System.Exception ex)
            {
                log.Log("Failed to convert camera settings: " + ex.ToString());
            }
            if (sw != null)
            {
                sw.Close();
            }

            return success;
        }
        /// <summary>
        /// Writes the live commands with 2 s sleeps in the same order as ConfigForSimba's live
        /// steps, but without white balance, then the TpxCameraConfig setting and every slot from 1
        /// up. The gain, iris and focus slots get the values just written rather than the defaults,
        /// through a copy so that ConfigEntries stays unchanged.
        /// </summary>
        protected void writeConversionScript(StreamWriter stream, int gainMode, int irisPosition, int focusPosition)
        {
            string[] entries = new string[ConfigEntries.Length];
            for (int iEntry = 0; iEntry < entries.Length; iEntry++)
            {
                entries[iEntry] = ConfigEntries[iEntry];
            }

            addCommandToScript(stream, "camera near setgencmd " + camNum + " 4 83 41 02 01");  // set exposure mode to full auto
            addCommandToScript(stream, "SLEEP#2000");

            string cmd = "camera near setgencmd " + camNum + " 4 83 41 31" + toString(gainMode, 1);
            addCommandToScript(stream, cmd);
            addCommandToScript(stream, "SLEEP#2000");
            entries[iConfigGainMode] = "\"" + cmd + "\"";

            addCommandToScript(stream, "camera near setgencmd " + camNum + " 4 83 42 15 00");  // set exposure mode to manual
            addCommandToScript(stream, "SLEEP#2000");
            addCommandToScript(stream, "camera near setgencmd " + camNum + " 4 83 42 11 00");  // set shutter mode to auto
            addCommandToScript(stream, "SLEEP#2000");

            cmd = "camera near setgencmd " + camNum + " 5 84 43 00" + toString(irisPosition, 2);
            addCommandToScript(stream, cmd);
            addCommandToScript(stream, "SLEEP#2000");
            entries[iConfigIrisPosition] = "\"" + cmd + "\"";

            addCommandToScript(stream, "camera near setgencmd " + camNum + " 4 83 42 09 00");  // set focus mode to manual
            addCommandToScript(stream, "SLEEP#2000");
            cmd = "camera near setgencmd " + camNum + " 5 84 43 03" + toString(focusPosition, 2);
            addCommandToScript(stream, cmd);
            addCommandToScript(stream, "SLEEP#2000");
            entries[iConfigFocusPosition] = "\"" + cmd + "\"";

            // Here the camera number is saved before the slots, the reverse of the order in
            // ConfigForSimba.
            addCommandToScript(stream, "systemsetting "+TpxCameraConfig+" " + entries[0]);
            for (int index = 1; index < entries.Length; index++)
            {
                addCommandToScript(stream, getCameraConfigCmd(index, entries[index]));
            }
        }
        /// <summary>
        /// A '#' anywhere after the first character means the line already carries its second
        /// field, as in SLEEP#2000; every other line gets #NULL appended.
        /// </summary>
        protected void addCommandToScript(StreamWriter stream, string command)
        {
            if (command.IndexOf('#') > 0)
            {
                stream.WriteLine(command);
                return;
            }
            stream.WriteLine(command + "#NULL");
        }
#endregion

#region ----- POINTING -----
        /// <summary>
        /// Reads pan, tilt and zoom as 16-bit values. After the echo, the reply holds a sign byte,
        /// six 7-bit value bytes and a trailing byte; bit i of the sign byte is bit 7 of value byte
        /// i. Example: sign 01 with bytes 05 10 gives pan (0x85 &lt;&lt; 8) | 0x10 = 0x8510.
        /// </summary>
        public override bool GetPTZPositionRaw(out int pan, out int tilt, out int zoom)
        {
            bool success = false;
            string cmd = "camera near getgencmd " + camNum + " 3 82 01 50";
            string substr = "camera near getgencmd " + camNum + " 11 8a 41 50 ";
            pan = 0;
            tilt = 0;
            zoom = 0;
            string reply;
            // Waits up to 6 s; on a timeout all outputs stay 0 and false is returned.
            if (api.SendAndWait(cmd, substr, 6000, out reply))
            {
                string vals = reply.Substring(reply.IndexOf(substr) + substr.Length);
                string[] bytes = vals.Split(' ');
                if (bytes.Length >= 7) // 2 extra bytes, one w/ sign and one "00"
                {
                    int _signBits = int.Parse(bytes[0], System.Globalization.NumberStyles.HexNumber);
                    int[] value = new int[6];
                    for (int i = 0; i < 6; ++i)
                    {
                        value[i] = int.Parse(bytes[i + 1], System.Globalization.NumberStyles.HexNumber);
                    }

                    pan = (((_signBits << 7) & 0x0080) | (value[0] & 0x00FF)) << 8;
                    pan = pan | (((_signBits << 6) & 0x0080) | (value[1] & 0x00FF));

                    tilt = (((_signBits << 5) & 0x0080) | (value[2] & 0x00FF)) << 8;
                    tilt = tilt | (((_signBits << 4) & 0x0080) | (value[3] & 0x00FF));

                    zoom = (((_signBits << 3) & 0x0080) | (value[4] & 0x00FF)) << 8;
                    zoom = zoom | (((_signBits << 2) & 0x0080) | (value[5] & 0x00FF));

                    if (pan == 0)
                    {
                        pan = 1;  // zero is reserved for invalid position
                    }
                    success = true;
                }
                else
                {
                    pan = 0;
                    tilt = 0;
                    zoom = 0;
                    log.Log("WARNING GetPTZPosition() could not read camera location.");
                }
            }
            return success;
        }

        /// <summary>
        /// Adds the steps to the current position and writes it back in the reply's own format:
        /// each byte above 127 loses bit 7 and sets bit i in the flag byte, the reverse of
        /// GetPTZPositionRaw. Example: pan 0x8510 gives bytes 05 10 and flag 01. When the read
        /// fails, nothing is sent and false is returned.
        /// </summary>
        public override bool PTZStepRaw(int panStep, int tiltStep, int zoomStep)
        {
            bool success = false;
            int pan;
            int tilt;
            int zoom;
            if (GetPTZPositionRaw(out pan, out tilt, out zoom))
            {
                pan += panStep;
                tilt += tiltStep;
                zoom += zoomStep;

                if (pan == 0)       // zero is reserved for invalid position
                {
                    pan = 1;
                }

                int[] bytes = new int[6];
                bytes[0] = pan >> 8;
                bytes[1] = pan & 0x00FF;
                bytes[2] = tilt >> 8;
                bytes[3] = tilt & 0x00FF;
                bytes[4] = zoom >> 8;
                bytes[5] = zoom & 0x00FF;

                int _signFlags = 0;
                for (int i = 0; i < 6; ++i)
                {
                    if (bytes[i] > 127)
                    {
                        bytes[i] &= 0x7F;
                        _signFlags |= ((1) << i);
                    }
                }

                string cmd = "camera near setgencmd " + camNum + " 11 8a 41 50 " + _signFlags.ToString("X2");
                for (int i = 0; i < 6; ++i)
                {
                    cmd += (" " + bytes[i].ToString("X2"));
                }
                // The trailing 00 matches the extra byte in the read reply.
                cmd += " 00";

                success = true;
                api.SendAPICommand(cmd);
            }
            return success;
        }

        /// <summary>
        /// Starts a continuous move on a single axis, checked in the order pan, tilt, zoom: the
        /// first nonzero argument wins, and only its sign matters. lastPosValid is cleared even
        /// when all three arguments are zero and nothing is sent.
        /// </summary>
        public override void PTZMoveRaw(int p, int t, int z)
        {
            string cmd = "camera near setgencmd "+camNum;
            if (p < 0)
            {
                api.SendAPICommand(cmd + " 4 83 45 01 15"); // Pan right @ max speed
                lastPTZMove = PTZDirection.Pan;
            }
            else if (p > 0)
            {
                api.SendAPICommand(cmd + " 4 83 45 00 15"); // Pan left @ max speed
                lastPTZMove = PTZDirection.Pan;
            }
            else if (t < 0)
            {
                api.SendAPICommand(cmd + " 4 83 45 04 13"); // Tilt down @ max speed
                lastPTZMove = PTZDirection.Tilt;
            }
            else if (t > 0)
            {
                api.SendAPICommand(cmd + " 4 83 45 03 13"); // Tilt up @ max speed
                lastPTZMove = PTZDirection.Tilt;
            }
            else if (z < 0)
            {
                api.SendAPICommand(cmd + " 4 83 45 0D 01"); // zoom out @ max speed
                lastPTZMove = PTZDirection.Zoom;
            }
            else if (z > 0)
            {
                api.SendAPICommand(cmd + " 4 83 45 0C 01"); // zoom n @ max speed
                lastPTZMove = PTZDirection.Zoom;
            }
            lastPosValid = 0;
        }

        /// <summary>
        /// Sends the stop for the recorded axis, or nothing when no move is recorded; the axis is
        /// cleared either way.
        /// </summary>
        public override void PTZStopRaw()
        {
            string cmd = "camera near setgencmd "+camNum;
            if (lastPTZMove == PTZDirection.Pan)
            {
                api.SendAPICommand(cmd + " 3 82 45 02");
            }
            else if (lastPTZMove == PTZDirection.Tilt)
            {
                api.SendAPICommand(cmd + " 3 82 45 05");
            }
            else if (lastPTZMove == PTZDirection.Zoom)
            {
                api.SendAPICommand(cmd + " 3 82 45 0E");
            }
            lastPTZMove = PTZDirection.None;
        }
#endregion

#region ----- PRESETS -----
        /// <summary>
        /// Treats a slot list as this class's script only if some entry is exactly the focus-manual
        /// command for this camera. That command is all digits, so the lowercasing in
        /// readCodecConfigEntries does not affect the match.
        /// </summary>
        private bool isValidScript(string[] entries)
        {
            string containsGainPreset = "camera near setgencmd " + camNum + " 4 83 42 09 00";  // turn focus manual

            bool success = false;
            for (int iEntry = 0; iEntry < entries.Length; iEntry++)
            {
                if (entries[iEntry].Equals(containsGainPreset))
                {
                    success = true;
                    break;
                }
            }
            return success;
        }
// ----- SAVING -----
        public override void ContentPresetSet(int presetIndex)
        {
            // Stores the current raw position in slot 20 as a '#'-separated sequence: wait 3 s,
            // set that position using the reply's bytes verbatim, then go to presetIndex. It then
            // saves presetIndex; for a content camera it does so with cameracontent switched to
            // People and this camera selected, and restores the primary camera and Content
            // afterwards.
            bool success = false;
            string cmd = "camera near getgencmd " + camNum + " 3 82 01 50";
            string substr = "camera near getgencmd " + camNum + " 11 8a 41 50 ";
            string reply;
            success = api.SendAndWait(cmd, substr, 6000, out reply);
            if (!success)
            {
                log.Log("WARNING ContentCameraPresetSet() failed to get camera position.");
                return;
            }

            cmd = "sleep 3000#camera near setgencmd " + camNum + " 11 8a 41 50 " + reply.Substring(reply.IndexOf(substr) + substr.Length) + "#preset near go " + presetIndex;
            api.SendAPICommand("tpxcamcommand set "+iConfigContentPreset+" \""+cmd+"\"");

            if (IsContentCamera())
            {
                string primary = api.getSystemsetting("primarycamera");
                string content;
                // Camera 1 uses cameracontent, and camera n uses cameracontent followed by n-1.
                if (camNum == 1)
                {
                    content = "systemsetting cameracontent";
                }
                else
                {
                    content = "systemsetting cameracontent" + (camNum-1);
                }
                api.SendAPICommand("vcbutton stop");
                Thread.Sleep(1000);
                api.SendAPICommand(content + " People");
                Thread.Sleep(500);
                api.SendAPICommand("camera near "+camNum);
                Thread.Sleep(1000);
                api.PresetSet(presetIndex);
                Thread.Sleep(500);
                api.SendAPICommand("camera near " + primary);
                Thread.Sleep(500);
                api.SendAPICommand(content + " Content");
            }
            else
            {
                api.PresetSet(presetIndex);
            }
        }
        /// <summary>
        /// Writes slot 19 as a sequence that moves focus one step away and back to position, then
        /// goes to presets 0 and 94 to 99. The step is down by one, except at 0xF0, where it goes
        /// up. Example: 368 gives " 02 6F" and then " 02 70".
        /// </summary>
        public void toggleFocusOnPreset(int position)
        {
            string focusPresets = "0|94|95|96|97|98|99";
            int newPosition;
            if (position == 0xF0)
            {
                newPosition = position + 1;
            }
            else
            {
                newPosition = position - 1;
            }
            string cmd = "sleep 2000#camera near setgencmd " + camNum + " 5 84 43 03" + toString(newPosition, 2) + "#sleep 1000#camera near setgencmd " + camNum + " 5 84 43 03" + toString(position, 2) + "#preset near go " + focusPresets;
            api.SendAPICommand("tpxcamcommand set " + iConfigPrimaryPreset + " \"" + cmd + "\"");
        }

        /// <summary>
        /// Moves the focus one step and back live, using the same direction rule as
        /// toggleFocusOnPreset. A failed read (ERROR) leaves the focus as it is.
        /// </summary>
        public void ToggleFocus()
        {
            int newPosition;
            int savedPosition = GetFocusPosition();
            if (savedPosition == ERROR)
                return;
            if (savedPosition == 0xF0)
            {
                newPosition = savedPosition + 1;
            }
            else
            {
                newPosition = savedPosition - 1;
            }

            // Uses the same 7-bit encoding as SetFocusPosition, but neither step is stored in a
            // slot.
            api.SendAPICommand("camera near setgencmd " + camNum + " 5 84 43 03" + toString(newPosition, 2));
            Thread.Sleep(1000);
            api.SendAPICommand("camera near setgencmd " + camNum + " 5 84 43 03" + toString(savedPosition, 2));
        }

        /// <summary>
        /// Fills slot 19 only when it is empty, using the focus from the last focus entry found in
        /// the slot list. A read timeout, a non-empty slot or no focus entry leaves the slot as it
        /// is.
        /// </summary>
        private void updatePrimaryPresetConfig(string[] entries)
        {
            char[] trim = { '\"', ' ' };
            string cmd = getCameraConfigCmd(iConfigPrimaryPreset);
            string substr = cmd.Replace(" get", "");
            string reply;
            if (!api.SendAndWait(cmd, substr, 2000, out reply))
            {
                return;
            }

            string entry = reply.Substring(reply.IndexOf(substr) + substr.Length);
            entry = entry.Trim(trim).ToLower();
            if (entry.Length > 0)
            {
                return;  // not default entry
            }

            int focus = ERROR;
            string pattern1 = "camera near setgencmd " + camNum + " 5 84 43 03 ([0-9a-fA-F]+)\\s?([0-9a-fA-F]+)?";
            for (int index = 1; index < entries.Length; ++index)
            {
                // The only caller passes codecConfigEntries, so entries and codecConfigEntries are
                // the same array here.
                string codecVal = codecConfigEntries[index];
                Match m;
                if ((m = Regex.Match(codecVal, pattern1)).Success)
                {
                    focus = int.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
                    if (m.Groups[2].Value.Length > 0)
                    {
                        focus <<= 7;
                        focus += int.Parse(m.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
                    }
                }
            }
            if (focus != ERROR)
            {
                toggleFocusOnPreset(focus);
            }
        }
#endregion

    }
}
