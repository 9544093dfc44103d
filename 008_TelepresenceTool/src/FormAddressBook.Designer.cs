namespace TelepresenceTool
{
    partial class FormAddressBook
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
            this.components = new System.ComponentModel.Container();
            this.lbSite = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colModel = new System.Windows.Forms.ColumnHeader();
            this.colAddress = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.abkMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.abkMenuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.abkMenuSiteName = new System.Windows.Forms.ToolStripTextBox();
            this.abkMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.abkMenuMore = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDelete = new System.Windows.Forms.Button();
            this.abkMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbSite
            // 
            this.lbSite.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSite.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colModel,
            this.colAddress});
            this.lbSite.FullRowSelect = true;
            this.lbSite.HideSelection = false;
            this.lbSite.Location = new System.Drawing.Point(13, 13);
            this.lbSite.Name = "lbSite";
            this.lbSite.Size = new System.Drawing.Size(448, 248);
            this.lbSite.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lbSite.TabIndex = 0;
            this.lbSite.UseCompatibleStateImageBehavior = false;
            this.lbSite.View = System.Windows.Forms.View.Details;
            this.lbSite.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lbSite_ColumnClick);
            this.lbSite.SelectedIndexChanged += new System.EventHandler(this.lbSite_SelectedIndexChanged);
            this.lbSite.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbSite_KeyDown);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 124;
            // 
            // colModel
            // 
            this.colModel.Text = "Model";
            this.colModel.Width = 100;
            // 
            // colAddress
            // 
            this.colAddress.Text = "Addresses";
            this.colAddress.Width = 215;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(479, 13);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Open";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(479, 71);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // abkMenuStrip
            // 
            this.abkMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.abkMenuSave,
            this.abkMenuSiteName,
            this.abkMenuSeparator,
            this.abkMenuMore});
            this.abkMenuStrip.Name = "addressMenuStrip";
            this.abkMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.abkMenuStrip.ShowImageMargin = false;
            this.abkMenuStrip.Size = new System.Drawing.Size(136, 79);
            this.abkMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.abkMenuStrip_ItemClicked);
            // 
            // abkMenuSave
            // 
            this.abkMenuSave.AutoToolTip = true;
            this.abkMenuSave.Name = "abkMenuSave";
            this.abkMenuSave.Size = new System.Drawing.Size(135, 22);
            this.abkMenuSave.Text = "Save As";
            this.abkMenuSave.ToolTipText = "Enter site name below and press enter to save codec addresses.";
            // 
            // abkMenuSiteName
            // 
            this.abkMenuSiteName.Name = "abkMenuSiteName";
            this.abkMenuSiteName.Size = new System.Drawing.Size(100, 23);
            this.abkMenuSiteName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.abkMenuSiteName_KeyDown);
            this.abkMenuSiteName.TextChanged += new System.EventHandler(this.abkMenuSiteName_TextChanged);
            // 
            // abkMenuSeparator
            // 
            this.abkMenuSeparator.Name = "abkMenuSeparator";
            this.abkMenuSeparator.Size = new System.Drawing.Size(132, 6);
            // 
            // abkMenuMore
            // 
            this.abkMenuMore.Name = "abkMenuMore";
            this.abkMenuMore.Size = new System.Drawing.Size(135, 22);
            this.abkMenuMore.Text = "More...";
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(479, 42);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(100, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // FormAddressBook
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(591, 273);
            this.Controls.Add(this.lbSite);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddressBook";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Address Book";
            this.abkMenuStrip.ResumeLayout(false);
            this.abkMenuStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ListView lbSite;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ContextMenuStrip abkMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem abkMenuSave;
        private System.Windows.Forms.ToolStripSeparator abkMenuSeparator;
        private System.Windows.Forms.ToolStripMenuItem abkMenuMore;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colAddress;
        private System.Windows.Forms.ColumnHeader colModel;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ToolStripTextBox abkMenuSiteName;
    }
}
