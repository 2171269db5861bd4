/*
 * Lets the user edit an existing electrode's retreat direction and fixture in an NX Block Styler
 * dialog, and keeps the edits in Data. initialize_cb looks up the blocks and fills the three
 * fixture lists from the default fixture template. dialogShown_cb copies Data into the blocks,
 * sets which blocks can be edited, and draws both previews through EDMDirectionHelper. After that,
 * each change in update_cb writes one block's value into Data and redraws only the preview that
 * value affects. apply_cb does nothing, so Data is the only result the caller gets.
 */
using MtImsLibrary;
using MtNxHelper.Base;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// Block Styler dialog that edits an electrode's retreat direction and fixture, with the
    /// blocks of the create dialog's EDM direction and fixture pages. Data and EDMDirectionHelper
    /// must be set before the dialog is shown; the values are read in update_cb.
    /// </summary>
    public class EditElectrodeEDMDirectionDialog : DialogBase
    {
        #region UI元素

        /// <summary>
        /// These fields are null until initialize_cb finds the blocks by their names in the dialog
        /// resource; the other callbacks use them after that.
        /// </summary>
        private Enumeration enumSideDirectionEDM;
        private DoubleBlock doubleSideDistance;
        private SpecifyVector vectorDirection;
        private Toggle toggleSideDirectionEDM;
        private StringBlock stringClamping;
        private StringBlock stringClampLengthen;
        private StringBlock stringEDMHead;
        private Toggle toggleClampingBlockShow;
        private Toggle toggleClampingBlockGen;
        private Toggle toggleModifyNCpoint;
        private SpecifyPoint pointFixtureCenterPoint;

        #endregion

        /// <summary>
        /// The previews read from the helper's own data, so the edits only show if this is the same
        /// object that was passed to the EditElectrodeEDMDirectionHelper constructor.
        /// </summary>
        public EditElectrodeEDMDirectionData Data { get; set; }

        public EditElectrodeEDMDirectionHelper EDMDirectionHelper { get; set; }

        protected override byte[] DlxResource => MtDialog.Properties.Resources.EditElectrodeEDMDirectionDialog;

        /// <summary>
        /// Block labels come from the create electrode base resources, so this dialog and the
        /// create dialog show the same label texts.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => CreateElectrodeBaseRes.ResourceManager;

        /// <summary>
        /// 初始化对话框: the fixture, extension rod and EDM head lists start with "None", as in
        /// the create dialog.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                enumSideDirectionEDM = (Enumeration)theDialog.TopBlock.FindBlock("enumSideDirectionEDM");
                doubleSideDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleSideDistance");
                vectorDirection = (SpecifyVector)theDialog.TopBlock.FindBlock("vectorDirection");
                toggleSideDirectionEDM = (Toggle)theDialog.TopBlock.FindBlock("toggleSideDirectionEDM");
                stringClamping = (StringBlock)theDialog.TopBlock.FindBlock("stringClamping");
                stringClampLengthen = (StringBlock)theDialog.TopBlock.FindBlock("stringClampLengthen");
                stringEDMHead = (StringBlock)theDialog.TopBlock.FindBlock("stringEDMHead");
                toggleClampingBlockShow = (Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockShow");
                toggleClampingBlockGen = (Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockGen");
                toggleModifyNCpoint = (Toggle)theDialog.TopBlock.FindBlock("toggleModifyNCpoint");
                pointFixtureCenterPoint = (SpecifyPoint)theDialog.TopBlock.FindBlock("pointFixtureCenterPoint");

                // Without a default fixture template, the three list blocks get no items here.
                var fixtureTemplate = MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig.DefaultFixtureTemplate;
                if (fixtureTemplate != null)
                {
                    SetListItems(stringClamping, fixtureTemplate.ElectrodeFixtures.Select(f => f.Name));
                    SetListItems(stringClampLengthen, fixtureTemplate.LongPoles.Select(f => f.Name));
                    SetListItems(stringEDMHead, fixtureTemplate.EDM_Heads.Select(f => f.Name));
                }
            }
            catch (Exception ex)
            {
                // The exception text, stack trace included, is shown and not rethrown, so the
                // dialog still opens with whichever blocks were found before the failure.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private static void SetListItems(StringBlock block, IEnumerable<string> names)
        {
            // "None" is always the first item, followed by the names in template order, duplicates
            // included; for fixtures A and B the list is None, A, B.
            List<string> items = new List<string> { "None" };
            items.AddRange(names);
            block.GetProperties().SetStrings("ListItems", items.ToArray());
        }

        /// <summary>
        /// Fills the blocks from Data, then draws the fixture and the retreat previews.
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                // The enum block's value is set from the integer value of SideDirectionType, so
                // the order of the block's items has to match the enum.
                enumSideDirectionEDM.GetProperties().SetEnum("Value", (int)Data.SideDirectionType);
                doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
                vectorDirection.GetProperties().SetVector("Vector", Data.Zvector3d);
                toggleSideDirectionEDM.GetProperties().SetLogical("Value", Data.IsPreviewDischargeRetractDirection);
                stringClamping.GetProperties().SetString("Value", Data.FixtureName);
                stringClampLengthen.GetProperties().SetString("Value", Data.LongPoleName);
                stringEDMHead.GetProperties().SetString("Value", Data.EDMHeadName);
                toggleClampingBlockShow.GetProperties().SetLogical("Value", Data.FixtureData.IsFixturePreview);
                toggleClampingBlockGen.GetProperties().SetLogical("Value", Data.FixtureData.IsFixtureGenerate);
                toggleModifyNCpoint.GetProperties().SetLogical("Value", Data.FixtureData.IsModifyFixtureCenterPoint);
                // A point object in the work part lets the block show the fixture centre.
                Point fixturePoint = Session.GetSession().Parts.Work.Points.CreatePoint(Data.FixturePoint);
                // The block shows the point object created on the line above; every showing of the
                // dialog creates a new point in the work part.
                pointFixtureCenterPoint.SetSelectedObjects(new TaggedObject[] { fixturePoint });
                // This must come after the blocks are filled, because the enable state is read
                // from Data, not from the blocks.
                UIChangeEnable();
                // The fixture preview is drawn before the retreat preview; both read the values
                // just copied into Data.
                EDMDirectionHelper.PreviewFixture();
                EDMDirectionHelper.PreviewEDMDirection();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Every branch copies one block into Data and redraws the preview it affects.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumSideDirectionEDM)
                {
                    // The index is the EDMSideDirectionEnum value, as in the create dialog.
                    Data.SideDirectionType = (EDMSideDirectionEnum)enumSideDirectionEDM.GetProperties().GetEnum("Value");
                    // The distance block is refilled from Data after the type changes, so it shows
                    // whatever distance Data holds once the new type is set.
                    doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
                    UIChangeEnable();
                    EDMDirectionHelper.PreviewEDMDirection();
                }
                else if (block == doubleSideDistance)
                {
                    Data.ProcessingRetractDistance = doubleSideDistance.GetProperties().GetDouble("Value");
                    EDMDirectionHelper.PreviewEDMDirection();
                }
                else if (block == vectorDirection)
                {
                    // The vector block is enabled only for the custom direction, so this branch
                    // only runs when that type is selected.
                    Data.Zvector3d = vectorDirection.GetProperties().GetVector("Vector");
                    EDMDirectionHelper.PreviewEDMDirection();
                }
                else if (block == toggleSideDirectionEDM)
                {
                    Data.IsPreviewDischargeRetractDirection = toggleSideDirectionEDM.GetProperties().GetLogical("Value");
                    EDMDirectionHelper.PreviewEDMDirection();
                }
                else if (block == stringClamping)
                {
                    Data.FixtureName = stringClamping.GetProperties().GetString("Value");
                    // The fixture centre is recomputed before the preview, so the fixture is drawn
                    // at the centre for the newly chosen name.
                    Data.UpdateFixtureCenterPoint();
                    EDMDirectionHelper.PreviewFixture();
                }
                else if (block == stringClampLengthen)
                {
                    // Changing the extension rod or the EDM head only redraws the fixture; the
                    // fixture centre is not recomputed.
                    Data.LongPoleName = stringClampLengthen.GetProperties().GetString("Value");
                    EDMDirectionHelper.PreviewFixture();
                }
                else if (block == stringEDMHead)
                {
                    Data.EDMHeadName = stringEDMHead.GetProperties().GetString("Value");
                    EDMDirectionHelper.PreviewFixture();
                }
                else if (block == toggleClampingBlockShow)
                {
                    Data.FixtureData.IsFixturePreview = toggleClampingBlockShow.GetProperties().GetLogical("Value");
                    EDMDirectionHelper.PreviewFixture();
                }
                else if (block == toggleClampingBlockGen)
                {
                    // No preview depends on this toggle; EditElectrodeEDMDirectionHelper.Apply
                    // reads it to delete the fixture or keep it on the electrode layer.
                    Data.FixtureData.IsFixtureGenerate = toggleClampingBlockGen.GetProperties().GetLogical("Value");
                }
                else if (block == toggleModifyNCpoint)
                {
                    Data.FixtureData.IsModifyFixtureCenterPoint = toggleModifyNCpoint.GetProperties().GetLogical("Value");
                    // This toggle only switches the fixture centre block on or off, through
                    // UIChangeEnable.
                    UIChangeEnable();
                }
                else if (block == pointFixtureCenterPoint)
                {
                    // Only the first picked point is used; an empty pick leaves Data unchanged.
                    TaggedObject take = pointFixtureCenterPoint.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
                    if (take != null)
                    {
                        // The selected object is cast to Point; if the cast fails, the catch below
                        // shows the error and Data keeps its old point.
                        Data.FixturePoint = ((Point)take).Coordinates;
                        Data.UpdateFixtureCenterPoint();
                        EDMDirectionHelper.PreviewFixture();
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // update_cb returns 0 whether or not a branch failed, so an error never stops the
            // dialog.
            return 0;
        }

        /// <summary>
        /// The values are read in update_cb; the caller checks and applies them after OK.
        /// </summary>
        public override int apply_cb()
        {
            // There is nothing to apply here, because update_cb has already written every value
            // into Data.
            return 0;
        }

        /// <summary>
        /// The vector is editable only for the custom (XYZ) direction, and the fixture centre only
        /// while its modification is on.
        /// </summary>
        private void UIChangeEnable()
        {
            // This runs once when the dialog is shown and again after the direction type or the
            // modify toggle changes, the only values it depends on.
            vectorDirection.Enable = Data.SideDirectionType == EDMSideDirectionEnum.自定义方向;
            pointFixtureCenterPoint.Enable = Data.FixtureData.IsModifyFixtureCenterPoint;
        }
    }
}
