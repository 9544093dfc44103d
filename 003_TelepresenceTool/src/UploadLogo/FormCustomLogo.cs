/*
 * Shows the logo page of one codec in an embedded browser and applies logo uploads or removals to
 * every codec passed to ShowDialog. ShowDialog builds a Codec for each address, checks that each
 * one serves the logo page, then loads the first codec's page. DocumentCompleted zooms the page,
 * hides parts of it and lays native file and upload controls over the page's own file input. An
 * upload click or an intercepted remove-logo navigation sets the task and starts the worker, which
 * posts to each codec in turn. When the worker ends, the page refresh re-enables the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;
using System.Net;
using System.IO;
using Dratavia.vertical;
using System.Threading;

namespace UploadLogo
{
    public partial class FormCustomLogo : TelepresenceTool.FormMainBase
    {
        /// <summary>
        /// Loaded from the first codec, matched against the document title to decide whether the
        /// upload controls show, and sent as the return page when uploading.
        /// </summary>
        public const string CustomLogoPage = "a_screensaver2.htm";
        public const string UploadLogoCgi = "a_uploadlogo.cgi";
        public const string RemoveLogoCgi = "a_removelogo.cgi";
        /// <summary>
        /// Heading of the warning that lists codecs failing the reachability check.
        /// </summary>
        public const string ErrorWebUI = "Unable to access the following codec(s).";

        /// <summary>
        /// Set on the UI thread before the worker starts and read by bgWorkerUploadLogo on the
        /// worker thread.
        /// </summary>
        private string fileToUpload = "";

        /// <summary>
        /// Name/value pair for one multipart form field; the name "file" marks the value as a path
        /// whose file contents are sent.
        /// </summary>
        protected class Key
        {
            public String name;
            public String value;

            public Key(String inName, String inValue)
            {
                this.name = inName;
                this.value = inValue;
            }
        }

        /// <summary>
        /// One target device: base URL with scheme and an optional port, the trimmed password, and
        /// its own HdxWeb instance, which is used for every request to that codec.
        /// </summary>
        protected class Codec
        {
            public String address;
            public String password;
            public HdxWeb hdxweb;

            public Codec(String addr, String pswd)
            {
                this.address = addr;
                this.password = pswd;
                this.hdxweb = new HdxWeb();
            }
        }

        /// <summary>
        /// Screen DPI as a percent of 96, clamped to 100..150; scales the browser height and the
        /// overlay position.
        /// </summary>
        private int dpiPercent = 100;
        /// <summary>
        /// Square of the DPI factor: 120 DPI gives dpiPercent 125 and zoomPercent 125*125/100 =
        /// 156.
        /// </summary>
        private int zoomPercent = 100;

        public FormCustomLogo()
        {
            InitializeComponent();

            this.webBrowser.PreviewKeyDown += new PreviewKeyDownEventHandler(webBrowser_PreviewKeyDown);

            using (Graphics graphics = this.CreateGraphics())
            {
                // compute DPI setting
                this.dpiPercent = (int)graphics.DpiX * 100 / 96;
                // Clamp example: 192 DPI gives 200, cut to 150; 72 DPI gives 75, raised to 100.
                if (this.dpiPercent > 150)
                {
                    this.dpiPercent = 150;
                }
                else if (this.dpiPercent < 100)
                {
                    this.dpiPercent = 100;
                }

                // compute zoom level
                this.zoomPercent = this.dpiPercent * this.dpiPercent / 100;
            }
        }

        private Codec[] codecs;
        
        /// <summary>
        /// None means idle; any other value blocks browser navigation until the worker finishes.
        /// </summary>
        private enum Task { None, UploadLogo, RemoveLogo };
        private Task task;

        public DialogResult ShowDialog(string[] addresses, string[] passwords, string[] httpPorts)
        {
            // construct codecs
            this.codecs = new Codec[addresses.Length];
            for (int i = 0; i < addresses.Length; i++)
            {
                if (httpPorts[i].Length > 0)
                {
                    this.codecs[i] = new Codec("http://" + addresses[i].Trim() + ":" + httpPorts[i].Trim(), passwords[i].Trim());
                }
                else
                {
                    this.codecs[i] = new Codec("http://" + addresses[i].Trim(), passwords[i].Trim());
                }
            }

            if (!urlTest())
            {
                // Abort is returned without showing the form when any codec fails the check.
                return DialogResult.Abort;
            }
            
            // The form opens at its owner's position, and the owner is hidden while this dialog
            // runs.
            this.Location = this.Owner.Location;
            this.Owner.Hide();

            this.task = Task.None;
            // Stays hidden until DocumentCompleted has zoomed and adjusted the page.
            this.webBrowser.Visible = false;
            loadWebPage(this.codecs[0].address, this.codecs[0].password, this.codecs[0].hdxweb, CustomLogoPage);
            this.lbStatus.Text = "";
            return base.ShowDialog();
        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            #region retry on passwd pending easter

            // if navigated to "Last Login", reload the page
            if (e.Url.ToString().Contains("u_lastlogin.htm"))
            {
                // A last-login page interrupts the flow: its content is cleared, the logo page is
                // requested again, and the rest of this handler is skipped.
                this.webBrowser.Document.Write("");

                loadWebPage(this.codecs[0].address, this.codecs[0].password, this.codecs[0].hdxweb, CustomLogoPage);
                
                return;
            }

            #endregion

            // reset to original scroll position anytime the page refreshes
            webBrowser.Document.Window.ScrollTo(0, 0);

            // Runs on every completed load, refreshes included.
            this.webBrowser.Zoom(this.zoomPercent);

            // if a_resetlogo.htm is loaded, hide certain controls on the page
            if (e.Url.ToString().Contains("a_resetlogo.htm"))
            {
                // Each id is hidden when found; missing ids are skipped.
                foreach (string id in new string[] { "pageTitle", "buttons", "logouttd" })
                {
                    HtmlElement element = this.webBrowser.Document.GetElementById(id);
                    if (element != null)
                    {
                        element.Style = "display:none";
                    }
                }
                // Resizing happens after hiding, because the hidden elements shift the positions
                // it measures.
                resizeBrowserWindow();

                // modify the upload panel to look similar to the surrounding web area
                this.panelUpload.BackColor = this.webBrowser.Document.BackColor;
                this.txtFile.Text = "";
                this.btnBrowse.Enabled = true;
                // Upload stays disabled until Browse picks a file.
                this.btnUpload.Enabled = false;
            }

            // show the upload controls only if appropriate
            this.panelUpload.Visible = this.webBrowser.Document.Title.Contains(CustomLogoPage);

            this.webBrowser.Visible = true;
            this.webBrowser.Update();

            // Re-enables the panel that startBgWorker disabled; the load that follows the worker's
            // refresh is what ends the busy state.
            this.webBrowser.Parent.Enabled = true;
            this.lbStatus.Text = "";

            // hack: due to Dratavia's web server hack: if document is loaded and user done with the page, 
            // proactively logout to close the admin session timer in the codec
            if (this.webBrowser.ReadyState == WebBrowserReadyState.Complete || this.webBrowser.ReadyState == WebBrowserReadyState.Interactive)
            {
                // Only the first codec is logged out here; the others are logged out right after
                // their own requests in urlTest and in the worker loops.
                codecs[0].hdxweb.Logout();
            }
        }

        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // While a task runs, every navigation is cancelled, including clicks on the page.
            if (this.task != Task.None)
            {
                e.Cancel = true;
                return;
            }

            string url = e.Url.ToString();

            // check and convert remove logo cgi to background worker call
            if (url.Contains(RemoveLogoCgi))
            {
                // The worker sends the remove request to every codec, so the browser's own post,
                // which would reach only the first codec, is cancelled.
                this.task = Task.RemoveLogo;
                startBgWorker();

                e.Cancel = true;
                return;
            }
        }

        private void webBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // intercept F5 and refresh the page
            if (e.KeyCode == Keys.F5)
            {
                // Hiding the browser also hides the upload overlay through
                // webBrowser_VisibleChanged until the reload completes.
                this.webBrowser.Visible = false;
                
                // refresh if on the custom logo page
                if (this.webBrowser.Document.Title.Contains(CustomLogoPage))
                {
                    codecs[0].hdxweb.RefreshPage((object)this.webBrowser, WebBrowserRefreshOption.Completely);
                }

                // load custom logo page
                else
                {
                    loadWebPage(this.codecs[0].address, this.codecs[0].password, this.codecs[0].hdxweb, CustomLogoPage);
                }
            }
        }

        private void panelBrowser_ClientSizeChanged(object sender, EventArgs e)
        {
            resizeBrowserWindow();
        }

        /// <summary>
        /// Disables the buttons and the browser panel so no second task can start; RunWorkerAsync
        /// throws if the worker is already busy.
        /// </summary>
        private void startBgWorker()
        {
            this.btnBrowse.Enabled = false;
            this.btnUpload.Enabled = false;
            this.webBrowser.Parent.Enabled = false;
            this.bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread, so status reaches the UI only through ReportProgress.
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.task == Task.UploadLogo)
            {
                bgWorkerUploadLogo();
            }
            else if (this.task == Task.RemoveLogo)
            {
                bgWorkerRemoveLogo();
            }
        }

        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                // The final ReportProgress(100) carries no state, so the last message stays shown.
                this.lbStatus.Text = (string)e.UserState;
                this.lbStatus.Update();
            }
        }

        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The task is cleared before the refresh so that webBrowser_Navigating lets the
            // refresh through; the browser stays hidden until DocumentCompleted shows it.
            this.task = Task.None;
            this.webBrowser.Visible = false;
            codecs[0].hdxweb.RefreshPage((object)this.webBrowser, WebBrowserRefreshOption.Completely);
        }

        private void resizeBrowserWindow()
        {
            // No document is loaded yet, e.g. on a resize before the first page arrives.
            if (this.webBrowser.Document == null)
            {
                return;
            }

            // Default height, used when the page has no "mylogo" element.
            int height = this.webBrowser.Parent.ClientSize.Height;

            HtmlElement parent = this.webBrowser.Document.GetElementById("mylogo");
            if (parent != null)
            {
                // Page coordinate: the element's bottom plus each offset ancestor's top. A bottom
                // of 300 inside parents at 20 and 10 gives 330, which at 125% DPI makes the
                // browser 412 px tall.
                height = parent.OffsetRectangle.Bottom;
                while ((parent = parent.OffsetParent) != null)
                {
                    height += parent.OffsetRectangle.Top;
                }
            }
            // The browser sits inside the auto-scrolling panel, so it is shifted up by the panel's
            // scroll amount.
            this.webBrowser.Location = new Point(0, -this.panelBrowser.VerticalScroll.Value);
            this.webBrowser.Size = new Size(this.webBrowser.Parent.ClientSize.Width, height * this.dpiPercent / 100);

            HtmlElementCollection inputElements = this.webBrowser.Document.GetElementsByTagName("input");
            foreach (HtmlElement element in inputElements)
            {
                if (element.GetAttribute("type").Equals("file") && element.GetAttribute("name").Equals("file"))
                {
                    // The page's own file input is hidden, and the native upload panel is placed
                    // where it was.
                    element.Style = "display:none";

                    int xOffset = 0;
                    int yOffset = element.OffsetRectangle.Top;
                    parent = element;
                    while ((parent = parent.OffsetParent) != null)
                    {
                        yOffset += parent.OffsetRectangle.Top;
                    }
                    // Page y scaled by DPI, minus the scroll; y 400 at 125% with scroll 50 gives
                    // 450, and the panel goes at 443.
                    yOffset = yOffset * this.dpiPercent / 100 - this.panelBrowser.VerticalScroll.Value;
                    this.panelUpload.Location = new Point(this.webBrowser.Left + 5, yOffset - 7 + xOffset);
                }
                else if (element.GetAttribute("type").Equals("submit") && element.GetAttribute("name").Equals("uploadbutton"))
                {
                    // The page's upload button is hidden; btnUpload takes its place.
                    element.Style = "display:none";
                }
            }

            this.webBrowser.Parent.Invalidate();
            this.webBrowser.Parent.Update();
        }

        /// <summary>
        /// Checks every codec and collects each failing address on its own indented line; if any
        /// fail, shows one warning and returns false.
        /// </summary>
        private bool urlTest()
        {
            StringBuilder badCodecs = new StringBuilder();

            for (int i = 0; i < this.codecs.Length; i++)
            {
                if (!urlTest(this.codecs[i].address, this.codecs[i].password, this.codecs[i].hdxweb, CustomLogoPage))
                {
                    badCodecs.Append("\r\n    ");
                    badCodecs.Append(this.codecs[i].address);
                }

                if (i > 0)
                {
                    // Codecs after the first are logged out once checked; the first is left for
                    // the page load that follows.
                    this.codecs[i].hdxweb.Logout();
                }
            }

            if (badCodecs.Length > 0)
            {
                badCodecs.Insert(0, ErrorWebUI);
                MessageBox.Show(badCodecs.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the GET answers 200 OK; any exception is logged and gives false.
        /// Either way, the response is closed and the request aborted.
        /// </summary>
        private bool urlTest(string addr, string pswd, HdxWeb hdxweb, string page)
        {
            bool found = false;
            HttpWebRequest request = null;
            HttpWebResponse response = null;

            try
            {
                request = hdxweb.CreateHttpWebRequest(addr + "/" + page, pswd);
                request.Method = "GET";

                response = hdxweb.GetHttpWebResponse(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    found = true;
                }
            }
            catch (WebException we)
            {
                log.Log("urlTest() WebException");
                log.Log(we.ToString());
            }
            catch (Exception e)
            {
                log.Log("urlTest() Exception");
                log.Log(e.ToString());
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }

                if (request != null)
                {
                    request.Abort();
                }
            }

            return found;
        }

        private void loadWebPage(string addr, string pswd, HdxWeb hdxweb, string page)
        {
            hdxweb.LoadPage((object)this.webBrowser, addr + "/" + page, pswd);
        }

        private void bgWorkerUploadLogo()
        {
            // Boundary built from the current tick count in hex, so it differs between uploads.
            string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");
            string type = "multipart/form-data; boundary=" + boundary;

            Key[] keys = new Key[3];
            keys[0] = new Key("file", this.fileToUpload);
            keys[1] = new Key("htmfile", CustomLogoPage);
            // Form fields naming the page to return to on success and on failure.
            keys[2] = new Key("errorhtmfile", CustomLogoPage + "?result=failed");

            byte[] data = generateMultiPartData(keys, boundary);

            // Null means the body could not be built, e.g. the file was unreadable; the failure is
            // reported and no codec is contacted.
            if (data == null)
            {
                bgWorker.ReportProgress(100, "Uploading logo...failed to generate multipart data.");
                return;
            }

            // Each codec gets an integer share: 3 codecs give 33, so progress runs 0, 33, 66, 99
            // before the final 100.
            int increment = 100 / codecs.Length;
            int progress = 0;
            string message;
            bool success;

            for (int i = 0; i < codecs.Length; i++)
            {
                message = String.Format("Uploading logo to {0}...", codecs[i].address);
                this.bgWorker.ReportProgress(progress, (object)message);

                success = postData(codecs[i].address, codecs[i].password, codecs[i].hdxweb, UploadLogoCgi, type, data);
                progress += increment;

                this.bgWorker.ReportProgress(progress, (object)(message + (success ? "done." : "failed.")));
                Thread.Sleep(1000);

                if (i > 0)
                {
                    codecs[i].hdxweb.Logout();
                }
            }

            Thread.Sleep(1000);
            this.bgWorker.ReportProgress(100);
        }

        private void bgWorkerRemoveLogo()
        {
            string type = "application/x-www-form-urlencoded";
            // Only the return-page field is sent, and the same body goes to every codec.
            string post = "htmfile=a_resetlogo.htm";
            byte[] data = Encoding.UTF8.GetBytes(post);

            int increment = 100 / codecs.Length;
            int progress = 0;

            for (int i = 0; i < codecs.Length; i++)
            {
                string message = String.Format("Removing custom logo from {0}...", codecs[i].address);
                this.bgWorker.ReportProgress(progress, (object)message);

                bool success = postData(codecs[i].address, codecs[i].password, codecs[i].hdxweb, RemoveLogoCgi, type, data);
                progress += increment;

                this.bgWorker.ReportProgress(progress, (object)(message + (success ? "done." : "failed.")));
                Thread.Sleep(1000);

                if (i > 0)
                {
                    codecs[i].hdxweb.Logout();
                }
            }

            Thread.Sleep(2000);
            this.bgWorker.ReportProgress(100);
        }

        /// <summary>
        /// Each part starts with CRLF, two dashes and the boundary, and the body ends with the
        /// boundary followed by two dashes. The file part adds a filename and the image/x-png type,
        /// followed by the file's raw bytes; other parts put the value after a blank line. Returns
        /// null if anything throws.
        /// </summary>
        private byte[] generateMultiPartData(Key[] keys, string boundary)
        {
            byte[] data = null;

            try
            {
                using (BinaryWriter writer = new BinaryWriter(new MemoryStream()))
                {
                    string header;

                    foreach (Key key in keys)
                    {
                        if (key.name.Equals("file"))
                        {
                            header = String.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n", key.name, key.value);
                            header += "Content-Type: image/x-png\r\n\r\n";

                            writer.Write(Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n"));
                            writer.Write(Encoding.UTF8.GetBytes(header));
                            writer.Write(File.ReadAllBytes(key.value));
                        }
                        else
                        {
                            header = String.Format("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}", key.name, key.value);

                            writer.Write(Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n"));
                            writer.Write(Encoding.UTF8.GetBytes(header));
                        }
                    }

                    writer.Write(ASCIIEncoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n"));
                    writer.Flush();
                    data = ((MemoryStream)writer.BaseStream).ToArray();
                }
            }
            catch (Exception e)
            {
                log.Log("generateMultiPartData() Exception");
                log.Log(e.ToString());
            }

            return data;
        }

        /// <summary>
        /// Success means the whole body was written. The response is awaited, but its status is not
        /// checked, and a WebException while waiting is ignored. Errors before that point are
        /// logged and give false.
        /// </summary>
        private bool postData(string addr, string pswd, HdxWeb hdxweb, string page, string type, byte[] data)
        {
            bool success = false;
            HttpWebRequest request = null;
            HttpWebResponse response = null;

            try
            {
                request = hdxweb.CreateHttpWebRequest(addr + "/" + page, pswd);
                request.Method = "POST";
                request.ContentType = type;
                request.ContentLength = data.Length;
                // Ten-second limit on GetRequestStream and on the wait for the response.
                request.Timeout = 10000;
                request.KeepAlive = true;

                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                success = true;

                // Sends request data and blocks waiting for response
                // a WebException is expected if request times out, because remote web server is shutting down
                try
                {
                    response = hdxweb.GetHttpWebResponse(request);
                }
                catch (WebException)
                {
                }
            }
            catch (WebException we)
            {
                log.Log("postData() WebException");
                log.Log(we.ToString());
            }
            catch (Exception e)
            {
                log.Log("postData() Exception");
                log.Log(e.ToString());
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }

                if (request != null)
                {
                    request.Abort();
                }
            }

            return success;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Suggests mylogo.png and limits the dialog to PNG files, matching the image/x-png
            // part type.
            this.openFileDialog.FileName = "mylogo.png";
            this.openFileDialog.DefaultExt = "png";
            this.openFileDialog.Filter = "PNG (*.png)|*.png";

            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.txtFile.Text = this.openFileDialog.FileName;
                this.btnUpload.Enabled = true;
            }
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // With no file picked, the text is empty and nothing happens.
            if (this.txtFile.Text.Length > 0)
            {
                this.fileToUpload = this.txtFile.Text;
                this.task = Task.UploadLogo;
                startBgWorker();
            }
        }

        private void webBrowser_VisibleChanged(object sender, EventArgs e)
        {
            // Every refresh or reload that hides the browser also hides the overlay, until
            // DocumentCompleted decides again whether to show it.
            if (!this.webBrowser.Visible)
            {
                this.panelUpload.Visible = false;
            }
        }
    }
}
