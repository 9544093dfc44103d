/*
 * Directory entry that creates devices on demand: AddDevice looks up an existing device by system
 * label and builds, attaches and traces a new LocalDirDevice carrying that label only when none is
 * found.
 */
using System.Diagnostics;

namespace Dratavia.vertical
{
    public class LocalDirEntry : Directory.DirEntry
    {
        public LocalDirEntry(string name)
            : base(name)
        {
        }

        public LocalDirDevice AddDevice(string name, string sys_label)
        {
            LocalDirDevice device = (LocalDirDevice)FindDevice(sys_label); ;
            if (device == null)
            {
                device = new LocalDirDevice(name);
                if (device != null)
                {
                    device.Sys_label = sys_label;
                    AddDevice(device);
                    Trace.WriteLine("DEBUG: AddDevice()" + name + " label is " + sys_label);
                }
            }

            return device;
        }
    }
}
