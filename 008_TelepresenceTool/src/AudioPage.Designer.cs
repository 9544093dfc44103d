namespace TelepresenceTool
{
    partial class AudioPage
    {
        /// <summary> 
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private WebBrowserZ webBrowser;
        private CalibrationModel calibrationModel;
        private CalibrationRpx408 calibrateRpx408;
        private CalibrationRpx418 calibrateRpx418;
        private CalibrationRpx204 calibrateRpx204;
        private CalibrationRpx208 calibrateRpx208;
        private CalibrationRpx210 calibrateRpx210;
        private CalibrationOtx300 calibrateOtx300;
        private CalibrationAtx200 calibrateAtx200;
        private CalibrationOtx300 calibrateAtx300;
        private CalibrationAtx400 calibrateAtx400;
        private System.Windows.Forms.RadioButton btnMicCalibration;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Timer timerActive;
        TpController.RoomModel roomModel;


        /// <summary> 
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.webBrowser = new TelepresenceTool.WebBrowserZ();
            this.panelLogout = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.timerActive = new System.Windows.Forms.Timer(this.components);
            this.btnMics = new System.Windows.Forms.RadioButton();
            this.btnSpeakers = new System.Windows.Forms.RadioButton();
            this.lbDescription = new System.Windows.Forms.Label();
            this.btnMicCalibration = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.Size = new System.Drawing.Size(634, 291);
            this.webBrowser.TabIndex = 1;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // panelLogout
            // 
            this.panelLogout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLogout.BackColor = System.Drawing.Color.Maroon;
            this.panelLogout.Location = new System.Drawing.Point(508, 1);
            this.panelLogout.Name = "panelLogout";
            this.panelLogout.Size = new System.Drawing.Size(110, 45);
            this.panelLogout.TabIndex = 2;
            this.panelLogout.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.panelLogout);
            this.panel1.Controls.Add(this.webBrowser);
            this.panel1.Location = new System.Drawing.Point(0, 65);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(638, 295);
            this.panel1.TabIndex = 3;
            // 
            // timerActive
            // 
            this.timerActive.Tick += new System.EventHandler(this.timerActive_Tick);
            // 
            // btnMics
            // 
            this.btnMics.AutoSize = true;
            this.btnMics.Location = new System.Drawing.Point(12, 15);
            this.btnMics.Name = "btnMics";
            this.btnMics.Size = new System.Drawing.Size(82, 17);
            this.btnMics.TabIndex = 4;
            this.btnMics.TabStop = true;
            this.btnMics.Text = "Audio Meter";
            this.btnMics.UseVisualStyleBackColor = true;
            this.btnMics.CheckedChanged += new System.EventHandler(this.btnMics_CheckedChanged);
            // 
            // btnSpeakers
            // 
            this.btnSpeakers.AutoSize = true;
            this.btnSpeakers.Location = new System.Drawing.Point(223, 15);
            this.btnSpeakers.Name = "btnSpeakers";
            this.btnSpeakers.Size = new System.Drawing.Size(89, 17);
            this.btnSpeakers.TabIndex = 4;
            this.btnSpeakers.TabStop = true;
            this.btnSpeakers.Text = "Speaker Test";
            this.btnSpeakers.UseVisualStyleBackColor = true;
            this.btnSpeakers.CheckedChanged += new System.EventHandler(this.btnSpeakers_CheckedChanged);
            // 
            // lbDescription
            // 
            this.lbDescription.AutoSize = true;
            this.lbDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDescription.Location = new System.Drawing.Point(9, 41);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(37, 13);
            this.lbDescription.TabIndex = 0;
            this.lbDescription.Text = "Status";
            // 
            // btnMicCalibration
            // 
            this.btnMicCalibration.AutoSize = true;
            this.btnMicCalibration.Location = new System.Drawing.Point(441, 15);
            this.btnMicCalibration.Name = "btnMicCalibration";
            this.btnMicCalibration.Size = new System.Drawing.Size(128, 17);
            this.btnMicCalibration.TabIndex = 5;
            this.btnMicCalibration.TabStop = true;
            this.btnMicCalibration.Text = "Ceiling Mic Calibration";
            this.btnMicCalibration.UseVisualStyleBackColor = true;
            this.btnMicCalibration.CheckedChanged += new System.EventHandler(this.btnMicCalibration_CheckedChanged);
            // 
            // AudioPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnMicCalibration);
            this.Controls.Add(this.btnSpeakers);
            this.Controls.Add(this.btnMics);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lbDescription);
            this.Name = "AudioPage";
            this.Size = new System.Drawing.Size(638, 360);
            this.VisibleChanged += new System.EventHandler(this.AudioPage_VisibleChanged);
            this.Resize += new System.EventHandler(this.AudioPage_Resize);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.RadioButton btnMics;
        private System.Windows.Forms.RadioButton btnSpeakers;
        private System.Windows.Forms.Label lbDescription;
        private System.Windows.Forms.Panel panelLogout;
    }
}
