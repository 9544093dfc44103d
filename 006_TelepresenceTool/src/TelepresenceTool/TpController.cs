/*
 * Coordinates up to four codec connections, each a VsxApi, as one telepresence system. The
 * constructor creates every connection and hooks its connection, call, name, version and reboot
 * events to private handlers. Those handlers turn the sender back into a codec index with whichApi
 * and raise the controller's own events with that index. Public methods take a codec index and
 * forward commands or setting queries to that connection, mostly only when it is connected.
 * Per-index arrays hold shared state: the address and password, a cached Camera, a saved blank
 * screen, the running config script and video-on-web flags. SetAddr must be called before Connect,
 * because Connect skips any slot whose address is empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using Timer = System.Threading.Timer;

using Dratavia.vertical;

namespace TelepresenceTool
{
	public class TpController
	{
		public event ConnectionEvent OnConnectionEvent;
		public event CallEvent OnCallEvent;
		public event SystemNameEvent OnSystemNameEvent;
		public event VersionEvent OnVersionEvent;
		public event RebootEvent OnRebootEvent;
        public event endCalibrationEvent OnEndCalibrationEvent;
        public event ConfigStatusEvent OnConfigStatusEvent;
		/// <summary>
		/// AutoDetect has the same value, 5, as Jvc1080p, so passing either one to GetCamera starts
		/// model detection.
		/// </summary>
		public enum CameraType {Unknown=0, Jvc=1, Sony=2, Panasonic=3, Jvc1080i=4, Jvc1080p=5, AutoDetect=5};
		public enum HdxTpMode {None, RPX, TPX};
		public enum HdxModel { Unknown, HDX9004, HDX8006};
		public enum RoomModel { OTX300, RPX204, RPX208, RPX210, RPX408, RPX418, ATX200, ATX300, ATX400 };

		/// <summary>
		/// Compared with exact, case-sensitive Equals against the "modelcamera" system setting in
		/// DetectCameraType.
		/// </summary>
		public const string	JvcCameraModel = "Dratavia EagleEye";
		public const string JvcCameraModel2 = "Dratavia Eagle Eye";
		public const string SonyCameraModel = "Dratavia EagleEye 1080";
		public const string Jvc1080iCameraModel = "Dratavia EagleEye II";
		public const string Jvc1080pCameraModel = "Dratavia EagleEye III";
		/// <summary>
		/// Used by GetHdxModel. The second model only counts when the "hdaccelerator" setting also
		/// matches Hdx8006HdAccelerator.
		/// </summary>
		public const string Hdx9004Model = "HDX 9004";
		public const string Hdx8006Model = "HDX 8000 HD";
		public const string Hdx8006HdAccelerator = "BrutusDI";

		/// <summary>
		/// Splits a calibration message into its tag and seat index in debugApi_OnRawDebugEvent.
		/// </summary>
		private static char[] spaceDelims = new char[]{' '};

		// Default to 3 codecs
		private int numCodecs = 3;
		/// <summary>
		/// Sets how many indices most loops, whichApi and whichConfig scan. The arrays are always
		/// sized for four, and Connect, EnableCamDebugCommands and CamSnapshot(int) still walk all
		/// four slots.
		/// </summary>
		public int NumCodecs {
			get { return numCodecs; }
			set { numCodecs = value; }
		}
		
		/// <summary>
		/// msg is "Connected", "ConnectFailed" or "Disconnected". num is the codec index, and for
		/// the first two it is -1 when the sender lies beyond NumCodecs.
		/// </summary>
		public class ConnectionEventArgs : EventArgs {
			private string _s; 
			private int _num;
			
			public ConnectionEventArgs(string s, int n) {
				_s = s;
				_num = n;
			}
			
			public string msg { get { return _s; } }
			public int num { get { return _num; } }
		}
		public delegate void ConnectionEvent(object sender, ConnectionEventArgs ev);

		/// <summary>
		/// Carries the fields of a VsxApi call event together with the index of the codec that
		/// raised it.
		/// </summary>
		public class CallEventArgs : EventArgs {
			private int _num;
			private string _status;
			private string _addr;
			private string _name;
			private int _cause;
			private int _rate;
			
			public CallEventArgs(int num, string status, string addr, string name, int cause, int r) {
				_num = num;
				_status = status;
				_addr = addr;
				_name = name;
				_cause = cause;
				_rate = r;
			}
			
			public int num { get { return _num; } }
			public string Status { get { return _status; } }
			public string Addr { get { return _addr; } }
			public string Name { get { return _name; } }
			public int Cause { get { return _cause; } }
			public int Rate { get { return _rate; } }
		}
		public delegate void CallEvent(object sender, CallEventArgs ev);

		public class SystemNameEventArgs : EventArgs {
			private int _num;
			private string _systemName;
			
			public SystemNameEventArgs(int num, string systemName) {
				_num = num;
				_systemName = systemName;
			}
			
			public int num { get { return _num; } }
			public string SystemName { get { return _systemName; } }
		}
		public delegate void SystemNameEvent(object sender, SystemNameEventArgs ev);

		public class VersionEventArgs : EventArgs {
			private int  _num;
			private string _version;
			
			public VersionEventArgs(int num, string version) {
				_num = num;
				_version = version;
			}
			
			public int num { get { return _num; } }
			public string Version { get { return _version; } }
		}
		public delegate void VersionEvent(object sender, VersionEventArgs ev);

		public class RebootEventArgs : EventArgs {
			private int  _num;
			
			public RebootEventArgs(int num) {
				_num = num;
			}
			
			public int num { get { return _num; } }
		}
		public delegate void RebootEvent(object sender, RebootEventArgs ev);

        /// <summary>
        /// SeatIndex is the second space-separated token after the calibration tag in the debug
        /// output, and CalibrationSuccessStatus is true only for the SUCCESS tag.
        /// </summary>
        public class endCalibrationEventArgs : EventArgs {
			private bool _calibrationStatus;
            private string _seatIndex;
			
			public endCalibrationEventArgs(bool calibrationStatus, string seatIndex) {
				_calibrationStatus = calibrationStatus;
                _seatIndex = seatIndex;
			}
			
			public bool CalibrationSuccessStatus { get { return _calibrationStatus; } }
            public string SeatIndex { get { return _seatIndex; } }
		}
		public delegate void endCalibrationEvent(object sender, endCalibrationEventArgs ev);

        /// <summary>
        /// Forwards the percent and status of an ApiScript run, tagged with the codec index that
        /// the script was configuring.
        /// </summary>
        public class ConfigStatusEventArgs : EventArgs {
			private int _num;
			private int _percent;
			private string _status;
			
			public ConfigStatusEventArgs(int num, int percent, string status) {
				_num = num;
				_percent = percent;
				_status = status;
			}
			
			public int num { get { return _num; } }
			public int Percent { get { return _percent; } }
			public string Status { get { return _status; } }
		}
		public delegate void ConfigStatusEvent(object sender, ConfigStatusEventArgs ev);

		// MAXCODEC
		private static int maxCodecs = 4;
		/// <summary>
		/// One connection per slot, always four, created once in the constructor and never
		/// replaced.
		/// </summary>
		private VsxApi[]		api;

		private string[]		address;
        private string[]        password;

		/// <summary>
		/// When true, content start and stop events from codec 0 switch the far-site presets
		/// through GraphicsOnFrontScreen.
		/// </summary>
		private bool	bContentOnMainDisplay = false;

		/// <summary>
		/// Cache filled lazily by GetCamera(int, CameraType) and cleared on disconnect.
		/// </summary>
		private Camera[]		camera;
		/// <summary>
		/// Non-null only while Config is running for that index. whichConfig and a_OnRebootEvent
		/// read it.
		/// </summary>
		private ApiScript[]		config;
		private bool[]			videoOnWeb;

        /// <summary>
        /// For each codec, the black or blank screen that was showing before SetDisplayScreen first
        /// changed it. vsNone means nothing is saved, and Disconnect returns to a saved screen.
        /// </summary>
        private VsxApi.vsxScreen[]      blankScreen;


		public TpController()
		{
			api = new VsxApi[maxCodecs];
			address = new string[maxCodecs];
			password = new string[maxCodecs];
            
			for ( int i=0; i<maxCodecs; ++i ) {
				api[i] = new VsxApi();
				address[i] = "";
			}

			foreach ( VsxApi a in api ) {
				a.OnConnected      	+= new VsxApi.cmEvent(TpController_OnConnected);
				a.OnConnectFailed  	+= new VsxApi.cmEvent(a_OnConnectFailed);
				a.OnDisconnected   	+= new VsxApi.cmEvent(a_OnDisconnected);
				a.OnCallEvent		+= new VsxApi.callEvent(a_OnCallEvent);
				a.OnSystemNameEvent	+= new VsxApi.systemNameEvent(a_OnSystemNameEvent);
				a.OnVersionEvent	+= new VsxApi.versionEvent(a_OnVersionEvent);
				a.OnRebootEvent		+= new VsxApi.rebootEvent(a_OnRebootEvent);
			}

			// Only codec 0 reports content events, so only its content start and stop can move the
			// far presets.
			api[0].OnContentEvent += new VsxApi.contentEvent(TpController_OnContentEvent);


			camera = new Camera[maxCodecs];
            config = new ApiScript[maxCodecs];
			videoOnWeb = new bool[maxCodecs];

            blankScreen = new VsxApi.vsxScreen[maxCodecs];

			for ( int i=0; i<maxCodecs; ++i ) {
				config[i] = null;
				camera[i] = null;
				videoOnWeb[i] = false;
				blankScreen[i] = VsxApi.vsxScreen.vsNone;
			}
		}

		/// <summary>
		/// On garbage collection it disconnects codecs 0 to NumCodecs-1, which first returns each
		/// idle one to its saved blank screen.
		/// </summary>
		~TpController()
		{
			Disconnect();
		}

		/// <summary>
		/// Linear scan for the slot holding this connection. It returns -1 when the sender is not
		/// among the first numCodecs slots.
		/// </summary>
		private int whichApi(VsxApi who)
		{
			int num = -1;
			
            for ( int i=0; i<numCodecs; ++i )
            {
				if ( who == api[i] ) {
                    num = i;
                }
			}
			return num;
		}

		/// <summary>
		/// Removes CR and LF so that a caller value stays inside one command line, for example
		/// "2\r\n" becomes "2". Null is returned unchanged.
		/// </summary>
		private static string StripLineBreaks(string value)
		{
			return value == null ? value : value.Replace("\r", "").Replace("\n", "");
		}

		// Connection events & handlers
		private void a_OnDisconnected(object sender, Dratavia.vertical.ConnectionManager.cmEventArgs ev)
		{
            // The camera cache and saved blank screen are reset whether or not someone listens to
            // connection events.
            int num = whichApi((VsxApi)sender);
            // Senders outside the active range are ignored, which also keeps the array writes
            // below in bounds.
            if (-1 != num) {
                if ( OnConnectionEvent != null ) {
                    OnConnectionEvent(this, new ConnectionEventArgs( "Disconnected", num ));
                }
                // Dropping the cached camera makes the next GetCamera read the primary camera and
                // detect the model again after a reconnect.
                camera[num] = null;
                blankScreen[num] = VsxApi.vsxScreen.vsNone;
            }
		}

		private void a_OnConnectFailed(object sender, Dratavia.vertical.ConnectionManager.cmEventArgs ev)
		{
			if ( OnConnectionEvent != null ) {
				// The index may be -1 if the failing connection lies beyond NumCodecs.
				OnConnectionEvent(this, new ConnectionEventArgs( "ConnectFailed", whichApi((VsxApi)sender) ));
			}
		}

		private void TpController_OnConnected(object sender, Dratavia.vertical.ConnectionManager.cmEventArgs ev)
		{
			if ( OnConnectionEvent != null ) {
				OnConnectionEvent(this, new ConnectionEventArgs( "Connected", whichApi((VsxApi)sender) ));
			}
			
			int num = whichApi((VsxApi)sender);
			// A codec with a non-empty password has auto-reconnect turned off after each connect,
			// the same rule SetPassword applies.
			if (num >= 0 && num < numCodecs && password[num] != null && password[num].Length > 0)
				((VsxApi)sender).allowAutoReconnect(false);
		}

		private void a_OnCallEvent(object sender, Dratavia.vertical.VsxApi.callEventArgs ev)
		{
			// The index is passed on even when it is -1.
			int num = whichApi((VsxApi)sender);
			if ( OnCallEvent != null ) {
				OnCallEvent(this, new CallEventArgs( num, ev.Status, ev.SiteAddr, ev.SiteName, ev.Cause, ev.Rate ));
			}
		}

		private void a_OnSystemNameEvent(object sender, Dratavia.vertical.VsxApi.systemNameEventArgs ev)
		{
			int num = whichApi((VsxApi)sender);
			if ( OnSystemNameEvent != null ) {
				OnSystemNameEvent(this, new SystemNameEventArgs( num, ev.SystemName ));
			}
		}

		private void a_OnVersionEvent(object sender, Dratavia.vertical.VsxApi.versionEventArgs ev)
		{
			int num = whichApi((VsxApi)sender);
			if ( OnVersionEvent != null ) {
				OnVersionEvent(this, new VersionEventArgs( num, ev.Version ));
			}
		}

		private void a_OnRebootEvent(object sender)
		{
			int num = whichApi((VsxApi)sender);
			// Auto-reconnect is turned back on only when a Config run currently holds this index.
			if (config[num] != null)
				((VsxApi)sender).allowAutoReconnect(true);
			if ( OnRebootEvent != null ) {
				OnRebootEvent(this, new RebootEventArgs( num ));
			}
		}

        private void TpController_OnContentEvent(object sender, Dratavia.vertical.VsxApi.contentEventArgs ev)
		{
			// Logs every content event, but moves presets only when bContentOnMainDisplay is set.
			// ev.Starting selects preset 8 or 9.
			log.Log("TPCONTROLLER content event "+ev.Name+" "+ev.Near+" "+ev.Source+" "+ev.Starting);
			
			if ( bContentOnMainDisplay ) {
				GraphicsOnFrontScreen(ev.Starting);
			}
		}


        /// <summary>
        /// The stored address decides in Connect whether this slot is connected at all.
        /// </summary>
        public void SetAddr(string addr, int num)
        {
            address[num] = addr;
            api[num].setAddr(addr);
        }


        /// <summary>
        /// Only codec 0 is used, and only when it is connected. Removing the handler before adding
        /// it keeps a single subscription when this is called repeatedly.
        /// </summary>
        public void EnableAudioDebugCommands(int port)
        {
            if (api[0].isConnected)
            {
                api[0].connectDebug();
                api[0].OnRawDebugEvent -= new VsxApi.rawEvent(debugApi_OnRawDebugEvent);
                api[0].OnRawDebugEvent += new VsxApi.rawEvent(debugApi_OnRawDebugEvent);
            }
        }

        /// <summary>
        /// The result comes back asynchronously through debugApi_OnRawDebugEvent, so
        /// EnableAudioDebugCommands must have attached that handler first. Example: seat "2" with
        /// RPX208, enum value 2, sends "pbox rpe CeilingMic_TIP Calib 2 2".
        /// </summary>
        public void StartCalibration(string seatIndex, RoomModel roomModel)
        {
            VsxApi api = this.api[0];
            int roomModelMapNum = Convert.ToInt32(roomModel);

            api.SendDebugCommand("pbox rpe CeilingMic_TIP Calib " + string.Format("{0} ", StripLineBreaks(seatIndex)) + roomModelMapNum);
        }

        /// <summary>
        /// For the output "...Sending UI the msg = TIP_AUDIO_CALIB_SUCCESS 2", the substring from
        /// the tag splits into "TIP_AUDIO_CALIB_SUCCESS" and "2". That raises success true with
        /// seat "2", and any other suffix raises false.
        /// </summary>
        private void debugApi_OnRawDebugEvent(object sender, VsxApi.rawEventArgs ev)
        {
            bool success = false;
            string codecString = ev.String_event;
            if (codecString.Contains(".....Sending UI the msg = TIP_AUDIO_CALIB_"))
            {
                if (codecString.Contains("TIP_AUDIO_CALIB_SUCCESS"))
                    success = true;
                int pos = codecString.IndexOf("TIP_AUDIO_CALIB_");
                String calibString = codecString.Substring(pos);
                string[] calibSplit = calibString.Split(spaceDelims);
                string seatIndex = calibSplit[1];
                if (OnEndCalibrationEvent != null)
                {
                    OnEndCalibrationEvent(this, new endCalibrationEventArgs(success, seatIndex));
                }
            }
        }

		// Save info used for connection
		public void SetPassword(string passwd, int num)
		{
            // A non-empty password turns auto-reconnect off and an empty one turns it on. The
            // stored copy is read back by TpController_OnConnected and GetConnectParams.
            password[num] = passwd;
			api[num].setPassword(passwd);
			api[num].allowAutoReconnect(passwd.Length > 0 ? false : true);
		}

		/// <summary>
		/// Each port setter affects only the connection at that index.
		/// </summary>
		public void SetHttpPort(int port, int num)
		{
            api[num].HttpPortNumber = port;
		}

        public void SetTelnetPortNumber(int port, int num)
        {
            api[num].TelnetPortNumber = port;
        }
		
        public void SetTelnetPortNumberDebug(int port, int num)
        {
            api[num].TelnetPortNumberDebug = port;
        }

		/// <summary>
		/// Walks all four slots, not just NumCodecs. Slots keep the "" address from the constructor
		/// until SetAddr is called, so they are skipped.
		/// </summary>
		public void Connect()
		{
			int i=0;
			foreach ( VsxApi a in api ) {
				if ( address[i].Length > 0 ) {
					a.connect();
				}
				++i;
			}
		}

		/// <summary>
		/// Only the first NumCodecs codecs are disconnected.
		/// </summary>
		public void Disconnect()
		{
            for (int i = 0; i < numCodecs; ++i) {
				Disconnect(i);
			}
		}

		/// <summary>
		/// The saved screen is put back only on an idle, connected codec. The slot disconnects in
		/// every case, and blankScreen is reset later by a_OnDisconnected.
		/// </summary>
		public void Disconnect(int num)
		{
			VsxApi a = api[num];
			
			if ( (a.isConnected) && (blankScreen[num] != VsxApi.vsxScreen.vsNone) && (!a.isInConference()) ) {
				// Need go to black gui before going to black screen
				if (blankScreen[num] == VsxApi.vsxScreen.vsBlank) {
					a.gotoScreen(VsxApi.vsxScreen.vsMain, true);
				}
				a.gotoScreen(blankScreen[num], true);
			}
			
			a.disconnect();
		}

		public bool GetIsConnected(int num)
		{
			return api[num].isConnected;
		}
		
		/// <summary>
		/// Runs synchronously. The script is registered in config[which] for the whole run so that
		/// its status events and a reboot can be mapped to this index, and it is cleared before the
		/// result is returned.
		/// </summary>
		public string Config(int which, string file, EventWaitHandle abort)
		{
			ApiScript s = new ApiScript(api[which]);
            s.OnStatusEvent += new ApiScript.statusEvent(config_OnStatusEvent);
			s.inFile = file;
			config[which] = s;
			log.Log("Starting to configure codec "+which);
			s.Run(abort);
			config[which] = null;			
			return s.Result;
		}

		/// <summary>
		/// Same scan as whichApi, but over the running config scripts.
		/// </summary>
		private int whichConfig(ApiScript who)
		{
			int num = -1;
			
            for ( int i=0; i<numCodecs; ++i )
            {
				if ( who == config[i] ) {
                    num = i;
                }
			}
			return num;
		}

        private void config_OnStatusEvent(object sender, ApiScript.statusEventArgs ev)
		{
			int num = whichConfig((ApiScript)sender);
			// Status from a script not found among the first numCodecs slots is dropped.
			if ( num != -1 && OnConfigStatusEvent != null ) {
				OnConfigStatusEvent(this, new ConfigStatusEventArgs( num, ev.Percent, ev.Status ));
			}
		}

		/// <summary>
		/// Preset 98 is used for two cameras, 97 for one, and 99 for any other count. Codec 0
		/// always goes to vsTpMain, and codecs 1 and 2 are blanked as the count drops. A count
		/// below 1 leaves codecs 1 and 2 on their current screens.
		/// </summary>
		public void SetCamView(int numCamsToUse)
		{
			int preset = 99;
			
			if(2 == numCamsToUse)
			    preset = 98;
			
			if(1 == numCamsToUse)
			    preset = 97;
			
            
            for (int i = 0; i < numCodecs; ++i) 
            {
                Camera cam = GetCamera(i);
                if ( cam != null ) {
                    cam.PresetGo(preset);
                }
            }
			
			//Far Monitor/Content monitor or Monitor 16:10
			api[0].gotoScreen(VsxApi.vsxScreen.vsTpMain);
			
			if(3 <= numCamsToUse) {
				api[1].gotoScreen(VsxApi.vsxScreen.vsTpMain);
				api[2].gotoScreen(VsxApi.vsxScreen.vsTpMain);
			}
			else if(2 == numCamsToUse) {
				api[1].gotoScreen(VsxApi.vsxScreen.vsTpMain);
				api[2].gotoScreen(VsxApi.vsxScreen.vsBlank);
			}
			else if(1 == numCamsToUse) {
				api[1].gotoScreen(VsxApi.vsxScreen.vsBlank);
				api[2].gotoScreen(VsxApi.vsxScreen.vsBlank);
			}
		}
		
		// Camera Control Functions
		
		public void CamPresetSet(int preset)
		{
            // Goes straight to each connection's PresetSet without a Camera object or a connected
            // check.
            for (int i = 0; i < numCodecs; ++i)
            {
				api[i].PresetSet(preset);
			}
		}
		/// <summary>
		/// Codecs whose camera cannot be resolved, because they are disconnected or the primary
		/// camera is unreadable, are skipped.
		/// </summary>
		public void CamPresetGo(int preset)
		{
            for (int i = 0; i < numCodecs; ++i)
            {
                Camera cam = GetCamera(i);
                if ( cam != null ) {
                	cam.PresetGo(preset);
                }
			}
		}
		public void CamPresetGo(int which, int preset)
		{
            Camera cam = GetCamera(which);
            if ( cam != null ) {
            	cam.PresetGo(preset);
            }
		}
        public void CamPtzStep(int which, int p, int t, int z)
        {
            Camera cam = GetCamera(which);
            if ( cam != null ) {
                cam.PTZStep(p, t, z);
            }
		}

		/// <summary>
		/// Sends the raw camera number only when connected. SelectNearCamera sends the same command
		/// without that check.
		/// </summary>
		public void SelectCamera(int which, int camNum)
		{
			VsxApi v = api[which];
			if ( v.isConnected ) {
				v.SendAPICommand("camera near " + camNum);
			}
		}
		
		public void CamSetPosition(int which, int pan, int tilt, int zoom)
		{
			VsxApi v = api[which];
			if ( v.isConnected ) {
				v.SendAPICommand("camera near setposition " + pan + " " + tilt + " " + zoom);
			}
		}
		
		/// <summary>
		/// Returns the camera numbers whose content setting is "people", compared without case. The
		/// model decides whether five or four cameras are checked. A disconnected codec gives null,
		/// while no matches give an empty array.
		/// </summary>
		public int[] GetPeopleCameras(int which)
		{
			VsxApi v = api[which];
			if ( v.isConnected ) {
				int[] cameras;
				
			    if (GetHdxModel(which) == HdxModel.HDX9004)
			        cameras = new int[5]{ 1, 2, 3, 4, 5}; //1080i/720p HDX9004
			    else    
			        cameras = new int[4]{1,2,3,4}; //SD or HD HDX

				List<int> contents = new List<int>();
				foreach(int camNum in cameras){
				    string camContent = GetCameraContent(which, camNum);

					if(camContent.ToLower().Equals("people"))
						contents.Add(camNum);
				}                
				return contents.ToArray();
			}
		    return null;
		}

		/// <summary>
		/// The entry type sets how many codecs dial, and types not listed keep 3. The count is
		/// capped by NumCodecs. Example: RPX400 with NumCodecs 3 dials addresses 0 to 2 on codecs 0
		/// to 2.
		/// </summary>
		public void Call(SpeedDialEntry callee, string speed )
		{
			int numToCall = 3;
			string[] addrs = callee.addresses;
			
			switch ( callee.Type ) {
				case SpeedDialEntryType.RPX400:
					numToCall = 4;
					break;
				case SpeedDialEntryType.FLEX:
					numToCall = 3; 
					break;
				case SpeedDialEntryType.RPX200:
					numToCall = 2;
					break;
				case SpeedDialEntryType.STANDALONE:
					numToCall = 1;
					break;
			}
			
			numToCall = Math.Min(numCodecs, numToCall);
						
            for ( int i=0; i<numToCall; ++i ) {
                api[i].call(addrs[i],speed);
			}
		}
		
		/// <summary>
		/// Sends hangup to every active codec without a connected check.
		/// </summary>
		public void Hangup()
		{
            for (int i = 0; i < numCodecs; ++i)
            {
				api[i].hangup();
			}
		}

		/// <summary>
		/// Opens the debug connection on every connected slot, including slots beyond NumCodecs.
		/// </summary>
		public void EnableCamDebugCommands()
		{
			foreach ( VsxApi a in api ) {
				if ( a.isConnected ) {
					a.connectDebug();
				}
			}
		}

		
		/// <summary>
		/// Stops at the first connected codec whose primary camera gives a known type. Parse or
		/// query exceptions are swallowed and the next codec is tried.
		/// </summary>
		public CameraType DetectCameraType() {
			CameraType ctResult = CameraType.Unknown;
			
			for(int i=0; ctResult ==CameraType.Unknown && i<NumCodecs; i++)
			{
				
				if(api[i].isConnected)
				{
					try
					{
						
						ctResult = DetectCameraType(api[i], int.Parse(GetPrimaryCamera(i)));
					}
					catch(Exception){}
				}
			}
			
			return ctResult;
		}
		
		/// <summary>
		/// Only four model strings are recognised, so Panasonic is never returned from here.
		/// </summary>
		private CameraType DetectCameraType(VsxApi api, int camNumber)
		{
			CameraType ctResult = CameraType.Unknown;
			
			string cameraModel = api.getSystemsetting("modelcamera" + camNumber);
			if (cameraModel.Equals(JvcCameraModel) || cameraModel.Equals(JvcCameraModel2))
			{
				ctResult = CameraType.Jvc;
			}
			else if (cameraModel.Equals(Jvc1080iCameraModel))
			{
				ctResult = CameraType.Jvc1080i;
			}
			else if (cameraModel.Equals(Jvc1080pCameraModel))
			{
				ctResult = CameraType.Jvc1080p;
			}
			else if (cameraModel.Equals(SonyCameraModel))
			{
				ctResult = CameraType.Sony;
			}
			else
			{
				ctResult = CameraType.Unknown;
			}
			
			return ctResult;
		}
		
		/// <summary>
		/// Passing Jvc1080p asks the factory below to detect the real model.
		/// </summary>
		public Camera GetCamera(int which)
		{
			return GetCamera(which, CameraType.Jvc1080p);
		}
		
		/// <summary>
		/// Only the first successful call builds the camera, and later calls return the cached one
		/// whatever camType they pass. A disconnected codec or an unparsable primary camera,
		/// including the "" that a disconnected query returns, yields null.
		/// </summary>
		public Camera GetCamera(int which, CameraType camType)
		{
			VsxApi v = api[which];
			if (!v.isConnected)
				return null;
	
			int camNumber;
		    try
		    {
				camNumber = int.Parse(GetPrimaryCamera(which));
		    }
		    catch (Exception)
		    {
		        return null;
		    }

            if (camera[which] == null)
            {
                camera[which] = GetCamera(which, camNumber, camType);
            }

            return camera[which];
        }
        
        /// <summary>
        /// Builds a new camera without touching the cache. Jvc picks JvcCamera2 when "camera near
        /// getgencmd" is supported, and Unknown falls back to the base Camera.
        /// </summary>
        public Camera GetCamera(int which, int camNumber, CameraType camType)
        {
			VsxApi v = api[which];
            if (!v.isConnected)
                return null;

            Camera cam = null;

            if (camType == CameraType.Jvc1080p)
            {
                camType = DetectCameraType(v, camNumber);
            }

			switch(camType)
			{
                case CameraType.Jvc:
					if(v.IsCommandSupported("camera near getgencmd"))
						cam = new JvcCamera2(v, camNumber);
					else
						cam = new JvcCamera(v, camNumber);
					break;

                case CameraType.Sony:
					cam = new SonyCamera(v, camNumber);
					break;

                case CameraType.Panasonic:
					cam = new PanasonicCamera(v, camNumber);
					break;

                case CameraType.Jvc1080i:
					cam = new Jvc1080iCamera(v, camNumber);
					break;

                case CameraType.Jvc1080p:
					cam = new Jvc1080pCamera(v, camNumber);
                    break;

                default:
                    cam = new Camera(v, camNumber);
                    break;
            }

            return cam;
		}
		
		/// <summary>
		/// The first call saves the current screen when it is black or blank, so Disconnect can
		/// return to it.
		/// </summary>
		public void SetDisplayScreen(int which, VsxApi.vsxScreen scrn)
		{
			VsxApi v = api[which];
			if ( v.isConnected ) {
				// Save blank screen if needed
                if (blankScreen[which] == VsxApi.vsxScreen.vsNone) {
                    VsxApi.vsxScreen curScreen = v.getCurrentScreen();
                    if (curScreen == VsxApi.vsxScreen.vsBlack || curScreen == VsxApi.vsxScreen.vsBlank) {
                        blankScreen[which] = curScreen;
                    }
                }
				
                // Blank goes through vsMain and then to vsBlank at the end, the same order
                // Disconnect uses.
                if (scrn == VsxApi.vsxScreen.vsBlank) {
                    // Go to between screen in this case
					v.gotoScreen(VsxApi.vsxScreen.vsMain, true);
				}
				else {
					List<VsxApi.vsxScreen> vtcScreens = new List<VsxApi.vsxScreen>();
					vtcScreens.Add(VsxApi.vsxScreen.vs6Button);
					vtcScreens.Add(VsxApi.vsxScreen.vs9Button);
					vtcScreens.Add(VsxApi.vsxScreen.vs12Button);
					vtcScreens.Add(VsxApi.vsxScreen.vsConnect);
					vtcScreens.Add(VsxApi.vsxScreen.vsRecents);
				
					// Moving from one of these five screens to a different one passes through
					// vsBlack, and the one-second Sleep blocks the caller.
					if(vtcScreens.Contains(scrn)) {
					
						VsxApi.vsxScreen curScreen = v.getCurrentScreen();
						
						if(curScreen != scrn && vtcScreens.Contains(curScreen)) {
							v.gotoScreen(VsxApi.vsxScreen.vsBlack, true);
							System.Threading.Thread.Sleep(1000);
						}
					}
				}
				
				v.gotoScreen(scrn, true);
			}
		}
		
		// Camera Control Functions
		
		public void CamPtzMove(int which, int p, int t, int z)
		{
            Camera cam = GetCamera(which);
            if ( cam != null ) {
                cam.PTZMove(p, t, z);
			}
		}
		
		public void CamPtzStop(int which)
		{
            Camera cam = GetCamera(which);
            if ( cam != null ) {
                cam.PTZStop();
			}
		}
		
		public void GetSystemName(int which)
		{
			VsxApi v = api[which];
			v.getSystemName();
		}
		public void GetVersion(int which)
		{
			VsxApi v = api[which];
			v.getVersion();
		}
		public int GetCodecVersion(int which)
		{
			VsxApi v = api[which];
			return v.getCodecVersion();
		}
		
		/// <summary>
		/// No connected check, unlike SelectCamera.
		/// </summary>
		public void SelectNearCamera(int which, int cameraNumber)
		{
			VsxApi v = api[which];
			v.SendAPICommand("camera near " + cameraNumber);
		}


		/// <summary>
		/// Only codecs 0 and 1 are affected, fewer when NumCodecs is smaller. true sends far preset
		/// 8 and false sends 9.
		/// </summary>
		private void GraphicsOnFrontScreen(bool bFront)
		{
            int num = Math.Min(2, numCodecs);
			for ( int i=0; i<num; ++i ) {
				VsxApi a = api[i];
				if ( bFront ) {
					a.SendAPICommand( "preset far go 8" );
				}
				else {
					a.SendAPICommand( "preset far go 9" );
				}
			}
		}


		/// <summary>
		/// Both build checks depend only on whether the codec supports a command.
		/// </summary>
		public bool IsTpxBuild(int which)
		{
            return api[which].IsCommandSupported("ismcu callid");
		}
        public bool IsSupportedRpxBuild(int which)
        {
            return api[which].IsCommandSupported("pancamread");
        }


		/// <summary>
		/// File numbering is 1-based and counts every slot, connected or not. For example, slot 0
		/// at step 3 writes "cam1_3.jpg". Step -1 only restores normal resolution, step 1 switches
		/// to high resolution first, and step 7 switches back to normal afterwards.
		/// </summary>
		public void CamSnapshot(int step)
		{
			int which = 1;
			foreach ( VsxApi a in api ) {
				if ( a.isConnected ) {
					if ( step == -1 ) {
						a.jpegSnapshotNormal();
					}
					else {
						if ( step == 1 ) {
							a.jpegSnapshotHiRes();
						}
						log.Log("Getting snapshot codec "+which+", number "+step);
						a.getCamSnapshot("cam"+which+"_"+step+".jpg");
						if ( step == 7 ) {
							a.jpegSnapshotNormal();
						}
					}
				}
				++which;
			}
		}

		/// <summary>
		/// Returns the connection's result, or false when the codec is disconnected.
		/// </summary>
		public bool CamSnapshot(int which, string filename)
		{
			VsxApi v = api[which];
			if (v != null && v.isConnected)
			{
				log.Log("Getting snapshot codec "+which);
				return v.getCamSnapshot(filename);
			}
			return false;
			
		}

		/// <summary>
		/// Remembers each codec's video-on-web state and turns it on if it was off. CamSnapshotStop
		/// uses the remembered flag, so the two calls must be paired.
		/// </summary>
		public void CamSnapshotStart()
		{
			for ( int i=0; i<numCodecs; ++i ) {
				if ( api[i].isConnected ) {
					api[i].jpegSnapshotHiRes();
					videoOnWeb[i] = api[i].getVideoOnWebEnabled();
					if ( !videoOnWeb[i] ) {
						api[i].enableVideoOnWeb(true);
					}
				}
			}
		}

		public void CamSnapshotStop()
		{
			for ( int i=0; i<numCodecs; ++i ) {
				if ( api[i].isConnected ) {
					api[i].jpegSnapshotNormal();
					// Video-on-web is turned off only where it was off before Start. The flags
					// start false, so Stop without Start turns it off.
					if ( !videoOnWeb[i] ) {
						api[i].enableVideoOnWeb(false);
					}
				}
			}
		}

		public bool GetVideoOnWebEnabled(int which)
		{
			VsxApi v = api[which];
			return (v.isConnected && v.getVideoOnWebEnabled());
		}
		
		/// <summary>
		/// Queries settings without a connected check. Any unmatched model gives Unknown.
		/// </summary>
		public HdxModel GetHdxModel(int which)
		{
			HdxModel hmResult = HdxModel.Unknown;
			
            string hdxModel = api[which].getSystemsetting("model");
            if(hdxModel.Equals(Hdx9004Model)) {
				hmResult = HdxModel.HDX9004;
			} else if (hdxModel.Equals(Hdx8006Model) && 
					   api[which].getSystemsetting("hdaccelerator").Equals(Hdx8006HdAccelerator)) {
			    hmResult = HdxModel.HDX8006;
			}
			
            return hmResult;
		}

		/// <summary>
		/// An index outside NumCodecs, or unset values, leave both outputs as "".
		/// </summary>
		public void GetConnectParams(int which, out string addr, out string passwd)
		{
			addr = "";
			passwd = "";
			
			if(which >= 0 && which < NumCodecs) {
				if (address[which] != null)
                    addr = address[which];
                if (password[which] != null)
                    passwd = password[which];
			}
		}
		
		public void LoadWebPage(int which, object webBrowser, string page)
		{
			api[which].loadWebPage(webBrowser, page);
		}

		public void MicSwap(int which)
		{
			VsxApi v = api[which];
			if (v.isConnected) {
				v.micSwap();
			}
		}

		public void SetVideoOutSize(int which, string value)
		{
			VsxApi v = api[which];
			if (v.isConnected) {
				v.SendAPICommand("systemsetting monitor1videoout " + StripLineBreaks(value));
			}
		}
		
		public string GetVideoOutSize(int which)
		{
			VsxApi v = api[which];
			if (v.isConnected)
				return v.getSystemsetting("monitor1videoout");
			else 
			    return "";
		}

		/// <summary>
		/// Returns a resolution only when the output signal setting is "dvi", compared without
		/// case. Otherwise it returns "".
		/// </summary>
		public string GetDviResolution(int which)
		{
			VsxApi v = api[which];
			if (v.isConnected)
			{
				string result = v.getSystemsetting("monitoroutputsignal");
				if (result.ToLower().Equals("dvi"))
				    return v.getSystemsetting("dviresolution");
			}
			return "";
		}
		
		public string GetPrimaryCamera(int which)
		{
			VsxApi v = api[which];
			if (v.isConnected)
				return v.getSystemsetting("primarycamera");
			else 
			    return "";
		}

		public string GetOptions(int which)
		{
			VsxApi v = api[which];
			if (v.isConnected)
				return v.getSystemsetting("cfs_keyresults");
			else 
			    return "";
		}

		/// <summary>
		/// The setting value "FLEX" maps to TPX. Any other value, or a disconnected codec, gives
		/// None.
		/// </summary>
		public HdxTpMode GetHdxTpMode(int which)
		{
			HdxTpMode hdxResult = HdxTpMode.None;
			VsxApi v = api[which];
			
			if (v.isConnected) {
				string result = v.getSystemsetting("telepresence");
				if (result.Equals("RPX"))
					hdxResult = HdxTpMode.RPX;
				if (result.Equals("FLEX"))
					hdxResult = HdxTpMode.TPX;
			}
			return hdxResult;
		}
		
		/// <summary>
		/// Forgets every saved screen equal to scrn, so Disconnect will no longer return to it.
		/// </summary>
		public void RemoveBlankScreen(VsxApi.vsxScreen scrn)
		{
		    for (int i=0; i<numCodecs; ++i)
                if(blankScreen[i] == scrn)
		            blankScreen[i] = VsxApi.vsxScreen.vsNone;
		}

		public bool GetIsInConference(int which)
		{
			VsxApi v = api[which];
			return (v.isConnected && v.isInConference());
		}
		
		public bool IsContentSplashSupported()
		{
			VsxApi v = api[0];
			return (v.isConnected  && v.IsCommandSupported("contentsplash"));
		}
		
		public bool IsTpxCamCommandSupported(int which)
		{
			VsxApi v = api[which];
			return (v.isConnected  && v.IsCommandSupported("tpxcamcommand"));
		}

		public bool IsTpApiSupported()
		{
			VsxApi v = api[0];
			return (v.isConnected && v.IsCommandSupported("tpapimode"));
		}

		public bool GetTpApiMode(int which)
		{
			VsxApi v = api[which];
			return (v.isConnected && v.getTpApiMode());
		}

		public bool IsUIReady(int which)
		{
			VsxApi v = api[which];
			return (v.isConnected && v.isUIReady());
		}
		
		/// <summary>
		/// Camera 1 reads "cameracontent" and camera n reads "cameracontent" plus n-1. For example,
		/// camera 3 reads "cameracontent2".
		/// </summary>
		public string GetCameraContent(int which, int camNum)
		{
			string result = "";
			VsxApi v = api[which];
			if (v.isConnected) {
				if (camNum == 1)
					result = v.getSystemsetting("cameracontent");
				else
					result = v.getSystemsetting("cameracontent" + (camNum-1));
			}
			return result;
		}
		
		public bool isSendingContent()
        {
            return api[0].isSendingContent;
        }

		public void stopContent()
		{
			if (api[0].isConnected) 
			{
				api[0].SendAPICommand("vcbutton stop");
			}
		}

		public void setTpCodecPassword(int which, string password)
        {
			// Always sent through codec 0, with the target codec given inside the command, and
			// without a connected check.
			api[0].SendAPICommand(String.Format("tpcodecpassword {0} set {1}", which, StripLineBreaks(password)));
		}

		/// <summary>
		/// Auto-reconnect is turned on after the reboot command so the link can come back,
		/// overriding the password rule.
		/// </summary>
		public void reboot(int which)
		{
			VsxApi v = api[which];
			if ( v.isConnected ) {
				v.SendAPICommand("reboot y");
				v.allowAutoReconnect(true);
			}
		}
		
        /// <summary>
        /// Returns -1 when the codec is disconnected or the reply does not parse as an integer.
        /// </summary>
        public int getTpDnDTime(int which)
        {
            int time = -1;
			VsxApi v = api[which];
			if ( v.isConnected ) {
                try
                {
                    time = int.Parse(v.getTpDnDTime());
                }
                catch (Exception)
                {
                }
            }
			return time;
        }

        /// <summary>
        /// Returns "" when the codec is disconnected.
        /// </summary>
        public string getSystemIPAddress(int which)
        {
            string ipAddress = "";
            VsxApi v = api[which];
            if (v.isConnected)
            {
                ipAddress = v.getSystemIPAddress();
            }
            return ipAddress;
        }
	}
}
