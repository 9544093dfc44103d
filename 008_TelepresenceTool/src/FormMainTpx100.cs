/*
 * Main window for the single-codec TPX HD 100 setup, built on the shared FormMain. The constructor
 * lays out the designer controls and hands the tab control and the lone camera button to the base
 * class fields. It then sets the button captions and calls PostInitComponent last. The overrides
 * report one codec and the Tpx100 model. When pages are shown, one of two camera-matching tabs
 * (JVC or Sony) is chosen before the base class shows the rest.
 */
using System;
using System.Windows.Forms;

using Telepresence;

namespace TelepresenceTool
{
    public class FormMainTpx100 : FormMain
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControlTpx100;
        private System.Windows.Forms.TabPage tpCameras;
        private System.Windows.Forms.TabPage tpPresets;
        private System.Windows.Forms.TabPage tpCalls;
        private CallsPage callsPage;
        private System.Windows.Forms.TabPage tpDisplay;
        private DisplaysPage displaysPage;
        private PresetsPageTpx100 presetsPage;
        private System.Windows.Forms.Button btnCamera0;
        private Telepresence.LabelR lbModel;
        private JvcCamerasPage camerasPage;
        private System.Windows.Forms.TabPage tpSonyCameras;
        private SonyCamerasPage sonyCamerasPage;

        public FormMainTpx100()
        {
            InitializeComponent();

            // The base class works through its own tabControl field, so it is pointed at this
            // form's designer-built control.
            tabControl = tabControlTpx100;

            // Only slot 0 is filled, matching the single codec reported by getNumCodecs.
            codecs[0].btnCamera = btnCamera0;

            ConnectAllBtnText = "Connect";
            DisconnectAllBtnText = "Disconnect";
            ConfigureAllBtnText = "Configure HDX";

            PostInitComponent();
        }

        private void FormMainTpx100_Load(object sender, EventArgs e)
        {
            // Replaces the designer text "TPX® HD 100 " once the form loads.
            lbModel.Text = "TPX HD 100";

            showShortForm();
        }

        protected override int getNumCodecs()
        {
            return 1;
        }

        protected override TpModel getModel()
        {
            return TpModel.Tpx100;
        }

        /// <summary>
        /// Camera matching is picked only when showing pages, and is skipped when hiding.
        /// </summary>
        protected override void showTabPages(bool bShow)
        {
            if (bShow)
            {
                // camera matching page
                TpController.CameraType[] cameraTypes = {TpController.CameraType.Jvc,
                            TpController.CameraType.Sony};
                // Paired by index with cameraTypes, so the JVC page is first and the Sony page
                // second; reordering one array without the other mismatches them.
                TabPage[] tabPages = { tpCameras, tpSonyCameras };
                SelectCamerasPage(cameraTypes, tabPages);
            }

            // call base class
            base.showTabPages(bShow);
        }

        private void lbModel_MouseHover(object sender, EventArgs e)
        {
            setModelTooltip(lbModel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both camera tabs carry the same "Camera Matching" caption, because only one of them is
        /// meant to be chosen for display.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMainTpx100));
            this.tabControlTpx100 = new System.Windows.Forms.TabControl();
            this.tpCameras = new System.Windows.Forms.TabPage();
            this.camerasPage = new JvcCamerasPage();
            this.tpSonyCameras = new System.Windows.Forms.TabPage();
            this.sonyCamerasPage = new SonyCamerasPage();
            this.tpPresets = new System.Windows.Forms.TabPage();
            this.presetsPage = new PresetsPageTpx100();
            this.tpCalls = new System.Windows.Forms.TabPage();
            this.callsPage = new CallsPage();
            this.tpDisplay = new System.Windows.Forms.TabPage();
            this.displaysPage = new DisplaysPage();
            this.btnCamera0 = new System.Windows.Forms.Button();
            this.lbModel = new Telepresence.LabelR();
            this.tabControlTpx100.SuspendLayout();
            this.tpCameras.SuspendLayout();
            this.tpSonyCameras.SuspendLayout();
            this.tpPresets.SuspendLayout();
            this.tpCalls.SuspendLayout();
            this.tpDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlTpx100
            // 
            this.tabControlTpx100.Controls.Add(this.tpCameras);
            this.tabControlTpx100.Controls.Add(this.tpSonyCameras);
            this.tabControlTpx100.Controls.Add(this.tpPresets);
            this.tabControlTpx100.Controls.Add(this.tpCalls);
            this.tabControlTpx100.Controls.Add(this.tpDisplay);
            this.tabControlTpx100.Location = new System.Drawing.Point(19, 221);
            this.tabControlTpx100.Name = "tabControlTpx100";
            this.tabControlTpx100.SelectedIndex = 0;
            this.tabControlTpx100.Size = new System.Drawing.Size(646, 386);
            this.tabControlTpx100.TabIndex = 40;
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
            // btnCamera0
            // 
            this.btnCamera0.BackgroundImage = global::TelepresenceTool.Properties.Resources.cameraNearTrackPreset4;
            this.btnCamera0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCamera0.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCamera0.Location = new System.Drawing.Point(334, 85);
            this.btnCamera0.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.btnCamera0.Name = "btnCamera0";
            this.btnCamera0.Size = new System.Drawing.Size(34, 30);
            this.btnCamera0.TabIndex = 41;
            this.btnCamera0.UseVisualStyleBackColor = false;
            // 
            // lbModel
            // 
            this.lbModel.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbModel.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lbModel.Location = new System.Drawing.Point(11, 48);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new System.Drawing.Size(280, 32);
            this.lbModel.SuperScriptCharacters = "®";
            this.lbModel.TabIndex = 55;
            this.lbModel.Text = "TPX® HD 100 ";
            this.lbModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbModel.MouseHover += new System.EventHandler(this.lbModel_MouseHover);
            // 
            // FormMainTpx100
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(682, 672);
            this.Controls.Add(this.lbModel);
            this.Controls.Add(this.btnCamera0);
            this.Controls.Add(this.tabControlTpx100);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormMainTpx100";
            this.Text = "Dratavia Telepresence Tool - TPX HD 100M";
            this.Load += new System.EventHandler(this.FormMainTpx100_Load);
            this.Controls.SetChildIndex(this.tabControlTpx100, 0);
            this.Controls.SetChildIndex(this.btnCamera0, 0);
            this.Controls.SetChildIndex(this.lbModel, 0);
            this.tabControlTpx100.ResumeLayout(false);
            this.tpCameras.ResumeLayout(false);
            this.tpSonyCameras.ResumeLayout(false);
            this.tpPresets.ResumeLayout(false);
            this.tpCalls.ResumeLayout(false);
            this.tpDisplay.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
