/*
 * Static helpers that write NX data to files: a drawing sheet to PDF, a part file to STEP or JT,
 * and a body to a new standalone part file. The PDF and STEP methods expect the output file to
 * appear only after Commit returns. They block on the shared pauseEvent until a FileSystemWatcher
 * sees the file or 180 seconds pass. Since that event is one static field replaced by each call,
 * only one PDF or STEP export can run at a time. Each method returns an OperationResult carrying
 * the exception message instead of throwing, and destroys its NX builder in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MtEntity.Config;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 图纸或实体导出工具
    /// </summary>
    public class ExportTools
    {
        /// <summary>
        /// Signalled by the watcher handlers; WaitOne in the current export returns as soon as
        /// either handler calls Set.
        /// </summary>
        private static System.Threading.ManualResetEvent pauseEvent;
        /// <summary>
        /// 导出pdf图片,已经在底层处理了,无法复制到整体实体的层
        /// </summary>
        /// <param name="item"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public static OperationResult ExportPdf(DrawingSheet item, string outputFile)
        {
            // Any old output is removed first; if that fails, the method returns before opening
            // the sheet, so an old file is never taken as the new output.
            try
            {
                if (File.Exists(outputFile))
                {
                    File.Delete(outputFile);
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            PrintPDFBuilder printPDFBuilder = null;
            try
            {
                //打开图纸
                item.Open();
                //File.Exists 判断文件有延时，
                //创建一个文件系统监听，在文件创建时跳出线程
                pauseEvent = new System.Threading.ManualResetEvent(false);
                FileInfo fi = new FileInfo(outputFile);
                // Watches only the output folder for a file of exactly this name, and is enabled
                // before Commit so that a fast write is not missed.
                var watcher = new FileSystemWatcher(fi.DirectoryName);
                watcher.Filter = fi.Name;

                watcher.Created += FileSystemWatcher_Created;
                //开始监支持
                watcher.EnableRaisingEvents = true;
                //执行导出函数
                printPDFBuilder = Session.GetSession().Parts.Display.PlotManager.CreatePrintPdfbuilder();
                printPDFBuilder.Scale = 1;
                printPDFBuilder.Colors = NXOpen.PrintPDFBuilder.Color.VectorBlackWhite;
                printPDFBuilder.Widths = PrintPDFBuilder.Width.Normal;
                printPDFBuilder.Size = NXOpen.PrintPDFBuilder.SizeOption.A4;
                printPDFBuilder.XDimension = 215.9;
                printPDFBuilder.YDimension = 279.4;
                printPDFBuilder.RasterImages = true;
                printPDFBuilder.Watermark = "";

                printPDFBuilder.SourceBuilder.SetSheets(new DrawingSheet[] { item });
                printPDFBuilder.Append = false;
                printPDFBuilder.Filename = outputFile;
                printPDFBuilder.Commit();
                // 阻塞线程，等到前面定义的pauseEvent开始信号后,就会停止线程,但是最长会等180秒.
                pauseEvent.WaitOne(180000);
                //睡眠五百毫秒
                System.Threading.Thread.Sleep(500);
                watcher.Dispose();
                // Reached both when the file was seen and when the 180000 ms wait ran out, since
                // the WaitOne result is not checked.
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {
                printPDFBuilder?.Destroy();
            }
        }

        /// <summary>
        /// Runs on a watcher thread and signals whatever event pauseEvent holds at that moment;
        /// errors from Set are swallowed.
        /// </summary>
        private static void FileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            if (pauseEvent != null)
            {
                try
                {
                    pauseEvent.Set();
                }
                catch (Exception)
                {
                }
            }

        }
        /// <summary>
        /// 导出step图片
        /// </summary>
        /// <param name="InputFile"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public static OperationResult ExportStp(string InputFile, string outputFile)
        {
            // Converts a saved part file, not an in-session object, to AP214 STEP with layers
            // 1-256; an old output is deleted first.
            try
            {
                if (File.Exists(outputFile))
                {
                    File.Delete(outputFile);
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }

            StepCreator stepCreator1 = null;
            try
            {
                //File.Exists 判断文件有延时，
                //创建一个文件系统监听，在文件创建时跳出线程
                pauseEvent = new System.Threading.ManualResetEvent(false);                
                FileInfo fi = new FileInfo(outputFile);
                var watcher = new FileSystemWatcher(fi.DirectoryName);
                watcher.Filter = fi.Name;
                // STEP output is signalled by a rename rather than a create, so this watcher
                // listens to Renamed, and to Created, which is how Mono reports that rename.
                watcher.Renamed += FileSystemWatcher_Renamed;
                watcher.Created += FileSystemWatcher_Created;
                watcher.EnableRaisingEvents = true;
                stepCreator1 = Session.GetSession().DexManager.CreateStepCreator();
                stepCreator1.InputFile = InputFile;
                stepCreator1.OutputFile = outputFile;
                stepCreator1.SettingsFile = PubTools.GetStepSettingsFilePath();
                stepCreator1.ExportAs = StepCreator.ExportAsOption.Ap214;
                stepCreator1.LayerMask = "1-256";
                stepCreator1.FileSaveFlag = false;
                
                NXObject nXObject1 = stepCreator1.Commit();
                // 阻塞线程，等到前面定义的pauseEvent开始信号后,就会停止线程,但是最长会等180秒.
                pauseEvent.WaitOne(180000);
                //睡眠五百毫秒
                System.Threading.Thread.Sleep(500);
                watcher.Dispose();
                //删除日志文件
                outputFile = outputFile.Replace(".stp", ".log");
                // The log beside the output is named by swapping .stp for .log, e.g. E010.stp
                // gives E010.log; Replace acts on every .stp in the whole path, not only the
                // extension.
                if (File.Exists(outputFile))
                {
                    File.Delete(outputFile);
                }
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {
                stepCreator1?.Destroy();
            }
        }

        /// <summary>
        /// Same signalling as the Created handler, but for rename events.
        /// </summary>
        private static void FileSystemWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            if (pauseEvent != null)
            {
                try
                {
                    pauseEvent.Set();
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// 导出JT图纸
        /// </summary>
        /// <param name="InputFile"></param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public static OperationResult ExportJT(string InputFile, string outputFile)
        {
            // The old target is deleted first because File.Move below fails when the destination
            // already exists.
            try
            {
                if (File.Exists(outputFile))
                {
                    File.Delete(outputFile);
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            //先导出到带guid的临时文件,最后文件进行改名
            string outFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".jt");

            JtCreator JTCreator = null;
            try
            {
                // A single-file JT with PMI and embedded parts, using the config file from
                // PubTools; the temporary name is the GUID's 32 hex digits plus .jt.
                JTCreator = Session.GetSession().PvtransManager.CreateJtCreator();
                JTCreator.JtfileStructure = JtCreator.FileStructure.SingleFile;
                JTCreator.IncludePmi = JtCreator.PmiOption.IncludePmiAndEmbedParts;
                JTCreator.OutputJtFile = outFile;
                JTCreator.ConfigFile = PubTools.GetJtConfigFile();
                JTCreator.Commit();
                File.Move(outFile, outputFile);
                return new OperationResult();
            }

            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {
                JTCreator?.Destroy();
            }
        }

        /// <summary>
        /// Copies a body into a new standalone part file, placed by the given origin and
        /// orientation, and returns the new component in the result. The builder deletes only the
        /// copies from the work part, so the source body itself is untouched.
        /// </summary>
        public static OperationResult ExportPart(NXOpen.Body body, string fileName, Point3d OriginPoint, Matrix3x3 PartM3x3)
        {
            CreateNewComponentBuilder createNewComponentBuilder1 = null;
            try
            {
                // Zero translation vectors with the copy option duplicate the body in place; the
                // first returned tag is that copy, which goes onto layer 1.
                List<Tag> trantags = BodyTools.MoveBodytag(body.Tag, new double[3], new double[3], TransformObject.TransTypeEnum.copy);
                Tag copytag = trantags[0];
                UFSession ufs = UFSession.GetUFSession();
                ufs.Obj.SetLayer(copytag, 1);
                // Setting the WCS here makes the box below and the rotation use the electrode's
                // own axes.
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(OriginPoint, PartM3x3);
                // Copies of the layer-1 copy are placed on the configured CAM layer; only these
                // CAM copies may be rotated below.
                List<Tag> tags = BodyTools.MoveBodytags(trantags, new double[3], new double[3], ConfigData.Config.DefaultElectrodeBaseConfig.CopyElectrodeCamLayer, TransformObject.TransTypeEnum.copy);
                DetailedBox box = new DetailedBox(copytag);
                // Compared at one decimal so near-square boxes do not rotate; when longer across
                // than along, the CAM-layer copies turn 90° about the WCS Z axis at the origin.
                if (Math.Round(box.WcsLength, 1) < Math.Round(box.WcsWidth, 1))
                {
                    TransformObject tm = new TransformObject(tags.ToArray());

                    tm.Rotation( new double[3] { OriginPoint.X, OriginPoint.Y, OriginPoint.Z }, new double[3] { PartM3x3.Zx, PartM3x3.Zy, PartM3x3.Zz }, 90);
                }

                // Both sets go into the new component: the unrotated layer-1 copy and the
                // CAM-layer copies.
                trantags.AddRange(tags);
                //gatewayTemplate 将会造成layer赋值失败,所以先new file 后 combine
                Part my_part = NXOpen.Session.GetSession().Parts.Work;
                // The new file uses a blank Gateway template in millimetres and is not made the
                // displayed part, so the session display stays where it was.
                FileNew fileNew = Session.GetSession().Parts.FileNew();
                fileNew.UseBlankTemplate = true;
                fileNew.ApplicationName = "GatewayTemplate";
                fileNew.Units = Part.Units.Millimeters;
                fileNew.RelationType = "";
                fileNew.UsesMasterModel = "No";
                fileNew.TemplateType = FileNewTemplateType.Item;
                fileNew.TemplatePresentationName = "";
                fileNew.ItemType = "";
                fileNew.Specialization = "";
                fileNew.SetCanCreateAltrep(false);
                fileNew.NewFileName = fileName;
                fileNew.MasterFileName = "";
                fileNew.MakeDisplayedPart = false;
                fileNew.DisplayPartOption = DisplayPartOption.AllowAdditional;
                createNewComponentBuilder1 = my_part.AssemblyManager.CreateNewComponentBuilder();
                // The component is added to the work part under this name with the PART reference
                // set; ElectrodeExplorerFormData.ExportPart removes it again after saving.
                createNewComponentBuilder1.NewComponentName = "_MODEL2";
                createNewComponentBuilder1.ReferenceSet = CreateNewComponentBuilder.ComponentReferenceSetType.UseSpecified;
                createNewComponentBuilder1.ReferenceSetName = "PART";
                foreach (Tag tg in trantags)
                {
                    Body bdy = (Body)NXObjectManager.Get(tg);
                    createNewComponentBuilder1.ObjectForNewComponent.Add(bdy);
                }
                // The component origin is the work part's origin, and OriginalObjectsDeleted
                // removes the copied bodies from the work part once they are in the new file.
                createNewComponentBuilder1.ComponentOrigin = CreateNewComponentBuilder.ComponentOriginType.WorkPart;
                createNewComponentBuilder1.LayerOption = CreateNewComponentBuilder.ComponentLayerOptionType.WorkLayer;
                createNewComponentBuilder1.OriginalObjectsDeleted = true;
                createNewComponentBuilder1.NewFile = fileNew;
                createNewComponentBuilder1.LayerNumber = 1;
                NXObject nXObject2 = createNewComponentBuilder1.Commit();
                Component cmp = nXObject2 as Component;
                return new OperationResult(cmp);
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {
                createNewComponentBuilder1?.Destroy();
            }
        }
    }
}
