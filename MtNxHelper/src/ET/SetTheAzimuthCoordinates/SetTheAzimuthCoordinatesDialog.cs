/*
 * A Block Styler dialog for the azimuth coordinates command that keeps a
 * SetTheAzimuthCoordinatesData object in step with its controls. initialize_cb looks up every
 * block by name, dialogShown_cb then copies Data into the controls, and update_cb copies each
 * edited value back into Data. Data must therefore be assigned before the dialog is shown. The
 * layout and its label texts come from embedded resources. Exceptions in the lookup and update
 * callbacks are caught and shown in an NX error box rather than propagated.
 */
using System;
using System.Resources;
using NXOpen;
using NXOpen.BlockStyler;
using MtNxHelper.Utils;
using NXOpen.GeometricUtilities;
using MtNxHelper.Base;

namespace MtNxHelper.ET.SetTheAzimuthCoordinates
{
    class SetTheAzimuthCoordinatesDialog : DialogBase
    {
        /// <summary>
        /// This is the shared settings object. LoadData and update_cb use it without a null check.
        /// </summary>
        public SetTheAzimuthCoordinatesData Data { get; set; }

        // Fields representing UI Blocks.
         NXOpen.BlockStyler.Group groupPreview;// Block type: Group     
         NXOpen.BlockStyler.Tree tree_controlComponent;// Block type: Tree     
         NXOpen.BlockStyler.Button buttonSelect;// Block type: Button 
         NXOpen.BlockStyler.Button buttonEdit;// Block type: Button 
         NXOpen.BlockStyler.Button buttonDelete;// Block type: Button 
         NXOpen.BlockStyler.Button buttonRevoke;// Block type: Button 
         NXOpen.BlockStyler.Button buttonShow;// Block type: Button    
         NXOpen.BlockStyler.Group groupSelectObject;// Block type: Group     
         NXOpen.BlockStyler.BodyCollector bodySelectChooseBody;// Block type: BodyCollector 
         NXOpen.BlockStyler.Button buttonCalculator;// Block type: Button 
         NXOpen.BlockStyler.Enumeration enumMode;// Block type: Enumeration 
         NXOpen.BlockStyler.Toggle toggleKeepTheLastSelectedObject;// Block type: Toggle 
         NXOpen.BlockStyler.Toggle toggleMoveTheObjectToAbsoluteCoordinates;// Block type: Toggle   
         NXOpen.BlockStyler.Group groupCoordinatePosition;// Block type: Group     
         NXOpen.BlockStyler.SpecifyOrientation manipManipulator;// Block type: ManipOri 
         NXOpen.BlockStyler.Group groupRotateAroundAnAxis;// Block type: Group     
         NXOpen.BlockStyler.DoubleBlock doubleRotationAngle;// Block type: Double 
         NXOpen.BlockStyler.Enumeration enumAxial;// Block type: Enumeration 
         NXOpen.BlockStyler.Button buttoncWrotate;// Block type: Button     

        /// <summary>
        /// Returning 0 reports success to Block Styler.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }
     


        /// <summary>
        /// Returns the bytes of the dialog layout, taken from the project's embedded resources.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return MtDialog.Properties.Resources.SetTheAzimuthCoordinatesDialog;
            }
        }

        /// <summary>
        /// Supplies the resource manager for the dialog's label texts.
        /// </summary>
        protected override ResourceManager DlxLableResource
        {
            get
            {
                return SetTheAzimuthCoordinatesRes.ResourceManager;
            }
        }

        /// <summary>
        /// Pushes Data into the controls. Enum values are passed as integers, which select the item
        /// at that index. This must run after initialize_cb has bound the blocks.
        /// </summary>
        private void LoadData() 
        {
            doubleRotationAngle.GetProperties().SetDouble("Value", Data.RotationAngle);
            enumMode.GetProperties().SetEnum("Value", (int)Data.Mode);
            enumAxial.GetProperties().SetEnum("Value", (int)Data.Axial);
            toggleKeepTheLastSelectedObject.GetProperties().SetLogical("Value", Data.KeepTheLastSelectedObject);
            toggleMoveTheObjectToAbsoluteCoordinates.GetProperties().SetLogical("Value", Data.MoveTheObjectToAbsoluteCoordinates);
            doubleRotationAngle.GetProperties().SetDouble("Value", Data.RotationAngle);
         }

        /// <summary>
        /// Called for each control change, and only the value of the block that changed is read
        /// into Data. The method returns 0 whether or not an exception was caught.
        /// </summary>
        public override int update_cb( NXOpen.BlockStyler.UIBlock block )
        {
            try 
            {
                if( block == buttonSelect)
                {

                } else if( block == buttonEdit)
                {

                } else if( block == buttonDelete)
                {

                } else if( block == buttonRevoke)
                {

                } else if( block == buttonShow)
                {

                } else if( block == bodySelectChooseBody)
                {
                    // The whole current selection replaces ChooseBody, so clearing the selection
                    // leaves an empty array. The property list is disposed once it has been read.
                    PropertyList bodySelectChooseBodyProperties = bodySelectChooseBody.GetProperties();
                    Data.ChooseBody = bodySelectChooseBodyProperties.GetTaggedObjectVector("SelectedObjects");
                    bodySelectChooseBodyProperties.Dispose();
                }
                else if( block == buttonCalculator)
                {

                }
                else if (block == enumMode)
                {
                    // The index is cast directly, so the order of ModeEnum must match the items of
                    // enumMode.
                    Data.Mode = (SetTheAzimuthCoordinatesData.ModeEnum)enumMode.GetProperties().GetEnum("Value");
                }
                else if (block == toggleKeepTheLastSelectedObject)
                {
                    Data.KeepTheLastSelectedObject = toggleKeepTheLastSelectedObject.GetProperties().GetLogical("Value");
                } else if( block == toggleMoveTheObjectToAbsoluteCoordinates)
                {
                    Data.MoveTheObjectToAbsoluteCoordinates = toggleMoveTheObjectToAbsoluteCoordinates.GetProperties().GetLogical("Value");
                } else if( block == manipManipulator)
                {

                } else if( block == doubleRotationAngle)
                {
                    // The angle is stored exactly as entered, with no unit conversion.
                    Data.RotationAngle = doubleRotationAngle.GetProperties().GetDouble("Value");
                }
                else if (block == enumAxial)
                {
                    // The index is cast directly, so the order of AxialEnum must match the items
                    // of enumAxial.
                    Data.Axial = (SetTheAzimuthCoordinatesData.AxialEnum)enumAxial.GetProperties().GetEnum("Value");
                }
                else if( block == buttoncWrotate)
                {

                }
            }
             catch (Exception ErrMessage)
            {
               // The message shows the full exception text, including the stack trace.
               theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ErrMessage.ToString());
            }
            return 0;
        }
        //------------------------------------------------------------------------------

        public override void initialize_cb()
        {
            try
            {
                // These names must match the block names in the layout. A failed cast throws into
                // the catch below and leaves the remaining fields unbound.
                groupPreview = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupPreview");     
                tree_controlComponent = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_controlComponent");     
                buttonSelect = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelect");
                buttonEdit = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonEdit");
                buttonDelete = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonRevoke = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonRevoke");
                buttonShow = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonShow");     
                groupSelectObject = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupSelectObject");     
                bodySelectChooseBody = (NXOpen.BlockStyler.BodyCollector)theDialog.TopBlock.FindBlock("bodySelectChooseBody");
                buttonCalculator = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonCalculator");
                enumMode = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumMode");
                toggleKeepTheLastSelectedObject = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleKeepTheLastSelectedObject");
                toggleMoveTheObjectToAbsoluteCoordinates = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleMoveTheObjectToAbsoluteCoordinates");     
                groupCoordinatePosition = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupCoordinatePosition");     
                manipManipulator = (NXOpen.BlockStyler.SpecifyOrientation)theDialog.TopBlock.FindBlock("manipManipulator");     
                groupRotateAroundAnAxis = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupRotateAroundAnAxis");     
                doubleRotationAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRotationAngle");
                enumAxial = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumAxial");
                buttoncWrotate = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttoncWrotate");     
            }
            catch (Exception ErrMessage)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ErrMessage.ToString());
            }
        }
        //------------------------------------------------------------------------------
        // Callback Name: dialogShown_cb
        //------------------------------------------------------------------------------
        public override void dialogShown_cb()
        {
            LoadData();
        }
    }
}
