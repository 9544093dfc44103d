/*
 * Lists the saved speed dials, calls the selected one at the chosen speed, hangs up, and shows
 * each codec's call state from the controller's call events. Initialize reloads the list from the
 * user data folder each time it runs and subscribes to call events once per controller. Load
 * returns null on any read or parse failure, which leaves the list empty.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TelepresenceTool
{
    /// <summary>
    /// Calls the room's codecs to a speed-dial entry (one address per codec) and hangs up; shows
    /// the call status of each codec. The speed dials are the SpeedDialList in SpeedDial.xml of
    /// the user's data folder.
    /// </summary>
    public class CallsPage : TpPage
    {
        public const string SpeedDialFileName = "SpeedDial.xml";

        private ListBox lbSpeedDial = new ListBox();
        private ComboBox cbSpeed = new ComboBox();
        private Button btnCall = new Button();
        private Button btnHangup = new Button();
        private Label[] lbStatus = new Label[4];
        private TpController tpctrl;

        public CallsPage()
        {
            lbSpeedDial.SetBounds(15, 15, 300, 220);
            lbSpeedDial.Name = "lbSpeedDial";
            cbSpeed.SetBounds(330, 15, 100, 21);
            cbSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSpeed.Name = "cbSpeed";
            btnCall.Text = "Call";
            btnCall.SetBounds(330, 50, 100, 26);
            btnCall.Name = "btnCall";
            btnHangup.Text = "Hang up";
            btnHangup.SetBounds(330, 85, 100, 26);
            btnHangup.Name = "btnHangup";
            // Speeds offered for the call, passed on as text; 4096 is preselected.
            cbSpeed.Items.AddRange(new object[] { "512", "1024", "2048", "4096", "6144" });
            cbSpeed.SelectedItem = "4096";
            btnCall.Click += new EventHandler(btnCall_Click);
            btnHangup.Click += delegate { if (tpctrl != null) tpctrl.Hangup(); };
            Controls.AddRange(new Control[] { lbSpeedDial, cbSpeed, btnCall, btnHangup });
            for (int i = 0; i < lbStatus.Length; i++)
            {
                lbStatus[i] = new Label();
                lbStatus[i].SetBounds(450, 15 + 22 * i, 180, 20);
                lbStatus[i].Name = "lbStatus" + (i + 1);
                Controls.Add(lbStatus[i]);
            }
        }

        public override void Initialize(TpController tp, TpModel model)
        {
            // Subscribing only when the controller changes keeps repeated Initialize calls from
            // adding the handler twice and showing each event more than once.
            if (tpctrl != tp)
                tp.OnCallEvent += new TpController.CallEvent(tp_OnCallEvent);
            tpctrl = tp;
            for (int i = 0; i < lbStatus.Length; i++)
                lbStatus[i].Text = i < tp.NumCodecs ? "Codec " + (i + 1) + ": disconnected" : "";
            lbSpeedDial.Items.Clear();
            SpeedDialList list = Load(Path.Combine(Dratavia.vertical.log.getUserDataPath(), SpeedDialFileName));
            // A missing file, a bad file or a file without entries leaves the list empty.
            if (list != null && list.List != null)
                lbSpeedDial.Items.AddRange(list.List);
        }

        /// <summary>
        /// The speed dials in file, or null when it is missing or bad.
        /// </summary>
        public static SpeedDialList Load(string file)
        {
            try
            {
                using (FileStream f = File.OpenRead(file))
                    return (SpeedDialList)new XmlSerializer(typeof(SpeedDialList)).Deserialize(f);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void btnCall_Click(object sender, EventArgs e)
        {
            // The cast with as yields null when nothing is selected, and the click does nothing
            // then.
            SpeedDialEntry entry = lbSpeedDial.SelectedItem as SpeedDialEntry;
            if (tpctrl == null || entry == null)
                return;
            try
            {
                tpctrl.Call(entry, (string)cbSpeed.SelectedItem);
            }
            catch (Exception ex)
            {
                // A failing call is reported in a message box, not thrown out of the click
                // handler.
                MessageBox.Show("Unable to call " + entry.name + ": " + ex.Message);
            }
        }

        private void tp_OnCallEvent(object sender, TpController.CallEventArgs ev)
        {
            // Call events can arrive on another thread; the handler reposts itself to the UI
            // thread before touching the labels.
            if (InvokeRequired)
            {
                BeginInvoke(new TpController.CallEvent(tp_OnCallEvent), sender, ev);
                return;
            }
            // Codec numbers outside 0 to 3 have no label and are dropped.
            if (ev.num >= 0 && ev.num < lbStatus.Length)
                lbStatus[ev.num].Text = "Codec " + (ev.num + 1) + ": " + ev.Status + " " + ev.Addr;
        }
    }
}
