using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelepresenceTool;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>
    /// The audio page of the RPX window: the codec's audio pages and ceiling-microphone
    /// calibration over the debug port (the stand-in listens on 23 and 80 of its own address, the
    /// ports the page uses).
    /// </summary>
    public class AudioPageTests : IDisposable
    {
        /// <summary>
        /// Options are passed as name and value pairs. With seat 0 set to fail, the failure test
        /// expects "Seat 1 calibration failed!", because seats are shown numbered from 1.
        /// </summary>
        CodecStandIn.Codec codec = Util.Codec("127.0.0.9", 0, "--debug", "23", "--http", "80", "--fail-seat", "0");
        FormMain window;
        AudioPage page;

        public AudioPageTests()
        {
            window = MainProgramTests.Window(TpModel.Rpx200_1050, Monitor.DVI_1400x1050, Monitor.VGA_1024x768);
            window.Show();
            // Only the API port is named in the address; the page reaches ports 23 and 80 on the
            // same host.
            MainProgramTests.SetCodecs(window, "127.0.0.9:" + codec.ApiPort);
            Ui.Find<Button>(window, "btnConnect").PerformClick();
            // Polls until the first codec row's status starts with "Connected"; the test fails
            // here if it never does.
            Assert.True(Ui.Until(() => MainProgramTests.Status(window, 0).StartsWith("Connected")));
            TabControl tabs = (TabControl)Ui.Field(window, "tabControl");
            page = (AudioPage)Ui.Field(window, "audioPage");
            // The audio page's parent is its tab, so selecting the parent shows the page. Pump
            // then lets queued window messages run.
            tabs.SelectedTab = (TabPage)page.Parent;
            Ui.Pump(200);
        }

        public void Dispose()
        {
            window.Close();
            window.Dispose();
            codec.Stop();
        }

        RadioButton Button(string name) { return (RadioButton)Ui.Field(page, name); }
        CalibrationModel Model() { return (CalibrationModel)Ui.Field(page, "calibrationModel"); }
        /// <summary>
        /// Reads the calibration label that the tests wait on.
        /// </summary>
        string Status() { return Model().lbCalibStatus.Text; }

        CalibrationLayout Layout()
        {
            // Last takes the most recently added layout. The re-entry test checks that only one
            // exists after entering calibration twice.
            return Model().Controls.OfType<CalibrationLayout>().Last();
        }

        [Fact]
        public void MicrophonesAndSpeakersLogInAndHandTheirPagesToTheBrowser()
        {
            string log = Util.Logged(() =>
            {
                Button("btnSpeakers").Checked = true;
                Button("btnMics").Checked = true;
            });
            // Checking speakers and then mics makes the codec serve a_syssettings.htm. The trace
            // must show exactly two LoadPage calls, one for each page.
            Assert.Contains("GET a_syssettings.htm", codec.WebLog);
            Assert.Contains("LoadPage() http://127.0.0.9/a_stereosettings.htm", log);
            Assert.Contains("LoadPage() http://127.0.0.9/a_audiodiagnostics.htm", log);
            Assert.Equal(2, log.Split('\n').Count(l => l.Contains("LoadPage()")));
        }

        [Fact]
        public void CalibratesSeatsOfTheRpx204AndThe408RoomAndShowsAFailure()
        {
            Button("btnMicCalibration").Checked = true;
            // The default room has 4 seats. The button at index 1 is seat 2, and its debug command
            // is the one asserted below.
            Assert.Equal(4, Layout().seatList.Count);
            Layout().seatList[1].PerformClick();
            Assert.True(Ui.Until(() => Status() == "Successfully calibrated seat 2."), Status());
            Assert.Contains("pbox rpe CeilingMic_TIP Calib 1 1", codec.DebugLog);

            ((ComboBox)Ui.Field(Model(), "cbRoom")).SelectedItem = "RPX408";
            // Switching the room to RPX408 rebuilds the layout with 8 seats, which is why Layout
            // is looked up again.
            Assert.Equal(8, Layout().seatList.Count);
            Layout().seatList[2].PerformClick();
            Assert.True(Ui.Until(() => Status() == "Successfully calibrated seat 3."), Status());
            Assert.Contains("pbox rpe CeilingMic_TIP Calib 2 4", codec.DebugLog);

            // Index 0 is the seat the codec was told to fail.
            Layout().seatList[0].PerformClick();
            Assert.True(Ui.Until(() => Status() == "Seat 1 calibration failed!"), Status());
        }

        [Fact]
        public void EnteringCalibrationAgainGivesOneResultPerSeat()
        {
            var seen = new List<string>();
            Button("btnMicCalibration").Checked = true;
            // The listener is added after the first entry into calibration. Leaving for mics and
            // coming back must leave one layout, one status per click, and one pbox command.
            Model().lbCalibStatus.TextChanged += delegate { seen.Add(Status()); };
            Button("btnMics").Checked = true;
            Button("btnMicCalibration").Checked = true;
            Assert.Single(Model().Controls.OfType<CalibrationLayout>());
            Layout().seatList[3].PerformClick();
            Assert.True(Ui.Until(() => seen.Contains("Successfully calibrated seat 4.")));
            // The pause gives a duplicate result time to appear before the counts are taken.
            Ui.Pump(1500);
            Assert.Equal(1, seen.Count(s => s == "Successfully calibrated seat 4."));
            Assert.Equal(1, codec.DebugLog.Count(l => l.StartsWith("pbox")));
        }

        [Fact]
        public void TheAtxAndOtxLayoutsOpenWithTheirSeats()
        {
            // The layouts are built without a window. Initialize fills seatList with 4, 8 and 6
            // seats, and the seat buttons are labelled from 1, so the eighth reads "8".
            var atx200 = new CalibrationAtx200();
            atx200.Initialize();
            var atx400 = new CalibrationAtx400();
            atx400.Initialize();
            var otx = new CalibrationOtx300();
            otx.Initialize();
            Assert.Equal(4, atx200.seatList.Count);
            Assert.Equal(8, atx400.seatList.Count);
            Assert.Equal(6, otx.seatList.Count);
            Assert.Equal("8", atx400.seatList[7].Text);
        }
    }
}
