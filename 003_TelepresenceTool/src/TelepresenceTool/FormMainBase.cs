/*
 * Adds an About entry to the window's system menu and sends its selection to a handler that
 * subclasses can override. On load, the form reads the assembly title, then appends a separator
 * and an "About <title>" item tagged with IDM_ABOUT. WndProc catches the WM_SYSCOMMAND that
 * carries that id and calls onAbout; every other message goes to the base form.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;

namespace TelepresenceTool
{
    public class FormMainBase : Form
    {
        public const int WM_SYSCOMMAND = 0x0112;
        public const int MF_SEPARATOR = 0x00000800;
        public const int MF_BYPOSITION = 0x400;
        public const int MF_STRING = 0x0;
        /// <summary>
        /// Command id of the appended item; WndProc compares the WM_SYSCOMMAND wParam with it, so
        /// both uses must stay equal.
        /// </summary>
        public const int IDM_ABOUT = 1010;

        public FormMainBase()
        {
            Load += new System.EventHandler(FormMain_Load);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool AppendMenu(IntPtr hMenu, int wFlags,
           int wIDNewItem, string lpNewItem);

        private void FormMain_Load(object sender, System.EventArgs e)
        {
            // GetExecutingAssembly returns the assembly that holds this class, so a derived form
            // in another assembly still shows this assembly's title.
            Assembly entryAssembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = entryAssembly.GetName();

            object[] attributeList = entryAssembly.GetCustomAttributes(false);

            string appName = "Unknown Application";
            // The first AssemblyTitleAttribute found supplies the name; with none, the item reads
            // "About Unknown Application".
            foreach (object attribute in attributeList)
            {
                if (attribute is AssemblyTitleAttribute)
                {
                    appName = ((AssemblyTitleAttribute)attribute).Title;
                    break;
                }
            }

            // Get a handle to a copy of this form's system (window) menu
            IntPtr hSysMenu = GetSystemMenu(Handle, false);

            // Add a separator
            AppendMenu(hSysMenu, MF_SEPARATOR | MF_BYPOSITION, 0, String.Empty);

            // Add the About menu item
            AppendMenu(hSysMenu, MF_BYPOSITION, IDM_ABOUT, "About " + appName);
        }

        protected override void WndProc(ref Message message)
        {
            // Test if the About item was selected from the system menu
            if ((message.Msg == WM_SYSCOMMAND) 
             && (message.WParam.ToInt32() == IDM_ABOUT))
            {
                // The About command is handled here and never reaches the base handler.
                onAbout();
            }
            else
            {
                // Let the form do the default message handling
                base.WndProc(ref message);
            }
        }

        /// <summary>
        /// By default shows FormAboutBase modally and disposes it once it closes.
        /// </summary>
        protected virtual void onAbout()
        {
            using (FormAboutBase dlg = new FormAboutBase())
                dlg.ShowDialog();
        }
    }

} // namespace TelepresenceTool
