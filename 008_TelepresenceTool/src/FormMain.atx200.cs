/*
 * Makes the ATX 200 windows from the TPX 306 window with two codecs and the ATX flag; the 1080
 * variant changes only the model it reports.
 */
namespace TelepresenceTool {
	/// <summary>
	/// Reuses the TPX 306 window for the two-codec ATX 200 room.
	/// </summary>
	public class FormMainAtx200 : FormMainTpx306 {
		protected override string getModelString() { return "ATX 200"; }
		protected override string getModelDisplayString() { return "ATX 200"; }

		protected override TpModel getModel() { return TpModel.Atx200; }
		protected override int getNumCodecs() { return 2; }
		protected override bool isAtx() { return true; }
	}

	public class FormMainAtx200_1080 : FormMainAtx200 {
		protected override TpModel getModel() { return TpModel.Atx200_1080; }
	}
}
