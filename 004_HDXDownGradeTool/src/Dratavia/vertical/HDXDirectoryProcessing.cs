using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Dratavia.vertical
{
    /// <summary>
    /// Delegate declaration for LogEvent
    /// </summary>
    public delegate void LogEventHandler(Object sender, LogEventArgs args);

    /// <summary>
    /// Class to publish log events
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public string logMsg;
        /// <summary>
        /// Constructor for the LogEventArgs class
        /// </summary>
        /// <param name="message">log message</param>
        public LogEventArgs(string message)
        {
            logMsg = message;
            return;
        }
    }

    /// <summary>
    /// IHDXDirectoryProcess interface to export and upload a converted directory to targetk Dratavia devices
    /// </summary>
    public interface IHDXDirectoryProcess
    {
        void initProcess(string address, string password);
        Boolean connectToHDX();
        Boolean downgradeHDXDirectory();
        void disconnectToHDX();
        void logMessage(string message);
        event LogEventHandler LogEvent;
    }

    /// <summary>
    /// One device session. Call initProcess, connectToHDX, downgradeHDXDirectory, then
    /// disconnectToHDX. Device responses arrive through api_OnRawEvent into responseQueue.
    /// </summary>
    class HDXDirectoryProcess : IHDXDirectoryProcess
    {
        private VsxApi api;
        private string addr;
        private bool vsxApiConnected;
        private System.Xml.XmlDocument existingDirXmlDoc;
        private IHDXDirectory hdxDir;
        private System.Collections.Queue responseQueue;
        private System.Threading.AutoResetEvent QReady;
        private System.Threading.AutoResetEvent ConnectedReady;
        /// <summary>
        /// Milliseconds. It is the pause after sending exportdirectory and the longest quiet wait
        /// in the response loop.
        /// </summary>
        private static int timeout = 2000;

        /// <summary>
        /// connect to the log event handler
        /// </summary>
        public event LogEventHandler LogEvent;

        private bool DEBUG_OUTPUT = true;
        
        public HDXDirectoryProcess()
        {
            responseQueue = new System.Collections.Queue();
            QReady = new System.Threading.AutoResetEvent(false);
            return;
        }

        /// <summary>
        /// With a null or empty address no api is created, and connectToHDX then returns false
        /// without connecting.
        /// </summary>
        public void initProcess(string address, string password)
        {
            if ((address != null) && (address.Length > 0))
            {
                // A fresh unsignaled event per session, so only this session's OnConnected
                // releases the wait.
                ConnectedReady = new System.Threading.AutoResetEvent(false);

                api = new VsxApi();
                vsxApiConnected = false;
                api.OnConnected += new VsxApi.cmEvent(api_OnConnected);
                api.OnConnectFailed += new VsxApi.cmEvent(api_OnConnectFailed);
                api.setAddr(address);
                addr = address;
                api.enableHeartbeat(false);
                api.SkipStartupCommands = true;
                if (password != null)
                {
                    api.setPassword(password);
                }
                existingDirXmlDoc = new System.Xml.XmlDocument();
            }
            else
            {
                Console.WriteLine("HDXDirectoryProcess initProcess address null");
            }
            return;
        }

        public Boolean connectToHDX()
        {
            Boolean success = false;

            if (api != null)
            {
                Console.WriteLine("HDXDirectoryProcess start to connect HDX");
                // wait until connection is established
                api.connect();
                // Waits up to 15000 ms for api_OnConnected. OnConnectFailed never sets this event,
                // so a refused connection waits the full 15 s.
                vsxApiConnected = ConnectedReady.WaitOne(15000, false);
                if (vsxApiConnected == false)
                {
                    Console.WriteLine("HDXDirectoryProcess ERROR could not connect to " + addr);
                }
                // The raw handler is attached only after the connect wait, so responses before
                // this point are not queued. Calling this twice attaches it twice, and every
                // response is then queued twice.
                success = vsxApiConnected;

                // connect the event handler to capture responses
                api.OnRawEvent += new VsxApi.rawEvent(api_OnRawEvent);
            }

            return success;
        }

        public Boolean downgradeHDXDirectory()
        {
            Boolean success = false;

            // read the existing directory
            // we're going to do all upload in one to avoid any potential duplicate entry issue
            // this way if a duplicate entry is found while parsing the export, we can add/merge correctly
            processExistingDirectory();

            // upload the this directory back to HDX
            importFeaturedDirectory();

            return success;
        }

        public void disconnectToHDX()
        {
            Console.WriteLine("HDXDirectoryProcess disconnectToHDX");
            // Requires a prior initProcess with a non-empty address, since api is null otherwise.
            api.disconnect();
            addr = null;
            vsxApiConnected = false;

            return;
        }

        /// <summary>
        /// Requires at least one LogEvent subscriber, because invoking the event with none throws
        /// NullReferenceException.
        /// </summary>
        public void logMessage(string message)
        {
            // create an EventArgs object
            LogEventArgs e = new LogEventArgs(message);
            // publish the log message
            LogEvent(this, e);
        } // logMessage

        /// <summary>
        /// Forwards HDXDirectory log events to this object's own LogEvent subscribers.
        /// </summary>
        private void on_LogMessage(object sender, LogEventArgs e)
        {
            logMessage(e.logMsg);
        } // end-of on_LogMessage

        /// <summary>
        /// Sends exportdirectory, waits 2000 ms, then drains the response queue. Lines strictly
        /// between "exportdirectory started" and "exportdirectory done" are joined into one XML
        /// string. The loop also stops after 21 empty polls of 100 ms (timeOut 2100 &gt; 2000),
        /// i.e. about 2.1 s of silence.
        /// </summary>
        private void processExistingDirectory()
        {
            bool parsingResponse = false;
            bool responseEnded = false;
            System.Text.StringBuilder responseStr = new System.Text.StringBuilder();
            char lastRsp = '#';
            char curRsp = '#';
            int timeOut = 0;

            getExistingDirectory();

            System.Threading.Thread.Sleep(timeout);

            if (DEBUG_OUTPUT == true)
            {
                Console.WriteLine("HDXDirectoryProcess responseQueue.Count" + responseQueue.Count.ToString());
            }

            while ((responseQueue.Count > 0) || (responseEnded == false))
            {
                if (responseQueue.Count == 0)
                {
                    // process nothing and wait for new item in queue...
                    if (timeOut > timeout)
                    {
                        break;
                    }
                    else
                    {
                        Console.WriteLine("HDXDirectoryProcess waiting for response");
                        timeOut += 100;
                        System.Threading.Thread.Sleep(100);
                        continue;
                    }
                }

                // reset timeOut
                timeOut = 0;

                string responses = (string)responseQueue.Dequeue();
                Console.WriteLine("HDXDirectoryProcess dir info - " + responses);
                logMessage(responses);

                if (responses.Equals("exportdirectory done") != false)
                {
                    responseEnded = true;
                }

                if (responseEnded != false)
                {
                    // break
                    break;
                }

                // Tested before the start marker below, so the "exportdirectory started" line
                // itself is never appended.
                if (parsingResponse == true)
                {
                    // response response, append valid data to responseStr
                    curRsp = responses.ElementAt(0);
                    // Lines are joined with no separator. A space goes in only where the previous
                    // line ended in a quote and this one does not start with one, e.g. name="A" +
                    // id="1" gives name="A" id="1". Every line between the markers must be
                    // non-empty, because ElementAt(0) throws on an empty string.
                    if ((lastRsp == '"') && (curRsp != '"'))
                    {
                        responseStr.Append(" " + responses);
                    }
                    else
                    {
                        responseStr.Append(responses);
                    }
                    lastRsp = responses.ElementAt(responses.Length - 1);
                }

                if (responses.Equals("exportdirectory started") != false)
                {
                    parsingResponse = true;
                }
            } // while

            // Converts only if the done marker arrived. Otherwise hdxDir is not set here, and
            // importFeaturedDirectory sends nothing when it is null.
            if (responseEnded == true)
            {
                processXmlDirString(responseStr.ToString());
                convertDirectory();
            }
            else
            {
                Console.WriteLine("Unexpected end of response");
                logMessage("Unexpected end of response");
            }
            return;
        }

        /// <summary>
        /// Sends importdirectory and waits up to 2000 ms for "import start". It then sends the
        /// whole converted directory as one command, then importcomplete, and waits up to 2000 ms
        /// for "import succeeded". A null export sends nothing.
        /// </summary>
        private void importFeaturedDirectory()
        {
            if (hdxDir != null)
            {
                string sendCmd = hdxDir.exportHDXDirectory();

                if (sendCmd != null)
                {
                    // require the file to process sequentially
                    // 1. send the import start command
                    // 2. wait for the correct response
                    // 3. send the command
                    // 4. send export complete command
                    string response;
                    api.SendAndWait("importdirectory", "import start", 2000, out response);

                    logMessage("HDXDirectoryProcess SendAPICommand - importdirectory");

                    api.SendAPICommand(sendCmd);

                    api.SendAndWait("importcomplete", "import succeeded", 2000, out response);

                    System.Threading.Thread.Sleep(1000);
                }
            } 
        }

        private void processXmlDirString(string xmlStr)
        {
            // create a directory entry instance
            hdxDir = new Dratavia.vertical.HDXDirectory();
            // Subscribed before initHDXDirectory so log messages raised during init reach this
            // process's subscribers.
            hdxDir.LogEvent += new LogEventHandler(on_LogMessage);
            hdxDir.initHDXDirectory(xmlStr);
            return;
        }

        private void convertDirectory()
        {
            if (hdxDir != null)
            {
                hdxDir.processHDXDirectory();
            }

            return;
        }

        private void getExistingDirectory()
        {
            System.Console.WriteLine("HDXDirectoryProcess getExistingDirectory");
            api.SendAPICommand("exportdirectory");
            return;
        }

        private void parseDirectoryInformation()
        {
            System.Console.WriteLine("HDXDirectoryProcess parseDirectoryInformation");
            return;
        }

        private void api_OnConnected(object sender, ConnectionManager.cmEventArgs ev)
        {
            System.Console.WriteLine("HDXDirectoryProcess Connected");
            ConnectedReady.Set();
        }

        private void api_OnConnectFailed(object sender, ConnectionManager.cmEventArgs ev)
        {
            System.Console.WriteLine("HDXDirectoryProcess Connection failed: " + ev.EventString);
        }

        /// <summary>
        /// Every raw response is queued as received, including lines outside the export markers.
        /// </summary>
        private void api_OnRawEvent(object sender, VsxApi.rawEventArgs ev)
        {        
            // queue up the responses
            responseQueue.Enqueue(ev.String_event);

            if (DEBUG_OUTPUT == true)
            {
                Console.WriteLine("HDXDirectoryProcess Message received is " + ev.String_event);
            }

            QReady.Set();
        }
    }
}
