/*
 * Block Styler dialog that lets the user pick faces for a WorkpieceData object and previews the
 * resulting workpiece box. A static entry sets the face-type flag and the data, then shows the
 * dialog. When the dialog appears, the stored faces are preselected and, except in angle-dimension
 * mode, a box around the part's bodies is built and drawn. Each selection change either records
 * the angle face or recomputes the box from the picked faces, and filter_cb limits which faces can
 * be picked. Apply writes the faces, their attributes, the box and the type flag back into the
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeBase;
using MtNxHelper.ElectrodeTools;
using MtNxHelper.Entity;
using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.Selection;
using NXOpen.Utilities;

namespace MtNxHelper.SelectObject
{
    public class CreateBoxByFaceDialog : DialogBase
    {
        /// <summary>
        /// Face type and data are set before Show so that every callback sees them. Any exception
        /// is shown in an error box, and the finally block disposes the dialog whether or not Show
        /// succeeded.
        /// </summary>
        public static void ShowSelectFaceDialog(WorkpieceData data, SelectFaceTypeEnum selectFaceType)
        {
            CreateBoxByFaceDialog theDialog = null;
            try
            {
                theDialog = new CreateBoxByFaceDialog();
                theDialog.SelectFaceType = selectFaceType;
                theDialog.Data = data;
                theDialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Create);
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("ShowSelectFaceDialog", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                if (theDialog != null) { theDialog.Dispose(); }
            }
        }

        /// <summary>
        /// Face selection block, looked up by name in initialize_cb; every callback reads or writes
        /// its SelectedObjects list.
        /// </summary>
        private NXOpen.BlockStyler.SelectObject selectionSymmetry;// Block type: Selection
        /// <summary>
        /// Flag value for this dialog's mode; the code tests it with bitwise AND against Side and
        /// AngleDimensions and merges it into Data.SelectFaceType on apply.
        /// </summary>
        public SelectFaceTypeEnum SelectFaceType
        {
            get;
            set;
        }
        public WorkpieceData Data
        {
            get;
            set;
        }
        /// <summary>
        /// Preview box graphic: created by CreateBody on first use, updated in place after that,
        /// and cleared on apply or when no box can be computed.
        /// </summary>
        CreateBlockGraphic cBlockGDI
        {
            get;
            set;
        }
        /// <summary>
        /// Box merged from all the part's bodies, computed in SideFaceLoadData; it is the fallback
        /// box and supplies the Z limits for face-based boxes.
        /// </summary>
        DetailedBox prtBox
        {
            get;
            set;
        }
        /// <summary>
        /// Box currently previewed; outside angle mode it is written to Data on apply.
        /// </summary>
        DetailedBox symmetryPartBox
        {
            get;
            set;
        }
        /// <summary>
        /// Display part captured when the dialog is shown; it is made the work part before any box
        /// is computed.
        /// </summary>
        Part DisplayPart
        {
            get;
            set;
        }
        protected override byte[] DlxResource
        {
            get
            {
                return MtDialog.Properties.Resources.CreateBoxByFaceDialog;
            }
        }

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return null;
            }
        }

        public override void initialize_cb()
        {
            try
            {
                selectionSymmetry = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionSymmetry");
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Removes the preview, then rebuilds Data.SymmetryFaces from the current selection.
        /// DelFaceAtt must run before the loop so that old faces lose their attribute and the list
        /// is emptied; without it, stale faces and duplicates would remain.
        /// </summary>
        public override int apply_cb()
        {
            if (cBlockGDI != null)
            {
                cBlockGDI.CleanBoxGraphic();
            }
            // Angle mode never computes a box, so only the other modes store the previewed box.
            if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) == 0)
            {
                Data.SymmetryPartBox = symmetryPartBox;
            }
            NXOpen.TaggedObject[] selObjs = selectionSymmetry.GetProperties().GetTaggedObjectVector("SelectedObjects");
            DelFaceAtt();
            if (selObjs != null && selObjs.Length > 0)
            {
                foreach (var obj in selObjs)
                {
                    Data.SymmetryFaces.Add(obj.Tag);
                    // Each picked face gets an attribute named after the face type, with value 1;
                    // DelFaceAtt removes it on the next apply.
                    PropertyTool.SetAttribute(obj.Tag, SelectFaceType.ToString(), 1);
                }
                // Merges this mode's flag into the data. For example, data holding AngleDimensions
                // ends up holding both flags after a Side apply.
                Data.SelectFaceType = Data.SelectFaceType | SelectFaceType;
            }
            else
            {
                // With no faces picked, the flag is cleared. The AND check is needed because XOR
                // alone would set a flag that was not set. For example, data holding
                // Side|AngleDimensions with mode Side becomes AngleDimensions.
                if ((Data.SelectFaceType & SelectFaceType) != 0)
                {
                    Data.SelectFaceType = Data.SelectFaceType ^ SelectFaceType;
                }

            }
            return 0;
        }

        /// <summary>
        /// Iterates over a copy so the list can be cleared afterwards. The attribute named by the
        /// current face type is removed from every stored face, then the list is emptied.
        /// </summary>
        private void DelFaceAtt()
        {
            var lstFaces = Data.SymmetryFaces.ToList();
            foreach (var tag in lstFaces)
            {
                PropertyTool.DeleteAttribute(tag, SelectFaceType.ToString());
            }
            Data.SymmetryFaces.Clear();
        }

        /// <summary>
        /// 显示对话框后显示数据
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                DisplayPart = Session.GetSession().Parts.Display;
                // Replaces the selection filter with the single mask triple set here; filter_cb
                // then narrows the candidates further by face direction.
                MaskTriple[] selectTypes = new MaskTriple[1];
                selectTypes[0].Type = 71;
                selectTypes[0].SolidBodySubtype = 33;
                selectionSymmetry.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, selectTypes);
                LoadData();
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 加载显示数据
        /// </summary>
        private void LoadData()
        {
            // Angle mode only preselects the stored angle face, or clears the selection when none
            // is stored, and returns without building a box preview.
            if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) != 0)
            {
                selectionSymmetry.GetProperties().SetEnum("SelectMode", 0);
                if (Data.AngleDimensionsFace != null)
                {
                    selectionSymmetry.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[] { Data.AngleDimensionsFace });
                }
                else { selectionSymmetry.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[] { }); }
                return;
            }

            SideFaceLoadData();
        }

        /// <summary>
        /// Turns the stored face tags back into objects for preselection and collects the part's
        /// body tags: bodies listed directly, plus the steel bodies found under its components.
        /// Their boxes are merged into prtBox, and symmetryPartBox is then derived from the stored
        /// faces by the same rules SelectFace applies to a live selection.
        /// </summary>
        private void SideFaceLoadData()
        {
            List<NXOpen.TaggedObject> selFaces = new List<NXOpen.TaggedObject>();
            foreach (var item in Data.SymmetryFaces)
            {
                var nxFace = NXObjectManager.Get(item);
                selFaces.Add(nxFace);
            }
            selectionSymmetry.GetProperties().SetTaggedObjectVector("SelectedObjects", selFaces.ToArray());
            List<NXOpen.Tag> bodyTags = new List<NXOpen.Tag>();
            List<NXOpen.Assemblies.Component> prtComponents = new List<Component>();
            foreach (var item in Data.PartNXobjects)
            {
                if (item is NXOpen.Assemblies.Component)
                {
                    prtComponents.Add((NXOpen.Assemblies.Component)item);
                }
                else if (item is NXOpen.Body)
                {
                    bodyTags.Add(item.Tag);
                }
            }
            bodyTags.AddRange(CreateElectrodeBaseUtils.GetSteelComponentsDataTags(prtComponents.ToArray()));
            // The display part becomes the work part before the boxes are built; CreateBody also
            // reads its orientation from the work part's WCS.
            PubTools.SetWorkPart(DisplayPart);
            List<DetailedBox> detailedBoxes = new List<DetailedBox>();
            foreach (var item in bodyTags)
            {
                var detailed1 = new DetailedBox(item, Tag.Null);
                detailedBoxes.Add(detailed1);
            }
            prtBox = CalcTools.MergerDetailedBox(detailedBoxes.ToArray());
            // Defaults to the whole-part box, which is kept when no faces are stored.
            symmetryPartBox = prtBox;
            if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0)
            {
                // Side mode cuts the part box with the stored faces; when none are stored, the
                // whole box stays.
                if (Data.SymmetryFaces.Count > 0)
                {
                    symmetryPartBox = CalcTools.SplitDetailedBoxs(prtBox, Data.SymmetryFaces.ToArray());
                }
            }
            else
            {
                if (Data.SymmetryFaces.Count < 1)
                {
                    symmetryPartBox = prtBox;
                }
                else
                {
                    // In other modes each face's box takes the part box's Z limits, so the merged
                    // box spans the faces in X and Y but covers the full part height. For example,
                    // a face at Z 30 on a part spanning Z 0 to 50 gives a box from 0 to 50.
                    detailedBoxes.Clear();
                    foreach (var item in Data.SymmetryFaces)
                    {
                        var faceBox = new DetailedBox(item, Tag.Null);
                        faceBox.WcsPoint1[2] = prtBox.WcsPoint1[2];
                        faceBox.WcsPoint2[2] = prtBox.WcsPoint2[2];
                        detailedBoxes.Add(faceBox);
                    }
                    symmetryPartBox = CalcTools.MergerDetailedBox(detailedBoxes.ToArray());
                }
            }
            CreateBody();
        }

        /// <summary>
        /// Draws or updates the preview for symmetryPartBox, and a null box removes any existing
        /// preview. The size comes from the box's WCS length, width and height. The position comes
        /// from WcsPoint1 converted to absolute coordinates, and the orientation from the work
        /// part's WCS.
        /// </summary>
        private void CreateBody()
        {
            var boxValue = symmetryPartBox;
            if (boxValue == null)
            {
                
                if (cBlockGDI != null)
                {
                    cBlockGDI.CleanBoxGraphic();
                }
                return;
            }
            BlockSize blockSize = new BlockSize(boxValue.WcsLength, boxValue.WcsWidth, boxValue.WcsHeight);
            double[] point = CalcTools.GetAbsPoint(boxValue.WcsPoint1);
            NXOpen.Point3d centerPoint = new NXOpen.Point3d(point[0], point[1], point[2]);
            NXOpen.Matrix3x3 mat3X3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            // A new graphic is built when none exists or its body tag is null; otherwise the
            // existing graphic is resized, moved and redrawn.
            if (cBlockGDI == null || cBlockGDI.BoxBodyTag == Tag.Null)
            {
                cBlockGDI = new CreateBlockGraphic("WorkPiece", blockSize, centerPoint, mat3X3);
            }
            else
            {
                cBlockGDI.BoxSize = blockSize;
                cBlockGDI.BoxCenterPosition = centerPoint;
                cBlockGDI.UpDateGraphic();
            }
            cBlockGDI.BoxColor = 50;
            cBlockGDI.Translucency = 90;
        }

        /// <summary>
        /// Recomputes the preview from the live selection. In Side mode with no faces picked, the
        /// else branch runs and falls back to the whole-part box, the same result as the
        /// stored-face case.
        /// </summary>
        private void SelectFace()
        {
            var nxFaces = selectionSymmetry.GetProperties().GetTaggedObjectVector("SelectedObjects");
            List<NXOpen.Tag> faceTags = new List<Tag>();
            if (nxFaces != null)
            {
                foreach (var item in nxFaces)
                {
                    faceTags.Add(item.Tag);
                }
            }
            if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0 && faceTags.Count > 0)
            {
                symmetryPartBox = CalcTools.SplitDetailedBoxs(prtBox, faceTags.ToArray());
            }
            else
            {
                if (faceTags.Count < 1)
                {
                    symmetryPartBox = prtBox;
                }
                else
                {
                    // Face boxes are stretched to the part box's Z limits before merging, as in
                    // SideFaceLoadData.
                    List<DetailedBox> detailedBoxes = new List<DetailedBox>();
                    foreach (var item in faceTags)
                    {
                        var faceBox = new DetailedBox(item, Tag.Null);
                        faceBox.WcsPoint1[2] = prtBox.WcsPoint1[2];
                        faceBox.WcsPoint2[2] = prtBox.WcsPoint2[2];
                        detailedBoxes.Add(faceBox);
                    }
                    symmetryPartBox = CalcTools.MergerDetailedBox(detailedBoxes.ToArray());
                }
            }
            CreateBody();
        }

        /// <summary>
        /// Only the selection block is handled. In angle mode the first selected face, or null when
        /// the selection is empty, is written straight to Data without waiting for apply; the other
        /// modes only refresh the preview.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == selectionSymmetry)
                {
                    if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) != 0)
                    {
                        Data.AngleDimensionsFace = (NXOpen.Face)selectionSymmetry.GetProperties().GetTaggedObjectVector("SelectedObjects").ToList().FirstOrDefault();
                    }
                    else
                    {
                        SelectFace();
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Returns 1 to accept a candidate and 0 to reject it. Anything that is not a face on the
        /// selection block falls through to rejection, and so does any exception.
        /// </summary>
        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)
        {
            try
            {
                if (block == selectionSymmetry && selectedObject is NXOpen.Face)
                {
                    NXOpen.Face nxFace = (NXOpen.Face)selectedObject;
                    var body = nxFace.GetBody();
                    // Faces on electrode bodies and on the preview box body are never selectable.
                    if (PropertyTool.IsElectrode(body))
                    {
                        return 0;
                    }
                    //排除坐标系绘制的包容盒

                    if (cBlockGDI != null && cBlockGDI.BoxBodyTag != Tag.Null && body.Tag == cBlockGDI.BoxBodyTag)
                    {
                        return 0;
                    }
                    if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0)
                    {
                        // Side mode accepts planar faces whose WCS normal has no Z part and an X
                        // or Y part of magnitude 1, that is, vertical faces square to a WCS axis.
                        // Rounding to 7 places absorbs floating error. For example, normal (0, -1,
                        // 0) passes and (0.7071, 0.7071, 0) does not.
                        if (nxFace.SolidFaceType == Face.FaceType.Planar)
                        {
                            FaceData faceData = new FaceData(selectedObject.Tag);
                            if ((Math.Round(faceData.WcsDirection[2], 7)) == 0)
                            {
                                if (Math.Abs(Math.Round(faceData.WcsDirection[0], 7)) == 1 || Math.Abs(Math.Round(faceData.WcsDirection[1], 7)) == 1)
                                {
                                    return 1;
                                }
                            }

                        }
                    }
                    else if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) != 0)
                    {
                        if (nxFace.SolidFaceType == Face.FaceType.Planar)
                        {
                            FaceData faceData = new FaceData(selectedObject.Tag);
                            // Angle mode accepts planar faces whose normal has a Z magnitude
                            // strictly between 0.707 and 1 and an X or Y part of 0, so the tilt
                            // lies in a WCS XZ or YZ plane. For example, (0, 0.6, 0.8) passes, (0,
                            // 0, 1) fails the range, and (0.3, 0.3, 0.9) fails because neither X
                            // nor Y is 0.
                            if (Math.Abs(Math.Round(faceData.WcsDirection[2], 7)) > 0.707 && Math.Abs(Math.Round(faceData.WcsDirection[2], 7)) < 1)
                            {
                                if (Math.Abs(Math.Round(faceData.WcsDirection[0], 7)) == 0 || Math.Abs(Math.Round(faceData.WcsDirection[1], 7)) == 0)
                                {
                                    return 1;
                                }
                            }

                        }
                    }
                    else
                    {
                        // With neither flag set, any face that got past the electrode and preview
                        // checks is accepted.
                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
