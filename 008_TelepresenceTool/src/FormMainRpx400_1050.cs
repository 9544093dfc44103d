/*
 * Specializes the FormMainRpx400 form so its getModel override reports the TpModel.Rpx400_1050
 * model.
 */
namespace TelepresenceTool {
	public class FormMainRpx400_1050 : FormMainRpx400 {

		protected override TpModel getModel() {
			return TpModel.Rpx400_1050;
		}
	}
}
