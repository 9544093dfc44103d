/*
 * Hosts the audio tab: two radio buttons load device diagnostic web pages into the embedded
 * browser, and a third swaps the browser for a ceiling mic calibration view. Initialize must run
 * before anything loads, because every load and calibration command needs the stored TpController.
 * Page loads go through loadWebPage and finish in webBrowser_DocumentCompleted, while a one-second
 * timer blanks the browser once the parent is hidden. Calibration builds a CalibrationModel
 * container with one model-specific child; roomModel records which child is current and is shared
 * by seat lookup, child removal and the start command, whose results return through the
 * controller's end event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace TelepresenceTool
{
    public partial class AudioPage : TpPage
    {
        const string AudioMeterPage = "a_audiodiagnostics.htm";
        const string SpeakerTestPage = "a_stereosettings.htm";
        const string startCalibration = "StartCalib";
        const string endCalibration = "EndCalib";

        TpController tpctrl;
        TpModel tpmodel;
        String instruction;
        private int zoomPercent = 100;

        public AudioPage()
        {
            InitializeComponent();

            instruction = lbDescription.Text;
            this.timerActive.Interval = 1000;

            // Checking this raises btnMics_CheckedChanged, which shows the browser but loads
            // nothing yet, because tpctrl is still null until Initialize runs.
            btnMics.Checked = true;

            using (Graphics g = this.CreateGraphics())
            {
                // Zoom is DPI as a percentage of 96 and is clamped to 100..150, so 192 dpi gives
                // 200, which is capped at 150.
                int zoom = (int)g.DpiX * 100 / 96;      // 1.0 x=96dpi 2.0 x=192dpi 
                if (zoom > 150)
                    zoom = 150;
                else if (zoom < 100)
                    zoom = 100;

                // The clamped factor is the page zoom: 125 at 120 dpi, 150 at 144 dpi.
                zoomPercent = zoom;

                // Parenting the overlay to the browser draws it over the web page, and its
                // Location below is measured in browser coordinates.
                panelLogout.Parent = webBrowser;

                // Worked example with the designer sizes: 634 - 110 - 1 = 523, then a 17-pixel
                // scroll bar at zoom 125 subtracts 1700 / 125 = 13, giving 510. The Top|Right
                // anchor then keeps this distance from the browser's right edge when it resizes.
                int left = webBrowser.Width - panelLogout.Width - 1;
                left -= SystemInformation.VerticalScrollBarWidth * 100 / zoom;

                panelLogout.Location = new Point(left, 1);
            }
        }
        /// <summary>
        /// Values passed to CalibrationModel.Initialize; Tpx306 and Otx300_1080 hardware both map
        /// to OTX300 here.
        /// </summary>
        public enum Itp_Model
        {
            OTX300,
            ATX300,
            TPX300,
            RPX200,
            ATX200,
            RPX400,
            ATX400                        
        }

        /// <summary>
        /// Stores the controller and model used by every later load and calibration call; the
        /// calibration button is shown for the listed models and hidden for all others.
        /// </summary>
        public override void Initialize(TpController tp, TpModel model)
        {
            tpctrl = tp;
            tpmodel = model;

            switch (model)
            {
                case TpModel.Atx200: case TpModel.Atx300: case TpModel.Atx400:
                case TpModel.Rpx200_1050: case TpModel.Rpx400_1050:
                case TpModel.Tpx306_1080: case TpModel.Atx200_1080: case TpModel.Atx300_1080: case TpModel.Atx400_1080:
                case TpModel.Otx300_1080:
                    btnMicCalibration.Visible = true; 
                break;
                default:
                    btnMicCalibration.Visible = false; 
                    break;
            }       
        }



        /// <summary>
        /// Reopening the tab never restores the calibration view: checking btnMics unchecks the
        /// calibration button and runs btnMics_CheckedChanged, which hides the container and shows
        /// the browser again.
        /// </summary>
        private void AudioPage_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && tpctrl != null)
            {
                if(btnMicCalibration.Checked == true)
                {
                    btnMicCalibration.Checked = false;
                    btnMics.Checked = true;
                }

                loadWebPage();
            }
        }

        /// <summary>
        /// Keeps equal left and right margins and runs the panel to the bottom edge; at the
        /// designer size 638x360 with the panel at (0, 65) this gives 638x295.
        /// </summary>
        private void AudioPage_Resize(object sender, EventArgs e)
        {
            panel1.Width = this.ClientSize.Width - panel1.Left * 2;
            panel1.Height = this.ClientSize.Height - panel1.Top;

            // The browser takes the panel's client area, which excludes the Fixed3D border.
            webBrowser.Width = panel1.ClientSize.Width;
            webBrowser.Height = panel1.ClientSize.Height;
        }

        /// <summary>
        /// Does nothing until the page is visible and Initialize has run. The label stays at the
        /// loading text until webBrowser_DocumentCompleted hides it, and when neither web button is
        /// checked only the label and timer change.
        /// </summary>
        void loadWebPage()
        {
            if (Visible && tpctrl != null)
            {
                lbDescription.Show();
                lbDescription.Text = "Loading... Please wait.";

                if (btnMics.Checked)
                {
                    tpctrl.LoadWebPage(0, webBrowser, AudioMeterPage);
                }
                if (btnSpeakers.Checked)
                {
                    tpctrl.LoadWebPage(0, webBrowser, SpeakerTestPage);
                }

                // Starts the one-second visibility poll; loadWebPage is the only place in this
                // class that starts it.
                timerActive.Start();
            }
        }

        /// <summary>
        /// Navigating to about:blank unloads the diagnostic page, and the timer stays stopped until
        /// the next loadWebPage.
        /// </summary>
        private void timerActive_Tick(object sender, EventArgs e) // have to check Tab page is visible because this is periodic.
        {
            if (!Parent.Visible)
            {
                timerActive.Stop();

                if (tpctrl != null)
                {
                    webBrowser.Navigate("about:blank");
                }
            }
        }

        /// <summary>
        /// Also runs for about:blank navigations, which end with the overlay hidden because that
        /// title matches neither page.
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            lbDescription.Hide();

            // When the device answers with its last-login page, the document is cleared and the
            // selected page requested again; returning here skips the zoom and the overlay.
            if (e.Url.ToString().Contains("u_lastlogin.htm"))
            {
                webBrowser.Document.Write("");
                loadWebPage();
                return;
            }

            // Scroll and zoom are reapplied on every completed load, since a new document starts
            // at its own default scale and position.
            webBrowser.Document.Window.ScrollTo(0, 0);
            webBrowser.Zoom(zoomPercent);

            // The overlay appears only over the two diagnostic pages and takes the document's
            // background colour, so it matches the page behind it.
            if (webBrowser.Document.Title.Contains(AudioMeterPage) || webBrowser.Document.Title.Contains(SpeakerTestPage))
            {
                panelLogout.BackColor = webBrowser.Document.BackColor;
                panelLogout.Visible = true;

                webBrowser.Update();
            }
            else
            {
                panelLogout.Visible = false;
            }       
        }

        /// <summary>
        /// Runs for both check and uncheck; only the newly checked button acts. AutoScroll is
        /// switched off again because the calibration view turns it on.
        /// </summary>
        private void btnMics_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnMics.Checked)
                return;
            // Code for calibration control
            if (calibrationModel != null)
            {
                if (calibrationModel.Visible)
                {
                    calibrationModel.Hide();
                }
            }
            webBrowser.Show();
            panel1.AutoScroll = false;

            loadWebPage();
        }

        /// <summary>
        /// Same steps as btnMics_CheckedChanged; loadWebPage chooses the speaker page from the
        /// checked state.
        /// </summary>
        private void btnSpeakers_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnSpeakers.Checked)
                return;
            // Code for calibration control
            if (calibrationModel != null)
            {
                if (calibrationModel.Visible)
                {
                    calibrationModel.Hide();
                }
            }

            webBrowser.Show();
            panel1.AutoScroll = false;

            loadWebPage();
        }

        /// <summary>
        /// Blanking the browser first stops the diagnostic page before the calibration view covers
        /// the panel.
        /// </summary>
        private void btnMicCalibration_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnMicCalibration.Checked)
                return;
            if (tpctrl != null)
            {
                webBrowser.Navigate("about:blank");
            }

            // Code for calibration control           
            webBrowser.Hide();
            lbDescription.Hide();
            panel1.AutoScroll = true;

            // The calibration container is created once and kept. Later selections only show it
            // again, with the layout and event handlers of the first.
            if (calibrationModel == null)
            {
                calibrationModel = new CalibrationModel();
                panel1.Controls.Add(calibrationModel);

                calibrationModel.lbCalibStatus.Text = "";
            }
            else
            {
                // The early return keeps the switch below from running again, so the child control
                // and event subscriptions are made exactly once per page instance.
                calibrationModel.Show();
                if (tpctrl != null)
                    tpctrl.EnableAudioDebugCommands(23);
                return;
            }

            // Each case creates the model's child control, initializes the container with the
            // matching Itp_Model, adds the child and subscribes to its start event. Only the
            // RPX200 and RPX400 families subscribe to the container's room change event, so only
            // those can switch room variant later. For an unlisted model no child is added and
            // roomModel keeps its existing value.
            switch (tpmodel)
            {
                case TpModel.Rpx400: case TpModel.Rpx400_1050:
                    calibrateRpx408 = new CalibrationRpx408();
                                       
                    //Basic Initialization
                    calibrationModel.Initialize(Itp_Model.RPX400);
                    calibrationModel.Controls.Add(calibrateRpx408);
                    calibrateRpx408.Initialize();

                    calibrationModel.OnRoomModelChangedEvent += new CalibrationModel.roomModelChangeEvent(OnRoomModelChangedEvent);
                    calibrateRpx408.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);

                    this.roomModel = TpController.RoomModel.RPX408;
                    break;

                case TpModel.Atx400: case TpModel.Atx400_1080:
                    calibrateAtx400 = new CalibrationAtx400();
                
                    //Basic Initialization
                    calibrationModel.Initialize(Itp_Model.ATX400);
                    calibrationModel.Controls.Add(calibrateAtx400);
                    calibrateAtx400.Initialize();

                    calibrateAtx400.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);
                    this.roomModel = TpController.RoomModel.ATX400;
                    break;

                case TpModel.Rpx200: case TpModel.Rpx200_1050:
                    calibrateRpx204 = new CalibrationRpx204();
                    
                    //Basic Initialization
                    calibrationModel.Initialize(Itp_Model.RPX200);
                    calibrationModel.Controls.Add(calibrateRpx204);
                    calibrateRpx204.Initialize();

                    calibrationModel.OnRoomModelChangedEvent +=new CalibrationModel.roomModelChangeEvent(OnRoomModelChangedEvent);
                    calibrateRpx204.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);

                    this.roomModel = TpController.RoomModel.RPX204;
                    break;

                case TpModel.Atx200:  case TpModel.Atx200_1080:
                    calibrateAtx200 = new CalibrationAtx200();

                    //Basic Initialization
                    calibrationModel.Initialize(Itp_Model.ATX200);
                    calibrationModel.Controls.Add(calibrateAtx200);
                    calibrateAtx200.Initialize();

                    calibrateAtx200.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);
                    this.roomModel = TpController.RoomModel.ATX200;
                    break;


                case TpModel.Tpx306: case TpModel.Tpx306_1080: case TpModel.Otx300_1080:
                    calibrateOtx300 = new CalibrationOtx300();
                    
                    //Basic Initialization
                    calibrationModel.Initialize(Itp_Model.OTX300);
                    calibrationModel.Controls.Add(calibrateOtx300);
                    calibrateOtx300.Initialize();

                    calibrateOtx300.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);
                    this.roomModel = TpController.RoomModel.OTX300;
                    break;

                case TpModel.Atx300: case TpModel.Atx300_1080:
                    // ATX300 reuses the CalibrationOtx300 control class but stores it in its own
                    // field and sets roomModel to ATX300, so seat lookup reads calibrateAtx300.
                    calibrateAtx300 = new CalibrationOtx300();

                    //Basic Initialization
                    calibrationModel.Initialize(Itp_Model.ATX300);
                    calibrationModel.Controls.Add(calibrateAtx300);
                    calibrateAtx300.Initialize();

                    calibrateAtx300.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);
                    this.roomModel = TpController.RoomModel.ATX300;
                    break;

                default:
                    break;
            }

            // This runs only on the first calibration selection, so the end event handler is
            // attached once.
            if (tpctrl != null)
            {
                tpctrl.EnableAudioDebugCommands(23);       // 70~90Hz 
                tpctrl.OnEndCalibrationEvent += new TpController.endCalibrationEvent(OnEndCalibrationEvent);
            }
        }

        /// <summary>
        /// Swaps the child control for the chosen RPX variant: the current child is removed using
        /// the old roomModel, then the new one is built and roomModel updated. A string that
        /// matches no case changes nothing.
        /// </summary>
        private void OnRoomModelChangedEvent(object sender, CalibrationModel.roomModelChangeEventArgs ev)  // invoked by CalibrationModel
        {
            switch (ev.RoomModel)
            {
                case "RPX204":
                    //Remove Current model
                    RemoveCurrentModel();

                    calibrateRpx204 = new CalibrationRpx204();
                    calibrateRpx204.Initialize();
                    calibrationModel.Controls.Add(calibrateRpx204);
                    calibrateRpx204.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);

                    this.roomModel = TpController.RoomModel.RPX204;
                    break;

                case "RPX208":
                    //Remove Current model
                    RemoveCurrentModel();

                    calibrateRpx208 = new CalibrationRpx208();
                    calibrateRpx208.Initialize();
                    calibrationModel.Controls.Add(calibrateRpx208);
                    calibrateRpx208.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);

                    this.roomModel = TpController.RoomModel.RPX208;
                    break;
                case "RPX210":
                    //Remove Current model
                    RemoveCurrentModel();

                    calibrateRpx210 = new CalibrationRpx210();
                    calibrateRpx210.Initialize();
                    calibrationModel.Controls.Add(calibrateRpx210);
                    calibrateRpx210.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);

                    this.roomModel = TpController.RoomModel.RPX210;
                    break;

                case "RPX408":
                    //Remove Current model
                    RemoveCurrentModel();

                    calibrateRpx408 = new CalibrationRpx408();
                    calibrateRpx408.Initialize();
                    calibrationModel.Controls.Add(calibrateRpx408);
                    calibrateRpx408.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);

                    this.roomModel = TpController.RoomModel.RPX408;
                    break;

                case "RPX418":
                    //Remove Current model
                    RemoveCurrentModel();

                    calibrateRpx418 = new CalibrationRpx418();
                    calibrateRpx418.Initialize();
                    calibrationModel.Controls.Add(calibrateRpx418);
                    calibrateRpx418.OnStartCalibrateEvent += new CalibrationModel.startCalibrationEvent(OnStartCalibrateEvent);

                    this.roomModel = TpController.RoomModel.RPX418;
                    break;
            }
        }
        /// <summary>
        /// Removes the child named by roomModel for the five RPX variants only; for any other
        /// roomModel nothing is removed. The removed control stays referenced in its field until
        /// that variant is built again.
        /// </summary>
        private void RemoveCurrentModel()
        {
            switch (roomModel)
            {
                case TpController.RoomModel.RPX204:
                    calibrationModel.Controls.Remove(calibrateRpx204);
                    break;
                case TpController.RoomModel.RPX208:
                    calibrationModel.Controls.Remove(calibrateRpx208);
                    break;
                case TpController.RoomModel.RPX210:
                    calibrationModel.Controls.Remove(calibrateRpx210);
                    break;
                case TpController.RoomModel.RPX408:
                    calibrationModel.Controls.Remove(calibrateRpx408);
                    break;
                case TpController.RoomModel.RPX418:
                    calibrationModel.Controls.Remove(calibrateRpx418);
                    break;
            }
        }
        private void OnStartCalibrateEvent(object sender, CalibrationModel.startCalibrationEventArgs ev) // invoked by CalibrationModel
        {
            if (tpctrl != null)
            {
                // The container numbers seats from 1 and the controller from 0, so seat "3" is
                // sent as "2"; int.Parse throws FormatException on a non-numeric seat. The status
                // is updated before the command is sent.
                string sCalibSeatNumber = (int.Parse(ev.SeatNumber) - 1).ToString();
                UpdateCalibrationStatus(true, ev.SeatNumber, false);
                tpctrl.StartCalibration(sCalibSeatNumber, roomModel);
            }
        }

        /// <summary>
        /// Signature used to re-invoke OnEndCalibrationEvent on the UI thread.
        /// </summary>
        private delegate void EndcalibrationdEventCallback(object Sender, TpController.endCalibrationEventArgs ev);
        private void OnEndCalibrationEvent(object sender, TpController.endCalibrationEventArgs ev)
        {
            // The controller can raise this event off the UI thread; Invoke blocks until the
            // handler has run on the thread that owns the controls.
            if (this.InvokeRequired)
            {
                EndcalibrationdEventCallback d = new EndcalibrationdEventCallback(OnEndCalibrationEvent);
                this.Invoke(d, new object[] { sender, ev });
            }
            else
            {
                // Converts the controller's zero-based index back to the one-based label and seat
                // numbering: index "2" becomes seat "3".
                string sCalibSeatNumber = (int.Parse(ev.SeatIndex) + 1).ToString();
                UpdateCalibrationStatus(false, sCalibSeatNumber, ev.CalibrationSuccessStatus);
            }
        }

        /// <summary>
        /// On start the label turns green, marquee speed 100 animates the progress bar and the seat
        /// border turns white. On finish speed 0 stops the bar; success keeps the green colour set
        /// at start, and failure turns the label red. Because each start resets the colour to
        /// green, a success after a failure is shown in green.
        /// </summary>
        private void UpdateCalibrationStatus(bool startCalibration, string calibratingSeat, bool calibrationSuccess)
        {
            if (startCalibration == true) // current calibration status
            {
                calibrationModel.lbCalibStatus.ForeColor = Color.LimeGreen;
                calibrationModel.lbCalibStatus.Text = string.Format("Calibrating seat {0}...", calibratingSeat);
                calibrationModel.calibrationProgressBar.MarqueeAnimationSpeed = 100;

                var seatButton = GetSeatFromRoomModel(calibratingSeat);
                seatButton.FlatAppearance.BorderColor = Color.White;
            }
            else // calibration finished
            {
                calibrationModel.calibrationProgressBar.MarqueeAnimationSpeed = 0;

                if (calibrationSuccess == true)
                {
                    calibrationModel.lbCalibStatus.Text = string.Format("Successfully calibrated seat {0}.", calibratingSeat);
                }
                else
                {
                    calibrationModel.lbCalibStatus.ForeColor = Color.Red;
                    calibrationModel.lbCalibStatus.Text = string.Format("Seat {0} calibration failed!", calibratingSeat);
                }

                var seatButton = GetSeatFromRoomModel(calibratingSeat);
                UpdateSeatColor(calibrationSuccess, seatButton);
            }
        }

        /// <summary>
        /// A calibrated seat gets a 1-pixel green border and a failed one a 1-pixel red border; a
        /// null button is ignored.
        /// </summary>
        private void UpdateSeatColor(bool calibrated, Button seatButton)
        {
            if (seatButton != null)
            {
                if (calibrated == true)
                {
                    seatButton.FlatAppearance.BorderColor = Color.LimeGreen;
                }
                else
                {
                    seatButton.FlatAppearance.BorderColor = Color.Red;
                }
                seatButton.FlatAppearance.BorderSize = 1;
            }
        }

        /// <summary>
        /// Maps a one-based seat string to the current child's seat button: seat "3" reads
        /// seatList[2]. A seat past the list's end throws. For a roomModel not listed, a new Button
        /// that is on no form is returned, so border changes made to it show nowhere.
        /// </summary>
        private Button GetSeatFromRoomModel(string calibratingSeat)
        {
            Button seat = new Button();
            int seatNumber = System.Convert.ToInt32(calibratingSeat);

            switch (roomModel)
            {
                case TpController.RoomModel.OTX300:
                    seat = calibrateOtx300.seatList[seatNumber - 1];
                    break;

                case TpController.RoomModel.RPX204:
                    seat = calibrateRpx204.seatList[seatNumber - 1];
                    break;

                case TpController.RoomModel.RPX208:
                    seat = calibrateRpx208.seatList[seatNumber - 1];
                    break;

                case TpController.RoomModel.RPX210:
                    seat = calibrateRpx210.seatList[seatNumber - 1];
                    break;

                case TpController.RoomModel.RPX408:
                    seat = calibrateRpx408.seatList[seatNumber - 1];
                    break;

                case TpController.RoomModel.RPX418:
                    seat = calibrateRpx418.seatList[seatNumber - 1];
                    break;

                case TpController.RoomModel.ATX200:
                    seat = calibrateAtx200.seatList[seatNumber - 1];
                    break;

                case TpController.RoomModel.ATX300:
                    seat = calibrateAtx300.seatList[seatNumber - 1];
                    break;

                case TpController.RoomModel.ATX400:
                    seat = calibrateAtx400.seatList[seatNumber - 1];
                    break;
            }

            return seat;
        }
    }
}
