/*
 * Runs a modal picker where radio buttons choose a telepresence model family and two
 * CheckedListBoxes, each held to one checked item, choose the people display and the content
 * display. When the form loads, the Model, People and Content values preselect the controls, and
 * the OK click writes the chosen values back to them. Checking a radio button refills the people
 * list for its family, and checking a people display refills the content list, keeping the earlier
 * content pick when the new list still offers it. The choices table turns a button plus a people
 * display into a TpModel, while MonitorStrings maps display text to a Monitor and back by array
 * position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TelepresenceTool
{
    public partial class FormModel : Form
    {
        // Multi-string delimiter
        private const string Delim = "|";

        /// <summary>
        /// Immutable row of the choices table: the model it yields, its radio button, the text
        /// given to that button on load, and the people display text that tells this model apart
        /// from the button's other variants.
        /// </summary>
        private class TpSelect
        {
            private TpModel _model;
            private string _name;
            private RadioButton _btn;
            private string _display;
            public TpSelect(TpModel model, RadioButton btn, string name, string display)
            {
                _model = model;
                _btn = btn;
                _name = name;
                _display = display;
            }
            public TpModel Model { get { return _model; } }
            public RadioButton Btn { get { return _btn; } }
            public string Name { get { return _name; } }
            public string Display { get { return _display; } }
        }

        /// <summary>
        /// Several rows share one button, one row per display variant. Each ATX 1080 model appears
        /// three times, so the DVI, VGA and Component 1080p displays all lead to the same model;
        /// btnOK_Click takes the first row matching both button and display.
        /// </summary>
        private TpSelect[] choices;
        /// <summary>
        /// Visit order for FormModel_Load; btnTpx104 has no row in choices, so the load hides it.
        /// </summary>
        private RadioButton[] buttons;

        /// <summary>
        /// People display lists per family; the first entry is the one checked whenever lbDisplay
        /// is refilled.
        /// </summary>
        private string[] rpxDisplays;
        private string[] tpxDisplays;
        private string[] atxDisplays;
        private string[] otxDisplays;

        /// <summary>
        /// Content lists; loadContentDisplays uses the legacy list for any 720p or 1024x768 people
        /// display, whatever the family.
        /// </summary>
        private string[] legacyContentDisplays;
        private string[] rpxContentDisplays;
        private string[] tpxContentDisplays;
        private string[] atxContentDisplays;
        private string[] otxContentDisplays;

        /// <summary>
        /// Read by FormModel_Load to check the matching button and replaced by btnOK_Click; a value
        /// matching no row leaves every button unchecked on load.
        /// </summary>
        private TpModel model = TpModel.Tpx306;
        public TpModel Model
        {
            get { return model; }
            set { model = value; }
        }

        private Monitor people = Monitor.DVI_1024x768;
        public Monitor People
        {
            get { return people; }
            set { people = value; }
        }

        /// <summary>
        /// An entry's position equals the integer value of the Monitor it names, because
        /// selectDisplay and getDisplay convert by cast, so entries must stay in enum order. One
        /// entry can hold several aliases joined by Delim, since different lists word the same
        /// output differently: index 4 covers "Widescreen - DVI 1280x720", "Widescreen - 720p" and
        /// "Plasma display 720p".
        /// </summary>
        private string[] MonitorStrings = {
            "Standard - VGA 1024x768",
            "Widescreen - VGA 1280x720",
            "Widescreen - VGA 1920x1080p",
            "Standard - DVI 1024x768" + Delim +
            "NEC or Panasonic projector 1024x768",
            "Widescreen - DVI 1280x720" + Delim +
            "Widescreen - 720p" + Delim +
            "Plasma display 720p",
            "Widescreen - DVI 1920x1080i",
            "Widescreen - DVI 1920x1080p" + Delim +
            "Widescreen - 1080p" + Delim +
            "Plasma display 1080p",
            "Delta projector 1400x1050",
            "Widescreen - Component YPbPr 1080p",
            "Delta projector 1024x768 (for 720p suite)"
        };

        /// <summary>
        /// Has no initializer, so it holds the enum's default value until a caller sets it.
        /// </summary>
        private Monitor content;
        public Monitor Content
        {
            get { return content; }
            set { content = value; }
        }

        private static char[] DelimChars = Delim.ToCharArray();

        public FormModel()
        {
            InitializeComponent();

            buttons  = new RadioButton[] { btnRpx200, btnRpx400, btnTpx104, btnTpx204, btnTpx306, btnAtx400, btnAtx300, btnAtx200, btnOtx300, btnOtx100 };
            choices = new TpSelect[]
            {
                new TpSelect(TpModel.Rpx200, btnRpx200, "RPX HD 200", "NEC or Panasonic projector 1024x768"),
                new TpSelect(TpModel.Rpx400, btnRpx400, "RPX HD 400", "NEC or Panasonic projector 1024x768"),
                new TpSelect(TpModel.Rpx200_Delta_768, btnRpx200, "RPX HD 200", "Delta projector 1024x768 (for 720p suite)"),
                new TpSelect(TpModel.Rpx400_Delta_768, btnRpx400, "RPX HD 400", "Delta projector 1024x768 (for 720p suite)"),

                new TpSelect(TpModel.Tpx204, btnTpx204, "TPX HD 204M", "Plasma display 720p"),
                new TpSelect(TpModel.Tpx306, btnTpx306, "TPX HD 306M", "Plasma display 720p"),

                new TpSelect(TpModel.Atx200, btnAtx200, "ATX 200", "Widescreen - 720p"),
                new TpSelect(TpModel.Atx300, btnAtx300, "ATX 300", "Widescreen - 720p"),
                new TpSelect(TpModel.Atx400, btnAtx400, "ATX 400", "Widescreen - 720p"),

                new TpSelect(TpModel.Rpx200_1050, btnRpx200, "RPX HD 200", "Delta projector 1400x1050"),
                new TpSelect(TpModel.Rpx400_1050, btnRpx400, "RPX HD 400", "Delta projector 1400x1050"),

                new TpSelect(TpModel.Tpx204_1080, btnTpx204, "TPX HD 204M", "Plasma display 1080p"),
                new TpSelect(TpModel.Tpx306_1080, btnTpx306, "TPX HD 306M", "Plasma display 1080p"),

                new TpSelect(TpModel.Atx200_1080, btnAtx200, "ATX 200", "Widescreen - DVI 1920x1080p"),
                new TpSelect(TpModel.Atx300_1080, btnAtx300, "ATX 300", "Widescreen - DVI 1920x1080p"),
                new TpSelect(TpModel.Atx400_1080, btnAtx400, "ATX 400", "Widescreen - DVI 1920x1080p"),

                new TpSelect(TpModel.Atx200_1080, btnAtx200, "ATX 200", "Widescreen - VGA 1920x1080p"),
                new TpSelect(TpModel.Atx300_1080, btnAtx300, "ATX 300", "Widescreen - VGA 1920x1080p"),
                new TpSelect(TpModel.Atx400_1080, btnAtx400, "ATX 400", "Widescreen - VGA 1920x1080p"),

                new TpSelect(TpModel.Atx200_1080, btnAtx200, "ATX 200", "Widescreen - Component YPbPr 1080p"),
                new TpSelect(TpModel.Atx300_1080, btnAtx300, "ATX 300", "Widescreen - Component YPbPr 1080p"),
                new TpSelect(TpModel.Atx400_1080, btnAtx400, "ATX 400", "Widescreen - Component YPbPr 1080p"),

                new TpSelect(TpModel.Otx300_1080, btnOtx300, "OTX 300", "Widescreen - 1080p"),
                new TpSelect(TpModel.Otx100_1080, btnOtx100, "OTX 100", "Widescreen - 1080p")
            };
            rpxDisplays = new string[] {
                "Delta projector 1400x1050",
                "Delta projector 1024x768 (for 720p suite)",
                "NEC or Panasonic projector 1024x768"
            };

            tpxDisplays = new string[] {
                "Plasma display 1080p",
                "Plasma display 720p"
            };

            atxDisplays = new string[] {
                "Widescreen - DVI 1920x1080p",
                "Widescreen - VGA 1920x1080p",
                "Widescreen - Component YPbPr 1080p",
                "Widescreen - 720p"
            };

            otxDisplays = new string[] {
                "Widescreen - 1080p"
            };

            legacyContentDisplays = new string[] {
                "Standard - VGA 1024x768"
            };

            tpxContentDisplays = new string[] {
                "Standard - VGA 1024x768",
                "Widescreen - DVI 1920x1080p"
            };

            rpxContentDisplays = new string[] {
                "Standard - VGA 1024x768",
                "Widescreen - DVI 1920x1080p"
            };

            atxContentDisplays = new string[] {
                "Standard - VGA 1024x768",
                "Standard - DVI 1024x768",
                "Widescreen - VGA 1280x720",
                "Widescreen - DVI 1280x720",
                "Widescreen - VGA 1920x1080p",
                "Widescreen - DVI 1920x1080i",
                "Widescreen - DVI 1920x1080p"
            };

            otxContentDisplays = new string[] {
                "Widescreen - DVI 1920x1080p"
            };
        }

        /// <summary>
        /// Setting Checked on a button raises its CheckedChanged handler, which fills lbDisplay,
        /// checks item 0 and loads the content list, so the lists exist by the time bCheck is acted
        /// on. selectDisplay then moves the people check to the stored monitor before the stored
        /// content monitor is checked.
        /// </summary>
        private void FormModel_Load(object sender, EventArgs e)
        {
            foreach (RadioButton btn in buttons) {
                bool bShow = false;
                bool bCheck = false;
                string name = "";
                foreach (TpSelect obj in choices)
                {
                    // All rows of one button share a name, so name comes out the same whichever
                    // row is seen last; the scan stops at the row whose model matches.
                    if (btn == obj.Btn)
                    {
                        bShow = true;
                        name = obj.Name;
                        if (model == obj.Model)
                        {
                            bCheck = true;
                            break;
                        }
                    }
                }

                btn.Visible = bShow;
                btn.Checked = bCheck;
                btn.Text = name;
                // Only the button whose row matched model gets here.
                if (btn.Checked)
                {
                    selectDisplay(lbDisplay, people);

                    // Reloads the content list for the people display now checked; when the list
                    // already matches, compare leaves it and its check alone.
                    loadContentDisplays((string)lbDisplay.Items[lbDisplay.CheckedIndices[0]]);
                    selectDisplay(lbContDisplay, content);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Each list has exactly one checked item once filled, because lbDisplay_ItemCheck
            // refuses to uncheck.
            string strPeople = (string)lbDisplay.Items[lbDisplay.CheckedIndices[0]];
            string strContent = (string)lbContDisplay.Items[lbContDisplay.CheckedIndices[0]];

            // Example: ATX 300 with "Widescreen - VGA 1920x1080p" hits the Atx300_1080 row, and
            // people becomes (Monitor)2. If no row matches, the properties keep their old values
            // while btnOK's DialogResult still closes the form with OK.
            foreach (TpSelect obj in choices) {
                if (obj.Btn.Checked && obj.Display.Equals(strPeople))
                {
                    model = obj.Model;
                    people = getDisplay(strPeople);
                    content = getDisplay(strContent);
                    return;
                }
            }
        }

        /// <summary>
        /// Set while this handler unchecks the old item itself, so the veto below does not undo
        /// that change.
        /// </summary>
        private bool bUpdatingChecks = false;
        /// <summary>
        /// Makes each CheckedListBox act like a radio group. ItemCheck fires before the state
        /// changes, so CheckedIndices still lists the old item and Items[e.Index] is the one being
        /// checked.
        /// </summary>
        private void lbDisplay_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (bUpdatingChecks)
                return;
            // Vetoes a click that would clear the only checked item.
            if (e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked) {
                e.NewValue = CheckState.Checked;
                return;
            }

            if (e.CurrentValue == CheckState.Unchecked && e.NewValue == CheckState.Checked)
            {
                CheckedListBox obj = (CheckedListBox)sender;
                // Count is zero right after a list is cleared and refilled, so the first
                // SetItemChecked on a new list unchecks nothing and reloads nothing; callers then
                // call loadContentDisplays themselves.
                if (obj.CheckedIndices.Count > 0)
                {
                    bUpdatingChecks = true;
                    obj.SetItemCheckState(obj.CheckedIndices[0], CheckState.Unchecked);
                    bUpdatingChecks = false;

                    // Only changes to the people display drive the content list; lbContDisplay
                    // shares this handler.
                    if (sender == lbDisplay)
                        loadContentDisplays((string)lbDisplay.Items[e.Index]);
                }
            }
        }

        /// <summary>
        /// Returns 0 when both hold the same strings in the same order, otherwise -1; callers use
        /// it to skip a refill, which would drop the current check.
        /// </summary>
        private int compare(string[] strList, CheckedListBox.ObjectCollection items)
        {
            if (strList.Length != items.Count)
                return -1;
            for (int i = 0; i < strList.Length; i++)
            {
                if (strList[i] != (string)items[i])
                    return -1;
            }
            return 0;
        }

        private void btnRpx_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires on the button losing its check, so only the newly checked
            // button acts.
            if (((RadioButton)sender).Checked)
            {
                if (compare(rpxDisplays, lbDisplay.Items) != 0)
                {
                    lbDisplay.Items.Clear();
                    lbDisplay.Items.AddRange(rpxDisplays);
                    lbDisplay.SetItemChecked(0, true);
                    loadContentDisplays((string)lbDisplay.Items[0]);
                }
            }
        }

        private void btnTpx_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by the TPX, ATX and OTX buttons; the family comes from which button is
            // checked, not from sender, and btnTpx104 falls through to the TPX list.
            if (((RadioButton)sender).Checked)
            {
                string[] arr;
                if (btnAtx200.Checked || btnAtx300.Checked || btnAtx400.Checked)
                    arr = atxDisplays;
                else if (btnOtx300.Checked || btnOtx100.Checked)
                    arr = otxDisplays;
                else
                    arr = tpxDisplays;
                if (compare(arr, lbDisplay.Items) != 0)
                {
                    lbDisplay.Items.Clear();
                    lbDisplay.Items.AddRange(arr);
                    lbDisplay.SetItemChecked(0, true);
                    loadContentDisplays((string)lbDisplay.Items[0]);
                }
                else
                {
                    // When the people list is unchanged, as when moving between buttons of one
                    // family, the current people check stays and only the content list is
                    // recomputed for it.
                    loadContentDisplays((string)lbDisplay.Items[lbDisplay.CheckedIndices[0]]);
                }
            }
        }

        /// <summary>
        /// Example: "Plasma display 720p" selects the legacy list, while "Plasma display 1080p"
        /// with a TPX button selects tpxContentDisplays.
        /// </summary>
        private void loadContentDisplays(string display) {
            string[] arr = null;
            if (display.Equals("NEC or Panasonic projector 1024x768") || display.Equals("Delta projector 1024x768 (for 720p suite)") || display.Equals("Plasma display 720p") || display.Equals("Widescreen - 720p"))
            {
                arr = legacyContentDisplays;
            }
            else if (btnAtx300.Checked || btnAtx200.Checked || btnAtx400.Checked)
            {
                arr = atxContentDisplays;
            }
            else if (btnOtx300.Checked || btnOtx100.Checked)
            {
                arr = otxContentDisplays;
            }
            else if (btnRpx200.Checked || btnRpx400.Checked)
            {
                arr = rpxContentDisplays;
            }
            else
            {
                arr = tpxContentDisplays;
            }
            if (compare(arr, lbContDisplay.Items) != 0)
            {
                // Keeps the earlier pick when possible: "Widescreen - DVI 1920x1080p" stays
                // checked at index 6 of atxContentDisplays, but switching to the legacy list gives
                // IndexOf -1, so index 0 is checked.
                string selStr = null;
                if (lbContDisplay.CheckedIndices.Count > 0)
                    selStr = (string)lbContDisplay.Items[lbContDisplay.CheckedIndices[0]];

                lbContDisplay.Items.Clear();
                lbContDisplay.Items.AddRange(arr);

                int nChecked = 0;
                if (selStr != null)
                {
                    nChecked = lbContDisplay.Items.IndexOf(selStr);
                    if (nChecked < 0)
                        nChecked = 0;
                }
                lbContDisplay.SetItemChecked(nChecked, true);
            }

        }

        /// <summary>
        /// Checks the first alias of the monitor's entry found in the list, and the move goes
        /// through lbDisplay_ItemCheck. Example: (Monitor)6 against tpxDisplays matches "Plasma
        /// display 1080p" at index 0. An unmatched or out-of-range monitor falls back to item 0, so
        /// the list must hold at least one item.
        /// </summary>
        private void selectDisplay(CheckedListBox listBox, Monitor monitor)
        {
            if ((int)monitor < MonitorStrings.Length) {
                string[] arrMon = MonitorStrings[(int)monitor].Split(DelimChars);
                foreach (string str in arrMon)
                {
                    int nItem = listBox.Items.IndexOf(str);
                    if (nItem >= 0)
                    {
                        listBox.SetItemChecked(nItem, true);
                        return;
                    }
                }
            }

            // default to first item if none are selected
            listBox.SetItemChecked(0, true);
        }

        /// <summary>
        /// Reverse of selectDisplay: returns (Monitor)i for an entry whose aliases include str, or
        /// Monitor.VGA_1024x768 if none do. Example: "Plasma display 1080p" yields (Monitor)6. The
        /// break leaves only the alias loop, so every entry is scanned, and an alias listed twice
        /// would resolve to the later entry.
        /// </summary>
        private Monitor getDisplay(string str)
        {
            Monitor monitor = Monitor.VGA_1024x768;
            bool bFound = false;
            for (int i = 0; !bFound && i < MonitorStrings.Length; i++)
            {
                string[] arrMon = MonitorStrings[i].Split(DelimChars);
                foreach (string str1 in arrMon)
                {
                    if (str.Equals(str1))
                    {
                        monitor = (Monitor)i;
                        break;
                    }
                }
            }
            return monitor;
        }
    }
}
