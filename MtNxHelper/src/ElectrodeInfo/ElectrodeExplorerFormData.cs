/*
 * Exports the selected electrodes from the NX session in two ways: PDF drawings go into each
 * electrode's coordinate record, and standalone electrode part files get a top and an isometric
 * PNG, a JT file and an .mtp record. InitData must run first, because it captures the displayed
 * part and the part state that each part export restores afterwards. ToExportPart works in three
 * passes: it creates the part files, then displays each created part to capture images and JT,
 * then displays the original part again and closes the created ones. SelectElectrodes feeds both
 * exports, and progress goes to the passed status controls and the NX log.
 */
using MtEntity.Config;
using MtImsLibrary;
using MtImsLibrary.Server;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 电极排版表格窗口数据
    /// </summary>
    public class ElectrodeExplorerFormData
    {
        /// <summary>
        /// Options of the current part export; ExportPart reads OverwriteOldFile from it, so
        /// ToExportPart assigns it before the first export.
        /// </summary>
        public OperationSelection Operation { get; set; }

        /// <summary>
        /// Part displayed when InitData ran; ToExportPart returns the display to it and stores the
        /// image, JT and .mtp output under its path and journal identifier.
        /// </summary>
        public Part DisplayPart { get; set; }

        /// <summary>
        /// 全部电极
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }

        /// <summary>
        /// 选中导出的电极
        /// </summary>
        public List<ElectrodeInfoData> SelectElectrodes { get; set; }

        /// <summary>
        /// 导出成功电极
        /// </summary>
        public List<ElectrodeInfoData> SuccessElectrodes { get; set; }

        /// <summary>
        /// 导出图片电极
        /// </summary>
        public List<ElectrodeInfoData> SelectElectrodesTo { get; set; }

        /// <summary>
        /// 部件原始状态
        /// </summary>
        public Utils.OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// 初始化窗口数据
        /// </summary>
        public void InitData()
        {
            // Captured only here, so a change of displayed part after InitData is not seen by the
            // exports.
            DisplayPart = NXOpen.Session.GetSession().Parts.Display;
            // Restored in ExportPart's finally block after every electrode, so each part export
            // returns to the state from this moment, not from just before that export.
            OriginalPartState = new Utils.OriginalPartStaus();
        }

        /// <summary>
        /// 生成pdf文件
        /// </summary>
        public void ToExportPDF(ToolStripProgressBar tpBarProgress, ToolStripStatusLabel lable)
        {
            //删除旧文件
            DelPDFFile();
            // Collects the messages shown at the end; if nothing is skipped it stays empty and no
            // window opens.
            List<string> strings = new List<string>();
            //统计全部图纸数量
            int drawingSheets = SelectElectrodes.Select(e => e.Sheets.Count).Sum();
            if (drawingSheets == 0)
            {
                // With no sheets at all, every selected ID is listed under a heading message, and
                // the method stops before switching applications.
                strings = SelectElectrodes.Select(e => e.Attribute.Electorde_ID).ToList();
                strings.Insert(0, ElectrodeExplorerRes.There_are_no_drawings);
                ShowInformationWinFrm.ShowInfo(strings.ToArray());
                return;
            }
            tpBarProgress.Visible = true;
            //执行次数
            int excuCount = 0;
            //打开绘图应用
            NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
            foreach (var item in SelectElectrodes)
            {
                // An electrode without sheets adds 0 to the total, so skipping it keeps the
                // progress count in step.
                if (item.Sheets.Count < 1)
                {
                    strings.Add(item.Attribute.Electorde_ID + ElectrodeExplorerRes.There_are_no_drawings);
                    AddLog(item.Attribute.Electorde_ID + " PDF", new OperationResult("No drawings"));
                    continue;
                }
                // Without a coordinate record there is nowhere to store the PDFs, so none of this
                // electrode's sheets are exported or counted in excuCount.
                if (item.ElectrodeCoordinate == null)
                {
                    strings.Add(item.ElectrodeId + ElectrodeExplorerRes.There_is_no_EDM_coordinate_data_);
                    PubTools.WriteNXLog($"Electrode {item.ElectrodeId} Coordinate is nothing");
                    continue;
                }
                foreach (var sheet in item.Sheets)
                {
                    //进度条效果
                    excuCount++;
                    SetBarProgressValue(tpBarProgress, lable, drawingSheets, excuCount, $"{ElectrodeExplorerRes.Export_PDF} {sheet.Name}");
                    //统一打印到运行目录
                    string pdfFile = LocalFileManager.GetElectrodeDrawingPdfFilePath(sheet.Name);
                    OperationResult result = ExportTools.ExportPdf(sheet, pdfFile);
                    // A PDF is stored only when the export reports success and the file is on
                    // disk; otherwise the stored entries stay as they were.
                    if (result.Success && File.Exists(pdfFile))
                    {
                        var pdfFileContent = LocalFileManager.GetFileContent(pdfFile, item.Attribute.Mould_ID, FileInformationTypeEnum.PdfFile);
                        //清除服务器上的旧图纸,同名文件
                        var rmItems = item.ElectrodeCoordinate.PdfFiles.Where(p => p.FileName== pdfFileContent.FileName).ToList();
                        foreach (var ritem in rmItems)
                        {
                            item.ElectrodeCoordinate.PdfFiles.Remove(ritem);
                        }
                        
                        item.ElectrodeCoordinate.PdfFiles.Add(pdfFileContent);
                    }
                    AddLog(sheet.Name + " PDF", result);
                }
                // Saved for every electrode that reached the sheet loop, even when all of its
                // sheet exports failed.
                item.ElectrodeCoordinate.ModifyAt = DateTime.Now;
                LocalFileManager.SaveElectrodeCoordinate(item.ElectrodeCoordinate);
            }
            lable.Text = ElectrodeExplorerRes.PDF_export_tasks_have_been_completed;
            tpBarProgress.Visible = false;
            //关闭绘图应用
            NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_MODELING");
            if (strings.Count > 0)
            {
                ShowInformationWinFrm.ShowInfo(strings.ToArray());
            }
        }

        /// <summary>
        /// 删除PDF文件
        /// </summary>
        private void DelPDFFile()
        {
            // Delete errors are gathered so that one locked file does not stop the others; they
            // are all shown in a single message box.
            StringBuilder sb = new StringBuilder();
            foreach (var item in SelectElectrodes)
            {
                // The path is built from the electrode ID only to find its folder; the pattern
                // "ID_*.pdf" then removes every sheet PDF of that ID, as sheets are named
                // "ID_<part names>", and leaves "E010_1.pdf" to E010.
                string pdfFile = LocalFileManager.GetElectrodeDrawingPdfFilePath(item.Attribute.Electorde_ID);
                FileInfo pdfFileInfo = new FileInfo(pdfFile);
                if (Directory.Exists(pdfFileInfo.DirectoryName))
                {
                    var Files = Directory.GetFiles(pdfFileInfo.DirectoryName, $"{item.Attribute.Electorde_ID}_*.pdf");
                    if (Files != null && Files.Length > 0)
                    {
                        foreach (var file in Files)
                        {
                            try
                            {
                                File.Delete(file);
                            }
                            catch(Exception ex)
                            {
                                sb.AppendLine(ex.ToString());
                            }
                        }
                    }
                }
            }
            if(sb.Length > 0)
            {
                System.Windows.MessageBox.Show(sb.ToString());
            }
        }

        /// <summary>
        /// 生成电极
        /// </summary>
        public void ToExportPart(OperationSelection operation, ToolStripStatusLabel lable)
        {
            // Reset on every call, so the image, JT and closing passes only see electrodes whose
            // part was created in this run.
            SuccessElectrodes = new List<ElectrodeInfoData>();
            Operation = operation;
            foreach (var item in SelectElectrodes)
            {
                //从面直接计算模型坐标,工艺电极坐标,整体电极坐标
                item.Graphic.CalcCoordinate();
                // ExportPart also sets item.ElectrodePart, which the later passes display and then
                // close.
                OperationResult exportPartResult = ExportPart(item);
                AddLog(item.Attribute.Electorde_ID + " Part", exportPartResult);
                if (exportPartResult.Success)
                {
                    lable.Text = ElectrodeExplorerRes.Export_Part +" "+ item.ElectrodeId;
                    SuccessElectrodes.Add(item);
                    // ExportImage and ExportJt write into ElectrodeGraphic, so it must exist
                    // before the second pass.
                    if (item.ElectrodeGraphic == null)
                    {
                        item.ElectrodeGraphic = new ElectrodeGraphicFiles();
                        item.ElectrodeGraphic.Electorde_ID = item.ElectrodeId;//某些情况会为空
                    }
                    // Optional JMML output, switched by the base electrode configuration and built
                    // from the new part's path and the electrode attributes.
                    if (ConfigData.Config.DefaultElectrodeBaseConfig.OutPropertyToJmml)
                    {
                        ElectrodePropertyToPowerMill proJmml = new ElectrodePropertyToPowerMillJMML(item.ElectrodePart.FullPath, item.Attribute);
                        MtEntity.RunResult jmmlResult = proJmml.Main();
                        AddLog(item.Attribute.Electorde_ID + " jmml", new OperationResult(jmmlResult.ResultInfo));
                    }
                }
                else
                {
                    // A failure is logged a second time under the prt label and shown to the user
                    // at once, one window per failed electrode.
                    AddLog(item.Attribute.Electorde_ID + " prt", exportPartResult);
                    ShowInformationWinFrm.ShowInfo(item.Attribute.Electorde_ID + ".prt " + exportPartResult.Messages);
                }
            }
            // Second pass: each created part becomes the displayed part, because ExportImage
            // captures the screen of whatever is displayed.
            foreach (var item in SuccessElectrodes)
            {
                PubTools.SetDisPlay(item.ElectrodePart);
                lable.Text = $"Export Image {item.ElectrodeId}";
                OperationResult imageResult = ExportImage(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                AddLog(item.Attribute.Electorde_ID + " Image", imageResult);

                lable.Text = $"Export JT {item.ElectrodeId}";
                OperationResult jtResult = ExportJt(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                AddLog(item.Attribute.Electorde_ID + " JT", jtResult);

                // The .mtp record is saved under the original displayed part's path and
                // identifier, not the electrode part's.
                LocalFileManager.SaveElectrodeMtpFile(DisplayPart.FullPath, DisplayPart.JournalIdentifier, item.ElectrodeId, item.ElectrodeGraphic);
            }
            // The original part is displayed again before the created parts are closed, so none of
            // them is displayed when it closes.
            PubTools.SetDisPlay(DisplayPart);
            foreach (var item in SuccessElectrodes)
            {
                // Closes only the electrode part and not its tree, then clears the reference so a
                // later run cannot use a closed part.
                item.ElectrodePart.Close(Part.CloseWholeTree.False, Part.CloseModified.UseResponses, null);
                item.ElectrodePart = null;
            }
            lable.Text=ElectrodeExplorerRes.All_export_tasks_have_been_completed;
        }

        /// <summary>
        /// Writes one NX log line per step, with the result's Messages placed into the text.
        /// </summary>
        private void AddLog(string id, OperationResult result)
        {
            PubTools.WriteNXLog($"Export electrode {id} / use time {result.Messages} milliseconds;");
        }

        /// <summary>
        /// Captures a 200 by 200 top view and an isometric view of the displayed electrode part,
        /// stores both as file contents in ElectrodeGraphic and deletes the local PNGs. The layer
        /// state is recorded before the changes and restored in finally, so the layer changes never
        /// outlast the capture.
        /// </summary>
        private OperationResult ExportImage(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            Utils.OriginalPartStaus originalPart = new Utils.OriginalPartStaus();
            try
            {
                //第1层设为工作层,其它层不可见
                ufs.Layer.SetStatus(1, UFConstants.UF_LAYER_WORK_LAYER);
                // Layers 2 to 256 become inactive, so only layer 1 shows in the image; that is the
                // layer that ExportTools.ExportPart puts the body copy on.
                for (int layerNum = 1; layerNum <= 256; layerNum++)
                {
                    if (layerNum == 1)
                    {
                        continue;
                    }
                    //UF_LAYER_INACTIVE_LAYER 不可见层。模型保存于这种层类别中，但层在单元中不可见。
                    ufs.Layer.SetStatus(layerNum, UFConstants.UF_LAYER_INACTIVE_LAYER);
                }
                NxScreenImage screenImage = new NxScreenImage(200, 200, NXOpen.View.Canned.Top);
                screenImage.ModelingScreen("Top");
                // The PNG path comes from the original part's path and name, and any old file
                // there is removed; a failed delete is ignored, which leaves Save to raise the
                // error.
                string outpngFile = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".png");
                {
                    FileInfo fi = new FileInfo(outpngFile);
                    if (!Directory.Exists(fi.DirectoryName))
                    {
                        Directory.CreateDirectory(fi.DirectoryName);
                    }
                    try
                    {
                        if (File.Exists(outpngFile))
                        {
                            File.Delete(outpngFile);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                screenImage.PngBitmap.Save(outpngFile);
                // The content is read into the record before the file is deleted, so the PNG
                // exists on disk only between these two steps.
                item.ElectrodeGraphic.Picture = LocalFileManager.GetFileContent(outpngFile, item.Attribute.Mould_ID, FileInformationTypeEnum.image);
                File.Delete(outpngFile);
                //旧的电火花默认为等轴测图,为了防止统计人员造图的时候产生复制
                screenImage.ModelingScreen("Isometric");
                // The second capture gets its own name, e.g. E010Isometric.png, so it does not
                // clash with the top image.
                outpngFile = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + "Isometric.png");
                screenImage.PngBitmap.Save(outpngFile);
                item.ElectrodeGraphic.IsometricPicture = LocalFileManager.GetFileContent(outpngFile, item.Attribute.Mould_ID, FileInformationTypeEnum.image);
                File.Delete(outpngFile);
                return new OperationResult();
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog($"ExportImage:{ex.Message};");
                // The error is logged and returned as a message result; ToExportPart only logs it,
                // so the JT and .mtp steps still run.
                return new OperationResult(ex.Message);
            }
            finally
            {
                originalPart.ToOrigianlState();
            }
        }

        /// <summary>
        /// Exports the saved electrode part file to STEP, stores the content in
        /// ElectrodeGraphic.StpFile and deletes the local file; the path follows the same pattern
        /// as the PNG and JT files.
        /// </summary>
        private OperationResult ExportStp(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            try
            {
                string outFile = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".stp");
                FileInfo fi = new FileInfo(outFile);
                if (!Directory.Exists(fi.DirectoryName))
                {
                    Directory.CreateDirectory(fi.DirectoryName);
                }
                OperationResult operationResult = ExportTools.ExportStp(item.ElectrodePart.FullPath, outFile);
                if (operationResult.Success)
                {
                    item.ElectrodeGraphic.StpFile = LocalFileManager.GetFileContent(outFile, item.Attribute.Mould_ID, FileInformationTypeEnum.Stp);
                    File.Delete(outFile);
                }
                return operationResult;
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog($"ExportStp:{ex.Message};");
                return new OperationResult(ex.Message);
            }
        }

        /// <summary>
        /// Same steps as ExportStp, but for JT: ID.JT is written from the saved electrode part, and
        /// only on reported success is it read into JtFile and deleted locally.
        /// </summary>
        private OperationResult ExportJt(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            try
            {
                string outFile = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".JT");
                FileInfo fi = new FileInfo(outFile);
                if (!Directory.Exists(fi.DirectoryName))
                {
                    Directory.CreateDirectory(fi.DirectoryName);
                }
                OperationResult operationResult = ExportTools.ExportJT(item.ElectrodePart.FullPath, outFile);
                if (operationResult.Success)
                {
                    item.ElectrodeGraphic.JtFile = LocalFileManager.GetFileContent(outFile, item.Attribute.Mould_ID, FileInformationTypeEnum.JtFile);
                    File.Delete(outFile);
                }
                return operationResult;
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog($"ExportJt:{ex.Message};");
                return new OperationResult(ex.Message);
            }
        }

        /// <summary>
        /// Creates a standalone .prt file for the electrode from its first body, placed by the
        /// coordinates that CalcCoordinate computed; with no body it returns the No Bodys message
        /// at once.
        /// </summary>
        private OperationResult ExportPart(ElectrodeInfoData item)
        {
            if (item.Graphic.Bodys.Count < 1)
            {
                return new OperationResult("No Bodys");
            }

            //当前电极图纸文件所在的目录
            Part displayPart = Session.GetSession().Parts.Work;
            //返回导出实体路径
            string filePath = LocalFileManager.GetElectrodeExportPartFilePath(displayPart.FullPath, item.Attribute.Electorde_ID + ".prt");

            // An old file counts as existing whether it is on disk or only loaded in the session.
            if (File.Exists(filePath) || PubTools.GetPart(filePath) != null)
            {
                //老图在单元空间存在时才更新
                if (Operation.OverwriteOldFile)
                {
                    // With overwrite on, the loaded copy is closed and the file deleted; any
                    // failure is ignored and creation goes on below.
                    try
                    {
                        var p = PubTools.GetPart(filePath);
                        if (p != null)
                        {
                            p.Close(Part.CloseWholeTree.False, Part.CloseModified.UseResponses, null);
                        }
                        File.Delete(filePath);
                    }
                    catch (Exception)
                    {
                        //忽略关闭部件或删除文件的错误
                    }
                }
                else
                {
                    //已经存在就直接打开电极,然后返回,不生成电极
                    item.ElectrodePart = PubTools.GetPart(filePath);
                    // Without overwrite, the existing part is reused (opened if not loaded) and
                    // set as ElectrodePart, and the returned message reports that the file already
                    // exists.
                    if (item.ElectrodePart == null)
                    {
                        item.ElectrodePart = Session.GetSession().Parts.Open(filePath, out var loadStatus);
                    }
                    return new OperationResult(ElectrodeExplorerRes.The_file_already_exists_Please_delete_the_file_and_try_again);
                }
            }
            try
            {
                FileInfo fi = new FileInfo(filePath);
                if (!Directory.Exists(fi.DirectoryName))
                {
                    Directory.CreateDirectory(fi.DirectoryName);
                }

                // Only Bodys[0] is used; any further bodies in the list are not exported.
                Tag bodyTag=item.Graphic.Bodys[0].Tag;
                if (item.Graphic.Bodys[0].IsBlanked)
                {
                    ufs.Obj.SetBlankStatus(bodyTag, UFConstants.UF_OBJ_NOT_BLANKED);
                }
                // The current work layer is read before switching to the configured CAM copy
                // layer, and both layers are kept out of the loop below.
                ufs.Layer.AskWorkLayer(out int layer);
                int copyLayer = ConfigData.Config.DefaultElectrodeBaseConfig.CopyElectrodeCamLayer;
                if(layer!= copyLayer)
                {
                    ufs.Layer.SetStatus(copyLayer, UFConstants.UF_LAYER_WORK_LAYER);
                }
                // Layers 1 to 255, except the two kept ones, are made inactive; layer 256 is not
                // changed by this loop.
                for (int layerNum = 1; layerNum < 256; layerNum++)
                {
                    //排除层
                    if (layerNum == layer || layerNum == copyLayer)
                    {
                        continue;
                    }
                    //UF_LAYER_INACTIVE_LAYER 不可见层。模型保存于这种层类别中，但层在单元中不可见。
                    ufs.Layer.SetStatus(layerNum, UFConstants.UF_LAYER_INACTIVE_LAYER);
                }
                // Copies the body into a new component file; on success r.Tag holds that
                // component.
                OperationResult r = ExportTools.ExportPart(item.Graphic.Bodys[0], filePath, item.Graphic.Coordinates.OriginPoint, item.Graphic.Coordinates.PartM3x3);
                if (r.Success)
                {
                    // The new file is the component's prototype. It gets the electrode attributes
                    // and is saved, then the component is removed from the work assembly, so the
                    // .prt stands alone while the part stays loaded for the image and JT passes.
                    NXOpen.Assemblies.Component changedComponent = r.Tag as NXOpen.Assemblies.Component;
                    NXOpen.Part changedPart = (NXOpen.Part)changedComponent.Prototype;
                    PropertyTool.SetProperty(item.Graphic.Attribute, changedPart);
                    changedPart.Save(NXOpen.BasePart.SaveComponents.False, NXOpen.BasePart.CloseAfterSave.False);
                    item.ElectrodePart = changedPart;
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(changedComponent);
                }
                return r;
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {
                // Restores the state captured in InitData, which undoes the blank and layer
                // changes above after each electrode; if InitData never ran, nothing is restored.
                OriginalPartState?.ToOrigianlState();
            }
        }

        /// <summary>
        /// 进度条设置
        /// </summary>
        /// <param name="tpBarProgress"></param>
        /// <param name="lbBarProgress"></param>
        /// <param name="maxNum">最大值</param>
        /// <param name="value">当前值</param>
        /// <param name="message">当前目标</param>
        private void SetBarProgressValue(ToolStripProgressBar tpBarProgress, ToolStripLabel lbBarProgress, int maxNum, int value, string message)
        {
            // The percentage is truncated: value 3 of maxNum 8 gives 37.5, cast to 37, and the
            // label reads "3/8 37%" followed by the message. maxNum must not be zero, which
            // ToExportPDF checks before calling.
            int setValue = (int)(((double)value / (double)maxNum) * 100);
            string lbMsg = $"{value}/{maxNum} {setValue}% {message}";
            tpBarProgress.Value = setValue;
            lbBarProgress.Text = lbMsg;
        }

        /// <summary>
        /// One UF session handle shared by the layer and object calls of this instance.
        /// </summary>
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
    }

}
