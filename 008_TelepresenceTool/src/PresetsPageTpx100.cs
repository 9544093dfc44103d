/*
 * Builds this page's preset table from its controls: a fixed entry for preset 97 and one whose
 * number follows the up-down box.
 */
#pragma warning disable 1591

namespace TelepresenceTool
{
    using System;
    using System.Windows.Forms;

    public partial class PresetsPageTpx100 : PresetsPage
    {
        public PresetsPageTpx100()
        {
            InitializeComponent();

            // The adjustable entry must stay last, because the up-down handler overwrites
            // presets[presets.Length - 1].
            presets = new PresetEntry[]
                {
                    new PresetEntry( 97, btnPreset97, btnPreset97Set, btnPreset97Preview, checkPreset97 ),
                    new PresetEntry(  1, btnPresetAny, btnPresetAnySet, btnPresetAnyPreview, null )
                };
            PostInitComponent();
        }

        private void udPresetAny_ValueChanged(object sender, EventArgs e)
        {
            // The box allows 1 to 90, so setting it to 12 makes that entry preset 12.
            presets[presets.Length - 1].preset = Convert.ToInt32(udPresetAny.Value);
        }

        private void btnPreset97Set_Click(object sender, EventArgs e)
        {
            tpctrl.CamPresetSet(97);
        }
    }
}
#pragma warning restore 1591
