// Stand-in for the codec device: the web pages of the side tools (see Codec.cs).
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace CodecStandIn
{
    public partial class Codec
    {
        /// <summary>The custom logo shown on the codec's screen saver; null when none.</summary>
        public byte[] Logo;

        /// <summary>Pages anyone may fetch.</summary>
        private bool Public(string path)
        {
            return path == "";
        }

        private byte[] OtherPage(string path, HttpListenerRequest req, HttpListenerResponse rsp, byte[] body, ref string type)
        {
            // Each page answered here is a bare HTML shell holding only the element, form or
            // script variable shown, while the device's own pages are full web interfaces, so
            // nothing beyond these few fields can be read from them.
            switch (path)
            {
                case "":
                    return Html(SystemName, "<script>var model = \"" + Settings["model"] + "\";</script>");
                case "a_main.htm":
                    return Html("Home", "<div id=\"systemsoftwareversion\">Software Version - " + Version + "</div>");
                case "a_exportdirectoryasabk.cgi":
                    Dictionary<string, byte[]> upload = Multipart(body, req.ContentType);
                    if (upload.ContainsKey("file"))
                        ImportFile(Encoding.UTF8.GetString(upload["file"]));
                    return Html("a_directoryimportexport.htm", "");
                case "a_abkcommand.cgi":
                    type = "text/xml";
                    return Encoding.UTF8.GetBytes(LocalEntries());
                case "a_sites.htm":
                    return Html("Sites", "<script>\r\nvar g_Sites = \"" + SpeedDialSites() + "\";\r\nvar searchParams = \"\";\r\n</script>");
                case "a_updateselectedsites.cgi":
                    SetSpeedDials(System.Web.HttpUtility.ParseQueryString(Encoding.ASCII.GetString(body))["selectedsite"]);
                    return Html("a_sites.htm", "");
                case "a_screensaver2.htm":
                    return Html("Screen saver - a_screensaver2.htm",
                        "<div id=\"mylogo\">" + (Logo != null ? "<img src=\"mylogo.png\">" : "No custom logo") + "</div>" +
                        "<form method=\"post\" enctype=\"multipart/form-data\" action=\"a_uploadlogo.cgi\">" +
                        "<input type=\"file\" name=\"file\"><input type=\"submit\" name=\"uploadbutton\" value=\"Upload\"></form>" +
                        "<a href=\"a_removelogo.cgi\">Remove logo</a>");
                case "a_resetlogo.htm":
                    return Html("Reset logo", "<div id=\"pageTitle\">Logo</div><div id=\"buttons\"></div><div id=\"logouttd\"></div>");
                case "mylogo.png":
                    type = "image/png";
                    return Logo;
                case "a_uploadlogo.cgi":
                    Dictionary<string, byte[]> parts = Multipart(body, req.ContentType);
                    if (parts.ContainsKey("file") && parts["file"].Length > 0)
                        Logo = parts["file"];
                    return Html("a_screensaver2.htm", "");
                case "a_removelogo.cgi":
                    Logo = null;
                    return Html("a_resetlogo.htm", "");
            }
            return null;
        }

        /// <summary>
        /// The parts of a multipart/form-data body by the name their Content-Disposition header gives.
        /// </summary>
        public static Dictionary<string, byte[]> Multipart(byte[] body, string contentType)
        {
            Dictionary<string, byte[]> parts = new Dictionary<string, byte[]>();
            int b = contentType == null ? -1 : contentType.IndexOf("boundary=");
            if (b < 0)
                return parts;
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + contentType.Substring(b + 9).Trim().Trim('"'));
            int start = IndexOf(body, delimiter, 0);
            while (start >= 0)
            {
                int headers = start + delimiter.Length;
                int end = IndexOf(body, delimiter, headers);
                if (end < 0)
                    break;
                int blank = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headers);
                if (blank > 0 && blank < end)
                {
                    string head = Encoding.UTF8.GetString(body, headers, blank - headers);
                    int d = head.IndexOf("Content-Disposition:", StringComparison.OrdinalIgnoreCase);
                    int n = d < 0 ? -1 : head.IndexOf("name=\"", d);
                    if (n >= 0)
                    {
                        string name = head.Substring(n + 6, head.IndexOf('"', n + 6) - n - 6);
                        int from = blank + 4, to = end - 2;
                        byte[] value = new byte[Math.Max(0, to - from)];
                        Array.Copy(body, from, value, 0, value.Length);
                        parts[name] = value;
                    }
                }
                start = end;
            }
            return parts;
        }

        private static int IndexOf(byte[] data, byte[] what, int from)
        {
            for (int i = from; i <= data.Length - what.Length; i++)
            {
                int j = 0;
                while (j < what.Length && data[i + j] == what[j])
                    j++;
                if (j == what.Length)
                    return i;
            }
            return -1;
        }
    }
}
