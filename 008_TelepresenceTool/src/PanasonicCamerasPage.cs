/*
 * Shows and edits five picture settings of the Panasonic camera on one codec. SetCodec looks up
 * the camera when a different codec is chosen. updatePage copies the camera's values into the spin
 * boxes and enables them once the camera reports ready. Each change the user makes goes through
 * startUdCtrlTimer to OnCtrlValueChanged, which writes that one value back. The updateInProgress
 * flag stops the values loaded by updatePage from being sent straight back to the camera.
 */
using System;
using System.Windows.Forms;
using Dratavia.vertical;

namespace TelepresenceTool
{
    /// <summary>
    /// Camera matching for the Panasonic cameras of the RPX rooms: gain, red and blue gain, detail
    /// level and fine gain.
    /// </summary>
    public class PanasonicCamerasPage : CamerasPage
    {
        private PanasonicCamera camera;
        private bool updateInProgress;
        private NumericUpDown udGain = Ud("udGain", 0), udRGain = Ud("udRGain", 1), udBGain = Ud("udBGain", 2), udDtl = Ud("udDtl", 3), udFineGain = Ud("udFineGain", 4);
        private Label lbVersion = new Label();

        private static NumericUpDown Ud(string name, int row)
        {
            NumericUpDown ud = new NumericUpDown();
            ud.Name = name;
            // Rows are 30 pixels apart starting at y 70, so row 0 sits at 70 and row 4 at 190; the
            // constructor places each label two pixels lower.
            ud.SetBounds(120, 70 + 30 * row, 60, 20);
            // Every box starts with the range -128 to 127; the constructor then gives the red and
            // blue boxes the camera's own limits.
            ud.Minimum = -128;
            ud.Maximum = 127;
            return ud;
        }

        public PanasonicCamerasPage()
        {
            // The red and blue gains are unsigned.
            udRGain.Minimum = PanasonicCamera.MinRedGain;
            udRGain.Maximum = PanasonicCamera.MaxRedGain;
            udBGain.Minimum = PanasonicCamera.MinBlueGain;
            udBGain.Maximum = PanasonicCamera.MaxBlueGain;
            string[] labels = { "Gain", "Red gain", "Blue gain", "Detail level", "Fine gain" };
            NumericUpDown[] uds = { udGain, udRGain, udBGain, udDtl, udFineGain };
            for (int i = 0; i < uds.Length; i++)
            {
                AddLabel(labels[i], 15, 72 + 30 * i);
                NumericUpDown ud = uds[i];
                // ud is a new variable on each pass, so each box's handler starts the timer for
                // that box and not for the last one in the array.
                ud.ValueChanged += delegate { if (!updateInProgress) startUdCtrlTimer(ud); };
                Controls.Add(ud);
            }
            lbVersion.SetBounds(300, 70, 200, 20);
            lbVersion.Name = "lbVersion";
            Controls.Add(lbVersion);
            maxCodecs = 4;
            PostInitComponent();
        }

        public override bool SetCodec(int codec, string address)
        {
            // The camera is looked up only for a real codec that differs from the current one; -1
            // and the already selected codec go straight to the base.
            if (codec != selectedCodec && codec != -1)
            {
                camera = tpctrl.GetCamera(codec, TpController.CameraType.Panasonic) as PanasonicCamera;
                if (camera == null)
                {
                    // With no Panasonic camera on that codec, the page falls back to no codec,
                    // disables the boxes and shows the message, and still returns true.
                    base.SetCodec(-1, address);
                    enterWaitState();
                    SetStatus("Unexpected camera model!");
                    return true;
                }
            }
            return base.SetCodec(codec, address);
        }

        protected override void enterWaitState()
        {
            foreach (Control c in Controls)
                if (c is NumericUpDown) c.Enabled = false;
            base.enterWaitState();
        }

        protected override bool updatePage()
        {
            // Until the camera reports ready, nothing is read and the boxes stay disabled.
            if (!camera.IsCameraReady())
                return false;
            // While the flag is set, the ValueChanged handlers ignore the five assignments below,
            // so loading values starts no writes.
            updateInProgress = true;
            udGain.Value = camera.GetGain();
            udRGain.Value = camera.GetRedGain();
            udBGain.Value = camera.GetBlueGain();
            udDtl.Value = camera.GetDtlLevel();
            udFineGain.Value = camera.GetFineGain();
            lbVersion.Text = "Version " + camera.GetVersionMajor() + "." + camera.GetVersionMinor() + "." + camera.GetVersionRevision();
            updateInProgress = false;
            foreach (Control c in Controls)
                if (c is NumericUpDown) c.Enabled = true;
            exitWaitState();
            return true;
        }

        protected override void OnCtrlValueChanged(object ctrl)
        {
            // The sender is compared with each of the five boxes; any other control changes
            // nothing on the camera.
            int v = (int)((NumericUpDown)ctrl).Value;
            if (ctrl == udGain) camera.SetGain(v);
            else if (ctrl == udRGain) camera.SetRedGain(v);
            else if (ctrl == udBGain) camera.SetBlueGain(v);
            else if (ctrl == udDtl) camera.SetDtlLevel(v);
            else if (ctrl == udFineGain) camera.SetFineGain(v);
        }
    }
}
