// Stand-in for the NX host API: the base of the dialog blocks and their property lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.BlockStyler
{
    /// <summary>A block of a dialog. Every value a block holds is a named property in StandInProperties;
    /// the typed members and the PropertyList read and write the same store.</summary>
    public partial class UIBlock
    {
        public Dictionary<string, object> StandInProperties { get; } = new Dictionary<string, object>();

        /// <summary>The block's name (the dlx "name").</summary>
        public string Name { get; internal set; }

        public BlockDialog StandInDialog { get; internal set; }

        public string Label
        {
            get => StandInGet("Label", string.Empty);
            set => StandInProperties["Label"] = value;
        }

        public bool Enable
        {
            get => StandInGet("Enable", true);
            set => StandInProperties["Enable"] = value;
        }

        public bool Show
        {
            get => StandInGet("Show", true);
            set => StandInProperties["Show"] = value;
        }

        public PropertyList GetProperties()
        {
            return new PropertyList(this);
        }

        public void Focus()
        {
        }

        /// <summary>A property's value, or the fallback when it is unset or of another type.</summary>
        public T StandInGet<T>(string name, T fallback)
        {
            return StandInProperties.TryGetValue(name, out var v) && v is T t ? t : fallback;
        }

        /// <summary>Sets the block's default from the dlx "value" text (called once at creation).</summary>
        public virtual void StandInSetDefault(string text)
        {
            StandInProperties["Value"] = text;
        }

        /// <summary>Applies one answer, as the user's input into this block. Returns false when the block
        /// takes no answers; the dialog then calls update_cb.</summary>
        public virtual bool StandInAnswer(string text)
        {
            StandInSetDefault(text);
            return true;
        }
    }

    /// <summary>The dialog's top block: it finds the dialog's blocks by name.</summary>
    public partial class CompositeBlock : UIBlock
    {
        internal readonly Dictionary<string, UIBlock> Blocks = new Dictionary<string, UIBlock>();

        public UIBlock FindBlock(string blockId)
        {
            return Blocks.TryGetValue(blockId, out var block) ? block : null;
        }
    }

    /// <summary>A block's properties by name, over the block's own store.</summary>
    public partial class PropertyList : IDisposable
    {
        private readonly UIBlock block;

        internal PropertyList(UIBlock block)
        {
            this.block = block;
        }

        public double GetDouble(string name) => Convert.ToDouble(Get(name, 0.0));

        public void SetDouble(string name, double value) => Set(name, value);

        public int GetInteger(string name) => Convert.ToInt32(Get(name, 0));

        public void SetInteger(string name, int value) => Set(name, value);

        public string GetString(string name) => Convert.ToString(Get(name, string.Empty));

        public void SetString(string name, string value) => Set(name, value ?? string.Empty);

        public bool GetLogical(string name) => Convert.ToBoolean(Get(name, false));

        public void SetLogical(string name, bool value) => Set(name, value);

        public int GetEnum(string name) => Convert.ToInt32(Get(name, 0));

        public void SetEnum(string name, int value) => Set(name, value);

        public string GetEnumAsString(string name)
        {
            var members = GetEnumMembers(name);
            int i = GetEnum(name);
            return i >= 0 && i < members.Length ? members[i] : string.Empty;
        }

        public void SetEnumAsString(string name, string value)
        {
            SetEnum(name, Array.IndexOf(GetEnumMembers(name), value));
        }

        public string[] GetEnumMembers(string name) => (string[])Get(name + "Members", new string[0]);

        public void SetEnumMembers(string name, string[] value) => Set(name + "Members", value ?? new string[0]);

        public string[] GetStrings(string name) => (string[])Get(name, new string[0]);

        public void SetStrings(string name, string[] value) => Set(name, value ?? new string[0]);

        public int[] GetIntegerVector(string name) => (int[])Get(name, new[] { 0 });

        public void SetIntegerVector(string name, int[] value) => Set(name, value ?? new int[0]);

        public TaggedObject[] GetTaggedObjectVector(string name) => (TaggedObject[])Get(name, new TaggedObject[0]);

        public void SetTaggedObjectVector(string name, TaggedObject[] value) => Set(name, value ?? new TaggedObject[0]);

        public Point3d GetPoint(string name) => (Point3d)Get(name, new Point3d());

        public void SetPoint(string name, Point3d value) => Set(name, value);

        public Vector3d GetVector(string name) => (Vector3d)Get(name, new Vector3d());

        public void SetVector(string name, Vector3d value) => Set(name, value);

        public void Dispose()
        {
        }

        private object Get(string name, object fallback)
        {
            name = name == "WideValue" ? "Value" : name;
            return block.StandInProperties.TryGetValue(name, out var v) && v != null ? v : fallback;
        }

        private void Set(string name, object value)
        {
            name = name == "WideValue" ? "Value" : name;
            block.StandInProperties[name] = value;
        }
    }
}
