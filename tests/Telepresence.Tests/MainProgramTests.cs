/*
 * Drives the tool's program type and its main windows through reflection and Windows Forms, with
 * codecs from Util.Codec. Window builds a main window from the row of the program's private
 * tpForms table that matches the model and both monitors, and SetCodecs and Status reach the
 * window's private codec rows; PagesTests reuses these helpers. Start runs the real Main in a
 * fresh AppDomain through ProgramDriver, which answers the model dialog and reports the window
 * that opened plus the model saved to the settings file. The other tests open windows directly,
 * connect them, and check status labels, tabs, settings and the about box.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TelepresenceTool;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>The main program from its start: model dialog, saved setup, main windows, codecs.</summary>
    public class MainProgramTests
    {
        /// <summary>
        /// Looked up by name because Program is not public; every read of tpForms goes through this
        /// type.
        /// </summary>
        static readonly Type program = typeof(FormMain).Assembly.GetType("TelepresenceTool.Program");

        /// <summary>Creates a window as Program.showForm does, for a tpForms row.</summary>
        internal static FormMain Window(TpModel model, Monitor people, Monitor content)
        {
            // tpForms is a private static collection of rows whose Model, People and Content
            // properties are compared by reflection; Name holds the full type name of the window
            // class.
            foreach (object row in (IEnumerable)program.GetField("tpForms", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
            {
                Type r = row.GetType();
                if ((TpModel)r.GetProperty("Model").GetValue(row) == model && (Monitor)r.GetProperty("People").GetValue(row) == people && (Monitor)r.GetProperty("Content").GetValue(row) == content)
                {
                    // CreateInstance uses the window class's parameterless constructor; model and
                    // monitors are set afterwards and before Show.
                    FormMain f = (FormMain)typeof(FormMain).Assembly.CreateInstance((string)r.GetProperty("Name").GetValue(row));
                    f.Model = model;
                    f.People = people;
                    f.Content = content;
                    return f;
                }
            }
            // Null when no row matches the combination.
            return null;
        }

        /// <summary>
        /// Fills the address boxes in order, clears the rest and every password; addresses beyond
        /// the window's codec count are ignored. Example: two addresses on a four-codec window
        /// leave rows 2 and 3 empty.
        /// </summary>
        internal static void SetCodecs(FormMain f, params string[] addresses)
        {
            var codecs = (FormMain.CodecRow[])Ui.Field(f, "codecs");
            for (int i = 0; i < codecs.Length; i++)
            {
                codecs[i].tbAddress.Text = i < addresses.Length ? addresses[i] : "";
                codecs[i].tbPassword.Text = "";
            }
        }

        /// <summary>
        /// The status label text of codec row i, such as ConnectFailed or Disconnected.
        /// </summary>
        internal static string Status(FormMain f, int i)
        {
            return ((FormMain.CodecRow[])Ui.Field(f, "codecs"))[i].lbStatus.Text;
        }

        /// <summary>
        /// Starts the program as its own process does (its Main, with itself as the entry
        /// assembly, in a domain of its own) and answers the model dialog with model (or leaves
        /// it when null). Returns the main window's class, or null when none opened.
        /// </summary>
        static string Start(bool fresh, string model, string content = null)
        {
            // Copying this domain's setup lets the new domain load both the test and program
            // assemblies; unloading it in finally drops the program's static state and entry
            // assembly, so every Start begins anew.
            AppDomain d = AppDomain.CreateDomain("TelepresenceTool", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // ProgramDriver derives from MarshalByRefObject, so this is a proxy and Run
                // executes inside the new domain.
                ProgramDriver p = (ProgramDriver)d.CreateInstanceAndUnwrap(typeof(ProgramDriver).Assembly.FullName, typeof(ProgramDriver).FullName);
                return p.Run(typeof(FormMain).Assembly.Location, fresh, model, content);
            }
            finally { AppDomain.Unload(d); }
        }

        [Fact]
        public void FirstStartAsksForTheModelAndTheNextStartOpensItsWindow()
        {
            // The fresh start shows the dialog, and the Atx300 choice opens its window and is
            // saved. The second start shows the saved model opens the same window without the
            // dialog, since an unanswered dialog would leave the window name empty.
            Assert.Equal("TelepresenceTool.FormMainAtx300_1080 saved Atx300_1080", Start(true, "btnAtx300"));
            Assert.Equal("TelepresenceTool.FormMainAtx300_1080 saved Atx300_1080", Start(false, null));
        }

        [Fact]
        public void ACombinationWithNoWindowEndsWithoutOne()
        {
            // No tpForms row matches this model and content display, so no window opens and
            // nothing is saved: a null window name plus " saved " plus "none" gives " saved none".
            Assert.Equal(" saved none", Start(true, "btnTpx306", "Widescreen - DVI 1920x1080p"));
        }

        [Fact]
        public void EveryWindowInTheTableOpens()
        {
            foreach (object row in (IEnumerable)program.GetField("tpForms", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
            {
                Type r = row.GetType();
                // Every table row is opened, so each row's window class must exist and build for
                // its model and monitors.
                using (FormMain f = Window((TpModel)r.GetProperty("Model").GetValue(row), (Monitor)r.GetProperty("People").GetValue(row), (Monitor)r.GetProperty("Content").GetValue(row)))
                {
                    f.Show();
                    Ui.Pump(50);
                    Assert.True(f.Visible, f.GetType().Name);
                    // The tab control stays hidden while no codec is connected.
                    Assert.False(((TabControl)Ui.Field(f, "tabControl")).Visible);
                    f.Close();
                }
            }
        }

        [Fact]
        public void ConnectsAllCodecsShowsNameAndVersionAndDisconnects()
        {
            var a = Util.Codec("127.0.0.1", 0, "--name", "Left");
            // The second codec wants password pw, which SetCodecs leaves empty for the first
            // connect.
            var b = Util.Codec("127.0.0.2", 0, "--name", "Right", "--password", "pw");
            try
            {
                using (FormMain f = Window(TpModel.Rpx200, Monitor.DVI_1024x768, Monitor.VGA_1024x768))
                {
                    f.Show();
                    SetCodecs(f, "127.0.0.1:" + a.ApiPort, "127.0.0.2:" + b.ApiPort);
                    Ui.Find<Button>(f, "btnConnect").PerformClick();
                    // Waits until row 0 shows the codec's name and row 1 shows ConnectFailed.
                    Assert.True(Ui.Until(() => Status(f, 0).Contains("Left") && Status(f, 1) == "ConnectFailed"), Status(f, 0) + "/" + Status(f, 1));
                    // Pumps 3 s more so that a later attempt overwriting the failed row would be
                    // seen.
                    Ui.Pump(3000);
                    Assert.Equal("ConnectFailed", Status(f, 1));
                    Assert.Contains("3.1.0.2", Status(f, 0));
                    // One connected codec is enough for the tabs to show.
                    Assert.True(((TabControl)Ui.Field(f, "tabControl")).Visible);

                    ((TextBox)Ui.Field(((FormMain.CodecRow[])Ui.Field(f, "codecs"))[1], "tbPassword")).Text = "pw";
                    // Connecting again with the password brings up row 1 and leaves row 0
                    // connected.
                    Ui.Find<Button>(f, "btnConnect").PerformClick();
                    Assert.True(Ui.Until(() => Status(f, 1).Contains("Right")), Status(f, 1));
                    Assert.Contains("Left", Status(f, 0));

                    Ui.Find<Button>(f, "btnDisconnect").PerformClick();
                    Assert.True(Ui.Until(() => Status(f, 0) == "Disconnected" && Status(f, 1) == "Disconnected"));
                    // The tabs hide again once no codec is connected.
                    Assert.False(((TabControl)Ui.Field(f, "tabControl")).Visible);
                }
            }
            finally { a.Stop(); b.Stop(); }
        }

        [Fact]
        public void ConfigureAllRunsTheSetupScriptOnEachCodecAndHandlesTheReboot()
        {
            var a = Util.Codec("127.0.0.1");
            var b = Util.Codec("127.0.0.2");
            try
            {
                using (FormMain f = Window(TpModel.Rpx200, Monitor.DVI_1024x768, Monitor.VGA_1024x768))
                {
                    f.Show();
                    SetCodecs(f, "127.0.0.1:" + a.ApiPort, "127.0.0.2:" + b.ApiPort);
                    Ui.Find<Button>(f, "btnConnect").PerformClick();
                    Assert.True(Ui.Until(() => Status(f, 0).StartsWith("Connected") && Status(f, 1).StartsWith("Connected")));
                    var seen = new System.Collections.Generic.List<string>();
                    Label status = ((FormMain.CodecRow[])Ui.Field(f, "codecs"))[0].lbStatus;
                    // Every status text is recorded, because Configuring, the result and Rebooting
                    // can pass faster than a poll would see them.
                    status.TextChanged += delegate { seen.Add(status.Text); };
                    Ui.Find<Button>(f, "btnConfigure").PerformClick();
                    // The script and the reboot together may take up to 60 s.
                    Assert.True(Ui.Until(() => seen.Contains("Configured: SUCCESS - no errors found.") && seen.Contains("Rebooting"), 60000), string.Join("|", seen));
                    Assert.Contains(seen, s => s.StartsWith("Configuring "));
                    // The setup reached both codecs: the first holds the telepresence setting, and
                    // the second's log holds the script line naming codec 2.
                    Assert.Equal("RPX", a.Settings["telepresence"]);
                    Assert.Contains("echo configuring RPX200 codec 2", b.Log);
                }
            }
            finally { a.Stop(); b.Stop(); }
        }

        [Fact]
        public void AboutBoxShowsProductAndVersion()
        {
            using (FormMain f = Window(TpModel.Tpx306, Monitor.DVI_1280x720, Monitor.VGA_1024x768))
            {
                f.Show();
                string text = null;
                Ui.Run(() =>
                    {
                        // The about box is reached through the system menu message, handed
                        // straight to the protected WndProc.
                        Message m = Message.Create(f.Handle, FormMainBase.WM_SYSCOMMAND, (IntPtr)FormMainBase.IDM_ABOUT, IntPtr.Zero);
                        Ui.Call(f, "WndProc", m);
                    },
                    () =>
                    {
                        // Polled until an about box is open; the texts of all its controls are
                        // joined for the asserts.
                        FormAboutBase about = Ui.Open<FormAboutBase>();
                        if (about == null) return false;
                        text = string.Join("|", Ui.All(about).Select(c => c.Text));
                        return true;
                    });
                Assert.Contains("TelepresenceTool", text);
                Assert.Contains("1.0.0", text);
            }
        }

        [Fact]
        public void SettingsAreNullWhenMissingOrBadAndKeepWhatWasSaved()
        {
            string d = Util.TempDir();
            // A missing file and malformed XML both give null rather than an exception.
            Assert.Null(TpToolSettings.Restore(Path.Combine(d, "none.xml")));
            File.WriteAllText(Path.Combine(d, "bad.xml"), "<not settings");
            Assert.Null(TpToolSettings.Restore(Path.Combine(d, "bad.xml")));
            File.WriteAllText(Path.Combine(d, "empty.xml"), "<TpToolSettings><model>Rpx400</model></TpToolSettings>");
            // A file holding only a model gives an empty addresses array, not null.
            Assert.Empty(TpToolSettings.Restore(Path.Combine(d, "empty.xml")).addresses);
            TpToolSettings s = new TpToolSettings { model = TpModel.Atx400, people = Monitor.DVI_1920x1080p, content = Monitor.DVI_D_1024x768, addresses = new[] { "10.0.0.1", "10.0.0.2" } };
            // A full round trip keeps the model, the content monitor and the addresses in order.
            s.save(Path.Combine(d, "s.xml"));
            TpToolSettings r = TpToolSettings.Restore(Path.Combine(d, "s.xml"));
            Assert.Equal(TpModel.Atx400, r.model);
            Assert.Equal(Monitor.DVI_D_1024x768, r.content);
            Assert.Equal(s.addresses, r.addresses);
        }

        [Fact]
        public void WindowsServeTheirModelAndPutHiddenPagesBackInOrder()
        {
            using (FormMain f = Window(TpModel.Rpx400_1050, Monitor.DVI_1400x1050, Monitor.VGA_1280x720))
            {
                Assert.IsType<FormMainRpx400>(f);
                Assert.Equal(TpModel.Rpx400_1050, Ui.Call(f, "getModel"));
                // getModel and getNumCodecs are not public; this window drives four codecs.
                Assert.Equal(4, Ui.Call(f, "getNumCodecs"));
                TabControl tabs = (TabControl)Ui.Field(f, "tabControl");
                TabPage[] pages = tabs.TabPages.Cast<TabPage>().ToArray();
                // Hides page 1 then page 0, shows them again in the other order, and shows page 0
                // a second time; the final order still equals the original, so showTabPage puts a
                // page back at its own place and ignores a page already shown.
                Ui.Call(f, "showTabPage", pages[1], false);
                Ui.Call(f, "showTabPage", pages[0], false);
                Ui.Call(f, "showTabPage", pages[1], true);
                Ui.Call(f, "showTabPage", pages[0], true);
                Ui.Call(f, "showTabPage", pages[0], true);
                Assert.Equal(pages, tabs.TabPages.Cast<TabPage>().ToArray());
            }
            using (FormMain atx = Window(TpModel.Atx400, Monitor.DVI_1280x720, Monitor.VGA_1024x768))
            {
                TabControl tabs = (TabControl)Ui.Field(atx, "tabControl");
                // The Atx window has its own presets page in place of the generic one and reads
                // its setup scripts from the ATX resource folder.
                Assert.Contains(tabs.TabPages.Cast<TabPage>(), p => p.Name == "tpPresetsAtx");
                Assert.DoesNotContain(tabs.TabPages.Cast<TabPage>(), p => p.Name == "tpPresets");
                Assert.StartsWith("TelepresenceTool.ConfigScripts.ATX.", (string)Ui.Field(atx, "SetupFileFormat"));
            }
        }

        [Fact]
        public void TheCamerasPageOfTheDetectedCameraIsShown()
        {
            // The codec reports this camera name, so after connecting the window shows the
            // matching camera page in place of tpCameras.
            var a = Util.Codec("127.0.0.1", 0, "--camera", "Dratavia EagleEye 1080");
            try
            {
                using (FormMain f = Window(TpModel.Tpx306, Monitor.DVI_1280x720, Monitor.VGA_1024x768))
                {
                    f.Show();
                    SetCodecs(f, "127.0.0.1:" + a.ApiPort);
                    Ui.Find<Button>(f, "btnConnect").PerformClick();
                    TabControl tabs = (TabControl)Ui.Field(f, "tabControl");
                    Assert.True(Ui.Until(() => tabs.Visible));
                    Assert.Contains(tabs.TabPages.Cast<TabPage>(), p => p.Name == "tpSonyCameras");
                    Assert.DoesNotContain(tabs.TabPages.Cast<TabPage>(), p => p.Name == "tpCameras");
                }
            }
            finally { a.Stop(); }
        }
    }
}

namespace Telepresence.Tests
{
    /// <summary>Runs the program's Main in its own domain and plays the user's part.</summary>
    public class ProgramDriver : MarshalByRefObject
    {
        /// <summary>
        /// Returns the window that opened (empty when none) and the model of the saved setup.
        /// </summary>
        public string Run(string exe, bool fresh, string model, string content)
        {
            // The first start makes the program this domain's entry assembly, which its data folder
            // and its windows are found by; it is ended at once.
            Ui.Run(() => AppDomain.CurrentDomain.ExecuteAssembly(exe), () => true);
            // A fresh start deletes the saved settings so that Main shows the model dialog.
            if (fresh)
                File.Delete(TpToolSettings.DefaultPath);
            // Stays null when no main window appears, which prints as an empty string in the
            // result.
            string opened = null;
            // Makes the dialog be answered once, even if it is still open on later polls.
            bool asked = false;
            // Main is private, so it is invoked by reflection; the second delegate is polled, and
            // returning true ends the wait.
            Ui.Run(() => typeof(FormMain).Assembly.GetType("TelepresenceTool.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null),
                () =>
                {
                    FormModel fm = Ui.Open<FormModel>();
                    FormMain f = Ui.Open<FormMain>();
                    // A visible main window ends the run, and its class name is recorded.
                    if (f != null && f.Visible)
                    {
                        opened = f.GetType().FullName;
                        return true;
                    }
                    // Keeps polling while no dialog is open or once it has been answered.
                    if (fm == null || asked)
                        return false;
                    asked = true;
                    // With no model given, the dialog is left open and the run ends.
                    if (model == null)
                        return true;
                    ((RadioButton)Ui.Field(fm, model)).PerformClick();
                    // The content display, if given, is checked in the list by its text.
                    if (content != null)
                    {
                        CheckedListBox c = (CheckedListBox)Ui.Field(fm, "lbContDisplay");
                        c.SetItemChecked(c.Items.IndexOf(content), true);
                    }
                    ((Button)Ui.Field(fm, "btnOK")).PerformClick();
                    // After OK, polling continues until the main window shows.
                    return false;
                });
            // Null when no settings were saved, which the result reports as none.
            TpToolSettings saved = TpToolSettings.Restore();
            return opened + " saved " + (saved == null ? "none" : saved.model.ToString());
        }
    }
}
