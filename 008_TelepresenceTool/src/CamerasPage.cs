using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelepresenceTool
{
    /// <summary>
    /// Base of the camera matching pages: the codec whose camera is worked on, a wait state while
    /// the camera is busy, a timer that polls updatePage until the camera has answered, and a
    /// short delay after an up-down edit before the value is sent.
    /// </summary>
    public class CamerasPage : TpPage
    {
        protected int maxCodecs = 4;
        /// <summary>-1 while no codec is selected.</summary>
        protected int selectedCodec = -1;
        protected TpController tpctrl;

        private Label lbStatusBase = new Label();
        private Label lbDescriptionBase = new Label();
        private Timer updateTimer = new Timer();
        private Timer udCtrlTimer = new Timer();
        private Control pendingCtrl;

        public CamerasPage()
        {
            lbStatusBase.Location = new Point(8, 4);
            lbStatusBase.Size = new Size(600, 18);
            lbStatusBase.Font = new Font(Font, FontStyle.Bold);
            lbDescriptionBase.Location = new Point(8, 24);
            lbDescriptionBase.Size = new Size(600, 30);
            updateTimer.Tick += new EventHandler(updateTimer_Tick);
            udCtrlTimer.Interval = 500;
            udCtrlTimer.Tick += new EventHandler(udCtrlTimer_Tick);
        }

        /// <summary>
        /// Called last by each page's constructor, once its own controls exist.
        /// </summary>
        protected void PostInitComponent()
        {
            Controls.Add(lbStatusBase);
            Controls.Add(lbDescriptionBase);
            SetStatus("Select a codec's camera with the camera buttons above.");
        }

        public override void Initialize(TpController tp, TpModel model)
        {
            tpctrl = tp;
            updateTimer.Stop();
            udCtrlTimer.Stop();
            pendingCtrl = null;
            selectedCodec = -1;
        }

        /// <summary>
        /// Whether the page may change to another codec now: not while a camera task is running.
        /// </summary>
        public virtual bool AllowCodecChange(int codec)
        {
            return !updateTimer.Enabled;
        }

        /// <summary>
        /// Selects the codec whose camera the page works on (-1: none) and reads its settings.
        /// </summary>
        public virtual bool SetCodec(int codec, string address)
        {
            selectedCodec = codec;
            if (codec == -1)
            {
                updateTimer.Stop();
                return true;
            }
            SetStatus("Camera of codec " + (codec + 1) + " (" + address + ")");
            SetDescription("");
            enterWaitState();
            startUpdateTimer(100);
            return true;
        }

        protected virtual void enterWaitState()
        {
            Cursor = Cursors.WaitCursor;
        }

        protected virtual void exitWaitState()
        {
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reads the camera into the page; false while the camera is not ready yet.
        /// </summary>
        protected virtual bool updatePage()
        {
            return true;
        }

        /// <summary>
        /// Sends the value of an edited control to the camera.
        /// </summary>
        protected virtual void OnCtrlValueChanged(object ctrl)
        {
        }

        protected void SetStatus(string s)
        {
            lbStatusBase.Text = s;
        }

        protected void SetDescription(string s)
        {
            lbDescriptionBase.Text = s;
        }

        protected void startUpdateTimer(int ms)
        {
            updateTimer.Stop();
            updateTimer.Interval = Math.Max(1, ms);
            updateTimer.Start();
        }

        /// <summary>
        /// Sends ctrl's value once it has not changed for a moment; an edit of another control
        /// sends the pending one first.
        /// </summary>
        protected void startUdCtrlTimer(Control ctrl)
        {
            if (pendingCtrl != null && pendingCtrl != ctrl)
                flushUdCtrl();
            pendingCtrl = ctrl;
            udCtrlTimer.Stop();
            udCtrlTimer.Start();
        }

        private void flushUdCtrl()
        {
            udCtrlTimer.Stop();
            Control c = pendingCtrl;
            pendingCtrl = null;
            if (c != null && selectedCodec != -1)
                OnCtrlValueChanged(c);
        }

        private void udCtrlTimer_Tick(object sender, EventArgs e)
        {
            flushUdCtrl();
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            updateTimer.Stop();
            if (selectedCodec == -1)
                return;
            if (!updatePage() && !updateTimer.Enabled)
                updateTimer.Start();
        }
    }
}
