/*
 * Runs NX CAM post-processing for one part and turns the result into program bills. Start switches
 * the display to the part and into the manufacturing application. It then gouge-checks the
 * selected bills if asked, lets each bill compute its data, and posts every selected tool group
 * once per eligible machine post. Z extents and NC file contents are recorded, and group and tool
 * rows are copied into the program bills. Optional later steps draw sheets with views, dimensions
 * and a table, export them to PDF, save and upload one packet, and delete the local files; the
 * first three steps stop the chain by returning false with messages in WringInfos.
 */
using MtEntity.Config;
using MtImsLibrary;
using MtImsLibrary.Config;
using MtImsLibrary.Server;
using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Export.DataExportTools;
using MtNxHelper.Upload;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// 后处理帮助类
    /// </summary>
    public class PostProcessHelper
    {
        /// <summary>
        /// Shared job state: every step reads the Selected flags on bills, groups and tools from it
        /// and writes its results (Z extents, machine programs, sheets, local file paths) back into
        /// the same objects.
        /// </summary>
        private PostProcessData Data;
        /// <summary>
        /// Holds the UF session used for layer and view calls in the drafting steps.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Captured from the work part when the helper is constructed, so posting uses the CAM
        /// setup of whatever part was the work part at that moment.
        /// </summary>
        private CAMSetup CamSetup = NXOpen.Session.GetSession().Parts.Work.CAMSetup;

        /// <summary>
        /// Collects failure messages; Start returns nothing, so a caller has to read this list to
        /// learn why processing stopped early.
        /// </summary>
        public List<string> WringInfos { get; set; } = new List<string>();
        private bool GroupPosted { get; set; } = false;

        public PostProcessHelper(PostProcessData data)
        {
            Data = data;
        }

        /// <summary>
        /// Uses the upload flag stored in the job data.
        /// </summary>
        public void Start()
        {
            Start(Data.UpLoad);
        }

        /// <summary>
        /// 开始后处理
        /// </summary>
        public void Start(bool upload)
        {
            // The part is displayed and the manufacturing application entered first because the
            // gouge check and Postprocess both act on the CAM setup. Drawing comes before saving
            // because saving exports the sheets that drawing stored in each bill, and deletion
            // comes last because saving reads the local NC and PDF files.
            PubTools.SetDisPlay(Data.PostPart.OwnerPart);
            NXOpenAPI.ToUG_APP_MANUFACTURING();
            // A failed check returns with no message from this class; the messages come from the
            // failing bill.
            if(!GougeCheck())
            {
                return;
            }

            if (!ToReadData()) { return; }
            if(!ToProcess()) { return; }

            // Drawing reports no failure; it only fills bill.Sheets, which the save step later
            // exports.
            ToBilling();

            ToSaveBilling(upload);
            // Deletion runs only when packaging ran, because the packet has already read the file
            // contents by then.
            if (Data.Package && Data.DeleteFileAfterCompleted)
            {
                //删除创建的本地文件
                ToDeleteLocalFiles();
            }
        }

        private bool GougeCheck()
        {
            // With checking switched off, every bill passes.
            if (Data.GougeCheck == false)
            {
                return true;
            }
            List<CAMObject> blank_group_objects = new List<CAMObject>();
            // Stops at the first selected bill that fails and copies only that bill's messages;
            // later bills are not checked.
            foreach (var item in Data.PostPart.PostBills)
            {
                if (!item.Selected) { continue; }
                if (!item.GougeCheck(Data.ToolCollisionCheck))
                {
                    WringInfos.AddRange( item.WringInfos);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 第一步，程序名称结合，搜集信息
        /// </summary>
        private bool ToReadData()
        {
            // Each selected bill computes its data from the template. The first failure copies
            // that bill's messages and ends the run before any posting.
            foreach (var postbill in Data.PostPart.PostBills)
            {
                if (!postbill.Selected) { continue; }
                if (!postbill.CalcData(Data.Template))
                {
                    WringInfos.AddRange(postbill.WringInfos);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 第二步，后处理、收集数据
        /// </summary>
        private bool ToProcess()
        {
            // A machine template is skipped when its auto-change-tool flag matches the part kind:
            // electrode parts skip templates flagged for electrodes, and other parts skip
            // templates flagged for parts. For example, an electrode part with machines M1
            // (electrode flag) and M2 (no flag) is posted only for M2. One failed machine ends the
            // step.
            foreach (var machineTemplate in Data.Machines)
            {
                if (Data.PostPart.IsElectorde && machineTemplate.IsAutoChangeToolForElectrode)
                    continue;
                if (!Data.PostPart.IsElectorde && machineTemplate.IsAutoChangeToolForPart)
                    continue;
                if (!ToRowPostExport(machineTemplate))
                    return false;
            }
            // Second pass: after posting, every program bill of each selected bill receives rows.
            // The bill created during posting is included. Rows are appended as a group followed
            // by its selected tools, repeated for each selected group.
            foreach (var postBill in Data.PostPart.PostBills)
            {
                if (!postBill.Selected) { continue; }
                foreach (var progarm in postBill.ProgramBills)
                {
                    foreach (var groupData in postBill.GroupPostNXObjects)
                    {
                        if (!groupData.Selected) { continue; }
                        // For a bill without AutoTool, the group row copy is marked as having no
                        // file and its machine program list is emptied, while each tool copy gets
                        // its own copied list of machine programs. For an AutoTool bill the roles
                        // swap: the group copy carries the machine programs and the tool copies
                        // are marked as having no file.
                        if (!progarm.AutoTool)
                        {
                            ProgramRow newGroup = null;
                            ReflectionTool.Clone<ProgramRow>(groupData, ref newGroup);
                            newGroup.FileExist = false;
                            newGroup.MachinePrograms.Clear();
                            progarm.ProgramRows.Add(newGroup);
                            foreach (var toolData in groupData.PostNXObjects)
                            {
                                if (!toolData.Selected) { continue; }
                                ProgramRow newTool = null;
                                ReflectionTool.Clone<ProgramRow>(toolData, ref newTool);
                                List<MachineProgram> mach = null;
                                ReflectionTool.Clones<MachineProgram>(toolData.MachinePrograms, ref mach);
                                newTool.MachinePrograms = mach;
                                progarm.ProgramRows.Add(newTool);
                            }
                        }
                        else
                        {
                            ProgramRow newGroup = null;
                            ReflectionTool.Clone<ProgramRow>(groupData, ref newGroup);
                            List<MachineProgram> mach = null;
                            ReflectionTool.Clones<MachineProgram>(groupData.MachinePrograms, ref mach);
                            newGroup.MachinePrograms = mach;
                            progarm.ProgramRows.Add(newGroup);

                            foreach (var toolData in groupData.PostNXObjects)
                            {
                                if (!toolData.Selected) { continue; }
                                ProgramRow newTool = null;
                                ReflectionTool.Clone<ProgramRow>(toolData, ref newTool);
                                newTool.FileExist = false;
                                progarm.ProgramRows.Add(newTool);
                            }

                        }

                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Posts every selected tool of every selected bill with one machine post. It writes the NC
        /// files into a subfolder of ProgramPath named after the post, so each machine's output
        /// stays apart.
        /// </summary>
        private bool ToRowPostExport(MachineTemplate machineTemplate)
        {
            string subPostDir = Path.Combine(Data.ProgramPath, machineTemplate.PostName);
            if (!Directory.Exists(subPostDir))
            {
                Directory.CreateDirectory(subPostDir);
            }
            foreach (var postBill in Data.PostPart.PostBills)
            {
                if (!postBill.Selected) { continue; }
                // Rows from posting go into the bill's first non-AutoTool program bill; a new one
                // is created and added when none exists.
                var group = postBill.ProgramBills.Where(b => b.AutoTool == false).FirstOrDefault();
                if (group == null)
                {
                    group = GetNewProgramBill(Data.PostPart.ResId, postBill);
                    postBill.ProgramBills.Add(group);
                }
                // PostName is a comma-separated list, and this machine's post is appended without
                // a duplicate check. For example, "P1" with post "P2" becomes "P1,P2", and empty
                // entries are dropped when the list is split.
                var postName = group.PostName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                postName.Add(machineTemplate.PostName);
                group.PostName = string.Join(",", postName);
                foreach (var groupData in postBill.GroupPostNXObjects)
                {
                    if (!groupData.Selected) { continue; }
                    foreach (var toolData in groupData.PostNXObjects)
                    {
                        if (!toolData.Selected) { continue; }
                        // The file name is the tool's program group name plus the template
                        // extension. Two selected tools with the same group name under one post
                        // therefore write to the same path.
                        var filename = toolData.ProgramGroupName + machineTemplate.Extension;
                        var file_path = Path.Combine(subPostDir, filename);
                        // Success is judged only by whether the output file exists afterwards. A
                        // missing file records the path and a message and aborts the whole posting
                        // step.
                        CamSetup.Postprocess(new CAMObject[] { toolData.NXNcGroup }, machineTemplate.PostName, file_path, CAMSetup.OutputUnits.PostDefined);
                        if (!File.Exists(file_path))
                        {
                             WringInfos.Add(file_path);
                             WringInfos.Add(PostProcessRes.The_output_post_processing_file_failed);
                            return false;
                        }
                        //更新Z轴高度
                        if (toolData.Updateed == false)
                        {
                            // Z extents are computed only on the first post that reaches a tool;
                            // Updateed makes later machines reuse them. The parsers are tried in
                            // order: absolute Fanuc first, the incremental parser if G90 was not
                            // found, and the HSM parser if G91 was not found either. The last
                            // parser run supplies Max_z and Min_z.
                            NcCodeCalc calc = new FanucNcCodeCalc(file_path, true, toolData.ToolNumber);
                            calc.Calc();
                            if (calc.IsFanucG90 == false)
                            {
                                calc = new IncreaseCodeCalc(file_path, true, toolData.ToolNumber);
                                calc.Calc();
                                if (calc.IsFanucG91 == false)
                                {
                                    calc = new HSMNcCodeCalc(file_path, true, toolData.ToolNumber);
                                    calc.Calc();
                                }
                            }
                            // Tool extents are shifted by the bill's Z offset. The group extents
                            // only ever widen through Max/Min over its tools.
                            toolData.ZAxisigMaximum = calc.Max_z + postBill.Z_Offset;
                            toolData.ZAxisigMinimum = calc.Min_z + postBill.Z_Offset;
                            groupData.ZAxisigMaximum = Math.Max(groupData.ZAxisigMaximum, calc.Max_z + postBill.Z_Offset);
                            groupData.ZAxisigMinimum = Math.Min(groupData.ZAxisigMinimum, calc.Min_z + postBill.Z_Offset);
                            toolData.Updateed = true;
                            if (postBill.ToolLengthUseDepth)
                            {
                                var maxZ = postBill.PartsViewBox.WcsMaxZ + postBill.Z_Offset;
                                // The offset cancels out, so the length is WcsMaxZ minus Min_z,
                                // truncated toward zero, plus one. For example, WcsMaxZ 50 and
                                // Min_z -12.3 give 62.3, then 62, then 63.
                                var toollenth = (int)(maxZ - (postBill.Z_Offset + calc.Min_z)) + 1;
                                toolData.ToolLength = toollenth;
                            }
                        }
                        // Each post adds one machine program per tool with a fresh GUID. The file
                        // content is read immediately and the path is kept in LocalNcFiles for
                        // later cleanup.
                        MachineProgram machineProgram = new MachineProgram
                        {
                            FileGui = Guid.NewGuid().ToString(),
                            MachineName = machineTemplate.PostName
                        };
                        machineProgram.File= LocalFileManager.GetFileContent(file_path, Data.PostPart.ProgramAttribute.Mould_ID,  FileInformationTypeEnum.CutProgram);
                        toolData.LocalNcFiles.Add(file_path);
                        toolData.MachinePrograms.Add(machineProgram);
                        toolData.FileExist = true;
                    }
                }
            }
            return true;
        }

        private bool UpdateToolDepths(GroupPostNXObject groupData,List<NcProgramDepthData> ToolDepths, double zOffset)
        {
            if (groupData.Updateed)
            {
                return true;
            }
            if (ToolDepths.Count > 0)
            {
                NcProgramDepthData depthData = null;
                NcProgramDepthData lastDepthData = null;
                PostNXObject toolData = null;
                PostNXObject lastToolData = null;
                int count = Math.Max(groupData.PostNXObjects.Count, ToolDepths.Count);
                int i = 0;
                while (i++ < count)
                {
                    if (groupData.PostNXObjects.Count > i)
                    {
                        toolData = groupData.PostNXObjects[i];
                    }
                    if (ToolDepths.Count > i)
                    {
                        depthData = ToolDepths[i];
                    }                    
                    if (Data.PostPart.IsElectorde && depthData.ToolNumber == 0)
                    {
                        WringInfos.Add(toolData.ToolName + " " + PostProcessRes.There_is_no_tool_number_Please_check_the_tool_settings);
                        return false;
                    }
                    if (depthData.ToolNumber == toolData.ToolNumber)
                    {
                        toolData.ZAxisigMaximum = depthData.CutMaxZ + zOffset;
                        toolData.ZAxisigMinimum = depthData.CutMinZ + zOffset;
                        toolData.HoleWorking = depthData.HoleWorking;
                    }
                    else if (lastToolData != null && lastToolData.ToolNumber == depthData.ToolNumber)
                    {
                        lastToolData.ZAxisigMaximum = Math.Max(lastToolData.ZAxisigMaximum, depthData.CutMaxZ + zOffset);
                        lastToolData.ZAxisigMinimum = Math.Min(lastToolData.ZAxisigMinimum, depthData.CutMinZ + zOffset);
                    }
                    else if (lastDepthData != null && lastDepthData.ToolNumber == toolData.ToolNumber)
                    {
                        toolData.ZAxisigMaximum = lastDepthData.CutMaxZ + zOffset;
                        toolData.ZAxisigMinimum = lastDepthData.CutMinZ + zOffset;
                        toolData.HoleWorking = lastDepthData.HoleWorking;
                        lastToolData = toolData;
                    }
                    lastDepthData = depthData;
                }
            }
            else
            {
                foreach (var toolData in groupData.PostNXObjects)
                {
                    toolData.ZAxisigMaximum = groupData.ZAxisigMaximum;
                    toolData.ZAxisigMinimum = groupData.ZAxisigMinimum;
                }
            }
            groupData.Updateed = true;
            return true;
        }

        /// <summary>
        /// 获取新的程序清单
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        private ProgramBill GetNewProgramBill(string resid, PostBill bill)
        {
            // Builds an empty bill named after the post bill, carrying its total cut time and the
            // default creator from the automation server config. A new GUID and the current time
            // are used on each call, and AutoTool keeps its default.
            ProgramBill programBill = new ProgramBill();
            programBill.ResId = resid;
            programBill.ResName = bill.BillName;
            programBill.BillGuid = Guid.NewGuid().ToString();
            programBill.Create = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            programBill.CreateAt = DateTime.Now;
            programBill.CutTime = bill.TotalCutTime;
            return programBill;
        }

        /// <summary>
        /// 第三步，程序清单出图
        /// </summary>
        private void ToBilling()
        {
            // Skipped entirely unless shop documentation is requested.
            if (!Data.ShopDocumentation)
            {
                return;
            }
            // The template's drawing layer is made the work layer before any sheet, view or
            // annotation is created.
            ufs.Layer.SetStatus(Data.Template.DrawingLayer, UFConstants.UF_LAYER_ACTIVE_LAYER);
            //计算视图
            CalcView();
            //创建视图
            CreateModelingViews(Data.PostPart);
            // Restores the part state and work view, because view creation rotated and rescaled
            // the work view.
            Data.OriginalPartState?.ToOrigianlState();
            Data.OriginalPartState?.ToOrigianWorkView();
            foreach (var bill in Data.PostPart.PostBills)
            {
                if (!bill.Selected)
                {
                    continue;
                }
                // One sheet per selected bill, built from the first-page template and stored in
                // bill.Sheets for the PDF export in the save step.
                var sheet = CreateDrawingSheet(bill.BillName, Data.Template.FirstPageTemplateName, Data.Template.ProjectionAngle);
                sheet.Open();
                PropertyTool.SetAttribute(sheet, bill.BillName, 1);
                bill.Sheets.Add(sheet);
                List<DraftingView> draftingViews = new List<DraftingView>();
                foreach (var viewData in bill.Views)
                {
                    DraftingView draftingView = ImportView(sheet, viewData);
                    draftingViews.Add(draftingView);
                    ViewDimension(viewData, draftingView);
                }
                // The views are updated once per sheet, after all of them have been imported and
                // dimensioned.
                NXOpen.Session.GetSession().Parts.Work.DraftingViews.UpdateViews(draftingViews.ToArray());
                // The table rows mirror the program bill order: each selected group, then its
                // selected tools.
                List<SheetTableRowData> SheetTableRowDatas = new List<SheetTableRowData>();
                foreach (var item in bill.GroupPostNXObjects)
                {
                    if (!item.Selected) { continue; }
                    SheetTableRowDatas.Add(item);
                    foreach (var item1 in item.PostNXObjects)
                    {
                        if (!item1.Selected) { continue; }
                        SheetTableRowDatas.Add(item1);
                    }
                }
                ProgramBillTable programBillTable = new ProgramBillTable(SheetTableRowDatas, Data.Template, bill);
                programBillTable.ToDrawing();
            }
            // The switch to the drafting application happens only in interactive runs; batch
            // processing stays in manufacturing.
            if (!Data.BatchProcessing)
            {
                NXOpenAPI.NoUI_ToUG_APP_DRAFTING();
            }
        }

        /// <summary>
        /// 第五步，文件打包上传
        /// </summary>
        private void ToSaveBilling(bool upload)
        {
            // Nothing is exported, saved or uploaded unless packaging is requested.
            if (!Data.Package)
            {
                return;
            }

            //1.上传清单
            ProgramBillPacket programBillPacket = new ProgramBillPacket();
            programBillPacket.ResId = Data.PostPart.ResId;
            foreach (var item in Data.PostPart.PostBills)
            {
                if (!item.Selected) { continue; }
                // Each sheet is opened and exported to PDF under ProgramPath. Paths accumulate in
                // LocalAnnexFiles for attaching and later deletion.
                foreach (DrawingSheet sheet in item.Sheets)
                {
                    sheet.Open();
                    string annex_file_path = PubExportTools.ToExportPdf(sheet, Data.ProgramPath, false, string.Empty, string.Empty, ExportTypeEnum.PDF);
                    item.LocalAnnexFiles.Add(annex_file_path);
                }
                foreach (var newProgramBill in item.ProgramBills)
                {
                    // Bills in one packet are keyed by ResId and bill name. A later bill with the
                    // same key and the same row count is merged into the earlier one. A different
                    // row count replaces the earlier one.
                    var oldBill = programBillPacket.ProgramBills.Where(b => b.ResId == newProgramBill.ResId && b.ResName == newProgramBill.ResName).FirstOrDefault();
                    if (oldBill == null || oldBill.ProgramRows.Count() != newProgramBill.ProgramRows.Count())
                    {
                        if (oldBill != null)
                        {
                            programBillPacket.ProgramBills.Remove(oldBill);
                        }
                        programBillPacket.ProgramBills.Add(newProgramBill);
                        // PDFs are attached only when the bill is added fresh or replaces an
                        // earlier one; the merge branch below handles its own annexes.
                        foreach (var annex_file_path in item.LocalAnnexFiles)
                        {
                            newProgramBill.Annex.Add(LocalFileManager.GetFileContent(annex_file_path, Data.PostPart.ProgramAttribute.Mould_ID,  FileInformationTypeEnum.BillPDF));
                        }
                    }
                    else
                    {
                        // Merge: rows are paired by index and each new row's fields are copied
                        // onto the old row. Machine programs are matched by machine name, so an
                        // existing one has its file replaced and an unmatched one is appended. The
                        // post list becomes the union of names; for example, old "P1" plus new
                        // programs for P2 gives "P1,P2".
                        var postName = oldBill.PostName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        if (oldBill.ProgramRows.Count == newProgramBill.ProgramRows.Count)
                        {
                            for (int i = 0; i < newProgramBill.ProgramRows.Count; i++)
                            {
                                var oldRow = oldBill.ProgramRows[i];
                                var newRow = newProgramBill.ProgramRows[i];
                                UpdateOldRow(oldRow, newRow);
                                foreach (var mp in newRow.MachinePrograms)
                                {
                                    if (!postName.Contains( mp.MachineName))
                                    {
                                        postName.Add(mp.MachineName);
                                    }
                                    var oldMP= oldRow.MachinePrograms.Where(m => m.MachineName == mp.MachineName).FirstOrDefault();
                                    if (oldMP != null)
                                    {
                                        oldMP.File = mp.File;
                                    }
                                    else
                                    {
                                        oldRow.MachinePrograms.Add(mp);
                                    }
                                }
                            }


                            foreach (var annex_file_path in item.LocalAnnexFiles)
                            {
                                // The new PDF content is added and the earlier annex with the same
                                // file name is removed, so each name keeps only its latest
                                // content.
                                FileContent annfile = LocalFileManager.GetFileContent(annex_file_path, Data.PostPart.ProgramAttribute.Mould_ID,  FileInformationTypeEnum.BillPDF);
                                var oldanexfile = oldBill.Annex.Where(f => f.FileName == annfile.FileName) .FirstOrDefault();
                                oldBill.Annex.Add(annfile);
                                oldBill.Annex.Remove(oldanexfile);
                            }
                        }
                        oldBill.PostName = string.Join(",", postName);

                    }
                }
            }
            // The packet is always saved locally when packaging; uploading is an extra step on
            // top.
            LocalFileManager.SaveNcProgramBill(programBillPacket);

            // The upload carries this single packet.
            if (upload)
            {
                //2.上传程序清单
                UploadManager uploadManager = new UploadManager();
                UploadData uploadData = new UploadData();
                uploadData.ProgramBillPackets = new List<ProgramBillPacket>() { programBillPacket };
                uploadManager.UploadBills(uploadData);
            }
        }

        /// <summary>
        /// Copies only the descriptive and cutting fields. Machine programs, local file lists and
        /// sheets are left alone; the caller merges machine programs separately.
        /// </summary>
        private void UpdateOldRow(ProgramRow oldRow, ProgramRow newRow)
        {
            oldRow.FileExist = newRow.FileExist;

            oldRow.ProgramGroupName = newRow.ProgramGroupName;
            oldRow.Feed = newRow.Feed;
            oldRow.Speed = newRow.Speed;
            oldRow.ToolName = newRow.ToolName;
            oldRow.ToolLength = newRow.ToolLength;
            oldRow.Remarks = newRow.Remarks;
            oldRow.ToolFluteLength = newRow.ToolFluteLength;
            oldRow.ToolDiameter = newRow.ToolDiameter;
            oldRow.ToolNumber = newRow.ToolNumber;
            oldRow.PartStock = newRow.PartStock;
            oldRow.FloorStock = newRow.FloorStock;
            oldRow.PartAndFloorStock = newRow.PartAndFloorStock;
            oldRow.CutDepth = newRow.CutDepth;
            oldRow.Stepover = newRow.Stepover;
            oldRow.HolderName = newRow.HolderName;
            oldRow.CutTime = newRow.CutTime;
            oldRow.MachiningType = newRow.MachiningType;
            oldRow.ProgramType = newRow.ProgramType;
            oldRow.ZAxisigMaximum = newRow.ZAxisigMaximum;
            oldRow.ZAxisigMinimum = newRow.ZAxisigMinimum;
        }


        /// <summary>
        /// 第六步，删除本地文件
        /// </summary>
        private void ToDeleteLocalFiles()
        {
            // The folders to clear are rebuilt from each tool's machine names under ProgramPath.
            // These are the post subfolders, because every machine program is named after its
            // post.
            List<string> localAnnexFiles = new List<string>();
            List<string> dirs = new List<string>();
            foreach (var postBill in Data.PostPart.PostBills)
            {
                if (!postBill.Selected) { continue; }
                localAnnexFiles.AddRange(postBill.LocalAnnexFiles);
                foreach (var groupData in postBill.GroupPostNXObjects)
                {
                    if (!groupData.Selected) { continue; }
                    foreach (var toolData in groupData.PostNXObjects)
                    {
                        foreach (var machineProgram in toolData.MachinePrograms)
                        {
                            string subPostDir = Path.Combine(Data.ProgramPath, machineProgram.MachineName);
                            if (!dirs.Contains(subPostDir))
                            {
                                dirs.Add(subPostDir);
                            }
                        }

                    }
                }
            }

            // Every file in those folders is deleted, including files not created by this run.
            foreach (var dir in dirs)
            {
                foreach (var file_path in Directory.GetFiles(dir))
                {
                    File.Delete(file_path);
                }            
            }

            //删除附件文件
            foreach (var item in localAnnexFiles)
            {
                // The exported sheet PDFs are deleted next.
                File.Delete(item);
            }
            //删除文件夹
            foreach (var dir in dirs)
            {
                // The folders are removed last. Directory.Delete without recursion needs each
                // folder empty, which the file loop above provides unless a folder holds a
                // subfolder.
                Directory.Delete(dir);
            }
        }



        /// <summary>
        /// 计算视图对象
        /// </summary>
        private void CalcView()
        {
            // Each selected bill computes its own views; CreateModelingViews then names and saves
            // them.
            foreach (var item in Data.PostPart.PostBills)
            {
                if (!item.Selected) { continue; }
                item.CalcView();
            }        
        }

        /// <summary>
        /// 创建图纸
        /// </summary>
        /// <param name="SheetName"></param>
        /// <param name="TemplateName"></param>
        /// <returns></returns>
        public static DrawingSheet CreateDrawingSheet(string SheetName, string TemplateName, SheetProjectionAngle progectionAngle)
        {
            // Two builders are used. The first creates a 1:1 metric sheet from the template found
            // under the base path plus TemplateName. The second reopens the committed sheet only
            // to set its name again. On an NX error a message box is shown and null is returned.
            DraftingDrawingSheetBuilder builder = null;

            try
            {
                NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
                //设置向导模式，创建模板图
                builder = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);
                builder.AutoStartViewCreation = false;
                builder.StandardMetricScale = DrawingSheetBuilder.SheetStandardMetricScale.S11;
                builder.MetricSheetTemplateLocation = PubTools.GetBaseParentPath() + TemplateName;
                builder.ScaleNumerator = 1;//视图比例分子
                builder.ScaleDenominator = 1;//视图比例分母
                builder.Units = DrawingSheetBuilder.SheetUnits.Metric;//单位
                builder.Name = SheetName;
                builder.ProjectionAngle = progectionAngle;

                DraftingDrawingSheet draftingSheet1 = (DraftingDrawingSheet)builder.Commit();
                builder.Destroy();

                builder = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(draftingSheet1);
                builder.Name = SheetName;
                builder.Commit();
                return draftingSheet1;
            }
            catch (NXOpen.NXException ex)
            {
                // Returning null leaves the error already reported to the user; the exception is
                // not rethrown.
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Sheet", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
                return null;
            }
            finally
            {
                if (builder != null)
                {
                    // Destroys whichever builder is still referenced, normally the second one, on
                    // both the success and error paths.
                    builder.Destroy();
                }
            }
        }

        /// <summary>
        /// 创建视图
        /// </summary>
        private void CreateModelingViews(PostPart postPart)
        {
            // Views are shared across selected bills by type and matrix, and names are the view
            // type plus one counter shared by all types. For example, bills A and B with equal top
            // views both get "Top1", and a front view then gets "Front2". A third top view with a
            // new matrix becomes "Top3" because it is compared only with the first top view found.
            List<ViewData> neededViews = new List<ViewData>();
            int vi = 1;
            foreach (PostBill bill in postPart.PostBills)
            {
                if (!bill.Selected) { continue; }
                foreach (var cv in bill.Views)
                {
                    var nv = neededViews.Where(lv => lv.ViewType == cv.ViewType).FirstOrDefault();
                    if (nv != null && nv.ViewMatrix.Equals(cv.ViewMatrix))
                    {
                        cv.ViewName = nv.ViewName;
                        continue;
                    }
                    cv.ViewName = cv.ViewType.ToString() + vi.ToString();
                    neededViews.Add(cv);
                    vi++;
                }
            }
            // A custom view with the wanted name is deleted first unless it is the current work
            // view. The work view is then oriented to the stored matrix at the origin with scale
            // 0.1 and saved under that name.
            string[] existedViews = postPart.OwnerPart.Views.GetCustomViews();
            Point3d noMovesPosition = new Point3d(0, 0, 0);
            foreach (var view in neededViews)
            {
                if (Array.IndexOf(existedViews, view.ViewName) != -1)
                {
                    Tag ViewTag;
                    ufs.View.AskTagOfViewName(view.ViewName, out ViewTag);
                    Tag workViewTag;
                    ufs.View.AskWorkView(out workViewTag);
                    if (workViewTag != ViewTag)
                    {
                        ufs.View.Delete(ViewTag);
                    }
                }
                NXOpen.ModelingView workView = NXOpen.Session.GetSession().Parts.Work.ModelingViews.WorkView;
                workView.SetRotationTranslationScale(view.ViewMatrix, noMovesPosition, 0.1);
                NXOpen.View newView = (NXOpen.View)NXOpen.Session.GetSession().Parts.Work.Views.SaveAsPreservingCase(workView, view.ViewName, true, true);
            }
        }
        /// <summary>
        /// 导入视图数据
        /// </summary>
        /// <param name="drawingSheet"></param>
        /// <param name="viewData"></param>
        private DraftingView ImportView(DrawingSheet drawingSheet, ViewData viewData)
        {
            // Finds the modeling view by the name assigned in CreateModelingViews. It imports it
            // as a reference view at the view's scale, transferring annotations.
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            ModelingView modelingView = workPart.ModelingViews.FindObject(viewData.ViewName);
            NXOpen.UF.UFDraw.ViewInfo viwInfo = new NXOpen.UF.UFDraw.ViewInfo
            {
                view_scale = viewData.Scale,
                view_status = NXOpen.UF.UFDraw.ViewStatus.ReferenceView,
                anchor_point = Tag.Null,
                inherit_boundary = false,
                transfer_annotation = true,
                arrangement_name = "",
                model_name = "",
            };

            NXOpen.UF.UFSession ufsession = NXOpen.UF.UFSession.GetUFSession();
            // The view is placed at a fixed point first and then moved to its computed centre.
            double[] point = new double[] { 100, 100 };//默认视图在图纸的左下角
            Tag tagID = Tag.Null;
            ufsession.Draw.ImportView(drawingSheet.Tag, modelingView.Tag, point, ref viwInfo, out tagID);
            // The as-cast yields null if the imported object is not a base view.
            NXOpen.Drawings.BaseView baseView1 = NXObjectManager.Get(tagID) as NXOpen.Drawings.BaseView;
            ufsession.Draw.MoveView(tagID, viewData.ViewCenterPoint);
            return baseView1;
        }


        /// <summary>
        /// 标注视图
        /// </summary>
        /// <param name="viewD"></param>
        /// <param name="draftingView"></param>
        private void ViewDimension(ViewData viewD, DraftingView draftingView)
        {
            //添加坐标系
            if (viewD.CoordinatePoint != null)
            {
                // The coordinate symbol is created first because origin dimensions are attached to
                // its tag.
                viewD.CoordinatePoint.CoordinateTag = DimensionHelper.CreateCorrdinate(viewD.CoordinatePoint.PointTag, draftingView.Name);
            }

            foreach (var item in viewD.DimensionObjects)
            {
                // Any item marked as coordinate expects CoordinatePoint to be set on the view
                // data, since its tag is passed straight through.
                if (item.IsCoordinate)
                {
                    //画点到坐标系原点的尺寸
                    DimensionHelper.AddOriginDimension(viewD.CoordinatePoint.CoordinateTag, draftingView.Name, item, 3);
                }
                else
                {
                    // Pair dimensions need both objects; items missing either one are skipped
                    // without a message.
                    if (item.Object1 != null && item.Object2 != null)
                    {
                        //画两两点的尺寸
                        DimensionHelper.AddDimension(item, draftingView.Name, 3);
                    }
                }
            }
            //添加标牌注释
            foreach (var item in viewD.LeaderNoteObjects)
            {
                // Each leader note is bound to this drafting view before it is drawn.
                item.View = draftingView;
                DimensionHelper.DrawLeaderNote(item);
            }
        }
    }
}
