/*
 * Drives the main window's address book through its private fields and event handlers with the Ui
 * helpers, so no real clicks or dialogs are needed. Window deletes the abk folder before building
 * the window, so each test starts with no saved entries. SaveAs opens the book from the main
 * window and fires the menu's save item under a typed name, and AllEntries shows the entry list
 * and runs a step on it once the book is visible. The tests check two-way column sorting, that
 * opening an entry fills the codec rows, and deletion by button and by the Delete key, each
 * confirmed in a message box. They also check that an unreadable file is refused with an error
 * box, and that the data folder is the parent of the per-version folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TelepresenceTool;
using Xunit;

namespace Telepresence.Tests
{
    /// <summary>The address book of room setups, as the main window opens it.</summary>
    public class AddressBookTests
    {
        /// <summary>
        /// Saved entries are files in this folder, named after the entry with ".xml" (Boston.xml,
        /// Erie.xml), as the tests read and delete them. The path is computed once, when the class
        /// is loaded.
        /// </summary>
        static readonly string abk = Path.Combine(Dratavia.vertical.log.getUserDataPath(), "abk");

        static FormAddressBook Book(FormMain f)
        {
            // The tests call this again wherever they need the book, rather than holding one
            // reference across steps.
            return (FormAddressBook)Ui.Field(f, "addressBook");
        }

        /// <summary>Save As from the address book's menu, as the main window shows it.</summary>
        internal static void SaveAs(FormMain f, string name)
        {
            // The book is opened from the main window before any of its fields are touched. The
            // name goes into the site-name box, and then the menu's ItemClicked handler is called
            // directly with the save item, as a click on that item would call it.
            Ui.Find<Button>(f, "btnAddressBook").PerformClick();
            FormAddressBook book = Book(f);
            ((ToolStripTextBox)Ui.Field(book, "abkMenuSiteName")).Text = name;
            ToolStripItem save = (ToolStripItem)Ui.Field(book, "abkMenuSave");
            Ui.Call(book, "abkMenuStrip_ItemClicked", Ui.Field(book, "abkMenuStrip"), new ToolStripItemClickedEventArgs(save));
        }

        /// <summary>Opens the list of all entries and runs step on it while it shows.</summary>
        static void AllEntries(FormMain f, Func<ListView, bool> step)
        {
            FormAddressBook book = Book(f);
            // The first delegate asks the book to show its list. The second is polled and returns
            // false until the book is visible, so step only sees a shown list, and step's own
            // result decides when the run moves on.
            Ui.Run(() => Ui.Call(book, "showAllEntries"), () => book.Visible && step((ListView)Ui.Field(book, "lbSite")));
        }

        static string[] Names(ListView l)
        {
            // Gives the first-column text of each row in display order, which is what the sort
            // assertions compare.
            return l.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        static FormMain Window()
        {
            // The recursive delete removes entries left by earlier runs, so lists hold only what
            // the current test saved.
            if (Directory.Exists(abk))
                Directory.Delete(abk, true);
            FormMain f = MainProgramTests.Window(TpModel.Tpx306, Monitor.DVI_1280x720, Monitor.VGA_1024x768);
            f.Show();
            return f;
        }

        [Fact]
        public void SavedRoomsAreListedAndSortedByTheClickedColumnBothWays()
        {
            using (FormMain f = Window())
            {
                MainProgramTests.SetCodecs(f, "10.0.0.2", "10.0.0.3", "10.0.0.4");
                SaveAs(f, "Boston");
                MainProgramTests.SetCodecs(f, "10.0.0.1", "10.0.0.9", "10.0.0.8");
                SaveAs(f, "Austin");
                string[] byName = null, byNameDown = null, byAddress = null;
                AllEntries(f, l =>
                {
                    Ui.Call(Book(f), "lbSite_ColumnClick", l, new ColumnClickEventArgs(0));
                    byNameDown = Names(l);
                    Ui.Call(Book(f), "lbSite_ColumnClick", l, new ColumnClickEventArgs(0));
                    byName = Names(l);
                    Ui.Call(Book(f), "lbSite_ColumnClick", l, new ColumnClickEventArgs(2));
                    byAddress = Names(l);
                    return true;
                });
                Assert.Equal(new[] { "Boston", "Austin" }, byNameDown);
                Assert.Equal(new[] { "Austin", "Boston" }, byName);
                Assert.Equal(new[] { "Austin", "Boston" }, byAddress);
                // The saved file keeps all three codec addresses in the order they were set.
                Assert.Equal(new[] { "10.0.0.2", "10.0.0.3", "10.0.0.4" }, TpToolSettings.Restore(Path.Combine(abk, "Boston.xml")).addresses);
            }
        }

        [Fact]
        public void OpeningAnEntryFillsTheWindowsCodecs()
        {
            using (FormMain f = Window())
            {
                MainProgramTests.SetCodecs(f, "10.1.0.1", "10.1.0.2", "10.1.0.3");
                SaveAs(f, "Denver");
                // The codecs are blanked after saving, so any address read afterwards can only
                // have come from opening Denver.
                MainProgramTests.SetCodecs(f, "", "", "");
                // The step waits until OK is enabled before clicking it. Click returns true, which
                // ends the run.
                AllEntries(f, l => ((Button)Ui.Field(Book(f), "btnOK")).Enabled && Click(Book(f), "btnOK"));
                var codecs = (FormMain.CodecRow[])Ui.Field(f, "codecs");
                Assert.Equal("10.1.0.2", codecs[1].tbAddress.Text);
                Assert.Equal(new[] { "10.1.0.1", "10.1.0.2", "10.1.0.3" }, TpToolSettings.Restore().addresses);
            }
        }

        /// <summary>
        /// Returns true so it can close a polled step joined with &amp;&amp;.
        /// </summary>
        static bool Click(Form f, string button)
        {
            ((Button)Ui.Field(f, button)).PerformClick();
            return true;
        }

        [Fact]
        public void EntriesAreDeletedByButtonAndKeyAndABadEntryIsRefused()
        {
            using (FormMain f = Window())
            {
                // A single codec address is set, and both Erie and Fresno are saved from it.
                MainProgramTests.SetCodecs(f, "10.2.0.1");
                SaveAs(f, "Erie");
                SaveAs(f, "Fresno");
                // Broken.xml holds plain text rather than a setup. The list is later expected to
                // be empty, so it does not show up as an entry, and loading it directly must give
                // an error.
                File.WriteAllText(Path.Combine(abk, "Broken.xml"), "not a setup");
                string[] left = null;
                bool confirmed = false;
                Ui.Run(() => Ui.Call(Book(f), "showAllEntries"),
                    () =>
                    {
                        if (!Book(f).Visible) return false;
                        ListView l = (ListView)Ui.Field(Book(f), "lbSite");
                        // Selection is cleared first so the delete acts on Erie alone.
                        l.SelectedItems.Clear();
                        l.Items.Cast<ListViewItem>().First(i => i.Text == "Erie").Selected = true;
                        // The delete is queued with BeginInvoke so this step returns before the
                        // confirmation box runs its modal loop, which lets the next step find and
                        // answer it.
                        Book(f).BeginInvoke(new Action(() => Ui.Call(Book(f), "btnDelete_Click", null, EventArgs.Empty)));
                        return true;
                    },
                    () => confirmed = Yes(),
                    () =>
                    {
                        ListView l = (ListView)Ui.Field(Book(f), "lbSite");
                        // Returns false until the answered delete has removed Erie from the list.
                        if (Names(l).Contains("Erie")) return false;
                        l.SelectedItems.Clear();
                        l.Items.Cast<ListViewItem>().First(i => i.Text == "Fresno").Selected = true;
                        // Fresno goes through the list's KeyDown handler with Keys.Delete, queued
                        // the same way so the next step can answer its confirmation.
                        Book(f).BeginInvoke(new Action(() => Ui.Call(Book(f), "lbSite_KeyDown", l, new KeyEventArgs(Keys.Delete))));
                        return true;
                    },
                    () => Yes(),
                    () =>
                    {
                        left = Names((ListView)Ui.Field(Book(f), "lbSite"));
                        // The run ends once Fresno is gone, and left keeps the list as it then
                        // stood.
                        return !left.Contains("Fresno");
                    });
                Assert.True(confirmed);
                Assert.Empty(left);
                // The file is removed too, not just the list row.
                Assert.False(File.Exists(Path.Combine(abk, "Erie.xml")));
                string refused = null;
                // The step records the caption of the box that loadEntry opens and answers it. Box
                // is null until the box opens, so the step keeps polling.
                Ui.Run(() => Ui.Call(Book(f), "loadEntry", "Broken"), () => (refused = Box()) != null && Yes());
                Assert.Equal("Error", refused);
            }
        }

        static string Box()
        {
            // Finds the message box among the open forms by its runtime type name and returns its
            // caption, or null when none is open.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm")?.Text;
        }

        /// <summary>Answers the open message box with its first button (Yes or OK).</summary>
        static bool Yes()
        {
            // Returns false while no box is open, so a polled step waits for it.
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm");
            if (box == null) return false;
            // Setting DialogResult on the modal box closes it with that result.
            box.DialogResult = DialogResult.Yes;
            return true;
        }

        [Fact]
        public void TheDataFolderIsTheParentOfTheVersionFolder()
        {
            // The data folder is expected to be the parent of UserAppDataPath and to exist. The
            // version folder is expected to be absent, even though its path was just read.
            string version = Application.UserAppDataPath;
            string path = Dratavia.vertical.log.getUserDataPath();
            Assert.Equal(Path.GetDirectoryName(version), path);
            Assert.False(Directory.Exists(version));
            Assert.True(Directory.Exists(path));

            // A version folder that holds a file stays, and the data folder is still found.
            string file = Path.Combine(Application.UserAppDataPath, "user.config");
            // An empty user.config is written into the version folder. The path must still be
            // found, the file must stay, and the finally block removes the folder so the first
            // check holds on the next run.
            File.WriteAllText(file, "");
            try
            {
                Assert.Equal(path, Dratavia.vertical.log.getUserDataPath());
                Assert.True(File.Exists(file));
            }
            finally { Directory.Delete(version, true); }
        }
    }
}
