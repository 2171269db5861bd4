/*
 * Holds the settings for an electrode body and edits them through a Block Styler dialog. Main
 * returns early when PubTools.CheckWorkPrtExist reports false; otherwise it shows
 * CreateElectrodeBodyDialog in Edit mode with a fresh CreateElectrodeBodyData. The Ok branch is
 * empty, so the edited values stay only in dlg.Data. When shown, the dialog seeds its blocks from
 * Data and clears any selection. Afterwards update_cb copies each changed block's value back into
 * the matching Data property.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpenUI;
using static NXOpen.UF.UFObj;

namespace MtNxHelper.ET.CreateElectrodeBody
{
    public class CreateElectrodeBodyData
    {
        /// <summary>
        /// Values are cast to and from the dialog enumeration's integer index by position: All is
        /// 0, Face 1, Edge 2, Body 3.
        /// </summary>
        public enum SelectFiltersEnum
        {
            All,
            Face,
            Edge,
            Body
        }

        public CreateElectrodeBodyData.SelectFiltersEnum SelectFilters { get; set; }
        public int OffsetValue { get; set; }
        public bool BoolSubtract { get; set; }
        public int Layer { get; set; }
        public int Color { get; set; }
        public int BodyTransparent { get; set; }
        /// <summary>
        /// The six Dim values start at 0 and are never pushed into the dimension blocks; they
        /// change only when a dimension block reports an edit.
        /// </summary>
        public double Dim_X1 { get; set; }
        public double Dim_X2 { get; set; }
        public double Dim_Y1 { get; set; }
        public double Dim_Y2 { get; set; }
        public double Dim_Z1 { get; set; }
        public double Dim_Z2 { get; set; }
        /// <summary>
        /// Starts as an empty array so it is never null before anything is selected; update_cb
        /// replaces it with the selection block's full current list.
        /// </summary>
        public NXOpen.TaggedObject[] tagObjArray = new NXOpen.TaggedObject[0];
    }

    public class CreateElectrodeBodyDialog : MtNxHelper.Base.DialogBase
    {
        public CreateElectrodeBodyData Data { get; set; }

        private NXOpen.BlockStyler.Group group0;
        private Enumeration enumSelectFilters;
        private NXOpen.BlockStyler.SelectObject selection_Object;
        private IntegerBlock integerOffsetValue;
        private Toggle toggleBoolSubtract;
        private LayerBlock layerLayerOptions;
        private ObjectColorPicker colorPicker;
        private IntegerBlock integerBodyTransparent;
        private NXOpen.BlockStyler.Group group;
        private LinearDimension dim_X1;
        private LinearDimension dim_X2;
        private LinearDimension dim_Y1;
        private LinearDimension dim_Y2;
        private LinearDimension dim_Z1;
        private LinearDimension dim_Z2;

        protected override byte[] DlxResource
        {
            get { return MtDialog.Properties.Resources.CreateElectrodeBodyDialog; }
        }

        protected override global::System.Resources.ResourceManager DlxLableResource
        {
            get { return MtNxHelper.Export.DataExportTools.DataExportToolsRes.ResourceManager; }
        }

        public override int apply_cb()
        {
            return 0;
        }

        /// <summary>
        /// Pushes every setting except the six dimensions into its block; it throws if a block
        /// field was left null by a failed lookup.
        /// </summary>
        private void LoadData()
        {
            // The selection block is emptied each time the dialog is shown, while Data.tagObjArray
            // keeps its previous array until the selection block reports a change.
            selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects",
                new NXOpen.TaggedObject[0]);
            // Relies on SelectFiltersEnum's order matching the enumeration's options, e.g. Body is
            // sent as index 3.
            enumSelectFilters.GetProperties().SetEnum("Value", (int)this.Data.SelectFilters);
            integerOffsetValue.GetProperties().SetInteger("Value", Data.OffsetValue);
            toggleBoolSubtract.GetProperties().SetLogical("Value", Data.BoolSubtract);
            layerLayerOptions.GetProperties().SetInteger("LayerValue", Data.Layer);
            // The color picker takes a vector, so the single color is wrapped in a one-element
            // array; update_cb reads back element 0.
            colorPicker.GetProperties().SetIntegerVector("Value", new[] { Data.Color });
            integerBodyTransparent.GetProperties().SetInteger("Value", Data.BodyTransparent);
        }

        public override void dialogShown_cb()
        {
            LoadData();
        }

        /// <summary>
        /// Looks up each block by its name in the dialog resource and caches it for LoadData and
        /// update_cb; any exception is shown in a message box instead of propagating.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
                enumSelectFilters = (Enumeration)theDialog.TopBlock.FindBlock("enumSelectFilters");
                selection_Object = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection_Object");
                integerOffsetValue = (IntegerBlock)theDialog.TopBlock.FindBlock("integerOffsetValue");
                toggleBoolSubtract = (Toggle)theDialog.TopBlock.FindBlock("toggleBoolSubtract");
                layerLayerOptions = (LayerBlock)theDialog.TopBlock.FindBlock("layerLayerOptions");
                colorPicker = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker");
                integerBodyTransparent = (IntegerBlock)theDialog.TopBlock.FindBlock("integerBodyTransparent");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                dim_X1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_X1");
                dim_X2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_X2");
                dim_Y1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Y1");
                dim_Y2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Y2");
                dim_Z1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Z1");
                dim_Z2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Z2");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Each branch compares the changed block by reference with a cached field, so a
                // field left null by a failed lookup never matches.
                if (block == enumSelectFilters)
                {
                    this.Data.SelectFilters =
                        (CreateElectrodeBodyData.SelectFiltersEnum)enumSelectFilters.GetProperties().GetEnum("Value");
                }
                else if (block == selection_Object)
                {
                    var sp = selection_Object.GetProperties();
                    // The whole current selection replaces the array, so deselected objects drop
                    // out rather than lingering.
                    this.Data.tagObjArray = sp.GetTaggedObjectVector("SelectedObjects");
                    
                }
                else if (block == integerOffsetValue)
                {
                    Data.OffsetValue = integerOffsetValue.Value;
                }
                else if (block == toggleBoolSubtract)
                {
                    Data.BoolSubtract = toggleBoolSubtract.Value;
                }
                else if (block == layerLayerOptions)
                {
                    Data.Layer = layerLayerOptions.LayerValue;
                }
                else if (block == colorPicker)
                {
                    // Only the first picked color is kept; an empty vector would throw, and the
                    // catch below would show the error.
                    Data.Color = colorPicker.GetProperties().GetIntegerVector("Value")[0];
                }
                else if (block == integerBodyTransparent)
                {
                    Data.BodyTransparent = integerBodyTransparent.Value;
                }
                else if (block == dim_X1)
                {
                    Data.Dim_X1 = dim_X1.Value;
                }
                else if (block == dim_X2)
                {
                    Data.Dim_X2 = dim_X2.Value;
                }
                else if (block == dim_Y1)
                {
                    Data.Dim_Y1 = dim_Y1.Value;
                }
                else if (block == dim_Y2)
                {
                    Data.Dim_Y2 = dim_Y2.Value;
                }
                else if (block == dim_Z1)
                {
                    Data.Dim_Z1 = dim_Z1.Value;
                }
                else if (block == dim_Z2)
                {
                    Data.Dim_Z2 = dim_Z2.Value;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 in every case, including after an exception has been reported.
            return 0;
        }
    }

    public class CreateElectrodeBody
    {
        public static void Main()
        {
            // Stops before any dialog is created when the check reports false.
            if (MtNxHelper.Utils.PubTools.CheckWorkPrtExist() == false) return;
            Session theSession = Session.GetSession();
            var dlg = new CreateElectrodeBodyDialog();
            dlg.Data = new CreateElectrodeBodyData();
            // On Ok the edited settings remain in dlg.Data; nothing further is done with them
            // here.
            if (dlg.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit) == NXOpen.Selection.Response.Ok)
            {
            }
        }
    }
}
