/*
 * Reads up to four codec addresses, passwords and web ports from flag-value pairs on the command
 * line and opens the custom-logo dialog with them, one array entry per codec.
 */
using System;
using System.Windows.Forms;

namespace UploadLogo
{
    static class Program
    {
        /// <summary>
        /// UploadLogo -a1 addr [-a2 .. -a4 addr] [-p1 .. -p4 password] [-h1 .. -h4 web port]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            string[][] values = { new string[4], new string[4], new string[4] };
            int count = 0;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string s = args[i].ToLower();
                // Flag kind comes from its letter: -aN address (0), -pN password (1), -hN port
                // (2); -H2 gives kind 2, n 1, and any other form is skipped together with its
                // value.
                int kind = s.Length == 3 && s[0] == '-' ? "aph".IndexOf(s[1]) : -1;
                int n = s.Length == 3 ? s[2] - '1' : -1;
                if (kind < 0 || n < 0 || n > 3)
                    continue;
                values[kind][n] = args[i + 1];
                if (kind == 0)
                    count = Math.Max(count, n + 1);
            }
            // The arrays end at the highest address flag: -a3 alone gives three entries, the first
            // two empty, and a -p4 given with it is dropped.
            string[] addresses = new string[count], passwords = new string[count], httpPorts = new string[count];
            for (int i = 0; i < count; i++)
            {
                addresses[i] = values[0][i] ?? "";
                passwords[i] = values[1][i] ?? "";
                httpPorts[i] = values[2][i] ?? "";
            }
            using (Form owner = new Form())
            using (FormCustomLogo dlg = new FormCustomLogo())
            {
                dlg.Owner = owner;
                dlg.ShowDialog(addresses, passwords, httpPorts);
            }
        }
    }
}
