using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace ImageStitch
{
    class Program
    {
        static void Main(string[] args)
        {
            
            // With only one argument this is zero, the loop never runs and nothing is written.
            Int32 nInArgs = args.Length - 1;   // the last arg is reserved for the output path
            Bitmap result = null;   // stitch them together into this, when saving choose fmt based on extension
            Bitmap temp = null;
            Graphics g = null;
            Point destPoint = new Point();
            destPoint.X = 0;
            destPoint.Y = 0;

            // establish the output format, based on the output file extension
            String sOutPath = args[args.Length - 1];
            // A ".jpg" or any unrecognised extension keeps JPEG; ".jpeg" also takes the warning
            // path, though the format is the same.
            System.Drawing.Imaging.ImageFormat eImgFmt = System.Drawing.Imaging.ImageFormat.Jpeg;
            if (sOutPath.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
            {
                eImgFmt = ImageFormat.Bmp;
            }
            else if (sOutPath.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            {
                eImgFmt = ImageFormat.Png;
            }
            else if (!sOutPath.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
            {
                System.Console.WriteLine("Unknown output image format. Default to JPEG.");
            }

            // every tile is the same size, but inputs dont all have to be the same size
            Int32 nWidth = 0;
            Int32 nHeight = 0;

            // draw each input image into the output image
            // left to right
            for (int i = 0; i < nInArgs; ++i)
            {
                // load the next tile
                temp = new Bitmap(args[i]);

                if (result == null)
                {
                    // Output width is the first tile's width times the number of inputs; three
                    // 640x480 inputs give a 1920x480 canvas. Height is fixed by the first tile.
                    result = new Bitmap(temp.Width * nInArgs, temp.Height);
                    g = Graphics.FromImage(result);

                    // store the tile size; every later tile is scaled to it
                    nWidth = temp.Width;
                    nHeight = temp.Height;
                }

                // draw the input image into the output image
                g.DrawImage(temp, destPoint.X, destPoint.Y, nWidth, nHeight);

                // Advance by the stored tile width, not the loaded image's width, so scaled tiles
                // sit edge to edge without gaps.
                destPoint.X += nWidth;
                temp.Dispose();
            }

            // write to disk
            if (result != null)
                result.Save(sOutPath, eImgFmt);
        }
    }
}
