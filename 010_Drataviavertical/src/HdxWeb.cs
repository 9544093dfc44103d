using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Dratavia.vertical
{
    /// <summary>
    /// Keeps one authenticated session with the unit's web pages and shares its cookies with the
    /// embedded browser and with HTTP requests.
    /// </summary>
    public class HdxWeb
    {
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool InternetSetCookie(string lpszUrl, string lpszCookieName, string lpszCookieData);

        private Uri cookieUri;
        private CookieContainer cookieContainer;
        private static string DefaultHtm = "a_syssettings.htm";
        private static string LogoutCgi = "sessioncmd.cgi?action=logout";
        /// <summary>
        /// Within this many seconds of the last activity, the session is taken as alive without
        /// asking the unit.
        /// </summary>
        private static int SessionTimeOut = 50; // in seconds - must be less than 60

        private String logoutUrl = "";
        private String password = "";
        private DateTime lastActivityTime = DateTime.MinValue;

        public HdxWeb()
        {
        }

        /// <summary>
        /// Ends the session on the unit when the object is collected, if one was opened; not while
        /// the runtime shuts down, when the request can no longer complete. The logout runs on a
        /// pool thread, so a slow unit does not hold up the finalizer thread.
        /// </summary>
        ~HdxWeb()
        {
            if (cookieContainer != null && !Environment.HasShutdownStarted)
                ThreadPool.QueueUserWorkItem(delegate { Logout(); });
        }

        /* Create an Http Web request object */
        public HttpWebRequest CreateHttpWebRequest(String url, String pswd)
        {
            // Opens a new session when there is none or the old one has expired.
            if (cookieContainer == null || sessionCheck() == false)
                requestCookies(url, pswd);

            HttpWebRequest httpReq = createRequest(url, pswd);
            return httpReq;
        }

        /* Return the response from a request - check for new cookies, give back */
        public HttpWebResponse GetHttpWebResponse(HttpWebRequest httpReq)
        {
            HttpWebResponse httpRsp = getResponse(httpReq);
            if (httpRsp.Cookies != null)
            {
                updateCookies(httpRsp.Cookies);
            }
            return httpRsp;
        }

        /* Load a page in the browser - pass the session cookies along */
        public void LoadPage(object webBrowser, String url, String pswd)
        {
            if (cookieContainer == null || sessionCheck() == false)
                requestCookies(url, pswd);

            if (cookieContainer != null)
            {
                CookieCollection cookieCollection = cookieContainer.GetCookies(cookieUri);
                foreach (Cookie cookie in cookieCollection)
                {
                    // Copies the session cookies into the WinINet store, so the WebBrowser control
                    // sends them too.
                    InternetSetCookie(url, cookie.Name, cookie.Value);
                }
            }

            try
            {
                log.Log("LoadPage() " + url);
                // The credentials go after the scheme's "://", the password escaped.
                if (pswd != null && pswd.Length > 0)
                    ((WebBrowser)webBrowser).Navigate(url.Insert(url.IndexOf("://") + 3, "admin:" + Uri.EscapeDataString(pswd) + "@"));
                else
                    ((WebBrowser)webBrowser).Navigate(url);
                lastActivityTime = DateTime.Now;
            }
            catch (WebException e)
            {
                log.Log("LoadPage() WebException");
                log.Log(e.ToString());
            }
            catch (Exception e)
            {
                log.Log("LoadPage() Exception");
                log.Log(e.ToString());
            }
        }

        /* Refresh the page in the browser - pass the session cookies along */
        public void RefreshPage(object webBrowser, WebBrowserRefreshOption option)
        {
            // Uses the password from the last successful login, since the refresh call carries
            // none.
            String url = ((WebBrowser)webBrowser).Url.OriginalString;
            if (cookieContainer == null || sessionCheck() == false)
                requestCookies(url, password);

            if (cookieContainer != null)
            {
                CookieCollection cookieCollection = cookieContainer.GetCookies(cookieUri);
                foreach (Cookie cookie in cookieCollection)
                {
                    InternetSetCookie(url, cookie.Name, cookie.Value);
                }
            }

            try
            {
                ((WebBrowser)webBrowser).Refresh(option);
                lastActivityTime = DateTime.Now;
            }
            catch (WebException e)
            {
                log.Log("RefreshPage() WebException");
                log.Log(e.ToString());
            }
            catch (Exception e)
            {
                log.Log("RefreshPage() Exception");
                log.Log(e.ToString());
            }
        }

        /* Terminate current session if possible */
        public void Logout()
        {
            // Make sure there is a active session
            if (cookieContainer == null || sessionCheck() == false)
                return;

            HttpWebRequest httpReq = null;
            HttpWebResponse httpRsp = null;
            try
            {
                httpReq = createRequest(logoutUrl, password);
                httpReq.ContentType = "application/x-www-form-urlencoded";
                httpReq.ContentLength = 0;
                httpReq.Timeout = 10000;
                httpReq.Method = "POST";
                httpRsp = getResponse(httpReq);
            }
            catch (Exception)
            {
                
            }
            finally  // clean up assumably our own mess
            {
                if (httpRsp != null)
                    httpRsp.Close();
                if (httpReq != null)
                    httpReq.Abort();
            }

            // Erase the cookies whether the above actions were successful
            cookieContainer = null;
        }

        // Check if session is timed out
        private bool sessionCheck()
        {
            if (DateTime.Now.Subtract(lastActivityTime).TotalSeconds < SessionTimeOut)
                return true;

            bool b = false;
            HttpWebRequest httpReq = null;
            HttpWebResponse httpRsp = null;
            try
            {
                // Fetches the login page URI. If the unit redirects to u_login.htm, the session
                // has ended. Any error also counts as ended.
                httpReq = createRequest(cookieUri.ToString(), password);
                httpReq.Method = "GET";
                httpRsp = getResponse(httpReq);
                if (httpRsp.StatusCode == HttpStatusCode.OK)
                    if (httpRsp.Method.Equals("GET") && httpRsp.ResponseUri.ToString().Contains("u_login.htm"))
                        b = false;
                    else
                        b = true;
            }
            catch (WebException e)
            {
                log.Log(e.ToString());
            }
            catch (Exception e)
            {
                log.Log(e.ToString());
            }
            finally
            {
                if (httpRsp != null)
                    httpRsp.Close();
                if (httpReq != null)
                    httpReq.Abort();
            }
            return b;
        }

        // To generate 2 cookies in this cookie container: session_id, and CurrentAuth
        private bool requestCookies(String url, String pswd)
        {
            bool b = false;
            HttpWebRequest httpReq = null;
            HttpWebResponse httpRsp = null;
            // Everything up to and including the last '/', so the settings page and the logout CGI
            // are resolved next to the given page.
            String prefix = url.Substring(0, url.LastIndexOf('/') + 1);
            try
            {
                httpReq = (HttpWebRequest)HttpWebRequest.Create(prefix + DefaultHtm);
                CookieContainer cookieCon = new CookieContainer();
                httpReq.CookieContainer = cookieCon;
                if (pswd != null && pswd.Length > 0)
                {
                    httpReq.Credentials = new NetworkCredential("admin", pswd); // Get initial cookie
                    httpReq.PreAuthenticate = true;
                }                
                httpRsp = (HttpWebResponse)httpReq.GetResponse();
                if (httpRsp.StatusCode == HttpStatusCode.OK)
                {
                    // Session state is replaced only on an OK reply; a failed login leaves the
                    // previous state as it was.
                    cookieContainer = cookieCon;
                    cookieUri = httpReq.RequestUri;
                    password = pswd;
                    logoutUrl = prefix + LogoutCgi;
                    lastActivityTime = DateTime.Now;
                    b = true;
                }
            }
            catch (WebException e)
            {
                log.Log(e.ToString());
            }
            catch (Exception e)
            {
                log.Log(e.ToString());
            }
            finally
            {
                if (httpRsp != null)
                    httpRsp.Close();
                if (httpReq != null)
                    httpReq.Abort();
            }
            return b;
        }

        /// <summary>
        /// Does nothing unless the response carries a session_id that differs from the one held. A
        /// different id ends the old session and adopts the new cookies.
        /// </summary>
        private void updateCookies(CookieCollection cookieCollection)
        {
            String newSessId = null;
            foreach (Cookie c in cookieCollection)        // get the new cookies
            {
                if (c.Name.Equals("session_id"))
                {
                    newSessId = c.Value;
                    break;
                }
            }
            if (newSessId == null)
                return; // why bother if we don't have any updates?

            foreach (Cookie c in cookieContainer.GetCookies(cookieUri))
            {
                if (c.Name.Equals("session_id") && c.Value.Equals(newSessId))
                    return;	// we already have the session id it has, and it is the same (accept it : keep using it)
            }

            // Session changed! 
            Logout();

            CookieContainer newCookieCon = new CookieContainer();
            foreach (Cookie c in cookieCollection)        // get the new cookies
            {
                newCookieCon.Add(cookieUri, c);
            }
            cookieContainer = newCookieCon;
        }

        private HttpWebRequest createRequest(String url, String pswd)
        {
            Uri Url = new System.Uri(url);

            //To avoid "Cookie rejected because the cookie uri does not match the cookie uri" error
            //  This statement removes the port number to solve the problem
            if (cookieContainer != null)
            {
                String sCookieHeader = cookieContainer.GetCookieHeader(cookieUri);
                cookieContainer.SetCookies(new Uri(url), sCookieHeader);
            }
            HttpWebRequest httpReq = (HttpWebRequest)HttpWebRequest.Create(Url);
            httpReq.CookieContainer = cookieContainer;
            httpReq.KeepAlive = true;
            httpReq.Accept = "*/*";
            if (pswd != null && pswd.Length > 0)
            {
                httpReq.Credentials = new NetworkCredential("admin", pswd); // Get initial cookie
                httpReq.PreAuthenticate = true;
            }
            return httpReq;
        }

        private HttpWebResponse getResponse(HttpWebRequest httpReq)
        {
            HttpWebResponse httpRsp = (HttpWebResponse)httpReq.GetResponse();
            if (httpRsp.StatusCode == HttpStatusCode.OK)
            {
                /* If navigate to login page, just go to some public page (must have CurrentAuth cookie ready) */
                if (httpRsp.Method.Equals("GET") && httpRsp.ResponseUri.ToString().Contains("u_lastlogin.htm"))
                {
                    HttpWebRequest rerequest = createRequest(httpRsp.ResponseUri.ToString(), password);
                    rerequest.Method = "GET";
                    WebResponse rersp = rerequest.GetResponse();
                    rersp.Close();
                    rerequest.Abort();
                    // The original page is fetched again by a new request; httpReq would only
                    // hand back its first response.
                    httpRsp.Close();
                    HttpWebRequest again = createRequest(httpReq.RequestUri.ToString(), password);
                    again.Method = "GET";
                    httpRsp = (HttpWebResponse)again.GetResponse();
                }
                // Only page loads count as activity that keeps the session timer fresh.
                if (httpReq.RequestUri.ToString().EndsWith(".htm"))
                    lastActivityTime = DateTime.Now;
            }
            return httpRsp;
        }
    }
}
