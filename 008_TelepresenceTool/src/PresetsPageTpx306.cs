/*
 * Runs a preset page for four fixed camera presets (99 to 96) and one preset picked from 1 to 90.
 * Initialize decides whether the four fixed rows get the drop-down preview: only on the
 * Otx300_1080 model with a JvcCamera2 on codec 0 do their Preview buttons get the arrow image and
 * previewMenu as Tag. The menu is rebuilt on each opening. "Current" recalls the preset stored on
 * the device, and "Default" drives cameras to the hard-coded positions below. Both handlers cast
 * previewMenu.Tag to int, so it must hold the preset number before an item is clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dratavia.vertical;
using System.Threading;

namespace TelepresenceTool
{
    public partial class PresetsPageTpx306 : PresetsPage
    {
        /// <summary>
        /// One camera's default: camera goes to SelectCamera, and pan, tilt and zoom go to
        /// CamSetPosition.
        /// </summary>
        public class Preset
        {
            public int camera;
            public int pan;
            public int tilt;
            public int zoom;

            public Preset(int cam, int p, int t, int z)
            {
                camera = cam;
                pan = p;
                tilt = t;
                zoom = z;
            }
        }

        /// <summary>
        /// Element i applies to codec i, so these three-entry tables cover codecs 0 to 2.
        /// </summary>
        private Preset[] OtxPreset99Jvc = 
        { 
            new Preset(1,   -2, -73, 543), 
            new Preset(1, -224, -91, 531), 
            new Preset(1,  205, -92, 531) 
        };
        private Preset[] OtxPreset98Jvc = 
        { 
            new Preset(1,  183, -58, 319), 
            new Preset(1, -151, -72, 303), 
            new Preset(1,  731, -94, 1023)
        };
        private Preset[] OtxPreset97Jvc = 
        { 
            new Preset(1,   -7, -62, 0), 
            new Preset(1, -766, -77, 868), 
            new Preset(1,  739, -82, 938)
        };
        private Preset[] OtxPreset96Jvc =
        { 
            new Preset(1,   -7, -62, 0), 
            new Preset(1,  25,  -77, 0), 
            new Preset(1,  -57, -80, 0)
        };

        /// <summary>
        /// Sentinel kept as a menu item Tag and passed to loadDefault to act on every codec at
        /// once.
        /// </summary>
        private const int ALL_CODECS = -1;
        /// <summary>
        /// Kept so Initialize can put the arrow back after an earlier call for another model set
        /// the images to null.
        /// </summary>
        private System.Drawing.Image downArrow;
        public PresetsPageTpx306()
        {
            InitializeComponent();

            // The last entry is the free-choice row and starts at 1, matching udPresetAny's
            // initial Value; udPresetAny_ValueChanged writes to the last slot, so this row must
            // stay last. It has no check icon.
            presets = new PresetEntry[5]
            { 
                new PresetEntry(99, btnPreset99, btnPreset99Set, btnPreset99Preview, checkPreset99),
                new PresetEntry(98, btnPreset98, btnPreset98Set, btnPreset98Preview, checkPreset98),
                new PresetEntry(97, btnPreset97, btnPreset97Set, btnPreset97Preview, checkPreset97),
                new PresetEntry(96, btnPreset96, btnPreset96Set, btnPreset96Preview, checkPreset96),
                new PresetEntry(1,  btnPresetAny, btnPresetAnySet, btnPresetAnyPreview, null)
            };
            downArrow = btnPreset99Preview.Image;

            PostInitComponent();
        }

        public override void Initialize(TpController tp, TpModel model)
        {
            base.Initialize(tp, model);

            if (model == TpModel.Otx300_1080 &&
                tpctrl.GetCamera(0) is JvcCamera2)
            {
                // The images are restored only after they were cleared, which lets Initialize be
                // called again for a different model.
                if (btnPreset99Preview.Image == null && downArrow != null)
                {
                    btnPreset99Preview.Image = downArrow;
                    btnPreset98Preview.Image = downArrow;
                    btnPreset97Preview.Image = downArrow;
                    btnPreset96Preview.Image = downArrow;
                }
                btnPreset99Preview.Tag = previewMenu;
                btnPreset98Preview.Tag = previewMenu;
                btnPreset97Preview.Tag = previewMenu;
                btnPreset96Preview.Tag = previewMenu;
            }
            else
            {
                btnPreset99Preview.Image = null;
                btnPreset98Preview.Image = null;
                btnPreset97Preview.Image = null;
                btnPreset96Preview.Image = null;
                btnPreset99Preview.Tag = null;
                btnPreset98Preview.Tag = null;
                btnPreset97Preview.Tag = null;
                btnPreset96Preview.Tag = null;
            }
        }

        private void udPresetAny_ValueChanged(object sender, EventArgs e)
        {
            // The designer limits the value to 1 to 90, so the conversion cannot overflow.
            presets[presets.Length - 1].preset = Convert.ToInt32(udPresetAny.Value);
        }

        /// <summary>
        /// The camera on codec 0 stands in for all codecs. Non-JVC cameras and any preset other
        /// than 99 to 96 (the free-choice row, for example) do nothing.
        /// </summary>
        private void loadDefault(int codec, int preset)
        {
            Camera c = null;
            if (codec == ALL_CODECS)
            {
                c = tpctrl.GetCamera(0);
            }
            else
            {
                c = tpctrl.GetCamera(codec);
            }

            if (c is JvcCamera2)
            {
                switch (preset)
                {
                    case 99:
                        loadDefault(OtxPreset99Jvc, codec);
                        break;
                    case 98:
                        loadDefault(OtxPreset98Jvc, codec);
                        break;
                    case 97:
                        loadDefault(OtxPreset97Jvc, codec);
                        break;
                    case 96:
                        loadDefault(OtxPreset96Jvc, codec);
                        break;
                }
            }
        }
        /// <summary>
        /// For codec 1 only i == 1 runs: select the camera, wait 1 s, then set the position. After
        /// 5 s more, focus is toggled. With ALL_CODECS the three codecs take 3 s plus 5 s, and the
        /// calling thread blocks the whole time.
        /// </summary>
        private void loadDefault(Preset[] presets, int codec)
        {
            for (int i = 0; i < presets.Length; i++)
            {
                if (codec == i || codec == ALL_CODECS)
                {
                    tpctrl.SelectCamera(i, presets[i].camera);
                    Thread.Sleep(1000);
                    tpctrl.CamSetPosition(i, presets[i].pan, presets[i].tilt, presets[i].zoom);
                }
            }

            Thread.Sleep(5000);

            for (int i = 0; i < presets.Length; i++)
            {
                if (codec == i || codec == ALL_CODECS)
                {
                    JvcCamera2 jvc = tpctrl.GetCamera(i) as JvcCamera2;
                    if (jvc != null)
                    {
                        jvc.ToggleFocus();
                    }
                }
            }
        }
        private void previewCurrentMenuItem_Click(object sender, EventArgs e)
        {
            // The menu is closed first, so it does not stay open while the call runs.
            previewMenu.Close();
            tpctrl.CamPresetGo((int)previewMenu.Tag);
        }

        private void previewDefaultMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            previewMenu.Close();
            // The clicked item's Tag is ALL_CODECS or a codec index, as set in
            // previewMenu_Opening.
            loadDefault((int)e.ClickedItem.Tag, (int)previewMenu.Tag);
        }

        private void previewMenu_Opening(object sender, CancelEventArgs e)
        {
            // The list is rebuilt so it shows only codecs connected now. This also replaces the
            // designer's "All" item. Index 0 is shown as "Codec 1".
            previewDefaultMenuItem.DropDown.Items.Clear();
            ToolStripItem item = previewDefaultMenuItem.DropDown.Items.Add("All Codecs");
            item.Tag = ALL_CODECS;
            for (int i = 0; i < tpctrl.NumCodecs; i++)
            {
                if (tpctrl.GetIsConnected(i))
                {
                    item = previewDefaultMenuItem.DropDown.Items.Add(string.Format("Codec {0}", i + 1));
                    item.Tag = i;
                }
            }
        }
    }
}
