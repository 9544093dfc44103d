namespace TelepresenceTool
{
    partial class FormMainRpx200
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMainRpx200));
            this.tabControlRpx200 = new System.Windows.Forms.TabControl();
            this.tpCameras = new System.Windows.Forms.TabPage();
            this.panasonicCamerasPage = new TelepresenceTool.PanasonicCamerasPage();
            this.tpAudio = new System.Windows.Forms.TabPage();
            this.audioPage = new TelepresenceTool.AudioPage();
            this.tpCalls = new System.Windows.Forms.TabPage();
            this.callsPage = new TelepresenceTool.CallsPage();
            this.tpDisplay = new System.Windows.Forms.TabPage();
            this.displaysPageRpx = new TelepresenceTool.DisplaysPageRpx();
            this.lbModel = new System.Windows.Forms.Label();
            this.tpWbCamera = new System.Windows.Forms.TabPage();
            this.whiteboardCameraPage = new TelepresenceTool.WhiteboardCameraPage();
            this.tabControlRpx200.SuspendLayout();
            this.tpCameras.SuspendLayout();
            this.tpAudio.SuspendLayout();
            this.tpCalls.SuspendLayout();
            this.tpDisplay.SuspendLayout();
            this.tpWbCamera.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlRpx200
            // 
            this.tabControlRpx200.Controls.Add(this.tpCameras);
            this.tabControlRpx200.Controls.Add(this.tpAudio);
            this.tabControlRpx200.Controls.Add(this.tpCalls);
            this.tabControlRpx200.Controls.Add(this.tpDisplay);
            this.tabControlRpx200.Controls.Add(this.tpWbCamera);
            this.tabControlRpx200.Location = new System.Drawing.Point(18, 221);
            this.tabControlRpx200.Name = "tabControlRpx200";
            this.tabControlRpx200.SelectedIndex = 0;
            this.tabControlRpx200.Size = new System.Drawing.Size(646, 386);
            this.tabControlRpx200.TabIndex = 40;
            // 
            // tpCameras
            // 
            this.tpCameras.Controls.Add(this.panasonicCamerasPage);
            this.tpCameras.Location = new System.Drawing.Point(4, 22);
            this.tpCameras.Name = "tpCameras";
            this.tpCameras.Padding = new System.Windows.Forms.Padding(3);
            this.tpCameras.Size = new System.Drawing.Size(638, 360);
            this.tpCameras.TabIndex = 0;
            this.tpCameras.Text = "Camera Matching";
            this.tpCameras.UseVisualStyleBackColor = true;
            // 
            // panasonicCamerasPage
            // 
            this.panasonicCamerasPage.Location = new System.Drawing.Point(0, 0);
            this.panasonicCamerasPage.Name = "panasonicCamerasPage";
            this.panasonicCamerasPage.Size = new System.Drawing.Size(638, 360);
            this.panasonicCamerasPage.TabIndex = 0;
            // 
            // tpAudio
            // 
            this.tpAudio.Controls.Add(this.audioPage);
            this.tpAudio.Location = new System.Drawing.Point(4, 22);
            this.tpAudio.Name = "tpAudio";
            this.tpAudio.Padding = new System.Windows.Forms.Padding(3);
            this.tpAudio.Size = new System.Drawing.Size(638, 360);
            this.tpAudio.TabIndex = 4;
            this.tpAudio.Text = "Audio";
            this.tpAudio.UseVisualStyleBackColor = true;
            // 
            // audioPage
            // 
            this.audioPage.Location = new System.Drawing.Point(0, 0);
            this.audioPage.Name = "audioPage";
            this.audioPage.Size = new System.Drawing.Size(638, 360);
            this.audioPage.TabIndex = 0;
            // 
            // tpCalls
            // 
            this.tpCalls.Controls.Add(this.callsPage);
            this.tpCalls.Location = new System.Drawing.Point(4, 22);
            this.tpCalls.Name = "tpCalls";
            this.tpCalls.Padding = new System.Windows.Forms.Padding(3);
            this.tpCalls.Size = new System.Drawing.Size(638, 360);
            this.tpCalls.TabIndex = 2;
            this.tpCalls.Text = "Calls";
            this.tpCalls.UseVisualStyleBackColor = true;
            // 
            // callsPage
            // 
            this.callsPage.Location = new System.Drawing.Point(0, 0);
            this.callsPage.Name = "callsPage";
            this.callsPage.Size = new System.Drawing.Size(638, 360);
            this.callsPage.TabIndex = 0;
            // 
            // tpDisplay
            // 
            this.tpDisplay.Controls.Add(this.displaysPageRpx);
            this.tpDisplay.Location = new System.Drawing.Point(4, 22);
            this.tpDisplay.Name = "tpDisplay";
            this.tpDisplay.Padding = new System.Windows.Forms.Padding(3);
            this.tpDisplay.Size = new System.Drawing.Size(638, 360);
            this.tpDisplay.TabIndex = 3;
            this.tpDisplay.Text = "Display";
            this.tpDisplay.UseVisualStyleBackColor = true;
            // 
            // displaysPageRpx
            // 
            this.displaysPageRpx.Location = new System.Drawing.Point(0, 0);
            this.displaysPageRpx.Name = "displaysPageRpx";
            this.displaysPageRpx.Size = new System.Drawing.Size(638, 360);
            this.displaysPageRpx.TabIndex = 0;
            // 
            // lbModel
            // 
            this.lbModel.Font = new System.Drawing.Font("Verdana", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbModel.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lbModel.Location = new System.Drawing.Point(104, 62);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new System.Drawing.Size(390, 32);
            this.lbModel.TabIndex = 55;
            this.lbModel.Text = "RPX™ HD 200";
            this.lbModel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbModel.MouseHover += new System.EventHandler(this.lbModel_MouseHover);
            // 
            // tpWbCamera
            // 
            this.tpWbCamera.Controls.Add(this.whiteboardCameraPage);
            this.tpWbCamera.Location = new System.Drawing.Point(4, 22);
            this.tpWbCamera.Name = "tpWbCamera";
            this.tpWbCamera.Padding = new System.Windows.Forms.Padding(3);
            this.tpWbCamera.Size = new System.Drawing.Size(638, 360);
            this.tpWbCamera.TabIndex = 5;
            this.tpWbCamera.Text = "Whiteboard Camera";
            this.tpWbCamera.UseVisualStyleBackColor = true;
            // 
            // whiteboardCameraPage
            // 
            this.whiteboardCameraPage.Location = new System.Drawing.Point(0, 1);
            this.whiteboardCameraPage.Name = "whiteboardCameraPage";
            this.whiteboardCameraPage.Size = new System.Drawing.Size(638, 360);
            this.whiteboardCameraPage.TabIndex = 0;
            // 
            // FormMainRpx200
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(682, 672);
            this.Controls.Add(this.lbModel);
            this.Controls.Add(this.tabControlRpx200);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMainRpx200";
            this.Text = "Dratavia Telepresence Tool - RPX HD 200";
            this.Load += new System.EventHandler(this.FormMainTpxRpx200_Load);
            this.Controls.SetChildIndex(this.tabControlRpx200, 0);
            this.Controls.SetChildIndex(this.lbModel, 0);
            this.tabControlRpx200.ResumeLayout(false);
            this.tpCameras.ResumeLayout(false);
            this.tpAudio.ResumeLayout(false);
            this.tpCalls.ResumeLayout(false);
            this.tpDisplay.ResumeLayout(false);
            this.tpWbCamera.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl tabControlRpx200;
        private System.Windows.Forms.TabPage tpCameras;
        private System.Windows.Forms.TabPage tpCalls;
        private CallsPage callsPage;
        private System.Windows.Forms.TabPage tpDisplay;
        private System.Windows.Forms.Label lbModel;
        private PanasonicCamerasPage panasonicCamerasPage;
        private DisplaysPageRpx displaysPageRpx;
        private System.Windows.Forms.TabPage tpAudio;
        private AudioPage audioPage;
        private System.Windows.Forms.TabPage tpWbCamera;
        private WhiteboardCameraPage whiteboardCameraPage;
    }
}
