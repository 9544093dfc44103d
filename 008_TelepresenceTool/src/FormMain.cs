using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace TelepresenceTool
{
    /// <summary>
    /// Main window of a room: one row per codec (address, password, status), the buttons that
    /// connect, disconnect and configure all codecs, and the subclass's tab pages, which are
    /// shown once the codecs are connected. Owns the room's TpController.
    /// </summary>
    public class FormMain : FormMainBase
    {
        /// <summary>One codec of the room and its controls.</summary>
        public class CodecRow
        {
            public Button btnCamera;
            public TextBox tbAddress = new TextBox();
            public TextBox tbPassword = new TextBox();
            public Label lbStatus = new Label();
            public Label lbName = new Label();
        }

        private TpModel model = TpModel.Unknown;
        public TpModel Model { get { return model; } set { model = value; } }
        public Monitor People;
        public Monitor Content;

        protected TabControl tabControl;
        protected string SetupFileFormat = "TelepresenceTool.ConfigScripts.TPX.TPX{0}{1}_Setup{2}.txt";
        protected CodecRow[] codecs = new CodecRow[4];
        protected string ConnectAllBtnText = "Connect All";
        protected string DisconnectAllBtnText = "Disconnect All";
        protected string ConfigureAllBtnText = "Configure All";

        protected TpController tpctrl = new TpController();
        private Button btnConnect = new Button();
        private Button btnDisconnect = new Button();
        private Button btnConfigure = new Button();
        private Button btnAddressBook = new Button();
        protected FormAddressBook addressBook = new FormAddressBook();
        private List<TabPage> allPages = new List<TabPage>();
        private ToolTip toolTip = new ToolTip();
        private ManualResetEvent abortConfig = new ManualResetEvent(false);
        private Button[] defaultCameraButtons = new Button[4];

        public FormMain()
        {
            for (int i = 0; i < codecs.Length; i++)
            {
                CodecRow r = codecs[i] = new CodecRow();
                int y = 122 + 24 * i;
                r.lbName.Text = "Codec " + (i + 1);
                r.lbName.SetBounds(12, y + 3, 60, 18);
                r.tbAddress.SetBounds(75, y, 130, 20);
                r.tbAddress.Name = "tbAddress" + i;
                r.tbPassword.SetBounds(210, y, 90, 20);
                r.tbPassword.PasswordChar = '*';
                r.tbPassword.Name = "tbPassword" + i;
                r.lbStatus.SetBounds(305, y + 3, 300, 18);
                r.lbStatus.Name = "lbStatus" + i;
                // A window without camera buttons of its own selects cameras with these.
                r.btnCamera = defaultCameraButtons[i] = new Button();
                r.btnCamera.Text = "Camera";
                r.btnCamera.Name = "btnCamera" + i;
                r.btnCamera.SetBounds(610, y - 1, 70, 22);
                Controls.AddRange(new Control[] { r.lbName, r.tbAddress, r.tbPassword, r.lbStatus });
            }
            btnConnect.Name = "btnConnect";
            btnDisconnect.Name = "btnDisconnect";
            btnConfigure.Name = "btnConfigure";
            btnAddressBook.Name = "btnAddressBook";
            btnAddressBook.Text = "Address Book...";
            btnConnect.SetBounds(690, 120, 110, 26);
            btnDisconnect.SetBounds(690, 150, 110, 26);
            btnConfigure.SetBounds(690, 180, 110, 26);
            btnConnect.Click += delegate { ConnectAll(); };
            btnDisconnect.Click += delegate { DisconnectAll(); };
            btnConfigure.Click += delegate { ConfigureAll(); };
            btnAddressBook.SetBounds(690, 90, 110, 26);
            btnAddressBook.Click += delegate
            {
                bool connected = false;
                for (int i = 0; i < getNumCodecs(); i++)
                    connected |= tpctrl.GetIsConnected(i);
                addressBook.ShowPopup(codecs[0].tbAddress.Text.Trim(), !connected, true, PointToScreen(new Point(btnAddressBook.Left, btnAddressBook.Bottom)));
            };
            addressBook.Save += delegate { SaveSettings(); };
            addressBook.Open += new FormAddressBook.OpenEvent(addressBook_Open);
            FormClosed += delegate { addressBook.Dispose(); };
            Controls.AddRange(new Control[] { btnConnect, btnDisconnect, btnConfigure, btnAddressBook });

            tpctrl.OnConnectionEvent += new TpController.ConnectionEvent(tpctrl_OnConnectionEvent);
            tpctrl.OnSystemNameEvent += delegate(object s, TpController.SystemNameEventArgs ev) { ShowStatus(ev.num, null, ev.SystemName); };
            tpctrl.OnVersionEvent += delegate(object s, TpController.VersionEventArgs ev) { ShowStatus(ev.num, null, ev.Version); };
            tpctrl.OnConfigStatusEvent += delegate(object s, TpController.ConfigStatusEventArgs ev)
            {
                if (ev.Percent >= 0) ShowStatus(ev.num, "Configuring " + ev.Percent + "%", null);
            };
            tpctrl.OnRebootEvent += delegate(object s, TpController.RebootEventArgs ev) { ShowStatus(ev.num, "Rebooting", null); };
            FormClosing += delegate
            {
                abortConfig.Set();
                // The window is going: the disconnect's events no longer reach it.
                tpctrl.OnConnectionEvent -= new TpController.ConnectionEvent(tpctrl_OnConnectionEvent);
                StartDisconnect();
            };
        }

        /// <summary>
        /// Disconnects the codecs on a thread of its own: each takes a while to let go.
        /// </summary>
        private void StartDisconnect()
        {
            Thread t = new Thread(new ThreadStart(tpctrl.Disconnect));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Called last by each subclass constructor, once tabControl, the camera buttons and the
        /// button texts are set.
        /// </summary>
        protected void PostInitComponent()
        {
            btnConnect.Text = ConnectAllBtnText;
            btnDisconnect.Text = DisconnectAllBtnText;
            btnConfigure.Text = ConfigureAllBtnText;
            // Pages scale their controls to the font, which can measure larger than the
            // designer's: the pages and the tabs grow to hold them, and the window to hold the
            // tabs, the codec rows and the buttons.
            Size need = new Size(0, 0);
            foreach (TabPage p in tabControl.TabPages)
            {
                foreach (Control page in p.Controls)
                {
                    foreach (Control c in page.Controls)
                        page.Size = new Size(Math.Max(page.Width, c.Right), Math.Max(page.Height, c.Bottom));
                    need = new Size(Math.Max(need.Width, page.Right), Math.Max(need.Height, page.Bottom));
                }
            }
            if (tabControl.TabCount > 0)
                tabControl.Size += new Size(Math.Max(0, need.Width - tabControl.TabPages[0].Width), Math.Max(0, need.Height - tabControl.TabPages[0].Height));
            ClientSize = new Size(Math.Max(btnConnect.Right, tabControl.Right) + 12, ClientSize.Height);
            for (int i = 0; i < codecs.Length; i++)
            {
                int codec = i;
                if (codecs[i].btnCamera == defaultCameraButtons[i])
                    Controls.Add(codecs[i].btnCamera);
                if (codecs[i].btnCamera != null)
                    codecs[i].btnCamera.Click += delegate { SelectCodecCamera(codec); };
            }
            foreach (TabPage p in tabControl.TabPages)
                allPages.Add(p);
            Load += new EventHandler(FormMain_Load);
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            int n = getNumCodecs();
            for (int i = 0; i < codecs.Length; i++)
            {
                bool used = i < n;
                codecs[i].lbName.Visible = codecs[i].tbAddress.Visible = codecs[i].tbPassword.Visible = codecs[i].lbStatus.Visible = used;
                if (codecs[i].btnCamera != null)
                {
                    codecs[i].btnCamera.Enabled = false;
                    codecs[i].btnCamera.Visible &= used;
                }
            }
            TpToolSettings s = TpToolSettings.Restore();
            if (s != null && s.model == getModel())
                ShowSettings(s);
            SaveSettings();
        }

        /// <summary>
        /// Fills the codec rows from a saved setup.
        /// </summary>
        protected void ShowSettings(TpToolSettings s)
        {
            for (int i = 0; i < codecs.Length; i++)
            {
                codecs[i].tbAddress.Text = i < s.addresses.Length ? s.addresses[i] : "";
                codecs[i].tbPassword.Text = s.passwords != null && i < s.passwords.Length ? s.passwords[i] : "";
            }
        }

        /// <summary>
        /// The live setup: this window's model and displays and the codec rows.
        /// </summary>
        protected TpToolSettings CurrentSettings()
        {
            int n = getNumCodecs();
            TpToolSettings s = new TpToolSettings();
            s.model = getModel();
            s.people = People;
            s.content = Content;
            s.addresses = new string[n];
            s.passwords = new string[n];
            for (int i = 0; i < n; i++)
            {
                s.addresses[i] = codecs[i].tbAddress.Text.Trim();
                s.passwords[i] = codecs[i].tbPassword.Text;
            }
            return s;
        }

        /// <summary>
        /// Saves the setup so that the next start opens this window directly.
        /// </summary>
        protected void SaveSettings()
        {
            try
            {
                CurrentSettings().save();
            }
            catch (Exception ex)
            {
                Dratavia.vertical.log.Log("Unable to save the setup: " + ex.Message);
            }
        }

        /// <summary>
        /// An address book entry was made the live setup: its addresses fill the rows, or the
        /// window of its model takes this one's place, as Program opens it.
        /// </summary>
        private void addressBook_Open(object sender, FormAddressBook.OpenEventArgs ev)
        {
            TpToolSettings s = TpToolSettings.Restore();
            if (s == null)
                return;
            if (s.model == getModel())
            {
                ShowSettings(s);
                return;
            }
            FormMain other = Program.createForm(s.model, s.people, s.content);
            if (other == null)
                return;
            other.FormClosed += delegate { Close(); };
            Hide();
            other.Show();
        }

        protected void ConnectAll()
        {
            int n = getNumCodecs();
            tpctrl.NumCodecs = n;
            for (int i = 0; i < n; i++)
            {
                tpctrl.SetAddr(codecs[i].tbAddress.Text.Trim(), i);
                tpctrl.SetPassword(codecs[i].tbPassword.Text, i);
                tpctrl.SetHttpPort(80, i);
                if (!tpctrl.GetIsConnected(i))
                    ShowStatus(i, codecs[i].tbAddress.Text.Trim().Length > 0 ? "Connecting..." : "", null);
            }
            SaveSettings();
            tpctrl.Connect();
        }

        protected void DisconnectAll()
        {
            abortConfig.Set();
            showTabPages(false);
            showShortForm();
            StartDisconnect();
        }

        protected void ConfigureAll()
        {
            abortConfig.Reset();
            int n = getNumCodecs();
            for (int i = 0; i < n; i++)
            {
                if (!tpctrl.GetIsConnected(i))
                    continue;
                int codec = i;
                string script = string.Format(SetupFileFormat, n, "00", codec + 1);
                ShowStatus(codec, "Configuring...", null);
                Thread t = new Thread(delegate()
                {
                    string result = tpctrl.Config(codec, script, abortConfig);
                    ShowStatus(codec, "Configured: " + result, null);
                });
                t.IsBackground = true;
                t.Start();
            }
        }

        private void tpctrl_OnConnectionEvent(object sender, TpController.ConnectionEventArgs ev)
        {
            if (IsDisposed || !IsHandleCreated)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new TpController.ConnectionEvent(tpctrl_OnConnectionEvent), sender, ev);
                return;
            }
            // Connect All also reaches codecs that are connected already; their refusal is no news.
            if (ev.num < 0 || ev.msg == "ConnectFailed" && tpctrl.GetIsConnected(ev.num))
                return;
            // A failed connect is followed by its disconnect; the row keeps the failure until the
            // next connect.
            if (ev.msg == "Disconnected" && codecs[ev.num].lbStatus.Text == "ConnectFailed")
                return;
            ShowStatus(ev.num, ev.msg, null);
            if (codecs[ev.num].btnCamera != null)
                codecs[ev.num].btnCamera.Enabled = ev.msg == "Connected";
            if (ev.msg == "Connected")
            {
                tpctrl.GetSystemName(ev.num);
                tpctrl.GetVersion(ev.num);
                showTabPages(true);
            }
        }

        /// <summary>
        /// Shows a codec's link state, and after it the system name and version as they come.
        /// </summary>
        protected void ShowStatus(int num, string state, string info)
        {
            if (num < 0 || num >= codecs.Length || IsDisposed || !IsHandleCreated)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { ShowStatus(num, state, info); }));
                return;
            }
            Label l = codecs[num].lbStatus;
            if (state != null)
                l.Text = state;
            else if (info != null && !l.Text.Contains(info))
                l.Text += " - " + info;
        }

        /// <summary>
        /// Camera button of a codec: the visible camera matching page works on that codec.
        /// </summary>
        private void SelectCodecCamera(int codec)
        {
            if (tabControl.SelectedTab == null)
                return;
            foreach (Control c in tabControl.SelectedTab.Controls)
            {
                CamerasPage page = c as CamerasPage;
                if (page != null && page.AllowCodecChange(codec))
                    page.SetCodec(codec, codecs[codec].tbAddress.Text.Trim());
            }
        }

        /// <summary>
        /// Shows only the top of the window: the codec rows, until the codecs are connected.
        /// </summary>
        protected void showShortForm()
        {
            tabControl.Visible = false;
            ClientSize = new Size(ClientSize.Width, tabControl.Top);
        }

        /// <summary>
        /// Shows the tab pages and hands each page the controller, or hides them.
        /// </summary>
        protected virtual void showTabPages(bool bShow)
        {
            tabControl.Visible = bShow;
            if (!bShow)
                return;
            ClientSize = new Size(ClientSize.Width, tabControl.Bottom + 12);
            foreach (TabPage p in allPages)
                foreach (Control c in p.Controls)
                    if (c is TpPage)
                        ((TpPage)c).Initialize(tpctrl, getModel());
        }

        /// <summary>
        /// Shows or hides one page, keeping the pages in their first order.
        /// </summary>
        protected void showTabPage(TabPage page, bool bShow)
        {
            if (!bShow)
            {
                tabControl.TabPages.Remove(page);
                return;
            }
            if (tabControl.TabPages.Contains(page))
                return;
            int index = 0;
            foreach (TabPage p in allPages)
            {
                if (p == page)
                    break;
                if (tabControl.TabPages.Contains(p))
                    index++;
            }
            tabControl.TabPages.Insert(index, page);
        }

        /// <summary>
        /// Whether the first codec has a camera used for content (the whiteboard camera).
        /// </summary>
        protected bool isRpxWhiteboardCameraConfigured()
        {
            for (int cam = 2; cam <= 4; cam++)
                if (tpctrl.GetCameraContent(0, cam).ToLower() == "content")
                    return true;
            return false;
        }

        /// <summary>
        /// Shows the camera matching page of the detected camera type and hides the others; the
        /// two arrays are paired by index.
        /// </summary>
        protected void SelectCamerasPage(TpController.CameraType[] types, TabPage[] pages)
        {
            TpController.CameraType t = tpctrl.DetectCameraType();
            if (t == TpController.CameraType.Jvc1080i || t == TpController.CameraType.Jvc1080p)
                t = TpController.CameraType.Jvc;
            int found = Array.IndexOf(types, t);
            if (found < 0)
                found = 0;
            for (int i = 0; i < pages.Length; i++)
                showTabPage(pages[i], i == found);
        }

        protected void setModelTooltip(Control c)
        {
            toolTip.SetToolTip(c, getModel() + ", people display " + People + ", content display " + Content);
        }

        protected virtual TpModel getModel()
        {
            return Model;
        }

        protected virtual int getNumCodecs()
        {
            return 3;
        }

        protected virtual bool isRpx() { return false; }
        protected virtual bool isAtx() { return false; }
        protected virtual bool isOtx() { return false; }
    }
}
