using System.ComponentModel;
using System.Reflection;
using MtEntity.Utils;
using MtImsLibrary;

namespace MtEntity
{
    /// <summary>
    /// Reflection helpers shared by the dialogs: display names of members and deep copies.
    /// </summary>
    public static class PubClass
    {
        /// <summary>
        /// Display name of a property, field or enum value: the Chinese text of its Multilingual
        /// attribute, else its DisplayName or Description attribute, else its own name.
        /// </summary>
        public static string GetItemDispName(this MemberInfo info)
        {
            if (info == null)
            {
                return string.Empty;
            }
            var multilingual = info.GetCustomAttribute<MultilingualAttribute>();
            if (!string.IsNullOrEmpty(multilingual?.ChineseLanguage))
            {
                return multilingual.ChineseLanguage;
            }
            var displayName = info.GetCustomAttribute<DisplayNameAttribute>();
            if (!string.IsNullOrEmpty(displayName?.DisplayName))
            {
                return displayName.DisplayName;
            }
            var description = info.GetCustomAttribute<DescriptionAttribute>();
            if (!string.IsNullOrEmpty(description?.Description))
            {
                return description.Description;
            }
            return info.Name;
        }

        /// <summary>
        /// Deep copy of an object (see CloneTool.ToClone).
        /// </summary>
        public static T Clone<T>(T source)
        {
            return source.ToClone();
        }
    }
}
