using System.Drawing;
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

        /// <summary>
        /// Adds a label of its text's size at x, y.
        /// </summary>
        protected void AddLabel(string text, int x, int y)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(x, y);
            label.AutoSize = true;
            Controls.Add(label);
        }
    }
}
