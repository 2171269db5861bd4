// Stand-in for the NX host API (NXOpen): tags, tagged objects, named objects with user attributes,
// and displayable objects. Plain in-memory objects kept in NXOpen.StandIn.Model.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>An object's handle in the session; 0 is no object.</summary>
    public enum Tag : uint
    {
        Null = 0
    }

    /// <summary>The error the host raises when a call cannot be done.</summary>
    public partial class NXException : Exception
    {
        public NXException(string message) : base(message)
        {
        }

        public NXException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }

        public static NXException Create(int errorCode)
        {
            return new NXException(errorCode, "NX error " + errorCode);
        }
    }

    /// <summary>Every object of the session: it has a tag and is registered in the model.</summary>
    public partial class TaggedObject
    {
        protected TaggedObject()
        {
            Tag = Model.Register(this);
        }

        public Tag Tag { get; }

        public override string ToString()
        {
            return GetType().Name + " " + (uint)Tag;
        }
    }

    /// <summary>An object owned by a part: a name, user attributes and its part.</summary>
    public partial class NXObject : TaggedObject
    {
        private string name = string.Empty;

        public enum AttributeType
        {
            Boolean = 2,
            Integer = 3,
            Real = 4,
            String = 5,
            Time = 6,
            Any = 100
        }

        /// <summary>One user attribute as the callers hand it over.</summary>
        public struct AttributeInformation
        {
            public AttributeType Type;
            public string Category;
            public string Title;
            public string StringValue;
            public int IntegerValue;
            public double RealValue;
            public bool BooleanValue;
            public string TimeValue;
        }

        protected NXObject()
        {
        }

        /// <summary>The part that owns the object (null for a part or a session object).</summary>
        public virtual BasePart OwningPart => StandInOwner;

        /// <summary>The part the model keeps the object in (set by Model.Add).</summary>
        internal BasePart StandInOwner { get; set; }

        /// <summary>The user attributes, in the order they were first set. The stand-in's store.</summary>
        public List<StandInAttribute> StandInAttributes { get; } = new List<StandInAttribute>();

        /// <summary>True once the object was deleted from its part.</summary>
        public bool StandInDeleted { get; internal set; }

        public virtual string Name
        {
            get => name;
        }

        public virtual void SetName(string name)
        {
            this.name = name ?? string.Empty;
        }

        public virtual string JournalIdentifier => string.IsNullOrEmpty(name) ? GetType().Name.ToUpperInvariant() + "(" + (uint)Tag + ")" : name;

        /// <summary>The object an occurrence stands for; an object that is no occurrence is its own.</summary>
        public virtual NXObject Prototype => this;

        // ----- user attributes -----

        public void SetUserAttribute(AttributeInformation info, Update.Option option)
        {
            var a = FindAttribute(info.Title, AttributeType.Any) ?? AddAttribute(info.Title);
            a.Category = info.Category ?? string.Empty;
            a.Type = info.Type;
            switch (info.Type)
            {
                case AttributeType.Integer: a.Value = info.IntegerValue; break;
                case AttributeType.Real: a.Value = info.RealValue; break;
                case AttributeType.Boolean: a.Value = info.BooleanValue; break;
                case AttributeType.Time: a.Value = StandInAttribute.ParseTime(info.TimeValue); break;
                default: a.Type = AttributeType.String; a.Value = info.StringValue ?? string.Empty; break;
            }
        }

        public bool HasUserAttribute(string title, AttributeType type, int index)
        {
            return ReadAttribute(title, type) != null;
        }

        /// <summary>Where an object reads the attributes it has not set itself (a component: its part's).</summary>
        protected virtual NXObject StandInAttributeParent => null;

        private StandInAttribute ReadAttribute(string title, AttributeType type)
        {
            return FindAttribute(title, type) ?? StandInAttributeParent?.ReadAttribute(title, type);
        }

        public string GetStringUserAttribute(string title, int index)
        {
            return GetAttributeOrThrow(title).Text;
        }

        public int GetIntegerUserAttribute(string title, int index)
        {
            var a = GetAttributeOrThrow(title);
            return a.Value is int i ? i : Convert.ToInt32(a.Value is DateTime ? 0 : a.Value, CultureInfo.InvariantCulture);
        }

        public double GetRealUserAttribute(string title, int index)
        {
            var a = GetAttributeOrThrow(title);
            return a.Value is double d ? d : Convert.ToDouble(a.Value is DateTime ? 0 : a.Value, CultureInfo.InvariantCulture);
        }

        public bool GetBooleanUserAttribute(string title, int index)
        {
            var a = GetAttributeOrThrow(title);
            return a.Value is bool b ? b : string.Equals(a.Text, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The time as text that DateTime.TryParse reads back.</summary>
        public string GetTimeUserAttribute(string title, int index)
        {
            return GetAttributeOrThrow(title).Text;
        }

        public void DeleteUserAttribute(AttributeType type, string title, bool deleteEntireArray, Update.Option option)
        {
            var a = FindAttribute(title, type);
            if (a != null)
            {
                StandInAttributes.Remove(a);
            }
        }

        public void DeleteUserAttributes(AttributeType type, Update.Option option)
        {
            StandInAttributes.RemoveAll(a => type == AttributeType.Any || a.Type == type);
        }

        /// <summary>Sets (or replaces) one attribute; a title is unique per object.</summary>
        public void SetAttributeValue(string title, AttributeType type, object value)
        {
            var a = FindAttribute(title, AttributeType.Any) ?? AddAttribute(title);
            a.Type = type;
            a.Value = value;
        }

        /// <summary>The attribute with this title (and type, unless Any), or null.</summary>
        public StandInAttribute FindAttribute(string title, AttributeType type)
        {
            return StandInAttributes.FirstOrDefault(a => a.Title == title && (type == AttributeType.Any || a.Type == type));
        }

        private StandInAttribute AddAttribute(string title)
        {
            var a = new StandInAttribute { Title = title ?? string.Empty, Category = string.Empty };
            StandInAttributes.Add(a);
            return a;
        }

        private StandInAttribute GetAttributeOrThrow(string title)
        {
            return ReadAttribute(title, AttributeType.Any) ?? throw new NXException("Attribute not found: " + title);
        }
    }

    /// <summary>An object that shows in the graphics window: layer, colour, blank state.</summary>
    public partial class DisplayableObject : NXObject
    {
        protected DisplayableObject()
        {
        }

        private int? color;

        public enum ObjectFont
        {
            Solid = 1
        }

        public enum ObjectWidth
        {
            One = 5
        }

        public ObjectWidth LineWidth { get; set; } = ObjectWidth.One;

        public virtual int Layer { get; set; } = 1;

        /// <summary>The object's colour; a face or edge without one of its own shows its body's.</summary>
        public int Color
        {
            get => color ?? StandInDefaultColor;
            set => color = value;
        }

        /// <summary>True when a colour was set on this object itself.</summary>
        public bool StandInHasOwnColor => color.HasValue;

        protected virtual int StandInDefaultColor => 1;

        public bool IsBlanked { get; set; }

        public int Translucency { get; set; }

        public void Blank()
        {
            IsBlanked = true;
        }

        public void Unblank()
        {
            IsBlanked = false;
        }

        public void RedisplayObject()
        {
        }
    }
}
