// Stand-in for the codec device: its directory, over the API port and the web server (see Codec.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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
            if (DirectoryQuery(s, line))
                return true;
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
            return string.Join("|", SpeedDials(Dir()).Select(site => site[1].EndsWith(".abk")
                ? string.Join("/~>", site[0], "2", "null", "", site[1], "", site[0], "", "ou=local")
                : string.Join("/~>", site[0], "5", "null", "", "", site[1], site[0], "", "ou=devices,ou=readimanager")));
        }

        /// <summary>The speed-dial group's sites in its order: name and unique id.</summary>
        private static IEnumerable<string[]> SpeedDials(XElement dir)
        {
            XElement group = SpeedDialGroup(dir);
            for (int i = 0; group != null; i++)
            {
                XAttribute name = group.Descendants("multisitename" + i).Attributes("site_name_" + i).FirstOrDefault();
                if (name == null)
                    yield break;
                yield return new[] { name.Value, (string)group.Descendants("multisiteuniqueid" + i).Attributes("unique_id_" + i).FirstOrDefault() };
            }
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

        /// <summary>
        /// The global address book's devices: their group, then their fields as the codec lists
        /// them (name, sys_label, sys_id, type, h323_num, h323_ext, h323_spd, sip_num, sip_spd,
        /// phone_num).
        /// </summary>
        public List<KeyValuePair<string, string>> GlobalDevices = new List<KeyValuePair<string, string>>();

        /// <summary>The global address book: one device a line, <c>"group" name:"..." sys_id:... ...</c>.</summary>
        private void LoadData(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                Match m = Regex.Match(line, "^\"([^\"]*)\"\\s+(.*)$");
                if (m.Success)
                    GlobalDevices.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value));
            }
        }

        private static string Field(string fields, string label)
        {
            Match m = Regex.Match(fields, "(^|\\s)" + label + ":(\"[^\"]*\"|\\S*)");
            return m.Success ? m.Groups[2].Value.Trim('"') : "";
        }

        private static string AddressFields(Func<string, string> field)
        {
            return " h323_num:" + field("h323_num") + " h323_ext:" + field("h323_ext") + " h323_spd:" + field("h323_spd") +
                " sip_num:" + field("sip_num") + " sip_spd:" + field("sip_spd") + " phone_num:" + field("phone_num");
        }

        private static string Names(XElement e)
        {
            return "name:\"" + (string)e.Attribute("name") + "\" sys_label:\"\" type:" + (e.Descendants("h323").Any() ? "video" : "phone") +
                " sys_id:\"" + (string)e.Attribute("filename") + "\"";
        }

        /// <summary>One line per codec of an entry: its h323 address split at ';', or its phone number.</summary>
        private static IEnumerable<string> Addresses(XElement e)
        {
            XElement h323 = e.Descendants("h323").FirstOrDefault();
            string[] codecs = h323 != null ? ((string)h323.Attribute("address")).Split(';') : new[] { "" };
            for (int i = 0; i < codecs.Length; i++)
                yield return "\"" + (string)e.Attribute("name") + "\" codec:" + (i + 1) + " sys_label:\"\"" + AddressFields(label =>
                    label == "h323_num" ? codecs[i] :
                    label == "h323_ext" || label == "h323_spd" ? (string)h323?.Attribute(label == "h323_ext" ? "extension" : "speed") ?? "" :
                    label == "phone_num" ? (string)e.Descendants("phone").Attributes("number").FirstOrDefault() ?? "" : "");
        }

        /// <summary>The entries of the speed-dial group, in its order.</summary>
        private static IEnumerable<XElement> SpeedDialEntries(XElement dir)
        {
            return SpeedDials(dir).Select(site => Typed(dir, "entry").FirstOrDefault(e => (string)e.Attribute("name") == site[0])).Where(e => e != null);
        }

        /// <summary>
        /// Queries of the address book (the directory's entries; the help desk is the entry "Help
        /// Desk"), the speed dials (the speed-dial group) and the global address book. Each reply
        /// line starts with the command's words and a last line ends in "done".
        /// </summary>
        private bool DirectoryQuery(Session s, string line)
        {
            List<string> w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value.Trim('"')).ToList();
            string cmd = w[0].ToLower(), what = w.Count > 1 ? w[1] : "";
            if (cmd != "addrbook" && cmd != "gaddrbook" && cmd != "speeddial")
                return false;
            XElement dir = Dir();
            bool search = w.Count > 3 && w[2] == "search";
            Func<string, bool> found = name => name.IndexOf(search ? w[3] : "", StringComparison.OrdinalIgnoreCase) >= 0;
            if (cmd == "addrbook" && what == "helpdesk")
            {
                XElement help = Typed(dir, "entry").FirstOrDefault(e => (string)e.Attribute("name") == "Help Desk");
                s.Line(help == null ? "helpdesk none" : "helpdesk \"" + (string)help.Descendants("phone").Attributes("number").FirstOrDefault() + "\"");
            }
            else if (cmd != "gaddrbook" && what == "names" && w.Count > 2)
            {
                string head = cmd == "addrbook" ? "addrbook names " + (search ? "search" : "all") : "speeddial names " + w[2];
                IEnumerable<XElement> entries = cmd == "addrbook" ? Typed(dir, "entry").Where(e => found((string)e.Attribute("name")))
                    : SpeedDialEntries(dir).Where(e => (e.Descendants("h323").Any() ? "video" : "phone") == w[2]);
                foreach (XElement e in entries)
                    s.Line(head + " " + Names(e));
                s.Line(head + " done");
            }
            else if (cmd != "gaddrbook" && what == "address" && w.Count > 2)
            {
                foreach (XElement e in (cmd == "addrbook" ? Typed(dir, "entry") : SpeedDialEntries(dir)).Where(e => (string)e.Attribute("name") == w[2]))
                    foreach (string a in Addresses(e))
                        s.Line(cmd + " address " + a);
                s.Line(cmd + " address \"" + w[2] + "\" done");
            }
            else if (what == "grouplist")
            {
                foreach (string g in GlobalDevices.Select(d => d.Key).Distinct())
                    s.Line("gaddrbook grouplist group:\"" + g + "\"");
                s.Line("gaddrbook grouplist done");
            }
            else if ((what == "group" || search) && w.Count > 2)
            {
                string head = search ? "gaddrbook names search" : "gaddrbook group \"" + w[2] + "\"";
                foreach (KeyValuePair<string, string> d in GlobalDevices.Where(d => search ? found(Field(d.Value, "name")) : d.Key == w[2]))
                    s.Line(head + " name:\"" + Field(d.Value, "name") + (Field(d.Value, "sys_label") == "" ? "" : "\" sys_label:\"" + Field(d.Value, "sys_label")) + "\" sys_id:" + Field(d.Value, "sys_id") + " type:" + Field(d.Value, "type"));
                s.Line(head + " done");
            }
            else if (what == "address" && w.Count > 2)
            {
                foreach (KeyValuePair<string, string> d in GlobalDevices.Where(d => Field(d.Value, "sys_id") == w[2]).Take(1))
                    s.Line("gaddrbook address \"" + Field(d.Value, "name") + "\" sys_id:" + w[2] + AddressFields(label => Field(d.Value, label)));
                s.Line("gaddrbook address \"" + w[2] + "\" done");
            }
            else
                s.Line("error: command not found");
            return true;
        }

        /// <summary>The sites of the multisite conference by id.</summary>
        public Dictionary<int, string> Sites = new Dictionary<int, string>();
        private List<string> dialing;

        /// <summary>
        /// multisite dial begin / dial &lt;address&gt; / dial end, hangup and drop &lt;id&gt;; the
        /// changes go to the sessions registered for multisitestatus.
        /// </summary>
        private void Multisite(string line, string[] w)
        {
            const string note = "notification:multisitestatus:";
            string address = w.Length > 2 && w[1] == "dial" ? line.Substring(line.IndexOf(" dial ") + 6).Trim() : null;
            if (address == "begin")
                dialing = new List<string>();
            else if (address == "end" || (address != null && dialing == null))
            {
                if (Sites.Count == 0)
                    Broadcast("multisitestatus", note + "conference:created");
                foreach (string a in address == "end" ? dialing : new List<string> { address })
                {
                    int id = nextCall++;
                    Sites[id] = a;
                    Broadcast("multisitestatus", note + "site:" + id + ":" + a + ":added");
                    Broadcast("multisitestatus", note + "site:" + id + ":" + a + ":connected");
                }
                dialing = null;
            }
            else if (address != null)
                dialing.Add(address);
            else if (w.Length > 1 && w[1] == "hangup")
            {
                foreach (KeyValuePair<int, string> site in Sites)
                    Broadcast("multisitestatus", note + "site:" + site.Key + ":" + site.Value + ":disconnected");
                Sites.Clear();
                Broadcast("multisitestatus", note + "conference:none");
            }
            else if (w.Length > 2 && w[1] == "drop" && int.TryParse(w[2], out int drop) && Sites.ContainsKey(drop))
            {
                Broadcast("multisitestatus", note + "site:" + drop + ":" + Sites[drop] + ":dropped");
                Sites.Remove(drop);
            }
        }
    }
}
