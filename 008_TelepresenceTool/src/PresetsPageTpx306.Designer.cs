namespace TelepresenceTool
{
    partial class PresetsPageTpx306
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPreset99 = new System.Windows.Forms.RadioButton();
            this.checkPreset99 = new System.Windows.Forms.PictureBox();
            this.btnPreset99Set = new System.Windows.Forms.Button();
            this.btnPreset99Preview = new System.Windows.Forms.Button();
            this.btnPreset98 = new System.Windows.Forms.RadioButton();
            this.checkPreset98 = new System.Windows.Forms.PictureBox();
            this.btnPreset98Set = new System.Windows.Forms.Button();
            this.btnPreset98Preview = new System.Windows.Forms.Button();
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
            this.previewMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.previewCurrentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previewDefaultMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset99)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset98)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset97)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset96)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPresetAny)).BeginInit();
            this.previewMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnPreset99);
            this.groupBox1.Controls.Add(this.checkPreset99);
            this.groupBox1.Controls.Add(this.btnPreset99Set);
            this.groupBox1.Controls.Add(this.btnPreset99Preview);
            this.groupBox1.Controls.Add(this.btnPreset98);
            this.groupBox1.Controls.Add(this.checkPreset98);
            this.groupBox1.Controls.Add(this.btnPreset98Set);
            this.groupBox1.Controls.Add(this.btnPreset98Preview);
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
            this.groupBox1.Location = new System.Drawing.Point(15, 124);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(603, 185);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // btnPreset99
            // 
            this.btnPreset99.AutoSize = true;
            this.btnPreset99.Location = new System.Drawing.Point(21, 19);
            this.btnPreset99.Name = "btnPreset99";
            this.btnPreset99.Size = new System.Drawing.Size(250, 17);
            this.btnPreset99.TabIndex = 0;
            this.btnPreset99.Tag = "99";
            this.btnPreset99.Text = "Preset 99 - 3 cameras 2 participants per camera";
            this.btnPreset99.UseVisualStyleBackColor = true;
            // 
            // checkPreset99
            // 
            this.checkPreset99.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkPreset99.Location = new System.Drawing.Point(375, 15);
            this.checkPreset99.Name = "checkPreset99";
            this.checkPreset99.Size = new System.Drawing.Size(23, 25);
            this.checkPreset99.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkPreset99.TabIndex = 40;
            this.checkPreset99.TabStop = false;
            this.checkPreset99.Visible = false;
            // 
            // btnPreset99Set
            // 
            this.btnPreset99Set.Location = new System.Drawing.Point(420, 16);
            this.btnPreset99Set.Name = "btnPreset99Set";
            this.btnPreset99Set.Size = new System.Drawing.Size(75, 23);
            this.btnPreset99Set.TabIndex = 6;
            this.btnPreset99Set.Tag = "99";
            this.btnPreset99Set.Text = "Set";
            this.btnPreset99Set.UseVisualStyleBackColor = true;
            // 
            // btnPreset99Preview
            // 
            this.btnPreset99Preview.Image = global::TelepresenceTool.Properties.Resources.arrow_d;
            this.btnPreset99Preview.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPreset99Preview.Location = new System.Drawing.Point(507, 16);
            this.btnPreset99Preview.Name = "btnPreset99Preview";
            this.btnPreset99Preview.Size = new System.Drawing.Size(75, 23);
            this.btnPreset99Preview.TabIndex = 7;
            this.btnPreset99Preview.Tag = "";
            this.btnPreset99Preview.Text = "Preview";
            this.btnPreset99Preview.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnPreset99Preview.UseVisualStyleBackColor = true;
            // 
            // btnPreset98
            // 
            this.btnPreset98.AutoSize = true;
            this.btnPreset98.Location = new System.Drawing.Point(21, 52);
            this.btnPreset98.Name = "btnPreset98";
            this.btnPreset98.Size = new System.Drawing.Size(250, 17);
            this.btnPreset98.TabIndex = 1;
            this.btnPreset98.Tag = "98";
            this.btnPreset98.Text = "Preset 98 - 2 cameras 3 participants per camera";
            this.btnPreset98.UseVisualStyleBackColor = true;
            // 
            // checkPreset98
            // 
            this.checkPreset98.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkPreset98.Location = new System.Drawing.Point(375, 48);
            this.checkPreset98.Name = "checkPreset98";
            this.checkPreset98.Size = new System.Drawing.Size(23, 25);
            this.checkPreset98.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkPreset98.TabIndex = 41;
            this.checkPreset98.TabStop = false;
            this.checkPreset98.Visible = false;
            // 
            // btnPreset98Set
            // 
            this.btnPreset98Set.Location = new System.Drawing.Point(420, 49);
            this.btnPreset98Set.Name = "btnPreset98Set";
            this.btnPreset98Set.Size = new System.Drawing.Size(75, 23);
            this.btnPreset98Set.TabIndex = 8;
            this.btnPreset98Set.Text = "Set";
            this.btnPreset98Set.UseVisualStyleBackColor = true;
            // 
            // btnPreset98Preview
            // 
            this.btnPreset98Preview.Image = global::TelepresenceTool.Properties.Resources.arrow_d;
            this.btnPreset98Preview.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPreset98Preview.Location = new System.Drawing.Point(507, 49);
            this.btnPreset98Preview.Name = "btnPreset98Preview";
            this.btnPreset98Preview.Size = new System.Drawing.Size(75, 23);
            this.btnPreset98Preview.TabIndex = 9;
            this.btnPreset98Preview.Text = "Preview";
            this.btnPreset98Preview.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnPreset98Preview.UseVisualStyleBackColor = true;
            // 
            // btnPreset97
            // 
            this.btnPreset97.AutoSize = true;
            this.btnPreset97.Location = new System.Drawing.Point(21, 85);
            this.btnPreset97.Name = "btnPreset97";
            this.btnPreset97.Size = new System.Drawing.Size(272, 17);
            this.btnPreset97.TabIndex = 2;
            this.btnPreset97.Tag = "97";
            this.btnPreset97.Text = "Preset 97 - 1 camera entire room (point-to-point calls)";
            this.btnPreset97.UseVisualStyleBackColor = true;
            // 
            // checkPreset97
            // 
            this.checkPreset97.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkPreset97.Location = new System.Drawing.Point(375, 81);
            this.checkPreset97.Name = "checkPreset97";
            this.checkPreset97.Size = new System.Drawing.Size(23, 25);
            this.checkPreset97.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkPreset97.TabIndex = 39;
            this.checkPreset97.TabStop = false;
            this.checkPreset97.Visible = false;
            // 
            // btnPreset97Set
            // 
            this.btnPreset97Set.Location = new System.Drawing.Point(420, 82);
            this.btnPreset97Set.Name = "btnPreset97Set";
            this.btnPreset97Set.Size = new System.Drawing.Size(75, 23);
            this.btnPreset97Set.TabIndex = 10;
            this.btnPreset97Set.Text = "Set";
            this.btnPreset97Set.UseVisualStyleBackColor = true;
            // 
            // btnPreset97Preview
            // 
            this.btnPreset97Preview.Image = global::TelepresenceTool.Properties.Resources.arrow_d;
            this.btnPreset97Preview.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPreset97Preview.Location = new System.Drawing.Point(507, 82);
            this.btnPreset97Preview.Name = "btnPreset97Preview";
            this.btnPreset97Preview.Size = new System.Drawing.Size(75, 23);
            this.btnPreset97Preview.TabIndex = 11;
            this.btnPreset97Preview.Text = "Preview";
            this.btnPreset97Preview.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnPreset97Preview.UseVisualStyleBackColor = true;
            // 
            // btnPreset96
            // 
            this.btnPreset96.AutoSize = true;
            this.btnPreset96.Location = new System.Drawing.Point(21, 118);
            this.btnPreset96.Name = "btnPreset96";
            this.btnPreset96.Size = new System.Drawing.Size(255, 17);
            this.btnPreset96.TabIndex = 3;
            this.btnPreset96.Tag = "96";
            this.btnPreset96.Text = "Preset 96 - 1 camera entire room (multipoint calls)";
            this.btnPreset96.UseVisualStyleBackColor = true;
            // 
            // checkPreset96
            // 
            this.checkPreset96.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkPreset96.Location = new System.Drawing.Point(375, 114);
            this.checkPreset96.Name = "checkPreset96";
            this.checkPreset96.Size = new System.Drawing.Size(23, 25);
            this.checkPreset96.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkPreset96.TabIndex = 45;
            this.checkPreset96.TabStop = false;
            this.checkPreset96.Visible = false;
            // 
            // btnPreset96Set
            // 
            this.btnPreset96Set.Location = new System.Drawing.Point(420, 115);
            this.btnPreset96Set.Name = "btnPreset96Set";
            this.btnPreset96Set.Size = new System.Drawing.Size(75, 23);
            this.btnPreset96Set.TabIndex = 12;
            this.btnPreset96Set.Text = "Set";
            this.btnPreset96Set.UseVisualStyleBackColor = true;
            // 
            // btnPreset96Preview
            // 
            this.btnPreset96Preview.Image = global::TelepresenceTool.Properties.Resources.arrow_d;
            this.btnPreset96Preview.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPreset96Preview.Location = new System.Drawing.Point(507, 115);
            this.btnPreset96Preview.Name = "btnPreset96Preview";
            this.btnPreset96Preview.Size = new System.Drawing.Size(75, 23);
            this.btnPreset96Preview.TabIndex = 13;
            this.btnPreset96Preview.Text = "Preview";
            this.btnPreset96Preview.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnPreset96Preview.UseVisualStyleBackColor = true;
            // 
            // btnPresetAny
            // 
            this.btnPresetAny.AutoSize = true;
            this.btnPresetAny.Location = new System.Drawing.Point(21, 151);
            this.btnPresetAny.Name = "btnPresetAny";
            this.btnPresetAny.Size = new System.Drawing.Size(58, 17);
            this.btnPresetAny.TabIndex = 4;
            this.btnPresetAny.Tag = "100";
            this.btnPresetAny.Text = "Preset ";
            this.btnPresetAny.UseVisualStyleBackColor = true;
            // 
            // udPresetAny
            // 
            this.udPresetAny.Location = new System.Drawing.Point(86, 149);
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
            this.udPresetAny.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPresetAny.ValueChanged += new System.EventHandler(this.udPresetAny_ValueChanged);
            // 
            // btnPresetAnySet
            // 
            this.btnPresetAnySet.Location = new System.Drawing.Point(420, 148);
            this.btnPresetAnySet.Name = "btnPresetAnySet";
            this.btnPresetAnySet.Size = new System.Drawing.Size(75, 23);
            this.btnPresetAnySet.TabIndex = 14;
            this.btnPresetAnySet.Text = "Set";
            this.btnPresetAnySet.UseVisualStyleBackColor = true;
            // 
            // btnPresetAnyPreview
            // 
            this.btnPresetAnyPreview.Location = new System.Drawing.Point(507, 148);
            this.btnPresetAnyPreview.Name = "btnPresetAnyPreview";
            this.btnPresetAnyPreview.Size = new System.Drawing.Size(75, 23);
            this.btnPresetAnyPreview.TabIndex = 15;
            this.btnPresetAnyPreview.Text = "Preview";
            this.btnPresetAnyPreview.UseVisualStyleBackColor = true;
            // 
            // previewMenu
            // 
            this.previewMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.previewCurrentMenuItem,
            this.previewDefaultMenuItem});
            this.previewMenu.Name = "loadDefaultsMenu";
            this.previewMenu.Size = new System.Drawing.Size(153, 70);
            this.previewMenu.Opening += new System.ComponentModel.CancelEventHandler(this.previewMenu_Opening);
            // 
            // previewCurrentMenuItem
            // 
            this.previewCurrentMenuItem.Name = "previewCurrentMenuItem";
            this.previewCurrentMenuItem.Size = new System.Drawing.Size(152, 22);
            this.previewCurrentMenuItem.Text = "Current";
            this.previewCurrentMenuItem.Click += new System.EventHandler(this.previewCurrentMenuItem_Click);
            // 
            // previewDefaultMenuItem
            // 
            this.previewDefaultMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultAllMenuItem});
            this.previewDefaultMenuItem.Name = "previewDefaultMenuItem";
            this.previewDefaultMenuItem.Size = new System.Drawing.Size(152, 22);
            this.previewDefaultMenuItem.Text = "Default";
            this.previewDefaultMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.previewDefaultMenu_ItemClicked);
            // 
            // defaultAllMenuItem
            // 
            this.defaultAllMenuItem.Name = "defaultAllMenuItem";
            this.defaultAllMenuItem.Size = new System.Drawing.Size(88, 22);
            this.defaultAllMenuItem.Text = "All";
            // 
            // PresetsPageTpx306
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.groupBox1);
            this.Name = "PresetsPageTpx306";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset99)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset98)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset97)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPreset96)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPresetAny)).EndInit();
            this.previewMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton btnPreset99;
        private System.Windows.Forms.PictureBox checkPreset99;
        private System.Windows.Forms.Button btnPreset99Set;
        private System.Windows.Forms.Button btnPreset99Preview;
        private System.Windows.Forms.RadioButton btnPreset98;
        private System.Windows.Forms.PictureBox checkPreset98;
        private System.Windows.Forms.Button btnPreset98Set;
        private System.Windows.Forms.Button btnPreset98Preview;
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
        private System.Windows.Forms.ContextMenuStrip previewMenu;
        private System.Windows.Forms.ToolStripMenuItem previewCurrentMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previewDefaultMenuItem;
        private System.Windows.Forms.ToolStripMenuItem defaultAllMenuItem;
    }
}
