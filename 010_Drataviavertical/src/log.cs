using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Dratavia.vertical
{
    public class log
    {

        private TextWriterTraceListener traceListener;

        /// <summary>
        /// Returns the parent of the per-version user data folder, e.g. "...\App\1.0" gives
        /// "...\App". The per-version folder is removed when it is empty.
        /// </summary>
        public static String getUserDataPath()
        {
            String dir = Application.UserAppDataPath;
            try
            {
                System.IO.Directory.Delete(dir);
            }
            catch (System.IO.IOException)
            {
                // The folder holds files: it stays.
            }
            String strdir = System.IO.Path.GetDirectoryName(dir);
            return strdir;
        }

        public static void LogIf(bool b, string s)
        {
            if (b) Log(s);
        }

        /// <summary>
        /// Output looks like "&lt;invariant G date-time&gt;.042 Worker:7: text". The millisecond
        /// part is always three digits. An unnamed thread leaves the name part empty.
        /// </summary>
        public static void Log(string s)
        {
            String name = System.Threading.Thread.CurrentThread.Name;
            int managedThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            DateTime now = DateTime.Now;
            string tstr = now.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            Trace.WriteLine(tstr + "." + now.Millisecond.ToString("d3") +
                            " " + name + ":" + managedThreadId + ": " + s);
        }

        /*
	    * Default constructor - creates an instance of the class.
	    */
        public log()
        {
        }

        public bool InitLogfile(string filename)
        {
            // filename parameter is just the file base name, not the full path
            string strDir = getUserDataPath();
            // The base name is joined to the folder from getUserDataPath.
            strDir = System.IO.Path.Combine(strDir, filename);

            return InitLogfileFullname(strDir);
        }

        /*
         * Use this method to install this trace writer.
         * Call once shortly after application starts.
         */
        public bool InitLogfileFullname(string filename)
        {
            // filename parameter is full path and filename
            string fullFilename = filename;
            bool b = false;
            try
            {
                // FileMode.Create truncates any existing file. Any failure returns false and
                // installs no listener.
                System.IO.Stream stream = new System.IO.FileStream(fullFilename, System.IO.FileMode.Create);
                traceListener = new TextWriterTraceListener(stream);
                Trace.Listeners.Add(traceListener);
                b = true;
            }
            catch (Exception)
            {
            }
            return b;
        }

        /*
         * Call this method to flush and close the output file.
         * Call once shortly before application closes.
         */
        public void CloseLogfile()
        {
            // The listener is removed before disposal so later Trace calls cannot write to a
            // disposed writer. A second call does nothing.
            if (traceListener != null)
            {
                traceListener.Flush();
                Trace.Listeners.Remove(traceListener);
                traceListener.Dispose();
                traceListener = null;
            }
        }

    }
}
