/*
 * Tests the SpeedDialDir tool in two ways: its Form1 is driven through Ui.Run against a codec from
 * Util.Codec, and SystemConfig_Parser, XmlImportDirectory and Csvfile are called directly on a
 * speeddial.ini copied beside the test assembly. Import types the ini path and address into the
 * form, queues a Start Import click and waits for a new message box. It then reads the log, the
 * message caption and the authorizationFailure flag from the form's fields. Tests with codec
 * version 3.1.0 expect the XML path, and tests with 2.5.0 expect the CSV path. Helpers parse the
 * codec's DirectoryXml to read back the entries and the SPEED_DIAL group.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using SpeedDialDir;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>SpeedDialDir: the form's import into a stand-in codec by both paths, the ini parser and the XML / CSV builders.</summary>
    public class SpeedDialDirTests
    {
        /// <summary>
        /// The path is resolved from the test assembly's folder, so the data folder has to be
        /// copied next to the assembly.
        /// </summary>
        static readonly string Ini = Path.Combine(Path.GetDirectoryName(typeof(SpeedDialDirTests).Assembly.Location), "data", "speeddial.ini");

        /// <summary>
        /// Starts the form as the command line does, types the ini file and address, and presses
        /// Start Import as many times as asked (again while an import goes on when clickAgain,
        /// calling between after each import but the last); returns the log, the caption of the
        /// last message and whether the run failed on authorization.
        /// </summary>
        static string[] Import(string[] args, string address, int times = 1, bool clickAgain = false, Action between = null)
        {
            string log = null, message = null, authorization = null;
            int done = 0;
            // Holds the last message box handled, so the answer step waits for a different box.
            Form seen = null;
            using (Form1 form = new Form1(args))
            {
                // press returns false until the form is visible, then fills the fields and queues
                // the click with BeginInvoke, so this timer tick returns before the import runs.
                Func<bool> press = () =>
                {
                    if (!form.Visible) return false;
                    ((TextBox)Ui.Field(form, "inifilename")).Text = Ini;
                    if (address != null)
                        ((TextBox)Ui.Field(form, "ipAddress")).Text = address;
                    form.BeginInvoke(new Action(((Button)Ui.Field(form, "createEntries")).PerformClick));
                    return true;
                };
                // again runs one tick after press; with clickAgain it clicks synchronously while
                // the queued import may still be running, and otherwise it only advances.
                Func<bool> again = () =>
                {
                    if (clickAgain) ((Button)Ui.Field(form, "createEntries")).PerformClick();
                    return true;
                };
                Func<bool> answer = () =>
                {
                    // A closed message can stay among the open forms for a moment: only a new one counts.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f != seen);
                    if (box == null) return false;
                    seen = box;
                    message = box.Text;
                    // The flag is kept as text, and the failure test compares it with "True".
                    authorization = Ui.Field(form, "authorizationFailure").ToString();
                    log = ((RichTextBox)Ui.Field(form, "richTxtLog")).Text;
                    // Every message except the last is closed so the form can accept the next
                    // press; the last stays open until Ui.Run closes it together with the form.
                    if (++done < times)
                    {
                        box.Close();
                        if (between != null) between();
                    }
                    return true;
                };
                // The steps repeat press, again and answer once per import, so times=2 gives six
                // steps in order.
                Ui.Run(() => form.ShowDialog(), Enumerable.Range(0, times).SelectMany(i => new[] { press, again, answer }).ToArray());
            }
            return new[] { log, message, authorization };
        }

        static string[] Args(CodecStandIn.Codec codec, string password)
        {
            // Arguments fill only codec slot 1: its address, HTTP port and password.
            return new[] { "-a1", codec.Address, "-h1", codec.HttpPort.ToString(), "-p1", password };
        }

        static XElement[] Typed(CodecStandIn.Codec codec, string type)
        {
            // Returns the top-level entrytype elements of the given type from the codec's
            // directory XML.
            return XElement.Parse(codec.DirectoryXml).Elements("entrytype").Where(e => (string)e.Attribute("type") == type).ToArray();
        }

        static string[] SpeedDials(CodecStandIn.Codec codec)
        {
            XElement group = Typed(codec, "group").Single(g => (string)g.Attribute("name") == "SPEED_DIAL");
            // A speed-dial name is the first attribute of each multisitenameN element, in document
            // order; the bare multisitename element is excluded.
            return group.Descendants().Where(e => e.Name.LocalName.StartsWith("multisitename") && e.Name.LocalName != "multisitename")
                .Select(e => e.Attributes().First().Value).ToArray();
        }

        /// <summary>The speed-dial group's sites as name=unique id.</summary>
        static string[] SpeedDialSites(CodecStandIn.Codec codec)
        {
            XElement group = Typed(codec, "group").Single(g => (string)g.Attribute("name") == "SPEED_DIAL");
            // Ids pair with names by index, so the group needs as many multisiteuniqueid elements
            // as names; for example "Desk" with "Desk.abk" gives "Desk=Desk.abk".
            string[] ids = group.Descendants().Where(e => e.Name.LocalName.StartsWith("multisiteuniqueid")).Select(e => e.Attributes().First().Value).ToArray();
            return SpeedDials(codec).Select((name, i) => name + "=" + ids[i]).ToArray();
        }

        [Fact]
        public void XmlPathImportsOneEntryPerSpeedDialFromVersion3()
        {
            CodecStandIn.Codec codec = Util.Codec("127.0.0.1", 0, "--password", "pw", "--version", "3.1.0");
            try
            {
                // The second click comes while the import goes on: it changes nothing.
                string[] r = Import(Args(codec, "pw"), null, 1, true);
                Assert.EndsWith("Import Task Accomplished.", r[0].Trim());
                Assert.Equal("Speed Dial Entries Imported", r[1]);
                // Maps each entry name to the first attribute of its single h323 or phone element;
                // Single throws if an entry has both or neither.
                var entries = Typed(codec, "entry").ToDictionary(e => (string)e.Attribute("name"), e => e.Descendants("h323").Concat(e.Descendants("phone")).Single().Attributes().First().Value);
                Assert.Equal("10.0.0.1;10.0.0.2", entries["Room A"]);
                Assert.Equal("10.0.0.3", entries["Lab"]);
                Assert.Equal("5550123", entries["Reception"]);
                Assert.Equal("5550100", entries["Help Desk"]);
                // Help Desk gets an entry but is not in the speed-dial group.
                Assert.Equal(new[] { "Room A", "Lab", "Desk", "Reception" }, SpeedDials(codec));
            }
            finally { codec.Stop(); }
        }

        [Fact]
        public void CsvPathImportsOneEntryPerCodecAndASecondImportKeepsTheSpeedDialsOnce()
        {
            CodecStandIn.Codec codec = Util.Codec("127.0.0.1", 0, "--password", "pw", "--version", "2.5.0");
            try
            {
                string[] r = Import(Args(codec, "pw"), null, 2);
                Assert.EndsWith("Import Task Accomplished.", r[0].Trim());
                // On the CSV path, Room A splits into one entry per address, named "- HDX" and "-
                // HDX2". After two imports, each speed dial appears once rather than twice.
                Assert.Equal(new[] { "Room A - HDX", "Room A - HDX2", "Lab", "Desk", "Reception", "Help Desk" }, Typed(codec, "entry").Select(e => (string)e.Attribute("name")));
                Assert.Equal(new[] { "Room A - HDX", "Room A - HDX2", "Lab", "Desk", "Reception" }, SpeedDials(codec));
            }
            finally { codec.Stop(); }
        }

        [Fact]
        public void CsvPathKeepsEachSpeedDialWithItsEntryAndForgetsSpeedDialsNoLongerOnTheSystem()
        {
            CodecStandIn.Codec codec = Util.Codec("127.0.0.1", 0, "--password", "pw", "--version", "2.5.0");
            try
            {
                // The system has a speed dial "LAB" from the directory server: it is kept, and the
                // ini's "Lab" leaves with its file.
                codec.DirectoryXml = "<addresses><entrytype type=\"group\" name=\"SPEED_DIAL\"><address><multisitename0 site_name_0=\"LAB\"/>" +
                    "<multisiteuniqueid0 unique_id_0=\"lab1\"/></address></entrytype></addresses>";
                string[] sites = null;
                // Then the system's speed dials are cleared, and the second import lists the ini's alone.
                string[] r = Import(Args(codec, "pw"), null, 2, false, () =>
                {
                    sites = SpeedDialSites(codec);
                    XElement dir = XElement.Parse(codec.DirectoryXml);
                    dir.Elements("entrytype").Where(e => (string)e.Attribute("name") == "SPEED_DIAL").Remove();
                    codec.DirectoryXml = dir.ToString();
                });
                Assert.EndsWith("Import Task Accomplished.", r[0].Trim());
                // In the first pass the system's LAB keeps its server id lab1 and comes after the
                // ini's sites.
                Assert.Equal(new[] { "Room A - HDX=Room_A_-_HDX.abk", "Room A - HDX2=Room_A_-_HDX2.abk", "Desk=Desk.abk", "Reception=Reception.abk", "LAB=lab1" }, sites);
                // Once the system's group is cleared, the second import puts Lab back with its own
                // Lab.abk file, in ini order.
                Assert.Equal(new[] { "Room A - HDX=Room_A_-_HDX.abk", "Room A - HDX2=Room_A_-_HDX2.abk", "Lab=Lab.abk", "Desk=Desk.abk", "Reception=Reception.abk" }, SpeedDialSites(codec));
            }
            finally { codec.Stop(); }
        }

        [Fact]
        public void WrongPasswordFailsAndAnEmptyAddressIsRefused()
        {
            CodecStandIn.Codec codec = Util.Codec("127.0.0.1", 0, "--password", "pw", "--version", "3.1.0");
            try
            {
                string[] r = Import(Args(codec, "wrong"), null);
                Assert.Equal("Speed Dial Entries Import Failed", r[1]);
                Assert.Equal("True", r[2]);
                Assert.EndsWith("Import Task Failed.", r[0].Trim());
                // A failed login writes no directory entries.
                Assert.Equal(0, Typed(codec, "entry").Length);

                // With no arguments and an empty address, the refusal comes as a message box
                // before any connection is made.
                r = Import(new string[0], "");
                Assert.Equal("HDX IP MISSING", r[1]);
            }
            finally { codec.Stop(); }
        }

        [Fact]
        public void ArgumentsSkipOtherCodecsAndTheAddressCheckTakesZeroOctetsAndAPort()
        {
            // Only the slot 1 options fill the form; -a2, -p2 and -o are skipped, and the user
            // name defaults to admin.
            using (Form1 form = new Form1(new[] { "-a1", "127.0.0.1", "-a2", "127.0.0.2", "-p2", "x", "-p1", "pw", "-o", "out" }))
            {
                Assert.Equal("127.0.0.1", ((TextBox)Ui.Field(form, "ipAddress")).Text);
                Assert.Equal("pw", ((TextBox)Ui.Field(form, "tbpwd")).Text);
                Assert.Equal("admin", ((TextBox)Ui.Field(form, "tbuser")).Text);
                // IpAddressCheck is private and is called through reflection. It accepts an
                // optional :port and rejects octets above 255, fewer than four octets, and
                // non-digits.
                Func<string, bool> check = a => (bool)Ui.Call(form, "IpAddressCheck", a);
                Assert.True(check("127.0.0.1"));
                Assert.True(check("192.168.0.10:8080"));
                Assert.False(check("10.0.0.256"));
                Assert.False(check("10.0.1"));
                Assert.False(check("10.0.x.1"));
            }
        }

        [Fact]
        public void ParserReadsSpeedDialsAudioNumbersAndHelpDesk()
        {
            // SpeedDials, name and Tel are indexed from 1 in these assertions.
            SystemConfig_Parser.System_Config c = new SystemConfig_Parser(Ini).sys_config;
            Assert.Equal("HDX 9004", c.SystemModel);
            Assert.Equal("3", c.SpeedDialInfo.SpeedDialNum);
            Assert.Equal("Room A", c.SpeedDialInfo.SpeedDials[1].Name);
            Assert.Equal("MULTISITEORCODEC", c.SpeedDialInfo.SpeedDials[1].type);
            Assert.Equal("SINGLESITE", c.SpeedDialInfo.SpeedDials[2].type);
            // IP keeps each address as written, including its # suffix.
            Assert.Equal("10.0.0.4#55", c.SpeedDialInfo.SpeedDials[3].IP[1]);
            Assert.Equal("Reception", c.AudioSpeedDialInfo.name[1]);
            Assert.Equal("5550123", c.AudioSpeedDialInfo.Tel[1]);
            Assert.Equal("5550100", c.HelpDesk);
            // A missing file makes the constructor throw FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => new SystemConfig_Parser(Ini + ".missing"));
        }

        [Fact]
        public void XmlBeforeVersion3HasOneEntryPerCodecAndHelpDeskIsNoSpeedDial()
        {
            // The mode constant for releases before version 3 selects one entry per codec address.
            XElement dir = XElement.Parse(new XmlImportDirectory().CreateDirXml(new SystemConfig_Parser(Ini).sys_config,
                SpeedDialDirUtil.SpeeddialDir_HDXRelease.SpeedDialDirConst_Dir_PriorCanyonRelease).OuterXml);
            var entries = dir.Elements("entrytype").Where(e => (string)e.Attribute("type") == "entry").ToDictionary(e => (string)e.Attribute("name"));
            Assert.Equal(new[] { "Room A - HDX", "Room A - HDX2", "Lab", "Desk", "Reception", "Help Desk" }, entries.Keys);
            Assert.Equal("10.0.0.2", (string)entries["Room A - HDX2"].Descendants("h323").Single().Attribute("address"));
            Assert.Equal("1920", (string)entries["Room A - HDX"].Descendants("h323").Single().Attribute("speed"));
            // uniqueid is the entry name with spaces replaced by underscores, plus .abk: "Room A -
            // HDX2" becomes "Room_A_-_HDX2.abk".
            Assert.Equal("Room_A_-_HDX2.abk", (string)entries["Room A - HDX2"].Attribute("uniqueid"));
            XElement speedDial = dir.Elements("entrytype").Single(e => (string)e.Attribute("name") == "SPEED_DIAL");
            // Help Desk, the sixth entry, has no slot 5 in SPEED_DIAL but is site 5 of the
            // CONTACTS group.
            Assert.Null(speedDial.Descendants("multisitename5").FirstOrDefault());
            Assert.Equal("Help Desk", (string)dir.Elements("entrytype").Single(e => (string)e.Attribute("name") == "CONTACTS").Descendants("multisitename5").Single().Attribute("site_name_5"));
        }

        [Fact]
        public void CsvRowsFallBackToTheModelsSpeedAndAKnownEntryKeepsItsFile()
        {
            string ini = Path.Combine(Util.TempDir(), "nodefault.ini");
            // Without the DefaultCallSpeed line, Lab's speed comes from the model string: 4096 for
            // the first model and Auto for the 7000 model, while Room A keeps 1920.
            File.WriteAllLines(ini, File.ReadAllLines(Ini).Where(l => !l.StartsWith("DefaultCallSpeed:")));
            // The local directory lists LAB with the entryId lab_7.abk; it matches the ini's Lab
            // despite the case difference, so Lab keeps that file name instead of Lab.abk.
            WebLocalDirectory local = new ParseXMLString("<entryList><entryInfo entryId=\"lab_7.abk\" englishName=\"LAB\"/></entryList>").ParseLocalDirXML();
            Csvfile csv = new Csvfile(new SystemConfig_Parser(ini), local);
            // Single requires exactly one CSV string for this ini; splitting it on CRLF gives the
            // header followed by one row per entry.
            string[] lines = csv.GenerateCsvStr("HDX 9004").Single().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("Name,IP Address,IP Extension,IP Speed,Phone Number", lines[0]);
            Assert.Equal("\"Room A - HDX\",\"10.0.0.1\",\"---\",\"1920\",---", lines[1]);
            Assert.Equal("\"Lab\",\"10.0.0.3\",\"---\",\"4096\",---", lines[3]);
            // Audio rows leave the IP columns as an unquoted --- and quote only the phone number.
            Assert.Equal("\"Help Desk\",---,---,---,\"5550100\"", lines[6]);
            Assert.Equal(new[] { "Room_A_-_HDX.abk", "Room_A_-_HDX2.abk", "lab_7.abk", "Desk.abk", "Reception.abk", "Help_Desk.abk" }, csv.speedDialFileName);
            Assert.Contains("\"Lab\",\"10.0.0.3\",\"---\",\"Auto\"", new Csvfile(new SystemConfig_Parser(ini), null).GenerateCsvStr("HDX 7000")[0]);
        }
    }
}
