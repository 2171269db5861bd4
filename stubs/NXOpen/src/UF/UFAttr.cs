// Stand-in for the NX host API: UF Attr (user attributes, in the same store as NXObject's).
namespace NXOpen.UF
{
    /// <summary>UF Attr: writes user attributes. Types as the callers use them: 1 integer, 2 real,
    /// 5 string, 8 boolean.</summary>
    public partial class UFAttr
    {
        /// <summary>One user attribute as the UF calls hand it over.</summary>
        public struct Info
        {
            public string category;
            public string title;
            public int type;
            public int integer_value;
            public double real_value;
            public string string_value;
            public bool bool_value;
        }

        public void InitUserAttributeInfo(ref Info info)
        {
            info = new Info { category = string.Empty, title = string.Empty, string_value = string.Empty };
        }

        /// <summary>Sets (or replaces) the attribute on the object.</summary>
        public void SetUserAttribute(Tag objectTag, ref Info info, bool update)
        {
            var obj = UFModelTools.Get<NXObject>(objectTag);
            switch (info.type)
            {
                case 1: obj.SetAttributeValue(info.title, NXObject.AttributeType.Integer, info.integer_value); break;
                case 2: obj.SetAttributeValue(info.title, NXObject.AttributeType.Real, info.real_value); break;
                case 5: obj.SetAttributeValue(info.title, NXObject.AttributeType.String, info.string_value ?? string.Empty); break;
                case 8: obj.SetAttributeValue(info.title, NXObject.AttributeType.Boolean, info.bool_value); break;
                default: throw new NXException("Unknown attribute type " + info.type);
            }

            obj.FindAttribute(info.title, NXObject.AttributeType.Any).Category = info.category ?? string.Empty;
        }
    }
}
