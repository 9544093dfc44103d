/*
 * Presents the TPX306 main form as an ATX 300: both model strings read "ATX 300", getModel returns
 * Atx300, and isAtx reports true.
 */
using System.Windows.Forms;

namespace TelepresenceTool {
	public class FormMainAtx300 : FormMainTpx306 {
		protected override string getModelString() { return "ATX 300"; }
		protected override string getModelDisplayString() { return "ATX 300"; }

		protected override TpModel getModel() { return TpModel.Atx300; }
		protected override bool isAtx() { return true; }
	}
}
