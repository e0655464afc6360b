// Stand-in for Shove._IO.IniFile (outside library, not served): writes key=value lines into the
// [section]s of an INI file, creating the file, the section or the key as needed.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Shove._IO
{
    public class IniFile
    {
        private readonly string fileName;

        public IniFile(string fileName)
        {
            this.fileName = fileName;
        }

        public void Write(string section, string key, string value)
        {
            List<string> lines = System.IO.File.Exists(fileName) ? new List<string>(System.IO.File.ReadAllLines(fileName, Encoding.Default)) : new List<string>();
            int start = lines.FindIndex(l => l.Trim().Equals("[" + section + "]", System.StringComparison.OrdinalIgnoreCase));
            if (start < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                int end = start + 1;
                while (end < lines.Count && !lines[end].TrimStart().StartsWith("["))
                {
                    end++;
                }
                int found = -1;
                for (int i = start + 1; i < end; i++)
                {
                    int eq = lines[i].IndexOf('=');
                    if (eq > 0 && lines[i].Substring(0, eq).Trim().Equals(key, System.StringComparison.OrdinalIgnoreCase))
                    {
                        found = i;
                        break;
                    }
                }
                if (found >= 0)
                {
                    lines[found] = key + "=" + value;
                }
                else
                {
                    lines.Insert(end, key + "=" + value);
                }
            }
            System.IO.File.WriteAllLines(fileName, lines.ToArray(), Encoding.Default);
        }
    }
}
