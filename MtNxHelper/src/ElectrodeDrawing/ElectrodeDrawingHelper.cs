/*
 * Builds NX drafting sheets from electrode drawing data, then records each electrode's coordinates
 * and optional PDFs. GoToDrawing drives everything: it applies view preferences, saves one named
 * modeling view per distinct view type and orientation, restores the part's recorded state and
 * makes the drawing layer the work layer. It then builds each sheet: layers, imported views,
 * dimensions, notes and the configured frame labels. After all sheets exist, ExportCoordData turns
 * sheets whose mould ID matches the current project into coordinate bills, saves them locally and
 * can upload them. Order matters: CreateModelingViews assigns the view names ImportView looks up,
 * ImportView sets the CreatedNewView that ViewDimension reads, and SingleDrawing fills the
 * DrawingSheets list the PDF export walks.
 */
using MtImsLibrary;
using MtImsLibrary.Server;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.PublicForm;
using MtNxHelper.Upload;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using NXOpen.Preferences;
using NXOpen.Drafting;
using System.IO;
using MtEntity.Config;
using System;
using System.Linq;
using System.Collections.Generic;
using MtEntity;

namespace MtNxHelper.ElectrodeDrawing
{
    /// <summary>
    /// The constructor only stores the data and builds the style setting; all NX work happens
    /// inside GoToDrawing.
    /// </summary>
    internal class ElectrodeDrawingHelper
    {
        private MultiElectrodeDrawingData data;
        private DrawingStyleSetting drawingStyleSetting;
        /// <summary>
        /// Cached UF session used for layer and view calls; ImportView and the blank helpers fetch
        /// their own local session instead.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();
        private NXOpen.Part displayPart = Session.GetSession().Parts.Display;
        public ElectrodeDrawingHelper(MultiElectrodeDrawingData _data)
        {
            data = _data;
            // The style setting is used twice: to initialise drawing styles in InitViewStyle and
            // to set the drafting background colour at the very end of GoToDrawing.
            drawingStyleSetting = new DrawingStyleSetting(data.DrawingConfig);
        }
        public void GoToDrawing()
        {
            // The progress window opens before any work; the finally block closes it whether
            // drawing succeeds or throws.
            ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, ElectrodeDrawingRes.Drawing, 0, 0);
            try
            {
                // Preferences are applied to the work part before any modeling view is saved or
                // any sheet is created.
                InitViewStyle();
                foreach (ElectrodeDrawingData item in data.DrawingDatas)
                {
                    CreateModelingViews(item);
                }
                // Runs only after every modeling view has been saved, so the orientation changes
                // made while saving do not carry into sheet building.
                data.OriginalPartState.ToOrigianlState();
                // LayerOpenColse skips this layer, so it stays the work layer while all other
                // layers are switched per view.
                ufs.Layer.SetStatus(data.DrawingConfig.DrawingLayer, UFConstants.UF_LAYER_WORK_LAYER);

                //compose sheet
                foreach (ElectrodeDrawingData item in data.DrawingDatas)
                {
                    // The counter restarts for each ElectrodeDrawingData; with two items holding 3
                    // and 2 sheets, progress shows 1/3, 2/3, 3/3, then 1/2, 2/2.
                    int count = 1;
                    var countMax = item.Sheets.Count;
                    foreach (var sheet in item.Sheets)
                    {
                        ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, sheet.SheetName, countMax, count);
                        SingleDrawing(sheet);
                        count++;

                    }
                }
                // Must follow the sheet loop, because PDF export walks the DrawingSheets that
                // SingleDrawing appended.
                ExportCoordData();
                Utils.NXOpenAPI.ToUG_APP_DRAFTING();
                drawingStyleSetting.SetNxToolDwgBackColor();
            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends the run here with a message box; it is
                // not rethrown to the caller.
                UI.GetUI().NXMessageBox.Show("Drawing", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                ProgressManager.Close();
            }



        }

        private void ExportCoordData()
        {
            // The project's Mold_Number decides which sheets are exported: only those whose
            // attribute Mould_ID equals it.
            ElectrodeProjectInformaion eleInfo = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            // Both lists grow together, one bill and one attribute per matching sheet, so they
            // always have equal counts.
            var elecBills = new List<ElectrodeCoordinateBill>();
            var lstMouldID = new List<ElectrodeAttribute>();
            foreach (ElectrodeDrawingData item in data.DrawingDatas)
            {
                int count = 1;
                var countMax = item.Sheets.Count;
                foreach (var sheetData in item.Sheets)
                {
                    ProgressManager.SetProgress(ElectrodeDrawingRes.Export_PDF, sheetData.SheetName, countMax, count);
                    // Sheets of another mould get no bill, no PDF and no upload entry.
                    if (sheetData.Attribute.Mould_ID == eleInfo.Mold_Number)//同模次
                    {
                        lstMouldID.Add(sheetData.Attribute);
                        ElectrodeCoordinateBill elecBill = new ElectrodeCoordinateBill();
                        elecBill.Electorde_ID = sheetData.Attribute.Electorde_ID;
                        elecBill.Creator = sheetData.Attribute.Creator;
                        elecBill.CreateAt = DateTime.Now;
                        // Component names are joined with commas, e.g. names A and B give "A,B".
                        // Every coordinate from this workpiece carries that same ComponentId.
                        var componentId = string.Join(",", item.Workpiece.ComponentNames.ToArray());
                        // Any coordinate already on the bill with this ComponentId is removed
                        // before this sheet's coordinates are added.
                        var oldcoords = elecBill.ElectrodeCoordinates.Where(e => e.ComponentId == componentId).ToList();
                        foreach (var c in oldcoords)
                        {
                            elecBill.ElectrodeCoordinates.Remove(c);
                        }
                        foreach (var coord in sheetData.ElectrodeCoordinates)
                        {
                            // Doubles become decimals through Convert.ToDecimal, which throws
                            // OverflowException for NaN, infinity or values beyond decimal's
                            // range. Both height values come from the workpiece box, so they are
                            // the same for every coordinate of the workpiece.
                            ElectrodeCoordinateData tmpCoordinate = new ElectrodeCoordinateData
                            {
                                Angle = Convert.ToDecimal(coord.Angle),
                                PoleId = sheetData.Attribute.Electorde_ID,
                                ComponentId = componentId,
                                SortId = coord.ChamferNoteName,
                                Worker = sheetData.Attribute.Creator,
                                WorkDate = DateTime.Now,
                                XAxis = Convert.ToDecimal(coord.EndCenter.X),
                                YAxis = Convert.ToDecimal(coord.EndCenter.Y),
                                ZAxis = Convert.ToDecimal(coord.EndCenter.Z),
                                CoordinateHeight = Convert.ToDecimal(item.Workpiece.SymmetryPartBox.WcsHeight),
                                MinHeight = Convert.ToDecimal(item.Workpiece.SymmetryPartBox.WcsMaxZ)
                            };
                            tmpCoordinate.ClampingDirection = coord.EDMElectrodeFixtureDirection.ToString();

                            // Start point and side direction are filled only when StartCenter
                            // exists. Otherwise SXAxis, SYAxis, SZAxis and SideDirection keep
                            // their defaults.
                            if (coord.StartCenter != null)
                            {
                                tmpCoordinate.SXAxis = Convert.ToDecimal(coord.StartCenter.X);
                                tmpCoordinate.SYAxis = Convert.ToDecimal(coord.StartCenter.Y);
                                tmpCoordinate.SZAxis = Convert.ToDecimal(coord.StartCenter.Z);
                                tmpCoordinate.SideDirection = coord.EDMDirection;
                            }
                            elecBill.ElectrodeCoordinates.Add(tmpCoordinate);
                        }
                        //save pdf
                        if (this.data.ExportPDF)
                        {
                            foreach (var sheet in sheetData.DrawingSheets)
                            {
                                // The sheet is opened so it is the current sheet when it is
                                // exported.
                                sheet.Open();
                                var pdfpath = LocalFileManager.GetElectrodeDrawingPdfFilePath(sheet.Name);
                                FileInfo fi = new FileInfo(pdfpath);
                                // The target folder is created on demand, so the first export into
                                // a new folder does not fail on a missing directory.
                                if (!Directory.Exists(fi.DirectoryName))
                                {
                                    Directory.CreateDirectory(fi.DirectoryName);
                                }
                                var result = ExportTools.ExportPdf(sheet, pdfpath);
                                // A failed export or a missing file only leaves that PDF off the
                                // bill; no error is raised.
                                if (result.Success && File.Exists(pdfpath))
                                {
                                    var fileContentPdf = LocalFileManager.GetFileContent(pdfpath, sheetData.Attribute.Mould_ID, FileInformationTypeEnum.图纸文档);
                                    // An entry with the same FileName is replaced, so each PDF
                                    // name appears once on the bill.
                                    var tmp = elecBill.PdfFiles.Where(p => p.FileName == fileContentPdf.FileName).ToList();
                                    foreach (var t in tmp)
                                    {
                                        elecBill.PdfFiles.Remove(t);
                                    }
                                    elecBill.PdfFiles.Add(fileContentPdf);
                                }
                            }
                        }
                        // The bill is saved locally for every matching sheet, whether or not
                        // upload is enabled.
                        LocalFileManager.SaveElectrodeCoordinate(elecBill);
                        elecBills.Add(elecBill);
                        count++;
                    }
                }
            }
            // Upload happens only when the option is set and at least one sheet matched the
            // project's mould number.
            if (this.data.UploadElectrodeData && elecBills.Count > 0 && lstMouldID.Count > 0)
            {
                var uploader = new UploadManager();
                UploadData uploadData = new UploadData();
                uploadData.ElectrodeCoordinates = elecBills;
                uploadData.ElectrodePropertys = lstMouldID;
                uploader.UploadBills(uploadData);
            }
        }




        /// <summary>
        /// Gives every view a name, reusing a saved view when type and matrix repeat. Only the
        /// first saved view of the same type is compared. Example: Front(M1) and Top(M2) on sheet
        /// 1, then Front(M1) and Front(M3) on sheet 2, give Front1, Top2, Front1 again, and Front3.
        /// The number is shared across types.
        /// </summary>
        private void CreateModelingViews(ElectrodeDrawingData dwgData)
        {
            // Despite its name, this local holds the work part and hides the field of the same
            // name inside this method.
            var displayPart = Session.GetSession().Parts.Work;
            Point3d point3D = new Point3d(0, 0, 0);
            ModelingView modelingView;
            View view;
            List<ViewData> originalViews = new List<ViewData>();
            int num = 1;
            foreach (var sheet in dwgData.Sheets)
            {
                foreach (var v in sheet.Views)
                {
                    var originalView = originalViews.Where(lv => lv.ElectrodeViewType == v.ElectrodeViewType).FirstOrDefault();
                    if (originalView != null && originalView.ViewMatrix.Equals(v.ViewMatrix))
                    {
                        v.ViewName = originalView.ViewName;
                        continue;
                    }

                    v.ViewName = v.ElectrodeViewType.ToString() + num.ToString();
                    originalViews.Add(v);
                    num++;
                }
            }
            foreach (var item in originalViews)
            {
                var views = displayPart.Views.GetCustomViews();
                // An existing custom view with the target name is deleted first, unless it is the
                // current work view, which cannot be deleted.
                if (Array.IndexOf(views, item.ViewName) != -1)//之前存在该视图
                {
                    Tag view_tag;
                    ufs.View.AskTagOfViewName(item.ViewName, out view_tag);
                    Tag workview_tag;
                    ufs.View.AskWorkView(out workview_tag);
                    if (view_tag != workview_tag)
                        ufs.View.Delete(view_tag);
                }
                modelingView = Session.GetSession().Parts.Work.ModelingViews.WorkView;
                // The work view is reoriented to the stored matrix about the origin, then saved
                // under the assigned name. ImportView later finds it by that name.
                modelingView.SetRotationTranslationScale(item.ViewMatrix, point3D, 0.1);
                view = Session.GetSession().Parts.Work.Views
                    .SaveAsPreservingCase(modelingView, item.ViewName, true, true);
            }
            data.OriginalPartState.ToOrigianWorkView();//恢复原来的视角
        }

        /// <summary>
        /// Both branches set the same annotation options: no zero at the ordinate baseline, the
        /// configured decimal places, trailing zeros and a dot as decimal point. They differ in
        /// tolerance, quality, edge display, view lock, delayed update and line widths. A failure
        /// is shown in a message box and drawing continues with whatever was already applied.
        /// </summary>
        private void InitViewStyle()
        {
            this.drawingStyleSetting.InitNxToolDrawingStyle();
            // When FineGraphics is off, the draft branch uses tolerance 10 and the faster quality.
            // The else branch uses tolerance 0 and the more accurate quality.
            if (!data.FineGraphics)
            {
                PreferencesBuilder builder = null;
                try
                {
                    Part workPart = Session.GetSession().Parts.Work;
                    workPart.ViewPreferences.General.Tolerance = 10d;
                    workPart.ViewPreferences.General.ViewQuality = GeneralViewQualityOption.Faster;
                    workPart.ViewPreferences.General.ViewRepresentation = GeneralViewRepresentationOption.HiddenLineRemoved;// 设置为隐藏边消除
                    workPart.ViewPreferences.General.LockmethodView = GeneralViewLockmethodOption.RecentView;

                    builder = workPart.SettingsManager.CreatePreferencesBuilder();
                    builder.AnnotationStyle.OrdinateStyle.DisplayZeroAtBaseline = false;
                    builder.AnnotationStyle.DimensionStyle.DimensionValuePrecision = data.DrawingConfig.DimensionDecimalPlaces;
                    //TableSection
                    builder.TableSection.ApplyToAllSections = true;
                    builder.AnnotationStyle.UnitsStyle.DisplayTrailingZeros = true;
                    builder.AnnotationStyle.UnitsStyle.DecimalPointCharacter = NXOpen.Annotations.DecimalPointCharacter.Dot;
                    // Commit applies the builder's settings. The finally block destroys the
                    // builder even if Commit throws.
                    builder.Commit();
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show("Init View Style", NXMessageBox.DialogType.Error, ex.Message);
                }
                finally
                {
                    if (builder != null) builder.Destroy();
                }
            }
            else//生产图
            {
                PreferencesBuilder builder = null;
                try
                {
                    Part workPart = Session.GetSession().Parts.Work;
                    workPart.ViewPreferences.General.Tolerance = 0d;
                    workPart.ViewPreferences.General.ViewQuality = GeneralViewQualityOption.MoreAccurate;
                    workPart.ViewPreferences.General.ViewRepresentation = GeneralViewRepresentationOption.HiddenLineRemovedWithSmooth;// 设置为隐藏边消除
                    workPart.ViewPreferences.General.LockmethodView = GeneralViewLockmethodOption.WorkView;
                    // View updates are delayed here, and SingleDrawing later updates all drafting
                    // views of a sheet in one call.
                    workPart.Preferences.Drafting.DelayViewUpdate = true;
                    builder = workPart.SettingsManager.CreatePreferencesBuilder();
                    builder.AnnotationStyle.OrdinateStyle.DisplayZeroAtBaseline = false;
                    builder.AnnotationStyle.DimensionStyle.DimensionValuePrecision = data.DrawingConfig.DimensionDecimalPlaces;
                    //TableSection
                    builder.TableSection.ApplyToAllSections = true;
                    builder.AnnotationStyle.UnitsStyle.DisplayTrailingZeros = true;
                    builder.AnnotationStyle.UnitsStyle.DecimalPointCharacter = NXOpen.Annotations.DecimalPointCharacter.Dot;
                    builder.ViewStyle.ViewStyleVisibleLines.VisibleWidth = Width.A5;
                    builder.ViewStyle.ViewStyleHiddenLines.Width = Width.A5;
                    builder.Commit();
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show("Init View Style", NXMessageBox.DialogType.Error, ex.Message);
                }
                finally
                {
                    if (builder != null) builder.Destroy();
                }
            }
        }
        /// <summary>
        /// Order per sheet: create the sheet, tag it with its attribute, record it for PDF export,
        /// then set layers, import and dimension each view. Labels are added last, and all imported
        /// views are updated together.
        /// </summary>
        private void SingleDrawing(SheetData sheet)//单张图纸
        {
            var drawingSheet = this.CreateDrawingSheet(sheet, data.DrawingConfig.ProjectionAngle);
            DrawingSheetAttribute sheetAttribute = new DrawingSheetAttribute();
            sheetAttribute.Electorde_ID = sheet.Attribute.Electorde_ID;
            // The sheet's Creator comes from the configured default creator name, not from the
            // electrode attribute.
            sheetAttribute.Creator = MtEntity.Config.ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            sheetAttribute.CreateAt = DateTime.Now;
            PropertyTool.SetProperty(sheetAttribute, drawingSheet);
            sheet.DrawingSheets.Add(drawingSheet);
            var DrafList = new List<DraftingView>();
            foreach (ViewData viewD in sheet.Views)
            {
                this.LayerOpenColse(viewD);
                DrafList.Add(this.ImportView(drawingSheet, viewD));
                this.ViewDimension(viewD);

            }
            this.SheetCreateLabels(sheet);
            Session.GetSession().Parts.Work.DraftingViews.UpdateViews(DrafList.ToArray());
        }

        /// <summary>
        /// Creates the sheet in two commits. The first applies the template, A4 metric size, 1:1
        /// scale, metric units, name and projection angle. The second reopens a builder on the new
        /// sheet and sets the name again. On failure it shows a message and returns null.
        /// </summary>
        public DrawingSheet CreateDrawingSheet(SheetData sheetD, SheetProjectionAngle progectionAngle)
        {
            DraftingDrawingSheetBuilder draftingDrawingSheetBuilder1 = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                draftingDrawingSheetBuilder1 = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);
                // Automatic view creation is off; views are placed afterwards by ImportView.
                draftingDrawingSheetBuilder1.AutoStartViewCreation = false;
                draftingDrawingSheetBuilder1.StandardMetricScale = NXOpen.Drawings.DrawingSheetBuilder.SheetStandardMetricScale.A4Metric;
                // Plain string concatenation with no separator added, so TemplateName must fit
                // directly after the base path.
                draftingDrawingSheetBuilder1.MetricSheetTemplateLocation = PubTools.GetBaseParentPath() + data.DrawingConfig.TemplateName;
                draftingDrawingSheetBuilder1.ScaleNumerator = 1.0;
                draftingDrawingSheetBuilder1.ScaleDenominator = 1.0;
                draftingDrawingSheetBuilder1.Units = DrawingSheetBuilder.SheetUnits.Metric;
                draftingDrawingSheetBuilder1.Name = sheetD.SheetName;
                draftingDrawingSheetBuilder1.ProjectionAngle = progectionAngle;
                DraftingDrawingSheet sheetNew = draftingDrawingSheetBuilder1.Commit() as DraftingDrawingSheet;
                draftingDrawingSheetBuilder1.Destroy();
                // The second builder edits the sheet just created rather than making a new one.
                draftingDrawingSheetBuilder1 = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(sheetNew);
                draftingDrawingSheetBuilder1.Name = sheetD.SheetName;
                draftingDrawingSheetBuilder1.Commit();
                return sheetNew;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Sheet", NXMessageBox.DialogType.Error, ex.Message);
                return null;
            }
            finally
            {
                draftingDrawingSheetBuilder1?.Destroy();
            }
        }

        /// <summary>
        /// Runs before each view is imported. Example: OpenLayers {1, 10} with DrawingLayer 200
        /// makes layers 1 and 10 active, leaves 200 untouched and sets every other layer from 1 to
        /// 256 inactive.
        /// </summary>
        private void LayerOpenColse(ViewData viewD)
        {
            for (int i = 1; i <= 256; i++)
            {
                //除掉剖面线层
                if (i == data.DrawingConfig.DrawingLayer)
                {
                    continue;
                }
                else if (viewD.OpenLayers.Contains(i))
                    ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_ACTIVE_LAYER);
                else
                    ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
            }
        }
        /// <summary>
        /// Blanks the view's erase objects and hidden components in the model, then imports the
        /// named modeling view at the given scale. It applies the optional style changes, erases
        /// those objects in the drafting view, unblanks them in the model, and finally moves the
        /// view to its center point.
        /// </summary>
        private DraftingView ImportView(DrawingSheet newSheet, ViewData viewD)
        {
            HideEraseObjects(viewD);
            var workPart = Session.GetSession().Parts.Work;
            // Looks up the modeling view by the name CreateModelingViews assigned, so that method
            // must have run first.
            ModelingView modelingView1 = workPart.ModelingViews.FindObject(viewD.ViewName);
            UFDraw.ViewInfo viewInfo = new UFDraw.ViewInfo();
            viewInfo.view_scale = viewD.Scale;
            viewInfo.view_status = UFDraw.ViewStatus.USED_IN_DRAWING;
            viewInfo.anchor_point = Tag.Null;
            viewInfo.inherit_boundary = false;
            viewInfo.transfer_annotation = true;
            viewInfo.arrangement_name = "";
            viewInfo.model_name = "";
            UFSession ufs = UFSession.GetUFSession();
            // Temporary placement only; the view is moved to ViewCenterPoint before returning.
            double[] pt = new double[3] { 100, 100, 0 };

            Tag retTag = Tag.Null;
            ufs.Draw.ImportView(newSheet.Tag, modelingView1.Tag, pt, ref viewInfo, out retTag);
            var baseView = NXObjectManager.Get(retTag) as BaseView;


            // ViewDimension reads this view afterwards to attach dimensions, coordinates and
            // leader notes.
            viewD.CreatedNewView = baseView;

            if (viewD.HiddenlineFont || viewD.PartiallyShaded)
            {
                if (viewD.HiddenlineFont)
                    baseView.Style.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Invisible;
                if (viewD.PartiallyShaded)
                    baseView.Style.Shading.RenderingStyle = ShadingRenderingStyleOption.PartBodyOnly;
                // Commit runs only when at least one style option was changed.
                baseView.Commit();
            }

            EraseObjects(baseView, viewD);
            // Unblanking right after import keeps the next view from seeing this view's blank list
            // in the model.
            ShowEraseObjects(viewD);
            //中心对准
            ufs.Draw.MoveView(retTag, viewD.ViewCenterPoint);
            return baseView;
        }
        /// <summary>
        /// Pairs with ShowEraseObjects: every object blanked here is unblanked there. An exception
        /// between the two calls leaves the objects blanked.
        /// </summary>
        private void HideEraseObjects(ViewData viewD)
        {
            UFSession ufs = UFSession.GetUFSession();
            foreach (var o in viewD.EraseObjects)
            {
                ufs.Obj.SetBlankStatus(o.Tag, UFConstants.UF_OBJ_BLANKED);
            }
            foreach (var o in viewD.HideComponents)
            {
                ufs.Obj.SetBlankStatus(o.Tag, UFConstants.UF_OBJ_BLANKED);
            }
        }
        private void ShowEraseObjects(ViewData viewD)
        {
            UFSession ufs = UFSession.GetUFSession();
            foreach (var o in viewD.EraseObjects)
            {
                ufs.Obj.SetBlankStatus(o.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
            }
            foreach (var o in viewD.HideComponents)
            {
                ufs.Obj.SetBlankStatus(o.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
            }
        }
        /// <summary>
        /// Hiding and erasing happen on this drafting view only; the model display is restored
        /// separately by ShowEraseObjects.
        /// </summary>
        private void EraseObjects(BaseView NewView, ViewData viewD)
        {
            NewView.HideComponents(viewD.HideComponents.ToArray());
            NewView.DependentDisplay.Erase(viewD.EraseObjects.ToArray());
        }

        /// <summary>
        /// Needs CreatedNewView from ImportView. The coordinate note is created first so that items
        /// flagged IsCoordinate can use its CoordinateTag; those items rely on CoordinatePoint
        /// being set. Other dimensions are added only when both objects are present and are
        /// otherwise skipped.
        /// </summary>
        private void ViewDimension(ViewData viewD)
        {
            if (viewD.CoordinatePoint != null)
            {
                viewD.CoordinatePoint.CoordinateTag = DimensionHelper.CreateCorrdinate(viewD.CoordinatePoint.PointTag, viewD.CreatedNewView.Name);
            }
            foreach (var item in viewD.DimensionObjects)
            {
                if (item.IsCoordinate)
                {
                    DimensionHelper.AddOriginDimension(viewD.CoordinatePoint.CoordinateTag,
                        viewD.CreatedNewView.Name, item, data.DrawingConfig.DimensionDecimalPlaces);
                    continue;
                }
                if (item.Object1 != null && item.Object2 != null)
                {
                    DimensionHelper.AddDimension(item, viewD.CreatedNewView.Name, data.DrawingConfig.DimensionDecimalPlaces);
                }
            }
            foreach (var item in viewD.LeaderNoteObjects)
            {
                item.View = viewD.CreatedNewView;
                DimensionHelper.DrawLeaderNote(item);
            }
        }
        private void SheetCreateLabels(SheetData sheetD)
        {
            // CreateLabel overwrites Name on the labels it handles. Taking labels from
            // PubClass.Clone for each sheet keeps page numbers and dates out of the configured
            // list, provided Clone copies the items.
            var labels = PubClass.Clone<List<ViewLable>>(data.DrawingConfig.ViewLabels);
            foreach (ViewLable viewLable in labels)
            {
                this.CreateLabel(viewLable, sheetD);
            }
        }

        /// <summary>
        /// Most cases set the label text and add a note with no object. The two cases that pass an
        /// object read ElectrodeNxObjects[0], so that list must not be empty. Label types not
        /// listed are ignored.
        /// </summary>
        private void CreateLabel(ViewLable viewLable, SheetData sheetD)
        {
            switch (viewLable.ViewLableType)
            {
                case ViewLableTypeEnum.图框标题栏:
                    DimensionHelper.AddNoteByObject(viewLable, sheetD.ElectrodeNxObjects[0]);
                    break;
                case ViewLableTypeEnum.图框辅助信息:
                    DimensionHelper.AddQRCode(viewLable, sheetD.ElectrodeNxObjects[0]);
                    break;
                case ViewLableTypeEnum.图框日期:
                    // ToShortDateString formats the date with the current culture's short pattern.
                    viewLable.Name = DateTime.Now.ToShortDateString();
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.图框页码:
                    // The page text uses the sheet's position and the sheet count of its parent
                    // data, e.g. PageNumber 2 of 3 sheets gives "Page:2/3".
                    viewLable.Name = string.Format("Page:{0}/{1}", sheetD.PageNumber, sheetD.ParentDrawingData.Sheets.Count);
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.图框用户:
                    viewLable.Name = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.图框组件名称:
                    // Joining with newlines makes a multi-line note, one component name per line.
                    viewLable.Name = string.Join(System.Environment.NewLine, sheetD.ParentDrawingData.Workpiece.ComponentNames);
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.图框极数表:
                    var elecH = new ElectrodeDrawCoordTableHelp(sheetD.ElectrodeCoordinates, viewLable, data.DrawingConfig.DimensionDecimalPlaces);
                    elecH.CreateTableLeaderNotes();
                    break;
                case ViewLableTypeEnum.图框Part路径:
                    viewLable.Name = sheetD.ParentDrawingData.DisplayPart.FullPath;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.图框当前图层:
                    viewLable.Name = sheetD.MainElectrodeLayer.ToString();
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.图框工件层信息:
                    viewLable.Name = string.Join(",", sheetD.ParentDrawingData.Workpiece.PartLayers.ToArray());
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.多实体图片:
                    this.AddMultiBodiesImage(viewLable, sheetD);
                    break;
                case ViewLableTypeEnum.图框备注X:
                    viewLable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkX;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.图框备注Y:
                    viewLable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkY;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.图框备注Z:
                    viewLable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkZ;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds the image only for the two multi-electrode object types. It reads a JPEG named
        /// after the electrode ID from the temp folder; for example, ID E01 gives E01.jpg there.
        /// Errors are shown in a message box and not rethrown.
        /// </summary>
        private void AddMultiBodiesImage(ViewLable viewLable, SheetData sheetD)
        {
            if (sheetD.Attribute.Object_Type != ObjectTypeEnum.多电极单放电 && sheetD.Attribute.Object_Type != ObjectTypeEnum.多电极多放电)
            {
                return;
            }
            try
            {
                var imagePath = Path.Combine(Path.GetTempPath(), sheetD.Attribute.Electorde_ID + ".jpg");
                DimensionHelper.SheetImportImage(viewLable, imagePath);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("AddMultiBodiesImage ", NXMessageBox.DialogType.Error, ex.Message);
            }
        }
    }
}
