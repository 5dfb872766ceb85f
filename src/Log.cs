/*
 * Appends one timestamped line to log.txt in the application base directory, creating the file if
 * it is missing.
 */
using System;
using System.IO;

namespace PRINOVIO_ToolCom
{
    //日志，写入程序目录下的 log.txt
    public class Log
    {
        public void WriteLog(string msg)
        {
            // Local time in the form "yyyy-MM-dd HH:mm:ss " followed by the message; the file is
            // opened and closed on every call.
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg + Environment.NewLine);
        }
    }
}
