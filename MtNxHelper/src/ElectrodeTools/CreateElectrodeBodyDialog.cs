/*
 * Block Styler dialog for building a box body around selected faces, edges, points, lines or
 * bodies. The box can be resized per side through six linear dimension handles, and it carries
 * settings for offset, layer, colour and transparency. Settings live in Data, and BodyDrawing
 * shares that same Data object to draw a preview and, on apply, create the body. On first show
 * Data is built from the block defaults. When shown again, the existing Data is pushed into the
 * blocks and the selection is cleared. Most edits then recompute or redraw the preview and
 * reposition the handles.
 */
namespace MtNxHelper.ElectrodeTools
{
    using System;
    using System.Resources;
    using MtNxHelper.Base;
    using MtNxHelper.Utils;
    using NXOpen;
    using NXOpen.BlockStyler;
    using NXOpen.UF;

    internal class CreateElectrodeBodyDialog : DialogBase
    {
        private NXOpen.BlockStyler.Group group0 ;
        private Enumeration enumSelectFilters ;
        private SelectObject selection_Object ;
        private Button buttonReset ;
        private DoubleBlock doubleOffsetValue ;
        private Toggle toggleBoolSubtract ;
        private LayerBlock layerLayerOptions ;
        private ObjectColorPicker colorPicker ;
        private IntegerBlock integerBodyTransparent ;
        private NXOpen.BlockStyler.Group group ;
        /// <summary>
        /// The X, Y and Z pairs are dimension handles on opposite sides of the box along each WCS
        /// axis. In sethandle each 1 handle points along the positive axis and each 2 handle along
        /// the negative.
        /// </summary>
        private LinearDimension dim_X1 ;
        private LinearDimension dim_X2 ;
        private LinearDimension dim_Y1 ;
        private LinearDimension dim_Y2 ;
        private LinearDimension dim_Z1 ;
        private LinearDimension dim_Z2 ;

        protected override byte[] DlxResource
        {
            get => MtDialog.Properties.Resources.CreateElectrodeBodyDialog;
        }

        protected override ResourceManager DlxLableResource
        {
            get => CreateElectrodeBodyRes.ResourceManager;
        }

        public override void initialize_cb()
        {
            try
            {
                // Blocks are found by the names in the dialog layout. A failure is reported in a
                // message box and leaves the remaining fields null.
                this.group0 = (NXOpen.BlockStyler.Group)this.theDialog.TopBlock.FindBlock("group0");
                this.enumSelectFilters = (Enumeration)this.theDialog.TopBlock.FindBlock("enumSelectFilters");
                this.selection_Object = (SelectObject)this.theDialog.TopBlock.FindBlock("selection_Object");
                this.buttonReset = (Button)this.theDialog.TopBlock.FindBlock("buttonReset");
                this.doubleOffsetValue = (DoubleBlock)this.theDialog.TopBlock.FindBlock("doubleOffsetValue");
                this.toggleBoolSubtract = (Toggle)this.theDialog.TopBlock.FindBlock("toggleBoolSubtract");
                this.layerLayerOptions = (LayerBlock)this.theDialog.TopBlock.FindBlock("layerLayerOptions");
                this.colorPicker = (ObjectColorPicker)this.theDialog.TopBlock.FindBlock("colorPicker");
                this.integerBodyTransparent = (IntegerBlock)this.theDialog.TopBlock.FindBlock("integerBodyTransparent");
                this.group = (NXOpen.BlockStyler.Group)this.theDialog.TopBlock.FindBlock("group");
                this.dim_X1 = (LinearDimension)this.theDialog.TopBlock.FindBlock("dim_X1");
                this.dim_X2 = (LinearDimension)this.theDialog.TopBlock.FindBlock("dim_X2");
                this.dim_Y1 = (LinearDimension)this.theDialog.TopBlock.FindBlock("dim_Y1");
                this.dim_Y2 = (LinearDimension)this.theDialog.TopBlock.FindBlock("dim_Y2");
                this.dim_Z1 = (LinearDimension)this.theDialog.TopBlock.FindBlock("dim_Z1");
                this.dim_Z2 = (LinearDimension)this.theDialog.TopBlock.FindBlock("dim_Z2");
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public CreateElectrodeBodyData Data { get; set; }

        public CreateElectrodeBodyDrawing BodyDrawing { get; set; }

        public override int apply_cb()
        {
            // Each apply creates the body from the current Data and keeps the dialog open.
            this.BodyDrawing.CreateBodySubtract();
            return 0;
        }

        public override void dialogShown_cb()
        {
            // A null Data means first show, so values are read from the blocks. Otherwise the Data
            // kept from an earlier show is written back into them.
            if (this.Data == null)
            {
                this.ReadData();
            }
            else
            {
                this.LoadData();
            }

            // The selection filter must match Data.SelectFilters on both paths, so it is set after
            // Data is ready.
            this.SolidSelectFilter();
        }

        private void ReadData()
        {
            this.Data = new CreateElectrodeBodyData();
            // BodyDrawing gets the same Data instance, so later edits to Data reach the preview
            // without being passed again.
            this.BodyDrawing = new CreateElectrodeBodyDrawing(this.Data);
            this.Data.BoolSubtract = this.toggleBoolSubtract.GetProperties().GetLogical("Value");
            this.Data.OffsetValue = this.doubleOffsetValue.GetProperties().GetDouble("Value");
            this.Data.SelectFilters = (CreateElectrodeBodyData.SelectFiltersEnum)this.enumSelectFilters.GetProperties().GetEnum("Value");
            // The colour picker returns a vector, and only its first entry is kept as the colour.
            this.Data.Color = this.colorPicker.GetProperties().GetIntegerVector("Value")[0];
            this.Data.BodyTransparent = this.integerBodyTransparent.GetProperties().GetInteger("Value");
            // Box orientation comes from the work part's WCS as it is at first show. LoadData does
            // not read it again.
            this.Data.M3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            this.Data.Layer = this.layerLayerOptions.LayerValue;
            // The layer option goes from Data's default into the block, while the layer number
            // goes from the block into Data.
            this.layerLayerOptions.GetProperties().SetInteger("LayerOption", (int)this.Data.LayerOption);
            this.sethandle();
        }

        private void LoadData()
        {
            // The old selection is cleared in both the block and Data. The box is recomputed from
            // an empty selection before the preview and handles are refreshed.
            this.selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[] { });
            this.Data.tagObjArray = new NXOpen.TaggedObject[] { };
            this.Data.CalcSelectedBox();
            this.BodyDrawing.PreviewBlock();
            this.sethandle();
            this.enumSelectFilters.GetProperties().SetEnum("Value", (int)this.Data.SelectFilters);
            this.doubleOffsetValue.GetProperties().SetDouble("Value", this.Data.OffsetValue);
            this.toggleBoolSubtract.GetProperties().SetLogical("Value", this.Data.BoolSubtract);
            this.layerLayerOptions.GetProperties().SetInteger("LayerValue", this.Data.Layer);
            this.layerLayerOptions.GetProperties().SetInteger("LayerOption", (int)this.Data.LayerOption);
            this.colorPicker.GetProperties().SetIntegerVector("Value", new int[] { this.Data.Color });
            this.integerBodyTransparent.GetProperties().SetInteger("Value", this.Data.BodyTransparent);
        }

        /// <summary>
        /// Every branch stores the edited value in Data. Only offset, colour, transparency, filter,
        /// selection and dimension changes redraw the preview; the subtract toggle and layer are
        /// just stored. Errors go to a message box, and 0 is returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == this.enumSelectFilters)
                {
                    this.Data.SelectFilters = (CreateElectrodeBodyData.SelectFiltersEnum)this.enumSelectFilters.GetProperties().GetEnum("Value");
                    this.SolidSelectFilter();
                    this.BodyDrawing.PreviewBlock();
                }
                else if (block == this.selection_Object)
                {
                    // A new selection rebuilds the bounding box, then redraws the preview.
                    // sethandle then re-aims all six handles and reloads their values from Data.
                    this.Data.tagObjArray = this.selection_Object.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    this.Data.CalcSelectedBox();
                    this.BodyDrawing.PreviewBlock();
                    this.sethandle();
                }
                else if (block == this.buttonReset)
                {
                    // Reset follows the same path as an empty selection, clearing both the block
                    // and Data.
                    this.selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[] { });
                    this.Data.tagObjArray = new NXOpen.TaggedObject[] { };
                    this.Data.CalcSelectedBox();
                    this.BodyDrawing.PreviewBlock();
                    this.sethandle();
                }
                else if (block == this.doubleOffsetValue)
                {
                    this.Data.OffsetValue = this.doubleOffsetValue.Value;
                    this.BodyDrawing.PreviewBlock();
                }
                else if (block == this.toggleBoolSubtract)
                {
                    this.Data.BoolSubtract = this.toggleBoolSubtract.Value;
                }
                else if (block == this.layerLayerOptions)
                {
                    this.Data.Layer = this.layerLayerOptions.LayerValue;
                    this.Data.LayerOption = (CreateElectrodeBodyData.LayerOptionType)this.layerLayerOptions.LayerOption;
                }
                else if (block == this.colorPicker)
                {
                    this.Data.Color = this.colorPicker.GetProperties().GetIntegerVector("Value")[0];
                    this.BodyDrawing.PreviewBlock();
                }
                else if (block == this.integerBodyTransparent)
                {
                    this.Data.BodyTransparent = this.integerBodyTransparent.Value;
                    this.BodyDrawing.PreviewBlock();
                }
                else if (block == this.dim_X1)
                {
                    // Dragging an X handle moves only the Y and Z handle pairs; the X pair keeps
                    // its origin. The Y and Z branches below pass 2 and 3 in the same way.
                    this.Data.Dim_X1 = this.dim_X1.Value;
                    this.BodyDrawing.PreviewBlock();
                    this.SetHandleOrigin(1);
                }
                else if (block == this.dim_X2)
                {
                    this.Data.Dim_X2 = this.dim_X2.Value;
                    this.BodyDrawing.PreviewBlock();
                    this.SetHandleOrigin(1);
                }
                else if (block == this.dim_Y1)
                {
                    this.Data.Dim_Y1 = this.dim_Y1.Value;
                    this.BodyDrawing.PreviewBlock();
                    this.SetHandleOrigin(2);
                }
                else if (block == this.dim_Y2)
                {
                    this.Data.Dim_Y2 = this.dim_Y2.Value;
                    this.BodyDrawing.PreviewBlock();
                    this.SetHandleOrigin(2);
                }
                else if (block == this.dim_Z1)
                {
                    this.Data.Dim_Z1 = this.dim_Z1.Value;
                    this.BodyDrawing.PreviewBlock();
                    this.SetHandleOrigin(3);
                }
                else if (block == this.dim_Z2)
                {
                    this.Data.Dim_Z2 = this.dim_Z2.Value;
                    this.BodyDrawing.PreviewBlock();
                    this.SetHandleOrigin(3);
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Rejects, by returning 0, any face, edge or body that belongs to the preview box body, so
        /// the user cannot pick the preview itself. Everything else goes to the base filter.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == this.selection_Object)
            {
                if (selectedObject != null)
                {
                    if (selectedObject is Face)
                    {
                        var face = (Face)selectedObject;
                        if (face.GetBody().Tag == this.Data.BoxBodyTag)
                        {
                            return 0;
                        }
                    }
                    else if (selectedObject is Edge)
                    {
                        var edge = (Edge)selectedObject;
                        if (edge.GetBody().Tag == this.Data.BoxBodyTag)
                        {
                            return 0;
                        }
                    }
                    else if (selectedObject is Body)
                    {
                        if (selectedObject.Tag == this.Data.BoxBodyTag)
                        {
                            return 0;
                        }
                    }
                }
            }

            return base.filter_cb(block, selectedObject);
        }

        /// <summary>
        /// ClearAndEnableSpecific replaces the whole mask with the listed types. The one-slot array
        /// serves the single-type cases, and All makes a four-slot one for faces, edges, points and
        /// lines. Any other filter value leaves the current mask unchanged.
        /// </summary>
        public void SolidSelectFilter()
        {
            var action = NXOpen.Selection.SelectionAction.ClearAndEnableSpecific;
            var mask_triple_array = new NXOpen.Selection.MaskTriple[1];
            switch (this.Data.SelectFilters)
            {
                case CreateElectrodeBodyData.SelectFiltersEnum.All:
                    mask_triple_array = new NXOpen.Selection.MaskTriple[4];
                    mask_triple_array[0].Type = NXOpen.UF.UFConstants.UF_solid_type;
                    mask_triple_array[0].Subtype = NXOpen.UF.UFConstants.UF_solid_face_subtype;
                    mask_triple_array[0].SolidBodySubtype = 20;
                    mask_triple_array[1].Type = NXOpen.UF.UFConstants.UF_solid_type;
                    mask_triple_array[1].Subtype = NXOpen.UF.UFConstants.UF_solid_edge_subtype;
                    mask_triple_array[1].SolidBodySubtype = 1;
                    mask_triple_array[2].Type = NXOpen.UF.UFConstants.UF_point_type;
                    mask_triple_array[2].Subtype = 0;
                    mask_triple_array[3].Type = NXOpen.UF.UFConstants.UF_line_type;
                    mask_triple_array[3].Subtype = 0;
                    this.selection_Object.SetSelectionFilter(action, mask_triple_array);
                    break;
                case CreateElectrodeBodyData.SelectFiltersEnum.Face:
                    mask_triple_array[0].Type = NXOpen.UF.UFConstants.UF_solid_type;
                    mask_triple_array[0].Subtype = NXOpen.UF.UFConstants.UF_solid_face_subtype;
                    mask_triple_array[0].SolidBodySubtype = 20;
                    this.selection_Object.SetSelectionFilter(action, mask_triple_array);
                    break;
                case CreateElectrodeBodyData.SelectFiltersEnum.Edge:
                    mask_triple_array[0].Type = NXOpen.UF.UFConstants.UF_solid_type;
                    mask_triple_array[0].Subtype = NXOpen.UF.UFConstants.UF_solid_edge_subtype;
                    mask_triple_array[0].SolidBodySubtype = 1;
                    this.selection_Object.SetSelectionFilter(action, mask_triple_array);
                    break;
                case CreateElectrodeBodyData.SelectFiltersEnum.Body:
                    mask_triple_array[0].Type = NXOpen.UF.UFConstants.UF_solid_type;
                    mask_triple_array[0].Subtype = 0;
                    mask_triple_array[0].SolidBodySubtype = 36;
                    this.selection_Object.SetSelectionFilter(action, mask_triple_array);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles are shown only when Data has a bounding box. Each pair points both ways along
        /// one WCS axis taken from the rows of M3. SetHandleOrigin(0) matches no axis number, so
        /// all six origins are updated. The dimension values are then reloaded from Data.
        /// </summary>
        public void sethandle()
        {
            this.dim_X1.ShowFocusHandle = false;
            this.dim_X2.ShowFocusHandle = false;
            this.dim_Y1.ShowFocusHandle = false;
            this.dim_Y2.ShowFocusHandle = false;
            this.dim_Z1.ShowFocusHandle = false;
            this.dim_Z2.ShowFocusHandle = false;
            if (this.Data.MaxBox != null)
            {
                this.dim_X1.ShowHandle = true;
                this.dim_Y1.ShowHandle = true;
                this.dim_Z1.ShowHandle = true;
                this.dim_X2.ShowHandle = true;
                this.dim_Y2.ShowHandle = true;
                this.dim_Z2.ShowHandle = true;
            }
            else
            {
                this.dim_X1.ShowHandle = false;
                this.dim_Y1.ShowHandle = false;
                this.dim_Z1.ShowHandle = false;
                this.dim_X2.ShowHandle = false;
                this.dim_Y2.ShowHandle = false;
                this.dim_Z2.ShowHandle = false;
            }

            this.dim_X1.HandleOrientation = new Vector3d(this.Data.M3.Xx, this.Data.M3.Xy, this.Data.M3.Xz);
            this.dim_X2.HandleOrientation = new Vector3d(-this.Data.M3.Xx, -this.Data.M3.Xy, -this.Data.M3.Xz);
            this.dim_Y1.HandleOrientation = new Vector3d(this.Data.M3.Yx, this.Data.M3.Yy, this.Data.M3.Yz);
            this.dim_Y2.HandleOrientation = new Vector3d(-this.Data.M3.Yx, -this.Data.M3.Yy, -this.Data.M3.Yz);
            this.dim_Z1.HandleOrientation = new Vector3d(this.Data.M3.Zx, this.Data.M3.Zy, this.Data.M3.Zz);
            this.dim_Z2.HandleOrientation = new Vector3d(-this.Data.M3.Zx, -this.Data.M3.Zy, -this.Data.M3.Zz);
            this.SetHandleOrigin(0);
            this.dim_X1.GetProperties().SetDouble("Value", this.Data.Dim_X1);
            this.dim_X2.GetProperties().SetDouble("Value", this.Data.Dim_X2);
            this.dim_Y1.GetProperties().SetDouble("Value", this.Data.Dim_Y1);
            this.dim_Y2.GetProperties().SetDouble("Value", this.Data.Dim_Y2);
            this.dim_Z1.GetProperties().SetDouble("Value", this.Data.Dim_Z1);
            this.dim_Z2.GetProperties().SetDouble("Value", this.Data.Dim_Z2);
        }

        /// <summary>
        /// The number names the axis whose pair is left where it is: 1 skips X, 2 skips Y, 3 skips
        /// Z. Any other value, such as 0, moves all three pairs.
        /// </summary>
        private void SetHandleOrigin(int num)
        {
            if (num != 1)
            {
                this.dim_X1.HandleOrigin = this.Data.X1HandleOrigin;
                this.dim_X2.HandleOrigin = this.Data.X2HandleOrigin;
            }

            if (num != 2)
            {
                this.dim_Y1.HandleOrigin = this.Data.Y1HandleOrigin;
                this.dim_Y2.HandleOrigin = this.Data.Y2HandleOrigin;
            }

            if (num != 3)
            {
                this.dim_Z1.HandleOrigin = this.Data.Z1HandleOrigin;
                this.dim_Z2.HandleOrigin = this.Data.Z2HandleOrigin;
            }
        }
    }
}
