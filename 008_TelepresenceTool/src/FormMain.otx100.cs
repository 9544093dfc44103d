using System.Windows.Forms;

namespace TelepresenceTool {
	/// <summary>
	/// Reuses the one-codec TPX 100 window for the OTX 100 room, with its own alignment presets.
	/// </summary>
	public class FormMainOtx100_1080 : FormMainTpx100 {
		public FormMainOtx100_1080() {
			foreach (TabPage p in tabControl.TabPages)
				foreach (Control c in p.Controls)
					if (c is PresetsPageTpx100) {
						PresetsPageOtx100 otx = new PresetsPageOtx100();
						otx.Bounds = c.Bounds;
						p.Controls.Remove(c);
						p.Controls.Add(otx);
						return;
					}
		}

		protected override TpModel getModel() { return TpModel.Otx100_1080; }
		protected override bool isOtx() { return true; }
	}
}
