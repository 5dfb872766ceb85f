/*
 * Starts ffmpeg.exe processes with a given argument string and tracks them by process id.
 * EndFFmpeg2 stops a process by that id: it sends "q" on stdin so ffmpeg finishes its output,
 * waits up to five seconds, then kills it. The id returned by shexiangtou is the only handle for
 * stopping the process.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace PRINOVIO_ToolCom
{
    //启动与结束 ffmpeg.exe
    public class Main
    {
        /// <summary>
        /// Holds only processes started here that have not been stopped yet.
        /// </summary>
        private Dictionary<int, Process> ffmpegs = new Dictionary<int, Process>();

        public int shexiangtou(string cmd)
        {
            Process p = new Process();
            p.StartInfo.FileName = "ffmpeg.exe";
            p.StartInfo.Arguments = cmd;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            // Needed so EndFFmpeg2 can write "q" to the process.
            p.StartInfo.RedirectStandardInput = true;
            p.Start();
            // An id already present is overwritten.
            ffmpegs[p.Id] = p;
            return p.Id;
        }

        public void EndFFmpeg2(int id)
        {
            Process p;
            // An unknown or already stopped id is ignored.
            if (!ffmpegs.TryGetValue(id, out p)) return;
            ffmpegs.Remove(id);
            // An exited process needs no stop command.
            if (p.HasExited) return;
            //q 让 ffmpeg 正常写完文件
            p.StandardInput.WriteLine("q");
            // After 5000 ms the process is killed, which can leave the output file unfinished.
            if (!p.WaitForExit(5000)) p.Kill();
        }
    }
}
