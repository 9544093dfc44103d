using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

namespace TelepresenceTool
{
    /// <summary>
    /// Base class for About dialog.
    /// This allows the Visual Studio designer to handle the form.
    /// </summary>
    public class FormAboutBase : Form
    {
        #region Constructors

        /// <summary>
        /// Builds the controls first, so lbText exists by the time the Load handler fills it.
        /// </summary>
        public FormAboutBase()
        {
            InitializeComponent();
        }

        private void FormAbout_Load(object sender, EventArgs e)
        {
            // Dynamically fill in the Product Info from the assembly properties.
            // These can be set on the Visual Studio Project Properties, Application tab.
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = assembly.GetName();
            Array customAttributes = assembly.GetCustomAttributes(false);

            string product = "Unknown Application";
            string copyright = "Unknown Copyright";
            foreach (object customAttribute in customAttributes)
            {
                if (customAttribute is AssemblyTitleAttribute)
                    product = ((AssemblyTitleAttribute)customAttribute).Title;
                else if (customAttribute is AssemblyCopyrightAttribute)
                    copyright = ((AssemblyCopyrightAttribute)customAttribute).Copyright;
            }

            // Replaces the caption set in InitializeComponent, so the designer text is seen only
            // at design time.
            Text = "About " + product;

            StringBuilder sb = new StringBuilder("");
            sb.Append(product);
            sb.Append("\n\nVersion ");
            sb.Append(assemblyName.Version.ToString());
            sb.Append("\n\n");
            sb.Append(copyright);

            lbText.Text = sb.ToString();
        }
        #endregion
        #region Disposing Control

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region InitializeComponent

        /// <summary>
        /// btnOK returns DialogResult.Cancel and is also the CancelButton. Clicking OK or pressing
        /// Esc therefore closes a modal showing. This method also attaches the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAboutBase));
            btnOK = new Button();
            pictureBox = new PictureBox();
            lbText = new Label();
            ((ISupportInitialize)(pictureBox)).BeginInit();
            SuspendLayout();
            
            // btnOK
            btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnOK.Location = new System.Drawing.Point(400, 178);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 0;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            
            // pictureBox
            pictureBox.Image = (Image)resources.GetObject("pictureBox.Image");
            pictureBox.Location = new System.Drawing.Point(111, 37);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new System.Drawing.Size(201, 54);
            pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox.TabIndex = 1;
            pictureBox.TabStop = false;

            // lbText
            lbText.AutoSize = true;
            lbText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 
                ((byte)(0)));
            lbText.Location = new System.Drawing.Point(108, 109);
            lbText.Name = "lbText";
            lbText.Size = new System.Drawing.Size(63, 13);
            lbText.TabIndex = 2;
            lbText.Text = "Version Info";

            // Form
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnOK;
            ClientSize = new System.Drawing.Size(487, 213);
            this.Controls.Add(lbText);
            this.Controls.Add(pictureBox);
            this.Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormAboutBase";
            ShowIcon = false;
            SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "About Telepresence Tool";
            Load += new EventHandler(FormAbout_Load);
            ((ISupportInitialize)(pictureBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Attributes

        private IContainer components;
        private PictureBox pictureBox;
        /// <summary>
        /// Protected internal lets derived or same-assembly forms restyle the button and label.
        /// </summary>
        protected internal Button btnOK;
        protected internal Label lbText;
        #endregion
    }

    /// <summary>
    /// Base class for Main form.
    /// This allows the Visual Studio designer to handle the form.
    /// </summary>
    public class FormMainBase : Form
    {
        #region Constructors

        public FormMainBase()
        {
            // This form has no InitializeComponent, so the constructor wires Load directly.
            Load += new EventHandler(FormMain_Load);
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Dynamically fill in the Product Info from the assembly properties.
            // These can be set on the Visual Studio Project Properties, Application tab.
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = assembly.GetName();
            Array customAttributes = assembly.GetCustomAttributes(false);

            string product = "Unknown Application";
            foreach (object customAttribute in customAttributes)
            {
                if (customAttribute is AssemblyTitleAttribute)
                {
                    product = ((AssemblyTitleAttribute)customAttribute).Title;
                    // Stops at the first title attribute found.
                    break;
                }
            }

            // Add the About menu item
            IntPtr hMenu = GetSystemMenu(Handle, false);
            // Passing false to GetSystemMenu gets the window's own menu for editing. The separator
            // and the item go after the existing entries. The item's command id is IDM_ABOUT.
            AppendMenu(hMenu, MF_SEPARATOR | MF_BYPOSITION, 0, string.Empty);
            AppendMenu(hMenu, MF_BYPOSITION, IDM_ABOUT, "About " + product);
        }

        #endregion
        #region Injected Menus

        public const int MF_SEPARATOR = 0x800;
        public const int MF_BYPOSITION = 0x400;
        public const int MF_STRING = 0x0;
        /// <summary>
        /// The system menu sends this id back in WParam of WM_SYSCOMMAND when the About item is
        /// chosen.
        /// </summary>
        public const int IDM_ABOUT = 1010;

        public const int WM_SYSCOMMAND = 274;     // 0x112 hex

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool AppendMenu(IntPtr hMenu, int wFlags, int wIDNewItem, string lpNewItem);

        protected override void WndProc(ref Message message)
        {
            if (message.Msg == WM_SYSCOMMAND)
            {
                if ((int)message.WParam == IDM_ABOUT)
                {
                    onAbout();
                    // Returning here keeps base processing from also receiving the About command.
                    // All other messages fall through to base.WndProc.
                    return;
                }
            }
            base.WndProc(ref message);
        }

        /// <summary>
        /// Virtual, so a derived main form can show its own dialog. The using block disposes the
        /// dialog after ShowDialog returns.
        /// </summary>
        protected virtual void onAbout()
        {
            using (FormAboutBase formAbout = new FormAboutBase())
                formAbout.ShowDialog();
        }
        #endregion
    }
}
