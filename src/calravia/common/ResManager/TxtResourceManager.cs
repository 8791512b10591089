using System.Collections.Generic;
using System.IO;

namespace calravia.common.ResManager
{
    /// <summary>
    /// Strings read from a text resource file of name=value lines; blank lines and lines starting
    /// with ';' or '#' are skipped.
    /// </summary>
    public class TxtResourceManager
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public TxtResourceManager(string resourceFilePath)
        {
            foreach (string line in File.ReadAllLines(resourceFilePath))
            {
                string entry = line.Trim();
                int separator = entry.IndexOf('=');
                if (entry.StartsWith(";") || entry.StartsWith("#") || separator < 0)
                {
                    continue;
                }
                _strings[entry.Substring(0, separator).Trim()] = entry.Substring(separator + 1).Trim();
            }
        }

        /// <summary>
        /// %1, %2, ... in the value are replaced by args[0], args[1], ...; a missing key gives a
        /// text starting with "nostring".
        /// </summary>
        public string GetString(string key, string[] args)
        {
            string value;
            if (!_strings.TryGetValue(key, out value))
            {
                return "nostring " + key;
            }
            for (int i = 0; i < args.Length; i++)
            {
                value = value.Replace("%" + (i + 1), args[i]);
            }
            return value;
        }
    }
}
