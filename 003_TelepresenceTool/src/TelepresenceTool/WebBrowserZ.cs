/*
 * Extends the browser control so callers can set the page zoom through a late-bound ExecWB call on
 * the underlying ActiveX browser, which is held between attach and detach.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TelepresenceTool
{
    public class WebBrowserZ : WebBrowser
    {
        /// <summary>
        /// Null before AttachInterfaces and after DetachInterfaces; Zoom depends on it being set.
        /// </summary>
        private object nativeWebBrowser;

        protected override void AttachInterfaces(object nativeActiveXObject)
        {
            base.AttachInterfaces(nativeActiveXObject);
            this.nativeWebBrowser = nativeActiveXObject;
        }

        protected override void DetachInterfaces()
        {
            base.DetachInterfaces();
            Marshal.ReleaseComObject(this.nativeWebBrowser);
            this.nativeWebBrowser = null;
        }

        public void Zoom(int factor)
        {
            object percent = (object) factor;
            try
            {
                // Sends the optical zoom command without prompting the user, with the percent as
                // input, e.g. 156 for 156%.
                this.nativeWebBrowser.GetType().InvokeMember("ExecWB", BindingFlags.InvokeMethod | BindingFlags.Instance, null, this.nativeWebBrowser,
                    new object[] { (OLECMDID.OLECMDID_OPTICAL_ZOOM), (OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER), percent, IntPtr.Zero });
            }
            catch (Exception ex)
            {
                // InvokeMember wraps errors thrown by the called method in a
                // TargetInvocationException, so the inner message is shown when there is one.
                if (ex.InnerException != null)
                {
                    MessageBox.Show(ex.InnerException.Message);
                }
                else
                {
                    MessageBox.Show(ex.Message);
                }
            }

        }
    }
}
