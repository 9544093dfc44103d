/*
 * Builds the calibration frame and the seat layouts of the rooms. CalibrationModel holds a status
 * label, a progress bar and a room list that only the RPX200 and RPX400 models show; when the user
 * picks a room, OnRoomModelChangedEvent is raised with that room's name. CalibrationLayout puts
 * one button per seat on the room picture, and a click raises OnStartCalibrateEvent with that
 * seat's number. The subclasses only fix how many seats a room has.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelepresenceTool
{
    /// <summary>
    /// Frame of the ceiling-microphone calibration: status line, progress bar and, for the RPX
    /// rooms, the choice of room variant. The seat layout of the room is added to its controls.
    /// </summary>
    public class CalibrationModel : UserControl
    {
        public class roomModelChangeEventArgs : EventArgs
        {
            private string _roomModel;
            public roomModelChangeEventArgs(string roomModel) { _roomModel = roomModel; }
            /// <summary>RPX204, RPX208, RPX210, RPX408 or RPX418.</summary>
            public string RoomModel { get { return _roomModel; } }
        }
        public delegate void roomModelChangeEvent(object sender, roomModelChangeEventArgs ev);

        public class startCalibrationEventArgs : EventArgs
        {
            private string _seatNumber;
            public startCalibrationEventArgs(string seatNumber) { _seatNumber = seatNumber; }
            /// <summary>The seat, numbered from 1.</summary>
            public string SeatNumber { get { return _seatNumber; } }
        }
        public delegate void startCalibrationEvent(object sender, startCalibrationEventArgs ev);

        public event roomModelChangeEvent OnRoomModelChangedEvent;

        public Label lbCalibStatus = new Label();
        public ProgressBar calibrationProgressBar = new ProgressBar();
        private ComboBox cbRoom = new ComboBox();
        /// <summary>
        /// Set while Initialize fills the list, so that its own selection raises no room change.
        /// </summary>
        private bool loading;

        public CalibrationModel()
        {
            lbCalibStatus.SetBounds(10, 8, 400, 20);
            lbCalibStatus.Name = "lbCalibStatus";
            calibrationProgressBar.SetBounds(420, 8, 180, 16);
            calibrationProgressBar.Style = ProgressBarStyle.Marquee;
            // The marquee starts at speed 0; callers can set a speed through the public field.
            calibrationProgressBar.MarqueeAnimationSpeed = 0;
            calibrationProgressBar.Name = "calibrationProgressBar";
            cbRoom.SetBounds(420, 32, 180, 21);
            cbRoom.DropDownStyle = ComboBoxStyle.DropDownList;
            cbRoom.Name = "cbRoom";
            cbRoom.Visible = false;
            Size = new Size(620, 330);
            Controls.AddRange(new Control[] { lbCalibStatus, calibrationProgressBar, cbRoom });
            cbRoom.SelectedIndexChanged += delegate
            {
                // Without the loading test, Initialize's own selection would be reported as a
                // change; the null test covers a frame that nobody listens to.
                if (!loading && OnRoomModelChangedEvent != null)
                    OnRoomModelChangedEvent(this, new roomModelChangeEventArgs((string)cbRoom.SelectedItem));
            };
        }

        /// <summary>
        /// Offers the RPX room variants, the model's own (RPX204 or RPX408) selected at start.
        /// </summary>
        public void Initialize(AudioPage.Itp_Model model)
        {
            loading = true;
            cbRoom.Items.Clear();
            // Only the RPX200 and RPX400 models get the list; for any other model it stays hidden
            // and empty.
            cbRoom.Visible = model == AudioPage.Itp_Model.RPX200 || model == AudioPage.Itp_Model.RPX400;
            if (cbRoom.Visible)
            {
                cbRoom.Items.AddRange(new object[] { "RPX204", "RPX208", "RPX210", "RPX408", "RPX418" });
                // Setting SelectedItem fires SelectedIndexChanged, which loading mutes.
                cbRoom.SelectedItem = model == AudioPage.Itp_Model.RPX200 ? "RPX204" : "RPX408";
            }
            loading = false;
        }
    }

    /// <summary>
    /// A room's seat layout: the room picture with one button a seat. A click starts the
    /// calibration of that seat.
    /// </summary>
    public class CalibrationLayout : UserControl
    {
        public event CalibrationModel.startCalibrationEvent OnStartCalibrateEvent;
        /// <summary>The seat buttons; seat n is seatList[n-1].</summary>
        public System.Collections.Generic.List<Button> seatList = new System.Collections.Generic.List<Button>();
        protected Panel panel1 = new Panel();
        /// <summary>
        /// Number of seat buttons Initialize makes, fixed by the subclass.
        /// </summary>
        private int seats;

        protected CalibrationLayout(int seats)
        {
            this.seats = seats;
            panel1.SetBounds(0, 0, 600, 270);
            panel1.BackgroundImageLayout = ImageLayout.Stretch;
            Location = new Point(10, 56);
            Size = new Size(600, 270);
            Controls.Add(panel1);
        }

        /// <summary>
        /// Lays out the seats; a room picture already set by a subclass is kept.
        /// </summary>
        public virtual void Initialize()
        {
            // Null means no subclass picture, so the shared room picture fills in.
            if (panel1.BackgroundImage == null)
                panel1.BackgroundImage = Properties.Resources.Room;
            // Rows hold at most six seats: 18 seats give perRow 6, and 4 seats give one row of 4.
            int perRow = Math.Min(seats, 6);
            // Starting at seatList.Count means a repeated Initialize adds no duplicate buttons.
            for (int i = seatList.Count; i < seats; i++)
            {
                // seat is a fresh local in each pass, so each button's handler reports its own
                // number.
                string seat = (i + 1).ToString();
                Button b = new Button();
                b.Text = seat;
                b.Name = "btnSeat" + seat;
                b.FlatStyle = FlatStyle.Flat;
                // Seat i sits at column i % perRow and row i / perRow, 95 by 70 pixels apart: seat
                // 8 of 10 (i = 7, perRow 6) lands at x 115, y 110.
                b.SetBounds(20 + (i % perRow) * 95, 40 + (i / perRow) * 70, 60, 40);
                b.FlatAppearance.BorderSize = 0;
                b.Click += delegate
                {
                    if (OnStartCalibrateEvent != null)
                        OnStartCalibrateEvent(this, new CalibrationModel.startCalibrationEventArgs(seat));
                };
                seatList.Add(b);
                panel1.Controls.Add(b);
            }
        }
    }

    /// <summary>
    /// Seats per room: four for RPX204, eight for RPX208 and RPX408, and ten, eighteen and six for
    /// the rest.
    /// </summary>
    public class CalibrationRpx204 : CalibrationLayout { public CalibrationRpx204() : base(4) { } }
    public class CalibrationRpx208 : CalibrationLayout { public CalibrationRpx208() : base(8) { } }
    public class CalibrationRpx210 : CalibrationLayout { public CalibrationRpx210() : base(10) { } }
    public class CalibrationRpx408 : CalibrationLayout { public CalibrationRpx408() : base(8) { } }
    public class CalibrationRpx418 : CalibrationLayout { public CalibrationRpx418() : base(18) { } }
    public class CalibrationOtx300 : CalibrationLayout { public CalibrationOtx300() : base(6) { } }
}
