/*
 * Keeps the TPX306 form but reports the Tpx306_1080 model.
 */
using System.Windows.Forms;

namespace TelepresenceTool {
	public class FormMainTpx306_1080 : FormMainTpx306 {
		protected override TpModel getModel(){ return TpModel.Tpx306_1080; }
	}
}
