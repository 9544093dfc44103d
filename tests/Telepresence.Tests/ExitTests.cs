using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using TelepresenceTool;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>
    /// The program's process ends when its window closes, after any page was used. The test
    /// starts this assembly as that process: its Main plays the user's part.
    /// </summary>
    public class ExitTests
    {
        /// <summary>
        /// A room window as Program runs it, with a stand-in codec: connected, the address book
        /// used to save the room and the Audio page shown, then closed.
        /// </summary>
        [System.STAThread]
        static void Main()
        {
            CodecStandIn.Codec codec = Util.Codec("127.0.0.8", 0, "--http", "80");
            FormMain f = MainProgramTests.Window(TpModel.Rpx200_1050, Monitor.DVI_1400x1050, Monitor.VGA_1024x768);
            TabControl tabs = (TabControl)Ui.Field(f, "tabControl");
            string abk = System.IO.Path.Combine(Dratavia.vertical.log.getUserDataPath(), "abk");
            if (System.IO.Directory.Exists(abk))
                System.IO.Directory.Delete(abk, true);
            Ui.Run(() => Application.Run(f),
                () =>
                {
                    MainProgramTests.SetCodecs(f, "127.0.0.8:" + codec.ApiPort);
                    Ui.Find<Button>(f, "btnConnect").PerformClick();
                    return true;
                },
                () => tabs.Visible,
                () => { AddressBookTests.SaveAs(f, "Exit"); return true; },
                () => { tabs.SelectedTab = (TabPage)((Control)Ui.Field(f, "audioPage")).Parent; return true; },
                () => { lock (codec.WebLog) return codec.WebLog.Contains("GET a_syssettings.htm"); });
        }

        [Fact]
        public void TheProcessEndsWhenTheWindowClosesAfterTheAddressBookAndAudioPage()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(ExitTests).Assembly.Location + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            StringBuilder output = new StringBuilder();
            using (Process p = Process.Start(start))
            {
                p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                p.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                bool ended = p.WaitForExit(60000);
                if (!ended)
                    p.Kill();
                Assert.True(ended, "still running: " + output);
                p.WaitForExit();
                Assert.DoesNotContain("Exception", output.ToString());
                Assert.Equal(0, p.ExitCode);
            }
        }
    }
}
