using System.Drawing;

namespace TelepresenceTool.Properties
{
    /// <summary>
    /// The program's pictures. The art is not in the repository: each is a blank placeholder of
    /// its size.
    /// </summary>
    internal class Resources
    {
        private static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height);
        }

        internal static Bitmap OK { get { return Blank(16, 16); } }
        internal static Bitmap arrow_d { get { return Blank(16, 16); } }
        internal static Bitmap cameraNearTrackPreset4 { get { return Blank(32, 32); } }
        internal static Bitmap wiring { get { return Blank(228, 44); } }
        internal static Bitmap ATX200 { get { return Blank(400, 240); } }
        internal static Bitmap ATX400 { get { return Blank(400, 240); } }
        internal static Bitmap Room { get { return Blank(400, 240); } }
    }
}
