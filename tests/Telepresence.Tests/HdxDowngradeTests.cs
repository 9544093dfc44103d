/*
 * Runs the HDXDownGradeTool dialog against a CodecStandIn codec that holds the test directory and
 * expects the password "pw". The class points the static default telnet port at that codec and
 * puts the old value back in Dispose. Downgrade fills in the address and password, presses the
 * button, waits for another form to open, and returns the log text and that form's caption. The
 * last test runs HDXDirectory directly on a changed copy of the directory to check how entries are
 * split.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Dratavia.vertical;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>HDXDownGradeTool: the form's downgrade against a stand-in codec, and HDXDirectory's rules.</summary>
    public class HdxDowngradeTests : IDisposable
    {
        /// <summary>A stand-in codec holding the test directory, on the port the tool connects to.</summary>
        CodecStandIn.Codec codec = Util.Codec("127.0.0.1", 0, "--password", "pw");
        /// <summary>
        /// Keeps the static default port from before the constructor changes it, so Dispose can put
        /// it back.
        /// </summary>
        int port = VsxApi.DefaultTelnetPortNumber;

        public HdxDowngradeTests()
        {
            codec.DirectoryXml = Data("directory.xml");
            // The tool connects on this static default, so setting it sends the tool to the test
            // codec.
            VsxApi.DefaultTelnetPortNumber = codec.ApiPort;
        }

        public void Dispose()
        {
            VsxApi.DefaultTelnetPortNumber = port;
            codec.Stop();
        }

        static string Data(string name)
        {
            // Data files are read from the data folder beside the test assembly.
            return File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(HdxDowngradeTests).Assembly.Location), "data", name));
        }

        /// <summary>Types the address and password and presses Downgrade (again while the run goes on when clickAgain); returns the log and the caption of the message shown.</summary>
        static string[] Downgrade(string address, string password, bool clickAgain = false)
        {
            string log = null, message = null;
            using (var tool = new HDXDownGradeTool.HDXDownGradeTool())
            {
                Ui.Run(() => tool.ShowDialog(),
                    () =>
                    {
                        if (!tool.Visible) return false;
                        ((TextBox)Ui.Field(tool, "tbIPaddress")).Text = address;
                        ((TextBox)Ui.Field(tool, "tbPassword")).Text = password;
                        // Clicked after this step returns: a refused address opens its message at once.
                        tool.BeginInvoke(new Action(((Button)Ui.Field(tool, "btDownGrade")).PerformClick));
                        return true;
                    },
                    () =>
                    {
                        // When clickAgain is set, the button is pressed a second time while the
                        // first run is still going.
                        if (clickAgain) ((Button)Ui.Field(tool, "btDownGrade")).PerformClick();
                        return true;
                    },
                    () =>
                    {
                        // Any open form other than the tool is taken to be the result message. The
                        // log is read at the same moment.
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != tool);
                        if (box == null) return false;
                        message = box.Text;
                        log = ((RichTextBox)Ui.Field(tool, "rtbLog")).Text;
                        return true;
                    });
            }
            return new[] { log, message };
        }

        static string[] Names(XElement dir, string type)
        {
            // Gives the name of each entrytype element whose type attribute matches.
            return dir.Elements("entrytype").Where(e => (string)e.Attribute("type") == type).Select(e => (string)e.Attribute("name")).ToArray();
        }

        [Fact]
        public void DowngradeSplitsMultiAddressEntriesAndTheGroupListsThemInOrder()
        {
            // The second click comes while the run goes on: it starts nothing.
            string[] r = Downgrade("127.0.0.1", "pw", true);
            // Room A is split into Room A1 and A2, and Lab into Lab1 to Lab3. The entries are
            // compared without regard to order, while the group's site_name_ attributes must list
            // them in that order.
            Assert.Contains("HDXDownGradeTool Downgrade Task Accomplished.", r[0]);
            Assert.Equal("Entries Downgraded", r[1]);
            XElement dir = XElement.Parse(codec.DirectoryXml);
            Assert.Equal(new[] { "Room A1", "Room A2", "Lab1", "Lab2", "Lab3", "Desk" }.OrderBy(x => x), Names(dir, "entry").OrderBy(x => x));
            XElement group = dir.Elements("entrytype").Single(e => (string)e.Attribute("type") == "group");
            string[] sites = group.Descendants().SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName.StartsWith("site_name_")).Select(a => a.Value).ToArray();
            Assert.Equal(new[] { "Room A1", "Room A2", "Lab1", "Lab2", "Lab3", "Desk" }, sites);
            // One importcomplete and one exportdirectory show that the second click started no
            // second run.
            Assert.Equal(1, codec.Log.Count(l => l == "importcomplete"));
            Assert.Equal(1, codec.Log.Count(l => l == "exportdirectory"));
        }

        [Fact]
        public void WrongPasswordAndUnreachableCodecFailAndABadAddressIsRefused()
        {
            // A wrong password fails, and no export is made.
            string[] r = Downgrade("127.0.0.1", "wrong");
            Assert.Contains("HDXDownGradeTool Downgrade Task Failed.", r[0]);
            Assert.Equal("Directory Downgrade Failed.", r[1]);
            Assert.DoesNotContain("exportdirectory", codec.Log);

            codec.Stop();
            // With the codec stopped, the run fails too.
            r = Downgrade("127.0.0.1", "pw");
            Assert.Contains("HDXDownGradeTool Downgrade Task Failed.", r[0]);

            // 256 is out of range for an address octet, so the address is refused with its own
            // caption.
            r = Downgrade("127.0.0.256", "pw");
            Assert.Equal("HDX IP Address Missing", r[1]);
        }

        [Fact]
        public void SplitsKeepTheExtensionFormAndTheFirstEntryKeepsItsFile()
        {
            HDXDirectory d = new HDXDirectory();
            d.LogEvent += delegate { };
            // Lab's address is rewritten into the extension@address form and line breaks are
            // removed before parsing.
            d.initHDXDirectory(Data("directory.xml").Replace("10.0.1.1#100;101;102", "100@10.0.1.1;101;102").Replace("\r", "").Replace("\n", ""));
            d.processHDXDirectory();
            XElement dir = XElement.Parse(d.exportHDXDirectory());
            var h323 = dir.Elements("entrytype").ToDictionary(e => (string)e.Attribute("name"), e => e.Descendants("h323").Select(h => (string)h.Attribute("address")).FirstOrDefault());
            Assert.Equal("10.0.0.1", h323["Room A1"]);
            Assert.Equal("10.0.0.2", h323["Room A2"]);
            // The split entries keep that form: Lab2 gets extension 101 on the same host.
            Assert.Equal("101@10.0.1.1", h323["Lab2"]);
            // Room A1 keeps the original file name, while Room A2 gets a new one with a 2 added.
            Assert.Equal("Room_A.abk", (string)dir.Elements("entrytype").Single(e => (string)e.Attribute("name") == "Room A1").Attribute("filename"));
            Assert.Equal("Room_A2.abk", (string)dir.Elements("entrytype").Single(e => (string)e.Attribute("name") == "Room A2").Attribute("filename"));
        }
    }
}
