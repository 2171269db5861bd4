// Stand-in for the NX host API: the part file, a plain text format of the stand-in's own.
// One object a line: kind, id, then key=value fields, all separated by tabs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace NXOpen.StandIn
{
    /// <summary>Names the line kind a class is saved under. The class also has
    /// <c>public static NXObject StandInLoad(BasePart part, PartRecord record)</c> that makes the object.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class PartFileKindAttribute : Attribute
    {
        public PartFileKindAttribute(string kind)
        {
            Kind = kind;
        }

        public string Kind { get; }
    }

    /// <summary>One line of a part file: kind, the object's id (its tag when saved) and ordered fields.
    /// Attribute fields are "@Type:Category:Title=value".</summary>
    public sealed class PartRecord
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly Dictionary<uint, NXObject> loaded;

        public PartRecord(string kind, uint id, Dictionary<uint, NXObject> loaded = null)
        {
            Kind = kind;
            Id = id;
            this.loaded = loaded;
        }

        public string Kind { get; }

        public uint Id { get; }

        public IEnumerable<KeyValuePair<string, string>> Fields => fields;

        public bool Has(string key)
        {
            return fields.Any(f => f.Key == key);
        }

        public string Get(string key, string fallback = null)
        {
            foreach (var f in fields)
            {
                if (f.Key == key)
                {
                    return f.Value;
                }
            }

            return fallback;
        }

        public void Set(string key, string value)
        {
            fields.RemoveAll(f => f.Key == key);
            fields.Add(new KeyValuePair<string, string>(key, value ?? string.Empty));
        }

        public void Set(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void Set(string key, double value)
        {
            Set(key, Num(value));
        }

        public void Set(string key, bool value)
        {
            Set(key, value ? "1" : "0");
        }

        public int GetInt(string key, int fallback = 0)
        {
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : fallback;
        }

        public double GetDouble(string key, double fallback = 0)
        {
            return double.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : fallback;
        }

        public bool GetBool(string key)
        {
            return Get(key) == "1";
        }

        public void SetPoint(string key, Point3d p)
        {
            Set(key, Num(p.X) + "," + Num(p.Y) + "," + Num(p.Z));
        }

        public Point3d GetPoint(string key)
        {
            var d = Doubles(key, 3);
            return new Point3d(d[0], d[1], d[2]);
        }

        public void SetVector(string key, Vector3d v)
        {
            Set(key, Num(v.X) + "," + Num(v.Y) + "," + Num(v.Z));
        }

        public Vector3d GetVector(string key)
        {
            var d = Doubles(key, 3);
            return new Vector3d(d[0], d[1], d[2]);
        }

        public void SetMatrix(string key, Matrix3x3 m)
        {
            Set(key, string.Join(",", new[] { m.Xx, m.Xy, m.Xz, m.Yx, m.Yy, m.Yz, m.Zx, m.Zy, m.Zz }.Select(Num)));
        }

        public Matrix3x3 GetMatrix(string key)
        {
            if (!Has(key))
            {
                return Matrix3x3.StandInIdentity;
            }

            var d = Doubles(key, 9);
            return new Matrix3x3 { Xx = d[0], Xy = d[1], Xz = d[2], Yx = d[3], Yy = d[4], Yz = d[5], Zx = d[6], Zy = d[7], Zz = d[8] };
        }

        /// <summary>Writes a reference to another object of the part (its id).</summary>
        public void SetObject(string key, TaggedObject obj)
        {
            Set(key, obj == null ? "0" : ((uint)obj.Tag).ToString(CultureInfo.InvariantCulture));
        }

        public void SetObjects(string key, IEnumerable<TaggedObject> objs)
        {
            Set(key, string.Join(",", objs.Select(o => ((uint)o.Tag).ToString(CultureInfo.InvariantCulture))));
        }

        /// <summary>The object a reference names, among the lines read so far (null if none).</summary>
        public NXObject GetObject(string key)
        {
            return uint.TryParse(Get(key), out var id) && loaded != null && loaded.TryGetValue(id, out var obj) ? obj : null;
        }

        public NXObject[] GetObjects(string key)
        {
            var text = Get(key);
            if (string.IsNullOrEmpty(text) || loaded == null)
            {
                return new NXObject[0];
            }

            return text.Split(',').Select(s => uint.TryParse(s, out var id) && loaded.TryGetValue(id, out var o) ? o : null)
                .Where(o => o != null).ToArray();
        }

        public string Format()
        {
            var sb = new StringBuilder();
            sb.Append(Escape(Kind)).Append('\t').Append(Id.ToString(CultureInfo.InvariantCulture));
            foreach (var f in fields)
            {
                sb.Append('\t').Append(Escape(f.Key).Replace("=", "\\e")).Append('=').Append(Escape(f.Value));
            }

            return sb.ToString();
        }

        public static PartRecord Parse(string line, Dictionary<uint, NXObject> loaded)
        {
            var cells = line.Split('\t');
            uint.TryParse(cells.Length > 1 ? cells[1] : "0", out var id);
            var record = new PartRecord(Unescape(cells[0]), id, loaded);
            for (int i = 2; i < cells.Length; i++)
            {
                int eq = cells[i].IndexOf('=');
                if (eq > 0)
                {
                    record.fields.Add(new KeyValuePair<string, string>(Unescape(cells[i].Substring(0, eq)), Unescape(cells[i].Substring(eq + 1))));
                }
            }

            return record;
        }

        public static string Num(double v)
        {
            return v.ToString("R", CultureInfo.InvariantCulture);
        }

        private double[] Doubles(string key, int count)
        {
            var parts = (Get(key) ?? string.Empty).Split(',');
            var d = new double[count];
            for (int i = 0; i < count && i < parts.Length; i++)
            {
                double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d[i]);
            }

            return d;
        }

        private static string Escape(string s)
        {
            return (s ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }

            return sb.ToString();
        }
    }

    /// <summary>Reads and writes part files. The first line is the part itself ("part", its attributes);
    /// each next line one object, written by its StandInSave and made again by its class's StandInLoad.</summary>
    public static class PartFile
    {
        public const string Header = "# NX stand-in part file: kind<TAB>id<TAB>key=value...";

        private static Dictionary<string, Type> kinds;

        /// <summary>The line kinds: every class of the loaded NXOpen stand-in with [PartFileKind].</summary>
        public static Dictionary<string, Type> Kinds
        {
            get
            {
                if (kinds == null)
                {
                    kinds = new Dictionary<string, Type>();
                    foreach (var type in typeof(PartFile).Assembly.GetTypes())
                    {
                        var kind = type.GetCustomAttribute<PartFileKindAttribute>(false);
                        if (kind != null)
                        {
                            kinds[kind.Kind] = type;
                        }
                    }
                }

                return kinds;
            }
        }

        public static void Write(BasePart part, string path)
        {
            var lines = new List<string> { Header };
            var head = new PartRecord("part", 0);
            part.StandInSave(head);
            lines.Add(head.Format());
            foreach (var obj in part.StandInObjects.ToList())
            {
                WriteObject(lines, obj, null);
            }

            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }

            File.WriteAllLines(path, lines, new UTF8Encoding(false));
        }

        /// <summary>
        /// Reads only the tab-separated text this stub writes. A part file saved by NX is not in
        /// this format, so the stub cannot open it.
        /// </summary>
        public static void Read(BasePart part, string path)
        {
            var loaded = new Dictionary<uint, NXObject>();
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                var record = PartRecord.Parse(line, loaded);
                if (record.Kind == "part")
                {
                    part.StandInRead(record);
                    continue;
                }

                if (!Kinds.TryGetValue(record.Kind, out var type))
                {
                    Console.Error.WriteLine($"NX stand-in: {path}: unknown line kind '{record.Kind}' skipped");
                    continue;
                }

                var load = type.GetMethod("StandInLoad", BindingFlags.Public | BindingFlags.Static);
                var obj = (NXObject)load.Invoke(null, new object[] { part, record });
                if (obj == null)
                {
                    continue;
                }

                if (obj.OwningPart == null)
                {
                    Model.Add(part, obj);
                }

                obj.StandInRead(record);
                loaded[record.Id] = obj;
            }
        }

        private static void WriteObject(List<string> lines, NXObject obj, NXObject parent)
        {
            var kind = obj.GetType().GetCustomAttribute<PartFileKindAttribute>(false);
            if (kind == null || obj.StandInDeleted)
            {
                return;
            }

            bool worth = parent == null || obj.Name.Length > 0 || obj.StandInAttributes.Count > 0
                || (obj is DisplayableObject d && d.StandInHasOwnColor);
            if (worth)
            {
                var record = new PartRecord(kind.Kind, (uint)obj.Tag);
                obj.StandInSave(record);
                lines.Add(record.Format());
            }

            foreach (var child in obj.StandInChildren())
            {
                WriteObject(lines, child, obj);
            }
        }
    }
}
