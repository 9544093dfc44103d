/*
 * Camera-alignment page with three preset rows: fixed presets 97 and 96, and a free row whose
 * number comes from a spinner limited to 1–90. The constructor creates the controls first, because
 * each PresetEntry holds references to them, and calls PostInitComponent only after the presets
 * array is filled.
 */
using System;
using System.Windows.Forms;

namespace TelepresenceTool
{
    public class PresetsPageTpx104 : PresetsPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton btnPreset97;
        private System.Windows.Forms.PictureBox checkPreset97;
        private System.Windows.Forms.Button btnPreset97Set;
        private System.Windows.Forms.Button btnPreset97Preview;
        private System.Windows.Forms.RadioButton btnPreset96;
        private System.Windows.Forms.PictureBox checkPreset96;
        private System.Windows.Forms.Button btnPreset96Set;
        private System.Windows.Forms.Button btnPreset96Preview;
        private System.Windows.Forms.RadioButton btnPresetAny;
        private System.Windows.Forms.NumericUpDown udPresetAny;
        private System.Windows.Forms.Button btnPresetAnySet;
        private System.Windows.Forms.Button btnPresetAnyPreview;

        public PresetsPageTpx104()
        {
            InitializeComponent();

            // init presets
            presets = new PresetEntry[]
            {
                new PresetEntry(97, btnPreset97, btnPreset97Set, btnPreset97Preview, checkPreset97),
                new PresetEntry(96, btnPreset96, btnPreset96Set, btnPreset96Preview, checkPreset96),
                new PresetEntry(1, btnPresetAny, btnPresetAnySet, btnPresetAnyPreview, null)
            };

            PostInitComponent();
        }

        /// <summary>
        /// Keeps the free row's preset number in step with the spinner; for example, moving it to
        /// 12 sets presets[2].preset to 12.
        /// </summary>
        private void udPresetAny_ValueChanged(object sender, EventArgs e)
        {
            // The spinner allows only whole values from 1 to 90, so the conversion to int cannot
            // overflow.
            presets[presets.Length - 1].preset = Convert.ToInt32(udPresetAny.Value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPreset97 = new System.Windows.Forms.RadioButton();
            this.checkPreset97 = new System.Windows.Forms.PictureBox();
            this.btnPreset97Set = new System.Windows.Forms.Button();
            this.btnPreset97Preview = new System.Windows.Forms.Button();
            this.btnPreset96 = new System.Windows.Forms.RadioButton();
            this.checkPreset96 = new System.Windows.Forms.PictureBox();
            this.btnPreset96Set = new System.Windows.Forms.Button();
            this.btnPreset96Preview = new System.Windows.Forms.Button();
            this.btnPresetAny = new System.Windows.Forms.RadioButton();
            this.udPresetAny = new System.Windows.Forms.NumericUpDown();
            this.btnPresetAnySet = new System.Windows.Forms.Button();
            this.btnPresetAnyPreview = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset97)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset96)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPresetAny)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnPreset97);
            this.groupBox1.Controls.Add(this.checkPreset97);
            this.groupBox1.Controls.Add(this.btnPreset97Set);
            this.groupBox1.Controls.Add(this.btnPreset97Preview);
            this.groupBox1.Controls.Add(this.btnPreset96);
            this.groupBox1.Controls.Add(this.checkPreset96);
            this.groupBox1.Controls.Add(this.btnPreset96Set);
            this.groupBox1.Controls.Add(this.btnPreset96Preview);
            this.groupBox1.Controls.Add(this.btnPresetAny);
            this.groupBox1.Controls.Add(this.udPresetAny);
            this.groupBox1.Controls.Add(this.btnPresetAnySet);
            this.groupBox1.Controls.Add(this.btnPresetAnyPreview);
            this.groupBox1.Location = new System.Drawing.Point(15, 148);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(603, 145);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            // 
            // btnPreset97
            // 
            this.btnPreset97.AutoSize = true;
            this.btnPreset97.Location = new System.Drawing.Point(21, 26);
            this.btnPreset97.Name = "btnPreset97";
            this.btnPreset97.Size = new System.Drawing.Size(226, 17);
            this.btnPreset97.TabIndex = 2;
            this.btnPreset97.Text = "Preset 97 - Entire room (point-to-point calls)";
            this.btnPreset97.UseVisualStyleBackColor = true;
            // 
            // checkPreset97
            // 
            this.checkPreset97.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkPreset97.Location = new System.Drawing.Point(375, 22);
            this.checkPreset97.Name = "checkPreset97";
            this.checkPreset97.Size = new System.Drawing.Size(23, 25);
            this.checkPreset97.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkPreset97.TabIndex = 39;
            this.checkPreset97.TabStop = false;
            this.checkPreset97.Visible = false;
            // 
            // btnPreset97Set
            // 
            this.btnPreset97Set.Location = new System.Drawing.Point(420, 23);
            this.btnPreset97Set.Name = "btnPreset97Set";
            this.btnPreset97Set.Size = new System.Drawing.Size(75, 23);
            this.btnPreset97Set.TabIndex = 10;
            this.btnPreset97Set.Text = "Set";
            this.btnPreset97Set.UseVisualStyleBackColor = true;
            // 
            // btnPreset97Preview
            // 
            this.btnPreset97Preview.Location = new System.Drawing.Point(507, 23);
            this.btnPreset97Preview.Name = "btnPreset97Preview";
            this.btnPreset97Preview.Size = new System.Drawing.Size(75, 23);
            this.btnPreset97Preview.TabIndex = 11;
            this.btnPreset97Preview.Text = "Preview";
            this.btnPreset97Preview.UseVisualStyleBackColor = true;
            // 
            // btnPreset96
            // 
            this.btnPreset96.AutoSize = true;
            this.btnPreset96.Location = new System.Drawing.Point(21, 61);
            this.btnPreset96.Name = "btnPreset96";
            this.btnPreset96.Size = new System.Drawing.Size(209, 17);
            this.btnPreset96.TabIndex = 3;
            this.btnPreset96.Text = "Preset 96 - Entire room (multipoint calls)";
            this.btnPreset96.UseVisualStyleBackColor = true;
            // 
            // checkPreset96
            // 
            this.checkPreset96.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkPreset96.Location = new System.Drawing.Point(375, 57);
            this.checkPreset96.Name = "checkPreset96";
            this.checkPreset96.Size = new System.Drawing.Size(23, 25);
            this.checkPreset96.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkPreset96.TabIndex = 45;
            this.checkPreset96.TabStop = false;
            this.checkPreset96.Visible = false;
            // 
            // btnPreset96Set
            // 
            this.btnPreset96Set.Location = new System.Drawing.Point(420, 58);
            this.btnPreset96Set.Name = "btnPreset96Set";
            this.btnPreset96Set.Size = new System.Drawing.Size(75, 23);
            this.btnPreset96Set.TabIndex = 12;
            this.btnPreset96Set.Text = "Set";
            this.btnPreset96Set.UseVisualStyleBackColor = true;
            // 
            // btnPreset96Preview
            // 
            this.btnPreset96Preview.Location = new System.Drawing.Point(507, 58);
            this.btnPreset96Preview.Name = "btnPreset96Preview";
            this.btnPreset96Preview.Size = new System.Drawing.Size(75, 23);
            this.btnPreset96Preview.TabIndex = 13;
            this.btnPreset96Preview.Text = "Preview";
            this.btnPreset96Preview.UseVisualStyleBackColor = true;
            // 
            // btnPresetAny
            // 
            this.btnPresetAny.AutoSize = true;
            this.btnPresetAny.Location = new System.Drawing.Point(21, 96);
            this.btnPresetAny.Name = "btnPresetAny";
            this.btnPresetAny.Size = new System.Drawing.Size(58, 17);
            this.btnPresetAny.TabIndex = 4;
            this.btnPresetAny.Text = "Preset ";
            this.btnPresetAny.UseVisualStyleBackColor = true;
            // 
            // udPresetAny
            // 
            this.udPresetAny.Location = new System.Drawing.Point(86, 94);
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
            this.udPresetAny.TabIndex = 5;
            this.udPresetAny.ValueChanged += new System.EventHandler(this.udPresetAny_ValueChanged);
            // 
            // btnPresetAnySet
            // 
            this.btnPresetAnySet.Location = new System.Drawing.Point(420, 93);
            this.btnPresetAnySet.Name = "btnPresetAnySet";
            this.btnPresetAnySet.Size = new System.Drawing.Size(75, 23);
            this.btnPresetAnySet.TabIndex = 14;
            this.btnPresetAnySet.Text = "Set";
            this.btnPresetAnySet.UseVisualStyleBackColor = true;
            // 
            // btnPresetAnyPreview
            // 
            this.btnPresetAnyPreview.Location = new System.Drawing.Point(507, 93);
            this.btnPresetAnyPreview.Name = "btnPresetAnyPreview";
            this.btnPresetAnyPreview.Size = new System.Drawing.Size(75, 23);
            this.btnPresetAnyPreview.TabIndex = 15;
            this.btnPresetAnyPreview.Text = "Preview";
            this.btnPresetAnyPreview.UseVisualStyleBackColor = true;
            // 
            // PresetsPageTpx104
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.groupBox1);
            this.Name = "PresetsPageTpx104";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset97)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset96)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPresetAny)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
