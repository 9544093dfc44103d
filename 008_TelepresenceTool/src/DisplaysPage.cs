/*
 * Shows the display settings of one codec at a time, picked with an up-down from 1 to the room's
 * codec count. Initialize takes the controller and reads the chosen codec. The screen, camera
 * count and video output lists send each user change straight to the controller, while loading
 * keeps the page's own refresh from sending anything. Stop content acts only while content is
 * being sent.
 */
using System;
using System.Windows.Forms;
using Dratavia.vertical;

namespace TelepresenceTool
{
    /// <summary>
    /// The room's displays: the screen each codec shows, how many cameras are used, the video
    /// output size and DVI resolution, and content.
    /// </summary>
    public class DisplaysPage : TpPage
    {
        protected TpController tpctrl;
        protected NumericUpDown udCodec = new NumericUpDown();
        protected ComboBox cbScreen = new ComboBox();
        protected ComboBox cbCameras = new ComboBox();
        protected ComboBox cbVideoOut = new ComboBox();
        protected Label lbDvi = new Label();
        protected Button btnStopContent = new Button();
        /// <summary>
        /// True while ReadCodec sets the lists, so that those changes are not sent back.
        /// </summary>
        private bool loading;

        public DisplaysPage()
        {
            string[] labels = { "Codec", "Screen", "Cameras", "Video out", "DVI" };
            for (int i = 0; i < labels.Length; i++)
                AddLabel(labels[i], 15, 18 + 30 * i);
            udCodec.SetBounds(80, 15, 40, 20);
            udCodec.Minimum = 1;
            udCodec.Maximum = 4;
            udCodec.Name = "udCodec";
            ComboBox[] lists = { cbScreen, cbCameras, cbVideoOut };
            string[] names = { "cbScreen", "cbCameras", "cbVideoOut" };
            for (int i = 0; i < lists.Length; i++)
            {
                lists[i].SetBounds(80, 45 + 30 * i, 120, 21);
                lists[i].DropDownStyle = ComboBoxStyle.DropDownList;
                lists[i].Name = names[i];
            }
            lbDvi.SetBounds(80, 135, 200, 20);
            lbDvi.Name = "lbDvi";
            btnStopContent.Text = "Stop content";
            btnStopContent.SetBounds(80, 165, 120, 26);
            btnStopContent.Name = "btnStopContent";
            foreach (VsxApi.vsxScreen s in new[] { VsxApi.vsxScreen.vsMain, VsxApi.vsxScreen.vsTpMain, VsxApi.vsxScreen.vsBlank, VsxApi.vsxScreen.vsBlack,
                VsxApi.vsxScreen.vs6Button, VsxApi.vsxScreen.vs9Button, VsxApi.vsxScreen.vs12Button, VsxApi.vsxScreen.vsConnect, VsxApi.vsxScreen.vsRecents })
                cbScreen.Items.Add(s);
            cbCameras.Items.AddRange(new object[] { 1, 2, 3 });
            cbVideoOut.Items.AddRange(new object[] { "4:3", "16:9" });
            cbScreen.SelectedIndexChanged += delegate { if (!loading && tpctrl != null) tpctrl.SetDisplayScreen(Codec, (VsxApi.vsxScreen)cbScreen.SelectedItem); };
            // The camera count goes to the controller without a codec, unlike screen and video
            // out.
            cbCameras.SelectedIndexChanged += delegate { if (!loading && tpctrl != null) tpctrl.SetCamView((int)cbCameras.SelectedItem); };
            cbVideoOut.SelectedIndexChanged += delegate { if (!loading && tpctrl != null) tpctrl.SetVideoOutSize(Codec, (string)cbVideoOut.SelectedItem); };
            udCodec.ValueChanged += delegate { ReadCodec(); };
            btnStopContent.Click += delegate { if (tpctrl != null && tpctrl.isSendingContent()) tpctrl.stopContent(); };
            Controls.AddRange(new Control[] { udCodec, cbScreen, cbCameras, cbVideoOut, lbDvi, btnStopContent });
        }

        /// <summary>
        /// The up-down counts from 1 and the controller from 0: codec 1 on screen is index 0.
        /// </summary>
        protected int Codec { get { return (int)udCodec.Value - 1; } }

        public override void Initialize(TpController tp, TpModel model)
        {
            tpctrl = tp;
            // Max keeps the upper bound at least 1, the up-down's minimum, even when no codecs are
            // set.
            udCodec.Maximum = Math.Max(1, tp.NumCodecs);
            ReadCodec();
        }

        /// <summary>
        /// Shows the selected codec's video output size and DVI resolution.
        /// </summary>
        private void ReadCodec()
        {
            if (tpctrl == null)
                return;
            loading = true;
            // Screen and camera count are not read back; only video out, DVI and the content
            // button follow the codec.
            cbVideoOut.SelectedItem = tpctrl.GetVideoOutSize(Codec);
            lbDvi.Text = tpctrl.GetDviResolution(Codec);
            // Stop content is enabled when IsContentSplashSupported is true or content is being
            // sent now.
            btnStopContent.Enabled = tpctrl.IsContentSplashSupported() || tpctrl.isSendingContent();
            loading = false;
        }
    }
}
