/*
 * Walks one codec's camera through a fixed matching sequence and mirrors its settings in the page
 * controls. A factory reset stores SetFactoryDefaults in currentTasks and starts a 2000 ms update
 * timer. The next updatePage call sees that task and runs the Simba configuration step, which
 * starts another 2000 ms timer. The call after that clears the task and reads the iris, focus,
 * gain and colour gains back into the controls. Completed steps are recorded only as visible check
 * marks, and updateInProgress stops the ValueChanged handlers from writing values back to the
 * camera while updatePage fills the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dratavia.vertical;

namespace TelepresenceTool
{
    // --------------------------------------------------------
    public partial class SonyCamerasPage : TelepresenceTool.CamerasPage
    {
        // --------------------------------------------------------
        /// <summary>
        /// Get some data from the camera to make sure it is working.
        /// Then get all the data and initialize all controls.
        /// Returns false while the camera is not ready, so our
        /// callback will get called again.
        /// </summary>
        /// <returns>true once the camera is ready, otherwise false</returns>
        protected override bool updatePage()
        {
            if (!cameraConfig.IsCameraReady())
            {
                // The task for this codec is left as it is, so a pending factory reset still
                // continues once the camera answers.
                return false;
            }
            else
            {
                // Only a finished factory reset moves on to another step. After the Simba step,
                // the next call stores SetSimbaDefaults, reaches the default case and refreshes
                // the controls.
                switch (currentTasks[selectedCodec])
                {
                    case Task.SetFactoryDefaults:
                        setSimbaDefaults();     // Continue the chain of config steps...
                        return true;
                    default:
                        break;  // to keep going
                }
                // The sequence is over, so clearing the task lets later timer ticks refresh the
                // controls.
                currentTasks[selectedCodec] = Task.None;

                exitWaitState();
                // Setting Value and SelectedItem below raises the ValueChanged and
                // SelectedIndexChanged handlers. This flag makes them return before they send the
                // value back to the camera.
                updateInProgress = true;

                // If the gain is not manual, cbGain stays disabled from enterWaitState, because
                // exitWaitState re-enables only the defaults button.
                if (cameraConfig.IsGainManual())
                {
                    cbGain.Enabled = true;
                    string gainMode = cameraConfig.GetGainMode();
                    cbGain.SelectedItem = gainMode;
                }

                // If our manual reading returns an out of range value, then don't
                // enable that control!

                int iris = 0xFFFF;
                if (cameraConfig.IsExposureModeManual())
                {
                    iris = cameraConfig.GetIrisPosition();
                }

                // 0xFFFF means no reading was taken because exposure is not manual. A reading
                // outside the range set in SetCodec also disables the control. For example, iris
                // 20 is above the maximum of 17, so udIris is disabled and keeps its old value.
                if (iris == 0xFFFF ||
                    iris > udIris.Maximum ||
                    iris < udIris.Minimum)
                {
                    udIris.Enabled = false;
                }
                else
                {
                    udIris.Value = iris;
                    udIris.Enabled = true;
                }

                int focus = 0xFFFF;
                if (cameraConfig.IsFocusModeManual())
                {
                    focus = cameraConfig.GetFocusPosition();
                }

                // Uses the same rule with the focus range 409 to 3020 from SetCodec, so a reading
                // of 300 leaves udFocus disabled.
                if (focus == 0xFFFF ||
                    focus > udFocus.Maximum ||
                    focus < udFocus.Minimum)
                {
                    udFocus.Enabled = false;
                }
                else
                {
                    udFocus.Value = focus;
                    udFocus.Enabled = true;
                }

                int rGain = 0xFFFF;
                int bGain = 0xFFFF;
                // The one-touch button and both colour gain controls depend on manual white
                // balance. In auto mode both gains stay at 0xFFFF, so both controls are disabled.
                if (cameraConfig.IsWhiteBalanceModeManual())
                {
                    btnSetWhiteBalance.Enabled = true;
                    rGain = cameraConfig.GetRedGain();
                    bGain = cameraConfig.GetBlueGain();
                }
                else
                {
                    btnSetWhiteBalance.Enabled = false;
                }

                if (rGain == 0xFFFF ||
                    rGain > udRGain.Maximum ||
                    rGain < udRGain.Minimum)
                {
                    udRGain.Enabled = false;
                }
                else
                {
                    udRGain.Value = rGain;
                    udRGain.Enabled = true;
                }

                if (bGain == 0xFFFF ||
                    bGain > udBGain.Maximum ||
                    bGain < udBGain.Minimum)
                {
                    udBGain.Enabled = false;
                }
                else
                {
                    udBGain.Value = bGain;
                    udBGain.Enabled = true;
                }
                updateInProgress = false;
                return true;
            }
        }

        /// <summary>
        /// The first four values index the second dimension of checkMarks, and Count is that
        /// dimension's size. None is above Count, so isTaskCompleted and showTaskComplete ignore
        /// it.
        /// </summary>
        enum Task
        {
            SetFactoryDefaults = 0,
            SetSimbaDefaults   = 1,
            SetIrisGain        = 2,
            SetWhiteBalance    = 3,
            Count              = 4,

            None               = 5
        }

        private Label lbStatus;
        private GroupBox groupBox3;
        private Label label5;
        private NumericUpDown udFocus;
        private Label label6;

        private PictureBox checkWhiteBalance4;
        private PictureBox checkIrisGain4;
        private PictureBox checkFactoryDefaults4;
        private Label lbStatus4;

        private SonyCamera cameraConfig;          // Our handler to the underlying camera!
        /// <summary>
        /// The first index is the codec, from 0 to 3, and the second is a Task value cast to int. A
        /// visible mark counts as a completed step.
        /// </summary>
        private Control[,] checkMarks;            // checkMarks[codec, task]
        /// <summary>
        /// Holds one entry per codec. updatePage reads it to decide whether a multi-step sequence
        /// is still running.
        /// </summary>
        private Task[] currentTasks;                // What task(s) are we performing
        private bool updateInProgress;
        /// <summary>
        /// Stays null until the first Initialize call, which sets it from the model.
        /// </summary>
        string strSetSimbaDefaults;                 // "OTX/ATX/etc"

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reset the task state and check marks of every codec and hide the
        /// status labels of codecs that are not present.
        /// </summary>
        public override void Initialize(TpController tp, TpModel model)
        {
            // Every codec starts with no task and hidden marks, so steps recorded in an earlier
            // session are not shown.
            for (int codec = 0; codec < maxCodecs; codec++)
            {
                currentTasks[codec] = Task.None;            // Wait for user to start something.
                showTaskComplete(codec, Task.SetFactoryDefaults, false);
                showTaskComplete(codec, Task.SetIrisGain, false);
                showTaskComplete(codec, Task.SetWhiteBalance, false);
            }

            // Hides the status labels of codecs above NumCodecs. Any other count, such as 4,
            // leaves all four labels visible.
            switch (tp.NumCodecs)
            {
                case 1: lbStatus2.Hide(); lbStatus3.Hide(); lbStatus4.Hide(); break;
                case 2: lbStatus3.Hide(); lbStatus4.Hide(); break;
                case 3: lbStatus4.Hide(); break;
            }

            // Init our button text as soon as we Initialize (1st time!)
            if (strSetSimbaDefaults == null)
            {
                // For ATX and OTX models, "TPX" in the button and status text is swapped for the
                // model family. For example, an Atx200 shows "Set ATX Defaults" and "Configuring
                // camera for ATX...". Other models keep the text as designed.
                switch (model)
                {
                    case TpModel.Atx300:
                    case TpModel.Atx300_1080:
                    case TpModel.Atx200:
                    case TpModel.Atx200_1080:
                    case TpModel.Atx400:
                    case TpModel.Atx400_1080:
                        btnSetFactoryDefaults.Text = btnSetFactoryDefaults.Text.Replace("TPX", "ATX");
                        strSetSimbaDefaults = "Configuring camera for TPX...".Replace("TPX", "ATX");
                        break;

                    case TpModel.Otx300_1080:
                    case TpModel.Otx100_1080:
                        btnSetFactoryDefaults.Text = btnSetFactoryDefaults.Text.Replace("TPX", "OTX");
                        strSetSimbaDefaults = "Configuring camera for TPX...".Replace("TPX", "OTX");
                        break;

                    default:
                        strSetSimbaDefaults = "Configuring camera for TPX...";
                        break;
                }
            }

            
            base.Initialize(tp, model);
        }

        /// <summary>
        /// Check if we have the right camera type.
        /// </summary>
        public override bool SetCodec(int codec, string address)
        {
            // Does nothing here when the codec is already selected or is -1, and passes straight
            // to the base class.
            if ((codec != selectedCodec) && (codec != -1))
            {
                // Since we only check on transition into this page, that's OK.
                // In fact, we need to check because the codec may have differing
                // type of camera!!
                Camera camera = tpctrl.GetCamera(codec);
                // The camera is checked by its runtime type name, so any class whose name starts
                // with "SonyCamera" is accepted before the cast below.
                if ((camera == null) ||
                    !camera.GetType().Name.StartsWith("SonyCamera"))
                {
                    // Selects no codec and locks the controls. It returns true without passing the
                    // requested codec to the base class.
                    base.SetCodec(-1, address);
                    enterWaitState();
                    SetStatus("Unexpected camera model!");
                    SetDescription("Please disconnect all codecs, detect each codec's main camera using web UI, and then reconnect.");
                    return true;
                }
                cameraConfig = (SonyCamera)camera;

                // Changing Minimum, Maximum or Items can clamp a value or change the selection and
                // raise the handlers. The flag keeps those events from reaching the camera. These
                // limits replace the designer values, so focus becomes 409 to 3020 instead of 240
                // to 768.
                updateInProgress = true;
                udIris.Minimum = 0;
                udIris.Maximum = 17;

                udFocus.Minimum = 409;
                udFocus.Maximum = 3020;

                udRGain.Minimum = 0;
                udRGain.Maximum = 255;
                udBGain.Minimum = 0;
                udBGain.Maximum = 255;

                cbGain.Items.Clear();
                cbGain.Items.AddRange(SonyCamera.GainModes);
                updateInProgress = false;
            }

            return base.SetCodec (codec, address);
        }

        private void initializeCheckMarks()
        {
            // maxCodecs must be set before this runs, because it sizes the array. The constructor
            // sets it to 4 first.
            checkMarks = new Control[maxCodecs, (int)Task.Count];
            // Codec index 0 uses the controls ending in 1, index 1 uses those ending in 2, and so
            // on up to index 3.
            checkMarks[0, (int)Task.SetFactoryDefaults] = checkFactoryDefaults1;
            checkMarks[0, (int)Task.SetIrisGain] = checkIrisGain1;
            checkMarks[0, (int)Task.SetWhiteBalance] = checkWhiteBalance1;

            checkMarks[1, (int)Task.SetFactoryDefaults] = checkFactoryDefaults2;
            checkMarks[1, (int)Task.SetIrisGain] = checkIrisGain2;
            checkMarks[1, (int)Task.SetWhiteBalance] = checkWhiteBalance2;

            checkMarks[2, (int)Task.SetFactoryDefaults] = checkFactoryDefaults3;
            checkMarks[2, (int)Task.SetIrisGain] = checkIrisGain3;
            checkMarks[2, (int)Task.SetWhiteBalance] = checkWhiteBalance3;

            checkMarks[3, (int)Task.SetFactoryDefaults] = checkFactoryDefaults4;
            checkMarks[3, (int)Task.SetIrisGain] = checkIrisGain4;
            checkMarks[3, (int)Task.SetWhiteBalance] = checkWhiteBalance4;
        }

        /// <summary>
        /// Init the camera with the defaults telling it to go into the mode it is expected to bein at
        /// start time. SO the user doesn't have 'to remember' to reset all values.
        /// </summary>
        private void btnSetFactoryDefaults_Click(object sender, EventArgs e)
        {
            setFactoryDefaults();
        }

        private void setFactoryDefaults()
        {
            enterWaitState();
            SetStatus("Resetting camera to factory defaults...");

            cameraConfig.SetFactoryDefault();
            // A new reset invalidates the later steps, so their marks are hidden while the reset
            // mark is shown.
            showTaskComplete(selectedCodec, Task.SetFactoryDefaults, true);
            showTaskComplete(selectedCodec, Task.SetIrisGain, false);
            showTaskComplete(selectedCodec, Task.SetWhiteBalance, false);
            // Storing this task makes the next ready updatePage call go on to setSimbaDefaults
            // instead of refreshing the controls.
            currentTasks[selectedCodec] = Task.SetFactoryDefaults;

            startUpdateTimer(2000);
        }

        /// <summary>
        /// TP Control.ConfigForSimba.
        /// </summary>
        /// <remarks>
        /// The new method is "ConfigForSimba".
        /// Need to follow the advice of the prior version of this app and only do this if
        /// the prior step was done.
        /// </remarks>
        private void setSimbaDefaults()
        {
            enterWaitState ();
            SetStatus(strSetSimbaDefaults);
            // Paints the status text now, since the camera call below holds the UI thread until it
            // returns.
            this.Update();
            cameraConfig.ConfigForSimba();

            // The iris/gain mark is shown only when the factory reset mark is already visible for
            // this codec.
            if (isTaskCompleted(selectedCodec, Task.SetFactoryDefaults))
            {
                showTaskComplete(selectedCodec, Task.SetIrisGain, true);
            }
            // This value reaches the default case in updatePage, so the next ready tick ends the
            // sequence.
            currentTasks[selectedCodec] = Task.SetSimbaDefaults;

            startUpdateTimer(2000);
        }


        private void btnSetWhiteBalance_Click(object sender, EventArgs e)
        {
            // Disables the white balance controls and repaints before the camera call, so they
            // cannot be used during the one-touch run.
            Cursor.Current = Cursors.WaitCursor;
            btnSetWhiteBalance.Enabled = false;
            udRGain.Enabled = false;
            udBGain.Enabled = false;
            this.Update();

            cameraConfig.DoOneTouchWB();
            // The white balance mark also needs the factory reset mark. The task is not changed,
            // so the 1000 ms tick only reads the new R and B gains back.
            if (isTaskCompleted(selectedCodec, Task.SetFactoryDefaults))
            {
                showTaskComplete(selectedCodec, Task.SetWhiteBalance, true);
            }
            startUpdateTimer(1000);
            Cursor.Current = Cursors.Default;
        }

        private void cbGain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (updateInProgress)
                return;
            // SelectedItem is null when nothing is selected, as after Items.Clear. In that case
            // nothing is sent.
            string gainMode = (string)cbGain.SelectedItem;
            if (gainMode != null)
            {
                cameraConfig.SetGainMode(gainMode);
            }
        }

        private void udIris_ValueChanged(object sender, EventArgs e)
        {
            if (updateInProgress)
                return;
            // Sends nothing now; it hands the control to startUdCtrlTimer. OnCtrlValueChanged
            // later identifies it by reference to choose the camera setter.
            startUdCtrlTimer(udIris);
        }

        private void udFocus_ValueChanged(object sender, EventArgs e)
        {
            if (updateInProgress)
                return;
            startUdCtrlTimer(udFocus);
        }

        private bool isTaskCompleted(int codec, Task task)
        {
            // Returns false for codec -1 or out-of-range values and for Task.None or Count, so a
            // missing codec never reads as completed.
            return ((codec >= 0) && (codec < maxCodecs) &&
                    (task >= 0) && ((int)task < (int)Task.Count) &&
                    checkMarks[codec, (int)task].Visible);
        }

        private void showTaskComplete(int codec, Task task, bool bShow)
        {
            // Uses the same bounds as isTaskCompleted, so an invalid codec or task is ignored
            // instead of indexing outside checkMarks.
            if ((codec >= 0) && (codec < maxCodecs) &&
                (task >= 0) && ((int)task < (int)Task.Count))
            {
                if (bShow)
                    checkMarks[codec, (int)task].Show();
                else
                    checkMarks[codec, (int)task].Hide();
            }
        }

        protected override void enterWaitState()
        {
            // Disables every input control. exitWaitState re-enables only the defaults button, and
            // updatePage enables the others according to the camera's modes.
            btnSetFactoryDefaults.Enabled = false;
            udIris.Enabled = false;
            cbGain.Enabled = false;
            udFocus.Enabled = false;
            btnSetWhiteBalance.Enabled = false;
            udRGain.Enabled = false;
            udBGain.Enabled = false;
            base.enterWaitState();
        }

        protected override void exitWaitState()
        {
            btnSetFactoryDefaults.Enabled = true;
            base.exitWaitState();
        }

        private void udRGain_ValueChanged(object sender, EventArgs e)
        {
            if (updateInProgress)
                return;
            startUdCtrlTimer(udRGain);
        }

        private void udBGain_ValueChanged(object sender, EventArgs e)
        {
            if (updateInProgress)
                return;
            startUdCtrlTimer(udBGain);
        }

        protected override void OnCtrlValueChanged(object ctrl)
        {
            if (ctrl == udIris)
            {
                // The ranges set in SetCodec, at most 3020, fit in Int16. With no decimal places,
                // Value holds whole numbers, so the conversion does not round.
                cameraConfig.SetIrisPosition(Convert.ToInt16(udIris.Value));
            }
            else if (ctrl == udFocus)
            {
                cameraConfig.SetFocusPosition(Convert.ToInt16(udFocus.Value));
            }
            else if (ctrl == udRGain)
            {
                cameraConfig.SetRedGain(Convert.ToInt16(udRGain.Value));
            }
            else if (ctrl == udBGain)
            {
                cameraConfig.SetBlueGain(Convert.ToInt16(udBGain.Value));
            }
        }

        public SonyCamerasPage()
        {
            // The designer controls must exist before initializeCheckMarks stores references to
            // them, and maxCodecs must be set before the arrays are sized.
            InitializeComponent ();
            maxCodecs = 4;
            currentTasks = new Task[maxCodecs];
            currentTasks[0] = Task.None;
            currentTasks[1] = Task.None;
            currentTasks[2] = Task.None;
            initializeCheckMarks();

            PostInitComponent();
        }
    }
}
