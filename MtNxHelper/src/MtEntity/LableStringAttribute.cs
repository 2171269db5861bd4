using System;

namespace MtEntity
{
    /// <summary>
    /// Names the label resource that shows a member in a dialog.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class LableStringAttribute : Attribute
    {
        public LableStringAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Resource key of the label.
        /// </summary>
        public string Name { get; }
    }
}
