using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelepresenceTool
{
    public class PresetsPageOtx100 : PresetsPage
    {
        #region private variables

        private IContainer components = null;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton btnPreset96;
		private PictureBox checkPreset96;
		private System.Windows.Forms.Button btnPreset96Set;
		private System.Windows.Forms.Button btnPreset96Preview;
		private System.Windows.Forms.RadioButton btnPresetAny;
		private System.Windows.Forms.NumericUpDown udPresetAny;
		private System.Windows.Forms.Button btnPresetAnySet;
		private System.Windows.Forms.Button btnPresetAnyPreview;
		private System.Windows.Forms.RadioButton btnPreset99;
		private PictureBox checkPreset99;
		private System.Windows.Forms.Button btnPreset99Set;
		private System.Windows.Forms.Button btnPreset99Preview;

		#endregion local variabtes

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPreset99 = new System.Windows.Forms.RadioButton();
            this.checkPreset99 = new System.Windows.Forms.PictureBox();
            this.btnPreset99Set = new System.Windows.Forms.Button();
            this.btnPreset96 = new System.Windows.Forms.RadioButton();
            this.checkPreset96 = new System.Windows.Forms.PictureBox();
            this.btnPreset96Set = new System.Windows.Forms.Button();
            this.btnPreset99Preview = new System.Windows.Forms.Button();
            this.btnPreset96Preview = new System.Windows.Forms.Button();
            this.btnPresetAny = new System.Windows.Forms.RadioButton();
            this.udPresetAny = new System.Windows.Forms.NumericUpDown();
            this.btnPresetAnySet = new System.Windows.Forms.Button();
            this.btnPresetAnyPreview = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset99)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset96)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPresetAny)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnPreset99);
            this.groupBox1.Controls.Add(this.checkPreset99);
            this.groupBox1.Controls.Add(this.btnPreset99Set);
            this.groupBox1.Controls.Add(this.btnPreset96);
            this.groupBox1.Controls.Add(this.checkPreset96);
            this.groupBox1.Controls.Add(this.btnPreset96Set);
            this.groupBox1.Controls.Add(this.btnPreset99Preview);
            this.groupBox1.Controls.Add(this.btnPreset96Preview);
            this.groupBox1.Controls.Add(this.btnPresetAny);
            this.groupBox1.Controls.Add(this.udPresetAny);
            this.groupBox1.Controls.Add(this.btnPresetAnySet);
            this.groupBox1.Controls.Add(this.btnPresetAnyPreview);
            this.groupBox1.Location = new System.Drawing.Point(15, 140);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(603, 148);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // btnPreset99
            // 
            this.btnPreset99.AutoSize = true;
            this.btnPreset99.Location = new System.Drawing.Point(21, 29);
            this.btnPreset99.Name = "btnPreset99";
            this.btnPreset99.Size = new System.Drawing.Size(143, 17);
            this.btnPreset99.TabIndex = 0;
            this.btnPreset99.Tag = "99";
            this.btnPreset99.Text = "Preset 99 - Close up shot";
            this.btnPreset99.UseVisualStyleBackColor = true;
            // 
            // checkPreset99
            // 
            this.checkPreset99.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkPreset99.Location = new System.Drawing.Point(375, 25);
            this.checkPreset99.Name = "checkPreset99";
            this.checkPreset99.Size = new System.Drawing.Size(23, 25);
            this.checkPreset99.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkPreset99.TabIndex = 44;
            this.checkPreset99.TabStop = false;
            this.checkPreset99.Visible = false;
            // 
            // btnPreset99Set
            // 
            this.btnPreset99Set.Location = new System.Drawing.Point(420, 26);
            this.btnPreset99Set.Name = "btnPreset99Set";
            this.btnPreset99Set.Size = new System.Drawing.Size(75, 23);
            this.btnPreset99Set.TabIndex = 4;
            this.btnPreset99Set.Tag = "99";
            this.btnPreset99Set.Text = "Set";
            this.btnPreset99Set.UseVisualStyleBackColor = true;
            // 
            // btnPreset96
            // 
            this.btnPreset96.AutoSize = true;
            this.btnPreset96.Location = new System.Drawing.Point(21, 69);
            this.btnPreset96.Name = "btnPreset96";
            this.btnPreset96.Size = new System.Drawing.Size(127, 17);
            this.btnPreset96.TabIndex = 1;
            this.btnPreset96.Text = "Preset 96 - Wide shot";
            this.btnPreset96.UseVisualStyleBackColor = true;
            // 
            // checkPreset96
            // 
            this.checkPreset96.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkPreset96.Location = new System.Drawing.Point(375, 65);
            this.checkPreset96.Name = "checkPreset96";
            this.checkPreset96.Size = new System.Drawing.Size(23, 25);
            this.checkPreset96.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkPreset96.TabIndex = 39;
            this.checkPreset96.TabStop = false;
            this.checkPreset96.Visible = false;
            // 
            // btnPreset96Set
            // 
            this.btnPreset96Set.Location = new System.Drawing.Point(420, 66);
            this.btnPreset96Set.Name = "btnPreset96Set";
            this.btnPreset96Set.Size = new System.Drawing.Size(75, 23);
            this.btnPreset96Set.TabIndex = 6;
            this.btnPreset96Set.Text = "Set";
            this.btnPreset96Set.UseVisualStyleBackColor = true;
            this.btnPreset96Set.Click += new System.EventHandler(this.btnPreset96Set_Click);
            // 
            // btnPreset99Preview
            // 
            this.btnPreset99Preview.Location = new System.Drawing.Point(507, 26);
            this.btnPreset99Preview.Name = "btnPreset99Preview";
            this.btnPreset99Preview.Size = new System.Drawing.Size(75, 23);
            this.btnPreset99Preview.TabIndex = 5;
            this.btnPreset99Preview.Text = "Preview";
            this.btnPreset99Preview.UseVisualStyleBackColor = true;
            // 
            // btnPreset96Preview
            // 
            this.btnPreset96Preview.Location = new System.Drawing.Point(507, 66);
            this.btnPreset96Preview.Name = "btnPreset96Preview";
            this.btnPreset96Preview.Size = new System.Drawing.Size(75, 23);
            this.btnPreset96Preview.TabIndex = 7;
            this.btnPreset96Preview.Text = "Preview";
            this.btnPreset96Preview.UseVisualStyleBackColor = true;
            // 
            // btnPresetAny
            // 
            this.btnPresetAny.AutoSize = true;
            this.btnPresetAny.Location = new System.Drawing.Point(21, 109);
            this.btnPresetAny.Name = "btnPresetAny";
            this.btnPresetAny.Size = new System.Drawing.Size(58, 17);
            this.btnPresetAny.TabIndex = 2;
            this.btnPresetAny.Text = "Preset ";
            this.btnPresetAny.UseVisualStyleBackColor = true;
            // 
            // udPresetAny
            // 
            this.udPresetAny.Location = new System.Drawing.Point(86, 107);
            this.udPresetAny.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.udPresetAny.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPresetAny.Name = "udPresetAny";
            this.udPresetAny.Size = new System.Drawing.Size(68, 20);
            this.udPresetAny.TabIndex = 3;
            this.udPresetAny.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPresetAny.ValueChanged += new System.EventHandler(this.udPresetAny_ValueChanged);
            // 
            // btnPresetAnySet
            // 
            this.btnPresetAnySet.Location = new System.Drawing.Point(420, 106);
            this.btnPresetAnySet.Name = "btnPresetAnySet";
            this.btnPresetAnySet.Size = new System.Drawing.Size(75, 23);
            this.btnPresetAnySet.TabIndex = 8;
            this.btnPresetAnySet.Text = "Set";
            this.btnPresetAnySet.UseVisualStyleBackColor = true;
            // 
            // btnPresetAnyPreview
            // 
            this.btnPresetAnyPreview.Location = new System.Drawing.Point(507, 106);
            this.btnPresetAnyPreview.Name = "btnPresetAnyPreview";
            this.btnPresetAnyPreview.Size = new System.Drawing.Size(75, 23);
            this.btnPresetAnyPreview.TabIndex = 9;
            this.btnPresetAnyPreview.Text = "Preview";
            this.btnPresetAnyPreview.UseVisualStyleBackColor = true;
            // 
            // PresetsPageOtx100
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.groupBox1);
            this.Name = "PresetsPageOtx100";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset99)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset96)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPresetAny)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

        public PresetsPageOtx100()
            : base()
		{
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // lists of entries to reduce lots of repeated code for each entry
            this.presets = new PresetEntry[] {
                new PresetEntry( 99, btnPreset99, btnPreset99Set, btnPreset99Preview, checkPreset99 ),
                new PresetEntry( 96, btnPreset96, btnPreset96Set, btnPreset96Preview, checkPreset96 ),
                new PresetEntry( 1, btnPresetAny, btnPresetAnySet, btnPresetAnyPreview, null ),
            };

            this.PostInitComponent();
        }


        #region eventHandlers

        private void btnPreset96Set_Click( object sender, EventArgs e )
        {
            tpctrl.CamPresetSet( 96 );
        }

        #endregion

        private void udPresetAny_ValueChanged( object sender, EventArgs e )
        {
            presets[ presets.Length-1 ].preset = Convert.ToInt32( udPresetAny.Value );
        }

   
        
    }


}
