/*
 * Presents the TPX306 main form as an OTX 300 1080 model with isOtx true; only the display string
 * carries the trademark sign.
 */
using System.Windows.Forms;

namespace TelepresenceTool {
	public class FormMainOtx300_1080 : FormMainTpx306 {
		protected override string getModelString() { return "OTX 300"; }
		protected override bool isOtx() { return true; }
		protected override string getModelDisplayString() { return "OTX™ 300"; }

		protected override TpModel getModel() { return TpModel.Otx300_1080; }
	}
}
