/*
 * Drives the content camera of codec 0. The drop-down makes one camera number the active near
 * camera. Set stores the number in udPreset as a content preset on that codec's camera, and Go
 * recalls a preset. Six buttons move the camera while held and stop it on release. Every handler
 * does nothing until Initialize has supplied the controller.
 */
using System;
using System.Windows.Forms;
using Dratavia.vertical;

namespace TelepresenceTool
{
    /// <summary>
    /// The whiteboard (content) camera of an RPX room's first codec: select it, move it, and set
    /// and recall its content presets.
    /// </summary>
    public class WhiteboardCameraPage : TpPage
    {
        private TpController tpctrl;
        private ComboBox cbCamera = new ComboBox();
        private NumericUpDown udPreset = new NumericUpDown();

        public WhiteboardCameraPage()
        {
            AddLabel("Camera", 15, 18);
            AddLabel("Preset", 15, 52);
            cbCamera.SetBounds(100, 15, 160, 21);
            cbCamera.DropDownStyle = ComboBoxStyle.DropDownList;
            cbCamera.Name = "cbCamera";
            udPreset.SetBounds(100, 50, 50, 20);
            udPreset.Minimum = 0;
            udPreset.Maximum = 99;
            udPreset.Name = "udPreset";
            // The items are the ints added by Initialize, so the cast yields the camera number
            // itself.
            cbCamera.SelectedIndexChanged += delegate { if (tpctrl != null) tpctrl.SelectNearCamera(0, (int)cbCamera.SelectedItem); };
            Button set = new Button();
            set.Text = "Set";
            set.SetBounds(160, 48, 60, 24);
            set.Name = "btnSet";
            set.Click += delegate
            {
                // Set works through the codec's Camera object, while Go and the move buttons call
                // the controller directly.
                Camera cam = tpctrl == null ? null : tpctrl.GetCamera(0);
                if (cam != null) cam.ContentPresetSet((int)udPreset.Value);
            };
            Button go = new Button();
            go.Text = "Go";
            go.SetBounds(225, 48, 60, 24);
            go.Name = "btnGo";
            go.Click += delegate { if (tpctrl != null) tpctrl.CamPresetGo(0, (int)udPreset.Value); };
            Controls.AddRange(new Control[] { cbCamera, udPreset, set, go });
            int i = 0;
            // Each triple is the pan, tilt and zoom direction, in the same order as the button
            // texts picked by index i: Left is -1,0,0 and Zoom - is 0,0,-1.
            foreach (int[] d in new[] { new[] { -1, 0, 0 }, new[] { 1, 0, 0 }, new[] { 0, 1, 0 }, new[] { 0, -1, 0 }, new[] { 0, 0, 1 }, new[] { 0, 0, -1 } })
            {
                // Each button's handlers keep their own triple through dir.
                int[] dir = d;
                Button b = new Button();
                b.Text = new[] { "Left", "Right", "Up", "Down", "Zoom +", "Zoom -" }[i];
                // i++ advances after it is used, placing the buttons at x 15, 80, 145, 210, 275
                // and 340.
                b.SetBounds(15 + 65 * i++, 90, 60, 26);
                b.MouseDown += delegate { if (tpctrl != null) tpctrl.CamPtzMove(0, dir[0], dir[1], dir[2]); };
                b.MouseUp += delegate { if (tpctrl != null) tpctrl.CamPtzStop(0); };
                Controls.Add(b);
            }
        }

        /// <summary>
        /// Lists the content cameras of the first codec, the cameras not used for people.
        /// </summary>
        public override void Initialize(TpController tp, TpModel model)
        {
            tpctrl = tp;
            // Clearing first lets Initialize run again without listing a camera twice.
            cbCamera.Items.Clear();
            int[] people = tp.GetPeopleCameras(0) ?? new int[0];
            // Cameras 1 to 4 are listed when they are not among codec 0's people cameras and their
            // setting reads "content" in any letter case; a null people list counts as empty.
            for (int cam = 1; cam <= 4; cam++)
                if (Array.IndexOf(people, cam) < 0 && tp.GetCameraContent(0, cam).ToLower() == "content")
                    cbCamera.Items.Add(cam);
        }
    }
}
