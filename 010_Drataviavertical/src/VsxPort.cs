using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.IO.Ports;
using Dratavia.vertical;
using System.Diagnostics;

namespace Dratavia.vertical {
	/// <summary>
	/// Base for a line-based link to the system. Incoming bytes are buffered in a LineReader and
	/// dispatched per complete line as OnVersion or OnEvent.
	/// </summary>
	public abstract class VsxPort
	{
        protected Stream stream;

        protected StreamReader textReader;
        protected LineReader lr;

        protected static BooleanSwitch logAPIData = new BooleanSwitch("API Strings", "Port send and receive data");
		protected string vcsAddress;
		protected byte[] readbuf;
        protected bool skipStartupCommands;


        public VsxPort()
        {
            readbuf = new byte[256];
            lr = new LineReader();
        }


        /// <summary>
        /// The address argument is not stored. Subclasses set vcsAddress themselves.
        /// </summary>
        public VsxPort(string address)
        {
            readbuf = new byte[256];
            lr = new LineReader();
        }

        public abstract bool connect(out string info);

        public abstract int Read(ref byte[] buffer, int offset, int size);

        /// <summary>
        /// Sets whether the system should automatically send certain setup commands
        /// right after connecting to system.
        /// </summary>
        public bool SkipStartupCommands
        {
            get { return skipStartupCommands; }
            set { skipStartupCommands = value; }
        }

        /// <summary>
        /// Address of the port
        /// </summary>
        public string Address
        {
            get { return vcsAddress; }
        }
        

        public virtual void close()
        {
            if (textReader != null)
            {
                textReader.Close();
                textReader = null;
            }
            if (stream != null)
            {
                stream.Close();
                stream = null;
            }
        }

		/// <summary>
		/// Reads characters from port until a string of numBytes length is built up
		/// </summary>
		/// <param name="s">string to hold characters read</param>
		/// <param name="numBytes">number of bytes to read</param>
		/// <param name="time">amount of time to try (in milliseconds)</param>
		/// <param name="match">exit read loop when textString contains this string (optional - set to null to disable)</param>
        public void GetStringTimeout(ref string s, int numBytes, int time, string match)
        {
            byte[] buf = new byte[1500];
            int offset = 0;
            // TickCount is compared by subtraction, so the elapsed time stays correct across its
            // wrap.
            int start = System.Environment.TickCount;
            bool matchEnabled = false;

            if (match != null && match.Length > 0)
            {
                matchEnabled = true;
            }

            do
            {
                Thread.Sleep(100);
                // The buffer holds 1500 bytes. Once it is full, Read is asked for 0 bytes and the
                // loop runs until numBytes or the time limit is reached.
                int bytes_read = Read(ref buf, offset, buf.GetLength(0) - offset);
                offset += bytes_read;
                if (matchEnabled)
                {
                    s = Encoding.ASCII.GetString(buf, 0, offset);
                    if (s.Contains(match))
                    {
                        break;
                    }
                }


            } while ((offset < numBytes) && ((System.Environment.TickCount - start) < time));


            s = Encoding.ASCII.GetString(buf, 0, offset);

        }


        public void GetStringTimeout(ref string s, int numBytes, int time)
        {
            GetStringTimeout(ref s, numBytes, time, null);
        }


        /// <summary>
        /// Basic write function
        /// </summary>
        /// <param name="buffer">Byte buffer</param>
        /// <param name="offset">Location within buffer to run</param>
        /// <param name="size">Number of bytes to write</param>
		public void Write(byte[] buffer, int offset, int size)
		{
			stream.Write(buffer, offset, size);
		}

		/// <summary>
        /// Sends input string to Vsx, detects password fields
		/// Adds CR to end of string for compatibility with the Vsx API
		/// </summary>
		/// <param name="s">string of data to send to VSX</param>
        public virtual void Send(string s)
        {
            if (s.Contains("password"))
            {
                Send(s, true);
            }
            else
            {
                Send(s, false);
            }
        }
		/// <summary>
        /// Sends input string to Vsx, doesn't log if it's a password, adds carraige return to input
		/// Also logs the result if you have the debug messages enabled for this area
		/// </summary>
		/// <param name="s">string of data to send to VSX</param>
        public virtual void Send(string s, bool bPassword)
        {

            try
            {
                string sendStr = s;
                if (bPassword)
                {
                    sendStr = new string('*', s.Length);
                }

                // The log line is written unless the command is "version", which is sent
                // repeatedly. The API data switch forces it on even then.
                log.LogIf(logAPIData.Enabled || !(s.Equals("version")), "Send   : " + sendStr);
                // The system ends a command on a carriage return. Without it the command is not
                // executed.
                s += "\r";
                byte[] buf = System.Text.Encoding.ASCII.GetBytes(s);
                stream.Write(buf, 0, buf.GetLength(0));

            }
            catch (System.IO.IOException e)
            {
                log.Log("IOException type: " + e.GetType().ToString());
                log.Log(e.ToString());
            }
            catch (System.Exception e)
            {
                log.Log(e.ToString());
            }

        }

        /// <summary>
        /// Sends input string without doing anything with it 
        /// e.g., sending special chars like cntrl-m
        /// </summary>
        /// <param name="s">string of data to send to VSX</param>
        public void SendRaw(string s)
        {
            try
            {
                byte[] buf = System.Text.Encoding.ASCII.GetBytes(s);
                stream.Write(buf, 0, buf.GetLength(0));

            }
            catch (System.IO.IOException e)
            {
                log.Log("IOException type: " + e.GetType().ToString());
                log.Log(e.ToString());
            }
            catch (System.Exception e)
            {
                log.Log(e.ToString());
            }

        }


        
#region "Direct Getting and Sending Lines"
		public string GetLine()
		{
			string outputLine = "";

			// if we receive an empty line, try reading more lines until we get something
			while (outputLine != null && outputLine.Length == 0)
			{
				// Skips blank lines. This blocks until a non-empty line or end of stream; end of
				// stream gives back an empty string.
				outputLine = textReader.ReadLine();
			}

			// ReadLine returns null when stream is complete... This is a problem
			if (outputLine == null)
			{
				outputLine = "";
			}
			log.LogIf(logAPIData.Enabled, "GetLine: " + outputLine);
			return outputLine;
		}

		public string Send_GetLine(string s)
		{
			Send(s);
			return GetLine();
		}
#endregion

		public virtual void startAsyncRead()
		{
			stream.BeginRead(readbuf, 0, readbuf.Length,
				new AsyncCallback(ReadCallBack), stream);
		}

		private void ReadCallBack(IAsyncResult asyncResult)
		{
			try
			{
				// extract inbox context
				Stream mystream = (Stream)asyncResult.AsyncState;

				// finish pending asynchronous read operation
				int readBytes = mystream.EndRead(asyncResult);

				if (readBytes > 0)
				{
					string message = Encoding.ASCII.GetString(readbuf, 0, readBytes);
                    lr.append(message);
                    if (logAPIData.Enabled)
                    {
                        string xform_message = message.Replace("\r", "\\r");
                        xform_message = xform_message.Replace("\n", "\\n");

                        log.Log(Address + ": Async read <" + xform_message + ">");
                    }

					// Lines are dispatched before the next read is queued, so handlers run on the
					// I/O callback thread, one batch at a time.
					handleRxLines();
					// set up next pending read
					mystream.BeginRead(readbuf, 0, readbuf.Length,
						new AsyncCallback(ReadCallBack), mystream);
				}
				else
				{
					log.Log("Async read ended with code " + readBytes.ToString());
				}
			}
			catch (Exception err)
			{
				// When close has already nulled stream, the exception from the disposed stream is
				// expected and not logged. The read chain ends either way.
				if (stream != null)
				{
					log.Log(err.ToString());
				}
			}
		}




		public event portEvent OnEvent;
		public event portEvent OnVersion;
		public delegate void portEvent(object sender, portEventArgs ev);

		/// <summary>
		/// Event produced by a port when it receives data
		/// </summary>
		public class portEventArgs : EventArgs
		{
			/// <summary>
			/// Contains event data
			/// </summary>
			private string eventString;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="s">Event data string</param>
			public portEventArgs(string s)
			{
				eventString = s;
			}

			/// <summary>
			/// Returns the event string
			/// </summary>
			public string EventString
			{
				get
				{
					return eventString;
				}
			}
		}

        protected void handleRxLines()
        {
            try
            {
                string s = lr.getLine();
                // An empty result means no complete line is buffered yet. Partial text stays in
                // the LineReader until a later chunk ends it.
                while (s.Length > 0)
                {
                    s = s.Trim();
                    if (s.Length > 0)
                    {
                        // Lines starting with "version " go only to OnVersion, never to OnEvent.
                        if (s.IndexOf("version ") == 0)
                        {
                            if (OnVersion != null)
                            {
                                OnVersion(this, new portEventArgs(s));
                            }
                        }
                        else
                        {
                            if (OnEvent != null)
                            {
                                OnEvent(this, new portEventArgs(s));
                            }
                        }
                    }
                    s = lr.getLine();
                }
            }
            catch (Exception e)
            {
                log.Log("Exception caught in handleRxLines() " + e.ToString());
            }
        }
	}



    /// <summary>
    /// Communicates to the VSX series via UART
    /// </summary>
    public class ComPort : VsxPort
    {
        // attached serial port
        private SerialPort SerialPort;
        // serial port read thread
        private Thread readThread;

        // used for sending character delay (100ms = slow, 10ms = fast)
        private int char_delay;
        private int baud_rate;

        public ComPort(string address)
        {
            vcsAddress = address;
            SerialPort = null;
            readThread = null;
            char_delay = 0;
            baud_rate = 9600;
        }

        // sets the characters-sent delay
        public int CharDelay
        {
            get
            {
                return char_delay;
            }
            set
            {
                char_delay = value;
            }

        }

        // sets the baud to use
        public void setBaud(int baud)
        {
            baud_rate = baud;
        }

        public override bool connect(out string info)
        {
            bool connected = false;
            SerialPort = new SerialPort();
            // Serial settings are 8 data bits, no parity, 1 stop bit and no handshake. Reads wait
            // up to 10 s and writes up to 0.5 s.
            SerialPort.PortName = vcsAddress; // e.g., COM4, COM25, etc.
            SerialPort.BaudRate = baud_rate;
            SerialPort.DataBits = 8;
            SerialPort.Parity = Parity.None;
            SerialPort.StopBits = StopBits.One;
            SerialPort.Handshake = Handshake.None;
            SerialPort.ReadTimeout = 10000;
            SerialPort.WriteTimeout = 500;

            try
            {
                SerialPort.Open();
             
                stream = SerialPort.BaseStream;
                textReader = new StreamReader(stream, Encoding.ASCII);

                // The short sleeps let the port settle and give "whoami" time to go out. The reply
                // is not read here.
                if (!skipStartupCommands)
                {
                    // confirm running dir mode
                    Thread.Sleep(100);
                    Send("whoami");
                    Thread.Sleep(500);
                }
                info = "ok";

                connected = true;
            }
            catch (System.Exception e)
            {
                log.Log("Serial Open exception:" + e.Message);
                connected = false;
                info = "error";
            }
            return (connected);

        }

       public override void close()
        {
            base.close();
            if (readThread != null)
            {
                readThread.Join();
            }
            if (SerialPort != null)
            {
                SerialPort.Close();
            }
        }

        public override int Read(ref byte [] buffer, int offset, int size)
        {
            int bytes_read = 0;
            // Does not block. It returns 0 when nothing is waiting, which GetStringTimeout relies
            // on while polling.
            if (SerialPort.BytesToRead > 0)
            {
                bytes_read = stream.Read(buffer, offset, size);
            }
            log.Log("ComPort.Read() " + bytes_read.ToString() + " bytes");
            return bytes_read;
        }


        /// <summary>
        /// Sends input string to Vsx
        /// Adds CR to end of string for compatibility with the Vsx API
        /// </summary>
        /// <param name="s">string of data to send to VSX</param>
        public override void Send(string s)
        {

            // Shortcut if we don't need character-at-a-time delay
           if (0 == char_delay)
            {
                base.Send(s);
                return;
            }

            try
            {
                string sendStr = s.Contains("password") ? new string('*', s.Length) : s;
                log.LogIf(logAPIData.Enabled || !(s.Equals("version")), "Send   : " + sendStr);
                s += "\r";
                byte[] buf = System.Text.Encoding.ASCII.GetBytes(s);
                // accomodate things that don't handle faster character sending
                for (int i = 0; i < buf.GetLength(0); i++)
                {
                    // One byte per write with char_delay ms between them. A 20-byte command at 10
                    // ms takes about 200 ms.
                    stream.Write(buf, i, 1);
                    Thread.Sleep((int)char_delay);
                }

            }
            catch (System.IO.IOException e)
            {
                log.Log("IOException type: " + e.GetType().ToString());
                log.Log(e.ToString());
            }
            catch (System.Exception e)
            {
                log.Log(e.ToString());
            }

        }

    }

    /// <summary>
    /// Splits a character stream into lines on CR or LF. A run of CR/LF counts as one break, so
    /// empty lines are never returned.
    /// </summary>
    public class LineReader
    {
        private StringBuilder sb;
        private char[] delimChars;

        public LineReader()
        {
            sb = new StringBuilder();
            delimChars = new char[2] { '\r', '\n' };
        }

        public void append(string s)
        {
            sb.Append(s);
        }

        private void stripLeadingCRLF()
        {
            while (sb.Length > 0 && (sb[0] == '\r' || sb[0] == '\n'))
            {
                sb.Remove(0, 1);
            }
        }
        public string getLine()
        {
            string outputLine = "";
            stripLeadingCRLF();
            string s = sb.ToString();
            int endPos = s.IndexOfAny(delimChars);
            if (endPos >= 0)
            {
                outputLine = s.Substring(0, endPos);
                // Removes the line but leaves its delimiter. The delimiter is stripped at the
                // start of the next getLine call.
                sb.Remove(0, endPos);
            }

            return outputLine;
        }

        private void printLine(string header)
        {
            string s = sb.ToString();
            s = s.Replace("\r", "\\r");
            s = s.Replace("\n", "\\n");
            Trace.WriteLine("ALEXT: " + header + " has <" + s + ">");
        }

    }


}
