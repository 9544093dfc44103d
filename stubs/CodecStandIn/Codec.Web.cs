// Stand-in for the codec device: its web server (see Codec.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace CodecStandIn
{
    public partial class Codec
    {
        private HttpListener web;
        /// <summary>Requests seen, as "METHOD path".</summary>
        public List<string> WebLog = new List<string>();

        private void StartWeb()
        {
            web = new HttpListener();
            web.Prefixes.Add("http://" + Address + ":" + HttpPort + "/");
            web.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = web.GetContext();
                        ThreadPool.QueueUserWorkItem(x => Serve(c));
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        private void StopWeb()
        {
            try { web.Stop(); web.Close(); } catch (Exception) { }
        }

        private bool Authorized(HttpListenerRequest req)
        {
            if (Password.Length == 0)
                return true;
            string a = req.Headers["Authorization"];
            if (a == null || !a.StartsWith("Basic "))
                return false;
            string user = Encoding.ASCII.GetString(Convert.FromBase64String(a.Substring(6)));
            return user == "admin:" + Password;
        }

        private void Serve(HttpListenerContext c)
        {
            HttpListenerRequest req = c.Request;
            HttpListenerResponse rsp = c.Response;
            string path = req.Url.AbsolutePath.TrimStart('/');
            byte[] body = new byte[0];
            using (MemoryStream m = new MemoryStream())
            {
                req.InputStream.CopyTo(m);
                body = m.ToArray();
            }
            lock (WebLog) WebLog.Add(req.HttpMethod + " " + path);
            byte[] reply;
            string type = "text/html";
            try
            {
                if (!Public(path) && !Authorized(req))
                {
                    rsp.StatusCode = 401;
                    rsp.AddHeader("WWW-Authenticate", "Basic realm=\"codec\"");
                    reply = Encoding.ASCII.GetBytes("<html><body>401</body></html>");
                }
                else
                {
                    // Any path that neither Page nor OtherPage knows gives null and so a 404,
                    // whereas the device serves many more pages than the few listed here.
                    lock (this) reply = Page(path, req, rsp, body, ref type);
                    if (reply == null)
                    {
                        rsp.StatusCode = 404;
                        reply = Encoding.ASCII.GetBytes("<html><body>404</body></html>");
                    }
                }
                rsp.ContentType = type;
                rsp.ContentLength64 = reply.Length;
                rsp.OutputStream.Write(reply, 0, reply.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            try { rsp.Close(); } catch (Exception) { }
        }

        private static byte[] Html(string title, string body)
        {
            return Encoding.ASCII.GetBytes("<html><head><title>" + title + "</title></head><body>" + body + "</body></html>");
        }

        private byte[] Page(string path, HttpListenerRequest req, HttpListenerResponse rsp, byte[] body, ref string type)
        {
            switch (path)
            {
                case "a_syssettings.htm":
                    rsp.AppendCookie(new Cookie("session_id", "s" + Environment.TickCount));
                    rsp.AppendCookie(new Cookie("CurrentAuth", "admin"));
                    return Html("System settings", "<p>" + SystemName + "</p>");
                case "sessioncmd.cgi":
                    return Html("logout", "");
                case "a_snapshot.jpg":
                    if (Settings["videoonweb"] != "on")
                        return null;
                    type = "image/jpeg";
                    return Snapshot();
                case "a_audiodiagnostics.htm":
                case "a_stereosettings.htm":
                    return Html(path, "<p>" + path + "</p>");
                case "a_downloadlogpkg.cgi":
                    type = "application/octet-stream";
                    // The log download here is only the API command lines received, joined as
                    // plain text, not the device's own log package.
                    return Encoding.ASCII.GetBytes(string.Join("\r\n", Log));
            }
            return OtherPage(path, req, rsp, body, ref type);
        }
    }
}
