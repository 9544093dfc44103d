/*
 * Runs a camera-matching page for up to four codecs whose main cameras are JVC cameras. It covers
 * a defaults reset, iris, gain and focus, white balance and dead pixel compensation. Handlers send
 * commands through cameraConfig, enter the wait state and start the update timer, and updatePage
 * either advances a pending reset or reads the camera back into the controls. Per-codec progress
 * is kept only as the visibility of check-mark pictures in checkMarks. updateInProgress stops
 * values that code writes into controls from being sent back to the camera.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace TelepresenceTool
{
	/// <summary>
	/// Summary description for JvcCamerasPage.
	/// </summary>
	public class JvcCamerasPage : CamerasPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label		label2;
		private System.Windows.Forms.Label		label1;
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
		private Label label22;
		private Label label21;
		private Label lbCameraMatchingAction;
		private Label lbStatus3;
		private Label lbStatus1;
		private Label lbStatus2;
		private Label lbCameraMatching1;
		private Button btnSetFactoryDefaults;
		private Label lbCameraMatching2;
		private Button btnSetWhiteBalance;
		private Label lbCameraMatching3;
		private Label label24;
		private Label lbStep2;
		private Label lbStatus;
		private GroupBox groupBox3;
		private GroupBox groupBox1;
		private Label label3;
		private Label label4;
		private Button btnPerform;
		private Label label5;
		private NumericUpDown udFocus;
		private Label label6;
		private Label lbStatus4;
		private PictureBox checkFactoryDefaults4;
		private PictureBox checkIrisGain4;
		private PictureBox checkWhiteBalance4;
		/// <summary>
		/// Set by SetCodec only when the selected codec's camera is a JvcCamera; every camera
		/// command on this page goes through it.
		/// </summary>
		private Dratavia.vertical.JvcCamera cameraConfig;
		/// <summary>
		/// Indexed [codec, (int)Task]; column 1 (SetSimbaDefaults) is never filled, so only the
		/// reset, iris/gain and white balance steps have check marks.
		/// </summary>
		private Control[,] checkMarks;

		/// <summary>
		/// Values 0 to 3 double as checkMarks column indexes and Count (4) bounds them; None is 5,
		/// so it falls outside that range.
		/// </summary>
		private enum Task
		{
			SetFactoryDefaults,
			SetSimbaDefaults,
			SetIrisGain,
			SetWhiteBalance,
			Count,
			None = 5
		};

		/// <summary>
		/// Pending task per codec; AllowCodecChange refuses to leave a codec whose entry isn't
		/// None, and updatePage reads it to advance the reset chain.
		/// </summary>
		private Task[] currentTasks;
		/// <summary>
		/// True while code sets control values or ranges, so the ValueChanged handlers skip writing
		/// those values back to the camera.
		/// </summary>
		private bool   updateInProgress;
		/// <summary>
		/// Set by setFactoryDefaults so that the first setSimbaDefaults call only waits another 15
		/// s instead of configuring.
		/// </summary>
		private bool   setSimbaDefaultsDelay;
		private string strSetSimbaDefaults;
		/// <summary>
		/// Unformatted lbStep2 text with {0} and {1} placeholders, kept so each SetCodec formats
		/// from the original rather than an already filled string.
		/// </summary>
		private string strFmtStep2;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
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
			this.lbStep2 = new System.Windows.Forms.Label();
			this.lbStatus = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.btnPerform = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.udFocus = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.checkWhiteBalance3 = new System.Windows.Forms.PictureBox();
			this.checkWhiteBalance2 = new System.Windows.Forms.PictureBox();
			this.checkWhiteBalance1 = new System.Windows.Forms.PictureBox();
			this.checkIrisGain3 = new System.Windows.Forms.PictureBox();
			this.checkIrisGain2 = new System.Windows.Forms.PictureBox();
			this.checkIrisGain1 = new System.Windows.Forms.PictureBox();
			this.checkFactoryDefaults3 = new System.Windows.Forms.PictureBox();
			this.checkFactoryDefaults2 = new System.Windows.Forms.PictureBox();
			this.checkFactoryDefaults1 = new System.Windows.Forms.PictureBox();
			this.lbStatus4 = new System.Windows.Forms.Label();
			this.checkFactoryDefaults4 = new System.Windows.Forms.PictureBox();
			this.checkIrisGain4 = new System.Windows.Forms.PictureBox();
			this.checkWhiteBalance4 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.udBGain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udRGain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udIris)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udFocus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkIrisGain3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkIrisGain2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkIrisGain1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkIrisGain4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance4)).BeginInit();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(400, 278);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 13);
			this.label2.TabIndex = 23;
			this.label2.Text = "B gain:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(262, 278);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 13);
			this.label1.TabIndex = 21;
			this.label1.Text = "R gain:";
			// 
			// udBGain
			// 
			this.udBGain.Location = new System.Drawing.Point(445, 274);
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
			this.udRGain.Location = new System.Drawing.Point(311, 274);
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
			this.groupBox6.Location = new System.Drawing.Point(26, 240);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(590, 2);
			this.groupBox6.TabIndex = 17;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "groupBox6";
			// 
			// groupBox4
			// 
			this.groupBox4.Location = new System.Drawing.Point(26, 141);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(590, 2);
			this.groupBox4.TabIndex = 7;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "groupBox4";
			// 
			// udIris
			// 
			this.udIris.Location = new System.Drawing.Point(127, 184);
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
			this.cbGain.Location = new System.Drawing.Point(311, 184);
			this.cbGain.Name = "cbGain";
			this.cbGain.Size = new System.Drawing.Size(64, 21);
			this.cbGain.TabIndex = 13;
			this.cbGain.SelectedIndexChanged += new System.EventHandler(this.cbGain_SelectedIndexChanged);
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label22.Location = new System.Drawing.Point(267, 187);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(32, 13);
			this.label22.TabIndex = 12;
			this.label22.Text = "Gain:";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label21.Location = new System.Drawing.Point(93, 188);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(23, 13);
			this.label21.TabIndex = 10;
			this.label21.Text = "Iris:";
			// 
			// lbCameraMatchingAction
			// 
			this.lbCameraMatchingAction.AutoSize = true;
			this.lbCameraMatchingAction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbCameraMatchingAction.Location = new System.Drawing.Point(22, 79);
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
			this.lbStatus3.Location = new System.Drawing.Point(598, 79);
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
			this.lbStatus1.Location = new System.Drawing.Point(574, 79);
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
			this.lbStatus2.Location = new System.Drawing.Point(550, 79);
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
			this.lbCameraMatching1.Location = new System.Drawing.Point(42, 112);
			this.lbCameraMatching1.Name = "lbCameraMatching1";
			this.lbCameraMatching1.Size = new System.Drawing.Size(14, 13);
			this.lbCameraMatching1.TabIndex = 5;
			this.lbCameraMatching1.Text = "1";
			this.lbCameraMatching1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnSetFactoryDefaults
			// 
			this.btnSetFactoryDefaults.Location = new System.Drawing.Point(75, 107);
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
			this.lbCameraMatching2.Location = new System.Drawing.Point(42, 154);
			this.lbCameraMatching2.Name = "lbCameraMatching2";
			this.lbCameraMatching2.Size = new System.Drawing.Size(14, 13);
			this.lbCameraMatching2.TabIndex = 8;
			this.lbCameraMatching2.Text = "2";
			this.lbCameraMatching2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnSetWhiteBalance
			// 
			this.btnSetWhiteBalance.Location = new System.Drawing.Point(75, 273);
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
			this.lbCameraMatching3.Location = new System.Drawing.Point(42, 247);
			this.lbCameraMatching3.Name = "lbCameraMatching3";
			this.lbCameraMatching3.Size = new System.Drawing.Size(14, 13);
			this.lbCameraMatching3.TabIndex = 18;
			this.lbCameraMatching3.Text = "3";
			this.lbCameraMatching3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label24
			// 
			this.label24.Location = new System.Drawing.Point(75, 249);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(452, 13);
			this.label24.TabIndex = 19;
			this.label24.Text = "Focus camera on a white card when the whiteboard fills the display, click the but" +
	"ton below.";
			// 
			// lbStep2
			// 
			this.lbStep2.Location = new System.Drawing.Point(75, 151);
			this.lbStep2.Name = "lbStep2";
			this.lbStep2.Size = new System.Drawing.Size(436, 34);
			this.lbStep2.TabIndex = 9;
			this.lbStep2.Text = "Set the Iris to {0} and the Gain to {1}. \r\nIf it is too dark, increase the Gain. I" +
	"f it is too bright, decrease the Iris.";
			// 
			// lbStatus
			// 
			this.lbStatus.AutoSize = true;
			this.lbStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbStatus.Location = new System.Drawing.Point(530, 62);
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(83, 13);
			this.lbStatus.TabIndex = 30;
			this.lbStatus.Text = "Codec Status";
			// 
			// groupBox3
			// 
			this.groupBox3.Location = new System.Drawing.Point(25, 96);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(590, 2);
			this.groupBox3.TabIndex = 4;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "groupBox3";
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(26, 305);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(590, 2);
			this.groupBox1.TabIndex = 25;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(28, 316);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(117, 13);
			this.label3.TabIndex = 26;
			this.label3.Text = "Detect dead pixels:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(151, 316);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(345, 29);
			this.label4.TabIndex = 27;
			this.label4.Text = "Cover the camera’s lens and inspect its display for dead pixels. If dead pixels a" +
	"re present, leave lens covered and click the Perform button.";
			// 
			// btnPerform
			// 
			this.btnPerform.Location = new System.Drawing.Point(533, 318);
			this.btnPerform.Name = "btnPerform";
			this.btnPerform.Size = new System.Drawing.Size(83, 23);
			this.btnPerform.TabIndex = 28;
			this.btnPerform.Text = "Perform";
			this.btnPerform.UseVisualStyleBackColor = true;
			this.btnPerform.Click += new System.EventHandler(this.btnPerform_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(75, 215);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(153, 13);
			this.label5.TabIndex = 14;
			this.label5.Text = "Adjust camera focus if needed.";
			// 
			// udFocus
			// 
			this.udFocus.Location = new System.Drawing.Point(311, 213);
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
			this.label6.Location = new System.Drawing.Point(267, 215);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(39, 13);
			this.label6.TabIndex = 15;
			this.label6.Text = "Focus:";
			// 
			// checkWhiteBalance3
			// 
			this.checkWhiteBalance3.Image = global::TelepresenceTool.Properties.Resources.OK;
			this.checkWhiteBalance3.Location = new System.Drawing.Point(593, 252);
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
			this.checkWhiteBalance2.Location = new System.Drawing.Point(545, 252);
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
			this.checkWhiteBalance1.Location = new System.Drawing.Point(569, 252);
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
			this.checkIrisGain3.Location = new System.Drawing.Point(593, 151);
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
			this.checkIrisGain2.Location = new System.Drawing.Point(545, 151);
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
			this.checkIrisGain1.Location = new System.Drawing.Point(569, 151);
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
			this.checkFactoryDefaults3.Location = new System.Drawing.Point(593, 106);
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
			this.checkFactoryDefaults2.Location = new System.Drawing.Point(545, 106);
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
			this.checkFactoryDefaults1.Location = new System.Drawing.Point(569, 106);
			this.checkFactoryDefaults1.Name = "checkFactoryDefaults1";
			this.checkFactoryDefaults1.Size = new System.Drawing.Size(23, 25);
			this.checkFactoryDefaults1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.checkFactoryDefaults1.TabIndex = 53;
			this.checkFactoryDefaults1.TabStop = false;
			this.checkFactoryDefaults1.Visible = false;
			// 
			// lbStatus4
			// 
			this.lbStatus4.AutoSize = true;
			this.lbStatus4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbStatus4.Location = new System.Drawing.Point(526, 79);
			this.lbStatus4.Name = "lbStatus4";
			this.lbStatus4.Size = new System.Drawing.Size(14, 13);
			this.lbStatus4.TabIndex = 32;
			this.lbStatus4.Text = "4";
			this.lbStatus4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// checkFactoryDefaults4
			// 
			this.checkFactoryDefaults4.Image = global::TelepresenceTool.Properties.Resources.OK;
			this.checkFactoryDefaults4.Location = new System.Drawing.Point(521, 106);
			this.checkFactoryDefaults4.Name = "checkFactoryDefaults4";
			this.checkFactoryDefaults4.Size = new System.Drawing.Size(23, 25);
			this.checkFactoryDefaults4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.checkFactoryDefaults4.TabIndex = 52;
			this.checkFactoryDefaults4.TabStop = false;
			this.checkFactoryDefaults4.Visible = false;
			// 
			// checkIrisGain4
			// 
			this.checkIrisGain4.Image = global::TelepresenceTool.Properties.Resources.OK;
			this.checkIrisGain4.Location = new System.Drawing.Point(521, 151);
			this.checkIrisGain4.Name = "checkIrisGain4";
			this.checkIrisGain4.Size = new System.Drawing.Size(23, 25);
			this.checkIrisGain4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.checkIrisGain4.TabIndex = 59;
			this.checkIrisGain4.TabStop = false;
			this.checkIrisGain4.Visible = false;
			// 
			// checkWhiteBalance4
			// 
			this.checkWhiteBalance4.Image = global::TelepresenceTool.Properties.Resources.OK;
			this.checkWhiteBalance4.Location = new System.Drawing.Point(521, 252);
			this.checkWhiteBalance4.Name = "checkWhiteBalance4";
			this.checkWhiteBalance4.Size = new System.Drawing.Size(23, 25);
			this.checkWhiteBalance4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.checkWhiteBalance4.TabIndex = 62;
			this.checkWhiteBalance4.TabStop = false;
			this.checkWhiteBalance4.Visible = false;
			// 
			// JvcCamerasPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.udFocus);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.btnPerform);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.udBGain);
			this.Controls.Add(this.udRGain);
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.checkWhiteBalance3);
			this.Controls.Add(this.checkWhiteBalance4);
			this.Controls.Add(this.checkWhiteBalance2);
			this.Controls.Add(this.checkWhiteBalance1);
			this.Controls.Add(this.udIris);
			this.Controls.Add(this.checkIrisGain3);
			this.Controls.Add(this.checkIrisGain4);
			this.Controls.Add(this.checkIrisGain2);
			this.Controls.Add(this.checkIrisGain1);
			this.Controls.Add(this.cbGain);
			this.Controls.Add(this.checkFactoryDefaults3);
			this.Controls.Add(this.checkFactoryDefaults4);
			this.Controls.Add(this.checkFactoryDefaults2);
			this.Controls.Add(this.checkFactoryDefaults1);
			this.Controls.Add(this.label22);
			this.Controls.Add(this.label21);
			this.Controls.Add(this.lbCameraMatchingAction);
			this.Controls.Add(this.lbStatus3);
			this.Controls.Add(this.lbStatus4);
			this.Controls.Add(this.lbStatus1);
			this.Controls.Add(this.lbStatus2);
			this.Controls.Add(this.lbCameraMatching1);
			this.Controls.Add(this.btnSetFactoryDefaults);
			this.Controls.Add(this.lbCameraMatching2);
			this.Controls.Add(this.btnSetWhiteBalance);
			this.Controls.Add(this.lbCameraMatching3);
			this.Controls.Add(this.label24);
			this.Controls.Add(this.lbStep2);
			this.Controls.Add(this.lbStatus);
			this.Controls.Add(this.groupBox3);
			this.Name = "JvcCamerasPage";
			this.Controls.SetChildIndex(this.groupBox3, 0);
			this.Controls.SetChildIndex(this.lbStatus, 0);
			this.Controls.SetChildIndex(this.lbStep2, 0);
			this.Controls.SetChildIndex(this.label24, 0);
			this.Controls.SetChildIndex(this.lbCameraMatching3, 0);
			this.Controls.SetChildIndex(this.btnSetWhiteBalance, 0);
			this.Controls.SetChildIndex(this.lbCameraMatching2, 0);
			this.Controls.SetChildIndex(this.btnSetFactoryDefaults, 0);
			this.Controls.SetChildIndex(this.lbCameraMatching1, 0);
			this.Controls.SetChildIndex(this.lbStatus2, 0);
			this.Controls.SetChildIndex(this.lbStatus1, 0);
			this.Controls.SetChildIndex(this.lbStatus4, 0);
			this.Controls.SetChildIndex(this.lbStatus3, 0);
			this.Controls.SetChildIndex(this.lbCameraMatchingAction, 0);
			this.Controls.SetChildIndex(this.label21, 0);
			this.Controls.SetChildIndex(this.label22, 0);
			this.Controls.SetChildIndex(this.checkFactoryDefaults1, 0);
			this.Controls.SetChildIndex(this.checkFactoryDefaults2, 0);
			this.Controls.SetChildIndex(this.checkFactoryDefaults4, 0);
			this.Controls.SetChildIndex(this.checkFactoryDefaults3, 0);
			this.Controls.SetChildIndex(this.cbGain, 0);
			this.Controls.SetChildIndex(this.checkIrisGain1, 0);
			this.Controls.SetChildIndex(this.checkIrisGain2, 0);
			this.Controls.SetChildIndex(this.checkIrisGain4, 0);
			this.Controls.SetChildIndex(this.checkIrisGain3, 0);
			this.Controls.SetChildIndex(this.udIris, 0);
			this.Controls.SetChildIndex(this.checkWhiteBalance1, 0);
			this.Controls.SetChildIndex(this.checkWhiteBalance2, 0);
			this.Controls.SetChildIndex(this.checkWhiteBalance4, 0);
			this.Controls.SetChildIndex(this.checkWhiteBalance3, 0);
			this.Controls.SetChildIndex(this.groupBox4, 0);
			this.Controls.SetChildIndex(this.groupBox6, 0);
			this.Controls.SetChildIndex(this.udRGain, 0);
			this.Controls.SetChildIndex(this.udBGain, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.Controls.SetChildIndex(this.label4, 0);
			this.Controls.SetChildIndex(this.btnPerform, 0);
			this.Controls.SetChildIndex(this.label5, 0);
			this.Controls.SetChildIndex(this.label6, 0);
			this.Controls.SetChildIndex(this.udFocus, 0);
			((System.ComponentModel.ISupportInitialize)(this.udBGain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udRGain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udIris)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udFocus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkIrisGain3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkIrisGain2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkIrisGain1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFactoryDefaults4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkIrisGain4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkWhiteBalance4)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public JvcCamerasPage()
		{
			//
			// Required by the Windows Form Designer
			//
			InitializeComponent();

			// Set some defaults that identify how many codecs we are working with and
			// establish the proper layout
			maxCodecs = 4;

			// Initialize later resets every entry, index 3 included, to None.
			currentTasks = new Task[maxCodecs];
			currentTasks[0] = Task.None;
			currentTasks[1] = Task.None;
			currentTasks[2] = Task.None;

			// Must follow InitializeComponent, since it stores the picture boxes that method
			// creates.
			initializeCheckMarks();

			// Save the original step2 label
			strFmtStep2 = lbStep2.Text;

			PostInitComponent();
		}

		public override void Initialize(TpController tp, TpModel model)
		{
			// Reset all current tasks
			for (int i = 0; i < maxCodecs; ++i)
			{
				currentTasks[i] = Task.None;
				// Hiding a check mark is how a step is recorded as not done.
				showTaskComplete(i, Task.SetFactoryDefaults, false);
				showTaskComplete(i, Task.SetIrisGain, false);
				showTaskComplete(i, Task.SetWhiteBalance, false);
			}

			// Status column headers beyond the codec count are hidden; for example, NumCodecs 2
			// hides 3 and 4. Nothing here shows them again, and any other count hides none.
			switch (tp.NumCodecs)
			{
			case 1:
				lbStatus2.Hide();
				lbStatus3.Hide();
				lbStatus4.Hide();
				break;
			case 2:
				lbStatus3.Hide();
				lbStatus4.Hide();
				break;
			case 3:
				lbStatus4.Hide();
				break;
			}

			// Set applicable strings here
			if (strSetSimbaDefaults == null)
			{
				// strSetSimbaDefaults is only null on the first call, so the TPX substitution
				// happens once. Example: Atx300 turns "Set TPX Defaults" into "Set ATX Defaults"
				// and the status into "Configuring camera for ATX...".
				if (model == TpModel.Atx200 ||
					model == TpModel.Atx200_1080 ||
					model == TpModel.Atx300 ||
					model == TpModel.Atx300_1080 ||
					model == TpModel.Atx400 ||
					model == TpModel.Atx400_1080)
				{
					btnSetFactoryDefaults.Text = btnSetFactoryDefaults.Text.Replace("TPX", "ATX");
					strSetSimbaDefaults = "Configuring camera for TPX...".Replace("TPX", "ATX");
				}
				else if (model == TpModel.Otx300_1080 || model == TpModel.Otx100_1080)
				{
					btnSetFactoryDefaults.Text = btnSetFactoryDefaults.Text.Replace("TPX", "OTX");
					strSetSimbaDefaults = "Configuring camera for TPX...".Replace("TPX", "OTX");
				}
				else
				{
					strSetSimbaDefaults = "Configuring camera for TPX...";
				}
			}

			base.Initialize(tp, model);
		}

		public override bool SetCodec(int codec, string address)
		{
			// Reconfigures only when switching to a different real codec; reselecting the same
			// codec or passing -1 goes straight to the base.
			if (codec != selectedCodec && codec != -1)
			{
				Dratavia.vertical.Camera cam = tpctrl.GetCamera(codec);
				bool isJvcCamera = false;

				// Check to see if these are the cameras we are expecting
				if (cam != null)
				{
					cameraConfig = cam as Dratavia.vertical.JvcCamera;
					if (cameraConfig != null)
					{
						isJvcCamera = true;
					}
				}

				// A missing or non-JVC camera deselects the codec, leaves the page in its wait
				// state with an error, and returns true without selecting the requested codec.
				if (!isJvcCamera)
				{
					// We expected to have camera with certain model number; don't proceed further
					base.SetCodec(-1, address);

					// Indicate error
					enterWaitState();
					SetStatus("Unexpected camera model!");
					SetDescription("Please disconnect all codecs, detect each codec's main camera using web UI, and then reconnect.");
					return true;
				}

				// Setup how we want our control to be reflected
				updateInProgress = true;

				// Done under updateInProgress because narrowing a range can move Value and
				// clearing cbGain can change its selection, both of which raise change events.
				udIris.Minimum = 0;
				udIris.Maximum = 255;
				udFocus.Minimum = 240;
				udFocus.Maximum = 768;
				udRGain.Minimum = -32;
				udRGain.Maximum = 32;
				udBGain.Minimum = -32;
				udBGain.Maximum = 32;

				cbGain.Items.Clear();
				cbGain.Items.AddRange(Dratavia.vertical.JvcCamera.GainModes);

				// Fills the step 2 text with the camera's default iris and the gain mode name
				// found at index DefaultGain.
				lbStep2.Text = string.Format(strFmtStep2, cameraConfig.DefaultIris, Dratavia.vertical.JvcCamera.GainModes[cameraConfig.DefaultGain]);

				updateInProgress = false;
			}

			return base.SetCodec(codec, address);
		}

		/// <summary>
		/// Blocked only when a different real codec is requested while the current codec has a
		/// pending task.
		/// </summary>
		public override bool AllowCodecChange(int codec)
		{
			// Inhibit changes when there's a current task
			if (codec != -1 && selectedCodec != -1 && selectedCodec != codec &&
				currentTasks[selectedCodec] != Task.None)
			{
				return false;
			}

			return base.AllowCodecChange(codec);
		}

		private void initializeCheckMarks()
		{
			// Rows are codec indexes, so codec 0 uses the controls ending in 1; there are four
			// columns to match Task.Count.
			checkMarks = new Control[maxCodecs, 4];

			checkMarks[0, (int)Task.SetFactoryDefaults] = checkFactoryDefaults1;
			checkMarks[1, (int)Task.SetFactoryDefaults] = checkFactoryDefaults2;
			checkMarks[2, (int)Task.SetFactoryDefaults] = checkFactoryDefaults3;
			checkMarks[3, (int)Task.SetFactoryDefaults] = checkFactoryDefaults4;

			checkMarks[0, (int)Task.SetIrisGain] = checkIrisGain1;
			checkMarks[1, (int)Task.SetIrisGain] = checkIrisGain2;
			checkMarks[2, (int)Task.SetIrisGain] = checkIrisGain3;
			checkMarks[3, (int)Task.SetIrisGain] = checkIrisGain4;

			checkMarks[0, (int)Task.SetWhiteBalance] = checkWhiteBalance1;
			checkMarks[1, (int)Task.SetWhiteBalance] = checkWhiteBalance2;
			checkMarks[2, (int)Task.SetWhiteBalance] = checkWhiteBalance3;
			checkMarks[3, (int)Task.SetWhiteBalance] = checkWhiteBalance4;
		}

		private void btnSetFactoryDefaults_Click(object sender, EventArgs e)
		{
			// Reinitialize the camera
			setFactoryDefaults();
		}

		/// <summary>
		/// Starts the reset chain. The camera is reset, only the reset step is shown as done, and
		/// the task is recorded so that a later updatePage continues with setSimbaDefaults.
		/// </summary>
		private void setFactoryDefaults()
		{
			enterWaitState();

			// Upadte status and disable UI capabilities
			SetStatus("Resetting camera to factory defaults...");

			// Reset the camera
			cameraConfig.SetFactoryDefault();

			// Reset all statuses to indicate updates are required
			showTaskComplete(selectedCodec, Task.SetFactoryDefaults, true);
			showTaskComplete(selectedCodec, Task.SetIrisGain, false);
			showTaskComplete(selectedCodec, Task.SetWhiteBalance, false);
			currentTasks[selectedCodec] = Task.SetFactoryDefaults;

			// Some commands take a bit longer than what we can wait for, so wait
			startUpdateTimer(10000);

			// Set the delay flag
			setSimbaDefaultsDelay = true;
		}

		/// <summary>
		/// Called from updatePage while the task is SetFactoryDefaults. With the delay flag set, it
		/// only waits 15 s more and leaves the task unchanged, so the next updatePage calls it
		/// again. The second time it applies ConfigForSimba and switches the task to
		/// SetSimbaDefaults, so the following updatePage clears the task and refreshes the
		/// controls.
		/// </summary>
		private void setSimbaDefaults()
		{
			// Upadte status and disable UI capabilities
			enterWaitState();
			SetStatus(strSetSimbaDefaults);
			// Forces a repaint so the status text shows before the camera call blocks.
			Update();

			// Some commands take a bit longer than what we can wait for, so wait
			if (setSimbaDefaultsDelay)
			{
				setSimbaDefaultsDelay = false;
				startUpdateTimer(15000);
			}
			else
			{
				// Apply Simba's custom configuration
				cameraConfig.ConfigForSimba();

				// Iris/gain is marked done only while the reset step is marked.
				if (isTaskCompleted(selectedCodec, Task.SetFactoryDefaults))
				{
					// Mark the iris and gain step as complete
					showTaskComplete(selectedCodec, Task.SetIrisGain, true);
				}

				// Post completion check
				currentTasks[selectedCodec] = Task.SetSimbaDefaults;
				startUpdateTimer(2000);
			}
		}

		private void btnSetWhiteBalance_Click(object sender, EventArgs e)
		{
			// Show the wait cursor
			Cursor.Current = Cursors.WaitCursor;

			// Disable controls that shouldn't be touched during this operation
			btnSetWhiteBalance.Enabled = false;
			// These stay disabled here; the refresh in updatePage re-enables them according to the
			// camera's white balance mode and readings.
			udRGain.Enabled = false;
			udBGain.Enabled = false;

			// Indicate to the user that we are starting this task
			Update();

			// Tell the camera to perform one touch white balance
			cameraConfig.DoOneTouchWB();

			// Update task list
			if (isTaskCompleted(selectedCodec, Task.SetFactoryDefaults))
			{
				// Mark the white balance step as complete
				showTaskComplete(selectedCodec, Task.SetWhiteBalance, true);
			}

			// Post completion check
			startUpdateTimer(1000);

			// Hide the wait cursor
			Cursor.Current = Cursors.Default;
		}

		private void cbGain_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (updateInProgress)
				return;

			// Get the current gain mode string
			string gainMode = (string)cbGain.SelectedItem;
			// Null when nothing is selected, for example right after SetCodec clears the items.
			if (gainMode != null)
			{
				cameraConfig.SetGainMode(gainMode);
			}
		}

		private void udIris_ValueChanged(object sender, EventArgs e)
		{
			if (updateInProgress)
				return;

			// The value isn't sent here but handed to startUdCtrlTimer; OnCtrlValueChanged is the
			// method on this page that writes these controls to the camera.
			startUdCtrlTimer(udIris);
		}

		private void udFocus_ValueChanged(object sender, EventArgs e)
		{
			if (updateInProgress)
				return;

			startUdCtrlTimer(udFocus);
		}

		/// <summary>
		/// A step counts as done when its check mark is visible; a codec of -1, an out-of-range
		/// codec or Task.None gives false.
		/// </summary>
		private bool isTaskCompleted(int codec, Task task)
		{
			if (codec >= 0 && codec < maxCodecs &&
				(int)task >= 0 && (int)task < (int)Task.Count)
			{
				return checkMarks[codec, (int)task].Visible;
			}

			return false;
		}

		/// <summary>
		/// Ignores codec -1 and Task.None, so callers can pass selectedCodec without checking it.
		/// </summary>
		private void showTaskComplete(int codec, Task task, bool bShow)
		{
			if (codec >= 0 && codec < maxCodecs &&
				(int)task >= 0 && (int)task < (int)Task.Count)
			{
				if (bShow)
				{
					checkMarks[codec, (int)task].Show();
				}
				else
				{
					checkMarks[codec, (int)task].Hide();
				}
			}
		}

		/// <summary>
		/// Disables every camera control. exitWaitState re-enables only the two buttons, and
		/// updatePage restores the rest according to the camera's modes.
		/// </summary>
		protected override void enterWaitState()
		{
			// Disable controls that shouldn't be touched during this operation
			btnSetFactoryDefaults.Enabled = false;
			udIris.Enabled = false;
			cbGain.Enabled = false;
			udFocus.Enabled = false;
			btnSetWhiteBalance.Enabled = false;
			udRGain.Enabled = false;
			udBGain.Enabled = false;
			btnPerform.Enabled = false;

			base.enterWaitState();
		}

		protected override void exitWaitState()
		{
			btnSetFactoryDefaults.Enabled = true;
			btnPerform.Enabled = true;

			// Checked on each exit from the wait state, so the message reappears after every
			// refresh while conversion is still needed.
			base.exitWaitState();

			//Display convert setting failure after camera initialization complete
			if (cameraConfig.NeedToConvertSettings())
				SetStatus("Failed to update camera settings. You will need to perform camera matching procedure.");
		}

		/// <summary>
		/// Returns false without changing anything while the camera isn't ready, and true once it
		/// has advanced the reset chain or refreshed the controls.
		/// </summary>
		protected override bool updatePage()
		{
			// Verify that it's okay for us to parse the camera's current settings
			if (!cameraConfig.IsCameraReady())
			{
				return false;
			}

			// Check assigned task
			if (currentTasks[selectedCodec] == Task.SetFactoryDefaults)
			{
				// Set preset, helps avoid freezing
				tpctrl.CamPresetGo(selectedCodec, 0);
				// Blocks the calling thread 2 s after the preset. This runs on each pass while the
				// task is SetFactoryDefaults, so twice per reset.
				System.Threading.Thread.Sleep(2000);

				// Now configure for Simba
				setSimbaDefaults();
				return true;
			}
			else
			{
				// Any other task, SetSimbaDefaults included, ends here, which lets
				// AllowCodecChange permit switching codecs again.
				currentTasks[selectedCodec] = Task.None;
			}

			exitWaitState();

			// Display settings where applicable
			updateInProgress = true;

			// Gain setting
			if (cameraConfig.IsGainManual())
			{
				// When gain isn't manual, cbGain keeps the disabled state from enterWaitState.
				cbGain.Enabled = true;

				string gainMode = cameraConfig.GetGainMode();
				cbGain.SelectedItem = gainMode;
			}

			// Iris Setting
			int iris = 65535;
			if (cameraConfig.IsExposureModeManual())
			{
				iris = cameraConfig.GetIrisPosition();
			}

			// If it's invalid or outside our range, then show it as such
			if (iris == 65535 ||
				iris > udIris.Maximum || iris < udIris.Minimum)
			{
				udIris.Enabled = false;
			}
			else
			{
				udIris.Value = iris;
				udIris.Enabled = true;
			}

			// Focus Setting
			int focus = 65535;
			if (cameraConfig.IsFocusModeManual())
			{
				focus = cameraConfig.GetFocusPosition();
			}

			// If it's invalid or outside our range, then show it as such
			if (focus == 65535 ||
				focus > udFocus.Maximum || focus < udFocus.Minimum)
			{
				udFocus.Enabled = false;
			}
			else
			{
				udFocus.Value = focus;
				udFocus.Enabled = true;
			}

			// White Balance Setting
			int redVal = 65535;
			int blueVal = 65535;
			// Red and blue are read only in manual white balance mode; otherwise both stay 65535,
			// and both gain controls are disabled along with the button.
			if (cameraConfig.IsWhiteBalanceModeManual())
			{
				btnSetWhiteBalance.Enabled = true;
				redVal = cameraConfig.GetRedGain();
				blueVal = cameraConfig.GetBlueGain();
			}
			else
			{
				btnSetWhiteBalance.Enabled = false;
			}

			if (redVal == 65535 ||
				redVal > udRGain.Maximum || redVal < udRGain.Minimum)
			{
				udRGain.Enabled = false;
			}
			else
			{
				udRGain.Value = redVal;
				udRGain.Enabled = true;
			}

			if (blueVal == 65535 ||
				blueVal > udBGain.Maximum || blueVal < udBGain.Minimum)
			{
				udBGain.Enabled = false;
			}
			else
			{
				udBGain.Value = blueVal;
				udBGain.Enabled = true;
			}

			updateInProgress = false;

			// Display a message if camera settings were configured using a newer version of the tool
			if (cameraConfig.CodecScriptVersion > cameraConfig.CurrentScriptVersion)
			{
				// Only a notice; the settings are still shown and remain editable.
				SetDescription("The camera was configured by a newer version of Telepresence Tool.\r\nIt may not work correctly if you change any settings.");
			}
			return true;
		}

		private void udRGain_ValueChanged(object sender, EventArgs e)
		{
			if (updateInProgress) return;
			startUdCtrlTimer(udRGain);
		}

		private void udBGain_ValueChanged(object sender, EventArgs e)
		{
			if (updateInProgress) return;
			startUdCtrlTimer(udBGain);
		}

		private void btnPerform_Click(object sender, EventArgs e)
		{
			// Runs immediately, without the wait state or a follow-up refresh.
			cameraConfig.PerformDeadPixelCompensation();
		}

		protected override void OnCtrlValueChanged(object ctrl)
		{
			// Only respond to numeric updown controls
			if (ctrl == this.udIris)
			{
				// Convert.ToInt16 always fits, since SetCodec limits these controls to ranges
				// within -32 to 768.
				cameraConfig.SetIrisPosition((int)Convert.ToInt16(udIris.Value));
			}
			else if (ctrl == this.udFocus)
			{
				cameraConfig.SetFocusPosition((int)Convert.ToInt16(udFocus.Value));
			}
			else if (ctrl == this.udRGain)
			{
				cameraConfig.SetRedGain((int)Convert.ToInt16(udRGain.Value));
			}
			else if (ctrl == this.udBGain)
			{
				cameraConfig.SetBlueGain((int)Convert.ToInt16(udBGain.Value));
			}
		}
	}
}
