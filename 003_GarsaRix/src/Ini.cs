/*
 * Reads and rewrites one key at a time in an INI-style text file, loading every line on each call
 * so it always sees the file as it is on disk. ReadIni finds the section header and then the key,
 * and leaves the result in Value. WriteIni finds the same spot, then replaces the key line,
 * inserts it into the section or appends a new section, and writes all the lines back. A lock
 * shared by every instance keeps these reads and writes from running at the same time within the
 * process.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MELDERIX_INI_AF1250
{
    /// <summary>
    /// Reads and writes AFLOW.ini in the folder it is given: plain "[Section]" and "Key=Value" lines.
    /// Value holds the result of the last ReadIni.
    /// </summary>
    public class Ini
    {
        /// <summary>
        /// Static, so two Ini objects never read and rewrite at the same time, even when they point
        /// at different folders.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly string _sFileName;

        public Ini(string folder)
        {
            _sFileName = Path.Combine(folder, "AFLOW.ini");
            Value = string.Empty;
        }

        public string Value { get; set; }

        public bool IsInifileExist(out string msg)
        {
            msg = File.Exists(_sFileName) ? string.Empty : _sFileName + " not found.";
            return msg.Length == 0;
        }

        /// <summary>
        /// Returns the value of key in section, or "" when the file, section or key is missing.
        /// </summary>
        public string ReadIni(string key, string section)
        {
            // Cleared first, so a missing file, section or key leaves Value empty rather than
            // holding the previous result.
            Value = string.Empty;
            lock (_lock)
            {
                if (!File.Exists(_sFileName))
                    return Value;
                bool inSection = false;
                foreach (string raw in File.ReadAllLines(_sFileName))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        inSection = IsName(line.Substring(1, line.Length - 2), section);
                    else if (inSection && line.IndexOf('=') > 0 && IsName(line.Substring(0, line.IndexOf('=')), key))
                    {
                        Value = line.Substring(line.IndexOf('=') + 1).Trim();
                        break;
                    }
                }
            }
            return Value;
        }

        public bool WriteIni(string value, string key, string section, out string msg)
        {
            msg = string.Empty;
            try
            {
                lock (_lock)
                {
                    List<string> lines = File.Exists(_sFileName) ? new List<string>(File.ReadAllLines(_sFileName)) : new List<string>();
                    int sectionAt = -1, insertAt = -1, keyAt = -1;
                    for (int i = 0; i < lines.Count; i++)
                    {
                        string line = lines[i].Trim();
                        if (line.StartsWith("[") && line.EndsWith("]"))
                        {
                            // Stops at the header that follows the target section, so only the
                            // first occurrence of that section is searched or changed.
                            if (sectionAt >= 0)
                                break;
                            if (IsName(line.Substring(1, line.Length - 2), section))
                                insertAt = sectionAt = i;
                        }
                        else if (sectionAt >= 0 && line.Length > 0)
                        {
                            insertAt = i;
                            if (line.IndexOf('=') > 0 && IsName(line.Substring(0, line.IndexOf('=')), key))
                            {
                                keyAt = i;
                                break;
                            }
                        }
                    }
                    if (keyAt >= 0)
                        lines[keyAt] = key + "=" + value;
                    else if (sectionAt >= 0)
                        lines.Insert(insertAt + 1, key + "=" + value);
                    else
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(key + "=" + value);
                    }
                    File.WriteAllLines(_sFileName, lines.ToArray());
                }
                return true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Same as WriteIni(value, key, section, out msg), with the key first.
        /// </summary>
        public bool WriteIni(string key, string value, string section)
        {
            string msg;
            return WriteIni(value, key, section, out msg);
        }

        private static bool IsName(string text, string name)
        {
            // Case-insensitive. Only the file text is trimmed, so a key or section name passed in
            // with outer spaces never matches.
            return string.Equals(text.Trim(), name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
