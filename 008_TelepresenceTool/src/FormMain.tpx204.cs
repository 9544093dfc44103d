namespace TelepresenceTool {
	/// <summary>
	/// Reuses the TPX 306 window for the two-codec TPX 204 room.
	/// </summary>
	public class FormMainTpx204 : FormMainTpx306 {
		protected override string getModelString() { return "TPX HD 204M"; }
		protected override string getModelDisplayString() { return "TPX® HD 204M"; }

		protected override TpModel getModel() { return TpModel.Tpx204; }
		protected override int getNumCodecs() { return 2; }
	}

	public class FormMainTpx204_1080 : FormMainTpx204 {
		protected override TpModel getModel() { return TpModel.Tpx204_1080; }
	}
}
