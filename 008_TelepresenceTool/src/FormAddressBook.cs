/*
 * Keeps an address book of saved settings files, one XML file per named site in an "abk" folder
 * under the user data path, and swaps them with the active settings file. ShowPopup rebuilds a
 * context menu with up to ten valid entries plus "More...", which opens this form as a modal
 * dialog listing every entry in a sortable ListView. Opening an entry copies its file over the
 * active settings file and then raises Open. Saving first raises Save and then copies the active
 * file into the book, and it does nothing when no Save handler is attached. Deleting asks for
 * confirmation and removes the chosen files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace TelepresenceTool
{
    public partial class FormAddressBook : Form
    {
        //-------------------- Events -----------------------
        public class OpenEventArgs : EventArgs
        {
            /// <summary>
            /// Entry name as shown in the menu or list, without folder or extension.
            /// </summary>
            private string _name;
            public OpenEventArgs(string name)
            {
                this._name = name;
            }

            public string Name { get { return _name; } }
        }
        /// <summary>
        /// Raised by loadEntry only after the entry's file has been copied over UserDataFile.
        /// </summary>
        public delegate void OpenEvent(object sender, OpenEventArgs ev);
        public event OpenEvent Open;

        /// <summary>
        /// Raised by saveEntry just before UserDataFile is copied into the book, so handlers run
        /// before the copy.
        /// </summary>
        public delegate void SaveEvent(object sender, EventArgs ev);
        public event SaveEvent Save;

        //---------------------------------------------------
        static string UserDataDirectory = Dratavia.vertical.log.getUserDataPath();
        /// <summary>
        /// Active settings file: loadEntry overwrites it, saveEntry copies from it.
        /// </summary>
        static string UserDataFile = Path.Combine(UserDataDirectory, TpToolSettings.DefaultFileName);
        /// <summary>
        /// Each entry is stored here as its name plus AbkExtension.
        /// </summary>
        static string AbkDirectory = Path.Combine(UserDataDirectory, "abk");
        /// <summary>
        /// Caps only the entry items in the popup; Save, the name box, the separator and "More..."
        /// are not counted.
        /// </summary>
        const int PopupMenuMaxEntries = 10;
        const string AbkExtension = ".xml";
        /// <summary>
        /// Set by each ShowPopup call and read when the dialog's selection changes, so the dialog
        /// inherits the state of the last popup.
        /// </summary>
        private bool bAllowOpen = true;
        private ListViewColumnSorter lvColumnSorter;

        public FormAddressBook()
        {
            InitializeComponent();
            // The sorter is installed before any items are added, so every refresh of the list is
            // sorted through it.
            lvColumnSorter = new ListViewColumnSorter();
            lbSite.ListViewItemSorter = lvColumnSorter;
            lvColumnSorter.Order = SortOrder.Ascending;

            // Handles Delete on a highlighted popup entry.
            abkMenuStrip.KeyDown += new KeyEventHandler(abkMenuStrip_KeyDown);
            // The popup is disposed with the form; under Mono its constructor does not join it
            // to the form's components.
            components.Add(abkMenuStrip);
        }

        /// <summary>
        /// propagates to up to 10 address book entries in the popup
        /// menu plus two additional standard entries.
        /// </summary>
        /// <param name="siteName">Name of the current settings</param>
        /// <param name="bAllowOpen">True, if opening another setup is currently allowed</param>
        /// <param name="bAllowSave">True, if saving current settings is allowed</param>
        /// <param name="pt">Location to place the menu</param>
        public void ShowPopup(string siteName, bool bAllowOpen, bool bAllowSave, Point pt)
        {
            // Kept in the field so lbSite_SelectedIndexChanged can disable Open in the dialog as
            // well.
            this.bAllowOpen = bAllowOpen;
            // remove existing entries, but leave Save and Separator tool strip items
            int i;
            // Finds the first item after the separator, so Save and the name box are kept.
            int menuItemCount = abkMenuStrip.Items.Count;

            for (i = 0; i < menuItemCount; i++)
            {
                if (abkMenuStrip.Items[i] == abkMenuSeparator)
                {
                    // Steps past the separator. For example, with Save, name box, separator and
                    // three entries plus More, i ends at 3 and 7 - 3 = 4 items are removed. If no
                    // separator is found, i equals the count and nothing is removed.
                    i += 1;
                    break;
                }
            }
            menuItemCount -= i;
            // Removing at a fixed index shifts later items down, so this deletes everything from i
            // to the end, including "More...". When it ends, menuItemCount is zero and is reused
            // below to count the new entries.
            while (menuItemCount > 0)
            {
                abkMenuStrip.Items.RemoveAt(i);
                menuItemCount -= 1;
            }
            abkMenuSiteName.Text = siteName;
            abkMenuSiteName.Enabled = bAllowSave;
            abkMenuSave.Enabled = bAllowSave;

            // A newly created folder is empty, so no entries are listed in that case.
            if (!Directory.Exists(AbkDirectory))
            {
                Directory.CreateDirectory(AbkDirectory);
            }
            else
            {
                string[] entries = Directory.GetFiles(AbkDirectory, "*" + AbkExtension);

                foreach (string file in entries)
                {
                    TpToolSettings tpSettings = TpToolSettings.Restore(file);
                    // Files that fail to restore or hold no addresses are left out of the popup.
                    if (tpSettings != null && tpSettings.addresses.Length > 0)
                    {
                        ToolStripItem menuItem = abkMenuStrip.Items.Add(Path.GetFileNameWithoutExtension(file));
                        menuItem.AutoToolTip = true;
                        // The tooltip shows the model and the addresses on lines after the entry
                        // name.
                        menuItem.ToolTipText += ("\r\n" + modelDisplayString(tpSettings.model));
                        menuItem.ToolTipText += ("\r\n" + addressDisplayString(tpSettings.addresses));
                        if (!bAllowOpen)
                        {
                            menuItem.ToolTipText += "\r\nPlease disconnect codecs before changing addresses.";
                            menuItem.Enabled = false;
                        }
                        menuItemCount += 1;
                        // Stops after ten listed entries; the rest are reachable only through
                        // "More...".
                        if (menuItemCount == PopupMenuMaxEntries)
                        {
                            break;
                        }
                    }
                }
            }
            // "More..." was removed above and is appended again so it always comes last.
            abkMenuStrip.Items.Add(abkMenuMore);
            abkMenuStrip.Show(pt);
        }

        private void abkMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == abkMenuSave)
            {
                saveEntry(abkMenuSiteName.Text);
            }
            else if (e.ClickedItem == abkMenuMore)
            {
                showAllEntries();
            }
            else
            {
                // Any other item is treated as an entry, its text being the file name without
                // extension.
                loadEntry(e.ClickedItem.Text);
            }
        }

        private void abkMenuStrip_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                int index = 0;

                // Entries start after the first separator, so Save and the name box are never
                // deleted here.
                for (; index < abkMenuStrip.Items.Count; index++)
                {
                    if (abkMenuStrip.Items[index] is ToolStripSeparator)
                    {
                        ++index;
                        break;
                    }
                }
                while (index < abkMenuStrip.Items.Count)
                {
                    if (abkMenuStrip.Items[index].Selected)
                    {
                        // Delete on "More..." is ignored.
                        if (abkMenuStrip.Items[index] == abkMenuMore)
                        {
                            break;
                        }
                        else
                        {
                            // The menu is closed before deleteEntry shows its confirmation box.
                            abkMenuStrip.Close();
                            deleteEntry(abkMenuStrip.Items[index].Text);
                            break;
                        }
                    }
                    else
                    {
                        // Only advances when the item is not selected; if nothing is selected the
                        // loop ends at the last item.
                        ++index;
                    }
                }
            }
        }

        private void abkMenuSiteName_KeyDown(object sender, KeyEventArgs e)
        {
            // Return in the name box saves under the typed name without clicking "Save As".
            if (e.KeyCode == Keys.Return)
            {
                abkMenuStrip.Close();
                saveEntry(abkMenuSiteName.Text);
            }
        }

        private void abkMenuSiteName_TextChanged(object sender, EventArgs e)
        {
            // For example, typing "Lab" makes the label "Save As Lab".
            abkMenuSave.Text = "Save As " + abkMenuSiteName.Text;
        }

        private void lbSite_SelectedIndexChanged(object sender, EventArgs e)
        {
            // single selection only for opening
            btnOK.Enabled = (bAllowOpen && lbSite.SelectedItems.Count == 1);
            // Delete accepts a multiple selection, while Open needs exactly one.
            btnDelete.Enabled = (lbSite.SelectedItems.Count > 0);
        }

        private void lbSite_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Reuses the button's click handler so keyboard and button follow one path.
                btnDelete.PerformClick();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lbSite.SelectedItems.Count > 0)
            {
                // Names are copied out first because refreshSiteList clears the items after
                // deleting.
                List<string> entriesToDelete = new List<string>();
                foreach (ListViewItem item in lbSite.SelectedItems)
                {
                    entriesToDelete.Add(item.Text);
                }

                // The list is rebuilt only when deleteEntries reports that the user confirmed.
                if(deleteEntries(entriesToDelete.ToArray()))
                {
                    refreshSiteList();
                }
            }
        }

        private void showAllEntries()
        {
            if (!Directory.Exists(AbkDirectory))
            {
                return;
            }
            // The list is filled before the modal dialog opens.
            refreshSiteList();

            // sort out selection
            if (ShowDialog() == DialogResult.OK)
            {
                // The OK button's DialogResult closes the dialog; an entry is loaded only when
                // exactly one row is still selected.
                if (lbSite.SelectedItems.Count == 1)
                {
                    loadEntry(lbSite.SelectedItems[0].Text);
                }
            }
        }

        /// <summary>
        /// Copy specified address book entry into the Settings file
        /// </summary>
        /// <param name="name">The name of Address Book entry (without path and extension)</param>
        /// <returns>True if file successfully copied</returns>
        private bool loadEntry(string name)
        {
            // An empty or null name does nothing and reports no error.
            if (name == null || name.Length == 0)
            {
                return false;
            }
            bool result = false;
            string errmsg = null;
            string path = Path.Combine(AbkDirectory, name + AbkExtension);

            try
            {
                // Restore checks the entry before anything is copied, so an unreadable file never
                // replaces the active settings.
                TpToolSettings tpSettings = TpToolSettings.Restore(path);
                if (tpSettings != null)
                {
                    // Overwrites the active settings file; Open is raised only after this copy
                    // succeeds.
                    File.Copy(path, UserDataFile, true);
                    if (this.Open != null)
                    {
                        this.Open(this, new OpenEventArgs(name));
                    }
                    result = true;
                }
                else
                {
                    errmsg = string.Format("Failed to load \"{0}\". {1}", name, "Invalid format.");
                }
            }
            catch (Exception e)
            {
                // Exceptions from Restore, the copy or an Open handler all end up in one error
                // message, and the method returns false.
                errmsg = string.Format("Failed to load \"{0}\". {1}", name, e.Message);
            }
            if (errmsg != null)
            {
                MessageBox.Show(errmsg, "Error");
            }
            return result;
        }

        /// <summary>
        /// Copy current Settings into an Address Book entry
        /// </summary>
        /// <param name="name">The name of the address book entry (without path or extension)</param>
        private void saveEntry(string name)
        {
            if (name == null || name.Length == 0)
            {
                return;
            }
            // The name goes straight into the file name, so it has to be a valid file name.
            string text, fileName = Path.Combine(AbkDirectory, name + AbkExtension);

            if (File.Exists(fileName))
            {
                text = string.Format("\"{0}\" already exists. Do you want to overwrite it?", name);
                // The dialog title reuses the menu label, for example "Save As Lab".
                if (MessageBox.Show(text, abkMenuSave.Text, MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
            }
            if (this.Save != null)
            {
                // The copy below reads UserDataFile as it is after the handlers have run.
                this.Save(this, new EventArgs());
                try
                {
                    File.Copy(UserDataFile, fileName, true);
                }
                catch (Exception e)
                {
                    text = string.Format("Failed to save \"{0}\". {1}", name, e.Message);
                    MessageBox.Show(text, "Error");
                }
            }
        }

        private bool deleteEntry(string name)
        {
            // Goes through deleteEntries so a single delete gets the same confirmation.
            return deleteEntries(new string[] { name });
        }

        private bool deleteEntries(string[] names)
        {
            string text;
            // One name gets a message that names it; two or more get a general message.
            if (names.Length == 1)
            {
                text = string.Format("Do you want to delete \"{0}\"?", names[0]);
            }
            else
            {
                text = "Do you want to delete the selected entries?";
            }
            if (MessageBox.Show(text, "Delete address book entries", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return false;
            }
            foreach (string name in names)
            {
                string fileName = Path.Combine(AbkDirectory, name + AbkExtension);
                // Names with no matching file are skipped silently.
                if (File.Exists(fileName))
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception e)
                    {
                        text = string.Format("Failed to delete \"{0}\". {1}", name, e.Message);
                        MessageBox.Show(text, "Error");
                        // After the first failure the remaining names are left alone.
                        break;
                    }
                }
            }
            // Returns true whenever the user confirmed, so the caller refreshes the list to show
            // which files are left.
            return true;
        }

        /// <summary>
        /// Appends Address Book entry to ListView
        /// </summary>
        /// <param name="file">The file name of Address Book entry</param>
        /// <param name="tpSettings">The restored Address Book entry</param>
        private void addEntry(string file, TpToolSettings tpSettings)
        {
            // The column order matches colName, colModel and colAddress as set up by the designer.
            ListViewItem item = lbSite.Items.Add(Path.GetFileNameWithoutExtension(file));
            item.SubItems.Add(modelDisplayString(tpSettings.model));
            item.SubItems.Add(addressDisplayString(tpSettings.addresses));
        }

        private string addressDisplayString(string[] addresses)
        {
            if (addresses == null || addresses.Length == 0)
            {
                return "";
            }
            // Joins the addresses with "; " and keeps empty slots, so {"a", "", "b"} gives "a; ;
            // b".
            string displayString = addresses[0];

            for (int i = 1; i < addresses.Length; ++i)
            {
                displayString += "; ";
                if (addresses[i] != null && addresses[i].Length > 0)
                {
                    displayString += addresses[i];
                }
            }
            return displayString;
        }

        private string modelDisplayString(TpModel model)
        {
            // Variants of one model share a single label; models not listed here show an empty
            // string.
            string displayString = "";
            switch (model)
            {
                case TpModel.Atx200:
                case TpModel.Atx200_1080:
                    displayString = "ATX 200";
                    break;
                case TpModel.Atx300:
                case TpModel.Atx300_1080:
                    displayString = "ATX 300";
                    break;
                case TpModel.Atx400:
                case TpModel.Atx400_1080:
                    displayString = "ATX 400";
                    break;
                case TpModel.Otx300_1080:
                    displayString = "OTX 300";
                    break;
                case TpModel.Otx100_1080:
                    displayString = "OTX 100";
                    break;
                case TpModel.Rpx200:
                case TpModel.Rpx200_Delta_768:
                case TpModel.Rpx200_1050:
                    displayString = "RPX HD 200";
                    break;
                case TpModel.Rpx400:
                case TpModel.Rpx400_Delta_768:
                case TpModel.Rpx400_1050:
                    displayString = "RPX HD 400";
                    break;
                case TpModel.Tpx204:
                case TpModel.Tpx204_1080:
                    displayString = "TPX HD 204M";
                    break;
                case TpModel.Tpx306:
                case TpModel.Tpx306_1080:
                    displayString = "TPX HD 306M";
                    break;
            }
            return displayString;
        }

        private void lbSite_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvColumnSorter.Order == SortOrder.Ascending)
                {
                    // A second click on the sorted column flips the direction; a click on another
                    // column starts ascending.
                    lvColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvColumnSorter.SortColumn = e.Column;
                lvColumnSorter.Order = SortOrder.Ascending;
            }
            // Re-sorts the existing items with the updated column and order.
            lbSite.Sort();
        }

        private void refreshSiteList()
        {
            lbSite.Items.Clear();
            // The pattern matches AbkExtension; unlike the popup, entries with no addresses are
            // still listed here.
            string[] entries = Directory.GetFiles(AbkDirectory, "*.xml");
            if (entries != null)
            {
                foreach (string file in entries)
                {
                    TpToolSettings tpSettings = TpToolSettings.Restore(file);
                    if (tpSettings != null)
                    {
                        addEntry(file, tpSettings);
                    }
                }
                if (lbSite.Items.Count > 0)
                {
                    // Selecting the first row fires SelectedIndexChanged, which enables Open and
                    // Delete when an entry exists.
                    lbSite.Items[0].Selected = true;
                }
            }
        }
    }
}
