using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Interop;

namespace TelepresenceTool
{
    /// <summary>
    /// The WebBrowser control does not support all the features that a standalone Internet Explorer browser does. 
    /// This wrapper keeps the native browser object so that optical zoom can be applied
    /// through its ExecWB method.
    /// </summary>
    public class WebBrowserZ : WebBrowser
    {
        private object nativeWebBrowser;
        
        protected override void 
        AttachInterfaces(object nativeActiveXObject)
        {
            base.AttachInterfaces(nativeActiveXObject);
            // Kept so Zoom can call ExecWB on the native browser object.
            nativeWebBrowser = nativeActiveXObject;
        }
    
        protected override void 
        DetachInterfaces()
        {
            base.DetachInterfaces();
            // Releases the reference kept at attach time, after the base class has detached its
            // own interfaces; the field is cleared so it is not released twice.
            Marshal.ReleaseComObject(nativeWebBrowser);
            nativeWebBrowser = null;
        }
        
        public void 
        Zoom( int factor )
        {
            // Boxed once so the int reaches ExecWB as the zoom value inside the argument array.
            object passfactor = factor;
            try
            {
                //  The native browser object is stored when AttachInterfaces is called
                nativeWebBrowser.
                    GetType().
                    InvokeMember( 
                    "ExecWB",
                    System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Instance,
                    null, nativeWebBrowser,
                    new object[] { OLECMDID.OLECMDID_OPTICAL_ZOOM, OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, passfactor, IntPtr.Zero } );
            }
            catch ( Exception err )
            {
                // Reflection wraps a failure raised inside ExecWB in a TargetInvocationException,
                // so the inner exception carries the browser's own message; any other failure is
                // shown as is.
                if ( err.InnerException != null)
                    System.Windows.Forms.MessageBox.Show( err.InnerException.Message );
                else
                    System.Windows.Forms.MessageBox.Show( err.Message );
            }
        }
    }

}
