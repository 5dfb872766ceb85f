/*
 * Start window with two buttons. 直播 opens LandLive and 录制 opens Desktop. Each button first hands
 * over yinpinshebei, then hides this form. Form1 is the main form of Application.Run, so hiding it
 * keeps the message loop alive until a later window calls Application.Exit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PRINOVIO_ToolCom;

namespace JalviNo
{
    public class Form1 : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button button1;
        private Button button2;

        /// <summary>
        /// Shared static logger that other code reaches as Form1.log.
        /// </summary>
        public static Log log = new Log();
        public Form1()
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
            this.button2 = new Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.button1.Location = new Point(30, 30);
            this.button1.Name = "button1";
            this.button1.Size = new Size(120, 60);
            this.button1.TabIndex = 0;
            this.button1.Text = "直播";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.button2.Location = new Point(180, 30);
            this.button2.Name = "button2";
            this.button2.Size = new Size(120, 60);
            this.button2.TabIndex = 1;
            this.button2.Text = "录制";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(330, 120);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "JalviNo";
            this.ResumeLayout(false);
        }

        //配置了麦克风才录音
        private bool yinpinshebei
        {
            // Reread from config.ini on every get, so a changed audio setting applies on the next
            // click. An empty or missing key gives false.
            get { return ConfigHelper.GetAppSettings("audio", "ffmpeg") != ""; }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            LandLive landLive = new LandLive();
            // Must be set before Show for the value to reach LandLive.
            landLive.yinpinshebei = this.yinpinshebei;
            // Closing the main form would end Application.Run, so Form1 is only hidden.
            this.Hide();
            landLive.Show();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Desktop desktop = new Desktop();
            // Desktop only forwards this value to the Screenshot it opens.
            desktop.yinpinshebei = this.yinpinshebei;
            this.Hide();
            desktop.Show();
        }
    }
}
