/*
 * Shows the ATX200 image on panel1, then runs the inherited RPX204 calibration setup.
 */
using TelepresenceTool.Properties;
using System.Windows.Forms;

namespace TelepresenceTool
{
    public class CalibrationAtx200 : CalibrationRpx204 {

		public override void Initialize() {
			panel1.BackgroundImage = Resources.ATX200;
			base.Initialize();
		}
	}
}
