namespace TelepresenceTool
{
    partial class FormMainTpx306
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMainTpx306));
            this.btnCamera1 = new System.Windows.Forms.Button();
            this.btnCamera0 = new System.Windows.Forms.Button();
            this.btnCamera2 = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabControlTpx306 = new System.Windows.Forms.TabControl();
            this.tpCameras = new System.Windows.Forms.TabPage();
            this.camerasPage = new TelepresenceTool.JvcCamerasPage();
            this.tpSonyCameras = new System.Windows.Forms.TabPage();
            this.sonyCamerasPage = new TelepresenceTool.SonyCamerasPage();
            this.tpPresets = new System.Windows.Forms.TabPage();
            this.presetsPage = new TelepresenceTool.PresetsPageTpx306();
            this.tpPresetsAtx = new System.Windows.Forms.TabPage();
            this.presetsPageAtx300 = new TelepresenceTool.PresetsPageAtx300();
            this.tpAudio = new System.Windows.Forms.TabPage();
            this.audioPage = new TelepresenceTool.AudioPage();
            this.tpCalls = new System.Windows.Forms.TabPage();
            this.callsPage = new TelepresenceTool.CallsPage();
            this.tpDisplay = new System.Windows.Forms.TabPage();
            this.displaysPage = new TelepresenceTool.DisplaysPage();
            this.lbModel = new Telepresence.LabelR();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabControlTpx306.SuspendLayout();
            this.tpCameras.SuspendLayout();
            this.tpSonyCameras.SuspendLayout();
            this.tpPresets.SuspendLayout();
            this.tpPresetsAtx.SuspendLayout();
            this.tpAudio.SuspendLayout();
            this.tpCalls.SuspendLayout();
            this.tpDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCamera1
            // 
            this.btnCamera1.BackgroundImage = global::TelepresenceTool.Properties.Resources.cameraNearTrackPreset4;
            this.btnCamera1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCamera1.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCamera1.Location = new System.Drawing.Point(400, 43);
            this.btnCamera1.Name = "btnCamera1";
            this.btnCamera1.Size = new System.Drawing.Size(34, 30);
            this.btnCamera1.TabIndex = 26;
            this.btnCamera1.UseVisualStyleBackColor = false;
            // 
            // btnCamera0
            // 
            this.btnCamera0.BackgroundImage = global::TelepresenceTool.Properties.Resources.cameraNearTrackPreset4;
            this.btnCamera0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCamera0.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCamera0.Location = new System.Drawing.Point(334, 43);
            this.btnCamera0.Name = "btnCamera0";
            this.btnCamera0.Size = new System.Drawing.Size(34, 30);
            this.btnCamera0.TabIndex = 27;
            this.btnCamera0.UseVisualStyleBackColor = false;
            // 
            // btnCamera2
            // 
            this.btnCamera2.BackgroundImage = global::TelepresenceTool.Properties.Resources.cameraNearTrackPreset4;
            this.btnCamera2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCamera2.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCamera2.Location = new System.Drawing.Point(265, 43);
            this.btnCamera2.Name = "btnCamera2";
            this.btnCamera2.Size = new System.Drawing.Size(34, 30);
            this.btnCamera2.TabIndex = 28;
            this.btnCamera2.UseVisualStyleBackColor = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TelepresenceTool.Properties.Resources.wiring;
            this.pictureBox1.Location = new System.Drawing.Point(235, 72);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(228, 44);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 38;
            this.pictureBox1.TabStop = false;
            // 
            // tabControlTpx306
            // 
            this.tabControlTpx306.Controls.Add(this.tpCameras);
            this.tabControlTpx306.Controls.Add(this.tpSonyCameras);
            this.tabControlTpx306.Controls.Add(this.tpPresets);
            this.tabControlTpx306.Controls.Add(this.tpPresetsAtx);
            this.tabControlTpx306.Controls.Add(this.tpAudio);
            this.tabControlTpx306.Controls.Add(this.tpCalls);
            this.tabControlTpx306.Controls.Add(this.tpDisplay);
            this.tabControlTpx306.Location = new System.Drawing.Point(17, 220);
            this.tabControlTpx306.Name = "tabControlTpx306";
            this.tabControlTpx306.SelectedIndex = 0;
            this.tabControlTpx306.Size = new System.Drawing.Size(646, 386);
            this.tabControlTpx306.TabIndex = 39;
            // 
            // tpCameras
            // 
            this.tpCameras.Controls.Add(this.camerasPage);
            this.tpCameras.Location = new System.Drawing.Point(4, 22);
            this.tpCameras.Name = "tpCameras";
            this.tpCameras.Padding = new System.Windows.Forms.Padding(3);
            this.tpCameras.Size = new System.Drawing.Size(638, 360);
            this.tpCameras.TabIndex = 0;
            this.tpCameras.Text = "Camera Matching";
            this.tpCameras.UseVisualStyleBackColor = true;
            // 
            // camerasPage
            // 
            this.camerasPage.Location = new System.Drawing.Point(0, 0);
            this.camerasPage.Name = "camerasPage";
            this.camerasPage.Size = new System.Drawing.Size(638, 360);
            this.camerasPage.TabIndex = 0;
            // 
            // tpSonyCameras
            // 
            this.tpSonyCameras.Controls.Add(this.sonyCamerasPage);
            this.tpSonyCameras.Location = new System.Drawing.Point(4, 22);
            this.tpSonyCameras.Name = "tpSonyCameras";
            this.tpSonyCameras.Padding = new System.Windows.Forms.Padding(3);
            this.tpSonyCameras.Size = new System.Drawing.Size(638, 360);
            this.tpSonyCameras.TabIndex = 4;
            this.tpSonyCameras.Text = "Camera Matching";
            this.tpSonyCameras.UseVisualStyleBackColor = true;
            // 
            // sonyCamerasPage
            // 
            this.sonyCamerasPage.Location = new System.Drawing.Point(0, 0);
            this.sonyCamerasPage.Name = "sonyCamerasPage";
            this.sonyCamerasPage.Size = new System.Drawing.Size(638, 360);
            this.sonyCamerasPage.TabIndex = 0;
            // 
            // tpPresets
            // 
            this.tpPresets.Controls.Add(this.presetsPage);
            this.tpPresets.Location = new System.Drawing.Point(4, 22);
            this.tpPresets.Name = "tpPresets";
            this.tpPresets.Padding = new System.Windows.Forms.Padding(3);
            this.tpPresets.Size = new System.Drawing.Size(638, 360);
            this.tpPresets.TabIndex = 1;
            this.tpPresets.Text = "Camera Alignment";
            this.tpPresets.UseVisualStyleBackColor = true;
            // 
            // presetsPage
            // 
            this.presetsPage.Location = new System.Drawing.Point(0, 0);
            this.presetsPage.Name = "presetsPage";
            this.presetsPage.Size = new System.Drawing.Size(638, 360);
            this.presetsPage.TabIndex = 0;
            // 
            // tpPresetsAtx
            // 
            this.tpPresetsAtx.Controls.Add(this.presetsPageAtx300);
            this.tpPresetsAtx.Location = new System.Drawing.Point(4, 22);
            this.tpPresetsAtx.Name = "tpPresetsAtx";
            this.tpPresetsAtx.Padding = new System.Windows.Forms.Padding(3);
            this.tpPresetsAtx.Size = new System.Drawing.Size(638, 360);
            this.tpPresetsAtx.TabIndex = 6;
            this.tpPresetsAtx.Text = "Camera Alignment";
            this.tpPresetsAtx.UseVisualStyleBackColor = true;
            // 
            // presetsPageAtx300
            // 
            this.presetsPageAtx300.Location = new System.Drawing.Point(1, 0);
            this.presetsPageAtx300.Name = "presetsPageAtx300";
            this.presetsPageAtx300.Size = new System.Drawing.Size(638, 360);
            this.presetsPageAtx300.TabIndex = 0;
            // 
            // tpAudio
            // 
            this.tpAudio.Controls.Add(this.audioPage);
            this.tpAudio.Location = new System.Drawing.Point(4, 22);
            this.tpAudio.Name = "tpAudio";
            this.tpAudio.Size = new System.Drawing.Size(638, 360);
            this.tpAudio.TabIndex = 5;
            this.tpAudio.Text = "Audio";
            this.tpAudio.UseVisualStyleBackColor = true;
            // 
            // audioPage
            // 
            this.audioPage.Location = new System.Drawing.Point(1, 0);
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
            this.tpDisplay.Controls.Add(this.displaysPage);
            this.tpDisplay.Location = new System.Drawing.Point(4, 22);
            this.tpDisplay.Name = "tpDisplay";
            this.tpDisplay.Padding = new System.Windows.Forms.Padding(3);
            this.tpDisplay.Size = new System.Drawing.Size(638, 360);
            this.tpDisplay.TabIndex = 3;
            this.tpDisplay.Text = "Display";
            this.tpDisplay.UseVisualStyleBackColor = true;
            // 
            // displaysPage
            // 
            this.displaysPage.Location = new System.Drawing.Point(0, 0);
            this.displaysPage.Name = "displaysPage";
            this.displaysPage.Size = new System.Drawing.Size(638, 360);
            this.displaysPage.TabIndex = 0;
            // 
            // lbModel
            // 
            this.lbModel.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbModel.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lbModel.Location = new System.Drawing.Point(12, 57);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new System.Drawing.Size(217, 32);
            this.lbModel.SuperScriptCharacters = "®";
            this.lbModel.TabIndex = 54;
            this.lbModel.Text = "TPX® HD 306M";
            this.lbModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbModel.MouseHover += new System.EventHandler(this.lbModel_MouseHover);
            // 
            // FormMainTpx306
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(682, 673);
            this.Controls.Add(this.lbModel);
            this.Controls.Add(this.tabControlTpx306);
            this.Controls.Add(this.btnCamera1);
            this.Controls.Add(this.btnCamera0);
            this.Controls.Add(this.btnCamera2);
            this.Controls.Add(this.pictureBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMainTpx306";
            this.Text = "Dratavia Telepresence Tool - ";
            this.Load += new System.EventHandler(this.FormMainTpx306_Load);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.btnCamera2, 0);
            this.Controls.SetChildIndex(this.btnCamera0, 0);
            this.Controls.SetChildIndex(this.btnCamera1, 0);
            this.Controls.SetChildIndex(this.tabControlTpx306, 0);
            this.Controls.SetChildIndex(this.lbModel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabControlTpx306.ResumeLayout(false);
            this.tpCameras.ResumeLayout(false);
            this.tpSonyCameras.ResumeLayout(false);
            this.tpPresets.ResumeLayout(false);
            this.tpPresetsAtx.ResumeLayout(false);
            this.tpAudio.ResumeLayout(false);
            this.tpCalls.ResumeLayout(false);
            this.tpDisplay.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCamera1;
        private System.Windows.Forms.Button btnCamera0;
        private System.Windows.Forms.Button btnCamera2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TabControl tabControlTpx306;
        private System.Windows.Forms.TabPage tpSonyCameras;
        private SonyCamerasPage sonyCamerasPage;
        private System.Windows.Forms.TabPage tpPresets;
        private PresetsPageTpx306 presetsPage;
        private System.Windows.Forms.TabPage tpCalls;
        private CallsPage callsPage;
        private System.Windows.Forms.TabPage tpDisplay;
        private DisplaysPage displaysPage;
        private Telepresence.LabelR lbModel;
        private System.Windows.Forms.TabPage tpCameras;
        private JvcCamerasPage camerasPage;
     

		private System.Windows.Forms.TabPage tpAudio;
		private AudioPage audioPage;
		private System.Windows.Forms.TabPage tpPresetsAtx;
		private PresetsPageAtx300 presetsPageAtx300;
    }
}
