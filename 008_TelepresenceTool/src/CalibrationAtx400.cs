/*
 * Reuses the CalibrationRpx408 screen, setting the ATX400 background image before the base
 * Initialize runs.
 */
using TelepresenceTool.Properties;

namespace TelepresenceTool
{
    public class CalibrationAtx400 : CalibrationRpx408
    {
        public override void Initialize()
        {
            panel1.BackgroundImage = Resources.ATX400;
            base.Initialize();
        }
    }
}
