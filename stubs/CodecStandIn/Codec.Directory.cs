// Stand-in for the codec device: its directory over the API port (see Codec.cs).
using System;
using System.Collections.Generic;
using System.Text;

namespace CodecStandIn
{
    public partial class Codec
    {
        /// <summary>The directory as the codec exports it: XML, one element a line.</summary>
        public string DirectoryXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<addresses>\r\n</addresses>";
        private StringBuilder import;

        /// <summary>Lines of an import in progress go into the directory, not to the commands.</summary>
        private bool ImportLine(Session s, string line)
        {
            if (import == null)
                return false;
            if (line.Trim() == "importcomplete")
            {
                DirectoryXml = import.ToString();
                import = null;
                s.Line("import succeeded");
            }
            else
                import.Append(line).Append("\r\n");
            return true;
        }

        private bool DirectoryCommand(Session s, string line)
        {
            switch (line.Trim())
            {
                case "exportdirectory":
                    s.Line("exportdirectory started");
                    foreach (string l in DirectoryXml.Split('\r', '\n'))
                        if (l.Trim().Length > 0)
                            s.Line(l);
                    s.Line("exportdirectory done");
                    return true;
                case "importdirectory":
                    import = new StringBuilder();
                    s.Line("import started");
                    return true;
                case "importcomplete":
                    s.Line("error: no import in progress");
                    return true;
            }
            return false;
        }
    }
}
