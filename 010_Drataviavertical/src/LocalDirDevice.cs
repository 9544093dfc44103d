/*
 * Directory device that carries a system label and a type string besides its name; the base device
 * always receives an empty second argument.
 */
using System;

namespace Dratavia.vertical
{
    public class LocalDirDevice : Directory.DirDevice
    {
        private string sys_label;
        private string type;

        public string Sys_label
        {
            get { return sys_label; }
            set { sys_label = value; }
        }
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public LocalDirDevice(string name) : base(name, String.Empty)
        {
        }
    }
}
