/*
 * Paints the text one character at a time, drawing each character listed in SuperScriptCharacters
 * at half the font size; with that list empty, the normal Label painting runs instead.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Telepresence
{
    /// <summary>
    /// A label that draws the characters of SuperScriptCharacters (such as ®) raised and smaller.
    /// </summary>
    public class LabelR : Label
    {
        private string superScriptCharacters = "";
        public string SuperScriptCharacters
        {
            get { return superScriptCharacters; }
            // A null value is stored as "", so OnPaint can read Length without a null check;
            // Invalidate repaints with the new set.
            set { superScriptCharacters = value ?? ""; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (superScriptCharacters.Length == 0)
            {
                base.OnPaint(e);
                return;
            }
            e.Graphics.Clear(BackColor);
            using (Font small = new Font(Font.FontFamily, Font.Size / 2, Font.Style))
            using (Brush b = new SolidBrush(ForeColor))
            {
                float x = 0;
                foreach (char c in Text)
                {
                    // Characters are tested one by one, so every occurrence of a listed character
                    // is shrunk, wherever it appears in Text.
                    bool sup = superScriptCharacters.IndexOf(c) >= 0;
                    Font f = sup ? small : Font;
                    string s = c.ToString();
                    e.Graphics.DrawString(s, f, b, x, 0, StringFormat.GenericTypographic);
                    // The advance uses the same typographic format as the drawing, so the next
                    // character starts right where this one ends; in "TPX®", ® begins at the
                    // summed widths of T, P and X.
                    x += e.Graphics.MeasureString(s, f, PointF.Empty, StringFormat.GenericTypographic).Width;
                }
            }
        }
    }
}
