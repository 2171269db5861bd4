/*
 * Exports a list of electrodes from NX in two optional stages and can then upload the results.
 * ToExport first renders each electrode's drawing sheets to PDF and records them in the
 * electrode's coordinate bill. It then writes each electrode body to its own .prt file. For every
 * part that exported, it opens that part and produces STEP, PNG and JT content into the
 * electrode's graphic record, deleting each temporary file once its content is read. The part that
 * was displayed when the export started is captured once, used as the base for output paths, and
 * restored before the electrode parts are closed. The bills, properties and graphic records
 * gathered along the way feed the upload.
 */
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Export;
using MtNxHelper.PublicForm;
using MtNxHelper.Upload;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MtImsLibrary;
using MtImsLibrary.Server;
using Point = NXOpen.Point;
using System.IO;
using MtEntity;
using System.Windows.Interop;
using NXOpen.Utilities;
using System.Threading;
using static MtEntity.Config.ConfigData;

namespace MtNxHelper.ElectrodeDrawing
{
    public class ExportDialogData
    {
        /// <summary>
        /// One UF session shared by the layer and object calls in ExportImage, ExportPart and
        /// ExportStpABS.
        /// </summary>
        UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// Overwritten by ToExport with the display part at call time. All later output paths and
        /// the final restore of the display come from this value.
        /// </summary>
        public Part DisplayPart { get; set; }

        public bool Upload { get; set; }
        public bool ExportPDF { get; set; }
        public bool Export3D { get; set; }
        public bool OverwriteOldFile { get; set; }
        public bool IsPDF { get; set; }
        /// <summary>
        /// Must be set before ToExport runs, since its Count is read first as the progress total.
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; }



        public void ToExport()
        {
            // Captured before any part switch, because the 3D stage displays each electrode part
            // in turn and must return here afterwards.
            DisplayPart = Session.GetSession().Parts.Display;
            // These stay null when their stage is skipped, and the upload then receives null for
            // that collection.
            List<ElectrodeCoordinateBill> coordinates = null;
            List<ElectrodeAttribute> propertys = null;
            List<ElectrodeGraphicFiles> Files = null;
            int total = Electrodes.Count;
            int count = 0;


            #region Export PDF
            if (ExportPDF)
            {
                coordinates = new List<ElectrodeCoordinateBill>();
                propertys = new List<ElectrodeAttribute>();
                NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                // Removes old per-sheet PDFs for all electrodes before any new one is written, so
                // stale sheets from an earlier export do not remain.
                DelPDFFile(Electrodes);
                count = 0;
                foreach (var item in Electrodes)
                {
                    count++;
                    ProgressManager.SetProgress(ElectrodeExplorerRes.Export_PDF, item.Attribute.Electorde_ID, total, count);

                    // The attribute is collected even when the coordinate bill is missing, so the
                    // upload still carries properties for electrodes that produce no PDF.
                    propertys.Add(item.Attribute);
                    if (item.ElectrodeCoordinate == null)
                    {
                        PubTools.WriteNXLog(string.Format("Electrode {0} Coordinate is nothing", item.ElectrodeId));
                        continue;
                    }
                    else
                    {
                        foreach (var dra in item.Sheets)
                        {
                            // The PDF file name comes from the sheet name, so an electrode with
                            // several sheets yields several PDFs.
                            string path = LocalFileManager.GetElectrodeDrawingPdfFilePath(dra.Name);
                            var tt = ExportTools.ExportPdf(dra, path);
                            if (tt.Success && File.Exists(path))
                            {
                                var pdfFile = LocalFileManager.GetFileContent(path, item.Attribute.Mould_ID, FileInformationTypeEnum.Pdf);
                                // Any existing entry with the same file name is removed before the
                                // new one is added. Re-exporting therefore replaces a sheet's PDF
                                // record instead of duplicating it.
                                var olds = item.ElectrodeCoordinate.PdfFiles.Where(p => p.FileName == pdfFile.FileName).ToList();
                                foreach (var old in olds)
                                {
                                    item.ElectrodeCoordinate.PdfFiles.Remove(old);
                                }
                                item.ElectrodeCoordinate.PdfFiles.Add(pdfFile);
                            }
                            else
                            {
                                PubTools.ShowListingWindow(item.Attribute.Electorde_ID + ".pdf " + tt.Messages);
                            }
                        }
                        // The bill is time-stamped and saved locally even if some sheets failed,
                        // and is then queued for upload.
                        item.ElectrodeCoordinate.ModifyAt = DateTime.Now;
                        LocalFileManager.SaveElectrodeCoordinate(item.ElectrodeCoordinate);
                        coordinates.Add(item.ElectrodeCoordinate);
                    }
                }

            }
            #endregion

            #region Export3D
            if (Export3D)
            {
                Files = new List<ElectrodeGraphicFiles>();
                // Body export and screen capture run in the modeling application, so the drafting
                // switch made by the PDF stage is undone here.
                NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_MODELING");

                #region Export Part
                List<ElectrodeInfoData> ExportSuccessList = new List<ElectrodeInfoData>();
                foreach (var item in Electrodes)
                {
                    count++;

                    ProgressManager.SetProgress(ElectrodeExplorerRes.Export_Part, item.Attribute.Electorde_ID, total, count);
                    // Computes the coordinate data that ExportPart passes on as the part's origin
                    // point and 3x3 orientation.
                    item.Graphic.CalcCoordinate();
                    if (item.ElectrodeGraphic == null)
                    {
                        // ExportPart and the later STEP, image and JT steps all write into
                        // ElectrodeGraphic, so it must exist first.
                        item.ElectrodeGraphic = new ElectrodeGraphicFiles();
                        item.ElectrodeGraphic.Electorde_ID = item.ElectrodeId;
                    }
                    var exportPartResut = ExportPart(item, OverwriteOldFile);
                    AddLog(item.Attribute.Electorde_ID + " Part", exportPartResut);
                    if (exportPartResut.Success)
                    {
                        // Only electrodes that exported here take part in the data stage. A
                        // skipped existing file counts as a failure, so it is excluded as well.
                        ExportSuccessList.Add(item);

                        // The optional JMML property output reads the newly saved part file, so it
                        // can only run after a successful export.
                        if (MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig.OutPropertyToJmml)
                        {
                            var propertyOut = new ElectrodePropertyToPowerMillJMML(item.ElectrodePart.FullPath, item.Attribute);
                            var jmmlResult = propertyOut.Main();
                            AddLog(item.Attribute.Electorde_ID + " jmml",new OperationResult( jmmlResult.ResultInfo));
                        }

                    }
                    else
                    {
                        AddLog(item.Attribute.Electorde_ID + " prt", exportPartResut);
                        PubTools.ShowListingWindow(item.Attribute.Electorde_ID + ".prt " + exportPartResut.Messages);
                    }

                }
                #endregion

                #region Export Data
                // The data stage's progress counts only successfully exported electrodes.
                total = ExportSuccessList.Count;
                count = 0;
                foreach (var item in ExportSuccessList)
                {
                    count++;
                    ProgressManager.SetProgress(ElectrodeExplorerRes.Export_and_save_data, item.Attribute.Electorde_ID, total, count);
                    // The electrode part is displayed before the exports, because
                    // GetCopyBodyBaseToABS reads the session's current work part and the
                    // screenshots capture the current view.
                    PubTools.SetDisPlay(item.ElectrodePart);

                    // Paths are built from the originally displayed part's path and identifier,
                    // not the electrode part's. All electrodes' files therefore land beside that
                    // part.
                    OperationResult exportResult = ExportStpABS(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                    AddLog(item.Attribute.Electorde_ID + " Stp", exportResult);
                    if (!exportResult.Success)
                        PubTools.ShowListingWindow(item.Attribute.Electorde_ID + ".Stp " + exportResult.Messages);

                    // Each export is logged, and a failure is shown without stopping the remaining
                    // exports for this electrode.
                    exportResult = ExportImage(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                    AddLog(item.Attribute.Electorde_ID + " Image", exportResult);
                    if (!exportResult.Success)
                        PubTools.ShowListingWindow(item.Attribute.Electorde_ID + " Image " + exportResult.Messages);

                    exportResult = ExportJt(item, DisplayPart.FullPath, DisplayPart.JournalIdentifier);
                    AddLog(item.Attribute.Electorde_ID + " JT", exportResult);
                    if (!exportResult.Success)
                        PubTools.ShowListingWindow(item.Attribute.Electorde_ID + ".JT " + exportResult.Messages);

                    // The graphic record is saved locally with whatever STEP, image and JT content
                    // succeeded, then queued for upload.
                    LocalFileManager.SaveElectrodeMtpFile(DisplayPart.FullPath, DisplayPart.JournalIdentifier, item.ElectrodeId, item.ElectrodeGraphic);
                    Files.Add(item.ElectrodeGraphic);
                }
                // The original display is restored before the electrode parts are closed, so none
                // of them is displayed while it closes.
                PubTools.SetDisPlay(DisplayPart);

                foreach (var item in ExportSuccessList)
                {
                    item.ElectrodePart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.UseResponses, null);
                    // The reference is cleared so nothing later uses a closed part.
                    item.ElectrodePart = null;
                }
                #endregion
            }
            #endregion
            ProgressManager.Close();

            if (Upload)
            {
                UploadData uploadData = new UploadData();
                uploadData.ElectrodeCoordinates = coordinates;
                uploadData.ElectrodePropertys = propertys;
                uploadData.Files = Files;
                UploadManager uploadManager = new UploadManager();
                // The upload receives whichever collections were built. Each one is null if its
                // stage did not run.
                uploadManager.UploadBills(uploadData);
            }
        }

        private OperationResult ExportJt(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            try
            {
                // The JT file is written under the folder derived from the original part, named
                // after the electrode ID. The folder is created if missing.
                string ElectrodeJtFilePath = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".JT");
                FileInfo fileInfo = new FileInfo(ElectrodeJtFilePath);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                // Converts from the electrode's saved .prt file on disk, not from the open session
                // data.
                OperationResult result = ExportTools.ExportJT(item.ElectrodePart.FullPath, ElectrodeJtFilePath);
                if (result.Success)
                {
                    // The file's content is stored in the graphic record and the local file is
                    // then removed, with a 100 ms pause between the two.
                    item.ElectrodeGraphic.JtFile = LocalFileManager.GetFileContent(ElectrodeJtFilePath, item.Attribute.Mould_ID, FileInformationTypeEnum.Jt);
                    Thread.Sleep(100);
                    File.Delete(ElectrodeJtFilePath);
                }

                return result;

            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog(string.Format("ExportJt:{0};", ex.Message));
                return new OperationResult(ex.Message);
            }

        }

        private OperationResult ExportImage(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            // The part's state is recorded here and restored in finally, so the layer changes
            // below do not outlast the capture, even on failure.
            OriginalPartStaus part = new OriginalPartStaus();
            try
            {
                // Layer 1 is made the work layer before the capture and other layers are set
                // inactive. This isolates the layer that holds the electrode body.
                ufs.Layer.SetStatus(1, UFConstants.UF_LAYER_WORK_LAYER);

                for (int layer = 1; layer < 257; ++layer)
                {
                    if (layer == UFConstants.UF_LAYER_WORK_LAYER)
                        continue;
                    ufs.Layer.SetStatus(layer, UFConstants.UF_LAYER_INACTIVE_LAYER);
                }
                // A single 200x200 capture object serves both views. Each ModelingScreen call
                // refreshes its PngBitmap.
                NxScreenImage eleViewImage = new NxScreenImage(200, 200, NXOpen.View.Canned.Top);
                eleViewImage.ModelingScreen("Top");
                string dir = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".png");
                FileInfo fileInfo = new FileInfo(dir);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                // A leftover PNG is removed before saving. A failed delete is ignored and left to
                // the Save call to surface.
                try
                {
                    if (File.Exists(dir))
                    {
                        File.Delete(dir);
                    }
                }
                catch (Exception ex)
                {

                }
                eleViewImage.PngBitmap.Save(dir);
                // The top view becomes Picture and the isometric view becomes IsometricPicture.
                // Each temporary file is deleted right after its content is read.
                item.ElectrodeGraphic.Picture = LocalFileManager.GetFileContent(dir, item.Attribute.Mould_ID, FileInformationTypeEnum.Image);
                File.Delete(dir);

                eleViewImage.ModelingScreen("Isometric");
                dir = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + "Isometric.png");
                eleViewImage.PngBitmap.Save(dir);
                item.ElectrodeGraphic.IsometricPicture = LocalFileManager.GetFileContent(dir, item.Attribute.Mould_ID, FileInformationTypeEnum.Image);
                File.Delete(dir);
                return new OperationResult();
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog(string.Format("ExportImage:{0};", ex.Message));
                return new OperationResult(ex.Message);
            }
            finally
            {
                part.ToOrigianlState();
            }
        }

        /// <summary>
        /// Writes the electrode label and the result's Messages text to the NX log.
        /// </summary>
        private void AddLog(string id, OperationResult result)
        {
            PubTools.WriteNXLog(string.Format("Export electrode {0} / use time {1} milliseconds;", id, result.Messages));
        }

        private OperationResult ExportPart(ElectrodeInfoData item, bool OverwriteOldFile)
        {
            // Fails when there is no body, since only Bodys[0] is exported below.
            if (item.Graphic.Bodys.Count < 1)
                return new OperationResult("No Bodys");


            Part workPart = Session.GetSession().Parts.Work;
            // The .prt path is derived from the current work part's path plus "<electrode
            // ID>.prt".
            string prtDir = LocalFileManager.GetElectrodeExportPartFilePath(workPart.FullPath, string.Concat(item.Attribute.Electorde_ID, ".prt"));
            // A target counts as existing if the file is on disk or a part with that path is
            // already loaded in the session.
            if (File.Exists(prtDir) || PubTools.GetPart(prtDir) != null)
            {
                if (OverwriteOldFile)
                {
                    // When overwriting, the loaded part is closed and the file deleted. Errors
                    // here are swallowed and the export is still attempted.
                    try
                    {
                        Part part = PubTools.GetPart(prtDir);
                        if (part != null)
                            part.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.UseResponses, null);
                        File.Delete(prtDir);

                    }
                    catch (Exception ex)
                    {
                    }
                }
                else
                {
                    // Without overwrite, the existing part is loaded or reused as the electrode
                    // part but a failure is returned. The caller therefore skips its data export
                    // and does not close it.
                    item.ElectrodePart = PubTools.GetPart(prtDir);
                    if (item.ElectrodePart == null)
                    {
                        NXOpen.PartLoadStatus stats;
                        item.ElectrodePart = Session.GetSession().Parts.Open(prtDir, out stats);
                    }
                    return new OperationResult(ElectrodeExplorerRes.The_file_already_exists_Please_delete_the_file_and_try_again);
                }
            }

            try
            {
                FileInfo fileInfo = new FileInfo(prtDir);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }


                // A blanked body is unblanked before export.
                if (item.Graphic.Bodys[0].IsBlanked)
                {
                    ufs.Obj.SetBlankStatus(item.Graphic.Bodys[0].Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                }


                int sourWorkLayer;
                // Remembers the current work layer so it stays selectable alongside the configured
                // copy layer while every other layer is made inactive.
                ufs.Layer.AskWorkLayer(out sourWorkLayer);
                int copyWorkLayer = MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig.CopyElectrodeCamLayer;


                if (sourWorkLayer != copyWorkLayer)
                {
                    ufs.Layer.SetStatus(copyWorkLayer, UFConstants.UF_LAYER_WORK_LAYER);
                }

               
                for (int layer = 1; layer < 256; ++layer)
                {
                    if (layer == sourWorkLayer || layer == copyWorkLayer)
                        continue;
                    ufs.Layer.SetStatus(layer, UFConstants.UF_LAYER_INACTIVE_LAYER);
                }


                // The body is exported using the origin and orientation from CalcCoordinate. On
                // success the result's Tag holds the new component.
                OperationResult result = ExportTools.ExportPart(item.Graphic.Bodys[0], prtDir, item.Graphic.Coordinates.OriginPoint, item.Graphic.Coordinates.PartM3x3);
                if (result.Success)
                {
                    NXOpen.Assemblies.Component newComponent = result.Tag as NXOpen.Assemblies.Component;
                    // The component's prototype is the new part. It receives the electrode
                    // properties and is saved alone, without its components.
                    Part newPart = (Part)newComponent.Prototype;
                    PropertyTool.SetProperty(item.Graphic.Attribute, newPart);
                    newPart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);

                    item.ElectrodePart = newPart;
                    // File content is read only after the save, so it reflects the properties just
                    // written.
                    item.ElectrodeGraphic.PartFile = LocalFileManager.GetFileContent(prtDir, item.Attribute.Mould_ID, FileInformationTypeEnum.Part);

                    // The component is removed from the work assembly once its part is saved and
                    // read, leaving only the separate .prt file.
                    Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(newComponent);
                }
                return result;
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {

            }
        }

        private OperationResult ExportStpABS(ElectrodeInfoData item, string ElectrodeMakePartPath, string ElectrodeMakePartName)
        {
            try
            {
                OperationResult result = new OperationResult();
                string ElectrodeStepFilePath = LocalFileManager.GetElectrodeOtherFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, item.Attribute.Electorde_ID + ".stp");
                FileInfo fileInfo = new FileInfo(ElectrodeStepFilePath);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                // Standard middle-type electrodes are positioned from their datum faces. All
                // others use the top centre of the body's box.
                Body stpBody = GetCopyBodyBaseToABS(item.Attribute.MiddleType == MiddleTypeEnum.Standard);
                if (stpBody == null)
                    return new OperationResult("Stp non body");
                result.Success = ExportNXObject.ExportStep214(stpBody, ElectrodeStepFilePath);
                // The temporary copy body is deleted whether or not the STEP export succeeded. The
                // original body is left untouched.
                ufs.Obj.DeleteObject(stpBody.Tag);

                if (result.Success)
                {
                    item.ElectrodeGraphic.StpFile = LocalFileManager.GetFileContent(ElectrodeStepFilePath, item.Attribute.Mould_ID, FileInformationTypeEnum.Stp);
                    Thread.Sleep(100);
                    File.Delete(ElectrodeStepFilePath);
                }
                else
                {
                    // On failure the message names the electrode, since ExportStep214 returns only
                    // a bool.
                    result.Messages = item.Attribute.Electorde_ID + " Stp Error";
                }


                return result;
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog(string.Format("ExportStp:{0};", ex.Message));
                return new OperationResult(ex.Message);
            }
        }

        private Body GetCopyBodyBaseToABS(bool datumMiddle)
        {
            // PubTools.SetAbsoluteCoordinate is called before the search, and the Wcs box values
            // below are read afterwards.
            PubTools.SetAbsoluteCoordinate();
            Body eleBody = null;
            Part eleDisPlay = Session.GetSession().Parts.Work;
            foreach (Body body in eleDisPlay.Bodies.ToArray())
            {
                // Takes the first body on layer 1 of the work part. If none exists, null is
                // returned and the STEP export reports failure.
                if (body.Layer == 1)
                {
                    eleBody = body;
                    break;
                }
            }
            if (eleBody == null)
                return eleBody;
            double[] fromPoint = null;
            if (!datumMiddle)
            {
                DetailedBox eleBox = new DetailedBox(eleBody.Tag);
                // Top centre of the body's box. For example, minX 10 and length 40 give x 30, minY
                // -5 and width 20 give y 5, and z is the box's max Z.
                fromPoint = new double[3] { eleBox.WcsMinX + eleBox.WcsLength / 2d, eleBox.WcsMinY + eleBox.WcsWidth / 2d, eleBox.WcsMaxZ };
            }
            else
            {
                fromPoint = AnalyzeDatumFaces(eleBody);
            }
            double[] toDistance = new double[] { 0, 0, 0 };


            // A copy of the body is made with BodyTools.MoveBodytags, taking fromPoint as the
            // source point and a zero vector as the target, with no rotation. Only the first
            // returned tag is used.
            List<Tag> tags = BodyTools.MoveBodytags(new List<Tag>() { eleBody.Tag }, fromPoint, toDistance, 0, TransformObject.TransTypeEnum.copy);
            if (tags.Count > 0)
                return NXObjectManager.Get(tags[0]) as Body;

            return null;
        }

        /// <summary>
        /// Returns the reference point on the body used to position the STEP copy, in WCS
        /// coordinates. It is chosen from faces tagged with datum-face attributes, with the body's
        /// top centre as fallback.
        /// </summary>
        private double[] AnalyzeDatumFaces(Body eleBody)
        {
            List<Tag> DatumFaceFsTags = new List<Tag>();
            List<Tag> DatumFaceSTags = new List<Tag>();
            List<Tag> DimensionFaceLWHTags = new List<Tag>();
            List<Tag> DimensionFaceXYTags = new List<Tag>();
            bool isDatumF = false;

            // Only planar faces are considered. A face is classed as F or S, with F checked first.
            // Independently, it can also be a dimension face (L, W, H or centre L) or a benchmark
            // face.
            foreach (Face face in eleBody.GetFaces())
            {
                if (face.SolidFaceType != Face.FaceType.Planar)
                {
                    continue;
                }
                if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumFaceF.ToString()))
                {
                    DatumFaceFsTags.Add(face.Tag);
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumFaceS.ToString()))
                {
                    DatumFaceSTags.Add(face.Tag);
                }
                if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DimensionFaceL.ToString())
                    || PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DimensionFaceW.ToString())
                    || PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DimensionFaceH.ToString())
                    || PropertyTool.CheckPropertyExist(face, DatumFaceEnum.CenterDatumFaceL.ToString())
                    )
                {
                    DimensionFaceLWHTags.Add(face.Tag);
                }
                if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.Benchmark.ToString()))
                {
                    DimensionFaceXYTags.Add(face.Tag);
                }
            }


            foreach (Tag tag in DatumFaceFsTags)
            {
                FaceData f = new FaceData(tag);
                // An F face whose normal Z component rounds to 1 at 5 decimals points straight
                // along +Z. When one exists, the F and S faces define the reference. Otherwise the
                // benchmark and dimension faces are used.
                if (Math.Round(f.Direction[2], 5) == 1)
                {
                    isDatumF = true;
                    break;
                }
            }
            List<DetailedBox> dBoxs = new List<DetailedBox>();
            if (isDatumF)
            {
                foreach (Tag tag in DatumFaceFsTags)
                {
                    dBoxs.Add(new DetailedBox(tag));
                }
                foreach (Tag tag in DatumFaceSTags)
                {
                    dBoxs.Add(new DetailedBox(tag));
                }
            }
            else
            {
                foreach (Tag tag in DimensionFaceXYTags)
                {
                    dBoxs.Add(new DetailedBox(tag));
                }
                foreach (Tag tag in DimensionFaceLWHTags)
                {
                    dBoxs.Add(new DetailedBox(tag));
                }
            }
            // Without at least one F face and one S face, the collected boxes are ignored and the
            // body's top centre is returned, as in GetCopyBodyBaseToABS.
            if (DatumFaceFsTags.Count < 1 || DatumFaceSTags.Count < 1)
            {
                DetailedBox eleBox = new DetailedBox(eleBody.Tag);
                double[] fromPoint = new double[3] { eleBox.WcsMinX + eleBox.WcsLength / 2d, eleBox.WcsMinY + eleBox.WcsWidth / 2d, eleBox.WcsMaxZ };
                return fromPoint;
            }
            else
            {
                // The face boxes are merged by CalcTools.MinMergerBaseDetailedBox into one box.
                DetailedBox eleBox = CalcTools.MinMergerBaseDetailedBox(dBoxs.ToArray());

                // An extent that rounds to 0 at one decimal gets a half-size of 0, so a flat box
                // keeps its min coordinate. For example, length 0.04 gives x = minX, while length
                // 30 gives minX + 15.
                double eleLength = Math.Round(eleBox.WcsLength, 1) != 0 ? eleBox.WcsLength / 2 : 0;
                double eleWidth = Math.Round(eleBox.WcsWidth, 1) != 0 ? eleBox.WcsWidth / 2 : 0;
                double eleHeight = Math.Round(eleBox.WcsHeight, 1) != 0 ? eleBox.WcsHeight / 2 : 0;

                // The top-centre point is converted to absolute coordinates and back to WCS before
                // being returned.
                double[] absP = CalcTools.GetAbsPoint(new double[] { eleBox.WcsMinX + eleLength, eleBox.WcsMinY + eleWidth, eleBox.WcsMaxZ });
                var eleStart1 = new Point3d(absP[0], absP[1], absP[2]);
                return CalcTools.GetWCSPoint(eleStart1);
            }
        }

        private static void DelPDFFile(List<ElectrodeInfoData> Electrodes)
        {
            System.Text.StringBuilder ErroMessage = new System.Text.StringBuilder();
            foreach (var item in Electrodes)
            {
                // The path is built only to find the drawing PDF folder. Matching files in it are
                // then found by electrode ID.
                string path = LocalFileManager.GetElectrodeDrawingPdfFilePath(item.Attribute.Electorde_ID);
                FileInfo file = new FileInfo(path);
                if (Directory.Exists(file.DirectoryName))
                {

                    // Every PDF whose name starts with the electrode ID and "_" is deleted, which
                    // covers one file per sheet. Delete failures are collected and shown together
                    // in one message.
                    string[] files = Directory.GetFiles(file.DirectoryName, string.Format("{0}_*.pdf", item.Attribute.Electorde_ID));
                    if (files != null && files.Length > 0)
                    {
                        foreach (var f in files)
                        {
                            try
                            {
                                File.Delete(f);
                            }
                            catch (Exception ex)
                            {
                                ErroMessage.AppendLine(ex.ToString());
                            }
                        }
                    }
                }
            }
            if (ErroMessage.Length > 0)
            {
                MessageBox.Show(ErroMessage.ToString());
            }
        }

    }

}
