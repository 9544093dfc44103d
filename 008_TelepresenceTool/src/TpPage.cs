using System.Windows.Forms;

namespace TelepresenceTool
{
    /// <summary>
    /// A page of the main window's tab control. The main window hands each page its controller
    /// and the room model when the codecs are connected.
    /// </summary>
    public class TpPage : UserControl
    {
        public virtual void Initialize(TpController tp, TpModel model)
        {
        }
    }
}
