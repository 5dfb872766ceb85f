/*
 * xUnit tests that drive the forms directly. They show forms, click buttons with PerformClick,
 * raise protected and private handlers through reflection, and read back config.ini and log.txt.
 * All tests share those files in the base directory and Application.OpenForms, so parallel runs
 * are disabled for the assembly. Some tests start a real ffmpeg recording.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using JalviNo;
using PRINOVIO_Live;
using PRINOVIO_ToolCom;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    //测试宿主的 StartupPath 不是程序目录
    static JobTests()
    {
        // Runs before the first test and points Regionals.urlimg at img/ under the base directory.
        Regionals.urlimg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "img/");
    }

    static T Opened<T>() where T : Form
    {
        // Returns the most recently opened form of that type and throws if there is none.
        return Application.OpenForms.OfType<T>().Last();
    }

    static void Call(object target, Type type, string method, params object[] args)
    {
        // Looks up a non-public instance method on the given type; protected Control methods such
        // as OnMouseDown raise the same events as real input.
        type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }

    //在 Screenshot 上拖出一个矩形
    static Regionals Drag(Screenshot shot, int x, int y, int width, int height)
    {
        // Sends a press and a release with no move, so Screenshot_MouseUp computes the rectangle
        // itself. For example, (100,120,401,301) presses at (100,120) and releases at (501,421).
        Call(shot, typeof(Control), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        Call(shot, typeof(Control), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x + width, y + height, 0));
        // The mouse-up has just opened a Regionals form, so the last one is it.
        return Opened<Regionals>();
    }

    /// <summary>
    /// Produces uppercase hex DES ciphertext in the format that jiemis accepts.
    /// </summary>
    static string Encrypt(string text)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Key = des.IV = Encoding.ASCII.GetBytes("DES_KEY_");
        byte[] plain = Encoding.UTF8.GetBytes(text);
        // BitConverter separates bytes with dashes, which are removed here.
        return BitConverter.ToString(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length)).Replace("-", "");
    }

    [Fact]
    public void Start_opens_LandLive_and_Desktop_with_the_microphone_setting()
    {
        // A non-empty audio setting makes Form1.yinpinshebei true.
        ConfigHelper.SetValue("ffmpeg", "audio", "麦克风");
        Form1 form1 = new Form1();
        form1.Show();
        ((Button)form1.Controls["button1"]).PerformClick();
        Assert.True(Opened<LandLive>().Visible && Opened<LandLive>().yinpinshebei);
        Assert.False(form1.Visible);
        // Clearing the setting makes the next click pass false; Form1 is shown again because the
        // first click hid it.
        ConfigHelper.SetValue("ffmpeg", "audio", "");
        form1.Show();
        ((Button)form1.Controls["button2"]).PerformClick();
        Assert.True(Opened<Desktop>().Visible);
        Assert.False(Opened<Desktop>().yinpinshebei);
    }

    [Fact]
    public void Login_decrypts_the_fields_saves_the_addresses_and_shows_Live()
    {
        LandLive land = new LandLive();
        land.Show();
        // The pipe-separated fields map, as asserted below, to roomid, userid, teacher, an
        // unchecked field, the rtmp base, starttime, the "1" that gives lz true and lzs "是",
        // bookname and the http address.
        land.jiemis(Encrypt("1001|2001|张老师|x|rtmp://127.0.0.1:1935/live|2026-12-15 09:00:00|1|高等数学（第一章 函数与极限）|http://127.0.0.1/live/1001"));
        Assert.False(land.Visible);
        Assert.True(land.live.Visible);
        Assert.Equal(new[] { "1001", "2001", "高等数学（第一章 函数与极限）", "张老师", "2026-12-15 09:00:00", "是" },
            new[] { land.live.roomid, land.live.userid, land.live.bookname, land.live.teacher, land.live.starttime, land.live.lzs });
        Assert.True(land.live.lz);
        // The saved rtmp value gains a trailing "/", which FfmpegEXE needs when it appends the
        // roomid.
        Assert.Equal("rtmp://127.0.0.1:1935/live/", ConfigHelper.GetAppSettings("rtmp", "ffmpeg"));
        Assert.Equal("http://127.0.0.1/live/1001", ConfigHelper.GetAppSettings("http", "ffmpeg"));
    }

    [Fact]
    public void Login_mistakes_show_their_message_and_a_bad_ciphertext_is_logged()
    {
        LandLive land = new LandLive();
        land.Show();
        // Entering the box clears the message label.
        Call(land.Controls["textBox1"], typeof(Control), "OnEnter", EventArgs.Empty);
        Assert.Equal("", land.Controls["label1"].Text);
        // Pressing Enter in an empty box asks for the login address.
        Call(land.Controls["textBox1"], typeof(Control), "OnKeyDown", new KeyEventArgs(Keys.Enter));
        Assert.Equal("请填写登陆地址", land.Controls["label1"].Text);
        // One wrong input is reported as a bad address; the next fails decryption, and that
        // failure is also logged.
        land.jiemis(new string('A', 279));
        Assert.Equal("登陆地址有误", land.Controls["label1"].Text);
        land.jiemis(new string('Z', 288));
        Assert.Equal("密码解析失败", land.Controls["label1"].Text);
        // The failure is the newest line in log.txt.
        Assert.Contains("LandLive+jiemis", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt")).Last());
        // LandLive's Live form exists but stays hidden after a failed login.
        Assert.False(land.live.Visible);
    }

    [Fact]
    public void Regional_live_gets_the_dragged_region_and_its_return_restores_Live()
    {
        Live live = new Live();
        live.roomid = "1001";
        live.lz = true;
        live.Show();
        ((Button)live.Controls["button1"]).PerformClick();
        Screenshot shot = Opened<Screenshot>();
        Regionals regionals = Drag(shot, 100, 120, 401, 301);
        // The overlay sits at the primary screen origin, so client and screen coordinates match,
        // and odd sizes pass through unchanged.
        Assert.Equal(new[] { 100, 120, 401, 301 }, new[] { regionals.x, regionals.y, regionals.width, regionals.height });
        Assert.Equal("live", regionals.winname);
        Assert.Equal("1001", regionals.roomid);
        Assert.Same(live, regionals.live);
        Assert.True(regionals.lz);
        // By the time Regionals is shown, the overlay has been disposed.
        Assert.True(shot.IsDisposed);
        // The handler ignores the sender, so null is enough.
        Call(regionals, typeof(Regionals), "pt_return_Click", null, EventArgs.Empty);
        Assert.True(regionals.IsDisposed);
        Assert.Equal(FormWindowState.Normal, live.WindowState);
        // Live's status line now names the room that just ended.
        Assert.Contains("1001", live.Controls["label2"].Text);
    }

    [Fact]
    public void Regional_recording_writes_the_next_flv_and_returns_to_Desktop()
    {
        Desktop desktop = new Desktop();
        desktop.Show();
        ((Button)desktop.Controls["button1"]).PerformClick();
        Regionals regionals = Drag(Opened<Screenshot>(), 100, 100, 400, 300);
        // Recordings started from Desktop land in this folder.
        string dir = Regionals.exeFileName + "OutVideo/录制/";
        Directory.CreateDirectory(dir);
        // The expected name is computed before recording, the same way Fulllive numbers its files.
        string flv = dir + (Directory.GetFiles(dir).Length + 1) + ".flv";
        // Starts a real ffmpeg capture; the sleep gives it time to write frames.
        regionals.zhibo();
        Thread.Sleep(3000);
        Call(regionals, typeof(Regionals), "pt_end_Click", null, EventArgs.Empty);
        Assert.True(new FileInfo(flv).Length > 0);
        // The first file now counts, so the second recording gets the next number.
        string second = dir + (Directory.GetFiles(dir).Length + 1) + ".flv";
        regionals.zhibo();
        Thread.Sleep(2000);
        Call(regionals, typeof(Regionals), "pt_end_Click", null, EventArgs.Empty);
        Assert.True(File.Exists(second));
        Call(regionals, typeof(Regionals), "pt_return_Click", null, EventArgs.Empty);
        Assert.True(regionals.IsDisposed);
        Assert.True(Opened<Desktop>().Visible);
        // Returning opens a new Desktop instead of showing the original.
        Assert.NotSame(desktop, Opened<Desktop>());
    }

    [Fact]
    public void Closing_Live_after_a_login_closes_every_window()
    {
        LandLive land = new LandLive();
        land.Show();
        // LandLive creates its Live form before any login.
        land.live.Show();
        land.live.Close();
        Assert.True(land.IsDisposed);
        // Application.Exit closes and disposes every form, including the hidden LandLive.
        Assert.Empty(Application.OpenForms);
    }

    [Fact]
    public void Fulllive_chooses_its_outputs_by_room_recording_and_microphone()
    {
        // A fresh folder makes the file count known: one existing file means the next one is
        // 2.flv.
        string dir = Path.Combine(Path.GetTempPath(), "fulllive" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "1.flv", "");
        ConfigHelper.SetValue("ffmpeg", "rtmp", "rtmp://127.0.0.1/live/");
        ConfigHelper.SetValue("ffmpeg", "audio", "麦克风");
        // Room "-1" with no audio writes to the file only, and the odd size is rounded down to
        // even.
        string fill = FfmpegEXE.Fulllive(9, 14, "-1", false, 385, 243, dir, false);
        Assert.Contains("-offset_x 9 -offset_y 14 -video_size 384x242 -i desktop", fill);
        Assert.EndsWith(" \"" + dir + "2.flv\"", fill);
        Assert.DoesNotContain("rtmp", fill);
        Assert.DoesNotContain("dshow", fill);
        // A room with audio adds the dshow input and, without lz, ends at the stream URL.
        string live = FfmpegEXE.Fulllive(9, 14, "1001", true, 384, 242, dir, false);
        Assert.Contains("-f dshow -i audio=\"麦克风\"", live);
        Assert.EndsWith("-f flv rtmp://127.0.0.1/live/1001", live);
        // With lz, the file follows the stream URL after a space.
        string both = FfmpegEXE.Fulllive(9, 14, "1001", false, 384, 242, dir, true);
        Assert.Contains("-f flv rtmp://127.0.0.1/live/1001 ", both);
        Assert.EndsWith(dir + "2.flv\"", both);
        // Resets the audio setting so later tests see no microphone.
        ConfigHelper.SetValue("ffmpeg", "audio", "");
    }

    [Fact]
    public void Settings_are_read_back_by_section_and_key()
    {
        // The same key in two sections is kept separate.
        ConfigHelper.SetValue("other", "rtmp", "b");
        ConfigHelper.SetValue("ffmpeg", "rtmp", "a");
        // A new key is inserted into the existing ffmpeg section.
        ConfigHelper.SetValue("ffmpeg", "new", "c");
        Assert.Equal("a", ConfigHelper.GetAppSettings("rtmp", "ffmpeg"));
        Assert.Equal("b", ConfigHelper.GetAppSettings("rtmp", "other"));
        Assert.Equal("c", ConfigHelper.GetAppSettings("new", "ffmpeg"));
        // A missing key reads as an empty string.
        Assert.Equal("", ConfigHelper.GetAppSettings("missing", "ffmpeg"));
    }
}
