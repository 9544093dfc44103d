using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;

namespace HDXDownGradeTool
{
    public partial class HDXDownGradeTool : Form
    {
        public delegate void LogMessageCallback(String text);  // definition for callback
        private bool downgradeSuccess;

        public HDXDownGradeTool()
        {
            InitializeComponent();
            Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            versionNum.Text = String.Format(versionNum.Text, ver.Major, ver.Minor, ver.Build);

            downgradeSuccess = false;
        }

        private void HDXDownGradeTool_Load(object sender, EventArgs e)
        {

        } // HDXDownGradeTool_Load

        /// <summary>
        /// An empty box keeps the value from the previous click, so a run can reuse an earlier
        /// address or password; PASSWORD stays null if never typed.
        /// </summary>
        private void btDownGrade_Click(object sender, EventArgs e)
        {
            if ( tbIPaddress.Text.Length > 0 ) {
                ADDRESS = tbIPaddress.Text;
            }

            if (tbPassword.Text.Length > 0) {
                PASSWORD = tbPassword.Text;
            }
            // Cleared before each run so a failed run is never reported with the previous run's
            // success.
            downgradeSuccess = false;

            if ((ADDRESS != null) && IsValidIP(ADDRESS)) {
                // The button stays disabled until the run completes, so a second click cannot
                // start the busy worker again.
                btDownGrade.Enabled = false;
                backgroundWorker1.RunWorkerAsync();
            }
            else {
                MessageBox.Show("Please type in valid HDX IP address first.", "HDX IP Address Missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Must be true before ReportProgress is called, or ReportProgress throws
            // InvalidOperationException.
            backgroundWorker1.WorkerReportsProgress = true;
            scheduledWork(new Dratavia.vertical.HDXDirectoryProcess());
        }

        // Occurs when System.ComponentModel.BackgroundWorker.ReportProgress(System.Int32) is called.
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread. Reported values 20 to 80 stay inside the bar's 0 to 100
            // range.
            downGradeprogressBar.Value = e.ProgressPercentage;
        }

        // Occurs when the background operation has completed, has been canceled,
        // or has raised an exception.
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btDownGrade.Enabled = true;
            if (downgradeSuccess)
            {
                downGradeprogressBar.Value = 100;
                logMessage("HDXDownGradeTool Downgrade Task Accomplished.");

                MessageBox.Show("Directory successfully downgraded.", "Entries Downgraded", MessageBoxButtons.OK);
            }
            else
            {
                logMessage("HDXDownGradeTool Downgrade Task Failed.");

                downGradeprogressBar.Value = downGradeprogressBar.Minimum;
                MessageBox.Show("Downgrade failed. Please check with your System Administrator.", "Directory Downgrade Failed.", MessageBoxButtons.OK);
            } // end-if
        } // backgroundWorker1_RunWorkerCompleted

        /// <summary>
        /// Steps run in this order, each only if all earlier steps raised no exception and the
        /// connection was made; a failed downgrade step still disconnects. Progress goes 20, 40,
        /// 60, 80, and completion sets 100. A null
        /// process leaves downgradeSuccess false, so the run is reported as failed.
        /// </summary>
        private void scheduledWork(Dratavia.vertical.IHDXDirectoryProcess hdxDirProcess)
        {
            if (hdxDirProcess != null) {
                bool okToProceed = true;

                // connect the logging event handler
                hdxDirProcess.LogEvent += new Dratavia.vertical.LogEventHandler(on_LogMessage);

                if (okToProceed) {
                    try {
                        logMessage("HDXDownGradeTool initiate api.");
                        // ADDRESS and PASSWORD are read on the worker thread. They are set on the
                        // UI thread before the worker starts.
                        hdxDirProcess.initProcess(ADDRESS, PASSWORD);
                        backgroundWorker1.ReportProgress(20);
                    }
                    catch (Exception) {
                        okToProceed = false;
                        MessageBox.Show("Error initiating API.", "API Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                
                if (okToProceed) {
                    try {
                        logMessage("HDXDownGradeTool connect to port 24.");
                        okToProceed = hdxDirProcess.connectToHDX();
                        backgroundWorker1.ReportProgress(40);
                    }
                    catch (Exception) {
                        okToProceed = false;
                        MessageBox.Show("Error connecting to HDX.", "Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                } // end-if
                
                if (okToProceed) {
                    try {
                        logMessage("HDXDownGradeTool downgrade HDX directory.");
                        hdxDirProcess.downgradeHDXDirectory();
                        backgroundWorker1.ReportProgress(60);
                    }
                    catch (Exception) {
                        okToProceed = false;
                        hdxDirProcess.disconnectToHDX();
                        MessageBox.Show("Error downgrading HDX directory.", "Downgrade Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                
                if (okToProceed) {
                    try {
                        logMessage("HDXDownGradeTool disconnect to port 24");
                        hdxDirProcess.disconnectToHDX();
                        backgroundWorker1.ReportProgress(80);
                        // Set only here, after all four steps finished without an exception. It is
                        // read on the UI thread once DoWork has returned.
                        downgradeSuccess = true;
                    }
                    catch(Exception) {
                        okToProceed = false;
                        MessageBox.Show("Error disconnecting from HDX on port 24.", "Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                } // end-if
            } // end-if
        } // scheduledWork

        // event handler for logging directory processing
        private void on_LogMessage(object sender, Dratavia.vertical.LogEventArgs e)
        {
            // Raised on the worker thread. Invoke runs WriteLog on the UI thread and blocks until
            // the line is written.
            this.rtbLog.Invoke(new LogMessageCallback(WriteLog), new object[] { e.logMsg });
        } // end-of on_LogMessage

        private void logMessage(string msg)
        {
            // Called from both the worker thread and the UI thread. Invoke is needed for the
            // worker side.
            this.rtbLog.Invoke(new LogMessageCallback(WriteLog), new object[] { msg });
        }

        public void WriteLog(string msg)
        {
            StringBuilder sb = new StringBuilder();
            DateTime now = System.DateTime.Now;

            // Uses a 24-hour time with milliseconds, e.g. "14:05:09.042  HDXDownGradeTool initiate
            // api.".
            sb.AppendFormat("{0}  {1}\n", now.ToString("HH:mm:ss.fff"), msg);
            rtbLog.AppendText(sb.ToString());
            rtbLog.ScrollToCaret();
        } // WriteLog

        /// <summary>
        /// validate a string matches the regular expression for an ip address
        /// </summary>
        /// <param name="addr">string to validate</param>
        /// <returns>true if a valid ip address, else false</returns>
        private bool IsValidIP(string addr)
        {
            //create our match pattern
            string pattern = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
            //create our Regular Expression object
            Regex check = new Regex(pattern);
            //boolean variable to hold the status
            bool valid = false;
            //check to make sure an ip address was provided
            if (addr == "")
            {
                //no address provided so return false
                valid = false;
            }
            else
            {
                //address provided so use the IsMatch Method
                //of the Regular Expression object
                valid = check.IsMatch(addr, 0);
            }
            //return the results
            return valid;
        }

        private void btExit_Click(object sender, EventArgs e)
        {
            this.Close();
        } // btExit_Click
    } // HDXDownGradeTool
} // HDXDownGradeTool
