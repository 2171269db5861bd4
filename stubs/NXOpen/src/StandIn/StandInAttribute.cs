// Stand-in for the NX host API: one user attribute of an object, as the in-memory model keeps it.
using System;
using System.Globalization;

namespace NXOpen.StandIn
{
    /// <summary>A user attribute: title (unique per object), category, type and value
    /// (string, int, double, bool or DateTime).</summary>
    public sealed class StandInAttribute
    {
        private static readonly string[] TimeFormats =
        {
            "yyyy-MM-dd HH:mm:ss", "yyyy MM dd HH mm ss", "dd MMM yyyy HH:mm:ss", "dd MMM yyyy HH:mm", "dd MMM yyyy"
        };

        public string Title { get; set; }

        public string Category { get; set; }

        public NXObject.AttributeType Type { get; set; }

        public object Value { get; set; }

        /// <summary>The value as text (times as yyyy-MM-dd HH:mm:ss, numbers invariant).</summary>
        public string Text
        {
            get
            {
                switch (Value)
                {
                    case null: return string.Empty;
                    case DateTime t: return t.ToString(TimeFormats[0], CultureInfo.InvariantCulture);
                    case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                    case bool b: return b ? "true" : "false";
                    default: return Convert.ToString(Value, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>Reads a time given in one of the host's formats or any text DateTime reads.</summary>
        public static DateTime ParseTime(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return DateTime.MinValue;
            }

            if (DateTime.TryParseExact(text.Trim(), TimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out t)
                || DateTime.TryParse(text, out t))
            {
                return t;
            }

            return DateTime.MinValue;
        }

        /// <summary>Makes the value of the given type from its text (the part file's form).</summary>
        public static object FromText(NXObject.AttributeType type, string text)
        {
            switch (type)
            {
                case NXObject.AttributeType.Integer: return int.Parse(text, CultureInfo.InvariantCulture);
                case NXObject.AttributeType.Real: return double.Parse(text, CultureInfo.InvariantCulture);
                case NXObject.AttributeType.Boolean: return text == "true";
                case NXObject.AttributeType.Time: return ParseTime(text);
                default: return text;
            }
        }

        public NXObject.AttributeInformation ToInformation()
        {
            var info = new NXObject.AttributeInformation { Title = Title, Category = Category, Type = Type };
            switch (Value)
            {
                case int i: info.IntegerValue = i; break;
                case double d: info.RealValue = d; break;
                case bool b: info.BooleanValue = b; break;
                case DateTime _: info.TimeValue = Text; break;
                default: info.StringValue = Text; break;
            }

            return info;
        }
    }
}
