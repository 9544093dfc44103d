/*
 * Turns a button into an auto-repeat control: a mouse press raises Click at once and starts a
 * timer that raises it again on each tick while the cursor stays inside the button, and releasing
 * or moving off stops the repeats.
 */
using System;
using System.Windows.Forms;

namespace BraleVo
{
    public class RemoteControlButton : Button
    {
        /// <summary>
        /// Raised only by this class, on press and on timer ticks.
        /// </summary>
        public event EventHandler Click;
        private Timer timer;

        public RemoteControlButton():base()
        {
            this.MouseDown += new MouseEventHandler(RemoteButton_MouseDown);
            this.MouseUp += new MouseEventHandler(RemoteButton_MouseUp);

            timer = new Timer();
            timer.Interval = 150;
            timer.Tick += new EventHandler(timer_Tick);
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates, so it is converted before being tested
            // against the client area.
            System.Drawing.Point mousePos = this.PointToClient(Cursor.Position);
            if (this.ClientRectangle.Contains(mousePos))
            {
                Click(this, new MouseEventArgs(MouseButtons.Left, 1, mousePos.X,mousePos.Y, 0));                
            }
            else
                timer.Stop();
        }

        void RemoteButton_MouseUp(object sender, MouseEventArgs e)
        {
            timer.Stop();
        }

        void RemoteButton_MouseDown(object sender, MouseEventArgs e)
        {
            // With no subscribers, nothing is raised and the timer never starts.
            if (Click != null)
            {
                timer.Start();
                Click(this, new MouseEventArgs(MouseButtons.Left, 1, e.X, e.Y, 0));
            }
        }
    }
}
