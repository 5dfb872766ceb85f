/*
 * Builds the ffmpeg argument string for one capture. Input is a gdigrab screen rectangle, plus a
 * dshow audio device named in config when yinpinshebei is true. Output is libx264 encoding to the
 * next numbered flv file in path, to an RTMP stream, or to both. The roomid and lz values choose
 * between these outputs.
 */
using System.IO;

namespace PRINOVIO_ToolCom
{
    //拼接 ffmpeg.exe 的参数
    public class FfmpegEXE
    {
        /// <summary>
        /// path must end with a separator, because the file name is appended to it directly. The
        /// width and height are rounded down to even numbers; for example, 385x243 becomes 384x242.
        /// </summary>
        public static string Fulllive(int x, int y, string roomid, bool yinpinshebei, int width, int height, string path, bool lz)
        {
            //libx264 只接受偶数的宽高
            string cmd = "-f gdigrab -offset_x " + x + " -offset_y " + y + " -video_size " + (width / 2 * 2) + "x" + (height / 2 * 2) + " -i desktop";
            // The device name is reread from [ffmpeg] audio on each call and quoted, so names
            // containing spaces stay one argument.
            if (yinpinshebei) cmd += " -f dshow -i audio=\"" + ConfigHelper.GetAppSettings("audio", "ffmpeg") + "\"";
            // The encoder options are repeated before each output, because ffmpeg applies output
            // options separately to each output. AAC is added only when an audio input exists.
            string enc = " -vcodec libx264 -preset ultrafast -pix_fmt yuv420p" + (yinpinshebei ? " -acodec aac" : "");
            //录制文件：目录下已有文件数+1
            string file = enc + " \"" + (path + (Directory.GetFiles(path).Length + 1) + ".flv").Replace('\\', '/') + "\"";
            // A roomid of "-1" gives file output only. The file number is the count of all files
            // in path plus one, so a folder holding 1.flv yields 2.flv.
            if (roomid == "-1") return cmd + file;
            // The rtmp setting is joined to roomid with no separator, so it must end with "/".
            cmd += enc + " -f flv " + ConfigHelper.GetAppSettings("rtmp", "ffmpeg") + roomid;
            // With lz, the file becomes a second output after the stream.
            return lz ? cmd + file : cmd;
        }
    }
}
