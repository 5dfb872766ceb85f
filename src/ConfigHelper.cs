/*
 * Reads and writes key=value settings in an INI-style file beside the executable, grouped under
 * [section] headers. GetAppSettings walks the lines, tracks the current section and returns the
 * text after the first matching "key=" inside the requested section. SetValue rewrites the whole
 * file, either replacing that key's line or inserting it at the end of the section, and appends
 * the section if it is absent. Nothing is cached, so a value written is seen by the next read.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PRINOVIO_ToolCom
{
    //config.ini 读写，位于程序目录
    public class ConfigHelper
    {
        /// <summary>
        /// Resolved once from the application base directory, so reads and writes do not depend on
        /// the current working directory.
        /// </summary>
        private static string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");

        public static string GetAppSettings(string key, string section)
        {
            // Name of the section whose lines are being read; lines before any header count as
            // section "".
            string now = "";
            // A missing file reads the same as a missing key, so callers cannot tell the two
            // apart.
            if (!File.Exists(file)) return "";
            foreach (string line in File.ReadAllLines(file))
            {
                string s = line.Trim();
                // A header line switches the section; for example "[ffmpeg]" becomes "ffmpeg".
                // Keys must be written with no space before "=", or they never match.
                if (s.StartsWith("[")) now = s.Trim('[', ']');
                else if (now == section && s.StartsWith(key + "=")) return s.Substring(key.Length + 1);
            }
            // Empty string when the section or key is not found.
            return "";
        }

        public static void SetValue(string section, string key, string value)
        {
            // The file is loaded whole and rewritten on every call; a missing file starts as an
            // empty list.
            List<string> lines = new List<string>(File.Exists(file) ? File.ReadAllLines(file) : new string[0]);
            // The first header whose trimmed text matches exactly is used.
            int at = lines.FindIndex(l => l.Trim() == "[" + section + "]");
            if (at < 0)
            {
                // A new section goes at the end, and the key is then inserted right after it.
                lines.Add("[" + section + "]");
                at = lines.Count - 1;
            }
            // Scans the section until the next header or the key's line. For example, with lines
            // "[a]", "x=1", "[b]", SetValue("a","y","2") stops at "[b]" and inserts "y=2" before
            // it.
            int i = at + 1;
            while (i < lines.Count && !lines[i].Trim().StartsWith("[") && !lines[i].Trim().StartsWith(key + "=")) i++;
            // Replaces the whole existing line, dropping any indentation it had.
            if (i < lines.Count && lines[i].Trim().StartsWith(key + "=")) lines[i] = key + "=" + value;
            else lines.Insert(i, key + "=" + value);
            // Overwrites the file with the edited lines.
            File.WriteAllLines(file, lines);
        }
    }
}
