#pragma warning disable 1591

namespace TelepresenceTool
{
    partial class PresetsPageTpx100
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPreset97 = new System.Windows.Forms.RadioButton();
            this.checkPreset97 = new System.Windows.Forms.PictureBox();
            this.btnPreset97Set = new System.Windows.Forms.Button();
            this.btnPreset97Preview = new System.Windows.Forms.Button();
            this.btnPresetAny = new System.Windows.Forms.RadioButton();
            this.udPresetAny = new System.Windows.Forms.NumericUpDown();
            this.btnPresetAnySet = new System.Windows.Forms.Button();
            this.btnPresetAnyPreview = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset97)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPresetAny)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnPreset97);
            this.groupBox1.Controls.Add(this.checkPreset97);
            this.groupBox1.Controls.Add(this.btnPreset97Set);
            this.groupBox1.Controls.Add(this.btnPreset97Preview);
            this.groupBox1.Controls.Add(this.btnPresetAny);
            this.groupBox1.Controls.Add(this.udPresetAny);
            this.groupBox1.Controls.Add(this.btnPresetAnySet);
            this.groupBox1.Controls.Add(this.btnPresetAnyPreview);
            this.groupBox1.Location = new System.Drawing.Point(15, 140);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(603, 108);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // btnPreset97
            // 
            this.btnPreset97.AutoSize = true;
            this.btnPreset97.Location = new System.Drawing.Point(21, 24);
            this.btnPreset97.Name = "btnPreset97";
            this.btnPreset97.Size = new System.Drawing.Size(132, 17);
            this.btnPreset97.TabIndex = 0;
            this.btnPreset97.Text = "Preset 97 - Entire room";
            this.btnPreset97.UseVisualStyleBackColor = true;
            // 
            // checkPreset97
            // 
            this.checkPreset97.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkPreset97.Location = new System.Drawing.Point(375, 20);
            this.checkPreset97.Name = "checkPreset97";
            this.checkPreset97.Size = new System.Drawing.Size(23, 25);
            this.checkPreset97.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkPreset97.TabIndex = 39;
            this.checkPreset97.TabStop = false;
            this.checkPreset97.Visible = false;
            // 
            // btnPreset97Set
            // 
            this.btnPreset97Set.Location = new System.Drawing.Point(420, 21);
            this.btnPreset97Set.Name = "btnPreset97Set";
            this.btnPreset97Set.Size = new System.Drawing.Size(75, 23);
            this.btnPreset97Set.TabIndex = 3;
            this.btnPreset97Set.Text = "Set";
            this.btnPreset97Set.UseVisualStyleBackColor = true;
            this.btnPreset97Set.Click += new System.EventHandler(this.btnPreset97Set_Click);
            // 
            // btnPreset97Preview
            // 
            this.btnPreset97Preview.Location = new System.Drawing.Point(507, 21);
            this.btnPreset97Preview.Name = "btnPreset97Preview";
            this.btnPreset97Preview.Size = new System.Drawing.Size(75, 23);
            this.btnPreset97Preview.TabIndex = 4;
            this.btnPreset97Preview.Text = "Preview";
            this.btnPreset97Preview.UseVisualStyleBackColor = true;
            // 
            // btnPresetAny
            // 
            this.btnPresetAny.AutoSize = true;
            this.btnPresetAny.Location = new System.Drawing.Point(21, 65);
            this.btnPresetAny.Name = "btnPresetAny";
            this.btnPresetAny.Size = new System.Drawing.Size(58, 17);
            this.btnPresetAny.TabIndex = 1;
            this.btnPresetAny.Text = "Preset ";
            this.btnPresetAny.UseVisualStyleBackColor = true;
            // 
            // udPresetAny
            // 
            this.udPresetAny.Location = new System.Drawing.Point(86, 63);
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
            this.udPresetAny.TabIndex = 2;
            this.udPresetAny.ValueChanged += new System.EventHandler(this.udPresetAny_ValueChanged);
            // 
            // btnPresetAnySet
            // 
            this.btnPresetAnySet.Location = new System.Drawing.Point(420, 62);
            this.btnPresetAnySet.Name = "btnPresetAnySet";
            this.btnPresetAnySet.Size = new System.Drawing.Size(75, 23);
            this.btnPresetAnySet.TabIndex = 5;
            this.btnPresetAnySet.Text = "Set";
            this.btnPresetAnySet.UseVisualStyleBackColor = true;
            // 
            // btnPresetAnyPreview
            // 
            this.btnPresetAnyPreview.Location = new System.Drawing.Point(507, 62);
            this.btnPresetAnyPreview.Name = "btnPresetAnyPreview";
            this.btnPresetAnyPreview.Size = new System.Drawing.Size(75, 23);
            this.btnPresetAnyPreview.TabIndex = 6;
            this.btnPresetAnyPreview.Text = "Preview";
            this.btnPresetAnyPreview.UseVisualStyleBackColor = true;
            // 
            // PresetsPageTpx100
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.groupBox1);
            this.Name = "PresetsPageTpx100";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset97)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPresetAny)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton btnPreset97;
        private System.Windows.Forms.PictureBox checkPreset97;
        private System.Windows.Forms.Button btnPreset97Set;
        private System.Windows.Forms.Button btnPreset97Preview;
        private System.Windows.Forms.RadioButton btnPresetAny;
        private System.Windows.Forms.NumericUpDown udPresetAny;
        private System.Windows.Forms.Button btnPresetAnySet;
        private System.Windows.Forms.Button btnPresetAnyPreview;
    }
}
#pragma warning restore 1591
