using System;

namespace TelepresenceTool
{
    partial class FormModel
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.label1 = new System.Windows.Forms.Label();
            this.btnTpx306 = new System.Windows.Forms.RadioButton();
            this.btnTpx204 = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRpx200 = new System.Windows.Forms.RadioButton();
            this.btnRpx400 = new System.Windows.Forms.RadioButton();
            this.btnOtx100 = new System.Windows.Forms.RadioButton();
            this.lbDisplay = new System.Windows.Forms.CheckedListBox();
            this.btnAtx300 = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbContDisplay = new System.Windows.Forms.CheckedListBox();
            this.btnOtx300 = new System.Windows.Forms.RadioButton();
            this.btnAtx400 = new System.Windows.Forms.RadioButton();
            this.btnAtx200 = new System.Windows.Forms.RadioButton();
            this.btnTpx104 = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Model:";
            // 
            // btnTpx306
            // 
            this.btnTpx306.AutoSize = true;
            this.btnTpx306.Location = new System.Drawing.Point(30, 79);
            this.btnTpx306.Name = "btnTpx306";
            this.btnTpx306.Size = new System.Drawing.Size(95, 17);
            this.btnTpx306.TabIndex = 3;
            this.btnTpx306.TabStop = true;
            this.btnTpx306.Text = "TPX HD 306M";
            this.btnTpx306.UseVisualStyleBackColor = true;
            this.btnTpx306.CheckedChanged += new System.EventHandler(this.btnTpx_CheckedChanged);
            // 
            // btnTpx204
            // 
            this.btnTpx204.AutoSize = true;
            this.btnTpx204.Location = new System.Drawing.Point(30, 99);
            this.btnTpx204.Name = "btnTpx204";
            this.btnTpx204.Size = new System.Drawing.Size(95, 17);
            this.btnTpx204.TabIndex = 4;
            this.btnTpx204.TabStop = true;
            this.btnTpx204.Text = "TPX HD 204M";
            this.btnTpx204.UseVisualStyleBackColor = true;
            this.btnTpx204.CheckedChanged += new System.EventHandler(this.btnTpx_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(54, 404);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 14;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(265, 404);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnRpx200
            // 
            this.btnRpx200.AutoSize = true;
            this.btnRpx200.Location = new System.Drawing.Point(166, 56);
            this.btnRpx200.Name = "btnRpx200";
            this.btnRpx200.Size = new System.Drawing.Size(87, 17);
            this.btnRpx200.TabIndex = 6;
            this.btnRpx200.TabStop = true;
            this.btnRpx200.Text = "RPX HD 200";
            this.btnRpx200.UseVisualStyleBackColor = true;
            this.btnRpx200.CheckedChanged += new System.EventHandler(this.btnRpx_CheckedChanged);
            // 
            // btnRpx400
            // 
            this.btnRpx400.AutoSize = true;
            this.btnRpx400.Location = new System.Drawing.Point(166, 33);
            this.btnRpx400.Name = "btnRpx400";
            this.btnRpx400.Size = new System.Drawing.Size(87, 17);
            this.btnRpx400.TabIndex = 5;
            this.btnRpx400.TabStop = true;
            this.btnRpx400.Text = "RPX HD 400";
            this.btnRpx400.UseVisualStyleBackColor = true;
            this.btnRpx400.CheckedChanged += new System.EventHandler(this.btnRpx_CheckedChanged);
            // 
            // btnOtx100
            // 
            this.btnOtx100.AutoSize = true;
            this.btnOtx100.Location = new System.Drawing.Point(30, 56);
            this.btnOtx100.Name = "btnOtx100";
            this.btnOtx100.Size = new System.Drawing.Size(68, 17);
            this.btnOtx100.TabIndex = 2;
            this.btnOtx100.TabStop = true;
            this.btnOtx100.Text = "OTX 100";
            this.btnOtx100.UseVisualStyleBackColor = true;
            this.btnOtx100.CheckedChanged += new System.EventHandler(this.btnTpx_CheckedChanged);
            // 
            // lbDisplay
            // 
            this.lbDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDisplay.CheckOnClick = true;
            this.lbDisplay.FormattingEnabled = true;
            this.lbDisplay.Location = new System.Drawing.Point(30, 147);
            this.lbDisplay.Name = "lbDisplay";
            this.lbDisplay.Size = new System.Drawing.Size(346, 79);
            this.lbDisplay.TabIndex = 11;
            this.lbDisplay.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbDisplay_ItemCheck);
            // 
            // btnAtx300
            // 
            this.btnAtx300.AutoSize = true;
            this.btnAtx300.Location = new System.Drawing.Point(295, 56);
            this.btnAtx300.Name = "btnAtx300";
            this.btnAtx300.Size = new System.Drawing.Size(67, 17);
            this.btnAtx300.TabIndex = 8;
            this.btnAtx300.TabStop = true;
            this.btnAtx300.Text = "ATX 300";
            this.btnAtx300.UseVisualStyleBackColor = true;
            this.btnAtx300.CheckedChanged += new System.EventHandler(this.btnTpx_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 130);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(103, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Select Main Display:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 237);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(117, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Select Content Display:";
            // 
            // lbContDisplay
            // 
            this.lbContDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbContDisplay.CheckOnClick = true;
            this.lbContDisplay.FormattingEnabled = true;
            this.lbContDisplay.Location = new System.Drawing.Point(29, 254);
            this.lbContDisplay.Name = "lbContDisplay";
            this.lbContDisplay.Size = new System.Drawing.Size(346, 139);
            this.lbContDisplay.TabIndex = 13;
            this.lbContDisplay.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbDisplay_ItemCheck);
            // 
            // btnOtx300
            // 
            this.btnOtx300.AutoSize = true;
            this.btnOtx300.Location = new System.Drawing.Point(30, 33);
            this.btnOtx300.Name = "btnOtx300";
            this.btnOtx300.Size = new System.Drawing.Size(68, 17);
            this.btnOtx300.TabIndex = 1;
            this.btnOtx300.TabStop = true;
            this.btnOtx300.Text = "OTX 300";
            this.btnOtx300.UseVisualStyleBackColor = true;
            this.btnOtx300.CheckedChanged += new System.EventHandler(this.btnTpx_CheckedChanged);
            // 
            // btnAtx400
            // 
            this.btnAtx400.AutoSize = true;
            this.btnAtx400.Location = new System.Drawing.Point(295, 33);
            this.btnAtx400.Name = "btnAtx400";
            this.btnAtx400.Size = new System.Drawing.Size(67, 17);
            this.btnAtx400.TabIndex = 7;
            this.btnAtx400.TabStop = true;
            this.btnAtx400.Text = "ATX 400";
            this.btnAtx400.UseVisualStyleBackColor = true;
            this.btnAtx400.CheckedChanged += new System.EventHandler(this.btnTpx_CheckedChanged);
            // 
            // btnAtx200
            // 
            this.btnAtx200.AutoSize = true;
            this.btnAtx200.Location = new System.Drawing.Point(295, 79);
            this.btnAtx200.Name = "btnAtx200";
            this.btnAtx200.Size = new System.Drawing.Size(67, 17);
            this.btnAtx200.TabIndex = 9;
            this.btnAtx200.TabStop = true;
            this.btnAtx200.Text = "ATX 200";
            this.btnAtx200.UseVisualStyleBackColor = true;
            this.btnAtx200.CheckedChanged += new System.EventHandler(this.btnTpx_CheckedChanged);
            // 
            // btnTpx104
            // 
            this.btnTpx104.AutoSize = true;
            this.btnTpx104.Location = new System.Drawing.Point(164, -1);
            this.btnTpx104.Name = "btnTpx104";
            this.btnTpx104.Size = new System.Drawing.Size(95, 17);
            this.btnTpx104.TabIndex = 16;
            this.btnTpx104.TabStop = true;
            this.btnTpx104.Text = "TPX HD 104M";
            this.btnTpx104.UseVisualStyleBackColor = true;
            this.btnTpx104.CheckedChanged += new System.EventHandler(this.btnTpx_CheckedChanged);
            // 
            // FormModel
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(404, 439);
            this.Controls.Add(this.lbContDisplay);
            this.Controls.Add(this.lbDisplay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnOtx100);
            this.Controls.Add(this.btnTpx104);
            this.Controls.Add(this.btnRpx200);
            this.Controls.Add(this.btnRpx400);
            this.Controls.Add(this.btnTpx204);
            this.Controls.Add(this.btnAtx400);
            this.Controls.Add(this.btnAtx200);
            this.Controls.Add(this.btnAtx300);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnOtx300);
            this.Controls.Add(this.btnTpx306);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormModel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Select Telepresence Model";
            this.Load += new System.EventHandler(this.FormModel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton btnTpx306;
        private System.Windows.Forms.RadioButton btnTpx204;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton btnRpx200;
        private System.Windows.Forms.RadioButton btnRpx400;
        private System.Windows.Forms.RadioButton btnOtx100;
        private System.Windows.Forms.CheckedListBox lbDisplay;
        private System.Windows.Forms.RadioButton btnAtx300;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckedListBox lbContDisplay;
        private System.Windows.Forms.RadioButton btnOtx300;
        private System.Windows.Forms.RadioButton btnAtx400;
        private System.Windows.Forms.RadioButton btnAtx200;
        private System.Windows.Forms.RadioButton btnTpx104;

    }
}
