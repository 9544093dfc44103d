using System;
using System.Drawing;
using System.Windows.Forms;
using TelepresenceTool.Properties;

namespace TelepresenceTool
{
    /// <summary>
    /// One preset row of a camera alignment page: its number, its selector, Set and Preview
    /// buttons, and the check mark shown once it is set (may be null).
    /// </summary>
    public class PresetEntry
    {
        public int preset;
        public RadioButton radio;
        public Button set;
        public Button preview;
        public PictureBox check;

        public PresetEntry(int preset, RadioButton radio, Button set, Button preview, PictureBox check)
        {
            this.preset = preset;
            this.radio = radio;
            this.set = set;
            this.preview = preview;
            this.check = check;
        }
    }

    /// <summary>
    /// Base of the camera alignment pages: Set stores a preset on every codec, Preview recalls it,
    /// and the controls above the presets move the camera of one codec.
    /// </summary>
    public class PresetsPage : TpPage
    {
        protected PresetEntry[] presets;
        protected TpController tpctrl;

        private NumericUpDown udCodec = new NumericUpDown();
        private NumericUpDown udCamera = new NumericUpDown();
        private CheckBox cbStep = new CheckBox();

        /// <summary>
        /// Wires the page's preset rows and adds the camera controls; called last by each page's
        /// constructor.
        /// </summary>
        protected void PostInitComponent()
        {
            foreach (PresetEntry entry in presets)
            {
                PresetEntry p = entry;
                p.set.Click += delegate { SetPreset(p); };
                p.preview.Click += delegate { PreviewPreset(p); };
            }

            int x = 15;
            AddLabel("Codec", x, 12);
            udCodec.Location = new Point(x + 45, 10);
            udCodec.Size = new Size(40, 20);
            udCodec.Minimum = 1;
            udCodec.Maximum = 4;
            Controls.Add(udCodec);
            AddLabel("Camera", x, 42);
            udCamera.Location = new Point(x + 45, 40);
            udCamera.Size = new Size(40, 20);
            udCamera.Minimum = 1;
            udCamera.Maximum = 5;
            udCamera.ValueChanged += delegate { if (tpctrl != null) tpctrl.SelectNearCamera(Codec, (int)udCamera.Value); };
            Controls.Add(udCamera);
            cbStep.Text = "Step";
            cbStep.Location = new Point(x, 70);
            cbStep.AutoSize = true;
            Controls.Add(cbStep);
            AddPtzButton("Left", 130, 40, -1, 0, 0);
            AddPtzButton("Right", 250, 40, 1, 0, 0);
            AddPtzButton("Up", 190, 10, 0, 1, 0);
            AddPtzButton("Down", 190, 70, 0, -1, 0);
            AddPtzButton("Zoom +", 330, 10, 0, 0, 1);
            AddPtzButton("Zoom -", 330, 70, 0, 0, -1);
        }

        private int Codec { get { return (int)udCodec.Value - 1; } }

        private void AddPtzButton(string text, int x, int y, int p, int t, int z)
        {
            Button b = new Button();
            b.Text = text;
            b.SetBounds(x, y, 60, 26);
            b.Name = "btnPtz" + text.Replace(" ", "");
            b.MouseDown += delegate { PtzPress(p, t, z); };
            b.MouseUp += delegate { PtzRelease(); };
            Controls.Add(b);
        }

        /// <summary>
        /// Moves the selected codec's camera while a direction is held; with Step, moves it one
        /// step instead.
        /// </summary>
        protected void PtzPress(int p, int t, int z)
        {
            if (tpctrl == null)
                return;
            if (cbStep.Checked)
                tpctrl.CamPtzStep(Codec, p * 20, t * 20, z * 20);
            else
                tpctrl.CamPtzMove(Codec, p, t, z);
        }

        protected void PtzRelease()
        {
            if (tpctrl != null && !cbStep.Checked)
                tpctrl.CamPtzStop(Codec);
        }

        private void SetPreset(PresetEntry p)
        {
            if (tpctrl == null)
                return;
            tpctrl.CamPresetSet(p.preset);
            if (p.check != null)
            {
                p.check.Image = Resources.OK;
                p.check.Visible = true;
            }
        }

        private void PreviewPreset(PresetEntry p)
        {
            if (tpctrl == null)
                return;
            ContextMenuStrip menu = p.preview.Tag as ContextMenuStrip;
            if (menu != null)
            {
                menu.Tag = p.preset;
                menu.Show(p.preview, new Point(0, p.preview.Height));
            }
            else
                tpctrl.CamPresetGo(p.preset);
        }

        public override void Initialize(TpController tp, TpModel model)
        {
            tpctrl = tp;
            udCodec.Maximum = Math.Max(1, tp.NumCodecs);
            foreach (PresetEntry p in presets)
                if (p.check != null)
                    p.check.Visible = false;
        }
    }
}
