/*
 * Specializes the FormMainRpx200 form so its getModel override reports the TpModel.Rpx200_1050
 * model.
 */
namespace TelepresenceTool {
	public class FormMainRpx200_1050 : FormMainRpx200 {

		protected override TpModel getModel() {
			return TpModel.Rpx200_1050;
		}
	}
}
