using System;
using System.Windows.Forms;

namespace SpeedDialDir
{
    static class Program
    {
        /// <summary>
        /// Arguments as Form1 takes them: -a1 address, -p1 password, -h1 port.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1(args));
        }
    }
}
