/*
 * Full-screen, half-transparent, topmost overlay for choosing a screen area. A left-button drag
 * draws a red rectangle. Releasing the button opens Regionals with the rectangle in screen
 * coordinates, plus winname, live, roomid, lz and yinpinshebei passed through unchanged. The
 * overlay then hides itself and passes a reference to itself along. The creator must set these
 * fields before Show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PRINOVIO_Live;

namespace JalviNo
{
    //全屏半透明窗口，拖出要直播或录制的区域
    public class Screenshot : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// "fill" when opened from Desktop, "live" when opened from Live.
        /// </summary>
        public string winname;
        /// <summary>
        /// Null when opened from Desktop.
        /// </summary>
        public Live live;
        public string roomid;
        public bool lz = false;
        public bool yinpinshebei;
        /// <summary>
        /// Client coordinates of the last mouse-down.
        /// </summary>
        private Point start;
        /// <summary>
        /// Stays empty until a left-button drag or release updates it.
        /// </summary>
        private Rectangle rect;
        public Screenshot()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Bounds come from the primary screen only, so selection covers that monitor alone; the
        /// Manual start position keeps those bounds as set.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Screenshot
            // 
            this.BackColor = Color.Black;
            this.Bounds = Screen.PrimaryScreen.Bounds;
            this.Cursor = Cursors.Cross;
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Screenshot";
            this.Opacity = 0.5D;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "选择区域";
            this.TopMost = true;
            this.MouseDown += new MouseEventHandler(this.Screenshot_MouseDown);
            this.MouseMove += new MouseEventHandler(this.Screenshot_MouseMove);
            this.MouseUp += new MouseEventHandler(this.Screenshot_MouseUp);
            this.Paint += new PaintEventHandler(this.Screenshot_Paint);
            this.ResumeLayout(false);
        }

        private void Screenshot_MouseDown(object sender, MouseEventArgs e)
        {
            // Any mouse button records the start point.
            start = e.Location;
        }

        private void Screenshot_MouseMove(object sender, MouseEventArgs e)
        {
            // Only left-button moves resize the rectangle.
            if (e.Button != MouseButtons.Left) return;
            // Min and Abs normalise a drag in any direction; for example, dragging from (300,200)
            // to (100,50) gives x 100, y 50, width 200, height 150.
            rect = new Rectangle(Math.Min(start.X, e.X), Math.Min(start.Y, e.Y), Math.Abs(e.X - start.X), Math.Abs(e.Y - start.Y));
            // Triggers a repaint; double buffering keeps the redraw from flickering.
            Invalidate();
        }

        private void Screenshot_Paint(object sender, PaintEventArgs e)
        {
            // Draws the outline only; the area inside stays dimmed.
            e.Graphics.DrawRectangle(Pens.Red, rect);
        }

        private void Screenshot_MouseUp(object sender, MouseEventArgs e)
        {
            // Applies the release point, so a press and release with no move in between still
            // gives a rectangle; a non-left release leaves it unchanged.
            Screenshot_MouseMove(sender, e);
            Regionals regionals = new Regionals();
            // Adds the form's Left and Top to turn client coordinates into screen coordinates.
            regionals.x = rect.X + Left;
            regionals.y = rect.Y + Top;
            regionals.width = rect.Width;
            regionals.height = rect.Height;
            regionals.screenshot = this;
            regionals.winname = winname;
            regionals.live = live;
            regionals.roomid = roomid;
            regionals.lz = lz;
            regionals.yinpinshebei = yinpinshebei;
            // Hidden before Regionals appears, so the overlay no longer covers the screen.
            this.Hide();
            regionals.Show();
        }
    }
}
