/*
 * A one-button window that starts region selection for recording. Clicking creates a Screenshot
 * overlay marked "fill", passes on yinpinshebei, hides this form and shows the overlay. Closing
 * this form ends the whole application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalviNo
{
    public class Desktop : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button button1;

        /// <summary>
        /// Set by the creator before Show; it is only forwarded to Screenshot.
        /// </summary>
        public bool yinpinshebei;
        public Desktop()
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
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.button1.Location = new Point(30, 30);
            this.button1.Name = "button1";
            this.button1.Size = new Size(140, 60);
            this.button1.TabIndex = 0;
            this.button1.Text = "区域录制";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // Desktop
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(200, 120);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Desktop";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "录制";
            this.FormClosed += new FormClosedEventHandler(this.Desktop_FormClosed);
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Screenshot screenshot = new Screenshot();
            // "fill" separates this path from the "live" path that Live starts.
            screenshot.winname = "fill";
            screenshot.yinpinshebei = yinpinshebei;
            // Hidden rather than closed, so Desktop_FormClosed does not exit the application.
            this.Hide();
            screenshot.Show();
        }

        private void Desktop_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Form1 stays hidden as the main form of Application.Run, so only Exit ends the
            // message loop.
            Application.Exit();
        }
    }
}
