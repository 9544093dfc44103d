/*
 * Controls a camera over a VsxApi connection by building text commands and parsing text replies.
 * Camera handles pan, tilt and zoom through "camera near" API commands and clamps stepped moves to
 * fixed ranges. It caches a position it has read so that the next few reads do not query the
 * device, and a free move or a preset recall clears that cache. It also picks, once per instance,
 * the command format for reading and writing numbered camera configuration entries. JvcCamera adds
 * image settings sent as "cameratest debug" generic commands, whose numbers are split into 7-bit
 * groups and whose replies are parsed with a regular expression, plus a raw PTZ path. Its
 * constructor opens the debug connection that those commands use, and SetFactoryDefault saves the
 * video output mode that ConfigForSimba later restores.
 */
using System;
using System.Linq;
using System.Threading;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Dratavia.vertical
{
    /// <summary>
    /// Base camera bound to one VsxApi and one camera number; the image-setting and raw-PTZ hooks
    /// do nothing here and are overridden by subclasses such as JvcCamera.
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// Sentinel returned by the JvcCamera readers when a reply is missing or does not match; it
        /// also marks videoOutputModeSaved as not yet read.
        /// </summary>
        public const int ERROR = 0xffff;

        /// <summary>
        /// Passed to getCameraContent by IsContentCamera; the constructor overwrites the default of
        /// 1.
        /// </summary>
        protected int camNum = 1;

        /// <summary>
        /// PTZStep clamps each new target to these bounds, so a pan of 880 stepped by +10 (890) is
        /// sent as 883.
        /// </summary>
        protected const int MinPan = -883;
        protected const int MaxPan = 883;
        protected const int MinTilt = -330;
        protected const int MaxTilt = 330;
        protected const int MinZoom = 0;
        protected const int MaxZoom = 1023;
        /// <summary>
        /// After each successful device read, GetPTZPosition answers this many further calls from
        /// the cached values before it queries again.
        /// </summary>
        protected const int LastPosValidCount = 5;

        //The number of Tpx Camera configurations:
        protected const int TpxCameraConfigMaxIndex = 20;

        /// <summary>
        /// Commands, queries and debug traffic all go through this connection.
        /// </summary>
        protected VsxApi api;
        /// <summary>
        /// lastPan, lastTilt and lastZoom hold the last position read by GetPTZPosition or sent by
        /// PTZStep.
        /// </summary>
        protected int lastPan;
        protected int lastTilt;
        protected int lastZoom;
        /// <summary>
        /// Countdown of cached answers left; zero or below forces a real query.
        /// </summary>
        protected int lastPosValid;

        public Camera(VsxApi a, int number)
        {
            api = a;
            camNum = number;
            // Starting at zero makes the first GetPTZPosition call query the camera.
            lastPosValid = 0;
        }

        /// <summary>
        /// Returns the cached position while the countdown is positive. Otherwise it asks the
        /// camera and waits up to 6000 for a reply containing the prefix, then parses the first
        /// three space-separated fields after it. A reply ending "camera near position 100 -20 512"
        /// gives pan 100, tilt -20, zoom 512 and refills the countdown. A missing reply or fewer
        /// than three fields returns false with zeros.
        /// </summary>
        public bool GetPTZPosition(out int pan, out int tilt, out int zoom)
        {
            bool rslt = false;
            const string posPrefix = "camera near position ";
            string strResponse;

            // The test uses the value before the decrement, so a count of 5 is seen as 5, 4, 3, 2,
            // 1, which gives five cached answers.
            if (lastPosValid-- > 0)
            {
                pan = lastPan;
                tilt = lastTilt;
                zoom = lastZoom;
                return true;
            }

            // Out parameters need a value on every path; zeros are what the caller gets when no
            // reply arrives.
            pan = 0;
            tilt = 0;
            zoom = 0;

            if (api.SendAndWait("camera near getposition", posPrefix, 6000, out strResponse))
            {
                // Keeps only the text after the first occurrence of the prefix, so anything before
                // it in the reply is ignored.
                string strPosition = strResponse.Substring(strResponse.IndexOf(posPrefix) + posPrefix.Length);
                string[] posArray = strPosition.Split(new char[] { ' ' });
                if (posArray.Length >= 3)
                {
                    pan = int.Parse(posArray[0]);
                    tilt = int.Parse(posArray[1]);
                    zoom = int.Parse(posArray[2]);
                    lastPan = pan;
                    lastTilt = tilt;
                    lastZoom = zoom;
                    // Refills the countdown only after all three fields parsed.
                    lastPosValid = LastPosValidCount;
                    rslt = true;
                }
                else
                {
                    pan = tilt = zoom = 0;
                    log.Log("WARNING GetPTZPosition() could not read camera location.");
                }
            }

            return rslt;
        }

        //Returns true if the camera position was known, false otherwise
        public bool PTZStep(int panStep, int tiltStep, int zoomStep)
        {
            bool rslt = false;
            int panAbs = 0;
            int tiltAbs = 0;
            int zoomAbs = 0;

            if (GetPTZPosition(out panAbs, out tiltAbs, out zoomAbs))
            {
                int panNew = panAbs + panStep;
                int tiltNew = tiltAbs + tiltStep;
                int zoomNew = zoomAbs + zoomStep;

                //clip values
                if (panNew < MinPan)
                    panNew = MinPan;
                else if (panNew > MaxPan)
                    panNew = MaxPan;

                if (tiltNew < MinTilt)
                    tiltNew = MinTilt;
                else if (tiltNew > MaxTilt)
                    tiltNew = MaxTilt;

                if (zoomNew < MinZoom)
                    zoomNew = MinZoom;
                else if (zoomNew > MaxZoom)
                    zoomNew = MaxZoom;

                //move if necessary
                if (panNew != panAbs || tiltNew != tiltAbs || zoomNew != zoomAbs)
                {
                    string strCmd = "camera near setposition " + panNew + " " + tiltNew + " " + zoomNew;
                    api.SendAPICommand(strCmd);

                    lastPan = panNew;
                    lastTilt = tiltNew;
                    lastZoom = zoomNew;
                }


                rslt = true;
            }

            return rslt;
        }

        /// <summary>
        /// Starts a continuous move in one direction only, chosen in the order pan, tilt, zoom, so
        /// (1, 1, 0) sends just "move right". The move continues until PTZStop. All-zero arguments
        /// send nothing but still clear the cache.
        /// </summary>
        public void PTZMove(int pan, int tilt, int zoom)
        {
            if (pan < 0) 
                api.SendAPICommand("camera near move left");
            else if (pan > 0) 
                api.SendAPICommand("camera near move right");
            else if (tilt < 0) 
                api.SendAPICommand("camera near move down");
            else if (tilt > 0) 
                api.SendAPICommand("camera near move up");
            else if (zoom < 0) 
                api.SendAPICommand("camera near move zoom-");
            else if (zoom > 0) 
                api.SendAPICommand("camera near move zoom+");

            lastPosValid = 0;       //camera has moved, don't assume location
        }

        public void PTZStop()
        {
            // Does not touch the cache; the PTZMove that started the motion already cleared it.
            api.SendAPICommand("camera near move stop");
        }

        public void PresetGo(int num)
        {
            // The preset is recalled through the API helper, which changes the position without
            // this class learning the new values.
            api.PresetGo(num);
            lastPosValid = 0;       //camera has moved, don't assume location
        }

        public bool IsContentCamera()
        {
            // Asks the API about this instance's camera number and compares the reply to
            // "content", ignoring case because of ToLower.
            string response = api.getCameraContent(camNum);
            if (response.ToLower().Equals("content"))
                return true;
            return false;
        }

        /// <summary>
        /// The base reports -1 for both script versions; subclasses supply real values.
        /// </summary>
        public virtual int CodecScriptVersion
        {
            get { return-1; }
        }

        public virtual int CurrentScriptVersion
        {
            get { return -1; }
        }

        public virtual void ContentPresetSet(int presetIndex)
        {
        }

        /// <summary>
        /// Base hooks do nothing and report that no raw position was read; JvcCamera overrides the
        /// PTZ ones.
        /// </summary>
        public virtual bool PTZStepRaw(int panStep, int tiltStep, int zoomStep)
        {
            return false;
        }

        public virtual void PTZMoveRaw(int pan, int tilt, int zoom)
        {
        }

        public virtual void PTZStopRaw()
        {
        }

        public virtual bool GetPTZPositionRaw(out int pan, out int tilt, out int zoom)
        {
            pan = tilt = zoom = 0;
            return false;
        }

        /// <summary>
        /// Builds a configuration "set" command from the lazily chosen format. Under the
        /// tpxcamcommand format the literal "END" is lowered to "end", while the systemsetting
        /// format passes it unchanged. For example, index 3 with "END" gives "tpxcamcommand set 3
        /// end" or "systemsetting tpxcameraconfig3 END".
        /// </summary>
        protected string getCameraConfigCmd(int index, string cmd)
        {
            // initCameraConfigCmd assigns both formats together, so either null check is enough to
            // trigger it.
            if (TpxCameraConfigSet == null)
                initCameraConfigCmd();

            if (cmd.Equals("END") && TpxCameraConfigSet.StartsWith("tpxcamcommand"))
            {
                return String.Format(TpxCameraConfigSet, index, "end");
            }

            return String.Format(TpxCameraConfigSet, index, cmd);
        }

        /// <summary>
        /// Builds the matching "get" command, for example "tpxcamcommand get 3" for index 3.
        /// </summary>
        protected string getCameraConfigCmd(int index)
        {
            if (TpxCameraConfigGet == null)
                initCameraConfigCmd();

            return String.Format(TpxCameraConfigGet, index);
        }

        /// <summary>
        /// Null until first use; {0} takes the entry index and {1} the value.
        /// </summary>
        private string TpxCameraConfigGet;
        private string TpxCameraConfigSet;

        private void initCameraConfigCmd()
        {
            // Asked once per instance; the choice stays fixed afterwards.
            if (api.IsCommandSupported("tpxcamcommand"))
            {
                TpxCameraConfigGet = "tpxcamcommand get {0}";
                TpxCameraConfigSet = "tpxcamcommand set {0} {1}";
            }
            else
            {
                TpxCameraConfigGet = "systemsetting get tpxcameraconfig{0}";
                TpxCameraConfigSet = "systemsetting tpxcameraconfig{0} {1}";
            }
        }

    }

    /// <summary>
    /// JVC-specific camera that reads and writes image settings through generic debug commands and
    /// moves by raw device coordinates through the debug channel.
    /// </summary>
    public class JvcCamera : Camera
    {

        /*
         * Valid focus positions:  240 - 768   (default is 368.)
         */

        public enum ExposureMode { Manual = 0x00, Auto = 0x01 }
        /// <summary>
        /// Enum values are the raw codes that the generic get and set commands carry.
        /// </summary>
        public enum FocusMode { Manual = 0x00, Auto = 0x01 }
        public enum GainMode { _0db = 0x00, _3db = 0x01, _6db = 0x02, _9db = 0x03, _12db = 0x04, Auto = 0x05 }
        public enum WhiteBalanceMode {
            Auto = 1,           //Transitory, ATW request to find correct value then lock
            Manual = 4,         //Based on red and blue gain values which you provide
            Indoor = 5,         //One-Touch mode
            Outdoor = 6,        //One-Touch mode
            Preset_3680K = 7,   //One-Touch mode
            Preset_4160K = 8,   //One-Touch mode
            Preset_4640K = 9,   //One-Touch mode
            Preset_5120K = 10,  //One-Touch mode
        }

        /// <summary>
        /// Codes as returned by GetVideoOutputMode; the two lists below group them into a 60/30 Hz
        /// family and a 50/25 Hz family.
        /// </summary>
        public enum VideoOutputMode {
            _720p_60 = 0x00, _1080i_60 = 0x08, _1080p_30 = 0x09, _1080p_60 = 0x0a,
            _720p_50 = 0x10, _1080i_50 = 0x18, _1080p_25 = 0x19, _1080p_50 = 0x1a,
            _720p_30 = 0x20, _720p_25 = 0x21,
            Unknown = 0xFF
        };

        public const int MinFocus = 240;
        public const int MaxFocus = 768;
        public const int MinIris = 0;
        public const int MaxIris = 255;
        /// <summary>
        /// Signed range; on the wire the red and blue gains are offset by 128.
        /// </summary>
        public const int MinRedGain = -32;
        public const int MaxRedGain = 32;
        public const int MinBlueGain = -32;
        public const int MaxBlueGain = 32;
        /// <summary>
        /// GainModesInt and GainModes are parallel arrays matched by index. Only the four modes
        /// from 0 to 9 dB have names, so 12 dB and Auto map to "" in GetGainMode and cannot be
        /// chosen through SetGainMode(string).
        /// </summary>
        public static GainMode[] GainModesInt = { JvcCamera.GainMode._0db, JvcCamera.GainMode._3db, JvcCamera.GainMode._6db, JvcCamera.GainMode._9db };
        public static string[] GainModes = { "0db", "3db", "6db", "9db" };
        /// <summary>
        /// Virtual so subclasses can supply other defaults.
        /// </summary>
        public virtual int DefaultIris { get { return MaxIris; } }
        public virtual int DefaultGain { get { return 0; } }
        public virtual int DefaultFocus { get { return 368; } }

        /// <summary>
        /// Used only for family comparison in RestoreVideoOutputMode.
        /// </summary>
        private VideoOutputMode[] VideoOutputModesNTSC = {
            VideoOutputMode._720p_60, VideoOutputMode._720p_30,
            VideoOutputMode._1080i_60, VideoOutputMode._1080p_30, VideoOutputMode._1080p_60
        };
        private VideoOutputMode[] VideoOutputModesPAL = {
            VideoOutputMode._720p_50, VideoOutputMode._720p_25,
            VideoOutputMode._1080i_50, VideoOutputMode._1080p_25, VideoOutputMode._1080p_50
        };

        /// <summary>
        /// Stays ERROR until SetFactoryDefault reads the mode, and RestoreVideoOutputMode does
        /// nothing while it is ERROR.
        /// </summary>
        protected int videoOutputModeSaved = ERROR;

        public JvcCamera(VsxApi a, int camNum)
            : base(a, camNum)
        {
            // Init is virtual and is dispatched to the most derived override even though derived
            // constructor bodies have not yet run, so an override cannot rely on fields those
            // constructors set.
            Init(a, camNum);    //call derived class Init method
        }

        protected virtual void Init(VsxApi a, int camNum)
        {
            // Every SendDebugCommand and SendAndWaitDebug call below uses this connection.
            a.connectDebug();        //open debug connection and leave open
            System.Threading.Thread.Sleep(500);
        }

        //These functions are called by configuration wizard thread

        public virtual void ConfigForSimba()
        {
            // Restores the saved output mode before anything else, then sends a fixed series of
            // settings with fixed pauses between them. Its gain, iris and focus values match the
            // defaults: 0 dB, 255 and 368.
            RestoreVideoOutputMode();

            //do script camera config - stop presetswitchback
            api.SendAPICommand("systemsetting camerauserconfig custom");

            //shutter muting off
            api.SendDebugCommand("cameratest debug jvc 0 setgencmd 4 83 41 02 01");
            System.Threading.Thread.Sleep(300);

            //gain mode manual, 0db
            SetGainModeInt(0);
            System.Threading.Thread.Sleep(500);
            //exposure mode auto
            api.SendDebugCommand("cameratest debug jvc 0 setgencmd 4 83 42 11 00");
            System.Threading.Thread.Sleep(500);
            //turn iris to closed position
            SetIrisPosition(255);
            System.Threading.Thread.Sleep(500);
            //toggle magnification to ensure f= is sent 
            api.SendDebugCommand("cameratest debug jvc 0 setgencmd 4 83 42 09 00");
            System.Threading.Thread.Sleep(1000);
            //focus return home
            SetFocusPosition(368);
            System.Threading.Thread.Sleep(500);

            //White Balance Auto
            //Use ATW, muting off, red&blue gain take effect immediately
            api.SendDebugCommand("cameratest debug jvc 0 setgencmd 4 83 42 12 04");
            api.SendAPICommand("systemsetting whitebalancemode awc");
            System.Threading.Thread.Sleep(300);

            //Use the slow mode only if the content camera exists
            string resp = api.getCameraContent(2);
            bool bContentCamera = resp.Equals("Content", System.StringComparison.CurrentCultureIgnoreCase);
            if (bContentCamera)
            {
                api.SendAPICommand("camera for-people 2");
            }

            // When camera 2 is a content camera, it is made a people camera for this 2-second
            // switch to camera 2 and back to camera 1, then set back to content.
            api.SendAPICommand("camera near 2");
            System.Threading.Thread.Sleep(2000);
            api.SendAPICommand("camera near 1");

            //return from the slow config
            if (bContentCamera)
            {
                api.SendAPICommand("camera for-content 2");
            }
        }

        public virtual void DoOneTouchWB()
        {
            // Fire-and-forget: no reply is awaited, so callers cannot tell whether the balance
            // completed.
            api.SendDebugCommand("cameratest debug jvc 0 setgencmd 3 82 45 17");
        }

        public virtual void SetFactoryDefault()
        {
            //save the current video output mode so it can be restored later
            videoOutputModeSaved = GetVideoOutputMode();

            api.SendAPICommand("systemsetting camerauserconfig default");
            api.SendDebugCommand("cameratest debug jvc 0 setgencmd 4 83 45 32 01");
        }

        public virtual void PerformDeadPixelCompensation()
        {
            api.SendDebugCommand("cameratest debug jvc 0 setpixcomp");
        }

        public virtual bool IsCameraReady()
        {
            // Readiness is judged only by whether the gain-mode query yields a matching reply
            // within its 500 wait.
            if (ERROR == GetGainModeInt())
                return false;
            return true;
        }

        /// <summary>
        /// Encodes a value as byteCount space-prefixed hex bytes of 7 bits each, most significant
        /// first. For example, 368 with two bytes gives 368 &amp; 0x7F = 0x70, then 368 &gt;&gt; 7
        /// = 2, so the result is " 02 70". Two groups cover 0 to 16383 and one group covers 0 to
        /// 127.
        /// </summary>
        private string toString(int value, int byteCount)
        {
            string rslt = "";

            for (int ii = 0; ii < byteCount; ii++)
            {
                int val_ = value & 0x7F;
                rslt = " " + ((byte)val_).ToString("X2") + rslt;
                value = (value & 0xFF80) >> 7;
            }

            return rslt;
        }

        /// <summary>
        /// Sends a getgencmd and waits up to 500 for a JVC reply. The first captured hex token must
        /// equal the expected property code, or ERROR is returned. The second token is the value,
        /// and if a third token is present the value becomes (second &lt;&lt; 7) + third, so "0x02
        /// 0x70" reads as 368, the inverse of toString.
        /// </summary>
        private int getGenericProperty(string cmdArgs, int property)
        {
            string cmd = "cameratest debug jvc 0 getgencmd " + cmdArgs;
            string response;
            //85 06 81 49 ff 03 - debug getgencmd response, example
            string respPattern = "JVC Camera Response: 0x8\\d 0x4\\d (0x[0-9a-fA-F]+) (0x[0-9a-fA-F]+)\\s?(0x[0-9a-fA-F]+)?";

            int value = ERROR;

            if (api.SendAndWaitDebug(cmd, "JVC Camera Response:", 500, out response))
            {
                Match m = Regex.Match(response, respPattern);
                // Substring(2) drops the "0x" before parsing the token as hex.
                if (m.Success && property == int.Parse(m.Groups[1].Value.Substring(2), NumberStyles.HexNumber))
                {
                    value = int.Parse(m.Groups[2].Value.Substring(2), NumberStyles.HexNumber);
                    // An unmatched optional group gives an empty string, so this length check
                    // means a third token was present.
                    if (m.Groups[3].Value.Length >= 3)
                    {
                        value <<= 7;
                        value += int.Parse(m.Groups[3].Value.Substring(2), NumberStyles.HexNumber);
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Returns "" both for a failed read and for codes without a name.
        /// </summary>
        public virtual string GetGainMode()
        {
            string rslt = "";
            int val = GetGainModeInt();
            if (val != ERROR)
            {
                for (int ii = 0; ii < GainModesInt.Length; ii++)
                {
                    if (val == (int)GainModesInt[ii])
                    {
                        rslt = GainModes[ii];
                        break;
                    }
                }
            }

            return rslt;
        }
        
        //returns: 0,3,6,9,12,auto, else -1
        public virtual int GetGainModeInt()
        {
            // Returns the raw GainMode code from 0 to 5, or ERROR when the reply is missing or for
            // another property.
            return getGenericProperty("3 82 01 31", 0x31);
        }

        public virtual bool IsGainManual()
        {
            // A failed read counts as not manual.
            int gain = GetGainModeInt();
            if (gain != ERROR
                && gain != (int)GainMode.Auto)
                return true;
            return false;
        }

        /// <summary>
        /// The name must match exactly, including case; unknown names send nothing.
        /// </summary>
        public virtual void SetGainMode(string gain)
        {
            int gainmode = ERROR;
            for (int ii = 0; ii < GainModes.Length; ii++)
            {
                if (gain.Equals(GainModes[ii]))
                {
                    gainmode = (int)GainModesInt[ii];
                    break;
                }
            }

            if (gainmode != ERROR)
                SetGainModeInt(gainmode);
        }

        public virtual void SetGainModeInt(int gain)
        {
            // Sends the raw code as one 7-bit byte; 0 gives "... 41 31 00".
            string cmd = "cameratest debug jvc 0 setgencmd 4 83 41 31" + toString(gain, 1);
            api.SendDebugCommand(cmd);

            // The API-side gain setting is recorded only for the four named modes, so 12 dB and
            // Auto change the camera alone.
            for (int ii = 0; ii < GainModesInt.Length; ii++)
            {
                if ((int)GainModesInt[ii] == gain)
                {
                    api.SendAPICommand("systemsetting cameracustomgainmode " + GainModes[ii]);
                    break;
                }
            }
        }
        public virtual bool IsExposureModeManual()
        {
            // Only a read of 0 (ExposureMode.Manual) is manual; ERROR gives false.
            int mode = getGenericProperty("3 82 02 11", 0x11);
            if (mode == 0)
                return true;
            return false;
        }

        public virtual int GetIrisPosition()
        {
            // Returns the combined two-group value, expected within MinIris to MaxIris, or ERROR.
            return getGenericProperty("3 82 03 00", 0);
        }

        public virtual void SetIrisPosition(int value)
        {
            // Two 7-bit groups; 255 is sent as " 01 7F".
            string cmd = "cameratest debug jvc 0 setgencmd 5 84 43 00" + toString(value, 2);
            api.SendDebugCommand(cmd);
        }

        public virtual bool IsFocusModeManual()
        {
            // Only 0 (FocusMode.Manual) is manual; ERROR gives false.
            int mode = getGenericProperty("3 82 02 09", 0x09);
            if (mode == 0)
                return true;
            return false;
        }

        public virtual int GetFocusPosition()
        {
            int val = getGenericProperty("3 82 03 03", 0x03);
            return val;
        }

        public virtual void SetFocusPosition(int value)
        {
            // The position goes both to the camera and to the API-side setting; 368 is sent as "
            // 02 70".
            string cmd = "cameratest debug jvc 0 setgencmd 5 84 43 03" + toString(value, 2);
            api.SendDebugCommand(cmd);
            api.SendAPICommand("systemsetting cameracustomfocusposition " + value);
        }

        public virtual bool IsWhiteBalanceModeManual()
        {
            // Only code 4 (WhiteBalanceMode.Manual) counts as manual.
            int mode = getGenericProperty("3 82 02 12", 0x12);
            if (mode == 0x04)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the fully signed red gain value -32 - 32
        /// </summary>
        public virtual int GetRedGain()
        {
            // Removes the 128 offset, so a raw 96 reads as -32 and a raw 128 as 0; ERROR is passed
            // through unchanged.
            int val = getGenericProperty("3 82 03 40", 0x40);
            if (val != ERROR)
                val -= 128;

            return val;
        }

        /// <summary>
        /// Takes a fully signed value -32 - 32 
        /// </summary>
        public virtual void SetRedGain(int value)
        {
            // Adds the 128 offset, so -32 is sent as 96 (" 00 60") and 32 as 160 (" 01 20").
            string cmd = "cameratest debug jvc 0 setgencmd 5 84 43 40" + toString(value + 128, 2);
            api.SendDebugCommand(cmd);
        }

        /// <summary>
        /// Returns the fully signed blue gain value -32 - 32
        /// </summary>
        public virtual int GetBlueGain()
        {
            // Same 128 offset as the red gain; ERROR is passed through unchanged.
            int val = getGenericProperty("3 82 03 41", 0x41);
            if (val != ERROR)
                val -= 128;

            return val;
        }

        /// <summary>
        /// Takes a fully signed value -32 - 32 
        /// </summary>
        public virtual void SetBlueGain(int value)
        {
            // -32 is sent as " 00 60", as for red gain.
            string cmd = "cameratest debug jvc 0 setgencmd 5 84 43 41" + toString(value + 128, 2);
            api.SendDebugCommand(cmd);
        }

        public virtual int GetVideoOutputMode()
        {
            // Returns a VideoOutputMode code or ERROR.
            int val = getGenericProperty("3 82 01 13", 0x13);
            return val;
        }

        //mode value returned by GetVideoOutputMode()
        public virtual void SetVideoOutputMode(int mode)
        {
            // One 7-bit byte; every listed mode code fits, since the largest is 0x21.
            string cmd = "cameratest debug jvc 0 setgencmd 4 83 41 13" + toString(mode, 1);
            api.SendDebugCommand(cmd);
        }

        /// <summary>
        /// ERROR and Unknown are in neither list, so both tests give false for them.
        /// </summary>
        protected bool IsVideoOutputModeNTSC(int mode)
        {
            foreach (VideoOutputMode nmode in VideoOutputModesNTSC)
            {
                if (mode == (int)nmode)
                    return true;
            }

            return false;
        }

        protected bool IsVideoOutputModePAL(int mode)
        {
            foreach (VideoOutputMode pmode in VideoOutputModesPAL)
            {
                if (mode == (int)pmode)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the saved mode back only when the current mode differs and is not in the same
        /// family. A saved 1080p_30 with a current 720p_60 is left alone, since both are NTSC. A
        /// saved 1080p_50 with a current 720p_60 sends 0x1a and waits 5 seconds. A failed current
        /// read matches nothing, so the saved mode is written.
        /// </summary>
        protected virtual void RestoreVideoOutputMode()
        {
            if (videoOutputModeSaved == ERROR)
                return;     //did not read mode when factory reset, don't restore

            int currMode = GetVideoOutputMode();
            if (currMode == videoOutputModeSaved
                || IsVideoOutputModeNTSC(currMode) && IsVideoOutputModeNTSC(videoOutputModeSaved)
                || IsVideoOutputModePAL(currMode) && IsVideoOutputModePAL(videoOutputModeSaved))
            {
                return;     //already in the correct mode
            }

            SetVideoOutputMode(videoOutputModeSaved);
            System.Threading.Thread.Sleep(5000);
        }

        public override bool GetPTZPositionRaw(out int pan, out int tilt, out int zoom)
        {
            bool rslt = false;
            string strResponse;
            // Each capture takes unsigned digits only, so raw positions are non-negative, unlike
            // Camera's signed ranges.
            const string respPattern = "pan pos = (\\d+)\\[.*tilt pos = (\\d+)\\[.*zoom pos = (\\d+)\\[";

            // The wait result is not checked; the regex on the reply decides success.
            api.SendAndWaitDebug("cameratest debug jvc 0 getptzpos", "PAN TILT ZOOM INQ:", 6000, out strResponse);

            //  PAN TILT ZOOM INQ: pan pos = 1681[  1681] tilt pos =  460[   460] zoom pos = 1168[  1168] 0000001
            //  PAN POSITION = 1840   TILT POSITION = 481   ZOOM POSITION = 1169 000001

            Match m = Regex.Match(strResponse, respPattern);
            if (m.Success)
            {
                pan = Int32.Parse(m.Groups[1].Value);
                tilt = Int32.Parse(m.Groups[2].Value);
                zoom = Int32.Parse(m.Groups[3].Value);
                rslt = true;
            }
            else
            {
                pan = tilt = zoom = 0;
                log.Log("WARNING GetPTZPosition() could not read camera location.");
            }

            return rslt;
        }

        //Returns true if the camera position was read, false otherwise
        public override bool PTZStepRaw(int panStep, int tiltStep, int zoomStep)
        {
            bool rslt = false;
            int panAbs = 0;
            int tiltAbs = 0;
            int zoomAbs = 0;

            if (GetPTZPositionRaw(out panAbs, out tiltAbs, out zoomAbs))
            {
                panAbs += panStep;
                tiltAbs += tiltStep;
                zoomAbs += zoomStep;

                rslt = true;

                //tell camera to move, camera will stop when it reaches destination
                api.SendDebugCommand("cameratest debug jvc 0 gotoptzpos " + panAbs + " " + tiltAbs + " " + zoomAbs);
            }

            return rslt;
        }

        /// <summary>
        /// NeedToConvertSettings and GetConversionScript both report false here and are virtual for
        /// subclasses.
        /// </summary>
        public virtual bool NeedToConvertSettings()
        {
            return false;
        }

        public virtual bool GetConversionScript(string file)
        {
            return false;
        }
    }
}
