/*
 * Shows a borderless, topmost frame whose white background is made transparent, so the area
 * beneath stays visible while four corner images blink via timer2. Start builds an ffmpeg command
 * from the frame's position and size through FfmpegEXE.Fulllive, runs it through the shared static
 * main and keeps the returned value in fulllive; timer1 then shows elapsed time in label1. End and
 * return both pass fulllive to main.EndFFmpeg2 when it is non-zero. Return also goes back either
 * to the live form or to a new Desktop form, depending on winname. x, y, width, height and
 * screenshot must be set before the form loads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using System.IO;
using System.Windows.Forms;
using System.Threading;
using PRINOVIO_ToolCom;
using PRINOVIO_Live;


namespace JalviNo
{
    public class Regionals : Form
    {
        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox4;
        private PictureBox pt_start;
        private PictureBox pt_end;
        private PictureBox pt_return;
        private Panel panel1;
        private Label label1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;

        public PRINOVIO_Live.Live live;
        /// <summary>
        /// Static, so the value from the latest start is shared by every Regionals instance; 0
        /// means no recording has been started.
        /// </summary>
        private static int fulllive = 0;
        //表示全屏录制状态
        private static string path = AppDomain.CurrentDomain.BaseDirectory.Substring(0, AppDomain.CurrentDomain.BaseDirectory.LastIndexOf(Path.DirectorySeparatorChar));
        /// <summary>
        /// BaseDirectory ends in a separator, so path drops it and this takes the parent folder: a
        /// base of X:\a\bin\ gives path X:\a\bin and exeFileName X:\a\. Recordings go under
        /// OutVideo\录制 there.
        /// </summary>
        public static string exeFileName = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar;
        public bool lz = false;
        /// <summary>
        /// Button-state images are loaded from this folder on each state change.
        /// </summary>
        public static string urlimg = Application.StartupPath + Path.DirectorySeparatorChar + "img" + Path.DirectorySeparatorChar;
        public string roomid;

        public Regionals()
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Regionals));
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.pictureBox3 = new PictureBox();
            this.pictureBox4 = new PictureBox();
            this.pt_start = new PictureBox();
            this.pt_end = new PictureBox();
            this.pt_return = new PictureBox();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pt_start)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pt_end)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pt_return)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(-1, -2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(76, 59);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new Point(489, -1);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(76, 59);
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pictureBox3.Image = ((Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new Point(-1, 287);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(76, 74);
            this.pictureBox3.TabIndex = 2;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.pictureBox4.Image = ((Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new Point(489, 287);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new Size(76, 74);
            this.pictureBox4.TabIndex = 3;
            this.pictureBox4.TabStop = false;
            // 
            // pt_start
            // 
            this.pt_start.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.pt_start.Cursor = Cursors.Hand;
            this.pt_start.Image = ((Image)(resources.GetObject("pt_start.Image")));
            this.pt_start.Location = new Point(397, 363);
            this.pt_start.Name = "pt_start";
            this.pt_start.Size = new Size(49, 29);
            this.pt_start.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pt_start.TabIndex = 7;
            this.pt_start.TabStop = false;
            this.pt_start.Click += new EventHandler(this.pt_start_Click);
            // 
            // pt_end
            // 
            this.pt_end.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.pt_end.Cursor = Cursors.Hand;
            this.pt_end.Enabled = false;
            this.pt_end.Location = new Point(452, 363);
            this.pt_end.Name = "pt_end";
            this.pt_end.Size = new Size(49, 29);
            this.pt_end.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pt_end.TabIndex = 8;
            this.pt_end.TabStop = false;
            this.pt_end.Click += new EventHandler(this.pt_end_Click);
            // 
            // pt_return
            // 
            this.pt_return.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.pt_return.Cursor = Cursors.Hand;
            this.pt_return.Image = ((Image)(resources.GetObject("pt_return.Image")));
            this.pt_return.Location = new Point(506, 363);
            this.pt_return.Name = "pt_return";
            this.pt_return.Size = new Size(49, 29);
            this.pt_return.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pt_return.TabIndex = 9;
            this.pt_return.TabStop = false;
            this.pt_return.Click += new EventHandler(this.pt_return_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.panel1.BackColor = SystemColors.ActiveBorder;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new Point(318, 363);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(73, 29);
            this.panel1.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(18, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "00:00";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 500;
            this.timer2.Tick += new EventHandler(this.timer2_Tick);
            // 
            // Regionals
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(560, 395);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pt_return);
            this.Controls.Add(this.pt_end);
            this.Controls.Add(this.pt_start);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Regionals";
            this.Text = "区域直播";
            this.FormClosing += new FormClosingEventHandler(this.Regionals_FormClosing);
            this.Load += new EventHandler(this.Regionals_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pt_start)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pt_end)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pt_return)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // 开始时间
        public static DateTime beginTime = DateTime.Now;

        /// <summary>
        /// Chooses where pt_return_Click goes back to, "live" or "fill"; any other value only stops
        /// recording and leaves this form open.
        /// </summary>
        public string winname;


        /// <summary>
        /// Passed to FfmpegEXE.Fulllive and, on the "fill" return path, to the new Desktop form.
        /// </summary>
        public bool yinpinshebei ;
        private void Regionals_Load(object sender, EventArgs e)
        {
            TopMost = true;
            Snap(this.x, this.y, this.width, this.height);
            this.BackColor = Color.White;

            // White is both the background and the TransparencyKey, so every white area of the
            // form is see-through and only the corners, buttons and timer panel are drawn.
            this.TransparencyKey = Color.White;

            // screenshot is not null-checked here, so it must be assigned before the form loads.
            screenshot.Close();
            screenshot.Dispose();
        }
        /// <summary>
        /// Read by Regionals_Load, which passes them to Snap; height is also used by zhibo for the
        /// capture height.
        /// </summary>
        public int x;
        public int y;
        public int width;
        public int height;
        /// <summary>
        /// Puts the end button in its disabled state, then moves and sizes the form. Errors from
        /// the move or resize are ignored, but a missing image file still throws.
        /// </summary>
        public void Snap(int x, int y, int width, int height)
        {
            pt_end.Enabled = false;

            pt_end.Image = Image.FromFile(urlimg + "//zhuomian_btn31.png");

            try
            {
                Location = new Point(x, y);
                Width = width; //宽度
                Height = height; //高度
            }
            catch
            {
                
            }
        }

        private void pt_start_Click(object sender, EventArgs e)
        {
            zhibo();
        }

        /// <summary>
        /// Returns the buttons to the idle state and stops the timer before ending ffmpeg, so the
        /// UI resets even if EndFFmpeg2 throws; catch { throw; } passes any such exception on
        /// unchanged.
        /// </summary>
        private void pt_end_Click(object sender, EventArgs e)
        {
            timer1.Stop();
            pt_start.Enabled = true;
            pt_start.Image = Image.FromFile(urlimg + "//zhuomian_btn1.png");
            pt_end.Enabled = false;
            pt_end.Image = Image.FromFile(urlimg + "//zhuomian_btn31.png");
            pt_return.Enabled = true;
            pt_return.Image = Image.FromFile(urlimg + "//zhuomian_btn5.png");
            //q全屏录制停止
            try
            {
                //停止全屏录制
                if (fulllive != 0) 
                    
                    main.EndFFmpeg2(fulllive);
            }
            catch { throw; }
            finally
            {
            }

        }
        //关闭
        private void pt_return_Click(object sender, EventArgs e)
        {

            // The finally block runs the return navigation even when EndFFmpeg2 throws, and the
            // exception is rethrown afterwards.
            try
            {
                //停止全屏录制
              if (fulllive != 0) main.EndFFmpeg2(fulllive);
            }

            catch
            { throw; }
            finally
            {
                //直播直接返回直播的状态
                if (winname == "live")
                {
                    // Calls live.Regional with roomid before closing; live is restored to Normal
                    // after this form closes.
                    live.Regional(roomid);
                    this.Close();
                    live.WindowState = FormWindowState.Normal;
                }
                else if (winname == "fill")
                {
                    Desktop desktop = new Desktop();
                    desktop.yinpinshebei = this.yinpinshebei;
                    this.Close();
                    desktop.Show();
                    // Counts only files directly in the 录制 folder, not the room subfolders, and
                    // selects the file named after that count, e.g. three files selects 3.flv.
                    int filenums = Directory.GetFiles(exeFileName + "OutVideo\\" + "录制" + "\\").Length;
                    Process.Start("Explorer.exe", "/select," + exeFileName + "OutVideo\\" + "录制" + "\\" + filenums + ".flv");
                    
                }
            }
        }
        
        /// <summary>
        /// Resets beginTime so timer1 counts from zero, and switches the buttons so only end is
        /// enabled.
        /// </summary>
        public void zhibo()
        {
            // 设置开始时间
            beginTime = DateTime.Now;
            timer1.Enabled = true;
            timer1.Start();
            label1.Text = "00:00";
            pt_start.Enabled = false;
            pt_start.Image = Image.FromFile(urlimg + "//zhuomian_btn11.png");
            pt_end.Enabled = true;
            pt_end.Image = Image.FromFile(urlimg + "//zhuomian_btn3.png");
            pt_return.Enabled = false;
            pt_return.Image = Image.FromFile(urlimg + "//zhuomian_btn51.png");
            
            // When roomid is null the path reduces to the 录制 folder itself, so that folder is
            // created.
            if (!Directory.Exists(exeFileName + "OutVideo\\" + "录制" + "\\" + roomid + "\\"))
            {
                //如果没有该目录，则创建它目录
                Directory.CreateDirectory(exeFileName + "OutVideo\\" + "录制" + "\\" + roomid + "\\");
            }
            //*************在没有确定有课程的直播时，直接进行的课程的全屏录制********
            string cmd = null;
            // A null or "-1" roomid is stored as "-1" and writes straight into the 录制 folder; any
            // other roomid gets its own subfolder.
            if (roomid==null || roomid=="-1")
            {
                roomid = "-1";
                // The capture rectangle is inset from the form: at (100, 200) with Width 560 and
                // height 395 it starts at (109, 214) and is 545 by 338. Width is the form
                // property, but height is the field passed to Snap.
                cmd = FfmpegEXE.Fulllive(Location.X + 9
                    , Location.Y + 14
                    , roomid
                    , yinpinshebei
                    , this.Width - 15
                    , this.height - 57
                    , exeFileName + "OutVideo\\" + "录制" + "\\", lz);
            }
            else {
                cmd = FfmpegEXE.Fulllive(Location.X + 9
                    , Location.Y + 14
                    , roomid
                    , yinpinshebei
                    , this.Width - 15
                    , this.height - 57
                    , exeFileName + "OutVideo\\" + "录制" + "\\" + roomid + "\\", lz);
            }
            
            // A non-zero result is what pt_end_Click and pt_return_Click test before calling
            // EndFFmpeg2.
            fulllive = main.shexiangtou(cmd);
        }
        /// <summary>
        /// Counts visible ticks for timer2_Tick; it is reset to 0 each time the corners are hidden.
        /// </summary>
        public int i = 0;
        public bool hideCorners = true;
        public Screenshot screenshot;
        private void timer1_Tick(object sender, EventArgs e)
        {
            //用当前时间-beginTime时间,得出的就是一个时间间隔，并把这个值格式化为字符串赋值给time
            TimeSpan time = DateTime.Now.Subtract(beginTime);
            // Minutes come from TotalMinutes, so they do not wrap at 60: 75 seconds shows 01:15
            // and 125 minutes shows 125:00.
            this.label1.Text = ((int)time.TotalMinutes).ToString("d2") + ":" + time.Seconds.ToString("d2");
        }

        /// <summary>
        /// Runs every 500 ms: the corners are hidden for one tick, then shown for seven ticks while
        /// i counts 0 to 6, so each cycle is 3.5 s visible and 0.5 s hidden.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (hideCorners)
            {
                pictureBox1.Hide();
                pictureBox2.Hide();
                pictureBox3.Hide();
                pictureBox4.Hide();
                hideCorners = false;
                i = 0;
            }
            else
            {
                pictureBox1.Show();
                pictureBox2.Show();
                pictureBox3.Show();
                pictureBox4.Show();

                if (i == 6)
                {
                    hideCorners = true;
                }
                else
                {
                    i++;
                    hideCorners = false;
                }
            }
        }

        private void Regionals_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Static, so one Main instance starts and stops ffmpeg for all Regionals forms.
        /// </summary>
        public static Main main = new Main();

    }
}
