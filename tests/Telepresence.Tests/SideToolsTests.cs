/*
 * Tests three small tools. ImageStitch is tested by invoking its Main through reflection on
 * generated solid-color PNG tiles. The TpInstaller setup action is driven the way its host would
 * drive it, against a registry kept under a temporary folder. RemoteControlButton is tested on a
 * live form for clicks that repeat while the mouse is held. The first two classes use Util.TempDir
 * for scratch files, and the button test pumps the message loop so its timers can fire.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Telepresence.Tests
{
    public class ImageStitchTests
    {
        /// <summary>
        /// Main is found whatever its static visibility; the arguments are the input images
        /// followed by the output path.
        /// </summary>
        static void RunMain(params string[] args)
        {
            Type p = Assembly.Load("ImageStitch").GetType("ImageStitch.Program");
            p.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, new object[] { args });
        }

        /// <summary>
        /// Writes a w by h PNG filled with one color and returns its path.
        /// </summary>
        static string Tile(string dir, string name, int w, int h, Color c)
        {
            string f = Path.Combine(dir, name);
            using (Bitmap b = new Bitmap(w, h))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
                b.Save(f, ImageFormat.Png);
            }
            return f;
        }

        [Fact]
        public void StitchesInputsLeftToRightAtFirstTileSize()
        {
            string d = Util.TempDir();
            string a = Tile(d, "a.png", 40, 30, Color.Red);
            string b = Tile(d, "b.png", 20, 15, Color.Blue);
            string o = Path.Combine(d, "out.png");
            RunMain(a, b, o);
            using (Bitmap r = new Bitmap(o))
            {
                // Although the second tile is 20x15, the output is 80x30: each input is drawn at
                // the first tile's 40x30 size, so red covers x 0 to 39 and blue x 40 to 79, and
                // the pixels at (20,15) and (60,15) sit in their middles.
                Assert.Equal(80, r.Width);
                Assert.Equal(30, r.Height);
                Assert.Equal(Color.Red.ToArgb(), r.GetPixel(20, 15).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), r.GetPixel(60, 15).ToArgb());
                Assert.Equal(ImageFormat.Png, r.RawFormat);
            }
        }

        [Fact]
        public void UnknownExtensionIsSavedAsJpeg()
        {
            string d = Util.TempDir();
            string a = Tile(d, "a.png", 8, 8, Color.Green);
            string o = Path.Combine(d, "out.gif");
            RunMain(a, o);
            // JPEG files begin with the bytes FF D8, so these two bytes show that the .gif
            // extension did not select GIF encoding.
            byte[] bytes = File.ReadAllBytes(o);
            Assert.Equal(0xFF, bytes[0]);
            Assert.Equal(0xD8, bytes[1]);
        }
    }

    /// <summary>
    /// The installer's host (the Windows installer) is not here: the tests do its part, as the
    /// README's example does: the Uninstall key that Windows always has, an InstallContext with
    /// instdir, then Install and Commit. The registry is Mono's store in a temporary folder.
    /// </summary>
    public class TpInstallerTests
    {
        const string Uninstall = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
        const string Products = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\S-1-5-18\\Products";
        /// <summary>
        /// An Uninstall subkey under this code makes Install refuse, unless a Products entry with
        /// the same DisplayName also exists, as the first test shows.
        /// </summary>
        const string OldCode = "{7983C132-24AC-4DD5-B6E2-B9921E012E4B}";

        static TpInstallerTests()
        {
            // The static constructor runs before the first Host call, so the variable is set
            // before the Registry class is first used.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Util.TempDir());
        }

        static Installer Host(string instdir)
        {
            // CreateSubKey opens the key when it already exists, so repeated Host calls leave the
            // registry as it was.
            Registry.LocalMachine.CreateSubKey(Uninstall).Close();
            Installer i = new SetupCustomAction.TpInstaller();
            // InstallContext parses each "key=value" argument into its Parameters collection.
            i.Context = new InstallContext(null, new[] { "instdir=" + instdir });
            return i;
        }

        [Fact]
        public void InstallRefusesWhenTheOldProductIsListedButNotRegisteredForSystem()
        {
            // The three stages share one registry: Install passes with nothing listed, fails once
            // the old product appears under Uninstall, and passes again once an InstallProperties
            // key under Products carries the same DisplayName.
            Host(Util.TempDir()).Install(new Hashtable());

            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Uninstall + "\\" + OldCode))
                k.SetValue("DisplayName", "Old Telepresence Tool");
            var e = Assert.Throws<InstallException>(() => Host(Util.TempDir()).Install(new Hashtable()));
            Assert.Contains("Setup is unable to remove \"Old Telepresence Tool\"", e.Message);

            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Products + "\\ABC\\InstallProperties"))
                k.SetValue("DisplayName", "Old Telepresence Tool");
            Host(Util.TempDir()).Install(new Hashtable());
        }

        [Fact]
        public void CommitRemovesBothWhiteboardScriptFolders()
        {
            string d = Util.TempDir();
            string s1 = Path.Combine(d, "Custom/Rpx/RPX with Whiteboard Camera (step 1 of 2)");
            string s2 = Path.Combine(d, "Custom/Rpx/RPX with Whiteboard Camera (step 2 of 2)");
            Directory.CreateDirectory(s1);
            Directory.CreateDirectory(s2);
            File.WriteAllText(Path.Combine(s1, "script.txt"), "x");
            Host(d).Commit(new Hashtable());
            Assert.False(Directory.Exists(s1));
            Assert.False(Directory.Exists(s2));
            // Both step folders are removed, even the one holding a file, while their parent
            // Custom/Rpx is left in place.
            Assert.True(Directory.Exists(Path.Combine(d, "Custom/Rpx")));
        }
    }

    public class RemoteControlButtonTests
    {
        /// <summary>
        /// Calls the protected OnMouseDown or OnMouseUp directly, so the button sees a left press
        /// at (5,5) without real mouse input.
        /// </summary>
        static void Mouse(Control b, string method)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(b, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        /// <summary>
        /// Runs the message loop for ms milliseconds so that the button's timer can tick.
        /// </summary>
        static void Pump(int ms)
        {
            int start = Environment.TickCount;
            while (Environment.TickCount - start < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }

        [Fact]
        public void RepeatsClickWhileHeldOverIt()
        {
            using (Form f = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(300, 200) })
            {
                var b = new BraleVo.RemoteControlButton { Location = new Point(0, 0), Size = new Size(200, 100) };
                f.Controls.Add(b);
                f.Show();
                Pump(200);
                int clicks = 0;
                b.Click += (s, e) => clicks++;
                // The cursor is placed over the button's middle because repeating depends on the
                // press being held over the button.
                Cursor.Position = b.PointToScreen(new Point(100, 50));
                Mouse(b, "OnMouseDown");
                Pump(1000);
                Mouse(b, "OnMouseUp");
                // Clicks are counted at release: holding for 1000 ms must give at least 4, and the
                // 400 ms after release must add none.
                int held = clicks;
                Pump(400);
                Assert.True(held >= 4, "clicks while held: " + held);
                Assert.Equal(held, clicks);
            }
        }
    }
}
