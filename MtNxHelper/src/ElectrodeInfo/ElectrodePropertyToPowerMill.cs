/*
 * Base for exporters that fill PowerMill text templates from one electrode's attributes. A
 * subclass supplies Main and passes template lines to ReplaceTemplate, which substitutes each
 * <Name> placeholder. PartPath becomes the file name given to the constructor, and NUMBER or NUM
 * becomes 1. Any other name becomes the same-named public property of the electrode attribute,
 * read by reflection in GetPropertyValue. The three gap properties are further adjusted by
 * configured offsets before substitution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MtImsLibrary;
using MtEntity;
using System.Text.RegularExpressions;
using ConfigData = MtEntity.Config.ConfigData;


namespace MtNxHelper.ElectrodeInfo
{
    public abstract class ElectrodePropertyToPowerMill
    {
        /// <summary>
        /// Matches a placeholder such as &lt;Rough_Gap&gt; and captures the word inside the
        /// brackets as group pro.
        /// </summary>
        protected const string regexProperty = @"\<(?<pro>\w+)\>";
        protected string ElectrodeFullFileName { get; set; }

        protected ElectrodeAttribute ElectrodeProperty { get; set; }
        public abstract RunResult Main();

        /// <summary>
        /// Stores the file name and attribute that ReplaceTemplate reads. The attribute is
        /// dereferenced by reflection and in the gap cases, so it must not be null when templates
        /// are filled.
        /// </summary>
        public ElectrodePropertyToPowerMill(string fullFileName, ElectrodeAttribute electrodeAttribute)
        {
            this.ElectrodeFullFileName = fullFileName;
            this.ElectrodeProperty = electrodeAttribute;
        }

        /// <summary>
        /// Returns the processed lines joined with Environment.NewLine, and lines without
        /// placeholders are copied as they are. string.Replace swaps every occurrence of a token in
        /// the line, so a repeated placeholder is filled on its first match.
        /// </summary>
        protected string ReplaceTemplate(List<string> outTemplates)
        {
            List<string> outJmmlTemplates = new List<string>();
            foreach (var item in outTemplates)
            {
                string templateLine = item;
                if (Regex.IsMatch(templateLine, regexProperty))
                {
                    MatchCollection matchCollection = Regex.Matches(templateLine, regexProperty);
                    foreach (Match match in matchCollection)
                    {
                        string fullProperty = match.Value;
                        if (string.IsNullOrEmpty(fullProperty))
                        {
                            continue;
                        }
                        string property = match.Result("${pro}");
                        // PartPath, NUMBER and NUM are compared ignoring case, but property names
                        // and the gap cases below are matched case-sensitively.
                        if (property.Equals("PartPath", StringComparison.OrdinalIgnoreCase))
                        {
                            templateLine = templateLine.Replace(fullProperty, this.ElectrodeFullFileName);
                            continue;
                        }
                        if (property.Equals("NUMBER", StringComparison.OrdinalIgnoreCase) || property.Equals("NUM", StringComparison.OrdinalIgnoreCase))
                        {
                            templateLine = templateLine.Replace(fullProperty, "1");
                            continue;
                        }
                        string value = this.GetPropertyValue(property);

                        if (!string.IsNullOrEmpty(value))
                        {
                            switch (property)
                            {
                                case "Rough_Gap":
                                    if (this.ElectrodeProperty.Gap_Offset_Body)
                                    {
                                        value = ConfigData.Config.DefaultElectrodeBaseConfig.OutRGapOffset.ToString();
                                    }
                                    else
                                    {
                                        value = (Convert.ToDouble(value) + Convert.ToDouble(ConfigData.Config.DefaultElectrodeBaseConfig.OutRGapOffset)).ToString();
                                    }

                                    break;
                                case "Semi_Finish_Gap":
                                    if (this.ElectrodeProperty.Gap_Offset_Body)
                                    {
                                        value = ConfigData.Config.DefaultElectrodeBaseConfig.OutSGapOffset.ToString();
                                    }
                                    else
                                    {
                                        value = (Convert.ToDouble(value) + Convert.ToDouble(ConfigData.Config.DefaultElectrodeBaseConfig.OutSGapOffset)).ToString();
                                    }
                                    break;
                                case "Fine_Gap":
                                    if (this.ElectrodeProperty.Gap_Offset_Body)
                                    {
                                        value = ConfigData.Config.DefaultElectrodeBaseConfig.OutFGapOffset.ToString();
                                    }
                                    else
                                    {
                                        value = (Convert.ToDouble(value) + Convert.ToDouble(ConfigData.Config.DefaultElectrodeBaseConfig.OutFGapOffset)).ToString();
                                    }
                                    break;
                                default:
                                    break;
                            }
                            templateLine = templateLine.Replace(fullProperty, value);
                        }
                        else
                        {
                            // An unknown name, a null property or an empty string all become 0, so
                            // no placeholder is left in the output.
                            templateLine = templateLine.Replace(fullProperty, "0");
                        }
                    }
                }
                outJmmlTemplates.Add(templateLine);
            }
            return string.Join(Environment.NewLine, outJmmlTemplates.ToArray());
        }

        /// <summary>
        /// Looks up a public instance property whose name equals title exactly and returns its
        /// text. Non-string values use ToString, so a bool gives "True" or "False". Returns an
        /// empty string when no property matches or its value is null.
        /// </summary>
        private string GetPropertyValue(string title)
        {
            PropertyInfo[] propertyInfos = this.ElectrodeProperty.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var info in propertyInfos)
            {
                if (info.Name == title)
                {
                    object obj = info.GetValue(this.ElectrodeProperty);
                    if (obj != null)
                    {
                        if (obj.GetType() != typeof(System.String))
                        {
                            return obj.ToString();
                        }
                        else
                        {
                            return (string)obj;
                        }
                    }
                }
            }
            return string.Empty;
        }

        public enum OutInfoTypeEnum
        {
            R,
            S,
            F,
            RS,
            SF,
            All,
        }
    }
}
