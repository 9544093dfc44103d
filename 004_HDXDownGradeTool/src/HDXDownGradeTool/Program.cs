using System;
using System.Windows.Forms;

namespace HDXDownGradeTool
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must run before the first form is created, or controls keep the classic look.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(new HDXDownGradeTool());
        } // Main
    } // Program
} // namespace HDXDownGradeTool
