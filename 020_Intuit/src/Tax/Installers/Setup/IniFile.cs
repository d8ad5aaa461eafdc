/*
 * Reads the whole INI file at construction into an in-memory, ordered list of sections and their
 * key/value pairs. WriteValue changes only that list, and Flush rewrites the entire file from it,
 * so writes reach the disk only through Flush. Section and key lookups both ignore case.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// An INI file: the values written are kept with those already in the file and saved by Flush.
    /// </summary>
    public class IniFile
    {
        private readonly string mPath;
        /// <summary>
        /// Lists are used instead of dictionaries so that sections and keys keep the order they
        /// were read or added in, and Flush writes them back in that order.
        /// </summary>
        private readonly List<KeyValuePair<string, List<KeyValuePair<string, string>>>> mSections = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();

        public IniFile(string path)
        {
            mPath = path;
            if (File.Exists(path))
            {
                List<KeyValuePair<string, string>> section = null;
                foreach (string raw in File.ReadAllLines(path))
                {
                    // Lines are trimmed. Lines that are neither a section header nor contain '='
                    // (blanks, comments) are dropped, and so are pairs before the first header, so
                    // Flush does not write them back.
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        // A repeated header name, in any case, reuses the first section of that
                        // name, so its pairs are merged into it.
                        section = Section(line.Substring(1, line.Length - 2));
                    }
                    else if (section != null && line.Contains("="))
                    {
                        // The split is at the first '=', so "a=b=c" gives key "a" and value "b=c".
                        // Keys repeated within a section are all kept.
                        int equals = line.IndexOf('=');
                        section.Add(new KeyValuePair<string, string>(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim()));
                    }
                }
            }
        }

        public void WriteValue(string section, string key, string value)
        {
            List<KeyValuePair<string, string>> entries = Section(section);
            // A matching key is replaced in place and keeps its position, but it takes the casing
            // of the new key. A new key is appended to the end of its section.
            int index = entries.FindIndex(entry => string.Equals(entry.Key, key, System.StringComparison.OrdinalIgnoreCase));
            var written = new KeyValuePair<string, string>(key, value);
            if (index < 0)
            {
                entries.Add(written);
            }
            else
            {
                entries[index] = written;
            }
        }

        public void Flush()
        {
            var text = new StringBuilder();
            foreach (var section in mSections)
            {
                text.AppendFormat("[{0}]\r\n", section.Key);
                foreach (var entry in section.Value)
                {
                    text.AppendFormat("{0}={1}\r\n", entry.Key, entry.Value);
                }
            }
            // The file's folder is created first so that writing to a path in a missing folder
            // works.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(mPath)));
            // The whole file is overwritten with CRLF lines, written with no blank lines between
            // sections.
            File.WriteAllText(mPath, text.ToString());
        }

        private List<KeyValuePair<string, string>> Section(string name)
        {
            foreach (var section in mSections)
            {
                if (string.Equals(section.Key, name, System.StringComparison.OrdinalIgnoreCase))
                {
                    return section.Value;
                }
            }
            var entries = new List<KeyValuePair<string, string>>();
            mSections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(name, entries));
            return entries;
        }
    }
}
