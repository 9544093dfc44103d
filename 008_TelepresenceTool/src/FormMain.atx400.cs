namespace TelepresenceTool {
	/// <summary>
	/// Reuses the TPX 306 window for the four-codec ATX 400 room.
	/// </summary>
	public class FormMainAtx400 : FormMainTpx306 {
		protected override string getModelString() { return "ATX 400"; }
		protected override string getModelDisplayString() { return "ATX 400"; }

		protected override TpModel getModel() { return TpModel.Atx400; }
		protected override int getNumCodecs() { return 4; }
		protected override bool isAtx() { return true; }
	}
}
