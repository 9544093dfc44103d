/*
 * Reads addresses, HTTP ports and passwords for up to four codecs from the command line, hands
 * them to a TpController, pulls one camera snapshot from each codec and writes them side by side
 * into one JPEG. Run drives a fixed sequence: ParseArgs, Connect, GetImages, Disconnect,
 * StitchImages. The per-codec arrays are indexed by codec number minus one and are shared by every
 * step. GetImages fills snapshot, and StitchImages reads those bitmaps and disposes them. Images
 * are fetched and stitched only if every configured codec reported connected, but Disconnect runs
 * either way.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using TelepresenceTool;

namespace RpxSnapshot
{
    class Program
    {

        /// <summary>
        /// Left-to-right placement of 1-based codec numbers in the composite, chosen by codec
        /// count; with four codecs the strip shows codec 4, then 2, then 1, then 3.
        /// </summary>
        int[] order1 = { 1 };
        int[] order2 = { 2, 1 };
        int[] order3 = { 2, 1, 3 };
        int[] order4 = { 4, 2, 1, 3 };

        const int maxCodecs = 4;

        /// <summary>
        /// Per-codec settings indexed by codec number minus one; ParseArgs resets them to an empty
        /// address, port 80 and an empty password before reading arguments.
        /// </summary>
        string[] addr = new string[maxCodecs];
        int[] httpPort = new int[maxCodecs];
        string[] password = new string[maxCodecs];
        /// <summary>
        /// Highest N among the -aN arguments seen, not a count of them: -a1 -a3 gives 3.
        /// </summary>
        int numCodecs;

        string outFileName;

        TpController tpc;

        /// <summary>
        /// Decoded snapshot per codec; null means not yet received, which GetImages uses to skip
        /// codecs it already has and StitchImages uses to report missing ones.
        /// </summary>
        Bitmap[] snapshot = new Bitmap[maxCodecs];

        static void Main(string[] args)
        {
            Program app = new Program();
            app.Run(args);
        }

        void Run(string[] args)
        {
            Console.WriteLine("");
            if (!ParseArgs(args))
            {
                PrintUsage();
                return;
            }

            // Every slot is configured before NumCodecs is set, and all of it happens before
            // Connect calls tpc.Connect.
            tpc = new TpController();
            for (int i = 0; i < numCodecs; i++)
            {
                tpc.SetAddr(addr[i], i);
                tpc.SetHttpPort(httpPort[i], i);
                tpc.SetPassword(password[i], i);
            }
            tpc.NumCodecs = numCodecs;

            Console.WriteLine("Connecting to the codecs...");

            bool bCodecConnected = Connect();

            if (bCodecConnected)
            {
                Console.WriteLine("Downloading images...");
                GetImages();
            }

            Console.WriteLine("Disconnecting from the codecs...");

            // Runs whether or not the connect wait succeeded; stitching comes afterwards and needs
            // only the bitmaps already held in snapshot.
            tpc.Disconnect();

            if (bCodecConnected)
            {
                Console.WriteLine("Combining images...");
                StitchImages();
            }

            Console.WriteLine("Done.");
            System.Threading.Thread.Sleep(5000);
        }

        /// <summary>
        /// Returns false, which makes Run print the usage text, when there are fewer than two
        /// arguments, an unknown flag, a flag with no value, a non-numeric -hN port, or no -a1 or
        /// -o. Flags are case-insensitive, each takes the following argument as its value, and a
        /// repeated flag overwrites the earlier value.
        /// </summary>
        bool ParseArgs(string[] args)
        {
            bool result = true;

            int param = 0;
            int num = args.Length;
            string arg = "";

            numCodecs = 0;
            outFileName = "";

            // Resets all four slots, not just the configured ones, so unused slots keep their
            // defaults.
            for (int i = 0; i < maxCodecs; i++)
            {
                addr[i] = "";
                httpPort[i] = 80;
                password[i] = "";
                snapshot[i] = null;
            }

            if (args.Length < 2)
            {
                result = false;
            }

            try
            {
                // num counts arguments not yet consumed; each flag branch needs num > 0 to have a
                // value and decrements num again for that value, so a flag given as the last
                // argument, such as a trailing -o, falls to the else branch and fails.
                while ((num-- > 0) && (result != false))
                {
                    arg = args[param++];
                    if (arg.ToLower().Equals("-a1") && num > 0)
                    {
                        addr[0] = args[param++];
                        num--;
                        numCodecs = Math.Max(numCodecs, 1);
                    }
                    else if (arg.ToLower().Equals("-a2") && num > 0)
                    {
                        addr[1] = args[param++];
                        num--;
                        numCodecs = Math.Max(numCodecs, 2);
                    }
                    else if (arg.ToLower().Equals("-a3") && num > 0)
                    {
                        addr[2] = args[param++];
                        num--;
                        numCodecs = Math.Max(numCodecs, 3);
                    }
                    else if (arg.ToLower().Equals("-a4") && num > 0)
                    {
                        addr[3] = args[param++];
                        num--;
                        numCodecs = Math.Max(numCodecs, 4);
                    }
                    else if (arg.ToLower().Equals("-p1") && num > 0)
                    {
                        password[0] = args[param++];
                        num--;
                    }
                    else if (arg.ToLower().Equals("-p2") && num > 0)
                    {
                        password[1] = args[param++];
                        num--;
                    }
                    else if (arg.ToLower().Equals("-p3") && num > 0)
                    {
                        password[2] = args[param++];
                        num--;
                    }
                    else if (arg.ToLower().Equals("-p4") && num > 0)
                    {
                        password[3] = args[param++];
                        num--;
                    }
                    else if (arg.ToLower().Equals("-h1") && num > 0)
                    {
                        httpPort[0] = int.Parse(args[param++]);
                        num--;
                    }
                    else if (arg.ToLower().Equals("-h2") && num > 0)
                    {
                        httpPort[1] = int.Parse(args[param++]);
                        num--;
                    }
                    else if (arg.ToLower().Equals("-h3") && num > 0)
                    {
                        httpPort[2] = int.Parse(args[param++]);
                        num--;
                    }
                    else if (arg.ToLower().Equals("-h4") && num > 0)
                    {
                        httpPort[3] = int.Parse(args[param++]);
                        num--;
                    }
                    else if (arg.ToLower().Equals("-o") && num > 0)
                    {
                        outFileName = args[param++];
                        num--;
                    }
                    else
                    {
                        Console.WriteLine("Unrecognized parameter: " + arg);
                        result = false;
                    }
                }

                // Codec 1 and an output file are mandatory; the other codecs are optional.
                if ((addr[0].Length < 1) || (outFileName.Length < 1))
                {
                    result = false;
                }
            }
            catch (Exception e)
            {
                // Reached chiefly when int.Parse rejects a -hN value; arg still holds the flag
                // name at that point.
                Console.WriteLine("Error parsing argument " + arg + ": " + e.Message);
                result = false;
            }

            return result;
        }

        void PrintUsage()
        {
            Console.WriteLine("RpxSnapshot is a tool to capture main camera snapshots from a telepresence room.\n" +
                "The codecs must have \"Allow Video Display on web\" enabled.\n" +
                "The output file is a single JPEG image containing the composite image from all the cameras.\n" +
                "If the telepresence system is in a call, the snapshot will be a small low resolution image.\n" +
                "If it is not in a call, it will be a composite of 4CIF images.\n" +
                "If the telepresence system is a version prior to RPX/TPX 1.5, it will be a small low resolution image.");
            Console.WriteLine("\nUsage: RpxSnapshot -a1 addr1 -a2 addr2 -p1 passwd1 -p2 passwd2 -o outfile" );
            Console.WriteLine("       Handles up to RPX 400 room with arguments -a3 -a4 -p3 -p4");
            Console.WriteLine("       1 primary, 2 secondary, 3 right, 4 left");
            Console.WriteLine("\nother arguments:\n -h1 -h2 -h3 -h4 for HTTP port number, if it is not 80.\n The address can have a trailing port number for the API, for example\n   192.168.1.1:8024    The default API port is 24");
            Console.WriteLine("\nExample: RpxSnapshot -a1 192.168.1.1 -h1 8080 -a2 192.168.1.2 -p1 password1 -p2 password2 -o RPX200_camview.jpg");
        }

        /// <summary>
        /// Calls tpc.Connect once, waits 2 s, then polls every configured codec once a second for
        /// up to 31 rounds (tries 0 to 30), about 33 s in all. Addresses still unconnected are
        /// printed only in the final round. Returns true only if all codecs report connected in the
        /// same round.
        /// </summary>
        bool Connect()
        {
            bool result = false;
            bool bAllConnected = false;
            int tries = 0;

            tpc.Connect();
            System.Threading.Thread.Sleep(2000);

            // Wait until we're connected
            while (!bAllConnected && tries <= 30)
            {
                // Assume success and let any unconnected codec clear the flag.
                bAllConnected = true;
                for (int i = 0; i < numCodecs; i++)
                {
                    if (!tpc.GetIsConnected(i))
                    {
                        bAllConnected = false;
                        if (tries == 30)
                        {
                            Console.WriteLine("Could not connect to " + addr[i]);
                        }
                    }
                }
                if (!bAllConnected)
                {
                    System.Threading.Thread.Sleep(1000);
                }
                tries++;
            }

            if (bAllConnected)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Starts snapshot mode and runs up to seven rounds; each round requests a JPEG only from
        /// codecs whose slot is still null, and any failure causes a 10 s wait before the next
        /// round. Leaves early after a round with no failures, then always calls CamSnapshotStop.
        /// </summary>
        void GetImages()
        {
            bool tryagain;

            tpc.CamSnapshotStart();
            System.Threading.Thread.Sleep(1000);

            int maxtries = 7; // max frames in a 4CIF pattern
            int tries = 1;
            while (tries <= maxtries)
            {
                Console.WriteLine("   step " + tries + " of " + maxtries);
                tryagain = false;
                for (int i = 0; i < numCodecs; i++)
                {
                    // Only get images that we don't already have
                    if (snapshot[i] == null)
                    {
                        // A codec without video on web marks the round as failed, so it is retried
                        // each round and each retry costs the full wait.
                        if (!tpc.GetVideoOnWebEnabled(i))
                        {
                            Console.WriteLine("Getting snapshot from " + addr[i] + " ERROR: video on web not allowed");
                            tryagain = true;
                        }
                        else
                        {
                            // The name holds the codec index and round, e.g. cam0_3.jpg for codec
                            // 1 in round 3, so each attempt gets a distinct file; if the old file
                            // can't be deleted because of an IOException, a fresh temp file name
                            // is used instead.
                            String tmpFileName = string.Format("{0}cam{1}_{2}.jpg",
                                Path.GetTempPath(), i, tries);
                            try
                            {
                                File.Delete(tmpFileName);
                            }
                            catch (IOException)
                            {
                                tmpFileName = Path.GetTempFileName();
                            }

                            Console.WriteLine("Getting snapshot from " + addr[i]);
                            tpc.CamSnapshot(i, tmpFileName);

                            try
                            {
                                // A decode failure, including a missing or non-image file, counts
                                // as a failed attempt and is retried next round.
                                Bitmap t = new Bitmap(tmpFileName);
                                if ((t.Width > 150) && (t.Height > 150))  // make sure it's not an HTML error message
                                {
                                    // The bitmap stays open here and is disposed in StitchImages
                                    // after it has been drawn.
                                    snapshot[i] = t;
                                }
                                else
                                {
                                    t.Dispose();
                                    tryagain = true;
                                }
                            }
                            catch (Exception)
                            {
                                tryagain = true;
                            }
                        }
                    }
                }

                if (tryagain)
                {
                    System.Threading.Thread.Sleep(10000);
                }
                else
                {
                    Console.WriteLine("Received snapshots from all codecs");
                    break;
                }
                tries++;
            }

            tpc.CamSnapshotStop();
        }

        /// <summary>
        /// Builds a strip one image wide per codec, sized from the first snapshot found in
        /// placement order, and draws each snapshot into its column; three 704x576 snapshots give a
        /// 2112x576 JPEG showing codecs 2, 1, 3 left to right. A missing snapshot leaves its column
        /// blank and is reported, and nothing is written if there is no snapshot at all.
        /// </summary>
        void StitchImages()
        {
            Bitmap composite = null;
            Bitmap gotten;
            Graphics gcomposite = null;
            Point p = new Point();
            int w = numCodecs;
            ImageFormat fmt = ImageFormat.Jpeg;

            p.X = 0;
            p.Y = 0;

            // Any count other than 2, 3 or 4 falls back to order1.
            int[] xorder = order1;
            if (numCodecs == 2) xorder = order2;
            if (numCodecs == 3) xorder = order3;
            if (numCodecs == 4) xorder = order4;


            try
            {
                int awidth = 0;
                int aheight = 0;
                for (int i = 0; i < w; i++)
                {
                    // xorder holds 1-based codec numbers, hence the minus one.
                    gotten = snapshot[xorder[i] - 1];
                    if (gotten != null)
                    {
                        if (composite == null)
                        {
                            composite = new Bitmap(gotten.Width * w, gotten.Height);
                            gcomposite = Graphics.FromImage(composite);
                            awidth = gotten.Width;
                            aheight = gotten.Height;
                        }
                        // The column comes from the placement index i, and each image is scaled to
                        // the first image's size, so a snapshot of a different size still fills
                        // exactly one column.
                        p.X = awidth * i;
                        gcomposite.DrawImage(gotten, p.X, p.Y, awidth, aheight);
                        gotten.Dispose();
                    }
                    else
                    {
                        Console.WriteLine("Could not get jpg image file from codec " + addr[xorder[i] - 1]);
                    }
                }

                if (composite != null)
                {
                    composite.Save(outFileName, fmt);
                    composite.Dispose();
                    Console.WriteLine("Output file is " + outFileName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            finally
            {
                // Released in finally so the Graphics object is freed even when drawing or saving
                // throws.
                if (gcomposite != null)
                    gcomposite.Dispose();
            }
        }
    }
}
