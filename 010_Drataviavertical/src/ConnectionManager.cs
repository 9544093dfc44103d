using System;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Threading;

namespace Dratavia.vertical
{
	/// <summary>
    /// Maintains the link to the codec. The heart of the VsxApi object is a ConnectionManager object
    /// which maintains the status of it's link to a network VSX codec. It should never get events
    /// because that is the job of the VsxApi object which has ownership of a ConnectionManager.
	/// </summary>
    public class ConnectionManager
	{
        /// <summary>
        /// Create static trace switch used by all ConnectionManager objects
        /// </summary>
        public static TraceSwitch logConnect =
            new TraceSwitch("VSX Connection", "API Connection between this program and VSX");

		/// <summary>
		/// A connection moves from disconnected to starting to connected, and back to disconnected
		/// on failure or disconnect.
		/// </summary>
		public enum ConnectionState{ disconnected, starting, connected } ;
        /// <summary>
        /// Class to carry event data for a connection manager event.
        /// Normally relevant for connections. Indicates why the event was fired by the ConnectionManager,
        /// including what is the old and new status of the connection. It is handy for determining
        /// if communication with the codec is going through properly.
        /// </summary>
        public class cmEventArgs : EventArgs
        {
            private string eventString;

            private ConnectionState _oldState;
            private ConnectionState _newState;

            public cmEventArgs(ConnectionState os, ConnectionState ns, string s)
			{
				_oldState = os;
				_newState = ns;
				eventString = s ;
            }

            /// <summary>
            /// Information about the failure.
            /// </summary>
            public string EventString
			{
				get
				{
					return eventString ;
				}
            }

            public ConnectionState oldState
			{
				get
				{
					return _oldState ;
				}
            }

            public ConnectionState newState
			{
				get
				{
					return _newState ;
				}
            }
        }

        /// <summary>
        /// Standard struct for events.
        /// </summary>
        public delegate void cmEvent(object sender, cmEventArgs ev);
		public event cmEvent OnConnected;
		public event cmEvent OnConnectFailed ;
		public event cmEvent OnDisconnected ;

		public ConnectionState State
		{
			get {
				return state ;
			}
		}

		public bool isConnected
		{
			get
			{
				// Only the connected state counts. A link that is still starting reports false.
				return (state == ConnectionState.connected) ? true : false ;
			}
		}

		public bool isConnecting
		{
			get
			{
				return (state == ConnectionState.starting) ? true : false;
			}
		}

		public string Password
		{
			get
			{
				return password ;
			}
			set
			{
				password = value;
			}
        }

        public bool SkipStartupCommands
        {
            get
            {
                return skipStartupCommands;
            }
            set
            {
                skipStartupCommands = value;
            }
        }

		public bool AllowAutoReconnect
		{
			get
			{
				return allowAutoReconnect;
			}
			set
			{
				allowAutoReconnect = value;
			}
        }

        private bool skipStartupCommands = false;
        VsxPort port = null;
        ConnectionState state = ConnectionState.disconnected;

        private string password = null;

        Timer heartbeatTimer;
        Timer connectionTimer;
        /// <summary>
        /// Holds the Environment.TickCount of the last reply. Compared with TickCount in
        /// heartbeatCallback to find a dead link.
        /// </summary>
        int timeHeartbeatResponse;

        bool attemptingAutoReconnect = false;

        /// <summary>
        /// Milliseconds. A heartbeat is sent every 20 s, and heartbeatCallback gives up after 30 s
        /// without a reply, so one missed reply is allowed.
        /// </summary>
        const int heartbeatPeriod = 20000;
        /// <summary>
        /// Sixty seconds between reconnect attempts, each one a single-shot timer.
        /// </summary>
        const int reconnectPeriod = 60000;

        // VSX versioning
        private String CodecModel;
        private String CodecVersion;

        public ConnectionManager()
		{
			state = ConnectionState.disconnected ;
            
            // Both timers are created stopped, with Timeout.Infinite as the first due time. They
            // run only after a later Change call.
            heartbeatTimer = new System.Threading.Timer(new TimerCallback(heartbeatCallback), null, Timeout.Infinite, heartbeatPeriod);
            connectionTimer = new System.Threading.Timer(new TimerCallback(connectionCallback), null, Timeout.Infinite, reconnectPeriod);

            // VSX versioning
            CodecModel = null;
            CodecVersion = null;
		}

        /// <summary>
        /// Resets the heartbeat timer. Since a message was just received this is fine.
        /// </summary>
		public void resetTimer()
		{
            timeHeartbeatResponse = Environment.TickCount;
		}

        /// <summary>
        /// Gives the connection manager a VsxPort object to communicate through.
        /// </summary>
        /// <param name="p">The VsxPort object to use</param>
		public void setPort(VsxPort p)
		{
			port = p ;
            // Each call adds another handler. Calling setPort twice on the same port would
            // double-handle version replies.
            port.OnVersion += new VsxPort.portEvent(port_OnVersion);
        }

		public void setPassword(string pw)
		{
			password = pw ;
        }

        private bool bEnableHeartbeat = true;
        /// <summary>
        /// Allows you to turn the heartbeat off.
        /// </summary>
        /// <param name="b">Whether or not to do heartbeat (default yes)</param>
        public void enableHeartbeat(bool b)
        {
            bEnableHeartbeat = b;
        }

        /// <summary>
        /// Make the ConnectionManager attempt to connect to the codec and fire one of
        /// OnConnected or OnConnectFailed. Uses background thread.
        /// </summary>
		public void startConnect()
		{
            attemptingAutoReconnect = false;
            // The connect runs once on a timer thread straight away, so startConnect returns
            // before the result is known and events come from that thread.
            connectionTimer.Change(0, Timeout.Infinite);
        }

        private string connect()
		{
			string connectError = "ok" ;
			// Only a disconnected manager may connect. A second startConnect during a connection
			// attempt reports bad state.
			if( state != ConnectionState.disconnected )
			{
				connectError = "bad state" ;
				if(OnConnectFailed != null)
				{
					OnConnectFailed(this, new cmEventArgs( state, state, connectError) ) ;
				}
				return connectError ;
			}
			
			if(port == null)
			{
				connectError = "null port";
				if(OnConnectFailed != null)
				{
					OnConnectFailed(this, new cmEventArgs( state, state, connectError) ) ;
				}
				return connectError ;
			}

            // State transition connecting
            state = ConnectionState.starting;

            try
            {
                // Connect to codec and set port baud rate, talk to codec, get version
                connectError = startConnection();
            }
            catch (Exception e)
            {
                connectError = "Failed to connect to codec. Bad state";
                log.Log("Connection Exception: " + e.ToString());
            }

            if (connectError == "ok")
            {
                // Successfully connected to codec
                ConnectionState old = state;
                // State transition connected.
                state = ConnectionState.connected;
                attemptingAutoReconnect = false;
                // Start async read after startConnection varies the baud rate
                port.startAsyncRead();
                if (OnConnected != null)
                {
                    OnConnected(this, new cmEventArgs(old, state, CodecModel));
                }
                // The clock starts here so the first heartbeat check does not count the handshake
                // time.
                timeHeartbeatResponse = Environment.TickCount;
                if (bEnableHeartbeat)
                {
                    heartbeatTimer.Change(heartbeatPeriod, heartbeatPeriod);
                }
                return connectError;
            }
            else
            {
                // During auto-reconnect, failures stay silent, so the application sees one failure
                // and not one every minute.
                if (OnConnectFailed != null && !attemptingAutoReconnect)
                    OnConnectFailed(this, new cmEventArgs(state, state, connectError));
                // Make sure to clean things up.
                disconnect();
                // A password failure never retries on its own, because repeating a wrong or
                // missing password would fail the same way.
                if (connectError.IndexOf("password") == -1)
                    startAutoReconnect();
                return connectError;
            }
        }

        /// <summary>
        /// Disconnects from the codec if connected, and fires the OnDisconnected event.
        /// </summary>
		public void disconnect()
		{
            // Stop timers
            heartbeatTimer.Change(Timeout.Infinite, Timeout.Infinite);
            // Stopping the connection timer here means that when connect fails, startAutoReconnect
            // below must rearm it.
            connectionTimer.Change(Timeout.Infinite, Timeout.Infinite);

			if( state != ConnectionState.disconnected && port != null)
			{
				// Make sure the connection is closed.
				port.Send("exit");
				// Gives the codec time to act on exit before the socket closes. This blocks the
				// calling thread for 2 s.
				Thread.Sleep(2000);		

                log.LogIf(logConnect.TraceInfo, "ConnectionManager disconnecting from " + port.Address);
                port.close();
			}
			ConnectionState old = state;
			state = ConnectionState.disconnected ;

            if (OnDisconnected != null)
            {
                // Repeated disconnects during auto-reconnect, where the state was already
                // disconnected, do not fire the event again.
                if (!attemptingAutoReconnect || old != state)
                {
                    OnDisconnected(this, new cmEventArgs(old, state, ""));
                }
            }
        }

        // Return version as two ints.
        public bool getCodecVersion(out int verMajor, out int verMinor)
        {
            verMajor = 0; verMinor = 0;
            // The dot is not escaped, so any character may separate the two numbers. For example
            // "- 9.0" gives 9 and 0. Before any connect there is no version: false.
            string pattern = "- (\\d+).(\\d+)";
            Regex r = new Regex(pattern);
            Match m = r.Match(CodecVersion == null ? "" : CodecVersion);
            if (m.Success)
            {
                verMajor = System.Convert.ToInt32(m.Groups[1].Value);
                verMinor = System.Convert.ToInt32(m.Groups[2].Value);
                return true;
            }
            return false;
        }

        // Return version as an integer, one version part per nibble.
        public int getCodecVersion()
        {
            int ver = 0;
            string pattern = "- (\\d+)\\.(\\d+)\\.(\\d+)\\.?(\\d+)?";
            Regex r = new Regex(pattern);
            Match m = r.Match(CodecVersion == null ? "" : CodecVersion);
            if (m.Success)
            {
                int shift = 12;
                for (int i = 1; i <= 4; shift -= 4, i++)
                {
                    if (m.Groups[i].Value.Length > 0)
                    {
                        // A part above 15 counts as 15, so it cannot spill into the next nibble.
                        ver += Math.Min(Convert.ToInt32(m.Groups[i].Value), 15) << shift;
                    }
                }
            }
            return ver;
        }
        /// <summary>
        /// Enables allowing the Connection Manager to automatically reconnect when the codec comes
        /// online by attempting to connect to the codec every 60 seconds.
        /// </summary>
        bool allowAutoReconnect = true;

        /// <summary>
        /// Enables the auto-reconnect feature.
        /// </summary>
        private void startAutoReconnect()
        {
            if (allowAutoReconnect)
            {
                attemptingAutoReconnect = true;
                // Timer event
                connectionTimer.Change(reconnectPeriod, Timeout.Infinite);
            }
        }

        private string startConnection()
		{
            string msg = "ok";
            string str;
            bool result;

            // Connect to codec
            result = port.connect(out str);
            if (result == false)
            {
                // Reset here because connect has already set the starting state, and disconnect
                // only fires events from the state it finds.
                state = ConnectionState.disconnected;
                msg = str;
                log.LogIf(logConnect.TraceInfo, "ConnectionManager.startConnection() returning: " + msg);
                return msg;
            }
            // Handle a password prompt.
            port.GetStringTimeout(ref str, 200, 10000, "Password:");
            if (str.IndexOf("Password:") != -1)
            {
                log.LogIf(logConnect.TraceInfo, "Found Password: prompt");
                if (password != null && password.Length > 0)
                {
                    port.Send(password, true);
                    port.GetStringTimeout(ref str, 200, 5000);
                    // NUL bytes are removed so the failure text can be found even when the codec
                    // pads its reply.
                    str = str.Replace("\0", ""); // Total hack for detecting invalid password
                    if (str.IndexOf("password failed") >= 0)
                    {
                        log.Log("Wrong password.");
                        msg = "wrong password";
                    }
                }
                else
                {
                    log.Log("Need password from application.");
                    msg = "need password";
                }
            }

            if (msg == "ok" && !skipStartupCommands)
            {
                // A read that filled the 200-character buffer probably cut off the banner, so one
                // more read is added on.
                if (str.Length >= 200)
                {
                    string old = str;
                    // Pick up the rest of a long message
                    port.GetStringTimeout(ref str, 200, 1000);
                    str = old + str;
                }
                if (str.IndexOf("Welcome to ViewStation") == -1 &&          // VSX
                    str.IndexOf("Model:               VSX") == -1 &&        // VSX
                    str.IndexOf("Model:               ROOSEVELT") == -1 &&  // RSS
                    str.IndexOf("Model:               HDX") == -1 &&        // HDX
                    str.IndexOf("Dratavia Command Shell") == -1 &&       // Full access VSX
                    str.IndexOf("Model:") == -1)                        // New model
                {
                    log.LogIf(logConnect.TraceWarning, "Not a HDX or VSX");
                    log.LogIf(logConnect.TraceInfo, "Initial info: " + str + "\n");
                    msg = "not a Dratavia HDX or VSX";
                }
                else
                {
                    // It is a HDX
                    if (str.IndexOf("Model:               HDX") != -1)
                    {
                        CodecModel = "HDX";
                        log.LogIf(logConnect.TraceInfo, "Found codec type: HDX");
                    }
                    else
                    {
                        CodecModel = "VSX";
                        log.LogIf(logConnect.TraceInfo, "Found Welcome to ViewStation or Model VSX");
                    }
                    
                    // VSX versioning
                    CodecVersion = "";
                    int loc = str.IndexOf("Software Version:");
                    if (loc != -1)
                    {
                        loc += 17;
                        int eol = str.IndexOf("\r\n", loc);
                        // A version line without CRLF, as in a cut-off banner, runs to the end.
                        if (eol < 0)
                            eol = str.Length;
                        CodecVersion = str.Substring(loc, eol - loc);
                    }

                    log.LogIf(logConnect.TraceInfo, "Initial info: " + str + "\n");
                    string copy = "";
                    // The first reply is read and dropped to flush the rest of the banner. Only
                    // the second reply is checked for "version".
                    port.Send("version");
                    port.GetStringTimeout(ref str, 20, 2000);
                    log.LogIf(logConnect.TraceVerbose, "extra info " + str);
                    port.Send("version");
                    port.GetStringTimeout(ref copy, 20, 2000);

                    if (copy.IndexOf("version") == -1)
                    {
                        log.LogIf(logConnect.TraceWarning, "Didn't get ver response");
                        msg = "not responding";
                    }
                    else
                    {
                        log.LogIf(logConnect.TraceInfo, "Got version: " + copy);
                    }
                }
            }
            log.LogIf(logConnect.TraceInfo, "ConnectionManager.startConnection() returning: " + msg);
            return msg;
		}

        /// <summary>
        /// If the codec doesn't respond within time limit, close the port and start the
        /// autoreconnect
        /// </summary>
        /// <param name="stateInfo"></param>
        private void heartbeatCallback(object stateInfo)
        {
            log.LogIf(logConnect.TraceVerbose, "heartbeat");
            // The subtraction stays correct across TickCount wraparound because int arithmetic
            // wraps as well.
            if (Environment.TickCount - timeHeartbeatResponse > 30000)
            {
                // This runs on a timer thread, and disconnect blocks it for 2 s while sending
                // exit.
                disconnect();
                startAutoReconnect();
                return;
            }
            // Any version reply, handled through port_OnVersion, counts as a heartbeat response.
            port.Send("version");
        }

        /// <summary>
        /// Attempt to connect to the codec
        /// </summary>
        /// <param name="stateInfo"></param>
        private void connectionCallback(object stateInfo)
        {
            connect();
        }

        /// <summary>
        /// Handle response to version command, which is the heartbeat response.
        /// </summary>
        /// <param name="ev"></param>
        private void port_OnVersion(object sender, VsxPort.portEventArgs ev)
        {
            log.LogIf(logConnect.TraceVerbose, "got heartbeat response");
            // The heartbeat clock only advances on version replies here. resetTimer lets other
            // messages count as signs of life.
            timeHeartbeatResponse = Environment.TickCount;
        }

        public static void setLogLevel(TraceLevel level)
        {
            logConnect.Level = level;
        }
    }
}
