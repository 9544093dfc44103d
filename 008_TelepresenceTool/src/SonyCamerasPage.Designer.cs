namespace TelepresenceTool
{
    partial class SonyCamerasPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.udBGain = new System.Windows.Forms.NumericUpDown();
            this.udRGain = new System.Windows.Forms.NumericUpDown();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.udIris = new System.Windows.Forms.NumericUpDown();
            this.cbGain = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.lbCameraMatchingAction = new System.Windows.Forms.Label();
            this.lbStatus3 = new System.Windows.Forms.Label();
            this.lbStatus1 = new System.Windows.Forms.Label();
            this.lbStatus2 = new System.Windows.Forms.Label();
            this.lbCameraMatching1 = new System.Windows.Forms.Label();
            this.btnSetFactoryDefaults = new System.Windows.Forms.Button();
            this.lbCameraMatching2 = new System.Windows.Forms.Label();
            this.btnSetWhiteBalance = new System.Windows.Forms.Button();
            this.lbCameraMatching3 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkWhiteBalance3 = new System.Windows.Forms.PictureBox();
            this.checkWhiteBalance2 = new System.Windows.Forms.PictureBox();
            this.checkWhiteBalance1 = new System.Windows.Forms.PictureBox();
            this.checkIrisGain3 = new System.Windows.Forms.PictureBox();
            this.checkIrisGain2 = new System.Windows.Forms.PictureBox();
            this.checkIrisGain1 = new System.Windows.Forms.PictureBox();
            this.checkFactoryDefaults3 = new System.Windows.Forms.PictureBox();
            this.checkFactoryDefaults2 = new System.Windows.Forms.PictureBox();
            this.checkFactoryDefaults1 = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.udFocus = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.checkWhiteBalance4 = new System.Windows.Forms.PictureBox();
            this.checkIrisGain4 = new System.Windows.Forms.PictureBox();
            this.checkFactoryDefaults4 = new System.Windows.Forms.PictureBox();
            this.lbStatus4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.udBGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udRGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIris)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIrisGain3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIrisGain2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIrisGain1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFocus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIrisGain4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults4)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(400, 274);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 23;
            this.label2.Text = "B gain:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(262, 274);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 21;
            this.label1.Text = "R gain:";
            // 
            // udBGain
            // 
            this.udBGain.Location = new System.Drawing.Point(445, 270);
            this.udBGain.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.udBGain.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            -2147483648});
            this.udBGain.Name = "udBGain";
            this.udBGain.Size = new System.Drawing.Size(64, 20);
            this.udBGain.TabIndex = 24;
            this.udBGain.ValueChanged += new System.EventHandler(this.udBGain_ValueChanged);
            // 
            // udRGain
            // 
            this.udRGain.Location = new System.Drawing.Point(311, 270);
            this.udRGain.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.udRGain.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            -2147483648});
            this.udRGain.Name = "udRGain";
            this.udRGain.Size = new System.Drawing.Size(64, 20);
            this.udRGain.TabIndex = 22;
            this.udRGain.ValueChanged += new System.EventHandler(this.udRGain_ValueChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.Location = new System.Drawing.Point(26, 236);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(590, 2);
            this.groupBox6.TabIndex = 17;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "groupBox6";
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(26, 137);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(590, 2);
            this.groupBox4.TabIndex = 7;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "groupBox4";
            // 
            // udIris
            // 
            this.udIris.Location = new System.Drawing.Point(127, 180);
            this.udIris.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udIris.Name = "udIris";
            this.udIris.Size = new System.Drawing.Size(64, 20);
            this.udIris.TabIndex = 11;
            this.udIris.ValueChanged += new System.EventHandler(this.udIris_ValueChanged);
            // 
            // cbGain
            // 
            this.cbGain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGain.FormattingEnabled = true;
            this.cbGain.Location = new System.Drawing.Point(311, 180);
            this.cbGain.Name = "cbGain";
            this.cbGain.Size = new System.Drawing.Size(64, 21);
            this.cbGain.TabIndex = 13;
            this.cbGain.SelectedIndexChanged += new System.EventHandler(this.cbGain_SelectedIndexChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(267, 183);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(32, 13);
            this.label22.TabIndex = 12;
            this.label22.Text = "Gain:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new System.Drawing.Point(93, 184);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(23, 13);
            this.label21.TabIndex = 10;
            this.label21.Text = "Iris:";
            // 
            // lbCameraMatchingAction
            // 
            this.lbCameraMatchingAction.AutoSize = true;
            this.lbCameraMatchingAction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCameraMatchingAction.Location = new System.Drawing.Point(22, 75);
            this.lbCameraMatchingAction.Name = "lbCameraMatchingAction";
            this.lbCameraMatchingAction.Size = new System.Drawing.Size(43, 13);
            this.lbCameraMatchingAction.TabIndex = 3;
            this.lbCameraMatchingAction.Text = "Action";
            this.lbCameraMatchingAction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbStatus3
            // 
            this.lbStatus3.AutoSize = true;
            this.lbStatus3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbStatus3.Location = new System.Drawing.Point(600, 75);
            this.lbStatus3.Name = "lbStatus3";
            this.lbStatus3.Size = new System.Drawing.Size(14, 13);
            this.lbStatus3.TabIndex = 33;
            this.lbStatus3.Text = "3";
            this.lbStatus3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbStatus1
            // 
            this.lbStatus1.AutoSize = true;
            this.lbStatus1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbStatus1.Location = new System.Drawing.Point(576, 75);
            this.lbStatus1.Name = "lbStatus1";
            this.lbStatus1.Size = new System.Drawing.Size(14, 13);
            this.lbStatus1.TabIndex = 31;
            this.lbStatus1.Text = "1";
            this.lbStatus1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbStatus2
            // 
            this.lbStatus2.AutoSize = true;
            this.lbStatus2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbStatus2.Location = new System.Drawing.Point(552, 75);
            this.lbStatus2.Name = "lbStatus2";
            this.lbStatus2.Size = new System.Drawing.Size(14, 13);
            this.lbStatus2.TabIndex = 32;
            this.lbStatus2.Text = "2";
            this.lbStatus2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbCameraMatching1
            // 
            this.lbCameraMatching1.AutoSize = true;
            this.lbCameraMatching1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCameraMatching1.Location = new System.Drawing.Point(42, 108);
            this.lbCameraMatching1.Name = "lbCameraMatching1";
            this.lbCameraMatching1.Size = new System.Drawing.Size(14, 13);
            this.lbCameraMatching1.TabIndex = 5;
            this.lbCameraMatching1.Text = "1";
            this.lbCameraMatching1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSetFactoryDefaults
            // 
            this.btnSetFactoryDefaults.Location = new System.Drawing.Point(75, 103);
            this.btnSetFactoryDefaults.Name = "btnSetFactoryDefaults";
            this.btnSetFactoryDefaults.Size = new System.Drawing.Size(148, 23);
            this.btnSetFactoryDefaults.TabIndex = 6;
            this.btnSetFactoryDefaults.Text = "Set TPX Defaults";
            this.btnSetFactoryDefaults.UseVisualStyleBackColor = true;
            this.btnSetFactoryDefaults.Click += new System.EventHandler(this.btnSetFactoryDefaults_Click);
            // 
            // lbCameraMatching2
            // 
            this.lbCameraMatching2.AutoSize = true;
            this.lbCameraMatching2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCameraMatching2.Location = new System.Drawing.Point(42, 150);
            this.lbCameraMatching2.Name = "lbCameraMatching2";
            this.lbCameraMatching2.Size = new System.Drawing.Size(14, 13);
            this.lbCameraMatching2.TabIndex = 8;
            this.lbCameraMatching2.Text = "2";
            this.lbCameraMatching2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSetWhiteBalance
            // 
            this.btnSetWhiteBalance.Location = new System.Drawing.Point(75, 269);
            this.btnSetWhiteBalance.Name = "btnSetWhiteBalance";
            this.btnSetWhiteBalance.Size = new System.Drawing.Size(148, 23);
            this.btnSetWhiteBalance.TabIndex = 20;
            this.btnSetWhiteBalance.Text = "Set White Balance";
            this.btnSetWhiteBalance.UseVisualStyleBackColor = true;
            this.btnSetWhiteBalance.Click += new System.EventHandler(this.btnSetWhiteBalance_Click);
            // 
            // lbCameraMatching3
            // 
            this.lbCameraMatching3.AutoSize = true;
            this.lbCameraMatching3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCameraMatching3.Location = new System.Drawing.Point(42, 243);
            this.lbCameraMatching3.Name = "lbCameraMatching3";
            this.lbCameraMatching3.Size = new System.Drawing.Size(14, 13);
            this.lbCameraMatching3.TabIndex = 18;
            this.lbCameraMatching3.Text = "3";
            this.lbCameraMatching3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(75, 245);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(452, 13);
            this.label24.TabIndex = 19;
            this.label24.Text = "Focus camera on a white card when the whiteboard fills the display, click the but" +
    "ton below.";
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(75, 147);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(436, 34);
            this.label20.TabIndex = 9;
            this.label20.Text = "Set the Iris to 17 and the Gain to 6db. \r\nIf it is too dark, increase the Gain. I" +
    "f it is too bright, decrease the Iris.";
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbStatus.Location = new System.Drawing.Point(530, 58);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(83, 13);
            this.lbStatus.TabIndex = 30;
            this.lbStatus.Text = "Codec Status";
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(25, 92);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(590, 2);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "groupBox3";
            // 
            // checkWhiteBalance3
            // 
            this.checkWhiteBalance3.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkWhiteBalance3.Location = new System.Drawing.Point(595, 248);
            this.checkWhiteBalance3.Name = "checkWhiteBalance3";
            this.checkWhiteBalance3.Size = new System.Drawing.Size(23, 25);
            this.checkWhiteBalance3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkWhiteBalance3.TabIndex = 63;
            this.checkWhiteBalance3.TabStop = false;
            this.checkWhiteBalance3.Visible = false;
            // 
            // checkWhiteBalance2
            // 
            this.checkWhiteBalance2.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkWhiteBalance2.Location = new System.Drawing.Point(547, 248);
            this.checkWhiteBalance2.Name = "checkWhiteBalance2";
            this.checkWhiteBalance2.Size = new System.Drawing.Size(23, 25);
            this.checkWhiteBalance2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkWhiteBalance2.TabIndex = 62;
            this.checkWhiteBalance2.TabStop = false;
            this.checkWhiteBalance2.Visible = false;
            // 
            // checkWhiteBalance1
            // 
            this.checkWhiteBalance1.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkWhiteBalance1.Location = new System.Drawing.Point(571, 248);
            this.checkWhiteBalance1.Name = "checkWhiteBalance1";
            this.checkWhiteBalance1.Size = new System.Drawing.Size(23, 25);
            this.checkWhiteBalance1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkWhiteBalance1.TabIndex = 61;
            this.checkWhiteBalance1.TabStop = false;
            this.checkWhiteBalance1.Visible = false;
            // 
            // checkIrisGain3
            // 
            this.checkIrisGain3.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkIrisGain3.Location = new System.Drawing.Point(595, 147);
            this.checkIrisGain3.Name = "checkIrisGain3";
            this.checkIrisGain3.Size = new System.Drawing.Size(23, 25);
            this.checkIrisGain3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkIrisGain3.TabIndex = 58;
            this.checkIrisGain3.TabStop = false;
            this.checkIrisGain3.Visible = false;
            // 
            // checkIrisGain2
            // 
            this.checkIrisGain2.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkIrisGain2.Location = new System.Drawing.Point(547, 147);
            this.checkIrisGain2.Name = "checkIrisGain2";
            this.checkIrisGain2.Size = new System.Drawing.Size(23, 25);
            this.checkIrisGain2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkIrisGain2.TabIndex = 59;
            this.checkIrisGain2.TabStop = false;
            this.checkIrisGain2.Visible = false;
            // 
            // checkIrisGain1
            // 
            this.checkIrisGain1.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkIrisGain1.Location = new System.Drawing.Point(571, 147);
            this.checkIrisGain1.Name = "checkIrisGain1";
            this.checkIrisGain1.Size = new System.Drawing.Size(23, 25);
            this.checkIrisGain1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkIrisGain1.TabIndex = 60;
            this.checkIrisGain1.TabStop = false;
            this.checkIrisGain1.Visible = false;
            // 
            // checkFactoryDefaults3
            // 
            this.checkFactoryDefaults3.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkFactoryDefaults3.Location = new System.Drawing.Point(595, 102);
            this.checkFactoryDefaults3.Name = "checkFactoryDefaults3";
            this.checkFactoryDefaults3.Size = new System.Drawing.Size(23, 25);
            this.checkFactoryDefaults3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkFactoryDefaults3.TabIndex = 54;
            this.checkFactoryDefaults3.TabStop = false;
            this.checkFactoryDefaults3.Visible = false;
            // 
            // checkFactoryDefaults2
            // 
            this.checkFactoryDefaults2.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkFactoryDefaults2.Location = new System.Drawing.Point(547, 102);
            this.checkFactoryDefaults2.Name = "checkFactoryDefaults2";
            this.checkFactoryDefaults2.Size = new System.Drawing.Size(23, 25);
            this.checkFactoryDefaults2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkFactoryDefaults2.TabIndex = 52;
            this.checkFactoryDefaults2.TabStop = false;
            this.checkFactoryDefaults2.Visible = false;
            // 
            // checkFactoryDefaults1
            // 
            this.checkFactoryDefaults1.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkFactoryDefaults1.Location = new System.Drawing.Point(571, 102);
            this.checkFactoryDefaults1.Name = "checkFactoryDefaults1";
            this.checkFactoryDefaults1.Size = new System.Drawing.Size(23, 25);
            this.checkFactoryDefaults1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkFactoryDefaults1.TabIndex = 53;
            this.checkFactoryDefaults1.TabStop = false;
            this.checkFactoryDefaults1.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(75, 211);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(153, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Adjust camera focus if needed.";
            // 
            // udFocus
            // 
            this.udFocus.Location = new System.Drawing.Point(311, 209);
            this.udFocus.Maximum = new decimal(new int[] {
            768,
            0,
            0,
            0});
            this.udFocus.Minimum = new decimal(new int[] {
            240,
            0,
            0,
            0});
            this.udFocus.Name = "udFocus";
            this.udFocus.Size = new System.Drawing.Size(64, 20);
            this.udFocus.TabIndex = 16;
            this.udFocus.Value = new decimal(new int[] {
            240,
            0,
            0,
            0});
            this.udFocus.ValueChanged += new System.EventHandler(this.udFocus_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(267, 211);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(39, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Focus:";
            // 
            // checkWhiteBalance4
            // 
            this.checkWhiteBalance4.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkWhiteBalance4.Location = new System.Drawing.Point(523, 248);
            this.checkWhiteBalance4.Name = "checkWhiteBalance4";
            this.checkWhiteBalance4.Size = new System.Drawing.Size(23, 25);
            this.checkWhiteBalance4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkWhiteBalance4.TabIndex = 67;
            this.checkWhiteBalance4.TabStop = false;
            this.checkWhiteBalance4.Visible = false;
            // 
            // checkIrisGain4
            // 
            this.checkIrisGain4.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkIrisGain4.Location = new System.Drawing.Point(523, 147);
            this.checkIrisGain4.Name = "checkIrisGain4";
            this.checkIrisGain4.Size = new System.Drawing.Size(23, 25);
            this.checkIrisGain4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkIrisGain4.TabIndex = 66;
            this.checkIrisGain4.TabStop = false;
            this.checkIrisGain4.Visible = false;
            // 
            // checkFactoryDefaults4
            // 
            this.checkFactoryDefaults4.Image = global::TelepresenceTool.Properties.Resources.OK;
            this.checkFactoryDefaults4.Location = new System.Drawing.Point(523, 102);
            this.checkFactoryDefaults4.Name = "checkFactoryDefaults4";
            this.checkFactoryDefaults4.Size = new System.Drawing.Size(23, 25);
            this.checkFactoryDefaults4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.checkFactoryDefaults4.TabIndex = 65;
            this.checkFactoryDefaults4.TabStop = false;
            this.checkFactoryDefaults4.Visible = false;
            // 
            // lbStatus4
            // 
            this.lbStatus4.AutoSize = true;
            this.lbStatus4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbStatus4.Location = new System.Drawing.Point(528, 75);
            this.lbStatus4.Name = "lbStatus4";
            this.lbStatus4.Size = new System.Drawing.Size(14, 13);
            this.lbStatus4.TabIndex = 64;
            this.lbStatus4.Text = "4";
            this.lbStatus4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SonyCamerasPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkWhiteBalance4);
            this.Controls.Add(this.checkIrisGain4);
            this.Controls.Add(this.checkFactoryDefaults4);
            this.Controls.Add(this.lbStatus4);
            this.Controls.Add(this.udFocus);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.udBGain);
            this.Controls.Add(this.udRGain);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.checkWhiteBalance3);
            this.Controls.Add(this.checkWhiteBalance2);
            this.Controls.Add(this.checkWhiteBalance1);
            this.Controls.Add(this.udIris);
            this.Controls.Add(this.checkIrisGain3);
            this.Controls.Add(this.checkIrisGain2);
            this.Controls.Add(this.checkIrisGain1);
            this.Controls.Add(this.cbGain);
            this.Controls.Add(this.checkFactoryDefaults3);
            this.Controls.Add(this.checkFactoryDefaults2);
            this.Controls.Add(this.checkFactoryDefaults1);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.lbCameraMatchingAction);
            this.Controls.Add(this.lbStatus3);
            this.Controls.Add(this.lbStatus1);
            this.Controls.Add(this.lbStatus2);
            this.Controls.Add(this.lbCameraMatching1);
            this.Controls.Add(this.btnSetFactoryDefaults);
            this.Controls.Add(this.lbCameraMatching2);
            this.Controls.Add(this.btnSetWhiteBalance);
            this.Controls.Add(this.lbCameraMatching3);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.groupBox3);
            this.Name = "SonyCamerasPage";
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.lbStatus, 0);
            this.Controls.SetChildIndex(this.label20, 0);
            this.Controls.SetChildIndex(this.label24, 0);
            this.Controls.SetChildIndex(this.lbCameraMatching3, 0);
            this.Controls.SetChildIndex(this.btnSetWhiteBalance, 0);
            this.Controls.SetChildIndex(this.lbCameraMatching2, 0);
            this.Controls.SetChildIndex(this.btnSetFactoryDefaults, 0);
            this.Controls.SetChildIndex(this.lbCameraMatching1, 0);
            this.Controls.SetChildIndex(this.lbStatus2, 0);
            this.Controls.SetChildIndex(this.lbStatus1, 0);
            this.Controls.SetChildIndex(this.lbStatus3, 0);
            this.Controls.SetChildIndex(this.lbCameraMatchingAction, 0);
            this.Controls.SetChildIndex(this.label21, 0);
            this.Controls.SetChildIndex(this.label22, 0);
            this.Controls.SetChildIndex(this.checkFactoryDefaults1, 0);
            this.Controls.SetChildIndex(this.checkFactoryDefaults2, 0);
            this.Controls.SetChildIndex(this.checkFactoryDefaults3, 0);
            this.Controls.SetChildIndex(this.cbGain, 0);
            this.Controls.SetChildIndex(this.checkIrisGain1, 0);
            this.Controls.SetChildIndex(this.checkIrisGain2, 0);
            this.Controls.SetChildIndex(this.checkIrisGain3, 0);
            this.Controls.SetChildIndex(this.udIris, 0);
            this.Controls.SetChildIndex(this.checkWhiteBalance1, 0);
            this.Controls.SetChildIndex(this.checkWhiteBalance2, 0);
            this.Controls.SetChildIndex(this.checkWhiteBalance3, 0);
            this.Controls.SetChildIndex(this.groupBox4, 0);
            this.Controls.SetChildIndex(this.groupBox6, 0);
            this.Controls.SetChildIndex(this.udRGain, 0);
            this.Controls.SetChildIndex(this.udBGain, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.udFocus, 0);
            this.Controls.SetChildIndex(this.lbStatus4, 0);
            this.Controls.SetChildIndex(this.checkFactoryDefaults4, 0);
            this.Controls.SetChildIndex(this.checkIrisGain4, 0);
            this.Controls.SetChildIndex(this.checkWhiteBalance4, 0);
            ((System.ComponentModel.ISupportInitialize)(this.udBGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udRGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIris)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIrisGain3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIrisGain2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIrisGain1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udFocus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIrisGain4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown udBGain;
        private System.Windows.Forms.NumericUpDown udRGain;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.PictureBox checkWhiteBalance3;
        private System.Windows.Forms.PictureBox checkWhiteBalance2;
        private System.Windows.Forms.PictureBox checkWhiteBalance1;
        private System.Windows.Forms.NumericUpDown udIris;
        private System.Windows.Forms.PictureBox checkIrisGain3;
        private System.Windows.Forms.PictureBox checkIrisGain2;
        private System.Windows.Forms.PictureBox checkIrisGain1;
        private System.Windows.Forms.ComboBox cbGain;
        private System.Windows.Forms.PictureBox checkFactoryDefaults3;
        private System.Windows.Forms.PictureBox checkFactoryDefaults2;
        private System.Windows.Forms.PictureBox checkFactoryDefaults1;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label lbCameraMatchingAction;
        private System.Windows.Forms.Label lbStatus3;
        private System.Windows.Forms.Label lbStatus1;
        private System.Windows.Forms.Label lbStatus2;
        private System.Windows.Forms.Label lbCameraMatching1;
        private System.Windows.Forms.Button btnSetFactoryDefaults;
        private System.Windows.Forms.Label lbCameraMatching2;
        private System.Windows.Forms.Button btnSetWhiteBalance;
        private System.Windows.Forms.Label lbCameraMatching3;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label20;
    }
}
