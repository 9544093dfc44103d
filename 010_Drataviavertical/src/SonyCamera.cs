/*
 * Drives a camera through the VsxApi command channel, sending hex command strings and parsing the
 * hex replies it waits for. Each setter moves the camera and also rewrites one numbered entry of
 * the camera configuration through getCameraConfigCmd, so the values are stored as well as
 * applied. getGenericProperty and the pan/tilt and zoom readers rebuild integers from one-nibble
 * reply fields, and toString does the reverse for outgoing values. tReady, set in the constructor
 * and on each wake event, holds off IsCameraReady until the camera has had time to come up.
 * lastPosValid lets GetPTZPositionRaw skip position queries between moves.
 */
using System;
using System.Threading;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Dratavia.vertical
{
    public class SonyCamera : Camera
    {
        /// <summary>
        /// Enum values are the raw numbers the camera reports, and they are compared directly with
        /// getGenericProperty results; for example, an exposure reply of 3 means Manual.
        /// </summary>
        public enum ExposureMode { Auto = 0, Manual = 3 }
        public enum WhiteBalanceMode { Auto = 0, Indoor, Outdoor, OneTouch, Manual = 5 }
        public enum GainMode { _N3db = 0, _0db, _3db, _6db, _9db, _12db, _15db, _18db }
        public enum FocusMode { Auto = 2, Manual = 3 }
        /// <summary>
        /// GainModesInt and GainModes are parallel arrays: index i of one names index i of the
        /// other, so the raw value 3 (_6db) shows as "6db". GetGainMode and SetGainMode translate
        /// through this shared index.
        /// </summary>
        public static GainMode[] GainModesInt =
            new GainMode[] { 
                GainMode._N3db, GainMode._0db, GainMode._3db, GainMode._6db,  
                GainMode._9db, GainMode._12db, GainMode._15db, GainMode._18db 
            };
        public static String[] GainModes =
            new String[] { "-3db", "0db", "3db", "6db", "9db", "12db", "15db", "18db" };

        /// <summary>
        /// Raw focus values are ten times the public focus units: SetFocusPosition multiplies by
        /// this step and GetFocusPosition divides by it, so 705 goes out as 7050 and reads back as
        /// 705.
        /// </summary>
        private const int FocusStep = 10;
        public const int MinFocus = 409;
        public const int MaxFocus = 3020;
        public const int MinIris = 0;
        public const int MaxIris = 17;
        public const int MinRedGain = 0;
        public const int MaxRedGain = 255;
        public const int MinBlueGain = 0;
        public const int MaxBlueGain = 255;
        /// <summary>
        /// Both delays are in milliseconds and are added to the current time to set tReady; the
        /// longer one is used when the unit is idle or has just woken.
        /// </summary>
        private const int WakeupDelay = 40000;
        private const int ConnectDelay = 10000;

        /// <summary>
        /// Per-camera copy of FormatConfigEntries with the camera number filled in; entry 0 becomes
        /// the bare number.
        /// </summary>
        private String[] ConfigEntries;

        /* camera configurations and initializations */
        private String[] FormatConfigEntries =
        {
            "{0}",		// add simba and content preset commands
            "\"sleep 3000\"",
            "\"camera near setgencmd {0} 6 81 01 04 39 03 ff\"", // set exposure mode
            "\"sleep 500\"",
            "\"camera near setgencmd {0} 9 81 01 04 4b 00 00 01 01 ff\"", // set foward BLC
            "\"sleep 500\"",
            "\"camera near setgencmd {0} 9 81 01 04 4c 00 00 00 04 ff\"", // set vert detail
            "\"sleep 500\"",
            "\"camera near setgencmd {0} 6 81 01 04 38 03 ff\"", // set focus mode
            "\"sleep 500\"",
            "\"camera near setgencmd {0} 9 81 01 04 48 01 0b 0b 0c ff\"", // near focus limit
            "\"sleep 500\"",
            "\"camera near setgencmd {0} 6 81 01 04 35 05 ff\"", // white bal settings
            "\"sleep 500\"",
            "\"camera near setgencmd {0} 9 81 01 04 43 00 00 00 00 ff\"", // red gain
            "\"sleep 500\"",
            "\"camera near setgencmd {0} 9 81 01 04 44 00 00 00 00 ff\"", // blue gain
            "END"
        };

        /// <summary>
        /// Positions in the configuration list that the setters overwrite. 4, 6, 10, 14 and 16 fall
        /// on entries of the 18-entry template, so each setter replaces that template entry. 20
        /// lies past the template, in the range ConfigForSimba fills with empty text.
        /// </summary>
        private int iConfigIrisPosition = 4;
        private int iConfigGainMode = 6;
        private int iConfigFocusPosition = 10;
        private int iConfigRedGain = 14;
        private int iConfigBlueGain = 16;
        protected int iConfigContentPreset = 20;

        private String TpxCameraConfig = "tpxcameraconfig";

        public SonyCamera(VsxApi a, int number) : base(a, number)
        {
            // Format runs on every entry, so each "{0}" inside the quoted commands becomes this
            // camera's number; entries without a placeholder, such as the sleeps and "END", pass
            // through unchanged.
            ConfigEntries = new String[FormatConfigEntries.Length];
            for (int i = 0; i < FormatConfigEntries.Length; i++)
            {
                ConfigEntries[i] = String.Format(FormatConfigEntries[i], number);
            }
            VsxApi.vsxScreen s = api.getCurrentScreen();
            // The screens listed here get the 40-second wake delay; any other screen gets only the
            // 10-second connect delay.
            if ( s == VsxApi.vsxScreen.NULL || 
                    s == VsxApi.vsxScreen.SPLASH_SCREEN || 
                    s == VsxApi.vsxScreen.HOME || 
                    s == VsxApi.vsxScreen.NOT_INITALIZED || 
                    s == VsxApi.vsxScreen.SCREENSAVER)
            {
                tReady = DateTime.Now.AddMilliseconds(WakeupDelay);
            }
            else
            {
                tReady = DateTime.Now.AddMilliseconds(ConnectDelay);
            }
            api.OnVSXSleepEvent += new VsxApi.vsxSleepEvent(api_OnVSXSleepEvent);
        }

        /// <summary>
        /// Restarts the readiness deadline whenever the unit reports it is no longer sleeping, so
        /// IsCameraReady waits the full wake delay again; events that report sleep leave tReady
        /// unchanged.
        /// </summary>
        private void api_OnVSXSleepEvent(object sender, VsxApi.vsxSleepEventArgs ev)
        {
            if (!ev.IsSleeping)
            {
                tReady = DateTime.Now.AddMilliseconds(WakeupDelay);
            }
        }
        
        /// <summary>
        /// Moment before which IsCameraReady returns false without querying the camera.
        /// </summary>
        protected DateTime tReady;

        /// <summary>
        /// Writes the camera number to the tpxcameraconfig setting, then sends every template entry
        /// from index 1 through "END" with its index. After that it drives the camera to the
        /// starting values. Each setter call also overwrites its own slot, so slots 4, 6, 10, 14
        /// and 16 end up holding iris 17, gain 3, focus 705 and gains 197 and 190 instead of their
        /// template values. The pauses give the camera time to act between commands.
        /// </summary>
        public void ConfigForSimba()
        {
            // Camera initialization
            api.SendAPICommand("systemsetting " + TpxCameraConfig + " " + ConfigEntries[0]);
            for (int i = 1; i < ConfigEntries.Length; i++)
            {
                api.SendAPICommand(getCameraConfigCmd(i, ConfigEntries[i]));
            }
            // Passes empty text for every index after the template up to 20, here 18 through 20,
            // which includes iConfigContentPreset.
            for (int i = ConfigEntries.Length; i <= 20; i++)
            {
                api.SendAPICommand(getCameraConfigCmd(i, ""));
            }

            // The camera initialization part (needed because won't be full without it)
            Thread.Sleep(300);
            api.SendAPICommand("camera near setgencmd " + camNum + " 6 81 01 04 39 03 ff");  // exposure mode
            Thread.Sleep(500);
            // MaxIris 17 is 0x11, sent as " 00 00 01 01".
            SetIrisPosition(SonyCamera.MaxIris);
            Thread.Sleep(500);
            // Raw gain 3 is GainMode._6db, which GetGainMode shows as "6db".
            SetGainModeInt(3);
            Thread.Sleep(500);
            api.SendAPICommand("camera near setgencmd " + camNum + " 6 81 01 04 38 03 ff"); // focus mode
            Thread.Sleep(1000);
            // 705 times FocusStep is 7050, which is 0x1B8A and goes out as " 01 0B 08 0A".
            SetFocusPosition(705); 
            Thread.Sleep(500);
            api.SendAPICommand("camera near setgencmd " + camNum + " 6 81 01 04 35 05 ff"); // WB Manual
            Thread.Sleep(300);
            // 197 is 0xC5, sent as " 00 00 0C 05"; 190 is 0xBE.
            SetRedGain(197, true);
            SetBlueGain(190, true);
        }

        /// <summary>
        /// Runs one-touch white balance, then switches back to manual so the measured gains stay
        /// fixed. It retries the switch up to five times, about a second apart. Once the camera
        /// reports manual, it reads both gains and stores them in their configuration slots without
        /// sending them back to the camera. If manual is never confirmed, nothing is stored.
        /// </summary>
        public void DoOneTouchWB()
        {
            api.SendAPICommand("camera near setgencmd " + camNum + " 6 81 01 04 35 03 ff"); // WB One Touch
            Thread.Sleep(300);
            api.SendAPICommand("camera near setgencmd " + camNum + " 6 81 01 04 10 05 ff"); // WB Trigget
            Thread.Sleep(2000);
            for (int i = 0; i < 5; i++)
            {
                api.SendAPICommand("camera near setgencmd " + camNum + " 6 81 01 04 35 05 ff"); // WB Manual
                Thread.Sleep(300);
                if (IsWhiteBalanceModeManual())
                {
                    int r = GetRedGain();
                    // A failed read leaves that gain's stored slot untouched, while the other gain
                    // can still be stored.
                    if (r != SonyCamera.ERROR)
                        SetRedGain(r, false);
                    int b = GetBlueGain();
                    if (b != SonyCamera.ERROR)
                        SetBlueGain(b, false);
                    break;
                }
                Thread.Sleep(1000);
            }
        }

        public void SetFactoryDefault()
        {
            // Writing -1 to the tpxcameraconfig setting resets the stored configuration before the
            // camera itself is sent its own reset command.
            api.SendAPICommand("systemsetting " + TpxCameraConfig + " -1");
            api.SendAPICommand("camera near setgencmd " + camNum + " 5 81 01 00 01 ff");
        }

        /// <summary>
        /// Formats the low byteCount nibbles of value, most significant first, each as a space and
        /// two hex digits. For example, 197 with 4 gives " 00 00 0C 05". Only the low 16 bits
        /// survive the mask, so -1 gives " 0F 0F 0F 0F" and 0x10001 gives " 00 00 00 01".
        /// </summary>
        private String toString(int value, int byteCount)
        {
            String s = "";
            for (int i = 0; i < byteCount; i++)
            {
                int nibble = value & 15;
                s = " " + ((byte)nibble).ToString("X2") + s;
                value = (value & 0xFFF0) >> 4;
            }
            return s;
        }

        /// <summary>
        /// Ready requires three things: the unit is awake, the tReady deadline has passed and an
        /// iris query gets an answer. The query can take up to the timeout used in
        /// getGenericProperty.
        /// </summary>
        public bool IsCameraReady()
        {
            if ( api.isSleeping || tReady > DateTime.Now)
                return false;
            // Try getting something from camera to see if we get a reply -
            if (GetIrisPosition() == SonyCamera.ERROR)
                return false;
            return true;
        }

        /// <summary>
        /// Sends a query and waits, with a timeout of 500, for a getgencmd reply, then matches it
        /// against this camera's pattern: a decimal length, "90 50", up to four hex fields and
        /// "ff". The length minus 3 gives the number of value fields, which are joined one nibble
        /// each. For example, "7 90 50 00 00 0C 05 ff" gives 197, and "4 90 50 03 ff" gives 3.
        /// Timeout, mismatch or a count below 1 return ERROR.
        /// </summary>
        private int getGenericProperty(String cmdArgs, int property)
        {
            String cmd = "camera near getgencmd " + camNum + " " + cmdArgs;
            String rsp = "camera near getgencmd " + camNum + " (\\d+) 90 50 ([0-9a-fA-F]+)"
                            + "\\s?([0-9a-fA-F]+)?\\s?([0-9a-fA-F]+)?\\s?([0-9a-fA-F]+)? ff";
            int value = SonyCamera.ERROR;
            String sAns;
            if (api.SendAndWait(cmd, "camera near getgencmd", 500, out sAns))
            {
                Match match = Regex.Match(sAns, rsp);
                if (match.Success)
                {
                    int count = int.Parse(match.Groups[1].Value) - 3;
                    if (count > 0)
                    {
                        value = int.Parse(match.Groups[2].Value, NumberStyles.HexNumber);
                        // The pre-decrement runs the loop count - 1 times, reading groups 3, 4 and
                        // 5 in order after group 2.
                        for (int i = 3; --count > 0; )
                        {
                            value = value << 4;
                            value += int.Parse(match.Groups[i++].Value, NumberStyles.HexNumber);
                        }
                    }
                }
            }
            log.Log("getGenericProperty = " + value);
            return value;
        }

        /// <summary>
        /// Returns "" when the read fails or the raw value matches no entry of GainModesInt.
        /// </summary>
        public String GetGainMode()
        {
            String mode = "";
            int gain = getGenericProperty("5 81 09 04 4c ff", 0x4c);
            if (gain != SonyCamera.ERROR)
            {
                for (int i = 0; i < GainModesInt.Length; i++)
                {
                    if (gain == (int)GainModesInt[i])
                    {
                        mode = GainModes[i];
                        break;
                    }
                }
            }
            return mode;
        }

        /// <summary>
        /// Gain counts as manual only when the exposure mode reads Manual (3).
        /// </summary>
        public bool IsGainManual()
        {
            return IsExposureModeManual();
        }

        /// <summary>
        /// The name comparison is case-sensitive, and an unknown name sends nothing.
        /// </summary>
        public void SetGainMode(String gain)
        {
            for (int i = 0; i < GainModes.Length; i++)
            {
                if (gain.Equals(GainModes[i]))
                {
                    SetGainModeInt((int)GainModesInt[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Sends the gain to the camera, then stores the same command, wrapped in quotes like the
        /// template entries, in slot 6.
        /// </summary>
        public void SetGainModeInt(int gain)
        {
            String cmd = "camera near setgencmd " + camNum + " 9 81 01 04 4c" + toString(gain, 4) + " ff";
            api.SendAPICommand(cmd);
            cmd = "\"" + cmd + "\"";
            api.SendAPICommand(getCameraConfigCmd(iConfigGainMode, cmd));
        }

        public bool IsExposureModeManual()
        {
            int ems = getGenericProperty("5 81 09 04 39 ff", 0x39);
            if (ems == (int)ExposureMode.Manual)
                return true;
            return false;
        }

        public int GetIrisPosition()
        {
            return getGenericProperty("5 81 09 04 4b ff", 0x4b);
        }

        public void SetIrisPosition(int value)
        {
            String cmd = "camera near setgencmd " + camNum + " 9 81 01 04 4b" + toString(value, 4) + " ff";
            api.SendAPICommand(cmd);
            cmd = "\"" + cmd + "\"";
            api.SendAPICommand(getCameraConfigCmd(iConfigIrisPosition, cmd));
        }

        public bool IsFocusModeManual()
        {
            int ems = getGenericProperty("5 81 09 04 38 ff", 0x38);
            if (ems == (int)FocusMode.Manual)
                return true;
            return false;
        }

        public int GetFocusPosition()
        {
            int pos = getGenericProperty("5 81 09 04 48 ff", 0x48);
            if (pos != SonyCamera.ERROR)
            {
                // Integer division, so raw values that are not a multiple of 10 round down; ERROR
                // is returned unscaled.
                pos /= FocusStep;
            }
            return pos;
        }

        public void SetFocusPosition(int value)
        {
            // Only the low 16 bits of value times 10 are sent, so positions up to 6553 fit.
            String cmd = "camera near setgencmd " + camNum + " 9 81 01 04 48" + toString(value * SonyCamera.FocusStep, 4) + " ff";
            api.SendAPICommand(cmd);
            cmd = "\"" + cmd + "\"";
            api.SendAPICommand(getCameraConfigCmd(iConfigFocusPosition, cmd));
        }

        public bool IsWhiteBalanceModeManual()
        {
            int wb = getGenericProperty("5 81 09 04 35 ff", 0x35);
            if (wb == (int)WhiteBalanceMode.Manual)
                return true;
            return false;
        }

        public int GetRedGain()
        {
            return getGenericProperty("5 81 09 04 43 ff", 0x43);
        }

        public void SetRedGain(int value)
        {
            SetRedGain(value, true);
        }

        /// <summary>
        /// The false path lets DoOneTouchWB record gains the camera already holds without resending
        /// them; the configuration slot is written either way.
        /// </summary>
        private void SetRedGain(int value, bool bSendToCamera)
        {
            String cmd = "camera near setgencmd " + camNum + " 9 81 01 04 43" + toString(value, 4) + " ff";
            if (bSendToCamera)
                api.SendAPICommand(cmd);
            cmd = "\"" + cmd + "\"";
            api.SendAPICommand(getCameraConfigCmd(iConfigRedGain, cmd));
        }

        public int GetBlueGain()
        {
            return getGenericProperty("5 81 09 04 44 ff", 0x44);
        }

        public void SetBlueGain(int value)
        {
            SetBlueGain(value, true);
        }

        private void SetBlueGain(int value, bool bSendToCamera)
        {
            String cmd = "camera near setgencmd " + camNum + " 9 81 01 04 44" + toString(value, 4) + " ff";
            if (bSendToCamera)
                api.SendAPICommand(cmd);
            cmd = "\"" + cmd + "\"";
            api.SendAPICommand(getCameraConfigCmd(iConfigBlueGain, cmd));
        }

        /// <summary>
        /// Starts continuous motion on one axis only, chosen in the order pan, tilt, zoom by the
        /// first nonzero argument, whose sign sets the direction. Every call, even one with all
        /// zeros that sends nothing, resets lastPosValid so the next GetPTZPositionRaw queries the
        /// camera.
        /// </summary>
        public override void PTZMoveRaw(int p, int t, int z)
        {
            String PTCommand = "camera near setgencmd " + camNum + " 9 81 01 06 01 05 05 ";
            String ZCommand = "camera near setgencmd " + camNum + " 6 81 01 04 07 ";
            if (p < 0)
            {
                api.SendAPICommand(PTCommand + "01 03 ff");             // left
            }
            else if (p > 0)
            {
                api.SendAPICommand(PTCommand + "02 03 ff");             // right
            }
            else if (t < 0)
            {
                api.SendAPICommand(PTCommand + "03 02 ff");             // up
            }
            else if (t > 0)
            {
                api.SendAPICommand(PTCommand + "03 01 ff");             // down
            }
            else if (z < 0)
            {
                api.SendAPICommand(ZCommand + "03 ff");                // zoomIn
            }
            else if (z > 0)
            {
                api.SendAPICommand(ZCommand + "02 ff");                // zoomOut
            }
            lastPosValid = 0;
        }

        public override void PTZStopRaw()
        {
            // Both stops are sent because PTZMoveRaw may have started either pan/tilt or zoom
            // motion.
            api.SendAPICommand("camera near setgencmd " + camNum + " 9 81 01 06 01 05 05 03 03 ff"); // PT stops at current position
            api.SendAPICommand("camera near setgencmd " + camNum + " 6 81 01 04 07 00 ff"); // stop zoom (and focus)
        }

        public override bool GetPTZPositionRaw(out int pan, out int tilt, out int zoom)
        {
            bool b;
            // After a successful read lastPosValid is 5, so the next five calls (5, 4, 3, 2, 1
            // pass the test) return lastPan, lastTilt and lastZoom, and the sixth queries again.
            // At 0 or below it always queries, and every call still decrements it.
            if (lastPosValid-- > 0)
            {
                pan = lastPan;
                tilt = lastTilt;
                zoom = lastZoom;
                return true;
            }
            pan = tilt = zoom = 0;
            b = getPanTiltPositionRaw(out pan, out tilt);
            // The && skips the zoom query when the pan/tilt read failed, leaving zoom at 0.
            b = b && getZoomPositionRaw(out zoom);
            if (b)
                lastPosValid = 5;
            return b;
        }

        /// <summary>
        /// Waits up to 6000 for this camera's reply prefix of length 11, then takes the
        /// space-separated tokens after it. The first eight hex nibbles form pan and then tilt,
        /// four each, and the trailing "ff" makes nine the minimum. Values are unsigned, so nibbles
        /// 0F 0F 0F 0E give a pan of 65534.
        /// </summary>
        private bool getPanTiltPositionRaw(out int pan, out int tilt)
        {
            bool b = false;
            String cmd = "camera near getgencmd " + camNum + " 5 81 09 06 12 ff";
            String rsp = "camera near getgencmd " + camNum + " 11 90 50 ";
            pan = 0;
            tilt = 0;
            String s;
            if (api.SendAndWait(cmd, rsp, 6000, out s))
            {
                String s2 = s.Substring(s.IndexOf(rsp) + rsp.Length);
                String[] args = s2.Split(' ');
                if (args.Length >= 9)
                {
                    pan = (int.Parse(args[0], NumberStyles.HexNumber) << 12)
                        | (int.Parse(args[1], NumberStyles.HexNumber) << 8)
                        | (int.Parse(args[2], NumberStyles.HexNumber) << 4)
                        | int.Parse(args[3], NumberStyles.HexNumber);

                    tilt = (int.Parse(args[4], NumberStyles.HexNumber) << 12)
                        | (int.Parse(args[5], NumberStyles.HexNumber) << 8)
                        | (int.Parse(args[6], NumberStyles.HexNumber) << 4)
                        | int.Parse(args[7], NumberStyles.HexNumber);
                    b = true;
                }
                else
                {
                    pan = tilt = 0;
                    log.Log("WARNING getPanTiltPosition() could not read camera location.");
                }
            }
            return b;
        }


        /// <summary>
        /// Same scheme as the pan/tilt reader, with a reply length of 7: four nibbles for zoom plus
        /// the trailing "ff".
        /// </summary>
        private bool getZoomPositionRaw(out int zoom)
        {
            bool b = false;
            String cmd = "camera near getgencmd " + camNum + " 5 81 09 04 47 ff";
            String rsp = "camera near getgencmd " + camNum + " 7 90 50 ";
            zoom = 0;
            String s;
            if (api.SendAndWait(cmd, rsp, 6000, out s))
            {
                String s2 = s.Substring(s.IndexOf(rsp) + rsp.Length);
                String[] args = s2.Split(' ');
                if (args.Length >= 5)
                {
                    zoom = (int.Parse(args[0], NumberStyles.HexNumber) << 12)
                        | (int.Parse(args[1], NumberStyles.HexNumber) << 8)
                        | (int.Parse(args[2], NumberStyles.HexNumber) << 4)
                        | int.Parse(args[3], NumberStyles.HexNumber);
                    b = true;
                }
                else
                {
                    zoom = 0;
                    log.Log("WARNING getZoomPosition() could not read camera location.");
                }
            }
            return b;
        }

        /// <summary>
        /// Steps by reading the current raw position, adding the step and sending an absolute move.
        /// Pan/tilt and zoom are handled separately, and a failed pan/tilt read returns false
        /// before zoom is tried. Because toString keeps 16 bits, a pan of 65534 plus 3 goes out as
        /// 1, wrapping the same way the reader reports it.
        /// </summary>
        public override bool PTZStepRaw(int panStep, int tiltStep, int zoomStep)
        {
            int p, t, z;
            if (panStep != 0 || tiltStep != 0)
            {
                if (getPanTiltPositionRaw(out p, out t))
                {
                    p += panStep;
                    t += tiltStep;
                    String pt = "camera near setgencmd " + camNum + " 15 81 01 06 02 18 14" + toString(p, 4) + 
                        toString(t, 4) + " ff";
                    api.SendAPICommand(pt);
                }
                else
                    return false;
            }
            if (zoomStep != 0)
            {
                if (getZoomPositionRaw(out z))
                {
                    // Each zoom step is 16 raw units, and results below zero clamp to 0: 256 with
                    // a step of -20 gives -64, which becomes 0. There is no upper clamp.
                    z += zoomStep << 4;          // 1/16 zoom step
                    if (z < 0)
                        z = 0;
                    String zoom = "camera near setgencmd " + camNum + " 9 81 01 04 47" + toString(z, 4) + " ff";
                    api.SendAPICommand(zoom);
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Forces a fresh position read, then stores in slot 20 a '#'-separated command chain that
        /// drives pan/tilt and zoom to that position and then recalls the preset. For a content
        /// camera, it then stops the video, turns the camera temporarily into a people camera and
        /// selects it so PresetSet acts on it, then restores the earlier primary camera and the
        /// content role.
        /// </summary>
        public override void ContentPresetSet(int presetIndex)
        {
            bool bTemp = false;
            // Go to preset with PT at last known position for some cameras.
            //   (Preset is saved with the camera's current PT position, and
            //    restored later.  So the Preset moves PT to "last known position"
            //    before topopen, and then restores topclosed position afterwards)
            lastPosValid = 0;
            int pan, tilt, zoom;
            bTemp = GetPTZPositionRaw(out pan, out tilt, out zoom);
            // If the position can't be read, neither the command chain nor the preset is stored.
            if (false == bTemp)
            {
                log.Log("WARNING TpxCameraPresetSet() failed to get camera position.");
                return;
            }
            // "sleep 3000" is added at front of command because without it 
            //   causes lost of camera background when the presetset goes through
            String cmd = "sleep 3000#camera near setgencmd " + camNum + " 15 81 01 06 02 18 14" + toString(pan, 4) +
                toString(tilt, 4) + " ff#camera near setgencmd " + camNum + " 9 81 01 04 47" + toString(zoom, 4) + 
                    " ff#preset near go " + presetIndex;
            api.SendAPICommand("tpxcamcommand set " + iConfigContentPreset + " \"" + cmd + "\"");

            // Based on testing, content dependent on primary camera, and if switching between primary and secondary - problem
            //    However this process is not test for cameras switching among 3 cameras
            if (IsContentCamera())
            {

                // Saved so the primary camera can be selected again after the preset is stored.
                String sOldCamera = api.getSystemsetting("primarycamera");
                String sCameraContent;

                // Camera 1 uses the "cameracontent" setting; other cameras append camNum - 1, so
                // camera 3 uses "cameracontent2".
                if (camNum == 1)
                {
                    sCameraContent = "systemsetting cameracontent";
                }
                else
                {
                    sCameraContent = "systemsetting cameracontent" + (camNum - 1);
                }

                api.SendAPICommand("vcbutton stop");
                Thread.Sleep(1000);

                // converting content camera to people - since might be secondary already will widen view to primary
                api.SendAPICommand(sCameraContent + " People");
                Thread.Sleep(500);

                // have video go to people - so that content camera is primary - since only primary handles presets well
                api.SendAPICommand("camera near " + camNum);
                Thread.Sleep(1000);

                api.PresetSet(presetIndex);
                Thread.Sleep(500);

                // having video go to camera that needs it
                api.SendAPICommand("camera near " + sOldCamera);
                Thread.Sleep(500);

                // converting content camera back to content - since might be secondary already will narrow view to secondary
                api.SendAPICommand(sCameraContent + " Content");
            }
            else
            {
                api.PresetSet(presetIndex);
            }
        }
    }
}
