/*
 * Builds multisite conference commands (dial lists, hangup and drop) and sends them through a
 * VsxApi. It also sorts incoming response text into conference and site events. rmxResponseEvent
 * takes one response string, applies ordered substring tests, and raises at most one event that
 * carries the raw text. Nothing is parsed into fields here: every event args class just holds that
 * string. Command methods do nothing when the api is null.
 */
using System;
using Dratavia.vertical;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;



namespace Dratavia.vertical
{
    //EVENTS

    public class RmxControl
    {
        /// <summary>
        /// Set once by the constructor; every command method checks it for null and skips sending
        /// when it is.
        /// </summary>
        protected VsxApi api;
        #region event Handling
        /// <summary>
        /// Holds the response text unchanged; each event args class below has the same shape, one
        /// per event kind.
        /// </summary>
        public class RmxRespEventArgs : EventArgs
        {
            private string resp;
            public RmxRespEventArgs(string _resp)
            {
                resp = _resp;
            }
            public string Resp
            {
                get { return resp; }
            }
        }

        public class ConferenceEstablishedEventArgs : EventArgs
        {
            private string resp;
            public ConferenceEstablishedEventArgs(string _resp)
            {
                resp = _resp;
            }
            public string Resp
            {
                get { return resp; }
            }
        }

        public class SiteAddedEventArgs : EventArgs
        {
            private string resp;
            public SiteAddedEventArgs(string _resp)
            {
                resp = _resp;
            }
            public string Resp
            {
                get { return resp; }
            }
        }

        public class SiteDroppedEventArgs : EventArgs
        {
            private string resp;
            public SiteDroppedEventArgs(string _resp)
            {
                resp = _resp;
            }
            public string Resp
            {
                get { return resp; }
            }
        }

        public class SiteConnectedEventArgs : EventArgs
        {
            private string resp;
            public SiteConnectedEventArgs(string _resp)
            {
                resp = _resp;
            }
            public string Resp
            {
                get { return resp; }
            }
        }

        public class SiteDisconnectedEventArgs : EventArgs
        {
            private string resp;
            public SiteDisconnectedEventArgs(string _resp)
            {
                resp = _resp;
            }
            public string Resp
            {
                get { return resp; }
            }
        }

        public class ConferenceHangupEventArgs : EventArgs
        {
            private string resp;
            public ConferenceHangupEventArgs(string _resp)
            {
                resp = _resp;
            }
            public string Resp
            {
                get { return resp; }
            }
        }

        public delegate void RmxRespEvent(object sender, RmxRespEventArgs ev);
        public delegate void ConferenceEstablishedEvent(object sender, ConferenceEstablishedEventArgs ev);
        public delegate void SiteAddedEvent(object sender, SiteAddedEventArgs ev);
        public delegate void SiteDroppedEvent(object sender, SiteDroppedEventArgs ev);
        public delegate void SiteConnectedEvent(object sender, SiteConnectedEventArgs ev);
        public delegate void SiteDisconnectedEvent(object sender, SiteDisconnectedEventArgs ev);
        public delegate void ConferenceHangupEvent(object sender, ConferenceHangupEventArgs ev);

        /// <summary>
        /// Raised synchronously on whichever thread calls rmxResponseEvent, with the full unparsed
        /// response string as Resp.
        /// </summary>
        public event ConferenceEstablishedEvent OnConferenceEstablishedEvent;
        public event SiteAddedEvent OnSiteAddedEvent;
        public event SiteDroppedEvent OnSiteDroppedEvent;
        public event SiteConnectedEvent OnSiteConnectedEvent;
        public event SiteDisconnectedEvent OnSiteDisconnectedEvent;
        public event ConferenceHangupEvent OnConferenceHangupEvent;
        #endregion
        #region Constructor

        /// <summary>
        /// A null api is accepted; commands are then dropped without error.
        /// </summary>
        public RmxControl(VsxApi a)
        {
            api = a;
        }

        #endregion

        #region methods
        /// <summary>
        /// Asks for multisite status notification, then wraps every number in a begin/end dial
        /// block so the list goes out as one multisite call. An empty array still sends begin and
        /// end with no dial lines. A null array throws, since Length is read before the api check.
        /// </summary>
        public void Dail( string[] lbToCall)
        {            
            int count = lbToCall.Length;
            // Now dial
            if (api != null)
            {
                api.SendAPICommand("notify multisitestatus");
                api.SendAPICommand("multisite dial begin");
                
                for(int i=0; i < count; i++)
                { 
                    // The 100 ms pause before each dial line blocks the calling thread; a list of
                    // n numbers adds n × 100 ms, so 5 numbers block for half a second.
                    Thread.Sleep(100);
                    api.SendAPICommand("multisite dial " + lbToCall[i]);
                }
                api.SendAPICommand("multisite dial end");
            }            
        }
        /// <summary>
        /// Ends the whole multisite conference; single sites are removed with disconnect or
        /// DropSite instead.
        /// </summary>
        public void Hangup()
        {
            if (api != null)
            {
                api.SendAPICommand("multisite hangup");
            }
        }

        /// <summary>
        /// Sends the same drop command as DropSite, with the id appended unchanged.
        /// </summary>
        public void disconnect(string _id)
        {
            if (api != null)
            {
                api.SendAPICommand("multisite drop " + _id);
            }
        }

        /// <summary>
        /// With two or more addresses, wraps them in a begin/end block as Dail does, but with no
        /// pause and no notify command. With exactly one address it sends a bare dial line. An
        /// empty array throws IndexOutOfRangeException at Address[0].
        /// </summary>
        public void AddSite(string[] Address)
        {
            if (api != null)
            {
                if (Address.Length > 1)
                {
                    api.SendAPICommand("multisite dial begin");
                    foreach (string addr in Address)
                    {                        
                        api.SendAPICommand("multisite dial " + addr);
                    }
                    api.SendAPICommand("multisite dial end");
                }
                else
                {
                    api.SendAPICommand("multisite dial " + Address[0]);
                }
            }            
        }

        public void DropSite(String site)
        {
            if (api != null)
            {
                api.SendAPICommand("multisite drop " + site);
            }
        }
        
        /// <summary>
        /// Tests run top to bottom and only the first match fires, so their order decides the
        /// event. For example, "site:2:dropped" contains "site" and "dropped" and raises
        /// SiteDropped. Text that matches no test raises nothing, and a null argument throws on the
        /// first Contains.
        /// </summary>
        public void rmxResponseEvent(string abData)
        {
            Trace.WriteLine("Multisite Command resp Event Received: " + abData);
            // Any text holding both words anywhere counts as creation, and this test runs before
            // the "conference:none" check.
            if (abData.Contains("conference") && abData.Contains("created"))
            {
                onConferenceCreated(abData);
            }
            else if (abData.Contains("conference:none"))
            {
                onConferenceHangup(abData);
            }
            else if (abData.Contains("site:") && abData.Contains("added"))
            {
                onSiteAdded(abData);
            }
            else if (abData.Contains("site") && abData.Contains("dropped"))
            {
                onSiteDropped(abData);
            }
            else if (abData.Contains("site") && abData.Contains(":connected"))
            {
                // The leading colon in ":connected" keeps a line such as "site:3:disconnected" out
                // of this branch, because "disconnected" has a "dis", not a colon, before
                // "connected".
                onSiteConnected(abData);
            }
            else if (abData.Contains("site") && abData.Contains("disconnected"))
            {
                onSiteDisconnected(abData);
            }
            else if (abData.Contains("site") && abData.Contains("connecting"))
            {
                // A site that is still connecting goes through the same SiteAdded event as an
                // added site; handlers can tell them apart only from the raw text.
                onSiteAdded(abData);
            }
        }
        #endregion

        /// <summary>
        /// Each on… helper checks for subscribers before invoking, because invoking an event with
        /// no handlers would dereference null.
        /// </summary>
        private void onConferenceCreated(string abData)
        {
            if (OnConferenceEstablishedEvent != null)
            {
                // Invokes the delegates.
                OnConferenceEstablishedEvent(this, new ConferenceEstablishedEventArgs(abData));
            }
        }

        private void onConferenceHangup(string abData)
        {
            if (OnConferenceHangupEvent != null)
            {
                // Invokes the delegates.
                OnConferenceHangupEvent(this, new ConferenceHangupEventArgs(abData));
            }
        }
        private void onSiteAdded(string abData)
        {
            if (OnSiteAddedEvent != null)
            {
                // Invokes the delegates.
                OnSiteAddedEvent(this, new SiteAddedEventArgs(abData));
            }
        }
        private void onSiteDropped(string abData)
        {
            if (OnSiteDroppedEvent != null)
            {
                // Invokes the delegates.
                OnSiteDroppedEvent(this, new SiteDroppedEventArgs(abData));
            }
        }
        private void onSiteDisconnected(string abData)
        {
            if (OnSiteDisconnectedEvent != null)
            {
                // Invokes the delegates.
                OnSiteDisconnectedEvent(this, new SiteDisconnectedEventArgs(abData));
            }
        }
        private void onSiteConnected(string abData)
        {
            if (OnSiteConnectedEvent != null)
            {
                // Invokes the delegates.
                OnSiteConnectedEvent(this, new SiteConnectedEventArgs(abData));
            }
        }
    }
}
