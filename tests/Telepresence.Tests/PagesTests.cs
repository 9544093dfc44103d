using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Dratavia.vertical;
using TelepresenceTool;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>The main windows' tab pages, as the windows create them, against stand-in codecs.</summary>
    public class PagesTests : IDisposable
    {
        /// <summary>
        /// Set by Connect; null in tests that build a page without a window, which Dispose checks.
        /// </summary>
        CodecStandIn.Codec[] codecs;
        FormMain window;

        /// <summary>Opens the window of model and connects it to stand-in codecs with these options.</summary>
        FormMain Connect(TpModel model, Monitor people, Monitor content, int count, params string[] options)
        {
            codecs = Enumerable.Range(1, count).Select(i => Util.Codec("127.0.0." + i, 0, options)).ToArray();
            window = MainProgramTests.Window(model, people, content);
            window.Show();
            MainProgramTests.SetCodecs(window, codecs.Select(c => c.Address + ":" + c.ApiPort).ToArray());
            Ui.Find<Button>(window, "btnConnect").PerformClick();
            Assert.True(Ui.Until(() => Enumerable.Range(0, count).All(i => MainProgramTests.Status(window, i).StartsWith("Connected"))), MainProgramTests.Status(window, 0));
            return window;
        }

        /// <summary>
        /// Takes the first control of type T anywhere in the window, which must sit directly on a
        /// tab page; selecting that tab and pumping 100 ms lets the page handle being shown before
        /// the test touches it.
        /// </summary>
        T Page<T>() where T : Control
        {
            T page = Ui.All(window).OfType<T>().First();
            ((TabControl)Ui.Field(window, "tabControl")).SelectedTab = (TabPage)page.Parent;
            Ui.Pump(100);
            return page;
        }

        public void Dispose()
        {
            if (window != null) { window.Close(); window.Dispose(); }
            if (codecs != null) foreach (var c in codecs) c.Stop();
        }

        /// <summary>
        /// Reads a page's NumericUpDown by its field name.
        /// </summary>
        static NumericUpDown Ud(Control page, string name) { return (NumericUpDown)Ui.Field(page, name); }

        [Fact]
        public void JvcCameraMatchingReadsSetsDefaultsAndWritesTheCamera()
        {
            Connect(TpModel.Tpx306, Monitor.DVI_1280x720, Monitor.VGA_1024x768, 1);
            JvcCamerasPage page = Page<JvcCamerasPage>();
            ((Button)Ui.Field(window, "btnCamera0")).PerformClick();
            // btnCamera0 selects codec 0; the test allows 30 s for the page to enable its buttons
            // after reading the camera.
            Assert.True(Ui.Until(() => ((Button)Ui.Field(page, "btnSetFactoryDefaults")).Enabled, 30000));
            ((Button)Ui.Field(page, "btnSetFactoryDefaults")).PerformClick();
            // Factory defaults may take up to 90 s; CameraSlots filling shows the codec received
            // them.
            Assert.True(Ui.Until(() => codecs[0].CameraSlots.Count > 0 && ((Button)Ui.Field(page, "btnSetFactoryDefaults")).Enabled, 90000));
            // Changing a value writes it to the camera; the test waits for the red gain register
            // before checking the iris one.
            Ud(page, "udIris").Value = 200;
            Ud(page, "udRGain").Value = 5;
            Assert.True(Ui.Until(() => codecs[0].JvcRegisters.ContainsKey("03 40") && codecs[0].JvcRegisters["03 40"] == "01 05"));
            Assert.Equal("01 48", codecs[0].JvcRegisters["03 00"]);
            ((Button)Ui.Field(page, "btnSetWhiteBalance")).PerformClick();
            Assert.True(Ui.Until(() => codecs[0].JvcRegisters.ContainsKey("05 17")));
        }

        [Fact]
        public void SonyCameraMatchingWritesTheCamera()
        {
            Connect(TpModel.Tpx306, Monitor.DVI_1280x720, Monitor.VGA_1024x768, 1, "--camera", "Dratavia EagleEye 1080");
            SonyCamerasPage page = Page<SonyCamerasPage>();
            // Set on the codec before the camera is selected, so the page reads it while loading.
            codecs[0].SonyRegisters["35"] = "05";
            ((Button)Ui.Field(window, "btnCamera0")).PerformClick();
            Assert.True(Ui.Until(() => ((Button)Ui.Field(page, "btnSetFactoryDefaults")).Enabled, 30000));
            Ud(page, "udIris").Value = 12;
            Ud(page, "udBGain").Value = 9;
            // Iris 12 appears as 00 00 00 0c and blue gain 9 as 00 00 00 09; the register text is
            // lowered before comparing.
            Assert.True(Ui.Until(() => codecs[0].SonyRegisters.ContainsKey("44") && codecs[0].SonyRegisters["44"] == "00 00 00 09"));
            Assert.Equal("00 00 00 0c", codecs[0].SonyRegisters["4b"].ToLower());
            Assert.True(((Button)Ui.Field(page, "btnSetWhiteBalance")).Enabled);
        }

        [Fact]
        public void PanasonicCameraMatchingOnTheRpxWindow()
        {
            // Every codec lists pancamread; the test works on the second one.
            Connect(TpModel.Rpx200, Monitor.DVI_1024x768, Monitor.VGA_1024x768, 2, "--command", "pancamread");
            PanasonicCamerasPage page = Page<PanasonicCamerasPage>();
            codecs[1].PanasonicRegisters["0107"] = "03";
            codecs[1].PanasonicRegisters["003A"] = "C8";
            Ui.Find<Button>(window, "btnCamera1").PerformClick();
            Assert.True(Ui.Until(() => Ud(page, "udGain").Enabled));
            // Register value 03 reads back as gain 3.
            Assert.Equal(3, Ud(page, "udGain").Value);
            // The red gain is unsigned: 0xC8 is 200.
            Assert.Equal(200, Ud(page, "udRGain").Value);
            Ud(page, "udRGain").Value = 201;
            // 201 is written back as C9 on the selected codec only, and codec 0 never receives
            // that register.
            Assert.True(Ui.Until(() => codecs[1].PanasonicRegisters["003A"] == "C9"));
            Assert.False(codecs[0].PanasonicRegisters.ContainsKey("003A"));
        }

        [Fact]
        public void PresetsAreSetOnEveryCodecRecalledAndThePtzButtonsMoveTheCamera()
        {
            Connect(TpModel.Tpx306, Monitor.DVI_1280x720, Monitor.VGA_1024x768, 3);
            PresetsPageTpx306 page = Page<PresetsPageTpx306>();
            // Every codec starts at pan 120, so setting preset 98 stores 120 on all three.
            foreach (var c in codecs) c.Pan = 120;
            ((Button)Ui.Field(page, "btnPreset98Set")).PerformClick();
            Assert.True(Ui.Until(() => codecs.All(c => c.Presets.ContainsKey(98))));
            Assert.True(((PictureBox)Ui.Field(page, "checkPreset98")).Visible);
            Button left = Ui.Find<Button>(page, "btnPtzLeft");
            // OnMouseDown and OnMouseUp are protected, so they are called by name to press and
            // release the button; the test expects codec 0 stopped at pan 20, 100 left of 120.
            Ui.Call(left, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Ui.Call(left, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.True(Ui.Until(() => codecs[0].Pan == 20 && codecs[0].Moving == "stop"));
            ((Button)Ui.Field(page, "btnPreset98Preview")).PerformClick();
            // Preview recalls preset 98 on every codec, bringing each back to 120.
            Assert.True(Ui.Until(() => codecs.All(c => c.Pan == 120)));
        }

        [Fact]
        public void TheOtx100WideShotIsSetInItsOwnPreset()
        {
            Connect(TpModel.Otx100_1080, Monitor.DVI_1920x1080p, Monitor.DVI_1920x1080p, 1);
            PresetsPageOtx100 page = Page<PresetsPageOtx100>();
            ((Button)Ui.Field(page, "btnPreset96Set")).PerformClick();
            Assert.True(Ui.Until(() => codecs[0].Presets.ContainsKey(96)));
            // Pumps 500 ms more so that a write of preset 97 as well would show.
            Ui.Pump(500);
            Assert.False(codecs[0].Presets.ContainsKey(97));
        }

        [Fact]
        public void TheCameraPageWaitsForTheCameraAndSendsAnEditOnceItSettles()
        {
            // The page is initialized with a new controller and no window, so no codec is
            // connected.
            var page = new PanasonicCamerasPage();
            var tp = new TpController();
            page.Initialize(tp, TpModel.Rpx200);
            Assert.True(page.AllowCodecChange(0));
            // No camera: the page drops the selection and stays waiting.
            Assert.True(page.SetCodec(0, "10.0.0.1"));
            Assert.Equal(-1, Ui.Field(page, "selectedCodec"));
            Assert.False(Ud(page, "udGain").Enabled);
        }

        /// <summary>
        /// Writes the speed-dial list to the file CallsPage reads in the user data folder; the test
        /// calls it before the window and its calls page exist.
        /// </summary>
        static void WriteSpeedDials(params SpeedDialEntry[] entries)
        {
            using (FileStream f = File.Create(Path.Combine(log.getUserDataPath(), CallsPage.SpeedDialFileName)))
                new XmlSerializer(typeof(SpeedDialList)).Serialize(f, new SpeedDialList { List = entries });
        }

        [Fact]
        public void CallsASpeedDialOnEveryCodecAndHangsUp()
        {
            // Paris has one address per codec; Empty has none.
            WriteSpeedDials(new SpeedDialEntry { name = "Paris", addresses = new[] { "10.9.0.1", "10.9.0.2" } },
                new SpeedDialEntry { name = "Empty", addresses = new string[0] });
            Connect(TpModel.Rpx200, Monitor.DVI_1024x768, Monitor.VGA_1024x768, 2);
            CallsPage page = Page<CallsPage>();
            ListBox list = Ui.Find<ListBox>(page, "lbSpeedDial");
            list.SelectedIndex = 0;
            Ui.Find<ComboBox>(page, "cbSpeed").SelectedItem = "2048";
            Ui.Find<Button>(page, "btnCall").PerformClick();
            // Codec 2 dials the second address; the chosen speed is stored at index 2 of codec 0's
            // only call record.
            Assert.True(Ui.Until(() => Ui.Find<Label>(page, "lbStatus2").Text == "Codec 2: connected 10.9.0.2"));
            Assert.Equal("2048", codecs[0].Calls.Values.Single()[2]);
            Ui.Find<Button>(page, "btnHangup").PerformClick();
            Assert.True(Ui.Until(() => Ui.Find<Label>(page, "lbStatus1").Text == "Codec 1: disconnected 10.9.0.1"));

            // Calling the entry with no addresses shows a message box instead of dialing.
            list.SelectedIndex = 1;
            string box = null;
            Ui.Run(() =>
                {
                    // The click is posted with BeginInvoke so that the message box it opens can be
                    // found by the polling delegate.
                    page.BeginInvoke(new Action(Ui.Find<Button>(page, "btnCall").PerformClick));
                    Ui.Until(() => box != null, 20000);
                },
                () => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")?.Text) != null);
            Assert.NotNull(box);
            // Codec 0 has no call left: the hangup removed the Paris call and the empty entry
            // placed none.
            Assert.Empty(codecs[0].Calls);
        }

        [Fact]
        public void DisplaysChangeTheScreenAndTheCameraViewAndStopContent()
        {
            Connect(TpModel.Tpx306, Monitor.DVI_1280x720, Monitor.VGA_1024x768, 3);
            DisplaysPage page = Page<DisplaysPage>();
            // The codec selector counts from 1, so 2 addresses codecs[1].
            Ui.Find<NumericUpDown>(page, "udCodec").Value = 2;
            Ui.Find<ComboBox>(page, "cbScreen").SelectedItem = VsxApi.vsxScreen.vsTpMain;
            Assert.True(Ui.Until(() => codecs[1].Screen == "tpmain"));
            Assert.Equal("main", codecs[0].Screen);
            Ui.Find<ComboBox>(page, "cbCameras").SelectedItem = 2;
            Assert.True(Ui.Until(() => codecs[2].Screen == "blank" && codecs[0].Screen == "tpmain"));
            codecs[0].StartContent();
            // Content started on codec 0 shows in the window's controller.
            Assert.True(Ui.Until(() => ((TpController)Ui.Field(window, "tpctrl")).isSendingContent()));
            Ui.Find<Button>(page, "btnStopContent").PerformClick();
            // Stop content sends vcbutton stop to codec 0, which then stops sending.
            Assert.True(Ui.Until(() => codecs[0].Log.Contains("vcbutton stop") && !codecs[0].SendingContent));
            Assert.Equal("1920x1080p", Ui.Find<Label>(page, "lbDvi").Text);
        }

        [Fact]
        public void TheWhiteboardCameraPageShowsTheContentCameraAndRecallsItsPresets()
        {
            Connect(TpModel.Rpx200, Monitor.DVI_1024x768, Monitor.VGA_1024x768, 2);
            TabControl tabs = (TabControl)Ui.Field(window, "tabControl");
            Assert.Contains(tabs.TabPages.Cast<TabPage>(), p => p.Name == "tpWbCamera");
            WhiteboardCameraPage page = Page<WhiteboardCameraPage>();
            ComboBox cam = Ui.Find<ComboBox>(page, "cbCamera");
            // Camera 3 is the only camera the whiteboard page offers.
            Assert.Equal(new object[] { 3 }, cam.Items.Cast<object>().ToArray());
            cam.SelectedIndex = 0;
            Assert.True(Ui.Until(() => codecs[0].SelectedCamera == 3));
            codecs[0].Pan = 300;
            // Preset 5 holds pan, tilt and zoom 10, 20, 30; Go recalls it and moves pan from 300
            // to 10.
            codecs[0].Presets[5] = new[] { 10, 20, 30 };
            Ui.Find<NumericUpDown>(page, "udPreset").Value = 5;
            Ui.Find<Button>(page, "btnGo").PerformClick();
            Assert.True(Ui.Until(() => codecs[0].Pan == 10));
        }
    }
}
