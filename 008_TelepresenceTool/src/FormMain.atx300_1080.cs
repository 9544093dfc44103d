/*
 * Keeps the ATX 300 form, but reports the Atx300_1080 model instead.
 */
using System.Windows.Forms;

namespace TelepresenceTool {
	public class FormMainAtx300_1080 : FormMainAtx300 {
		protected override TpModel getModel() { return TpModel.Atx300_1080; }
	}
}
