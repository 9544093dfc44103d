/*
 * Opens a TCP connection to the device at vcsAddress, assigns the inherited stream and an ASCII
 * textReader, then exchanges a few fixed bytes before reporting success. Dotted numeric text is
 * parsed as an IP address; anything else is passed to TcpClient as a host name. Read never waits
 * for data, and close releases the base class's part before the socket.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Threading;

namespace Dratavia.vertical
{
    public class TelnetPort : VsxPort
    {
        private TcpClient tcp;
        private int PortNumber;

        /// <summary>
        /// When no port is given, the port number is 24.
        /// </summary>
        public TelnetPort(string address)
        {
            vcsAddress = address;
            PortNumber = 24;
            tcp = null;
        }

        public TelnetPort(string address, int portnumber)
        {
            vcsAddress = address;
            PortNumber = portnumber;
            tcp = null;
        }  
        
        public override bool connect(out string info)
        {
            log.LogIf(ConnectionManager.logConnect.TraceInfo, "TelnetPort.connect() to " + vcsAddress);
            bool success_connect = false;
            info = "error";
            System.Net.IPAddress hostAddr = null;

            try
            {
                if (System.Text.RegularExpressions.Regex.Match(vcsAddress, @"^[0-9]+\.[0-9]+\.[0-9]+\.[0-9]+$").Success)
                {
                    hostAddr = System.Net.IPAddress.Parse(vcsAddress);
                }
            }
            catch (Exception)
            {
                log.Log("parse exception");
                hostAddr = null;
            }

            // Create a TcpClient
            try
            {
                log.LogIf(ConnectionManager.logConnect.TraceInfo, "start connect");
                tcp = new TcpClient();
                // Receive waits 5 seconds and send waits 4 seconds before blocking socket calls on
                // this client fail.
                tcp.ReceiveTimeout = 5000;
                tcp.SendTimeout = 4000;

                if (hostAddr != null)
                {
                    tcp.Connect(hostAddr, PortNumber);
                }
                else
                {
                    tcp.Connect(vcsAddress, PortNumber);
                }
                log.LogIf(ConnectionManager.logConnect.TraceInfo, "done connect");
                stream = tcp.GetStream();
                textReader = new StreamReader(stream, System.Text.Encoding.ASCII);

                byte[] arrbyteTemp = new Byte[1500];

                // The pause gives the device time to send its opening bytes. Up to three are read
                // and discarded, and if none have arrived yet, Read returns 0 instead of waiting.
                Thread.Sleep(200);
                Read(ref arrbyteTemp, 0, 3); //do not need anything from this
                // The same buffer is reused to send a fixed three-byte reply.
                arrbyteTemp[0] = 255;
                arrbyteTemp[1] = 254;
                arrbyteTemp[2] = 1;
                Thread.Sleep(100);
                Write(arrbyteTemp, 0, 3);
                info = "ok";
                success_connect = true;
            }
            catch (SocketException e)
            {
                // Only socket errors become a false result with the message in info; any other
                // exception escapes to the caller.
                int num = e.ErrorCode;
                info = e.Message;
                log.LogIf(ConnectionManager.logConnect.TraceWarning, "Failed to connect: " + num + ": " + info);
            }

            return success_connect;
        }   

        public override void close()
        {
            log.LogIf(ConnectionManager.logConnect.TraceInfo, "TelnetPort closing " + vcsAddress);
            base.close();

            if (tcp != null)
            {
                tcp.Close();
                tcp = null;
            }
        }

        /// <summary>
        /// Checks DataAvailable first so the call never blocks; with nothing buffered it returns 0.
        /// The cast requires stream to be the NetworkStream set by connect.
        /// </summary>
        public override int Read(ref byte[] buffer, int offset, int size)
        {
            int c = 0;
            NetworkStream nsstream = (NetworkStream)stream;
            if (nsstream.DataAvailable)
            {
                c = stream.Read(buffer, offset, size);
            }

            log.LogIf(VsxPort.logAPIData.Enabled, "TelnetPort.Read() " + c.ToString() + " bytes");
            return c;
        }
    }
}
