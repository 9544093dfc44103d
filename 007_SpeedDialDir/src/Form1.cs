/*
 * A Windows Forms dialog that imports speed dial and directory entries from an ini file into a
 * remote system over HTTP. The user picks the file, enters the target address, user name and
 * password, and starts the import. The click handler validates input, disables the start button
 * and hands the file path to a BackgroundWorker. DoWork tests the connection and reads the
 * firmware version to choose an XML upload or a CSV upload with a speed dial merge, then parses
 * the ini file and sends the data. The worker stages share exceptionFlag, authorizationFailure and
 * errorMessage, which RunWorkerCompleted reads to pick the final message, while the reported
 * percentages drive the log lines.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Text;
using System.Threading;
using System.IO;
using System.Xml;
using System.Reflection;

namespace SpeedDialDir
{
	public class Form1 : System.Windows.Forms.Form
    {
		private System.ComponentModel.IContainer components;

		private Button createEntries;
		private TextBox ipAddress;
		private Label label3;
		private Label label4;
		private BackgroundWorker backgroundWorker1;
		private Label progressbar;
		private ProgressBar progressBar1;
		private Button loadfile;
		private TextBox inifilename;
		private RichTextBox richTxtLog;
		private Label lbImportLog;
		/// <summary>
		/// Filled by the worker once the ini file parses; ProgressChanged reads it at 50 and 90 and
		/// the CSV builder reads it too, so those paths assume parsing succeeded.
		/// </summary>
		private SystemConfig_Parser scparser;
		/// <summary>
		/// Reset to null at the start of each run and filled only on the CSV path, where Csvfile
		/// uses it to shape the packets.
		/// </summary>
		private WebLocalDirectory webLocalDir;
		/// <summary>
		/// Taken from the connection test response; used by the CSV generator and by the speed
		/// fallback in the log output.
		/// </summary>
		private string system_model;
		/// <summary>
		/// Passed as the third argument of HttpPost for CSV packets; the XML path passes
		/// localXmlFile instead.
		/// </summary>
		private static string localCsvFile = "C:\\dir.csv";
        private static string localXmlFile = "C:\\dir.xml";
		private Button btcancel;
		private string inifilepath;
		/// <summary>
		/// Single failure flag shared by all stages: each stage runs only while it is false, so the
		/// first failure skips everything after it. The send methods also return it.
		/// </summary>
		private bool exceptionFlag;
		/// <summary>
		/// Checked before errorMessage when the run completes, so an authorization failure wins
		/// over any error text.
		/// </summary>
		private bool authorizationFailure;
		/// <summary>
		/// Holds the text after an "Error:" prefix, because Substring(6) drops exactly those six
		/// characters.
		/// </summary>
		private string errorMessage;
		TextBox tbuser;
		Label versionNum;
		TextBox tbpwd;
		Label label1;
		Label label2;
		/// <summary>
		/// Copied from the text boxes only when both are non-empty; otherwise the values from an
		/// earlier run (null on the first run) are sent.
		/// </summary>
		private string userName;
		private string password;
		/// <summary>
		/// Parallel arrays: index k of the name array and index k of the file-name array describe
		/// the same entry already on the system.
		/// </summary>
		private string[] existingSDEntriesName;
		private string[] existingSDEntriesFileName;
		
		// Cleans up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}       
		
		#region Form Init
		/// <summary>
		/// Builds the layout and wires the three button clicks and the three worker events;
		/// versionNum starts as a format string that the constructor fills in.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.createEntries = new System.Windows.Forms.Button();
			this.ipAddress = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.progressbar = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.loadfile = new System.Windows.Forms.Button();
			this.inifilename = new System.Windows.Forms.TextBox();
			this.richTxtLog = new System.Windows.Forms.RichTextBox();
			this.lbImportLog = new System.Windows.Forms.Label();
			this.btcancel = new System.Windows.Forms.Button();
			this.tbuser = new System.Windows.Forms.TextBox();
			this.versionNum = new System.Windows.Forms.Label();
			this.tbpwd = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// createEntries
			// 
			this.createEntries.Location = new System.Drawing.Point(432, 63);
			this.createEntries.Name = "createEntries";
			this.createEntries.Size = new System.Drawing.Size(76, 24);
			this.createEntries.TabIndex = 9;
			this.createEntries.Text = "Start Import";
			this.createEntries.UseVisualStyleBackColor = true;
			this.createEntries.Click += new System.EventHandler(this.createEntries_Click);
			// 
			// ipAddress
			// 
			this.ipAddress.Location = new System.Drawing.Point(185, 62);
			this.ipAddress.Name = "ipAddress";
			this.ipAddress.Size = new System.Drawing.Size(138, 20);
			this.ipAddress.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 65);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(160, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "IP Address of System to Update:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 26);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(138, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Speed Dial ini File to Import:";
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			// 
			// progressbar
			// 
			this.progressbar.AutoSize = true;
			this.progressbar.Location = new System.Drawing.Point(12, 174);
			this.progressbar.Name = "progressbar";
			this.progressbar.Size = new System.Drawing.Size(51, 13);
			this.progressbar.TabIndex = 12;
			this.progressbar.Text = "Progress:";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(102, 174);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(397, 23);
			this.progressBar1.TabIndex = 13;
			// 
			// loadfile
			// 
			this.loadfile.Location = new System.Drawing.Point(432, 24);
			this.loadfile.Name = "loadfile";
			this.loadfile.Size = new System.Drawing.Size(76, 24);
			this.loadfile.TabIndex = 2;
			this.loadfile.Text = "Browse...";
			this.loadfile.UseVisualStyleBackColor = true;
			this.loadfile.Click += new System.EventHandler(this.loadfile_Click);
			// 
			// inifilename
			// 
			this.inifilename.Location = new System.Drawing.Point(185, 26);
			this.inifilename.Name = "inifilename";
			this.inifilename.Size = new System.Drawing.Size(241, 20);
			this.inifilename.TabIndex = 1;
			// 
			// richTxtLog
			// 
			this.richTxtLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTxtLog.Location = new System.Drawing.Point(102, 211);
			this.richTxtLog.Name = "richTxtLog";
			this.richTxtLog.Size = new System.Drawing.Size(397, 187);
			this.richTxtLog.TabIndex = 11;
			this.richTxtLog.Text = "";
			// 
			// lbImportLog
			// 
			this.lbImportLog.AutoSize = true;
			this.lbImportLog.Location = new System.Drawing.Point(12, 211);
			this.lbImportLog.Name = "lbImportLog";
			this.lbImportLog.Size = new System.Drawing.Size(60, 13);
			this.lbImportLog.TabIndex = 14;
			this.lbImportLog.Text = "Import Log:";
			// 
			// btcancel
			// 
			this.btcancel.Location = new System.Drawing.Point(432, 93);
			this.btcancel.Name = "btcancel";
			this.btcancel.Size = new System.Drawing.Size(76, 24);
			this.btcancel.TabIndex = 10;
			this.btcancel.Text = "Close";
			this.btcancel.UseVisualStyleBackColor = true;
			this.btcancel.Click += new System.EventHandler(this.btcancel_Click);
			// 
			// tbuser
			// 
			this.tbuser.Location = new System.Drawing.Point(185, 96);
			this.tbuser.Name = "tbuser";
			this.tbuser.Size = new System.Drawing.Size(138, 20);
			this.tbuser.TabIndex = 6;
			// 
			// versionNum
			// 
			this.versionNum.AutoSize = true;
			this.versionNum.Location = new System.Drawing.Point(12, 385);
			this.versionNum.Name = "versionNum";
			this.versionNum.Size = new System.Drawing.Size(93, 13);
			this.versionNum.TabIndex = 15;
			this.versionNum.Text = "Version {0}.{1}.{2}";
			// 
			// tbpwd
			// 
			this.tbpwd.Location = new System.Drawing.Point(185, 127);
			this.tbpwd.Name = "tbpwd";
			this.tbpwd.PasswordChar = '*';
			this.tbpwd.Size = new System.Drawing.Size(138, 20);
			this.tbpwd.TabIndex = 8;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 97);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(162, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "User Name of System to Update:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 130);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(155, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Password of System to Update:";
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(520, 422);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbpwd);
			this.Controls.Add(this.versionNum);
			this.Controls.Add(this.tbuser);
			this.Controls.Add(this.btcancel);
			this.Controls.Add(this.lbImportLog);
			this.Controls.Add(this.richTxtLog);
			this.Controls.Add(this.inifilename);
			this.Controls.Add(this.loadfile);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.progressbar);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ipAddress);
			this.Controls.Add(this.createEntries);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.Text = "Import Speed Dial Numbers";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		public Form1(string[] args)
		{
			InitializeComponent();
			exceptionFlag = false;
			authorizationFailure = false;
			errorMessage = "";
			
			// Runs before the password check below, so a password supplied with -p1 is already in
			// tbpwd when that check runs.
			ParseArgs(args);
			
			// A password supplied on the command line makes the user name default to "admin".
			if(tbpwd.Text != null && tbpwd.Text.Length > 0)
			    tbuser.Text = "admin";
			    
			Version ver = Assembly.GetExecutingAssembly().GetName().Version;
			versionNum.Text = String.Format(versionNum.Text, ver.Major, ver.Minor, ver.Build);
		}
		#endregion
		
		#region BUTTON CLICKS
		private void createEntries_Click(object sender, EventArgs e)
		{
			authorizationFailure = false;
			errorMessage = "";
			// If either box is empty, the stored credentials are left as they were rather than
			// cleared.
			if(tbuser.Text.Length != 0 && tbpwd.Text.Length != 0)
			{
				userName = tbuser.Text;
				password = tbpwd.Text;
			}
			// The length test short-circuits, so IpAddressCheck never sees an empty string.
			if(ipAddress.Text.Length == 0 || !IpAddressCheck(ipAddress.Text))
			{
				MessageBox.Show("Please type in HDX IP address first.", "HDX IP MISSING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The path is read from the text box, so a typed path works as well as one chosen with
			// Browse.
			inifilepath = inifilename.Text;
			if(inifilepath != null)
			{
				if(File.Exists(inifilepath))
				{
					try{
						inifilename.Text = inifilepath;
						// The maximum is 100 because the worker reports plain percentages (10 to
						// 90).
						progressBar1.Maximum = 100;
						// The flag is cleared before the new run because every worker stage tests
						// it first.
						exceptionFlag = false;
						// BackgroundWorker.ReportProgress throws InvalidOperationException unless
						// this is true.
						backgroundWorker1.WorkerReportsProgress = true;
	                    // The button stays disabled until the import completes, so a second click
	                    // cannot reset the flags of the running import.
	                    createEntries.Enabled = false;
	                    // The path reaches DoWork as e.Argument; RunWorkerAsync throws when the
	                    // worker is already busy, which lands in the catch below.
	                    backgroundWorker1.RunWorkerAsync(inifilepath);
					}catch(Exception){
						exceptionFlag = true;
						MessageBox.Show("Error opening file.", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
	                }
				}else{
					MessageBox.Show("File not found.", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		#endregion
		
		#region BACKGROUND WORKER THREAD 
		/// <summary>
		/// Runs on the worker thread as a chain of stages, each guarded by exceptionFlag:
		/// connection test (10), version check, directory fetch on the CSV path, ini parsing (20,
		/// 30), then the XML or CSV send, and finally 90.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			try{
				string clearResp = null;
				webLocalDir = null;
                WebConMgr webConMgr = new WebConMgr();
                
                webConMgr.setUserName(userName);
				webConMgr.setPassword(password);
                
                bool supportsXml = false;
                
                if(!exceptionFlag){
                    try{
                        backgroundWorker1.ReportProgress(10);
                        // The response is sorted: null means failure; containing both "401" and
                        // "Unauthorized" means an authorization failure; an "Error:" prefix
                        // carries a message; anything else is parsed for the system model.
                        string response = webConMgr.TestConnect(ipAddress.Text);
	                    if(response == null){
	                    	exceptionFlag = true;
	                    }else{
		                    if(response.Contains("401") && response.Contains("Unauthorized")){          
		                        exceptionFlag = true;
		                        authorizationFailure = true;
		                    }else if(response.StartsWith("Error:")){
			                	exceptionFlag = true;
			                	// E.g. "Error: timeout" gives " timeout", with the leading space
			                	// kept.
			                	errorMessage = response.Substring(6);
			                }else{
			                	system_model = webConMgr.SystemModel(response);
	                       	}
	                    }
	                }catch(Exception){
	                	exceptionFlag = true;
	                }
	            }
				
				// Check whether the target system supports XML configuration-driven import.
				if(!exceptionFlag){
					// Decides between the XML path and the CSV path; this is the first of two
					// GetVersion calls on the XML path.
					supportsXml = SystemSupportsXml(webConMgr, ipAddress.Text);
				}
				
				// If not, use method that reads the directory config off the box in use
				// to customize the CSV we send.
				if(!exceptionFlag && !supportsXml){
					try{
	                    // The directory configuration is fetched only for the CSV path, where
	                    // Csvfile uses it to build the packets.
	                    webLocalDir = new WebLocalDirectory();
	                	clearResp = webLocalDir.GetWebLocalDirectory(ipAddress.Text, webConMgr);	                	
	                }catch(Exception){
	                    if(clearResp == null){
	                    	exceptionFlag = true;
	                    }else{
		                	if(clearResp.Contains("401") && clearResp.Contains("Unauthorized")){          
		                        exceptionFlag = true;
		                    }else if(clearResp.StartsWith("Error:")){
			                	exceptionFlag = true;
			                	errorMessage = clearResp.Substring(6);
			                }
		                }
	                }
				}
				
				if(!exceptionFlag){
					try{	
						backgroundWorker1.ReportProgress(20);
						// This local hides the field of the same name and holds the path passed to
						// RunWorkerAsync.
						string inifilepath = e.Argument as string;
                        // Progress 20 is reported before parsing and 30 after it, and these
                        // percentages map to the "Parsing" and "Parsed" log lines.
                        scparser = new SystemConfig_Parser(inifilepath);
                        backgroundWorker1.ReportProgress(30);
                    }catch(Exception){
                        exceptionFlag = true;
                    }
				}
				
				if(!exceptionFlag){
					// If target system supports XML configuration-driven import,
					// build and send the XML directory import sets
					if (supportsXml) {
	                	// The XML path builds its document straight from the parsed configuration,
	                	// with no directory fetch.
	                	SendXmlFile(scparser.sys_config, webConMgr);
	                // Otherwise, build and send the CSV set
	                }else{
		                SendCsvFile(webConMgr);
	                }
                }
				
				if(!exceptionFlag){
					// 90 makes ProgressChanged log the video and audio entry counts from scparser.
					backgroundWorker1.ReportProgress(90);
				}
				
			}catch(Exception){
				// Any exception that escapes the stages still sets the flag, so the completion
				// handler reports a failure.
				exceptionFlag = true;
				MessageBox.Show("Exception Found.", "Check Exception", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Major version 2 needs minor 6 or above, and any higher major qualifies: 2.5 gives false,
		/// 2.6 gives true, 3.0 gives true, and 1.9 gives false.
		/// </summary>
		private bool SystemSupportsXml(WebConMgr webConMgr, String ipAddress)
        {
		    WebConMgr.VersionNumber versionInfo = webConMgr.GetVersion(ipAddress);
		    
		    Boolean supportsXml = false;
		    
		    if (versionInfo.verMajor == 2) {
          		supportsXml = versionInfo.verMinor >= 6;
              
		    } else if (versionInfo.verMajor > 2) {
		       supportsXml = true;
           }

            return supportsXml;
        }
		
		/// <summary>
		/// Returns the newer address format only for major version 3 and above, so a 2.6 system
		/// takes the XML path with the earlier format.
		/// </summary>
		private SpeedDialDirUtil.SpeeddialDir_HDXRelease GetXmlImportAddressFormat(WebConMgr webConMgr, String ipAddress)
		{
		    WebConMgr.VersionNumber versionInfo = webConMgr.GetVersion(ipAddress);
		    
		    // Default to the Dir_PriorCanyonRelease address format
		    SpeedDialDirUtil.SpeeddialDir_HDXRelease address_format = SpeedDialDirUtil.SpeeddialDir_HDXRelease.SpeedDialDirConst_Dir_PriorCanyonRelease;
		    
		    if (versionInfo.verMajor >= 3) {
          		// Use the Dir_CanyonOrUpperRelease address format
		        address_format = SpeedDialDirUtil.SpeeddialDir_HDXRelease.SpeedDialDirConst_Dir_CanyonOrUpperRelease;              
		    }

            return address_format;
		}
		
		/// <summary>
		/// Two phases: post each CSV packet, then fetch the system's current speed dial list, merge
		/// it with the ini entries and bulk-load the result. Returns exceptionFlag.
		/// </summary>
		private bool SendCsvFile(WebConMgr webConMgr)
		{
			string resp = null;
			Csvfile csvfile = null;
			string[] csvPackets = null;
			
			try{
				// If building or generating the packets throws, the flag is set and both phases
				// are skipped.
				csvfile = new Csvfile(scparser, webLocalDir);
            	csvPackets = csvfile.GenerateCsvStr(system_model);
        	}catch(Exception){
				exceptionFlag = true;
			}
			
			if(!exceptionFlag){
				try{
            		backgroundWorker1.ReportProgress(50);
            		// The loop keeps iterating after a failure, but the inner flag test skips
            		// sending the remaining packets.
            		foreach (string csvStrPacket in csvPackets){
            			if(!exceptionFlag){
            				// Each packet is preceded by a 2-second pause, so three packets take
            				// at least 6 seconds.
            				Thread.Sleep(2000);
				            try{
				                resp = webConMgr.HttpPost(ipAddress.Text, csvStrPacket, localCsvFile);
				                // Failure is detected two ways: an exact "Authorization failure"
				                // return value, or an exception whose message contains
				                // "Unauthorized".
				                if(resp != null && resp.Equals("Authorization failure")){
				                	exceptionFlag = true;
				                	authorizationFailure = true;
				                }else if(resp != null && resp.StartsWith("Error:")){
				                	exceptionFlag = true;
				                	errorMessage = resp.Substring(6);
				                }
				            }catch(Exception cex){
				            	if(cex.Message.Contains("Unauthorized")){
				            		authorizationFailure = true;
				            	}
				                exceptionFlag = true;
				            }
            			}
            		}
            	}catch(Exception hex){
            		if(hex.Message.Contains("Unauthorized")){
				    	authorizationFailure = true;
				    }
				    exceptionFlag = true;
            	}
			}
			
			if(!exceptionFlag){
			try{
	            backgroundWorker1.ReportProgress(70);
	            // The fetched page is cut down to the entries text and parsed into
	            // existingSDEntriesName and existingSDEntriesFileName before the branch below
	            // tests them.
	            resp = webConMgr.HttpGetSpeedDialEntries(ipAddress.Text);
	            string old_entries = SplitEntriesString(resp);
	            ParsingExistingSDEntriesNameAndFileName(old_entries);
	        	if(old_entries != null && !old_entries.Equals("") && (existingSDEntriesName != null || existingSDEntriesFileName != null)){
	            	string[] destSDEntriesName = null;
	            	string[] destSDEntriesFileName = null;
	            	int nameIndexHelpDesk;
	            	int fileIndexHelpDesk;
	            	
	            	// remove help desk cause help desk entry is not gathered from ini file
	            	nameIndexHelpDesk = findStringPos(csvfile.speedDialFileName, "Help_Desk.abk");
	            	if(nameIndexHelpDesk >= 0){
	            		destSDEntriesName = RemoveStringFromArray(csvfile.SpeedDialName, "Help Desk");
	            		destSDEntriesFileName = RemoveStringFromArray(csvfile.speedDialFileName, "Help_Desk.abk");
	            		
	            }else{ // if "Help_Desk.abk" is not found, try to find "Help Desk" entry to remove from the list
	            		nameIndexHelpDesk = findStringPos(csvfile.SpeedDialName, "Help Desk");
	            		string nameHelpDesk = null;
	            		if(csvfile.speedDialFileName != null && nameIndexHelpDesk >= 0 && nameIndexHelpDesk < csvfile.speedDialFileName.Length){
	            			nameHelpDesk = csvfile.speedDialFileName[nameIndexHelpDesk];
	            	}
	            	if(nameHelpDesk != null){
		            	destSDEntriesName = RemoveStringFromArray(csvfile.SpeedDialName, "Help Desk");
		            	destSDEntriesFileName = RemoveStringFromArray(csvfile.speedDialFileName, nameHelpDesk);
	            	}else{ // if nothing found, do nothing
	            		destSDEntriesName = csvfile.SpeedDialName;
		            	destSDEntriesFileName = csvfile.speedDialFileName;
	            	}
	            	}
	            	// The ini entries, minus Help Desk, come first. On a case-insensitive clash of
	            	// the name or the file name the entry already on the system is kept, and the ini
	            	// entry leaves both lists, so names and file names stay parallel.
	            	List<string> keptNames = new List<string>();
	            	List<string> keptFileNames = new List<string>();
	            	for(int k = 0; k < destSDEntriesName.Length; k++){
	            		bool exist = false;
	            		foreach(string s in existingSDEntriesName){
	            			exist = exist || destSDEntriesName[k].Equals(s, StringComparison.OrdinalIgnoreCase);
	            		}
	            		foreach(string s in existingSDEntriesFileName){
	            			exist = exist || destSDEntriesFileName[k].Equals(s, StringComparison.OrdinalIgnoreCase);
	            		}
	            		if(!exist){
	            			keptNames.Add(destSDEntriesName[k]);
	            			keptFileNames.Add(destSDEntriesFileName[k]);
	            		}
	            	}
	            	// Clashes were already dropped above, so the join's own case-insensitive check
	            	// has nothing left to remove and both lists keep the same length.
	            	string[] allSDEntriesName = joinTwoStringArray(keptNames.ToArray(), existingSDEntriesName);
	            	string[] allSDEntriesFileName = joinTwoStringArray(keptFileNames.ToArray(), existingSDEntriesFileName);
	            	
	            	try{
	            		// Sends the merged lists: surviving ini entries first, then every existing
	            		// entry.
	            		resp = webConMgr.BulkloadSpeedDialEntries(allSDEntriesName, allSDEntriesFileName, ipAddress.Text);
		            }catch(Exception caex){
		            	if(caex.Message.Contains("Unauthorized")){
					    	authorizationFailure = true;
					    }
					    exceptionFlag = true;
				    }
	            }else{
	            	// With no existing entries parsed, only the ini entries are loaded, with Help
	            	// Desk removed when its name is found.
	            	try{ // if entries not found either contacts or speed dial use the entries in ini file directly
	            	string[] destSDEntriesName = null;
	            	string[] destSDEntriesFileName = null;
	            	int nameIndexHelpDesk;
	            	string nameHelpDesk = null;
	            	
	            	nameIndexHelpDesk = findStringPos(csvfile.SpeedDialName, "Help Desk");
            		if(csvfile.speedDialFileName != null && nameIndexHelpDesk >= 0 && nameIndexHelpDesk < csvfile.speedDialFileName.Length){
            			nameHelpDesk = csvfile.speedDialFileName[nameIndexHelpDesk];
            		}
            		
            		// if nothing found, do nothing
            		if(nameHelpDesk != null){
            			destSDEntriesName = RemoveStringFromArray(csvfile.SpeedDialName, "Help Desk");
            			destSDEntriesFileName = RemoveStringFromArray(csvfile.speedDialFileName, nameHelpDesk);
            		}else{
            			destSDEntriesName = csvfile.SpeedDialName;
		            	destSDEntriesFileName = csvfile.speedDialFileName;
            		}
	            	resp = webConMgr.BulkloadSpeedDialEntries(destSDEntriesName, destSDEntriesFileName, ipAddress.Text);
	            	}catch(Exception caex){
		            	if(caex.Message.Contains("Unauthorized")){
					    	authorizationFailure = true;
					    }
					    exceptionFlag = true;
		            }
	            }
	            }catch(Exception hex){
            		if(hex.Message.Contains("Unauthorized")){
				    	authorizationFailure = true;
				    }
				    exceptionFlag = true;
            	}
	        }
	        
	        return exceptionFlag;
		}
		
		/// <summary>
		/// Builds one XML document from the parsed configuration, serializes it in memory and posts
		/// it once. Returns exceptionFlag.
		/// </summary>
		private bool SendXmlFile(SystemConfig_Parser.System_Config sysConfig, WebConMgr webConMgr)
		{
			XmlImportDirectory xml_directory = new XmlImportDirectory();
			// The address format comes from a second GetVersion call, made here.
			XmlDocument xmlDocument = xml_directory.CreateDirXml(sysConfig, GetXmlImportAddressFormat(webConMgr, ipAddress.Text));
		  		            	
            // Progress 50 writes the same "Csv String generated" and detail log lines as the CSV
            // path.
            backgroundWorker1.ReportProgress(50);
            
			try{
				// The same 2-second pause as before each CSV packet.
				Thread.Sleep(2000);
				    
				// Write the XML document to a string in memory
				StringWriter sw = new StringWriter();
				XmlTextWriter xw = new XmlTextWriter(sw);
				xmlDocument.WriteTo(xw);
				String xmlString = sw.ToString();
				    
				try{
					// Failure handling is the same as for CSV packets.
					string resp = webConMgr.HttpPost(ipAddress.Text, xmlString, localXmlFile);
					if(resp != null && resp.Equals("Authorization failure")){
				        	exceptionFlag = true;
				        	authorizationFailure = true;
				        }else if(resp != null && resp.StartsWith("Error:")){
				        	exceptionFlag = true;
				        	errorMessage = resp.Substring(6);
				        }
				            
				    }catch(Exception cex){
				        if(cex.Message.Contains("Unauthorized")){
				            authorizationFailure = true;
				        }
				        exceptionFlag = true;
				    }
           				
			}catch(Exception hex){
       			if(hex.Message.Contains("Unauthorized")){
      				authorizationFailure = true;
  				}
  				exceptionFlag = true;
       		}
       	
       		return exceptionFlag;
		}

		/// <summary>
		/// Runs on the UI thread after DoWork ends; it re-enables the start button and picks the
		/// message in this order: success, authorization failure, error text, generic failure.
		/// Failure returns the bar to its minimum.
		/// </summary>
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			createEntries.Enabled = true;
			if(!exceptionFlag){
				progressBar1.Value = progressBar1.Maximum;
				WriteLog("Import Task Accomplished.");
				MessageBox.Show("Entries successfully Imported.", "Speed Dial Entries Imported", MessageBoxButtons.OK);
			}else if(authorizationFailure){
				WriteLog("Import Task Failed.");
				MessageBox.Show("Authorization failure. Please check your user name and password.", "Speed Dial Entries Import Failed", MessageBoxButtons.OK);
				progressBar1.Value = progressBar1.Minimum;
			}else if(errorMessage != null && errorMessage.Length > 0){
                WriteLog("Import Task Failed.");
                MessageBox.Show("Error: " + errorMessage, "Speed Dial Entries Import Failed", MessageBoxButtons.OK);
                progressBar1.Value = progressBar1.Minimum;
            }else{
				WriteLog("Import Task Failed.");
				MessageBox.Show("Import failed.", "Speed Dial Entries Import Failed", MessageBoxButtons.OK);
				progressBar1.Value = progressBar1.Minimum;
			}
		}

		/// <summary>
		/// Runs on the UI thread; each reported percentage selects its log lines, and any other
		/// value only moves the bar.
		/// </summary>
		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progressBar1.Value = e.ProgressPercentage;
			if(e.ProgressPercentage == 10){
				WriteLog("Verifying connection with target system…");
			}else if(e.ProgressPercentage == 20){
				// Reported only after the connection test, the version check and, on the CSV path,
				// the directory fetch have all passed.
				WriteLog("Connection verified.");
				WriteLog("Parsing System config file...");
			}else if(e.ProgressPercentage == 30){
				WriteLog("System Config file Parsed.");
				WriteLog("Generating Csv string...");
			}else if(e.ProgressPercentage == 50){
				WriteLog("Csv String generated.");
				PrintSpeedDialImportDetail();
				PrintAudioNumImportDetail();
				WriteLog("Importing Local Directory entries...");
			}else if(e.ProgressPercentage == 70){
				WriteLog("Local Directory entries imported.");
				WriteLog("Importing Speed Dial entries...");
			}else if(e.ProgressPercentage == 90){
				WriteLog("Speed Dial entries imported.");
				WriteLog(scparser.sys_config.SpeedDialInfo.SpeedDialNum + " Video speed dial entries imported.");
				WriteLog(scparser.sys_config.AudioSpeedDialInfo.AudioSDNum + " Audio speed dial entries imported.");
			}
		}
		#endregion
		
		#region IP ADDRESS VERIFY
		private bool IpAddressCheck(string _ipAddress)
		{
			char[] _ip = _ipAddress.ToCharArray(0,_ipAddress.Length);
			int curpos = 0;
			int prepos = 0;
			int ip_len = _ip.Length;
			bool ret = true;
			int it = 0;
			bool port = false;
			try{
			for (int i =0; i < ip_len; i++)
			{
				if(_ip[i] == '.'){
					curpos = prepos;
					prepos = i+1;
					int val = Convert.ToInt32(_ipAddress.Substring(curpos,(i-curpos)));
					ret = ret&&(val<256&&val>=0);
					it++;
				}
				else if(_ip[i] == ':')
				{
					curpos = prepos;
					prepos = i+1;
					int val = Convert.ToInt32(_ipAddress.Substring(curpos,(i-curpos)));
					ret = ret&&(val<256&&val>=0);
					it++;
					port = true;
				}	
				else{
					if(i == (ip_len-1) && !port){
						curpos = prepos;
						int val = Convert.ToInt32(_ipAddress.Substring(curpos,(i-curpos+1)));
						ret = ret&&(val<256&&val>=0);
					}else{
						if(i ==(ip_len-1)){
							if(port){
								curpos = prepos;
								int val = Convert.ToInt32(_ipAddress.Substring(curpos,(i-curpos+1)));
								ret = ret&&(val>0);
							}
						}
					}								
				}
			}
			// Three dots, plus one ':' before a port when there is one.
			return (ret&&(port ? it==4 : it==3));
			}catch{
				return false;
			}
		}
		#endregion
		
		#region Button 'Load ini file' Load file Click
		/// <summary>
		/// The chosen path goes into both the field and the text box; the start handler later reads
		/// it back from the text box.
		/// </summary>
		private void loadfile_Click(object sender, EventArgs e)
		{
			OpenFileDialog getinifile = new OpenFileDialog();
			getinifile.Filter = "INI Files (*.ini)|*.ini";
            getinifile.Title = "Browse INI file";
            if (getinifile.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            try{
		      	inifilepath = getinifile.FileName;
			    inifilename.Text = inifilepath;
            }catch (Exception){
                exceptionFlag = true;
                MessageBox.Show("Error opening file.", "File Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
		}
		#endregion
		
		#region Button Cancel Click
		private void btcancel_Click(object sender, EventArgs e)
		{
			Close();
		}
		#endregion
		
		#region write to log
		/// <summary>
		/// Each line gets a millisecond timestamp, e.g. "14:03:07.125  Connection verified.", and
		/// the box scrolls to show it.
		/// </summary>
		public void WriteLog(String msg)
		{
			StringBuilder tosb = new StringBuilder();
			DateTime timeStamp = DateTime.Now;
			tosb.AppendFormat("{0}  {1}\n", timeStamp.ToString("HH:mm:ss.fff"), msg);
			richTxtLog.AppendText(tosb.ToString());
			richTxtLog.ScrollToCaret();
		}
		#endregion
		
		#region print detailed information to log window
		/// <summary>
		/// Video entries are read from index 1 up to SpeedDialNum, and codec addresses from indices
		/// 1 to 4. The speed shown is the entry's own speed, else DefaultCallSpeed, else a fixed
		/// value for either of two model strings, else "Auto". A known model that matches neither
		/// string writes no speed line.
		/// </summary>
		public void PrintSpeedDialImportDetail()
		{
			if(scparser.sys_config.SystemModel != null){
				WriteLog("SystemModel: " + scparser.sys_config.SystemModel);
				WriteLog("SystemName: " + scparser.sys_config.SystemName);
				WriteLog("DefaultCallSpeed: " + scparser.sys_config.DefaultCallSpeed);
				WriteLog("HelpDesk: " + scparser.sys_config.HelpDesk);
				for(int j = 1; j <= Convert.ToInt32(scparser.sys_config.SpeedDialInfo.SpeedDialNum); j++){
					WriteLog("Video Entry "+scparser.sys_config.SpeedDialInfo.SpeedDials[j].SpeedDialIndex+" - Name:"+scparser.sys_config.SpeedDialInfo.SpeedDials[j].Name);
					string item = scparser.sys_config.SpeedDialInfo.SpeedDials[j].SpeedDialIndex;
					WriteLog("Video Entry "+item+" - Codec 1:"+scparser.sys_config.SpeedDialInfo.SpeedDials[j].IP[1]);
					WriteLog("Video Entry "+item+" - Codec 2:"+scparser.sys_config.SpeedDialInfo.SpeedDials[j].IP[2]);
					WriteLog("Video Entry "+item+" - Codec 3:"+scparser.sys_config.SpeedDialInfo.SpeedDials[j].IP[3]);
					WriteLog("Video Entry "+item+" - Codec 4:"+scparser.sys_config.SpeedDialInfo.SpeedDials[j].IP[4]);
					if(scparser.sys_config.SpeedDialInfo.SpeedDials[j].speed != null){
						if(scparser.sys_config.SpeedDialInfo.SpeedDials[j].speed.Length != 0){
							WriteLog("Video Entry "+item+" - Speed:"+scparser.sys_config.SpeedDialInfo.SpeedDials[j].speed);
						}else if(scparser.sys_config.DefaultCallSpeed != null && scparser.sys_config.DefaultCallSpeed.Length != 0){
							WriteLog("Video Entry "+item+" - Speed:"+scparser.sys_config.DefaultCallSpeed);
						}else if(system_model != null){
							if(system_model.Equals("HDX 9004")){
								WriteLog("Video Entry "+item+" - Speed:"+"4096");
							}else if(system_model.Equals("HDX 8000")){
								WriteLog("Video Entry "+item+" - Speed:"+"6144");
							}
						}else{
							WriteLog("Video Entry "+item+" - Speed:"+"Auto");
						}
					}else if(scparser.sys_config.DefaultCallSpeed != null && scparser.sys_config.DefaultCallSpeed.Length != 0){
						WriteLog("Video Entry "+item+" - Speed:"+scparser.sys_config.DefaultCallSpeed);
					}else if(system_model != null){
							if(system_model.Equals("HDX 9004")){
								WriteLog("Video Entry "+item+" - Speed:"+"4096");
							}else if(system_model.Equals("HDX 8000")){
								WriteLog("Video Entry "+item+" - Speed:"+"6144");
							}
					}else{
						WriteLog("Video Entry "+item+" - Speed:"+"Auto");
					}
				}
			}
		}
		
		/// <summary>
		/// Audio entries are read from index 1 up to AudioSDNum, from the parallel name and Tel
		/// arrays.
		/// </summary>
		public void PrintAudioNumImportDetail()
		{
			if(scparser.sys_config.SystemModel != null){
					for(int j = 1; j <= Convert.ToInt32(scparser.sys_config.AudioSpeedDialInfo.AudioSDNum); j++){
						WriteLog("Audio Entry "+j+" - Name:"+scparser.sys_config.AudioSpeedDialInfo.name[j]);
						WriteLog("Audio Entry "+j+" - Tel:"+scparser.sys_config.AudioSpeedDialInfo.Tel[j]);
					}
				}
		}
		#endregion
		
		#region Parsing the detailed Speed Dial Entries for later verification
		public void ParsingExistingSDEntriesNameAndFileName(string old_entries)
		{
			// Nothing stays from an earlier call: with no entries both arrays are null.
			existingSDEntriesName = null;
			existingSDEntriesFileName = null;
			// The entry count is the number of '|' separators plus one, so "a|b" counts 2 entries.
			if(old_entries != null && !old_entries.Length.Equals(0) && !old_entries.Equals("")){
				int file_num = 0;
				foreach(char ch in old_entries){
					if(ch == '|'){
						file_num = file_num + 1;
					}
				}
				file_num = file_num + 1;
				// Runs before the '|' characters are stripped, because CleanBaseDNInfo works from
				// their positions.
				old_entries = CleanBaseDNInfo(old_entries);
				old_entries = old_entries.Replace("'", "");
				string tmp1 = old_entries.Replace("\"", "");
				old_entries = tmp1.Replace("|", "");
				// Each entry is treated as 24 split fields: field 0 is the name, field 3 the
				// contact type, and field 12 or 15 the file name. E.g. field 27 is field 3 of
				// entry 1.
				string[] arr = old_entries.Split('/','~','>');
               if (arr.Length > 1)
               {
				// The arrays are filled only when the split yields more than one field.
				existingSDEntriesName = new string[file_num];
				// Sized from the separator count; the i/24 < file_num tests keep extra fields from
				// writing past the end.
				existingSDEntriesFileName = new string[file_num];
				string contactType = "";
               for (int i = 0; i < arr.Length; i++){
               		// if it is a groupcontact then BaseDN1 index start pos is 15 other wise 12.
               		if(i % 24 == 3 && i/24 < file_num){
               			contactType = arr[i];
               		}
               		if(i % 24 == 0 && i/24 < file_num){
                   		existingSDEntriesName[i/24] = arr[i];
                   	}
                   	if(contactType.Equals("2")){
                   		if(i % 24 == 12 && i/24 < file_num){
                   			existingSDEntriesFileName[i/24] = arr[i];
                   		}
                   	}else{
                   		if(i % 24 == 15 && i/24 < file_num){
                   			existingSDEntriesFileName[i/24] = arr[i];
                   		}
                   	}
               }
               }
			}
		
		}
		
		/// <summary>
		/// For each '|', removes the text between the last '&gt;' before it and the '|', bar
		/// included, or only the bar when a '&gt;' comes right before it; once no bar remains, cuts
		/// off from the last '&gt;' onward. E.g. "a&gt;b&gt;x|c&gt;d&gt;y" becomes
		/// "a&gt;b&gt;c&gt;d&gt;y" and then "a&gt;b&gt;c&gt;d". A '|' at index 0 is treated as if
		/// there were no bar.
		/// </summary>
		public string CleanBaseDNInfo(string entries)
		{
			string rslt = entries;
			if(rslt != null)
			{
				int len = rslt.Length;
				int lastD = 0;
				int curpos = 0;
				while(curpos < len)
				{
					curpos = rslt.IndexOf('|');
					if(curpos > 0)
					{
						string subRslt = rslt.Substring(0, curpos);
						char[] cArr = subRslt.ToCharArray();
						if(cArr[curpos-1]!='>')
						{
							for(int i = cArr.Length - 1; i > 0; i--)
							{
								if(cArr[i] == '>'){
									lastD = i;
									break;
								}
							}
							if(curpos > lastD)
								rslt = rslt.Remove(lastD+1,curpos-lastD);
							len = rslt.Length;
						}else{
							rslt = rslt.Remove(curpos,1);
							len = rslt.Length;
						}
					}
					else
					{
						char[] cArr = rslt.ToCharArray();
						for(int i = cArr.Length - 1; i > 0; i--)
						{
							if(cArr[i] == '>'){
								lastD = i;
								break;
							}
						}
						if(lastD > 0 && lastD < rslt.Length)
							rslt = rslt.Remove(lastD);
						break;
					}
				}
			}
			return rslt;
		}
		
		/// <summary>
		/// Scans the page for "var g_Sites" and "var searchParams"; the last occurrence of each
		/// wins. The text starts 14 characters after the first marker's start and ends where the
		/// second marker starts. With neither marker found, both stay 0 and an empty string is
		/// returned.
		/// </summary>
		public string SplitEntriesString(string resp)
		{
			int start = 0;
			int end = 0;
			// The bound of Length - 16 keeps the 16-character Substring in range.
			for(int i = 0; i < resp.Length - 16; i++){
					if(resp.Substring(i,11).Equals("var g_Sites")){
						start = i + 14;
					}else if(resp.Substring(i,16).Equals("var searchParams")){
						end = i;
					}
				}	
				return resp.Substring(start, end-start);
		}
		
		/// <summary>
		/// Case-sensitive and returns the first match; -1 for a null or empty array, a null s, or
		/// no match.
		/// </summary>
		public int findStringPos(string[] array1, string s)
		{
			int pos = -1;
			if(array1 != null && array1.Length > 0 && s != null){
				for(int i = 0; i < array1.Length; i++){
					if(array1[i].Equals(s)){
						pos = i;
						break;
					}
				}
			}
			return pos;
		}
		
		/// <summary>
		/// Keeps the array1 items that have no case-insensitive match in array2, then appends all
		/// of array2 in order. E.g. ["A","b"] and ["B","c"] give ["A","B","c"]; duplicates inside
		/// array2 are kept.
		/// </summary>
		public string[] joinTwoStringArray(string[] array1, string[] array2)
		{
			int len = array1.Length + array2.Length;
			int index = 0;
			string[] joinedArray = new string[len];
			for(int i = 0; i < len; i++){
				if(i < array1.Length){
					bool exist = false;
					foreach(string s in array2){
						if(array1[i].Equals(s, StringComparison.OrdinalIgnoreCase) && array1[i].Length == s.Length){
							exist = true;
						}
					}
					if(!exist){
						joinedArray[index] = array1[i];
						index++;
					}
				}else{
					joinedArray[index] = array2[i-array1.Length];
					index++;
				}
			}
			// Copies only the filled part of the oversized buffer, so the result has no trailing
			// nulls.
			string[] result = new string[index];
			for(int i = 0; i < index; i++){
				result[i] = joinedArray[i];
			}
			return result;
		}
		
		/**
		* The input argument \a strToDel is usually the HelpDesk name.
		*/
		private string[] RemoveStringFromArray(string[] array, string strToDel)
		{
			int index = 0;
			int arrSize = array.Length;
			// The result is always one shorter than the input and matches ignore case, e.g.
			// ["A","Help Desk","B"] gives ["A","B"].
			string[] filteredArray = new string[arrSize-1];
			
			foreach(string item in array){
				if(!item.Equals(strToDel, StringComparison.OrdinalIgnoreCase)){
					filteredArray[index] = item;
					index++;
				}
			}
			return filteredArray;
		}
		#endregion
		
		#region Parse Args
		/*
		 * args: -a1 ip_address
		 *       -p1 password
		 *       -h1 port_num
		 *       -a2, -a3, -a4, -p2, -p3, -p4, -h2, -h3, -h4, -o are accepted and ignored
		 */
		private bool ParseArgs(string[] args)
		{
			bool ret = true;
			int i = 0;
			int s = args.Length;
			string arg = "";
			string a1 = "";
			string p1 = "";
			string h1 = "";
			if(args.Length < 2){
				ret = false;
			}
			try{
			while((s--) > 0 && ret!=false)
			{
			  arg = args[i++];
			  if(arg.ToLower().Equals("-a1")&&s>0){
			  		a1 = args[i++];
			  		s--;
			  }else if(arg.ToLower().Equals("-a2")&&s>0){
			  		i++; s--;
			  }else if(arg.ToLower().Equals("-a3")&&s>0){
			  		i++; s--;
			  }else if(arg.ToLower().Equals("-a4")&&s>0){
			  		i++; s--;
			  }else if(arg.ToLower().Equals("-p1")&&s>0){
			  		p1 = args[i++];
			  		s--;
			  }else if(arg.ToLower().Equals("-p2")&&s>0){
			  		i++; s--;
			  }else if(arg.ToLower().Equals("-p3")&&s>0){
			  		i++; s--;
			  }else if(arg.ToLower().Equals("-p4")&&s>0){
			  		i++; s--;
			  }else if(arg.ToLower().Equals("-h1")&&s>0){
			  		h1 = args[i++];
			  		s--;
			  }else if(arg.ToLower().Equals("-h2")&&s>0){
			  		i++; s--;
			  }else if(arg.ToLower().Equals("-h3")&&s>0){
			  		i++; s--;
			  }else if(arg.ToLower().Equals("-h4")&&s>0){
			  		i++; s--;
			  }else if(arg.ToLower().Equals("-o")&&s>0){
			  		i++; s--;
			  }else{
			  	// Reached by an unknown flag or by a last flag with no value after it; parsing
			  	// stops here, but values already read are still applied.
			  	Console.WriteLine("Unrecognized parameter: " + arg);
			  	ret = false;
			  }
			}
			
			if(a1 != null && a1.Length != 0){
				ipAddress.Text = a1;
			}
			
			if(p1 != null && p1.Length != 0){
				tbpwd.Text = p1;
			}
			
			// The port is appended only when an address was given, and it replaces the plain
			// address set above.
			if(h1 != null && h1.Length != 0 && a1 != null && a1.Length != 0){
				ipAddress.Text = a1 + ":" + h1;
			}
			
			}catch(Exception e){
			  	Console.WriteLine("Error parsing argument " + arg + ": " + e.Message );
			  	ret = false;
			}
			
			return ret;
		}
		#endregion
    }
}
