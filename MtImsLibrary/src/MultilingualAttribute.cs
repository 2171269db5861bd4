/*
 * Attaches one display name set to any code element; of the four names the constructor takes, only
 * the Chinese one is kept, read through ChineseLanguage.
 */
namespace MtImsLibrary
{
    using System;

    /// <summary>
    /// 多语言显示名特性（英文、简体中文、繁体/其它、日文）
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class MultilingualAttribute : Attribute
    {
        /// <summary>
        /// 按语言给出显示名
        /// </summary>
        public MultilingualAttribute(string englishLanguage, string chineseLanguage, string otherLanguage, string japaneseLanguage)
        {
            // A getter-only property can be set only in the constructor, so the name cannot change
            // afterwards.
            ChineseLanguage = chineseLanguage;
        }

        /// <summary>
        /// 中文显示名
        /// </summary>
        public string ChineseLanguage { get; }
    }
}
