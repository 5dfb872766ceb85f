/*
 * Takes a pasted ciphertext, decrypts it with DESEncrypt and splits the plaintext on '|'. The
 * fields fill ffmpeg settings in ConfigHelper and the session properties of a Live form, which is
 * then shown while this form hides itself. Submission comes from the button or from the Enter key
 * in the text box. Empty input, short input and any exception each write a message into label1,
 * and exceptions are also logged. Closing this form by any route ends the whole application.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;
using PRINOVIO_ToolCom;

using RM.Common.DotNetEncrypt;
using PRINOVIO_Live;

namespace JalviNo
{
    public class LandLive : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Button button1;
        private TextBox textBox1;
        private Label label2;
        private TextBox textBox2;

        /// <summary>
        /// Created with the form, so one Live instance receives the decoded fields and is shown by
        /// jiemis; regionals is only given the lz flag here.
        /// </summary>
        public PRINOVIO_Live.Live live = new PRINOVIO_Live.Live();
        public Regionals regionals = new Regionals();
        public LandLive()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LandLive));
            this.label1 = new Label();
            this.button1 = new Button();
            this.textBox1 = new TextBox();
            this.label2 = new Label();
            this.textBox2 = new TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(12, 231);
            this.label1.Name = "label1";
            this.label1.Size = new Size(55, 21);
            this.label1.TabIndex = 10;
            this.label1.Text = "label1";
            // 
            // button1
            // 
            this.button1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.button1.Location = new Point(618, 230);
            this.button1.Name = "button1";
            this.button1.Size = new Size(87, 25);
            this.button1.TabIndex = 9;
            this.button1.Text = "进入";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.textBox1.Location = new Point(2, 24);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(712, 200);
            this.textBox1.TabIndex = 8;
            this.textBox1.KeyDown += new KeyEventHandler(this.textBox1_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(8, 7);
            this.label2.Name = "label2";
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "直播说明：";
            // 
            // textBox2
            // 
            this.textBox2.Location = new Point(66, 2);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new Size(496, 21);
            this.textBox2.TabIndex = 13;
            this.textBox2.Text = "http://203.0.113.51/Home/TheNews?key=00000000-0000-0000-0000-000000000000 ";
            // 
            // LandLive
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(717, 261);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "LandLive";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "登陆直播-请输入密文";
            this.FormClosing += new FormClosingEventHandler(this.LandLive_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.LandLive_FormClosed);
            this.Load += new EventHandler(this.LandLive_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Copied onto live just before it is shown; this form does not set it itself.
        /// </summary>
        public bool yinpinshebei;
        private void button1_Click(object sender, EventArgs e)
        {
            // Leading and trailing whitespace is removed before the empty and length checks.
            this.jiemis(textBox1.Text.Trim());

        }
        public void jiemis(string ciphertext)
        {
            if (!ciphertext.Equals(""))
            {

                // Input shorter than 280 characters is rejected before any decryption is tried.
                if (ciphertext.Length >= 280)
                {
                    try
                    {

                        string starttime = "";
                        string teacher = "";
                        string bookname = "";
                        string lzs = "";
                        string roomid = "";
                        string userid = "";
                        // A decryption failure throws into the catch below and shows the
                        // parse-failure message.
                        string plaintext = DESEncrypt.Decrypt(ciphertext, "DES_KEY_PLACEHOLDER");
                        string[] fields = plaintext.Split('|');
                        string[] obj = new string[fields.Length];
                        // fields[8] is read on every pass, so plaintext with fewer than nine
                        // fields throws on the first pass and is reported as a parse failure.
                        // obj[i] is filled after roomid and userid are read, so roomid takes
                        // fields[0] from the second pass on and userid takes fields[1] from the
                        // third. The nine-field minimum always reaches both.
                        for (int i = 0; i < fields.Length; i++)
                        {
                            roomid = obj[0];
                            userid = obj[1];
                            obj[i] = fields[i];
                            ConfigHelper.SetValue("ffmpeg", "http", fields[8]);
                            ConfigHelper.SetValue("ffmpeg", "rtmp", fields[4]);
                            teacher = fields[2];
                            starttime = fields[5];
                            bookname = fields[7];
                            // The recording flags are only set to true here, when field 6 is
                            // exactly "1"; otherwise lzs stays empty and becomes 否 below.
                            if (fields[6] == "1")
                            {
                                lzs = "是";
                                //是否为录制
                                live.lz = true;
                                regionals.lz = true;
                            }
                        }
                        // Reads back the rtmp value just stored from fields[4] and writes it again
                        // with a trailing slash, so the stored value ends in '/'.
                        ConfigHelper.SetValue("ffmpeg", "rtmp", ConfigHelper.GetAppSettings("rtmp", "ffmpeg") + "/");
                        // Hidden rather than closed, because closing this form triggers
                        // Application.Exit through the FormClosed handler.
                        this.Hide();
                        live.yinpinshebei = this.yinpinshebei;
                        live.obj = obj;
                        //课表name
                        live.bookname = bookname;
                        //登陆教师
                        live.teacher = teacher;
                        //开课时间
                        live.starttime = starttime;
                        //部门编号
                        live.userid = userid;
                        //课码
                        live.roomid = roomid;
                        if (lzs.Equals("")) lzs = "否"; 
                        live.lzs = lzs;
                        live.Show();


                    }
                    catch (Exception ex)
                    {
                        Form1.log.WriteLog("LandLive+jiemis" + ex.Message);
                        label1.Text = "密码解析失败";
                    }
                }
                else
                {
                    label1.Text = "登陆地址有误";
                }

            }
            else
            {
                label1.Text = "请填写登陆地址";
            }
        }




        private void LandLive_Load(object sender, EventArgs e)
        {
            label1.Text = "";
        }

        private void LandLive_FormClosed(object sender, FormClosedEventArgs e)
        {
            Application.Exit();
        }

        private void LandLive_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Application.Exit itself closes forms with CloseReason.ApplicationExitCall, so this
            // check keeps the handler from calling Exit again during that shutdown.
            if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter submits the same way as the button; the key is not suppressed.
            if (e.KeyCode == Keys.Enter) this.button1_Click(sender, e);
        }

    }
}
