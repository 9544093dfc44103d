/*
 * Reuses the TPX HD 100 window unchanged but reports the Tpx100_1080 model.
 */
using System.Windows.Forms;

using Telepresence;

namespace TelepresenceTool
{
    public class FormMainTpx100_1080 : FormMainTpx100
    {
        protected override TpModel getModel()
        {
            return TpModel.Tpx100_1080;
        }
    }
}
