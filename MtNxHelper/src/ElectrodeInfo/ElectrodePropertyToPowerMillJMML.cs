/*
 * Builds PowerMill JMML job text from one electrode's properties and saves it as one or two files,
 * depending on a config flag and on how the rough, semi-finish and fine materials compare. Main
 * picks the stage grouping. For a split it first calls ReplaceTypeTemplate, which sets the
 * excluded stages' counts and gaps to "0" and puts the stage material on the material line.
 * ReplaceTemplate then fills the remaining placeholders, and WeiteFileJmml saves the text.
 * ReplaceTypeTemplate has to run first because it works on the raw placeholders, and it builds a
 * new list rather than editing the template field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using MtImsLibrary;
using MtEntity;
using ConfigData = MtEntity.Config.ConfigData;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 电极数据转PowerMillJMML
    /// </summary>
    public class ElectrodePropertyToPowerMillJMML : ElectrodePropertyToPowerMill
    {
        /// <summary>
        /// Each &lt;Name&gt; placeholder is replaced by the electrode property of that name;
        /// PartPath, NUMBER and NUM are handled separately in ReplaceTemplate.
        /// </summary>
        private List<string> JmmlTemplateInfos = new List<string>() { "[START]", "MOLD_TYPE=2", "MOLD_PATH=<PartPath>", "ELECTRODE_NAME=<Electorde_ID>", "ELECTRODE_EDM_POINT=", "ELECTRODE_RSF=<Rough_Count>,<Rough_Gap>,<Semi_Finish_Count>,<Semi_Finish_Gap>,<Fine_Count>,<Fine_Gap>", "ELECTRODE_MATERIAL=<Materials>", "ELECTRODE_BOM_SIZE=<Specs>", "ELECTRODE_NOTE=<EDM_Remarks>", "[END]" };
        /// <summary>
        /// Adds no state of its own; the file path and electrode attribute go straight to the base
        /// class.
        /// </summary>
        public ElectrodePropertyToPowerMillJMML(string fullFileName, ElectrodeAttribute electrodeAttribute) : base(fullFileName, electrodeAttribute)
        {

        }
        /// <summary>
        /// Writes one or two job files per electrode, splitting by stage material when configured;
        /// any failure is returned as code -1 with the message instead of being thrown.
        /// </summary>
        public override RunResult Main()
        {
            // These three stage materials decide the split, and a null or empty one counts as
            // unset.
            string rMaterial = this.ElectrodeProperty.Rough_Materials;
            string semiMaterial = this.ElectrodeProperty.Semi_Finish_Materials;
            string fMaterial = this.ElectrodeProperty.Fine_Materials;
            List<string> jmmlTemplates = new List<string>();
            List<string> jmmlTypeTemplates = new List<string>();
            string Value = string.Empty;
            try
            {
                // With the flag off, one file carries every stage and is named by the general
                // Materials value.
                if (ConfigData.Config.DefaultElectrodeBaseConfig.JmmlSplitMatrial)
                {
                    // All three stage materials are set. Equal rough and fine materials give a
                    // single file with every stage, whatever the semi-finish material.
                    if (!string.IsNullOrEmpty(rMaterial) && !string.IsNullOrEmpty(semiMaterial) && !string.IsNullOrEmpty(fMaterial))
                    {
                        // Example: rough "Cu", semi "Gr", fine "Cu" gives one combined file named
                        // "Cu" plus the ID, and the semi-finish material plays no part.
                        if ((rMaterial == semiMaterial && rMaterial == fMaterial) || rMaterial == fMaterial)
                        {
                            Value = ReplaceTemplate(this.JmmlTemplateInfos);
                            WeiteFileJmml(Value, rMaterial);
                        }
                        else if (rMaterial == semiMaterial)
                        {
                            // Here rough equals semi but fine differs. The RS file keeps rough and
                            // semi-finish values and zeroes fine, under the rough material. The F
                            // file zeroes rough and semi-finish, under the fine material.
                            jmmlTypeTemplates = ReplaceTypeTemplate(JmmlTemplateInfos, OutInfoTypeEnum.RS);
                            Value = ReplaceTemplate(jmmlTypeTemplates);
                            WeiteFileJmml(Value, rMaterial);

                            jmmlTypeTemplates = ReplaceTypeTemplate(JmmlTemplateInfos, OutInfoTypeEnum.F);
                            Value = ReplaceTemplate(jmmlTypeTemplates);
                            WeiteFileJmml(Value, fMaterial);
                        }
                        else
                        {
                            // Reached when rough differs from both semi and fine. Example: rough
                            // "Cu", semi "Gr", fine "W" gives a rough-only file named "Cu" plus
                            // the ID and a semi-plus-fine file named "W" plus the ID, so "Gr"
                            // names no file.
                            jmmlTypeTemplates = ReplaceTypeTemplate(JmmlTemplateInfos, OutInfoTypeEnum.R);
                            Value = ReplaceTemplate(jmmlTypeTemplates);
                            WeiteFileJmml(Value, rMaterial);

                            jmmlTypeTemplates = ReplaceTypeTemplate(JmmlTemplateInfos, OutInfoTypeEnum.SF);
                            Value = ReplaceTemplate(jmmlTypeTemplates);
                            WeiteFileJmml(Value, fMaterial);
                        }
                    }
                    else if (!string.IsNullOrEmpty(rMaterial) && !string.IsNullOrEmpty(fMaterial))
                    {
                        if (rMaterial == fMaterial)
                        {
                            Value = ReplaceTemplate(this.JmmlTemplateInfos);
                            WeiteFileJmml(Value, rMaterial);
                        }
                        else
                        {
                            // R zeroes semi-finish and fine, and F zeroes rough and semi-finish,
                            // so the semi-finish count and gap appear in neither file.
                            jmmlTypeTemplates = ReplaceTypeTemplate(JmmlTemplateInfos, OutInfoTypeEnum.R);
                            Value = ReplaceTemplate(jmmlTypeTemplates);
                            WeiteFileJmml(Value, rMaterial);

                            jmmlTypeTemplates = ReplaceTypeTemplate(JmmlTemplateInfos, OutInfoTypeEnum.F);
                            Value = ReplaceTemplate(jmmlTypeTemplates);
                            WeiteFileJmml(Value, fMaterial);
                        }
                    }
                    else
                    {
                        // Fewer than both rough and fine materials are set, so nothing is split.
                        // If Materials is null, the string concatenation names the file by the ID
                        // alone.
                        Value = ReplaceTemplate(this.JmmlTemplateInfos);
                        WeiteFileJmml(Value, this.ElectrodeProperty.Materials);
                    }
                }
                else
                {
                    Value = ReplaceTemplate(this.JmmlTemplateInfos);
                    WeiteFileJmml(Value, this.ElectrodeProperty.Materials);
                }
            }
            catch (Exception ex)
            {
                // Only the message survives. If the second write fails, the first file is already
                // on disk and stays there.
                return new RunResult(-1, ex.Message);
            }
            // Code 1 marks success, with no message.
            return new RunResult(1, string.Empty);
        }

        /// <summary>
        /// Returns the template with the placeholders of excluded stages set to "0" and Materials
        /// replaced by the stage material; other placeholders are left for ReplaceTemplate.
        /// </summary>
        private List<string> ReplaceTypeTemplate(List<string> outTemplates, OutInfoTypeEnum outInfoType)
        {
            List<string> outJmmlTemplates = new List<string>();
            // Each input line yields exactly one output line, in the same order.
            foreach (var item in outTemplates)
            {
                string templateLine = item;
                // Lines without a placeholder, such as "[START]" or "MOLD_TYPE=2", are copied
                // unchanged.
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
                        // The pattern's group "pro" holds the bare property name, and the checks
                        // below ignore case.
                        string property = match.Result("${pro}");
                        switch (outInfoType)
                        {
                            // All hands back the untouched template list as soon as the first
                            // placeholder is seen.
                            case OutInfoTypeEnum.All:
                                return outTemplates;
                            case OutInfoTypeEnum.R:
                                // Example: the RSF line becomes
                                // "<Rough_Count>,<Rough_Gap>,0,0,0,0", and the rough placeholders
                                // stay for ReplaceTemplate. Replace swaps every occurrence of that
                                // placeholder in the line.
                                if (property.Equals("Semi_Finish_Count", StringComparison.OrdinalIgnoreCase) || property.Equals("Semi_Finish_Gap", StringComparison.OrdinalIgnoreCase) || property.Equals("Fine_Count", StringComparison.OrdinalIgnoreCase) || property.Equals("Fine_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    templateLine = templateLine.Replace(fullProperty, "0");
                                }
                                if (property.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    // This replaces the placeholder before ReplaceTemplate runs,
                                    // so the line carries the stage material instead of the
                                    // general one.
                                    templateLine = templateLine.Replace(fullProperty, this.ElectrodeProperty.Rough_Materials);
                                }
                                break;
                            // F gives "0,0,0,0,<Fine_Count>,<Fine_Gap>" and the fine material on
                            // the material line.
                            case OutInfoTypeEnum.F:
                                if (property.Equals("Rough_Count", StringComparison.OrdinalIgnoreCase) || property.Equals("Rough_Gap", StringComparison.OrdinalIgnoreCase) || property.Equals("Semi_Finish_Count", StringComparison.OrdinalIgnoreCase) || property.Equals("Semi_Finish_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    templateLine = templateLine.Replace(fullProperty, "0");
                                }
                                if (property.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    templateLine = templateLine.Replace(fullProperty, this.ElectrodeProperty.Fine_Materials);
                                }
                                break;
                            // RS zeroes only the fine pair and uses the rough material, since
                            // rough and semi-finish share it.
                            case OutInfoTypeEnum.RS:
                                if (property.Equals("Fine_Count", StringComparison.OrdinalIgnoreCase) || property.Equals("Fine_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    templateLine = templateLine.Replace(fullProperty, "0");
                                }
                                if (property.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    templateLine = templateLine.Replace(fullProperty, this.ElectrodeProperty.Rough_Materials);
                                }
                                break;
                            // SF gives
                            // "0,0,<Semi_Finish_Count>,<Semi_Finish_Gap>,<Fine_Count>,<Fine_Gap>"
                            // and labels the file with the fine material.
                            case OutInfoTypeEnum.SF:
                                if (property.Equals("Rough_Count", StringComparison.OrdinalIgnoreCase) || property.Equals("Rough_Gap", StringComparison.OrdinalIgnoreCase))
                                {
                                    templateLine = templateLine.Replace(fullProperty, "0");
                                }
                                if (property.Equals("Materials", StringComparison.OrdinalIgnoreCase))
                                {
                                    templateLine = templateLine.Replace(fullProperty, this.ElectrodeProperty.Fine_Materials);
                                }
                                break;
                            // Any other enum value leaves the line as it is.
                            default:
                                break;

                        }
                    }
                }
                outJmmlTemplates.Add(templateLine);
            }

            return outJmmlTemplates;
        }


        /// <summary>
        /// Saves to a "jmml" folder next to the electrode file, named material plus electrode ID,
        /// so two materials give two files. The text is written in GB2312 and an existing file is
        /// overwritten.
        /// </summary>
        private void WeiteFileJmml(string filestr, string Materials)
        {
            // The output folder depends only on where the electrode file sits, not on the
            // material.
            FileInfo electrodeFile = new FileInfo(this.ElectrodeFullFileName);
            string resultDir = Path.Combine(electrodeFile.DirectoryName, "jmml");
            // The folder is created on first use, so later calls reuse it.
            if (!Directory.Exists(resultDir))
            {
                Directory.CreateDirectory(resultDir);
            }
            // Material and ID are joined with no separator: "Cu" and "E01" give "CuE01.jmml". A
            // second call with the same material and ID replaces the first file.
            string savePath = Path.Combine(resultDir, Materials + this.ElectrodeProperty.Electorde_ID + ".jmml");
            File.WriteAllText(savePath, filestr, Encoding.GetEncoding("GB2312"));
        }
    }
}
