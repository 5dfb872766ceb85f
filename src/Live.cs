/*
 * Status window shown after login. Its public fields are filled by the creator before Show and
 * displayed on Load. The button minimises the window and opens a Screenshot overlay in "live" mode
 * with a back-reference to this form, roomid, lz and yinpinshebei. Regional is the callback that
 * records the roomid and shows an "ended" message once a region live finishes. Closing this window
 * exits the application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalviNo;

namespace PRINOVIO_Live
{
    public class Live : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private Button button1;

        /// <summary>
        /// Forwarded to Screenshot; lzs is only the text shown for it.
        /// </summary>
        public bool lz = false;
        public bool yinpinshebei;
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        public string[] obj;
        public string bookname;
        public string teacher;
        public string starttime;
        public string userid;
        public string roomid;
        public string lzs;
        public Live()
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

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(456, 110);
            this.label1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.ForeColor = Color.Red;
            this.label2.Location = new Point(12, 136);
            this.label2.Name = "label2";
            this.label2.Size = new Size(340, 21);
            this.label2.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.button1.Location = new Point(368, 130);
            this.button1.Name = "button1";
            this.button1.Size = new Size(100, 28);
            this.button1.TabIndex = 2;
            this.button1.Text = "区域直播";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // Live
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(480, 170);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Live";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "直播";
            this.FormClosed += new FormClosedEventHandler(this.Live_FormClosed);
            this.Load += new EventHandler(this.Live_Load);
            this.ResumeLayout(false);
        }

        private void Live_Load(object sender, EventArgs e)
        {
            // Built once on Load, so the fields must be set before the first Show; later changes
            // are not displayed.
            label1.Text = "课程：" + bookname + "\n教师：" + teacher + "\n开课时间：" + starttime + "\n是否录制：" + lzs;
            // Starts with no status message.
            label2.Text = "";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Screenshot screenshot = new Screenshot();
            screenshot.winname = "live";
            // Back-reference so the region flow can later call Regional on this form.
            screenshot.live = this;
            screenshot.roomid = roomid;
            screenshot.lz = lz;
            screenshot.yinpinshebei = yinpinshebei;
            // Minimised rather than hidden or closed, so the window stays open and Live_FormClosed
            // does not exit the application.
            this.WindowState = FormWindowState.Minimized;
            screenshot.Show();
        }

        //区域直播返回后回到直播状态
        public void Regional(string roomid)
        {
            // Stores the passed roomid, so the next region live uses it.
            this.roomid = roomid;
            // The red status line keeps this message until it is replaced.
            label2.Text = "课码 " + roomid + " 的区域直播已结束";
        }

        private void Live_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Also ends the hidden Form1 and any other hidden forms, which would otherwise keep
            // the process running.
            Application.Exit();
        }
    }
}
