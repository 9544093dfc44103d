// Stand-in for the codec device: its directory, over the API port and the web server (see Codec.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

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

        private XElement Dir()
        {
            return XElement.Parse(DirectoryXml);
        }

        private void Save(XElement dir)
        {
            DirectoryXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" + dir;
        }

        private static IEnumerable<XElement> Typed(XElement dir, string type)
        {
            return dir.Elements("entrytype").Where(e => (string)e.Attribute("type") == type);
        }

        private static XElement SpeedDialGroup(XElement dir)
        {
            return Typed(dir, "group").FirstOrDefault(g => (string)g.Attribute("name") == "SPEED_DIAL");
        }

        /// <summary>
        /// A directory file uploaded on the web page: XML replaces the directory; a CSV (a line of
        /// column names, then one row an entry, "---" for empty) adds its rows as entries, or
        /// updates the entry of the same name, which keeps its file name.
        /// </summary>
        private void ImportFile(string text)
        {
            if (text.TrimStart().StartsWith("<"))
            {
                Save(XElement.Parse(text));
                return;
            }
            XElement dir = Dir();
            string[] lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> columns = CsvFields(lines[0]);
            foreach (string line in lines.Skip(1))
            {
                List<string> row = CsvFields(line);
                Func<string, string> value = c => columns.IndexOf(c) >= 0 && columns.IndexOf(c) < row.Count ? row[columns.IndexOf(c)] : "";
                string name = value("Name");
                XElement protocol = value("IP Address") != ""
                    ? new XElement("h323", new XAttribute("address", value("IP Address")), new XAttribute("extension", value("IP Extension")), new XAttribute("speed", value("IP Speed")))
                    : new XElement("phone", new XAttribute("number", value("Phone Number")));
                XElement old = Typed(dir, "entry").FirstOrDefault(e => (string)e.Attribute("name") == name);
                string file = old != null ? (string)old.Attribute("filename") : name.Replace(' ', '_') + ".abk";
                XElement entry = new XElement("entrytype", new XAttribute("type", "entry"), new XAttribute("name", name), new XAttribute("filename", file), new XAttribute("uniqueid", file),
                    new XElement("address", new XAttribute("filename", file), new XAttribute("langid", ""), new XAttribute("displayname", name), new XAttribute("name", name),
                        protocol, new XElement("category", new XAttribute("category", "CONTACTS"))));
                XElement group = Typed(dir, "group").FirstOrDefault();
                if (old != null)
                    old.ReplaceWith(entry);
                else if (group != null)
                    group.AddBeforeSelf(entry);
                else
                    dir.Add(entry);
            }
            Save(dir);
        }

        private static List<string> CsvFields(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            foreach (char c in line + ",")
            {
                if (c == '"')
                    quoted = !quoted;
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString() == "---" ? "" : field.ToString());
                    field.Clear();
                }
                else
                    field.Append(c);
            }
            return fields;
        }

        /// <summary>The local directory's entries, as the web page's command CGI lists them.</summary>
        private string LocalEntries()
        {
            XElement list = new XElement("entryList");
            foreach (XElement e in Typed(Dir(), "entry"))
                list.Add(new XElement("entryInfo", new XAttribute("entryId", (string)e.Attribute("filename")), new XAttribute("entryType", "CONTACTS"),
                    new XAttribute("subEntryType", "SINGLE"), new XAttribute("groupName", "CONTACTS"),
                    new XAttribute("displayName", (string)e.Attribute("name")), new XAttribute("englishName", (string)e.Attribute("name"))));
            return list.ToString();
        }

        /// <summary>
        /// The speed-dial group's sites as the sites page lists them: fields joined by "/~>", sites
        /// by '|'; a local entry (type 2) has its file in field 4, a directory server's in field 5.
        /// </summary>
        private string SpeedDialSites()
        {
            XElement group = SpeedDialGroup(Dir());
            List<string> sites = new List<string>();
            for (int i = 0; group != null; i++)
            {
                XAttribute name = group.Descendants("multisitename" + i).Attributes("site_name_" + i).FirstOrDefault();
                if (name == null)
                    break;
                string file = (string)group.Descendants("multisiteuniqueid" + i).Attributes("unique_id_" + i).FirstOrDefault();
                sites.Add(file.EndsWith(".abk")
                    ? string.Join("/~>", name.Value, "2", "null", "", file, "", name.Value, "", "ou=local")
                    : string.Join("/~>", name.Value, "5", "null", "", "", file, name.Value, "", "ou=devices,ou=readimanager"));
            }
            return string.Join("|", sites);
        }

        /// <summary>The sites page's selection becomes the speed-dial group, in its order.</summary>
        private void SetSpeedDials(string selected)
        {
            XElement dir = Dir();
            XElement old = SpeedDialGroup(dir);
            if (old != null)
                old.Remove();
            XElement address = new XElement("address", new XAttribute("filename", "SPEED_DIAL.abk"), new XAttribute("langid", ""),
                new XAttribute("displayname", "SPEED_DIAL"), new XAttribute("name", "SPEED_DIAL"),
                new XElement("multisitename", new XAttribute("meeting_name", "SPEED_DIAL"), new XAttribute("order", "yes")));
            string[] sites = selected.Split('|');
            for (int i = 0; i < sites.Length; i++)
            {
                string[] f = sites[i].Split(new[] { "/~>" }, StringSplitOptions.None);
                address.Add(new XElement("multisitename" + i, new XAttribute("site_name_" + i, f[0])),
                    new XElement("multisiteuniqueid" + i, new XAttribute("unique_id_" + i, f[1] == "CONTACTS" ? f[4] : f[5])));
            }
            address.Add(new XElement("category", new XAttribute("category", "CONTACTS")));
            dir.Add(new XElement("entrytype", new XAttribute("type", "group"), new XAttribute("name", "SPEED_DIAL"),
                new XAttribute("filename", "SPEED_DIAL.abk"), new XAttribute("uniqueid", "SPEED_DIAL.abk"), address));
            Save(dir);
        }
    }
}
