/*
 * Renames a batch of parts by replacing the Find text with the Replace text throughout. ToRename
 * passes each part that has a NewName to RenamePart. RenamePart updates electrode body attributes
 * and names, layer categories, drawing sheets and part attributes, then saves and closes the part
 * and moves its file. It then opens each electrode part file, applies the same substitution, and
 * saves, closes and moves that file too. VerifyData checks the Find and Replace strings on its
 * own; ToRename does not call it.
 */
using MtImsLibrary;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Drawings;
using System.Collections.Generic;
using System.IO;

namespace MtNxHelper.ElectrodeBatch
{
    /// <summary>
    /// Find and Replace are shared by every method, so one instance applies a single substitution
    /// to all parts in PartDatas.
    /// </summary>
    public class ElectrodeRenameData
    {
        /// <summary>
        /// Must be non-empty before renaming, because String.Replace throws on an empty search
        /// value and Contains throws on null.
        /// </summary>
        public string Find { get; set; }
        public string Replace { get; set; }
        public List<RenamePartData> PartDatas { get; set; }

        public ElectrodeRenameData()
        {
            this.PartDatas = new List<RenamePartData>();
        }

        /// <summary>
        /// Only parts with a NewName are renamed; the collected list of file names is never filled.
        /// </summary>
        public void ToRename()
        {
            List<string> fileNames = new List<string>();
            // Parts are handled in list order, and each one is saved and closed before the next
            // begins.
            foreach (var item in this.PartDatas)
            {
                if (!string.IsNullOrEmpty(item.NewName))
                {
                    RenamePart(item);
                }
            }
        }

        private void RenamePart(RenamePartData renamePartData)
        {
            foreach (var electrodeInfo in renamePartData.Electrodes)
            {
                if (!string.IsNullOrEmpty(electrodeInfo.NewName))
                {
                    ElectrodeAttribute oldAttr = new ElectrodeAttribute();
                    // The clone keeps the original attribute unchanged, and only the copy gets the
                    // new ID.
                    ReflectionTool.Clone(electrodeInfo.Attribute, ref oldAttr);
                    // The new ID is the whole NewName, not a Find/Replace result, while Mould_ID
                    // below is substituted.
                    oldAttr.Electorde_ID = electrodeInfo.NewName;
                    if (!string.IsNullOrEmpty(oldAttr.Mould_ID))
                    {
                        // No Contains check is needed, because Replace returns the text unchanged
                        // when Find is absent.
                        oldAttr.Mould_ID = oldAttr.Mould_ID.Replace(this.Find, this.Replace);
                    }
                    foreach (var body in electrodeInfo.Graphic.Bodys)
                    {
                        // Attributes are written to every body of the electrode, but only names
                        // containing Find are changed.
                        oldAttr.SetProperty(body);
                        if (body.Name.Contains(this.Find))
                        {
                            string tempBodyName = body.Name.Replace(this.Find, this.Replace);
                            body.SetName(tempBodyName);
                        }
                    }
                }
            }
            // With Find "A01" and Replace "B02", a category named "A01-E1" becomes "B02-E1", and
            // every occurrence is replaced.
            foreach (var item in renamePartData.Part.LayerCategories)
            {
                if (item.Name.Contains(this.Find))
                {
                    string tempCategory = item.Name.Replace(this.Find, this.Replace);
                    item.SetName(tempCategory);
                }
            }
            // Sheets come from renamePartData.Part.
            foreach (var item in renamePartData.Part.DrawingSheets)
            {
                if (item.Name.Contains(this.Find))
                {
                    string tempSheetName = item.Name.Replace(this.Find, this.Replace);
                    item.SetName(tempSheetName);
                }
                // The sheet attribute is read for every sheet, whether or not the sheet was
                // renamed, but it is written back only when its electrode ID changed.
                DrawingSheetAttribute tempSheetAttr = item.GetProperty<DrawingSheetAttribute>();
                if (!string.IsNullOrEmpty(tempSheetAttr.Electorde_ID))
                {
                    if (tempSheetAttr.Electorde_ID.Contains(this.Find))
                    {
                        tempSheetAttr.Electorde_ID = tempSheetAttr.Electorde_ID.Replace(this.Find, this.Replace);
                        tempSheetAttr.SetProperty(item);
                    }
                }
            }

            ElectrodeProjectInformaion partAttribute = renamePartData.Part.GetProperty<ElectrodeProjectInformaion>();
            if (!string.IsNullOrEmpty(partAttribute.Electrode_Number_Prefix)
                && partAttribute.Electrode_Number_Prefix.Contains(this.Find))
            {
                partAttribute.Electrode_Number_Prefix = partAttribute.Electrode_Number_Prefix.Replace(this.Find, this.Replace);
            }
            if (!string.IsNullOrEmpty(partAttribute.Mold_Number)
                && partAttribute.Mold_Number.Contains(this.Find))
            {
                partAttribute.Mold_Number = partAttribute.Mold_Number.Replace(this.Find, this.Replace);
            }
            // The part attribute is written back even when neither field changed.
            partAttribute.SetProperty(renamePartData.Part);

            // The path is read before Save closes the part; the file can only be moved after it is
            // closed.
            string fileFullPath = renamePartData.Part.FullPath;
            // Components are not saved, and the part is closed so that its file can be moved.
            renamePartData.Part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);

            // The bool result is not checked; if the move fails, the part stays saved at its old
            // path.
            ChangeFileName(fileFullPath);

            foreach (var item in renamePartData.Electrodes)
            {
                // Electrode part files are handled after the assembly part has been closed and
                // moved.
                if (item.PartCreated != System.DateTime.MinValue)
                {
                    RenameElectrodePart(item);
                }
            }
        }

        /// <summary>
        /// 重命名电极图档
        /// </summary>
        private void RenameElectrodePart(ElectrodeInfoData electrodeInfo)
        {
            // The load status is not examined after opening.
            PartLoadStatus pl;
            // A missing electrode part file is skipped without any message.
            if (electrodeInfo.PartCreated != System.DateTime.MinValue
                && File.Exists(electrodeInfo.ElectrodePartFilePath))
            {
                // The electrode part is opened as the display part.
                var electrodePart = Session.GetSession().Parts.OpenDisplay(electrodeInfo.ElectrodePartFilePath, out pl);
                // Unlike RenamePart, the electrode ID here is substituted with Find/Replace rather
                // than set to the electrode's NewName.
                ElectrodeAttribute oldAttr = electrodePart.GetProperty<ElectrodeAttribute>();
                if (!string.IsNullOrEmpty(oldAttr.Electorde_ID)
                    && oldAttr.Electorde_ID.Contains(this.Find))
                {
                    oldAttr.Electorde_ID = oldAttr.Electorde_ID.Replace(this.Find, this.Replace);
                }
                if (!string.IsNullOrEmpty(oldAttr.Mould_ID)
                    && oldAttr.Mould_ID.Contains(this.Find))
                {
                    oldAttr.Mould_ID = oldAttr.Mould_ID.Replace(this.Find, this.Replace);
                }
                // The same attribute is written to the part and then to each of its bodies.
                oldAttr.SetProperty(electrodePart);
                foreach (var item in electrodePart.Bodies)
                {
                    oldAttr.SetProperty(item);
                    if (item.Name.Contains(this.Find))
                    {
                        string tempBodyName = item.Name.Replace(this.Find, this.Replace);
                        item.SetName(tempBodyName);
                    }
                }
                string fileFullPath = electrodePart.FullPath;
                // As with the assembly part, the path is read first, because the part is closed
                // before ChangeFileName moves its file.
                electrodePart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);
                ChangeFileName(fileFullPath);
            }
        }

        /// <summary>
        /// Returns true only when the file was moved; a path without Find, an existing target or an
        /// exception gives false.
        /// </summary>
        private bool ChangeFileName(string oldFileName)
        {
            // Paths without Find are left alone; Replace applies to the whole path, folders
            // included, so folders may be created.
            if (oldFileName.Contains(this.Find))
            {
                try
                {
                    // Every occurrence in the full path is replaced, so "A01\A01-E1.prt" with Find
                    // "A01" and Replace "B02" becomes "B02\B02-E1.prt".
                    string newFilePath = oldFileName.Replace(this.Find, this.Replace);
                    FileInfo f = new FileInfo(newFilePath);
                    if (!Directory.Exists(f.DirectoryName))
                    {
                        Directory.CreateDirectory(f.DirectoryName);
                    }
                    if (File.Exists(newFilePath)) //判断同目录下文件名是否重复。
                    {
                        // A file already at the target path is another part: it is kept, and this
                        // part keeps its file name.
                        UI.GetUI().NXMessageBox.Show("Rename Part", NXOpen.NXMessageBox.DialogType.Error, newFilePath + " " + ToolsRes.The_file_already_exists);
                        return false;
                    }
                    // Only the file is moved; the old folder stays where it was.
                    File.Move(oldFileName, newFilePath);
                    return true;
                }
                catch (System.Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show("Rename Part", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when both strings are non-empty and differ; an empty Replace is
        /// rejected here even though String.Replace would accept it.
        /// </summary>
        public bool VerifyData()
        {
            if (string.IsNullOrEmpty(this.Find))
            {
                UI.GetUI().NXMessageBox.Show("Prompt", NXOpen.NXMessageBox.DialogType.Error, BatchRes.Please_enter_search);
                return false;
            }
            if (string.IsNullOrEmpty(this.Replace))
            {
                UI.GetUI().NXMessageBox.Show("Prompt", NXOpen.NXMessageBox.DialogType.Error, BatchRes.Please_enter_replaced);
                return false;
            }
            // Identical Find and Replace are rejected without a message.
            if (this.Find == this.Replace)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Groups a part with its electrodes and the name that decides whether ToRename handles it.
    /// </summary>
    public class RenamePartData
    {
        /// <summary>
        /// Electrodes is not created here, so it must be assigned before ToRename, because
        /// RenamePart iterates it.
        /// </summary>
        public RenamePartData(Part part)
        {
            this.Part = part;
        }
        public Part Part { get; set; }
        /// <summary>
        /// Only tested for emptiness; its text is never used as a file or part name.
        /// </summary>
        public string NewName { get; set; }
        public List<ElectrodeInfoData> Electrodes { get; set; }
    }
}
