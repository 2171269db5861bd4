// Stand-in for the NX host API: the user's answers (what a user would type, pick or click),
// read from a plain text file that NxHost names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace NXOpen.StandIn
{
    /// <summary>The answers file: one "key=value" a line, '#' starts a comment. Dialog answers are
    /// "Dialog.block=value"; picks outside dialogs use plain keys such as "Select" or "Point".
    /// Every answer is used once, in file order.</summary>
    public static class Answers
    {
        private static readonly List<KeyValuePair<string, string>> Pending = new List<KeyValuePair<string, string>>();

        public static void Load(string path)
        {
            foreach (var raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                var line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal) || eq <= 0)
                {
                    continue;
                }

                Add(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
            }
        }

        public static void Add(string key, string value)
        {
            Pending.Add(new KeyValuePair<string, string>(key, value));
        }

        public static void Clear()
        {
            Pending.Clear();
        }

        /// <summary>Takes the next answer for a key (null when there is none left).</summary>
        public static string Take(string key)
        {
            int i = Pending.FindIndex(a => string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
            {
                return null;
            }

            var value = Pending[i].Value;
            Pending.RemoveAt(i);
            return value;
        }

        /// <summary>Takes the next answer for a key as objects named in it (comma-separated names or #tags).</summary>
        public static NXObject[] TakeObjects(string key)
        {
            var value = Take(key);
            return value == null ? null : Objects(value);
        }

        /// <summary>Takes the next answer for a key as a point "x,y,z" (null when there is none).</summary>
        public static Point3d? TakePoint(string key)
        {
            var value = Take(key);
            return value == null ? (Point3d?)null : ParsePoint(value);
        }

        /// <summary>Takes the answers of one showing of a dialog, in file order: its "Dialog.block=value"
        /// lines up to and with its next "Dialog=Ok|Cancel" line (returned as block ""; a
        /// "Dialog=Apply" line is kept in order and does not end the showing).</summary>
        public static List<KeyValuePair<string, string>> TakeDialog(string dialogName)
        {
            var taken = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < Pending.Count;)
            {
                var key = Pending[i].Key;
                if (string.Equals(key, dialogName, StringComparison.OrdinalIgnoreCase))
                {
                    var response = Pending[i].Value;
                    taken.Add(new KeyValuePair<string, string>(string.Empty, response));
                    Pending.RemoveAt(i);
                    if (response.Equals("Apply", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    break;
                }

                if (key.StartsWith(dialogName + ".", StringComparison.OrdinalIgnoreCase))
                {
                    taken.Add(new KeyValuePair<string, string>(key.Substring(dialogName.Length + 1), Pending[i].Value));
                    Pending.RemoveAt(i);
                    continue;
                }

                i++;
            }

            return taken;
        }

        /// <summary>The objects a text names: comma-separated names (work part first) or #tags.</summary>
        public static NXObject[] Objects(string text)
        {
            return text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(n => Model.FindByName(n) ?? throw new NXException("Answer names no object: " + n.Trim()))
                .ToArray();
        }

        public static Point3d ParsePoint(string text)
        {
            var d = Numbers(text, 3);
            return new Point3d(d[0], d[1], d[2]);
        }

        public static Vector3d ParseVector(string text)
        {
            var d = Numbers(text, 3);
            return new Vector3d(d[0], d[1], d[2]);
        }

        /// <summary>The first count numbers of a comma-separated text (missing ones are 0).</summary>
        public static double[] Numbers(string text, int count)
        {
            var parts = text.Split(',');
            var d = new double[count];
            for (int i = 0; i < count && i < parts.Length; i++)
            {
                d[i] = double.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            }

            return d;
        }
    }
}
