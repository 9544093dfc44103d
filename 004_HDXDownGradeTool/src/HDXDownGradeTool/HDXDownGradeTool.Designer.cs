using System.ComponentModel;
using System.Windows.Forms;
using HDXDownGradeTool.Properties;
using System.Drawing;

namespace HDXDownGradeTool
{
    partial class HDXDownGradeTool
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HDXDownGradeTool));
            this.lbIPAddress = new System.Windows.Forms.Label();
            this.lbPass = new System.Windows.Forms.Label();
            this.tbIPaddress = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.btDownGrade = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.downGradeprogressBar = new System.Windows.Forms.ProgressBar();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.btExit = new System.Windows.Forms.Button();
            this.lbProgress = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.versionNum = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbIPAddress
            // 
            this.lbIPAddress.AutoSize = true;
            this.lbIPAddress.Location = new System.Drawing.Point(12, 31);
            this.lbIPAddress.Name = "lbIPAddress";
            this.lbIPAddress.Size = new System.Drawing.Size(160, 13);
            this.lbIPAddress.TabIndex = 0;
            this.lbIPAddress.Text = "IP Address of System to Update:";
            // 
            // lbPass
            // 
            this.lbPass.AutoSize = true;
            this.lbPass.Location = new System.Drawing.Point(12, 64);
            this.lbPass.Name = "lbPass";
            this.lbPass.Size = new System.Drawing.Size(155, 13);
            this.lbPass.TabIndex = 1;
            this.lbPass.Text = "Password of System to Update:";
            // 
            // tbIPaddress
            // 
            this.tbIPaddress.Location = new System.Drawing.Point(192, 31);
            this.tbIPaddress.Name = "tbIPaddress";
            this.tbIPaddress.Size = new System.Drawing.Size(203, 20);
            this.tbIPaddress.TabIndex = 2;
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(192, 64);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(203, 20);
            this.tbPassword.TabIndex = 3;
            // 
            // btDownGrade
            // 
            this.btDownGrade.Location = new System.Drawing.Point(416, 30);
            this.btDownGrade.Name = "btDownGrade";
            this.btDownGrade.Size = new System.Drawing.Size(109, 20);
            this.btDownGrade.TabIndex = 4;
            this.btDownGrade.Text = "Start Downgrade";
            this.btDownGrade.UseVisualStyleBackColor = true;
            this.btDownGrade.Click += new System.EventHandler(this.btDownGrade_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // downGradeprogressBar
            // 
            this.downGradeprogressBar.Location = new System.Drawing.Point(111, 102);
            this.downGradeprogressBar.Name = "downGradeprogressBar";
            this.downGradeprogressBar.Size = new System.Drawing.Size(414, 23);
            this.downGradeprogressBar.TabIndex = 5;
            // 
            // rtbLog
            // 
            this.rtbLog.Location = new System.Drawing.Point(111, 138);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.Size = new System.Drawing.Size(414, 230);
            this.rtbLog.TabIndex = 6;
            this.rtbLog.Text = "";
            // 
            // btExit
            // 
            this.btExit.Location = new System.Drawing.Point(416, 64);
            this.btExit.Name = "btExit";
            this.btExit.Size = new System.Drawing.Size(109, 20);
            this.btExit.TabIndex = 7;
            this.btExit.Text = "Exit";
            this.btExit.UseVisualStyleBackColor = true;
            this.btExit.Click += new System.EventHandler(this.btExit_Click);
            // 
            // lbProgress
            // 
            this.lbProgress.AutoSize = true;
            this.lbProgress.Location = new System.Drawing.Point(12, 102);
            this.lbProgress.Name = "lbProgress";
            this.lbProgress.Size = new System.Drawing.Size(51, 13);
            this.lbProgress.TabIndex = 8;
            this.lbProgress.Text = "Progress:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 141);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Downgrade Log:";
            // 
            // versionNum
            // 
            this.versionNum.AutoSize = true;
            this.versionNum.Location = new System.Drawing.Point(12, 355);
            this.versionNum.Name = "versionNum";
            this.versionNum.Size = new System.Drawing.Size(93, 13);
            this.versionNum.TabIndex = 10;
            this.versionNum.Text = "Version {0}.{1}.{2}";
            // 
            // HDXDownGradeTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(552, 394);
            this.Controls.Add(this.versionNum);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbProgress);
            this.Controls.Add(this.btExit);
            this.Controls.Add(this.rtbLog);
            this.Controls.Add(this.downGradeprogressBar);
            this.Controls.Add(this.btDownGrade);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.tbIPaddress);
            this.Controls.Add(this.lbPass);
            this.Controls.Add(this.lbIPAddress);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HDXDownGradeTool";
            this.Text = "HDX Directory Downgrade Tool";
            this.Load += new System.EventHandler(this.HDXDownGradeTool_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        } // InitializeComponent

        #endregion

        private System.Windows.Forms.Label lbIPAddress;
        private System.Windows.Forms.Label lbPass;
        private System.Windows.Forms.TextBox tbIPaddress;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Button btDownGrade;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ProgressBar downGradeprogressBar;
        private System.Windows.Forms.RichTextBox rtbLog;
        private System.Windows.Forms.Button btExit;
        private System.Windows.Forms.Label lbProgress;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label versionNum;
        private string ADDRESS { get; set; }
        private string PASSWORD { get; set; }
    }
}
