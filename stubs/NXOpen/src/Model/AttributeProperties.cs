// Stand-in for the NX host API: the attribute builder (one title and value written to many objects)
// and the session's attribute manager that makes it.
using System.Linq;

namespace NXOpen
{
    public partial class Session
    {
        /// <summary>
        /// The session makes one attribute manager on first use; the builder skips null objects
        /// and, on commit, writes Title as a string attribute with StringValue and Category to
        /// each, returning the first.
        /// </summary>
        private AttributeManager attributeManager;

        public AttributeManager AttributeManager => attributeManager ?? (attributeManager = new AttributeManager());
    }

    public partial class AttributeManager
    {
        internal AttributeManager()
        {
        }

        public AttributePropertiesBuilder CreateAttributePropertiesBuilder(BasePart part, NXObject[] objects, AttributePropertiesBuilder.OperationType operation)
        {
            return new AttributePropertiesBuilder(objects);
        }
    }

    /// <summary>Writes one string attribute (Title = StringValue) to each of its objects.</summary>
    public partial class AttributePropertiesBuilder : Builder
    {
        public enum OperationType
        {
            None,
            Create,
            Edit,
            Delete
        }

        private readonly NXObject[] objects;

        internal AttributePropertiesBuilder(NXObject[] objects)
        {
            this.objects = (objects ?? new NXObject[0]).Where(o => o != null).ToArray();
        }

        public string Title { get; set; } = string.Empty;

        public string Category { get; set; } = string.Empty;

        public string StringValue { get; set; } = string.Empty;

        protected override NXObject StandInCommit()
        {
            if (string.IsNullOrEmpty(Title) || objects.Length == 0)
            {
                throw new NXException(512008, "The attribute has no title or no object");
            }

            foreach (var obj in objects)
            {
                obj.SetAttributeValue(Title, NXObject.AttributeType.String, StringValue ?? string.Empty);
                obj.FindAttribute(Title, NXObject.AttributeType.String).Category = Category ?? string.Empty;
            }

            return objects.FirstOrDefault();
        }
    }
}
