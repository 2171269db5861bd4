/*
 * Drives a Block Styler dialog that edits the ElectrodeDesignToolsData object held in Data.
 * initialize_cb binds each UI block by name, dialogShown_cb pushes Data's stored settings into the
 * blocks, and update_cb copies each changed block back into Data. Changes to the selection, the
 * manipulator, the offset value or any face dimension also make Data recompute its block and
 * redraw the preview. After selection and manipulator changes, sethandle then repositions the six
 * face handles. Data must be assigned before launch, since initialize_cb, dialogShown_cb and
 * update_cb all read or write it.
 */
using MtNxHelper.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;

using System;
using System.Resources;
using MtDialog.Properties;

using Group = NXOpen.BlockStyler.Group;

namespace MtNxHelper.ET.ElectrodeDesignTools
{
    internal class ElectrodeDesignToolsDialog : DialogBase
    {
        /// <summary>
        /// Each block reference is bound in initialize_cb by its name in the dialog layout. A
        /// renamed block or a changed block type in the layout makes the cast there fail at
        /// startup.
        /// </summary>
        private Group group1;
        private NXOpen.BlockStyler.SelectObject selection_Object;
        private SpecifyOrientation manip_XYZ;
        private Enumeration enumSelectFilters;
        private Group group3;
        private Toggle toggleMultipleRegions;
        private DoubleBlock doubleExtrudeDistance;
        private DoubleBlock doubleOffsetValue;
        private Group group;
        private Enumeration enumTrimWay;
        private Group group0;
        private Toggle toggleTopTransparent;
        private IntegerBlock integerBodyTransparent;
        private ObjectColorPicker colorPicker;
        private Separator separator02;
        private Enumeration enumLayerOptions;
        private IntegerBlock integerLayer;
        private Separator separator0;
        private Toggle toggleHiddenMould;
        private Toggle toggleRemoveParameter;
        private Toggle toggleShowOffsetHandle;
        private Group group2;
        /// <summary>
        /// There is one LinearDimension per box face. sethandle places X1, Y1 and Z1 on the
        /// negative side of each axis and X2, Y2 and Z2 on the positive side.
        /// </summary>
        private LinearDimension dim_X1;
        private LinearDimension dim_X2;
        private LinearDimension dim_Y1;
        private LinearDimension dim_Y2;
        private LinearDimension dim_Z1;
        private LinearDimension dim_Z2;

        /// <summary>
        /// This is the model the dialog reads from and writes to. It is not created in this class,
        /// so the caller has to set it before the dialog is launched.
        /// </summary>
        public ElectrodeDesignToolsData Data { get; set; }

        /// <summary>
        /// Returns 0 without reading or changing Data.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        /// <summary>
        /// These overrides supply the dialog layout as embedded bytes and the resource manager for
        /// its label text.
        /// </summary>
        protected override byte[] DlxResource => Resources.ElectrodeDesignToolsDialog;
        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeDesignToolsRes.ResourceManager;

        /// <summary>
        /// Pushes Data's stored settings into the blocks, except the selection. The selection is
        /// cleared both in the block and in Data.tagObjArray, so each showing starts with nothing
        /// selected. Enum values are written as integer codes, so each Data enum's order has to
        /// match the item order of its enumeration block.
        /// </summary>
        private void LoadData()
        {
            selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });
            Data.tagObjArray = new TaggedObject[] { };
            enumSelectFilters.GetProperties().SetEnum("Value", (int)Data.SelectFilters);
            toggleMultipleRegions.GetProperties().SetLogical("Value", Data.MultipleRegions);
            doubleExtrudeDistance.GetProperties().SetDouble("Value", Data.ExtrudeDistance);
            doubleOffsetValue.GetProperties().SetDouble("Value", Data.OffsetValue);
            enumTrimWay.GetProperties().SetEnum("Value", (int)Data.TrimWay);
            toggleTopTransparent.GetProperties().SetLogical("Value", Data.TopTransparent);
            integerBodyTransparent.GetProperties().SetInteger("Value", Data.BodyTransparent);
            // The color picker holds a vector of color indices. Data.Color fills its single
            // element, and update_cb reads element 0 back.
            colorPicker.GetProperties().SetIntegerVector("Value", new int[] { Data.Color });
            enumLayerOptions.GetProperties().SetEnum("Value", (int)Data.LayerOptions);
            integerLayer.GetProperties().SetInteger("Value", Data.Layer);
            toggleHiddenMould.GetProperties().SetLogical("Value", Data.HiddenMould);
            toggleRemoveParameter.GetProperties().SetLogical("Value", Data.RemoveParameter);
            toggleShowOffsetHandle.GetProperties().SetLogical("Value", Data.ShowOffsetHandle);
            dim_X1.GetProperties().SetDouble("Value", Data.Dim_X1);
            dim_X2.GetProperties().SetDouble("Value", Data.Dim_X2);
            dim_Y1.GetProperties().SetDouble("Value", Data.Dim_Y1);
            dim_Y2.GetProperties().SetDouble("Value", Data.Dim_Y2);
            dim_Z1.GetProperties().SetDouble("Value", Data.Dim_Z1);
            dim_Z2.GetProperties().SetDouble("Value", Data.Dim_Z2);
        }//func <<LoadData>>

        /// <summary>
        /// Called when a dialog is launched with its initialize callback specified.
        /// </summary>
        public override void initialize_cb()
        {

            // Any failed lookup or cast is caught below and shown in an error box. The remaining
            // bindings and the three setup calls are then skipped, leaving those fields null.
            try
            {
                group1 = (Group)theDialog.TopBlock.FindBlock("group1");
                selection_Object = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection_Object");
                manip_XYZ = (SpecifyOrientation)theDialog.TopBlock.FindBlock("manip_XYZ");
                enumSelectFilters = (Enumeration)theDialog.TopBlock.FindBlock("enumSelectFilters");
                group3 = (Group)theDialog.TopBlock.FindBlock("group3");
                toggleMultipleRegions = (Toggle)theDialog.TopBlock.FindBlock("toggleMultipleRegions");
                doubleExtrudeDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleExtrudeDistance");
                doubleOffsetValue = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffsetValue");
                group = (Group)theDialog.TopBlock.FindBlock("group");
                enumTrimWay = (Enumeration)theDialog.TopBlock.FindBlock("enumTrimWay");
                group0 = (Group)theDialog.TopBlock.FindBlock("group0");
                toggleTopTransparent = (Toggle)theDialog.TopBlock.FindBlock("toggleTopTransparent");
                integerBodyTransparent = (IntegerBlock)theDialog.TopBlock.FindBlock("integerBodyTransparent");
                colorPicker = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker");
                separator02 = (Separator)theDialog.TopBlock.FindBlock("separator02");
                enumLayerOptions = (Enumeration)theDialog.TopBlock.FindBlock("enumLayerOptions");
                integerLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerLayer");
                separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");
                toggleHiddenMould = (Toggle)theDialog.TopBlock.FindBlock("toggleHiddenMould");
                toggleRemoveParameter = (Toggle)theDialog.TopBlock.FindBlock("toggleRemoveParameter");
                toggleShowOffsetHandle = (Toggle)theDialog.TopBlock.FindBlock("toggleShowOffsetHandle");
                group2 = (Group)theDialog.TopBlock.FindBlock("group2");
                dim_X1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_X1");
                dim_X2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_X2");
                dim_Y1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Y1");
                dim_Y2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Y2");
                dim_Z1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Z1");
                dim_Z2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Z2");

                // setManipOrigin runs with whatever Data.ManipOK holds at launch, so it either
                // moves the manipulator to Data.P1 or copies the manipulator's origin into
                // Data.P1. The next two calls apply the filter and layer visibility for the values
                // the enumerations hold now.
                setManipOrigin();
                SolidSelectFilter();
                selectShow();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Runs after initialize_cb. selectShow comes after LoadData so integerLayer's visibility
        /// follows the layer option just loaded from Data. sethandle runs last so the face handles
        /// use Data's current point, axes and sizes.
        /// </summary>
        public override void dialogShown_cb()
        {
            SolidSelectFilter();
            LoadData();
            selectShow();
            sethandle();
        }

        /// <summary>
        /// Identifies the changed block by reference and copies its value into Data, rebuilding the
        /// block and preview for geometric inputs. Exceptions are shown in an error box instead of
        /// being propagated, and the callback returns 0 in every case.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == selection_Object)
                {
                    PropertyList propertyList = selection_Object.GetProperties();
                    // The selected objects are kept in Data.tagObjArray before the property list
                    // is disposed.
                    Data.tagObjArray = propertyList.GetTaggedObjectVector("SelectedObjects");

                    propertyList.Dispose();
                    manip_XYZ.Enable = true;
                    // Setting ManipOK to true makes the setManipOrigin call further down push
                    // Data.P1 into the manipulator instead of reading the manipulator's origin
                    // back.
                    Data.ManipOK = true;

                    Data.P1 = manip_XYZ.Origin;
                    Data.theX = manip_XYZ.XAxis;
                    Data.theY = manip_XYZ.YAxis;
                    manip_XYZ.Origin = Data.P1;

                    Data.ComputeBlock();
                    Data.createPreview();

                    // With ManipOK true, this moves the manipulator to Data.P1 as ComputeBlock
                    // left it. sethandle then places the face handles around that point.
                    setManipOrigin();
                    sethandle();

                }//if (block == selection_Object)
                else if (block == manip_XYZ)
                {
                    // The manipulator's new frame becomes Data's frame before the block is
                    // recomputed.
                    Data.P1 = manip_XYZ.Origin;
                    Data.theX = manip_XYZ.XAxis;
                    Data.theY = manip_XYZ.YAxis;
                    setManipOrigin();
                    Data.ComputeBlock();
                    Data.createPreview();
                    // Clearing ManipOK means later setManipOrigin calls take the origin from the
                    // manipulator. The next line shows the manipulator at Data.P1 as ComputeBlock
                    // left it.
                    Data.ManipOK = false;
                    manip_XYZ.Origin = Data.P1;
                    sethandle();
                }//else if (block == manip_XYZ)
                else if (block == enumSelectFilters)
                {
                    // The filter is applied from the enumeration's own value, and that same value
                    // is then stored in Data as its enum type.
                    SolidSelectFilter();
                    Data.SelectFilters = (ElectrodeDesignToolsData.SelectFiltersEnum)enumSelectFilters.GetProperties().GetEnum("Value");
                }//else if (block == enumSelectFilters)
                else if (block == toggleMultipleRegions)
                {
                    // This branch and the plain settings after it (extrude distance, trim way,
                    // transparency, color, layer options, layer and the three toggles) only update
                    // Data. None of them recompute the block or redraw the preview.
                    Data.MultipleRegions = toggleMultipleRegions.Value;
                }//else if (block == toggleMultipleRegions)
                else if (block == doubleExtrudeDistance)
                {
                    Data.ExtrudeDistance = doubleExtrudeDistance.Value;
                }//else if (block == doubleExtrudeDistance)
                else if (block == doubleOffsetValue)
                {
                    // Unlike its neighbouring settings, an offset change recomputes the block and
                    // redraws the preview.
                    Data.OffsetValue = doubleOffsetValue.Value;
                    Data.ComputeBlock();
                    Data.createPreview();
                }//else if (block == doubleOffsetValue)
                else if (block == enumTrimWay)
                {
                    Data.TrimWay = (ElectrodeDesignToolsData.TrimWayEnum)enumTrimWay.GetProperties().GetEnum("Value");
                }//else if (block == enumTrimWay)
                else if (block == toggleTopTransparent)
                {
                    Data.TopTransparent = toggleTopTransparent.Value;
                }//else if (block == toggleTopTransparent)
                else if (block == integerBodyTransparent)
                {
                    Data.BodyTransparent = integerBodyTransparent.Value;
                }//else if (block == integerBodyTransparent)
                else if (block == colorPicker)
                {
                    // Only the first color index of the picker's vector is kept.
                    Data.Color = colorPicker.GetProperties().GetIntegerVector("Value")[0];
                }//else if (block == colorPicker)
                else if (block == enumLayerOptions)
                {
                    Data.LayerOptions = (ElectrodeDesignToolsData.LayerOptionsEnum)enumLayerOptions.GetProperties().GetEnum("Value");
                    // Re-evaluated so that integerLayer shows or hides to match the new option.
                    selectShow();
                }//else if (block == enumLayerOptions)
                else if (block == integerLayer)
                {
                    Data.Layer = integerLayer.Value;
                }//else if (block == integerLayer)
                else if (block == toggleHiddenMould)
                {
                    Data.HiddenMould = toggleHiddenMould.Value;
                }//else if (block == toggleHiddenMould)
                else if (block == toggleRemoveParameter)
                {
                    Data.RemoveParameter = toggleRemoveParameter.Value;
                }//else if (block == toggleRemoveParameter)
                else if (block == toggleShowOffsetHandle)
                {
                    Data.ShowOffsetHandle = toggleShowOffsetHandle.Value;
                }//else if (block == toggleShowOffsetHandle)
                else if (block == dim_X1)
                {
                    // Each dimension branch sets exactly one HandleOK flag, which marks the face
                    // whose dimension changed, before storing the value and recomputing. For
                    // example, a change to dim_Y2 leaves only HandleOK_Y2 true.
                    Data.HandleOK_X1 = true;
                    Data.HandleOK_X2 = false;
                    Data.HandleOK_Y1 = false;
                    Data.HandleOK_Y2 = false;
                    Data.HandleOK_Z1 = false;
                    Data.HandleOK_Z2 = false;
                    Data.Dim_X1 = dim_X1.Value;
                    Data.ComputeBlock();
                    Data.createPreview();
                }//else if (block == dim_X1)
                else if (block == dim_X2)
                {
                    Data.HandleOK_X1 = false;
                    Data.HandleOK_X2 = true;
                    Data.HandleOK_Y1 = false;
                    Data.HandleOK_Y2 = false;
                    Data.HandleOK_Z1 = false;
                    Data.HandleOK_Z2 = false;
                    Data.Dim_X2 = dim_X2.Value;
                    Data.ComputeBlock();
                    Data.createPreview();
                }//else if (block == dim_X2)
                else if (block == dim_Y1)
                {
                    Data.HandleOK_X1 = false;
                    Data.HandleOK_X2 = false;
                    Data.HandleOK_Y1 = true;
                    Data.HandleOK_Y2 = false;
                    Data.HandleOK_Z1 = false;
                    Data.HandleOK_Z2 = false;
                    Data.Dim_Y1 = dim_Y1.Value;
                    Data.ComputeBlock();
                    Data.createPreview();
                }//else if (block == dim_Y1)
                else if (block == dim_Y2)
                {
                    Data.HandleOK_X1 = false;
                    Data.HandleOK_X2 = false;
                    Data.HandleOK_Y1 = false;
                    Data.HandleOK_Y2 = true;
                    Data.HandleOK_Z1 = false;
                    Data.HandleOK_Z2 = false;
                    Data.Dim_Y2 = dim_Y2.Value;
                    Data.ComputeBlock();
                    Data.createPreview();
                }//else if (block == dim_Y2)
                else if (block == dim_Z1)
                {
                    Data.HandleOK_X1 = false;
                    Data.HandleOK_X2 = false;
                    Data.HandleOK_Y1 = false;
                    Data.HandleOK_Y2 = false;
                    Data.HandleOK_Z1 = true;
                    Data.HandleOK_Z2 = false;
                    Data.Dim_Z1 = dim_Z1.Value;
                    Data.ComputeBlock();
                    Data.createPreview();
                }//else if (block == dim_Z1)
                else if (block == dim_Z2)
                {
                    Data.HandleOK_X1 = false;
                    Data.HandleOK_X2 = false;
                    Data.HandleOK_Y1 = false;
                    Data.HandleOK_Y2 = false;
                    Data.HandleOK_Z1 = false;
                    Data.HandleOK_Z2 = true;
                    Data.Dim_Z2 = dim_Z2.Value;
                    Data.ComputeBlock();
                    Data.createPreview();
                }//else if (block == dim_Z2)
            }//try
            catch (Exception ex)
            {
                // Errors from any branch, including those thrown inside ComputeBlock or
                // createPreview, are reported here.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }//catch
            return 0;
        }//func <<update_cb>>

        #region

        /// <summary>
        /// Shows integerLayer only when the layer option code is neither 0 nor 1; codes 0 and 1
        /// both hide it. For example, switching the option from 1 to 2 makes the layer number field
        /// appear.
        /// </summary>
        public void selectShow()
        {
            int layerOptions = enumLayerOptions.GetProperties().GetEnum("Value");
            if (layerOptions == 0)
            {
                integerLayer.Show = false;
            }
            else if (layerOptions == 1)
            {
                integerLayer.Show = false;
            }
            else
            {
                integerLayer.Show = true;
            }
        }

        /// <summary>
        /// Limits what selection_Object accepts according to the filter option. Codes 0 and 1 apply
        /// the same single mask and turn point overlay off. Any other code applies a different
        /// single mask and leaves PointOverlay as it was. ClearAndEnableSpecific clears the current
        /// filter before enabling the given mask, so switching options does not accumulate masks.
        /// </summary>
        public void SolidSelectFilter()
        {
            var enumSelectFiltersvalue = enumSelectFilters.GetProperties().GetEnum("Value");
            if (enumSelectFiltersvalue == 0)
            {
                var filter = Selection.SelectionAction.ClearAndEnableSpecific;
                var mask1 = new Selection.MaskTriple(70, 2, 20);
                var masks = new Selection.MaskTriple[] { mask1 };
                selection_Object.SetSelectionFilter(filter, masks);
                selection_Object.PointOverlay = false;
            }
            else if (enumSelectFiltersvalue == 1)
            {
                var filter = Selection.SelectionAction.ClearAndEnableSpecific;
                var mask1 = new Selection.MaskTriple(70, 2, 20);
                var masks = new Selection.MaskTriple[] { mask1 };
                selection_Object.SetSelectionFilter(filter, masks);
                selection_Object.PointOverlay = false;
            }
            else
            {
                var filter = Selection.SelectionAction.ClearAndEnableSpecific;
                var mask1 = new Selection.MaskTriple(70, 3, 10);
                var masks = new Selection.MaskTriple[] { mask1 };
                selection_Object.SetSelectionFilter(filter, masks);
            }
        }//func <<SolidSelectFilter>>

        // 六面体上标识六个面尺寸 句柄组件
        // 设置句柄
        public void sethandle()
        {
            // Builds a frame from Data.theX and Data.theY with Z = X × Y and points each pair of
            // dimension handles outward along the negative and positive axis. The handles sit on
            // the faces of a box centred on Data.P1 with half sizes Length/2, Width/2 and
            // Height/2, each grown by OffsetValue.
            var theUFSession = UFSession.GetUFSession();
            dim_X1.ShowFocusHandle = false;
            dim_X2.ShowFocusHandle = false;
            dim_Y1.ShowFocusHandle = false;
            dim_Y2.ShowFocusHandle = false;
            dim_Z1.ShowFocusHandle = false;
            dim_Z2.ShowFocusHandle = false;
            var A1 = new double[] { Data.P1.X, Data.P1.Y, Data.P1.Z };
            var __thex = new double[] { Data.theX.X, Data.theX.Y, Data.theX.Z };
            var __they = new double[] { Data.theY.X, Data.theY.Y, Data.theY.Z };
            var __thez = new double[3];
            // The cross product has unit length only when theX and theY are unit length and
            // perpendicular. Otherwise the Z handle distances are scaled by its length.
            theUFSession.Vec3.Cross(__thex, __they, __thez);
            var _thez = new Vector3d(__thez[0], __thez[1], __thez[2]);
            var _thexNegative = new double[3];
            var _theyNegative = new double[3];
            var _thezNegative = new double[3];
            // The negated axes give the outward directions for the X1, Y1 and Z1 faces.
            theUFSession.Vec3.Negate(__thex, _thexNegative);
            theUFSession.Vec3.Negate(__they, _theyNegative);
            theUFSession.Vec3.Negate(__thez, _thezNegative);
            var thexN = new Vector3d(_thexNegative[0], _thexNegative[1], _thexNegative[2]);
            var theyN = new Vector3d(_theyNegative[0], _theyNegative[1], _theyNegative[2]);
            var thezN = new Vector3d(_thezNegative[0], _thezNegative[1], _thezNegative[2]);
            var A2 = new double[3];
            var A3 = new double[3];
            theUFSession.Vec3.AffineComb(A1, -Data.Length / 2 + Data.Length / 3, __thex, A2);
            theUFSession.Vec3.AffineComb(A2, -Data.Width / 2 + Data.Width / 3, __they, A3);
            var A4 = new Point3d(A3[0], A3[1], A3[2]);
            // 给句柄设置方向
            dim_X1.HandleOrientation = thexN;
            dim_X2.HandleOrientation = Data.theX;
            dim_Y1.HandleOrientation = theyN;
            dim_Y2.HandleOrientation = Data.theY;
            dim_Z1.HandleOrientation = thezN;
            dim_Z2.HandleOrientation = _thez;
            dim_X1.ShowHandle = true;
            dim_Y1.ShowHandle = true;
            dim_Z1.ShowHandle = true;
            dim_X2.ShowHandle = true;
            dim_Y2.ShowHandle = true;
            dim_Z2.ShowHandle = true;
            var A5 = new double[3];
            var A6 = new double[3];
            // AffineComb(p, s, v, out) yields p + s·v. X1 lands at P1 − (Length/2 + Offset)·X, and
            // X2 a further Length + 2·Offset along X, which is P1 + (Length/2 + Offset)·X. For
            // example, P1 at the origin, X = (1,0,0), Length 40 and Offset 2 put X1 at x = −22 and
            // X2 at x = 22.
            theUFSession.Vec3.AffineComb(A1, -Data.Length / 2 - Data.OffsetValue, __thex, A5);
            theUFSession.Vec3.AffineComb(A5, Data.Length + Data.OffsetValue * 2, __thex, A6);
            var PointX_1 = new Point3d(A5[0], A5[1], A5[2]);
            var PointX_2 = new Point3d(A6[0], A6[1], A6[2]);
            dim_X1.HandleOrigin = PointX_1;
            dim_X2.HandleOrigin = PointX_2;

            var A7 = new double[3];
            var A8 = new double[3];
            // The same pattern along Y uses Width.
            theUFSession.Vec3.AffineComb(A1, -Data.Width / 2 - Data.OffsetValue, __they, A7);
            theUFSession.Vec3.AffineComb(A7, Data.Width + Data.OffsetValue * 2, __they, A8);
            var PointY_1 = new Point3d(A7[0], A7[1], A7[2]);
            var PointY_2 = new Point3d(A8[0], A8[1], A8[2]);
            dim_Y1.HandleOrigin = PointY_1;
            dim_Y2.HandleOrigin = PointY_2;

            var A9 = new double[3];
            var A10 = new double[3];
            // The same pattern along the computed Z axis uses Height. For example, Height 10 with
            // Offset 0 puts Z1 and Z2 five units below and above P1.
            theUFSession.Vec3.AffineComb(A1, -Data.Height / 2 - Data.OffsetValue, __thez, A9);
            theUFSession.Vec3.AffineComb(A9, Data.Height + Data.OffsetValue * 2, __thez, A10);
            var PointZ_1 = new Point3d(A9[0], A9[1], A9[2]);
            var PointZ_2 = new Point3d(A10[0], A10[1], A10[2]);
            dim_Z1.HandleOrigin = PointZ_1;
            dim_Z2.HandleOrigin = PointZ_2;
        }//func <<sethandle>>

        // 设置操作点
        public void setManipOrigin()
        {
            Point3d ManipOriginstr = manip_XYZ.Origin;
            // ManipOK sets the direction of the sync. True pushes Data.P1 into the manipulator,
            // and false copies the manipulator's origin into Data.P1. update_cb sets it true after
            // a new selection and false after the manipulator itself moves.
            if (Data.ManipOK)
            {
                manip_XYZ.Origin = Data.P1;
            }//if (ManipOK)
            else
            {
                Data.P1 = manip_XYZ.Origin;
            }//else
        }//func <<setManipOrigin>>
        #endregion
    }//class ElectrodeDesignToolsDialog
}//namespace MtNxHelper.ET.ElectrodeDesignTools
