/*
 * Tests UploadLogo by invoking its non-public Program.Main through reflection inside Ui.Run. Each
 * test instance gets two codec servers, with passwords one and two, which Dispose stops. Steps
 * find the visible FormCustomLogo by type name, then drive it through private members: they set
 * txtFile, call btnUpload_Click, and feed webBrowser_Navigating a remove-logo URL. Results are
 * read from lbStatus text changes and from each codec's WebLog and Logo. A separate test builds
 * the multipart body directly and parses it back with Codec.Multipart.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>UploadLogo: FormCustomLogo as its Main opens it, against two stand-in codecs.</summary>
    public class UploadLogoTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts with fresh codecs
        /// and Dispose stops them afterwards.
        /// </summary>
        CodecStandIn.Codec a = Util.Codec("127.0.0.1", 0, "--password", "one");
        CodecStandIn.Codec b = Util.Codec("127.0.0.2", 0, "--password", "two");

        public void Dispose()
        {
            a.Stop();
            b.Stop();
        }

        string[] Args()
        {
            // Both codecs are given slots 1 and 2 with their passwords and HTTP ports; no API port
            // is passed.
            return new[] { "-a1", "127.0.0.1", "-p1", "one", "-h1", "" + a.HttpPort, "-a2", "127.0.0.2", "-p2", "two", "-h2", "" + b.HttpPort };
        }

        static void Main(string[] args)
        {
            Assembly.Load("UploadLogo").GetType("UploadLogo.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        static Form Dialog()
        {
            // Only a visible FormCustomLogo counts; it is matched by type name because the type is
            // only reachable through reflection.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "FormCustomLogo" && f.Visible);
        }

        static string Status(Form f)
        {
            return ((Label)Ui.Field(f, "lbStatus")).Text;
        }

        static string Png()
        {
            string f = Path.Combine(Util.TempDir(), "mylogo.png");
            using (Bitmap bmp = new Bitmap(20, 10))
                bmp.Save(f, ImageFormat.Png);
            return f;
        }

        [Fact]
        public void OpensOnTheFirstCodecsLogoPageAfterProbingBoth()
        {
            // Mono has no browser engine: the page is followed up to the browser control.
            string log = Util.Logged(() => Assert.Equal(1, Ui.Run(() => Main(Args()), () => Dialog() != null)));
            // Both codecs are probed with a GET, but only the first codec's page reaches the
            // browser control.
            Assert.Contains("GET a_screensaver2.htm", a.WebLog);
            Assert.Contains("GET a_screensaver2.htm", b.WebLog);
            Assert.Contains("LoadPage() http://127.0.0.1:" + a.HttpPort + "/a_screensaver2.htm", log);
        }

        [Fact]
        public void UploadsTheLogoToEveryCodecAndRemovesIt()
        {
            string png = Png();
            // Collects every lbStatus text, so intermediate messages are kept after later ones
            // overwrite them.
            var statuses = new System.Collections.Generic.List<string>();
            // The four steps are: upload once the dialog shows; wait until codec b has a logo and
            // the worker is idle; trigger removal; wait until b's logo is gone and the worker is
            // idle again.
            Ui.Run(() => Main(Args()),
                () =>
                {
                    Form f = Dialog();
                    if (f == null) return false;
                    ((Label)Ui.Field(f, "lbStatus")).TextChanged += (s, e) => statuses.Add(((Label)s).Text);
                    ((TextBox)Ui.Field(f, "txtFile")).Text = png;
                    Ui.Call(f, "btnUpload_Click", f, EventArgs.Empty);
                    return true;
                },
                () => b.Logo != null && !((System.ComponentModel.BackgroundWorker)Ui.Field(Dialog(), "bgWorker")).IsBusy,
                () =>
                {
                    Form f = Dialog();
                    // The page's Remove link, as the browser control reports its navigation.
                    Ui.Call(f, "webBrowser_Navigating", Ui.Field(f, "webBrowser"), new WebBrowserNavigatingEventArgs(new Uri("http://127.0.0.1/a_removelogo.cgi"), ""));
                    return true;
                },
                () => b.Logo == null && !((System.ComponentModel.BackgroundWorker)Ui.Field(Dialog(), "bgWorker")).IsBusy);
            byte[] bytes = File.ReadAllBytes(png);
            Assert.Contains("Uploading logo to http://127.0.0.1:" + a.HttpPort + "...done.", statuses);
            Assert.Contains("Uploading logo to http://127.0.0.2:" + b.HttpPort + "...done.", statuses);
            Assert.Contains("Removing custom logo from http://127.0.0.2:" + b.HttpPort + "...done.", statuses);
            // Codec a has no logo after removal either, and the upload CGI was posted twice in
            // total across both codecs.
            Assert.Null(a.Logo);
            Assert.Equal(2, a.WebLog.Count(l => l == "POST a_uploadlogo.cgi") + b.WebLog.Count(l => l == "POST a_uploadlogo.cgi"));
        }

        [Fact]
        public void ACodecThatDoesNotAnswerIsListedAndTheDialogEnds()
        {
            b.Stop();
            string warning = null;
            Ui.Run(() => Main(Args()), () =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) return false;
                // The warning text is read from the message box form's msgbox_text field, not from
                // its caption.
                warning = (string)Ui.Field(box, "msgbox_text");
                return true;
            });
            Assert.Contains("Unable to access the following codec(s).", warning);
            Assert.Contains("127.0.0.2", warning);
            // The codec that answered must not be listed in the warning.
            Assert.DoesNotContain("127.0.0.1", warning.Replace("127.0.0.2", ""));
            Assert.Null(Dialog());
        }

        [Fact]
        public void TheLogoPartCarriesItsFileAndContentType()
        {
            string png = Png();
            object form = Activator.CreateInstance(Assembly.Load("UploadLogo").GetType("UploadLogo.FormCustomLogo"));
            // Key is a private nested type with a (name, value) constructor, so the array is built
            // with Array.CreateInstance and filled through reflection.
            Type key = form.GetType().GetNestedType("Key", BindingFlags.NonPublic);
            Array keys = Array.CreateInstance(key, 2);
            keys.SetValue(Activator.CreateInstance(key, "file", png), 0);
            keys.SetValue(Activator.CreateInstance(key, "htmfile", "a_screensaver2.htm"), 1);
            // With boundary "XyZ", the "file" key's value is a path whose bytes become the part
            // body, with a filename and image/x-png content type, while "htmfile" is sent as plain
            // text.
            byte[] body = (byte[])Ui.Call(form, "generateMultiPartData", keys, "XyZ");
            string text = Encoding.ASCII.GetString(body);
            Assert.Contains("--XyZ\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + png + "\"\r\nContent-Type: image/x-png\r\n\r\n", text);
            Assert.EndsWith("\r\n--XyZ--\r\n", text);
            // Parsing the body back with the same boundary checks that the file bytes arrive
            // unchanged.
            var parts = CodecStandIn.Codec.Multipart(body, "multipart/form-data; boundary=XyZ");
            Assert.Equal(File.ReadAllBytes(png), parts["file"]);
            Assert.Equal("a_screensaver2.htm", Encoding.ASCII.GetString(parts["htmfile"]));
        }
    }
}
