/*
 * Edits the settings of a non-standard electrode base through an NX Block Styler dialog, keeping
 * the widgets, the shared parameter object Data, the non-standard state DataNonSTD and the preview
 * helper DwgElE in step. initialize_cb binds each layout block to a field by name, and InitUiData
 * fills the pick lists from the default electrode base config. When the dialog appears,
 * dialogShown_cb draws the base preview and LoadData copies Data and DataNonSTD into the widgets.
 * While the dialog is open, update_cb copies each changed widget into Data; size-related edits
 * then run a recalculation, a preview redraw and a refresh of the size fields, in that order.
 * apply_cb marks the helper as applied, stores the picked datum face tags and reads back fields
 * whose events may not have fired. filter_cb limits the datum face collectors to planar faces of
 * the electrode's own shape bodies.
 */
using MtDialog;
using MtEntity.Config;
using MtImsLibrary;
using MtNxHelper.Base;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Group = NXOpen.BlockStyler.Group;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// Dialog class for the non-standard electrode base. The caller must assign Data, DataNonSTD
    /// and DwgElE before the dialog is shown, because dialogShown_cb, LoadData and nearly every
    /// update branch use all three directly.
    /// </summary>
    public class ElectrodeNonStandardDialog : DialogBase
    {
        #region Public Template method

        /// <summary>
        /// Each block field below is assigned in initialize_cb by looking up the layout block whose
        /// name matches the field name. Renaming a field therefore also needs the matching
        /// FindBlock string and layout name changed.
        /// </summary>
        StringBlock stringEleID;
        IntegerBlock integerLayer;
        Group groupMiddleType;
        Enumeration enumCentred;
        SpecifyPoint pointElectrodeCenter;
        FaceCollector faceDatumPlane;
        FaceCollector faceDatumFace;
        Button btClearDatum;
        /// <summary>
        /// Hidden at start by InitUiData and never shown again in this class.
        /// </summary>
        Table table;///基座
        Label labelX;
        Label labelY;
        Label labelZ;
        Toggle toggleCoordinateCenterRounding;
        /// <summary>
        /// The three centre fields are output only: UpDateUISize writes Data.XC, YC and ZC into
        /// them, and update_cb has no branch that reads them back.
        /// </summary>
        DoubleBlock fMidX;
        DoubleBlock fMidY;
        DoubleBlock fMidZ;
        Toggle toggleOffsetOfBase;
        /// <summary>
        /// Base offsets are written once in LoadData from Data.BaseOffsetX and BaseOffsetY;
        /// update_cb has no branch for either field, so edits to them do not reach Data.
        /// </summary>
        DoubleBlock fMidOX;
        DoubleBlock fMidOY;
        /// <summary>
        /// Editing this height stores it in Data.BaseConfig.DefatltExtrudHeight and runs the full
        /// blank recalculation, base preview and size refresh.
        /// </summary>
        DoubleBlock doubleExtrudHeight;
        Table table1;//电极
        Label label05;
        Label label06;
        Label label07;
        Label label08;
        /// <summary>
        /// Electrode shape sizes are output only, refreshed by UpDateUISize from
        /// Data.ELEShapeLength, ELEShapeWidth and ELEShapeHeight.
        /// </summary>
        DoubleBlock edL;
        DoubleBlock edW;
        DoubleBlock edH;
        Label label09;
        /// <summary>
        /// Base sizes are disabled by InitUiData. Their update branches still exist, and each one
        /// makes the typed value stick by switching off automatic calculation for that dimension.
        /// </summary>
        DoubleBlock baL;
        DoubleBlock baW;
        DoubleBlock baH;
        Label label010;
        /// <summary>
        /// Blank sizes are output only, refreshed by UpDateUISize from Data.BlankLength, BlankWidth
        /// and BlankHeight after every recalculation.
        /// </summary>
        DoubleBlock bkL;
        DoubleBlock bkW;
        DoubleBlock bkH;
        /// <summary>
        /// Hidden at start by InitUiData.
        /// </summary>
        Table tableMinDIst;
        Label labelBaseDistance;
        Toggle toggleOnlyDatum;
        Table tableChamfer;
        Label label015;
        Label label016;
        Label labelBaseDistance1;
        Label label04;
        IntegerBlock integerChamfer;
        /// <summary>
        /// Disabled in InitUiData, and update_cb has no branch that reads it.
        /// </summary>
        DoubleBlock doubleRoundCorners;
        /// <summary>
        /// Two-way field. UpDateUISize writes Data.BaseConfig.BaseClampingHeight here, and its
        /// update branch writes the user's value back with a lower limit.
        /// </summary>
        IntegerBlock integerBlankHeight;
        Table tableBase;
        Label label023;
        /// <summary>
        /// The four corner toggles are written only in LoadData, from Data.LeftTop, RightTop,
        /// LeftBot and RightBot; update_cb has no branch for any of them.
        /// </summary>
        Toggle toggleLeftTop;
        Toggle toggleRightTop;
        Toggle toggleLeftBottom;
        Toggle toggleRightBottom;
        /// <summary>
        /// Its members are "None" followed by the distinct template names from config. Choosing one
        /// stores the shown name in Data.DefaultGapTemplate and refreshes the gap table from Data.
        /// </summary>
        Enumeration enumGapTemplate;
        Table table2;//火花间隙设置
        Label label013;
        Label label011;
        Label label012;
        /// <summary>
        /// Each machining stage (rough, semi-finish, finish) has a use toggle, a material, a count
        /// and a gap. Toggles and materials lead to a blank recalculation; counts and gaps only
        /// store into Data.
        /// </summary>
        Toggle useRough;
        StringBlock stringRoughMaterials;
        IntegerBlock RoughCount;
        DoubleBlock RoughGap;

        Toggle useSemiFinish;
        StringBlock stringSemiFinishMaterials;
        IntegerBlock SemiFinishCount;
        DoubleBlock SemiFinishGap;
        Toggle useFine;
        StringBlock stringFinishMaterials;
        IntegerBlock FinishCount;
        DoubleBlock FinishGap;
        /// <summary>
        /// LoadData sets ActivePage to 0, so the dialog opens on the first tab page whatever page
        /// was active before.
        /// </summary>
        TabControl tabControl;
        //编程
        Group tabPageInfo;
        Table table4;
        Label label01;
        /// <summary>
        /// Of the programming toggles, only wire cut, side milling and through change the base
        /// height and so trigger a recalculation; the others only set a flag in Data.
        /// </summary>
        Toggle toggleWireCut;
        Toggle toggleNcSide;
        Toggle toggleCc;
        Toggle toggleFitFace;
        Toggle toggleJs;
        Toggle toggleBl;
        Label label014;
        Toggle toggleXT;
        Toggle toggleCE;
        Toggle toggleJM;
        Toggle toggleWM;
        Toggle toggleKZ;
        Toggle toggleQJ;
        /// <summary>
        /// Each select button passes the current text of the string block that follows it to
        /// ElectrodeRemark.GetRemark and takes back the chosen remark.
        /// </summary>
        Button buttonSelectNc;
        StringBlock stringNCRemark;
        Button buttonSelectEDM;
        StringBlock stringEDMRemark;
        Button buttonSelectMakeCraft;
        StringBlock stringEleMakeCraft;
        //加工信息
        Group tabPage0;
        StringBlock stringRoughness;
        StringBlock stringOrbitMode;
        StringBlock stringShapeCategory;
        StringBlock stringProcessingMethod;
        DoubleBlock doubleEDMHeight;
        DoubleBlock doubleDimension;
        //装夹定位
        Group tabPage;
        /// <summary>
        /// LoadData does not write this toggle. The point picker's enable state follows
        /// Data.FixtureData.IsModifyFixtureCenterPoint instead, so the shown toggle may start at
        /// its layout default.
        /// </summary>
        Toggle toggleModifyNCpoint;
        SpecifyPoint pointFixtureCenterPoint;
        Table table3;
        Toggle toggleClampingBlockGen;
        Toggle toggleClampingBlockShow;
        DoubleBlock ClampL;
        DoubleBlock ClampW;
        DoubleBlock ClampH;
        StringBlock stringClamping;
        StringBlock stringClampLengthen;
        StringBlock stringEDMHead;
        //放电
        Group tabPage2;
        Table table9;
        Label labelX1;
        Label labelY1;
        Label labelZ1;
        Label labelCut;
        /// <summary>
        /// Cut datum fields are written by UpDateUISize from Data.XCutDatumFace, YCutDatumFace and
        /// ZCutDatumFace. LoadData decides which of them are editable, and update_cb never reads
        /// them back.
        /// </summary>
        DoubleBlock doubleXCut;
        DoubleBlock doubleYCut;
        DoubleBlock doubleZCut;
        /// <summary>
        /// Drives Data.IsEDMDirection, and through it the enable state of enumSideDirectionEDM and
        /// vectorDirection.
        /// </summary>
        Toggle toggleEditDischargeDir;
        Table tableSideDirection;
        Toggle toggleSideDirectionEDM;
        Label label0;
        DoubleBlock doubleSideDistance;
        Enumeration enumSideDirectionEDM;
        /// <summary>
        /// Editable only while discharge direction is on and the side type is user-defined; its
        /// vector is stored in Data.Zvector3d.
        /// </summary>
        SpecifyVector vectorDirection;
        //其他选项
        Group tabPage1;
        Table table5;
        Label label02;
        Toggle toggleIsEleSpecial;
        Toggle toggleManualEDM;
        Toggle toggleIsGapOffset;
        Label label03;
        /// <summary>
        /// Multi-matrix and manual check point are plain flags; manual check point is always loaded
        /// as off.
        /// </summary>
        Toggle toggleIsMultiMatrix;
        Toggle toggleManualCheckPoint;
        StringBlock stringToleranceTypeName;
        StringBlock stringElectrodeResid;
        StringBlock stringMeasuringNeedleName;
        Separator separator0;
        Table table7;
        Label label017;
        /// <summary>
        /// Loaded in LoadData from Data.ExtraWideningOnBothSidesType; update_cb has no branch for
        /// this enum or for integerExtraWideningOnBothSides.
        /// </summary>
        Enumeration enumExtraWideningOnBothSides;
        IntegerBlock integerExtraWideningOnBothSides;
        Table table8;
        /// <summary>
        /// The auto-increment toggle and its value recompute the blank through Data.UpdateBaseData
        /// rather than DataNonSTD.CalcRoughcast.
        /// </summary>
        Toggle toggleBlackAutoIncremental;
        IntegerBlock integerBlackAutoIncremental;
        //系统选项
        Group tabPage3;
        ScrolledWindow scrolledWindowSetting;
        /// <summary>
        /// The system options write straight into Data.BaseConfig. Of them, only the blank height
        /// increment option triggers a recalculation.
        /// </summary>
        Toggle toggleShapeInterferenceCheck;
        Toggle toggleShapeCheckTheInvertedHook;
        Toggle toggleGenerateInterferometricBodies;
        Toggle toggleCloseTheLayerAfterCreation;
        Toggle toggleHeightIncrementOfBlank;

        /// <summary>
        /// Layout bytes handed to DialogBase through this override. Every block name looked up in
        /// initialize_cb has to exist in this layout.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return global::MtDialog.Properties.Resources.CreateElectrodeBaseDialog;
            }
        }

        /// <summary>
        /// Label text resources for the layout, taken from CreateElectrodeBaseRes.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => CreateElectrodeBaseRes.ResourceManager;
        /// <summary>
        /// Every block is looked up by its layout name; if a name does not exist, the cast or a
        /// later access fails and the error is shown in the message box.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // FindBlock returns a UIBlock and each direct cast needs the named block to have
                // the expected type. A type mismatch throws InvalidCastException, which jumps to
                // the catch and skips every later lookup and InitUiData.
                stringEleID = (StringBlock)theDialog.TopBlock.FindBlock("stringEleID");
                integerLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerLayer");
                groupMiddleType = (Group)theDialog.TopBlock.FindBlock("groupMiddleType");
                enumCentred = (Enumeration)theDialog.TopBlock.FindBlock("enumCentred");
                pointElectrodeCenter = (SpecifyPoint)theDialog.TopBlock.FindBlock("pointElectrodeCenter");
                faceDatumPlane = (FaceCollector)theDialog.TopBlock.FindBlock("faceDatumPlane");
                faceDatumFace = (FaceCollector)theDialog.TopBlock.FindBlock("faceDatumFace");
                btClearDatum = (Button)theDialog.TopBlock.FindBlock("btClearDatum");
                table = (Table)theDialog.TopBlock.FindBlock("table");
                labelX = (Label)theDialog.TopBlock.FindBlock("labelX");
                labelY = (Label)theDialog.TopBlock.FindBlock("labelY");
                labelZ = (Label)theDialog.TopBlock.FindBlock("labelZ");
                toggleCoordinateCenterRounding = (Toggle)theDialog.TopBlock.FindBlock("toggleCoordinateCenterRounding");
                fMidX = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidX");
                fMidY = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidY");
                fMidZ = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidZ");
                toggleOffsetOfBase = (Toggle)theDialog.TopBlock.FindBlock("toggleOffsetOfBase");
                fMidOX = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidOX");
                fMidOY = (DoubleBlock)theDialog.TopBlock.FindBlock("fMidOY");
                doubleExtrudHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleExtrudHeight");
                table1 = (Table)theDialog.TopBlock.FindBlock("table1");
                label05 = (Label)theDialog.TopBlock.FindBlock("label05");
                label06 = (Label)theDialog.TopBlock.FindBlock("label06");
                label07 = (Label)theDialog.TopBlock.FindBlock("label07");
                label08 = (Label)theDialog.TopBlock.FindBlock("label08");
                edL = (DoubleBlock)theDialog.TopBlock.FindBlock("edL");
                edW = (DoubleBlock)theDialog.TopBlock.FindBlock("edW");
                edH = (DoubleBlock)theDialog.TopBlock.FindBlock("edH");
                label09 = (Label)theDialog.TopBlock.FindBlock("label09");
                baL = (DoubleBlock)theDialog.TopBlock.FindBlock("baL");
                baW = (DoubleBlock)theDialog.TopBlock.FindBlock("baW");
                baH = (DoubleBlock)theDialog.TopBlock.FindBlock("baH");
                label010 = (Label)theDialog.TopBlock.FindBlock("label010");
                bkL = (DoubleBlock)theDialog.TopBlock.FindBlock("bkL");
                bkW = (DoubleBlock)theDialog.TopBlock.FindBlock("bkW");
                bkH = (DoubleBlock)theDialog.TopBlock.FindBlock("bkH");
                tableMinDIst = (Table)theDialog.TopBlock.FindBlock("tableMinDIst");
                labelBaseDistance = (Label)theDialog.TopBlock.FindBlock("labelBaseDistance");
                toggleOnlyDatum = (Toggle)theDialog.TopBlock.FindBlock("toggleOnlyDatum");
                tableChamfer = (Table)theDialog.TopBlock.FindBlock("tableChamfer");
                label015 = (Label)theDialog.TopBlock.FindBlock("label015");
                label016 = (Label)theDialog.TopBlock.FindBlock("label016");
                labelBaseDistance1 = (Label)theDialog.TopBlock.FindBlock("labelBaseDistance1");
                label04 = (Label)theDialog.TopBlock.FindBlock("label04");
                integerChamfer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerChamfer");
                doubleRoundCorners = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleRoundCorners");
                integerBlankHeight = (IntegerBlock)theDialog.TopBlock.FindBlock("integerBlankHeight");
                tableBase = (Table)theDialog.TopBlock.FindBlock("tableBase");
                label023 = (Label)theDialog.TopBlock.FindBlock("label023");
                toggleLeftTop = (Toggle)theDialog.TopBlock.FindBlock("toggleLeftTop");
                toggleRightTop = (Toggle)theDialog.TopBlock.FindBlock("toggleRightTop");
                toggleLeftBottom = (Toggle)theDialog.TopBlock.FindBlock("toggleLeftBottom");
                toggleRightBottom = (Toggle)theDialog.TopBlock.FindBlock("toggleRightBottom");
                enumGapTemplate = (Enumeration)theDialog.TopBlock.FindBlock("enumGapTemplate");
                table2 = (Table)theDialog.TopBlock.FindBlock("table2");
                label013 = (Label)theDialog.TopBlock.FindBlock("label013");
                label011 = (Label)theDialog.TopBlock.FindBlock("label011");
                label012 = (Label)theDialog.TopBlock.FindBlock("label012");
                useRough = (Toggle)theDialog.TopBlock.FindBlock("useRough");
                stringRoughMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringRoughMaterials");
                RoughCount = (IntegerBlock)theDialog.TopBlock.FindBlock("RoughCount");
                RoughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                stringSemiFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
                SemiFinishCount = (IntegerBlock)theDialog.TopBlock.FindBlock("SemiFinishCount");
                SemiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                useFine = (Toggle)theDialog.TopBlock.FindBlock("useFine");
                stringFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
                FinishCount = (IntegerBlock)theDialog.TopBlock.FindBlock("FinishCount");
                FinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
                tabControl = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPageInfo = (Group)theDialog.TopBlock.FindBlock("tabPageInfo");
                table4 = (Table)theDialog.TopBlock.FindBlock("table4");
                label01 = (Label)theDialog.TopBlock.FindBlock("label01");
                toggleWireCut = (Toggle)theDialog.TopBlock.FindBlock("toggleWireCut");
                toggleNcSide = (Toggle)theDialog.TopBlock.FindBlock("toggleNcSide");
                toggleCc = (Toggle)theDialog.TopBlock.FindBlock("toggleCc");
                toggleFitFace = (Toggle)theDialog.TopBlock.FindBlock("toggleFitFace");
                toggleJs = (Toggle)theDialog.TopBlock.FindBlock("toggleJs");
                toggleBl = (Toggle)theDialog.TopBlock.FindBlock("toggleBl");
                label014 = (Label)theDialog.TopBlock.FindBlock("label014");
                toggleXT = (Toggle)theDialog.TopBlock.FindBlock("toggleXT");
                toggleCE = (Toggle)theDialog.TopBlock.FindBlock("toggleCE");
                toggleJM = (Toggle)theDialog.TopBlock.FindBlock("toggleJM");
                toggleWM = (Toggle)theDialog.TopBlock.FindBlock("toggleWM");
                toggleKZ = (Toggle)theDialog.TopBlock.FindBlock("toggleKZ");
                toggleQJ = (Toggle)theDialog.TopBlock.FindBlock("toggleQJ");
                buttonSelectNc = (Button)theDialog.TopBlock.FindBlock("buttonSelectNc");
                stringNCRemark = (StringBlock)theDialog.TopBlock.FindBlock("stringNCRemark");
                buttonSelectEDM = (Button)theDialog.TopBlock.FindBlock("buttonSelectEDM");
                stringEDMRemark = (StringBlock)theDialog.TopBlock.FindBlock("stringEDMRemark");
                buttonSelectMakeCraft = (Button)theDialog.TopBlock.FindBlock("buttonSelectMakeCraft");
                stringEleMakeCraft = (StringBlock)theDialog.TopBlock.FindBlock("stringEleMakeCraft");
                tabPage0 = (Group)theDialog.TopBlock.FindBlock("tabPage0");
                stringRoughness = (StringBlock)theDialog.TopBlock.FindBlock("stringRoughness");
                stringOrbitMode = (StringBlock)theDialog.TopBlock.FindBlock("stringOrbitMode");
                stringShapeCategory = (StringBlock)theDialog.TopBlock.FindBlock("stringShapeCategory");
                stringProcessingMethod = (StringBlock)theDialog.TopBlock.FindBlock("stringProcessingMethod");
                doubleEDMHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleEDMHeight");
                doubleDimension = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDimension");
                tabPage = (Group)theDialog.TopBlock.FindBlock("tabPage");
                toggleModifyNCpoint = (Toggle)theDialog.TopBlock.FindBlock("toggleModifyNCpoint");
                pointFixtureCenterPoint = (SpecifyPoint)theDialog.TopBlock.FindBlock("pointFixtureCenterPoint");
                table3 = (Table)theDialog.TopBlock.FindBlock("table3");
                toggleClampingBlockGen = (Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockGen");
                toggleClampingBlockShow = (Toggle)theDialog.TopBlock.FindBlock("toggleClampingBlockShow");
                ClampL = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampL");
                ClampW = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampW");
                ClampH = (DoubleBlock)theDialog.TopBlock.FindBlock("ClampH");
                stringClamping = (StringBlock)theDialog.TopBlock.FindBlock("stringClamping");
                stringClampLengthen = (StringBlock)theDialog.TopBlock.FindBlock("stringClampLengthen");
                stringEDMHead = (StringBlock)theDialog.TopBlock.FindBlock("stringEDMHead");
                tabPage2 = (Group)theDialog.TopBlock.FindBlock("tabPage2");
                table9 = (Table)theDialog.TopBlock.FindBlock("table9");
                labelX1 = (Label)theDialog.TopBlock.FindBlock("labelX1");
                labelY1 = (Label)theDialog.TopBlock.FindBlock("labelY1");
                labelZ1 = (Label)theDialog.TopBlock.FindBlock("labelZ1");
                labelCut = (Label)theDialog.TopBlock.FindBlock("labelCut");
                doubleXCut = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleXCut");
                doubleYCut = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleYCut");
                doubleZCut = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleZCut");
                toggleEditDischargeDir = (Toggle)theDialog.TopBlock.FindBlock("toggleEditDischargeDir");
                tableSideDirection = (Table)theDialog.TopBlock.FindBlock("tableSideDirection");
                toggleSideDirectionEDM = (Toggle)theDialog.TopBlock.FindBlock("toggleSideDirectionEDM");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                doubleSideDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleSideDistance");
                enumSideDirectionEDM = (Enumeration)theDialog.TopBlock.FindBlock("enumSideDirectionEDM");
                vectorDirection = (SpecifyVector)theDialog.TopBlock.FindBlock("vectorDirection");
                tabPage1 = (Group)theDialog.TopBlock.FindBlock("tabPage1");
                table5 = (Table)theDialog.TopBlock.FindBlock("table5");
                label02 = (Label)theDialog.TopBlock.FindBlock("label02");
                toggleIsEleSpecial = (Toggle)theDialog.TopBlock.FindBlock("toggleIsEleSpecial");
                toggleManualEDM = (Toggle)theDialog.TopBlock.FindBlock("toggleManualEDM");
                toggleIsGapOffset = (Toggle)theDialog.TopBlock.FindBlock("toggleIsGapOffset");
                label03 = (Label)theDialog.TopBlock.FindBlock("label03");
                toggleIsMultiMatrix = (Toggle)theDialog.TopBlock.FindBlock("toggleIsMultiMatrix");
                toggleManualCheckPoint = (Toggle)theDialog.TopBlock.FindBlock("toggleManualCheckPoint");
                stringToleranceTypeName = (StringBlock)theDialog.TopBlock.FindBlock("stringToleranceTypeName");
                stringElectrodeResid = (StringBlock)theDialog.TopBlock.FindBlock("stringElectrodeResid");
                stringMeasuringNeedleName = (StringBlock)theDialog.TopBlock.FindBlock("stringMeasuringNeedleName");
                separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");
                table7 = (Table)theDialog.TopBlock.FindBlock("table7");
                label017 = (Label)theDialog.TopBlock.FindBlock("label017");
                enumExtraWideningOnBothSides = (Enumeration)theDialog.TopBlock.FindBlock("enumExtraWideningOnBothSides");
                integerExtraWideningOnBothSides = (IntegerBlock)theDialog.TopBlock.FindBlock("integerExtraWideningOnBothSides");
                table8 = (Table)theDialog.TopBlock.FindBlock("table8");
                toggleBlackAutoIncremental = (Toggle)theDialog.TopBlock.FindBlock("toggleBlackAutoIncremental");
                integerBlackAutoIncremental = (IntegerBlock)theDialog.TopBlock.FindBlock("integerBlackAutoIncremental");

                tabPage3 = (Group)theDialog.TopBlock.FindBlock("tabPage3");
                scrolledWindowSetting = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowSetting");
                toggleShapeInterferenceCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleShapeInterferenceCheck");
                toggleShapeCheckTheInvertedHook = (Toggle)theDialog.TopBlock.FindBlock("toggleShapeCheckTheInvertedHook");
                toggleGenerateInterferometricBodies = (Toggle)theDialog.TopBlock.FindBlock("toggleGenerateInterferometricBodies");
                toggleCloseTheLayerAfterCreation = (Toggle)theDialog.TopBlock.FindBlock("toggleCloseTheLayerAfterCreation");
                toggleHeightIncrementOfBlank = (Toggle)theDialog.TopBlock.FindBlock("toggleHeightIncrementOfBlank");

                // Runs only after every field is assigned, because it configures many of these
                // blocks. An exception here is reported by the same catch and leaves the later
                // lists unfilled.
                InitUiData();
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is shown to the user; the error
                // is reported, not rethrown.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 初始化界面数据
        /// </summary>
        private void InitUiData()
        {
            // Every pick list is built from the default electrode base config. Names are
            // deduplicated, empty names are skipped, and "None" is first where the list allows no
            // choice.
            ElectrodeBaseConfig config = ConfigData.Config.DefaultElectrodeBaseConfig;

            // The base offset toggle is never editable by the user; its shown value comes only
            // from Data.IsOffsetOfBase.
            toggleOffsetOfBase.Enable = false;
            // temp is reused for every list. Each section clears it before filling, and the probe
            // section replaces it with a new list.
            List<string> temp = new List<string>();
            #region 材料预设
            temp.Add("None");
            foreach (ElectrodeGapTemplate item in config.ElectrodeGapTemplates)
            {
                // Both empty names and names already added are skipped. For example, templates
                // named A, "", A and B give the members None, A, B.
                if (string.IsNullOrEmpty(item.Name) || temp.Contains(item.Name))
                {
                    continue;
                }
                temp.Add(item.Name);
            }
            // Template names are laid out in four columns; index 0 is always "None", which
            // LoadData relies on.
            enumGapTemplate.GetProperties().SetInteger("NumberOfColumns", 4);
            // The members are plain strings, so LoadData and update_cb can select and read the
            // template by name with SetEnumAsString and GetEnumAsString.
            enumGapTemplate.GetProperties().SetEnumMembers("Value", temp.ToArray());
            #endregion
            #region 公差类型
            // The tolerance list has no "None" entry, so its first item is the first template
            // name.
            temp.Clear();
            foreach (ElectrodeToleranceTemplate item in config.ElectrodeToleranceTemplates)
            {
                if (string.IsNullOrEmpty(item.Name) || temp.Contains(item.Name))
                {
                    continue;
                }
                temp.Add(item.Name);
            }
            // ListItems sets only the dropdown choices; the shown value comes later from
            // Data.ToleranceType in LoadData.
            stringToleranceTypeName.GetProperties().SetStrings("ListItems", temp.ToArray());
            #endregion
            #region 材质
            temp.Clear();
            // Config lists may be split by semicolons or commas. Empty items are dropped and
            // repeated names keep only their first occurrence.
            foreach (string item in config.ElectrodeMaterialsBaseInformation.Split(new string[]
                {
                ";",
                ","
                }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                // RemoveEmptyEntries already drops empty items, so this check mostly removes
                // repeats. For example, "Cu;Gr,Cu;;" splits into Cu, Gr, Cu and the list ends as
                // Cu, Gr.
                if (string.IsNullOrEmpty(item) || temp.Contains(item))
                {
                    continue;
                }
                temp.Add(item);
            }
            // The same material list feeds all three stage fields, so any stage can pick any
            // material.
            stringRoughMaterials.GetProperties().SetStrings("ListItems", temp.ToArray());
            stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", temp.ToArray());
            stringFinishMaterials.GetProperties().SetStrings("ListItems", temp.ToArray());
            #endregion
            #region 轨道
            temp.Clear();
            // Orbit modes use the same split on semicolons or commas and the same dedupe as the
            // materials.
            foreach (string item in config.OrbitModeBase.Split(new string[]
                {
                ";",
                ","
                }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || temp.Contains(item))
                {
                    continue;
                }
                temp.Add(item);
            }
            stringOrbitMode.GetProperties().SetStrings("ListItems", temp.ToArray());
            temp.Clear();
            #endregion
            #region 加工方式
            temp.Clear();
            // Processing methods are split and deduplicated the same way.
            foreach (string item in config.ProcessingMethodBase.Split(new string[]
                {
                ";",
                ","
                }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || temp.Contains(item))
                {
                    continue;
                }
                temp.Add(item);
            }
            stringProcessingMethod.GetProperties().SetStrings("ListItems", temp.ToArray());
            temp.Clear();
            #endregion
            #region 形状
            temp.Clear();
            // Shape categories are split and deduplicated the same way.
            foreach (string item in config.ShapeCategoryBase.Split(new string[]
                {
                ";",
                ","
                }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || temp.Contains(item))
                {
                    continue;
                }
                temp.Add(item);
            }
            stringShapeCategory.GetProperties().SetStrings("ListItems", temp.ToArray());
            temp.Clear();
            #endregion
            #region 粗糙度
            temp.Clear();
            // Roughness values are split and deduplicated the same way.
            foreach (string item in config.RoughnesBase.Split(new string[]
                {
                ";",
                ","
                }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) || temp.Contains(item))
                {
                    continue;
                }
                temp.Add(item);
            }
            stringRoughness.GetProperties().SetStrings("ListItems", temp.ToArray());
            #endregion
            #region 夹治具预设
            // Without a fixture template, the fixture, pole and head lists keep their layout
            // defaults.
            if (config.DefaultFixtureTemplate != null)
            {
                temp.Clear();
                // Fixture names are added with neither the empty-name nor the duplicate check used
                // above. The leading "None" lets the user choose no fixture.
                temp.Add("None");
                foreach (ElectrodeFixtureTypeTemplate item in config.DefaultFixtureTemplate.ElectrodeFixtures)
                {
                    temp.Add(item.Name);
                }
                // Only the choices are set here; the current fixture name is written later by
                // LoadData from Data.FixtureName.
                stringClamping.GetProperties().SetStrings("ListItems", temp.ToArray());
                temp.Clear();
                temp.Add("None");
                // The long pole list is built the same way, with "None" first.
                foreach (LongPoleTypeTemplate item in config.DefaultFixtureTemplate.LongPoles)
                {
                    temp.Add(item.Name);
                }
                stringClampLengthen.GetProperties().SetStrings("ListItems", temp.ToArray());
                temp.Clear();

                temp.Add("None");
                // The EDM head list is built the same way, with "None" first.
                foreach (EDMHeadTypeTemplate item in config.DefaultFixtureTemplate.EDM_Heads)
                {
                    temp.Add(item.Name);
                }
                stringEDMHead.GetProperties().SetStrings("ListItems", temp.ToArray());
            }

            #endregion
            #region 碰数针
            // The probe list has no deduplication. An empty first entry lets the user leave the
            // probe unset.
            temp = ConfigData.Config.BasicProbeStylus.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            temp.Insert(0, "");
            stringMeasuringNeedleName.GetProperties().SetStrings("ListItems", temp.ToArray());
            #endregion

            // These blocks are hidden or disabled at start; base sizes are edited through other
            // paths, not typed directly.
            table.Show = false;
            tableBase.Show = false;
            // Base length, width and height are locked, so the update branches for them run only
            // if the layout or later code enables them.
            baL.Enable = false;
            baW.Enable = false;
            baH.Enable = false;
            table7.Enable = false;
            table8.Enable = false;
            tableMinDIst.Show = false;

            // Chamfer and round corners are locked. table9 is disabled as well, and LoadData later
            // sets each cut field's own enable state.
            integerChamfer.Enable = false;
            doubleRoundCorners.Enable = false;
            table9.Enable = false;

        }

        /// <summary>
        /// Removes the selected entries by value, not by index, so duplicate names are all removed.
        /// The remaining names are stored comma-joined in Postprocess_Name; the list box itself is
        /// not updated here.
        /// </summary>
        public int DeleteCallback(ListBox list_box)
        {
            // Names are collected first and removed afterwards, so removing from items does not
            // shift indices that still have to be resolved.
            List<String> itemToDelete = new List<string>();
            // SelectedItems holds indices into ListItems as they stand at this moment.
            List<int> selectedIndex = list_box.GetProperties().GetIntegerVector("SelectedItems").ToList();
            // 获取listbox选项
            List<string> items = list_box.GetProperties().GetStrings("ListItems").ToList();


            foreach (var item in selectedIndex)
            {
                // An index past the end of items throws ArgumentOutOfRangeException, and nothing
                // in this method catches it.
                itemToDelete.Add(items[item]);
            }

            foreach (var item in itemToDelete)
            {
                // Each List.Remove call drops the first entry equal to the name.
                items.Remove(item);
            }

            // For items a, b, c with b selected, Postprocess_Name becomes "a,c"; with every item
            // removed it becomes an empty string.
            Data.Postprocess_Name = string.Join(",", items);
            // Returns 0 in every case that reaches this line.
            return 0;
        }

        /// <summary>
        /// Non-standard electrode state: middle type, selected point, datum face tags and shapes,
        /// plus the recalculation methods the update branches call, such as CalcRoughcast and
        /// CalcBaseCenterPoint.
        /// </summary>
        public ElectrodeNonStandardData DataNonSTD { get; set; }

        /// <summary>
        /// Shared parameter object. LoadData reads it, while update_cb, ReadData and
        /// GetUIGapTemplateeData write it.
        /// </summary>
        public CreateElectrodeBaseData Data { get; set; }


        /// <summary>
        /// Preview helper. apply_cb sets its IsApplyed flag, and the update branches call its
        /// Preview methods after Data changes.
        /// </summary>
        public ElectrodeNonStandardHelper DwgElE { get; set; }


        /// <summary>
        /// Order matters: the flag is set first, then the selected face tags are copied into
        /// DataNonSTD, then the text and gap fields are read back, so any processing of the applied
        /// state sees the current selections and edits.
        /// </summary>
        public override int apply_cb()
        {
            DwgElE.IsApplyed = true;
            // Face selections are read only here, on apply; picking faces in update_cb does not
            // change DatumPlans or DatumFaces until apply.
            GetMiddleFaceData();
            ReadData();
            return 0;
        }


        public override int Cancel_cb()
        {
            // Adds nothing to DialogBase's cancel handling.
            return base.Cancel_cb();
        }

        /// <summary>
        /// The base box preview is drawn before the widgets are filled, so the first preview uses
        /// the data as passed in and not the values LoadData writes back.
        /// </summary>
        public override void dialogShown_cb()
        {
            DwgElE.PreviewBaseBox();
            LoadData();


        }

        /// <summary>
        /// Fills every widget from Data and DataNonSTD. Setting values in code raises no update_cb,
        /// so dependent enable states are set by hand at the end.
        /// </summary>
        private void LoadData()
        {
            ((UIBlock)enumCentred).GetProperties().SetEnum("Value", (int)(DataNonSTD.EleData.MiddleType));
            // Must follow setting enumCentred, since it reads MiddleType to choose which selection
            // widgets to show.
            UIChangeMiddleType();
            ((UIBlock)tabControl).GetProperties().SetInteger("ActivePage", 0);
            ((UIBlock)stringEleID).GetProperties().SetString("Value", Data.ElectrodeId);
            ((UIBlock)integerLayer).GetProperties().SetInteger("Value", Data.EleLayer);
            ((UIBlock)toggleCoordinateCenterRounding).GetProperties().SetLogical("Value", Data.BaseConfig.DefatltCoordinateCenterRounding);
            ((UIBlock)toggleOffsetOfBase).GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
            ((UIBlock)fMidOX).GetProperties().SetDouble("Value", Data.BaseOffsetX);
            ((UIBlock)fMidOY).GetProperties().SetDouble("Value", Data.BaseOffsetY);
            ((UIBlock)doubleExtrudHeight).GetProperties().SetDouble("Value", Data.BaseConfig.DefatltExtrudHeight);
            // Pushes the computed centre, shape, base, blank and cut sizes into their fields; the
            // clamping height field is also filled here from BaseClampingHeight.
            UpDateUISize();

            ((UIBlock)labelBaseDistance).GetProperties().SetString("Label", "");
            ((UIBlock)toggleLeftTop).GetProperties().SetLogical("Value", Data.LeftTop);
            ((UIBlock)toggleLeftBottom).GetProperties().SetLogical("Value", Data.LeftBot);
            ((UIBlock)toggleRightTop).GetProperties().SetLogical("Value", Data.RightTop);
            ((UIBlock)toggleRightBottom).GetProperties().SetLogical("Value", Data.RightBot);
            // The enum members were filled in InitUiData from the config templates plus "None", so
            // this list is what a stored template name is checked against.
            var enums = ((UIBlock)enumGapTemplate).GetProperties().GetEnumMembers("Value").ToList();
            // "None" means no template: the gap table is not overwritten. Instead the table's
            // current values are copied into Data.
            if (Data.DefaultGapTemplate == "None")
            {
                ((UIBlock)enumGapTemplate).GetProperties().SetEnum("Value", 0);
                // In this branch the gap table widgets have not been written yet, so whatever they
                // show at this point is copied into Data.
                GetUIGapTemplateeData();
            }
            else if (string.IsNullOrEmpty(Data.DefaultGapTemplate) || !enums.Contains(Data.DefaultGapTemplate))
            {

                ((UIBlock)enumGapTemplate).GetProperties().SetEnum("Value", 0);
                // An empty or unknown stored name selects "None" in the list, yet the table is
                // filled from Data's gap values and Data.DefaultGapTemplate keeps its old text.
                UpdateUIGapTemplateData();
            }
            else
            {
                ((UIBlock)enumGapTemplate).GetProperties().SetEnumAsString("Value", Data.DefaultGapTemplate);
                // A known name is selected by string. The table is then filled from Data's current
                // values, not from that template's entry in config.
                UpdateUIGapTemplateData();
            }
            ((UIBlock)toggleWireCut).GetProperties().SetLogical("Value", Data.IsWireCut);
            ((UIBlock)toggleNcSide).GetProperties().SetLogical("Value", Data.IsSideMilligng);
            ((UIBlock)toggleCc).GetProperties().SetLogical("Value", Data.IsInsertIt);
            ((UIBlock)toggleFitFace).GetProperties().SetLogical("Value", Data.IsFitFace);
            ((UIBlock)toggleJs).GetProperties().SetLogical("Value", Data.IsSmooth);
            ((UIBlock)toggleBl).GetProperties().SetLogical("Value", Data.IsAvoid);
            ((UIBlock)toggleXT).GetProperties().SetLogical("Value", Data.IsThrough);
            ((UIBlock)toggleCE).GetProperties().SetLogical("Value", Data.IsLathe);
            ((UIBlock)toggleJM).GetProperties().SetLogical("Value", Data.IsMirrorFace);
            ((UIBlock)toggleWM).GetProperties().SetLogical("Value", Data.IsTexture);
            ((UIBlock)toggleKZ).GetProperties().SetLogical("Value", Data.IsLettering);
            ((UIBlock)toggleQJ).GetProperties().SetLogical("Value", Data.IsClearCorner);
            ((UIBlock)stringNCRemark).GetProperties().SetString("WideValue", Data.NCRemark);
            ((UIBlock)stringEDMRemark).GetProperties().SetString("WideValue", Data.EDMReamrk);
            ((UIBlock)stringEleMakeCraft).GetProperties().SetString("WideValue", Data.ELEMakeCraft);
            ((UIBlock)doubleEDMHeight).GetProperties().SetDouble("Value", Data.EDMRemainingHeight);
            ((UIBlock)doubleDimension).GetProperties().SetDouble("Value", Data.DischargeArea);
            ((UIBlock)toggleEditDischargeDir).GetProperties().SetLogical("Value", Data.IsEDMDirection);
            ((UIBlock)enumSideDirectionEDM).GetProperties().SetEnum("Value", (int)Data.SideDirectionType);
            ((UIBlock)toggleSideDirectionEDM).GetProperties().SetLogical("Value", Data.IsPreviewDischargeRetractDirection);
            ((UIBlock)doubleSideDistance).GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
            ((UIBlock)vectorDirection).GetProperties().SetVector("Vector", Data.Zvector3d);

            ((UIBlock)toggleClampingBlockGen).GetProperties().SetLogical("Value", Data.FixtureData.IsFixtureGenerate);
            ((UIBlock)toggleClampingBlockShow).GetProperties().SetLogical("Value", Data.FixtureData.IsFixturePreview);



            // Fixture length, width and height are written before the three fixture name fields
            // below.
            UpdateUIFixture();
            ((UIBlock)stringClamping).GetProperties().SetString("Value", Data.FixtureName);
            ((UIBlock)stringClampLengthen).GetProperties().SetString("Value", Data.LongPoleName);
            ((UIBlock)stringEDMHead).GetProperties().SetString("Value", Data.EDMHeadName);

            ((UIBlock)toggleManualEDM).GetProperties().SetLogical("Value", Data.IsManualEDM);
            ((UIBlock)toggleIsEleSpecial).GetProperties().SetLogical("Value", Data.IsSpecialColor);
            ((UIBlock)toggleIsGapOffset).GetProperties().SetLogical("Value", Data.IsSparkGapOffset);
            ((UIBlock)toggleOnlyDatum).GetProperties().SetLogical("Value", false);
            ((UIBlock)toggleIsMultiMatrix).GetProperties().SetLogical("Value", Data.IsMultiMatrix);
            ((UIBlock)toggleManualCheckPoint).GetProperties().SetLogical("Value", false);
            ((UIBlock)enumExtraWideningOnBothSides).GetProperties().SetEnum("Value", (int)Data.ExtraWideningOnBothSidesType);

            ((UIBlock)integerExtraWideningOnBothSides).GetProperties().SetInteger("Value", Data.BaseConfig.ExtraWideningOnBothSides);

            ((UIBlock)stringToleranceTypeName).GetProperties().SetString("WideValue", Data.ToleranceType);
            ((UIBlock)stringElectrodeResid).GetProperties().SetString("WideValue", Data.ElectrodeResid);


            ((UIBlock)toggleBlackAutoIncremental).GetProperties().SetLogical("Value", Data.IsBlackAutoIncremental);
            ((UIBlock)integerBlackAutoIncremental).GetProperties().SetInteger("Value", Data.BaseConfig.MaterialSizeIncremental);

            // The fixture centre is the base centre raised by the clamping height. GetAbsPoint
            // converts this from work coordinates to absolute ones; for example, BaseXC 10, BaseYC
            // 20, ZC 5 with clamping height 15 gives the work-coordinate point (10, 20, 20) before
            // conversion.
            double[] tempAbsPoint = CalcTools.GetAbsPoint(new double[] { Data.BaseXC, Data.BaseYC, Data.ZC + Data.BaseConfig.BaseClampingHeight });
            Point3d xdpoint = new Point3d(tempAbsPoint[0], tempAbsPoint[1], tempAbsPoint[2]);
            // A point object is created in the work part so the SpecifyPoint block can show the
            // fixture centre as a selected object.
            Point xdtempPoint = Session.GetSession().Parts.Work.Points.CreatePoint(xdpoint);

            pointFixtureCenterPoint.SetSelectedObjects(new TaggedObject[] { xdtempPoint });

            // With a non-zero cut datum, the discharge-direction toggle is locked. Only the cut
            // fields whose datum is non-zero are editable, and Z is always editable. With no cut
            // datum, all three cut fields are locked and the direction toggle is editable.
            if (Data.CutDatumX != 0 || Data.CutDatumY != 0)
            {
                ((UIBlock)toggleEditDischargeDir).Enable = false;
                ((UIBlock)doubleXCut).Enable = false;
                ((UIBlock)doubleYCut).Enable = false;
                // For example, CutDatumX 5 and CutDatumY 0 leave the X and Z cut fields editable,
                // keep Y locked, and lock the direction toggle.
                if (Data.CutDatumX != 0)
                {
                    ((UIBlock)doubleXCut).Enable = true;
                }

                if (Data.CutDatumY != 0)
                {
                    ((UIBlock)doubleYCut).Enable = true;
                }

                ((UIBlock)doubleZCut).Enable = true;

            }
            else
            {
                ((UIBlock)doubleXCut).Enable = false;
                ((UIBlock)doubleYCut).Enable = false;
                ((UIBlock)doubleZCut).Enable = false;
                ((UIBlock)toggleEditDischargeDir).Enable = true;
            }
            ((UIBlock)stringMeasuringNeedleName).GetProperties().SetString("Value", Data.Probe_Stylus);

            ((UIBlock)toggleShapeInterferenceCheck).GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeInterferenceCheck);
            ((UIBlock)toggleGenerateInterferometricBodies).GetProperties().SetLogical("Value", Data.BaseConfig.IsGenerateInterferometricBodies);
            ((UIBlock)toggleHeightIncrementOfBlank).GetProperties().SetLogical("Value", Data.BaseConfig.IsHeightIncrementOfMaterialSize);
            ((UIBlock)toggleShapeCheckTheInvertedHook).GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeCheckTheInvertedHook);
            ((UIBlock)toggleCloseTheLayerAfterCreation).GetProperties().SetLogical("Value", Data.BaseConfig.IsCloseTheLayerAfterCreation);
            // These three calls set enable states from Data, because the values written above
            // raised no update events.
            UIChangepointFixtureCenterPointEnable();
            UIChangeenumSideDirectionEDMEnable();
            UIChangeVectorDirectionEnable();
        }
        /// <summary>
        /// Every branch copies one widget into Data. Size-related changes then recalculate the
        /// blank through DataNonSTD, redraw the base preview, and refresh the size fields, in that
        /// order, so the preview and fields reflect the new computation.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {

                // 基本信息
                if (block == stringEleID)
                {
                    // The electrode ID and layer are stored as typed, with no checks in this
                    // method.
                    Data.ElectrodeId = ((UIBlock)stringEleID).GetProperties().GetString("Value");
                }
                else if (block == integerLayer)
                {
                    Data.EleLayer = ((UIBlock)integerLayer).GetProperties().GetInteger("Value");
                }

                else if (block == enumCentred)
                {
                    // Switching the middle type changes the visible selectors and then recomputes
                    // the base centre point for the new mode.
                    DataNonSTD.EleData.MiddleType = (MiddleTypeEnum)((UIBlock)enumCentred).GetProperties().GetEnum("Value");
                    UIChangeMiddleType();
                    // 重新计算数据
                    DataNonSTD.CalcBaseCenterPoint();


                }
                else if (block == pointElectrodeCenter)
                {
                    // Assumes one selected object that is a Point; an empty selection or another
                    // type throws, which the catch below shows as a message.
                    Point point = pointElectrodeCenter.GetSelectedObjects()[0] as Point;
                    // Only the coordinates are kept; the picked Point object itself is not stored.
                    DataNonSTD.SelectedPoint = point.Coordinates;

                }
                else if (block == btClearDatum)
                {
                    // Only the collectors are emptied; DatumPlans and DatumFaces stay unchanged
                    // until apply reads the collectors again.
                    faceDatumFace.SetSelectedObjects(new NXOpen.TaggedObject[] { });
                    faceDatumPlane.SetSelectedObjects(new NXOpen.TaggedObject[] { });

                }
                else if (block == toggleOffsetOfBase)
                {
                    ((UIBlock)toggleOffsetOfBase).GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
                }
                else if (block == doubleExtrudHeight)
                {
                    // Stores the height in Data.BaseConfig, then runs the standard chain:
                    // CalcRoughcast recomputes the blank, PreviewBaseBox redraws it, and
                    // UpDateUISize refreshes every size field.
                    Data.BaseConfig.DefatltExtrudHeight = ((UIBlock)doubleExtrudHeight).GetProperties().GetDouble("Value");
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baL)
                {
                    Data.BaseLength = ((UIBlock)baL).GetProperties().GetDouble("Value");
                    // Typing a base length turns off automatic length, so later recalculation
                    // keeps the typed value; width and height below follow the same pattern.
                    Data.AutoCalcBaseLength = false;
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baW)
                {
                    Data.BaseWidth = ((UIBlock)baW).GetProperties().GetDouble("Value");
                    Data.AutoCalcBaseWidth = false;
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baH)
                {
                    // Height has its own manual flag, set to true, where length and width instead
                    // clear an automatic flag.
                    Data.BaseHeight = ((UIBlock)baH).GetProperties().GetDouble("Value");
                    Data.IsManealBaseHeight = true;
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerBlankHeight)
                {
                    // Clamping height is clamped to at least 1; 0 or a negative entry is stored as
                    // 1 and written back by UpDateUISize.
                    int tempHeight = ((UIBlock)integerBlankHeight).GetProperties().GetInteger("Value");
                    if (tempHeight < 1)
                        tempHeight = 1;
                    Data.BaseConfig.BaseClampingHeight = tempHeight;
                    // Marks the clamping height as manual so recomputation does not replace it.
                    Data.IsManealClampHeight = true;
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == enumGapTemplate)
                {
                    // GetEnumAsString stores the shown name, including "None" when that entry is
                    // chosen.
                    Data.DefaultGapTemplate = ((UIBlock)enumGapTemplate).GetProperties().GetEnumAsString("Value");
                    // Refreshes the gap table and machining strings from Data after the name
                    // change.
                    UpdateUIGapTemplateData();
                }
                else if (block == useRough)
                {
                    Data.UseRough = ((UIBlock)useRough).GetProperties().GetLogical("Value");
                    // ChangeMaterial re-reads the semi-finish and finish materials from their
                    // widgets before recomputing.
                    ChangeMaterial();
                }
                else if (block == stringRoughMaterials)
                {
                    // Picking a rough material copies it to the semi-finish and finish materials,
                    // so one pick sets all three stages; those two fields can then be set on their
                    // own.
                    Data.RoughMaterial = ((UIBlock)stringRoughMaterials).GetProperties().GetString("Value");
                    Data.SeimiMaterial = Data.RoughMaterial;
                    Data.FineMaterial = Data.RoughMaterial;
                    ((UIBlock)stringSemiFinishMaterials).GetProperties().SetString("Value", Data.SeimiMaterial);
                    ((UIBlock)stringFinishMaterials).GetProperties().SetString("Value", Data.FineMaterial);
                    Data.ChangeMaterialState();
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == RoughCount)
                {
                    // Counts and gaps only update Data; they do not trigger recalculation or
                    // preview.
                    Data.RoughCount = ((UIBlock)RoughCount).GetProperties().GetInteger("Value");
                }
                else if (block == RoughGap)
                {
                    Data.RoughGap = ((UIBlock)RoughGap).GetProperties().GetDouble("Value");
                }
                else if (block == useSemiFinish)
                {
                    Data.UseSemiFinish = ((UIBlock)useSemiFinish).GetProperties().GetLogical("Value");
                    ChangeMaterial();

                }
                else if (block == stringSemiFinishMaterials)
                {
                    // Unlike a rough material pick, a semi-finish pick is not copied to any other
                    // stage.
                    Data.SeimiMaterial = ((UIBlock)stringSemiFinishMaterials).GetProperties().GetString("Value");
                    ChangeMaterial();
                }
                else if (block == SemiFinishCount)
                {
                    Data.SeimiCount = ((UIBlock)SemiFinishCount).GetProperties().GetInteger("Value");
                }
                else if (block == SemiFinishGap)
                {
                    Data.SeimiGap = ((UIBlock)SemiFinishGap).GetProperties().GetDouble("Value");
                }
                else if (block == useFine)
                {
                    Data.UseFine = ((UIBlock)useFine).GetProperties().GetLogical("Value");
                    ChangeMaterial();
                }
                else if (block == stringFinishMaterials)
                {
                    Data.FineMaterial = ((UIBlock)stringFinishMaterials).GetProperties().GetString("Value");
                    ChangeMaterial();
                }
                else if (block == FinishCount)
                {
                    Data.FineCount = ((UIBlock)FinishCount).GetProperties().GetInteger("Value");
                }
                else if (block == FinishGap)
                {
                    Data.FineGap = ((UIBlock)FinishGap).GetProperties().GetDouble("Value");
                }
                // 编程信息
                else if (block == toggleWireCut)
                {
                    Data.IsWireCut = ((UIBlock)toggleWireCut).GetProperties().GetLogical("Value");
                    // Wire cut, side milling and through options change base height, so height is
                    // recomputed before the blank, since the blank depends on it.
                    DataNonSTD.ChangeBaseHeight();
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleNcSide)
                {

                    Data.IsSideMilligng = ((UIBlock)toggleNcSide).GetProperties().GetLogical("Value");
                    // Side milling runs the same height-then-blank chain as wire cut.
                    DataNonSTD.ChangeBaseHeight();
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleCc)
                {
                    // Insert, fit face, smooth and avoid only set flags in Data; no preview or
                    // size change follows.
                    Data.IsInsertIt = ((UIBlock)toggleCc).GetProperties().GetLogical("Value");
                }
                else if (block == toggleFitFace)
                {
                    Data.IsFitFace = ((UIBlock)toggleFitFace).GetProperties().GetLogical("Value");
                }
                else if (block == toggleJs)
                {
                    Data.IsSmooth = ((UIBlock)toggleJs).GetProperties().GetLogical("Value");
                }
                else if (block == toggleBl)
                {
                    Data.IsAvoid = ((UIBlock)toggleBl).GetProperties().GetLogical("Value");
                }
                else if (block == toggleXT)
                {
                    Data.IsThrough = ((UIBlock)toggleXT).GetProperties().GetLogical("Value");
                    DataNonSTD.ChangeBaseHeight();
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleCE)
                {
                    // Lathe, mirror face, texture, lettering and clear corner are likewise
                    // flag-only.
                    Data.IsLathe = ((UIBlock)toggleCE).GetProperties().GetLogical("Value");
                }
                else if (block == toggleJM)
                {
                    Data.IsMirrorFace = ((UIBlock)toggleJM).GetProperties().GetLogical("Value");
                }
                else if (block == toggleWM)
                {
                    Data.IsTexture = ((UIBlock)toggleWM).GetProperties().GetLogical("Value");
                }
                else if (block == toggleKZ)
                {
                    Data.IsLettering = ((UIBlock)toggleKZ).GetProperties().GetLogical("Value");
                }
                else if (block == toggleQJ)
                {
                    Data.IsClearCorner = ((UIBlock)toggleQJ).GetProperties().GetLogical("Value");
                }
                else if (block == buttonSelectNc)
                {
                    // The remark picker starts from the current text. Its result is always stored
                    // in Data, but the field is rewritten only when the result is non-empty, so an
                    // empty result clears Data but leaves the old text shown until apply reads it
                    // back.
                    string s = ((UIBlock)stringNCRemark).GetProperties().GetString("WideValue");
                    s = ElectrodeRemark.GetRemark(RemarkTypeEnum.NC, s);
                    Data.NCRemark = s;
                    if (!string.IsNullOrEmpty(s))
                    {
                        ((UIBlock)stringNCRemark).GetProperties().SetString("WideValue", s);
                    }
                }
                else if (block == stringNCRemark)
                {
                    // Typing into the remark field stores the text directly, so Data follows the
                    // field rather than the last picker result.
                    Data.NCRemark = ((UIBlock)stringNCRemark).GetProperties().GetString("WideValue");
                }
                else if (block == buttonSelectEDM)
                {
                    string s = ((UIBlock)stringEDMRemark).GetProperties().GetString("WideValue");
                    // Same picker flow as the NC remark, using RemarkTypeEnum.EDM.
                    s = ElectrodeRemark.GetRemark(RemarkTypeEnum.EDM, s);
                    Data.EDMReamrk = s;
                    if (!string.IsNullOrEmpty(s))
                    {
                        ((UIBlock)stringEDMRemark).GetProperties().SetString("WideValue", s);
                    }
                }
                else if (block == stringEDMRemark)
                {
                    Data.EDMReamrk = ((UIBlock)stringEDMRemark).GetProperties().GetString("WideValue");
                }
                else if (block == buttonSelectMakeCraft)
                {
                    string s = ((UIBlock)stringEleMakeCraft).GetProperties().GetString("WideValue");
                    // Same picker flow again, using RemarkTypeEnum.Craft for the making craft
                    // text.
                    s = ElectrodeRemark.GetRemark(RemarkTypeEnum.Craft, s);
                    Data.ELEMakeCraft = s;
                    if (!string.IsNullOrEmpty(s))
                    {
                        ((UIBlock)stringEleMakeCraft).GetProperties().SetString("WideValue", s);
                    }
                }
                else if (block == stringEleMakeCraft)
                {
                    Data.ELEMakeCraft = ((UIBlock)stringEleMakeCraft).GetProperties().GetString("WideValue");
                }
                //加工信息
                else if (block == stringOrbitMode)
                {
                    // The machining strings use WideValue for reading, as LoadData and
                    // UpdateUIGapTemplateData use it for writing.
                    Data.OrbitMode = ((UIBlock)stringOrbitMode).GetProperties().GetString("WideValue");
                }
                else if (block == stringShapeCategory)
                {
                    Data.ShapeCategory = ((UIBlock)stringShapeCategory).GetProperties().GetString("WideValue");
                }
                else if (block == stringRoughness)
                {
                    Data.Roughness = ((UIBlock)stringRoughness).GetProperties().GetString("WideValue");
                }
                else if (block == stringProcessingMethod)
                {
                    Data.ProcessingMethod = ((UIBlock)stringProcessingMethod).GetProperties().GetString("WideValue");
                }
                else if (block == doubleEDMHeight)
                {
                    // Remaining height is also re-read in ReadData on apply.
                    Data.EDMRemainingHeight = ((UIBlock)doubleEDMHeight).GetProperties().GetDouble("Value");
                }
                else if (block == doubleDimension)
                {
                    Data.DischargeArea = ((UIBlock)doubleDimension).GetProperties().GetDouble("Value");
                }
                //放电信息
                else if (block == toggleEditDischargeDir)
                {
                    // Data is written first because both enable helpers that follow read
                    // Data.IsEDMDirection.
                    Data.IsEDMDirection = ((UIBlock)toggleEditDischargeDir).GetProperties().GetLogical("Value");
                    UIChangeenumSideDirectionEDMEnable();
                    UIChangeVectorDirectionEnable();
                }
                else if (block == enumSideDirectionEDM)
                {
                    // Changing the side direction resets the retract distance field from Data,
                    // then redraws the direction preview.
                    Data.SideDirectionType = (EDMSideDirectionEnum)((UIBlock)enumSideDirectionEDM).GetProperties().GetEnum("Value");
                    UIChangeVectorDirectionEnable();
                    ((UIBlock)doubleSideDistance).GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
                    DwgElE.PreviewEDMDirection();

                }
                else if (block == toggleSideDirectionEDM)
                {
                    // Only the preview flag changes here, followed by a redraw of the direction
                    // preview.
                    Data.IsPreviewDischargeRetractDirection = ((UIBlock)toggleSideDirectionEDM).GetProperties().GetLogical("Value");
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == doubleSideDistance)
                {
                    // The distance takes effect in the preview at once. A later change of side
                    // direction overwrites this field with Data's value.
                    Data.ProcessingRetractDistance = ((UIBlock)doubleSideDistance).GetProperties().GetDouble("Value");
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == vectorDirection)
                {
                    // The vector is stored as returned by the block; nothing here changes its
                    // length.
                    Data.Zvector3d = ((UIBlock)vectorDirection).GetProperties().GetVector("Vector");
                    DwgElE.PreviewEDMDirection();
                }

                //夹具
                else if (block == toggleModifyNCpoint)
                {
                    // This toggle only changes whether the point picker is editable; the fixture
                    // point stays as it is until a new point is picked.
                    Data.FixtureData.IsModifyFixtureCenterPoint = ((UIBlock)toggleModifyNCpoint).GetProperties().GetLogical("Value");
                    UIChangepointFixtureCenterPointEnable();
                }
                else if (block == pointFixtureCenterPoint)
                {
                    // FirstOrDefault guards against an empty selection; nothing changes until a
                    // point is picked.
                    var SelectedObjects = ((UIBlock)pointFixtureCenterPoint).GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
                    if (SelectedObjects != null)
                    {
                        // A selected object that is not a Point makes this cast throw, and the
                        // catch below reports it.
                        Data.FixturePoint = ((Point)SelectedObjects).Coordinates;
                        // The centre point is updated before PreviewFixture, so the preview uses
                        // the new centre.
                        DataNonSTD.UpdateFixtureCenterPoint();
                        DwgElE.PreviewFixture();
                    }

                }
                else if (block == toggleClampingBlockGen)
                {
                    // Sets the generate flag only; unlike the preview toggle below, no redraw
                    // follows.
                    Data.FixtureData.IsFixtureGenerate = ((UIBlock)toggleClampingBlockGen).GetProperties().GetLogical("Value");

                }
                else if (block == toggleClampingBlockShow)
                {
                    Data.FixtureData.IsFixturePreview = ((UIBlock)toggleClampingBlockShow).GetProperties().GetLogical("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == ClampL)
                {
                    // Fixture size fields redraw only the fixture preview, not the base box.
                    Data.FixtureData.Length = ((UIBlock)ClampL).GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == ClampW)
                {
                    Data.FixtureData.Width = ((UIBlock)ClampW).GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == ClampH)
                {
                    Data.FixtureData.Height = ((UIBlock)ClampH).GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == stringClamping)
                {
                    // Changing the fixture alters the blank calculation, and also reloads the
                    // fixture length, width and height fields from Data.
                    Data.FixtureName = ((UIBlock)stringClamping).GetProperties().GetString("Value");
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    // UpdateUIFixture runs after the recalculation, so the fixture size fields
                    // show Data.FixtureData as it stands after CalcRoughcast.
                    UpdateUIFixture();
                }
                else if (block == stringClampLengthen)
                {
                    // Long pole and EDM head choices redraw only the fixture preview and do not
                    // trigger a blank recalculation.
                    Data.LongPoleName = ((UIBlock)stringClampLengthen).GetProperties().GetString("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == stringEDMHead)
                {
                    Data.EDMHeadName = ((UIBlock)stringEDMHead).GetProperties().GetString("Value");
                    DwgElE.PreviewFixture();
                }

                //编辑选项信息
                else if (block == toggleManualEDM)
                {
                    Data.IsManualEDM = ((UIBlock)toggleManualEDM).GetProperties().GetLogical("Value");
                }
                else if (block == toggleIsEleSpecial)
                {
                    Data.IsSpecialColor = ((UIBlock)toggleIsEleSpecial).GetProperties().GetLogical("Value");
                    // Special colour changes only the base box redraw; no size is recomputed.
                    DwgElE.PreviewBaseBox();
                }
                else if (block == toggleIsGapOffset)
                {
                    Data.IsSparkGapOffset = ((UIBlock)toggleIsGapOffset).GetProperties().GetLogical("Value");
                }
                else if (block == toggleOnlyDatum)
                {
                    // LoadData shows this toggle as off regardless of Data.IsGenerateELEbaseOnly,
                    // so this branch is where Data takes the shown value.
                    Data.IsGenerateELEbaseOnly = ((UIBlock)toggleOnlyDatum).GetProperties().GetLogical("Value");
                }
                else if (block == toggleIsMultiMatrix)
                {
                    Data.IsMultiMatrix = ((UIBlock)toggleIsMultiMatrix).GetProperties().GetLogical("Value");
                }
                else if (block == toggleManualCheckPoint)
                {
                    // Also shown as off by LoadData; Data.Manual_Check_Point changes only through
                    // this branch.
                    Data.Manual_Check_Point = ((UIBlock)toggleManualCheckPoint).GetProperties().GetLogical("Value");
                }
                else if (block == stringMeasuringNeedleName)
                {
                    // The probe list starts with an empty item, so choosing that item stores an
                    // empty string.
                    Data.Probe_Stylus = ((UIBlock)stringMeasuringNeedleName).GetProperties().GetString("Value");
                }
                else if (block == stringToleranceTypeName)
                {
                    // Tolerance type is read from WideValue, while electrode resid below is read
                    // from Value.
                    Data.ToleranceType = ((UIBlock)stringToleranceTypeName).GetProperties().GetString("WideValue");
                }
                else if (block == stringElectrodeResid)
                {
                    Data.ElectrodeResid = ((UIBlock)stringElectrodeResid).GetProperties().GetString("Value");
                }
                else if (block == toggleBlackAutoIncremental)
                {
                    Data.IsBlackAutoIncremental = ((UIBlock)toggleBlackAutoIncremental).GetProperties().GetLogical("Value");
                    // Blank increment settings go through Data.UpdateBaseData, not CalcRoughcast.
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerBlackAutoIncremental)
                {
                    Data.BaseConfig.MaterialSizeIncremental = ((UIBlock)integerBlackAutoIncremental).GetProperties().GetInteger("Value");
                    // The increment value goes into BaseConfig and then takes the same
                    // UpdateBaseData, preview and refresh path as the toggle.
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerChamfer)
                {
                    // Chamfer size only redraws the preview; the field is disabled in InitUiData.
                    Data.BaseConfig.ChamferSize = ((UIBlock)integerChamfer).GetProperties().GetInteger("Value");
                    DwgElE.PreviewBaseBox();
                }
                else if (block == toggleShapeInterferenceCheck)
                {
                    // Interference check, interferometric bodies, inverted hook and close-layer
                    // options are stored without any recalculation.
                    Data.BaseConfig.IsShapeInterferenceCheck = ((UIBlock)toggleShapeInterferenceCheck).GetProperties().GetLogical("Value");
                }
                else if (block == toggleGenerateInterferometricBodies)
                {
                    Data.BaseConfig.IsGenerateInterferometricBodies = ((UIBlock)toggleGenerateInterferometricBodies).GetProperties().GetLogical("Value");
                }
                else if (block == toggleHeightIncrementOfBlank)
                {
                    Data.BaseConfig.IsHeightIncrementOfMaterialSize= ((UIBlock)toggleHeightIncrementOfBlank).GetProperties().GetLogical("Value");
                    // Unlike the other system options, this one affects the blank height, so it
                    // runs the full recalculation chain.
                    DataNonSTD.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleShapeCheckTheInvertedHook)
                {
                    Data.BaseConfig.IsShapeCheckTheInvertedHook = ((UIBlock)toggleShapeCheckTheInvertedHook).GetProperties().GetLogical("Value");
                }
                else if (block == toggleCloseTheLayerAfterCreation)
                {
                    Data.BaseConfig.IsCloseTheLayerAfterCreation = ((UIBlock)toggleCloseTheLayerAfterCreation).GetProperties().GetLogical("Value");
                }
            }
            catch (Exception ex)
            {
                // An exception stops its branch part way through; writes to Data made before the
                // failing call are kept.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 whether or not the branch failed.
            return 0;
        }

        /// <summary>
        /// The semi-finish and finish materials are read from their widgets, not from Data, so they
        /// match what is shown before material state and blank size are recomputed.
        /// </summary>
        private void ChangeMaterial()
        {
            Data.SeimiMaterial = ((UIBlock)stringSemiFinishMaterials).GetProperties().GetString("Value");
            Data.FineMaterial = ((UIBlock)stringFinishMaterials).GetProperties().GetString("Value");
            Data.ChangeMaterialState();
            // The blank is recalculated only after Data.ChangeMaterialState has run on the new
            // materials.
            DataNonSTD.CalcRoughcast();
            DwgElE.PreviewBaseBox();
            UpDateUISize();
        }


        /// <summary>
        /// Writes derived values only. Because code writes raise no update events, calling this
        /// from an update branch does not cause a loop.
        /// </summary>
        private void UpDateUISize()
        {

            ((UIBlock)fMidX).GetProperties().SetDouble("Value", Data.XC);
            ((UIBlock)fMidY).GetProperties().SetDouble("Value", Data.YC);
            ((UIBlock)fMidZ).GetProperties().SetDouble("Value", Data.ZC);

            ((UIBlock)edL).GetProperties().SetDouble("Value", Data.ELEShapeLength);
            ((UIBlock)edW).GetProperties().SetDouble("Value", Data.ELEShapeWidth);
            ((UIBlock)edH).GetProperties().SetDouble("Value", Data.ELEShapeHeight);


            ((UIBlock)baL).GetProperties().SetDouble("Value", Data.BaseLength);
            ((UIBlock)baW).GetProperties().SetDouble("Value", Data.BaseWidth);
            ((UIBlock)baH).GetProperties().SetDouble("Value", Data.BaseHeight);

            ((UIBlock)bkL).GetProperties().SetDouble("Value", Data.BlankLength);
            ((UIBlock)bkW).GetProperties().SetDouble("Value", Data.BlankWidth);
            ((UIBlock)bkH).GetProperties().SetDouble("Value", Data.BlankHeight);


            ((UIBlock)labelBaseDistance).GetProperties().SetString("Label", "");


            ((UIBlock)doubleXCut).GetProperties().SetDouble("Value", Data.XCutDatumFace);
            ((UIBlock)doubleYCut).GetProperties().SetDouble("Value", Data.YCutDatumFace);
            ((UIBlock)doubleZCut).GetProperties().SetDouble("Value", Data.ZCutDatumFace);


            ((UIBlock)integerBlankHeight).GetProperties().SetInteger("Value", Data.BaseConfig.BaseClampingHeight);
        }

        // 更新界面电极参数信息
        private void UpdateUIGapTemplateData()
        {
            ((UIBlock)useRough).GetProperties().SetLogical("Value", Data.UseRough);
            ((UIBlock)useSemiFinish).GetProperties().SetLogical("Value", Data.UseSemiFinish);
            ((UIBlock)useFine).GetProperties().SetLogical("Value", Data.UseFine);
            ((UIBlock)stringRoughMaterials).GetProperties().SetString("Value", Data.RoughMaterial);
            ((UIBlock)stringSemiFinishMaterials).GetProperties().SetString("Value", Data.SeimiMaterial);
            ((UIBlock)stringFinishMaterials).GetProperties().SetString("Value", Data.FineMaterial);
            ((UIBlock)RoughCount).GetProperties().SetInteger("Value", Data.RoughCount);
            ((UIBlock)SemiFinishCount).GetProperties().SetInteger("Value", Data.SeimiCount);
            ((UIBlock)FinishCount).GetProperties().SetInteger("Value", Data.FineCount);
            ((UIBlock)RoughGap).GetProperties().SetDouble("Value", Data.RoughGap);
            ((UIBlock)SemiFinishGap).GetProperties().SetDouble("Value", Data.SeimiGap);
            ((UIBlock)FinishGap).GetProperties().SetDouble("Value", Data.FineGap);
            ((UIBlock)stringRoughness).GetProperties().SetString("WideValue", Data.Roughness);
            ((UIBlock)stringOrbitMode).GetProperties().SetString("WideValue", Data.OrbitMode);
            ((UIBlock)stringShapeCategory).GetProperties().SetString("WideValue", Data.ShapeCategory);
            ((UIBlock)stringProcessingMethod).GetProperties().SetString("WideValue", Data.ProcessingMethod);
        }
        /// <summary>
        /// Copies the gap table and machining fields from the widgets into Data; used for the
        /// "None" template and on apply.
        /// </summary>
        private void GetUIGapTemplateeData()
        {
            // Reads all sixteen values: three use flags, three materials, three counts, three gaps
            // and four machining strings. A widget still at its layout default stores that
            // default.
            Data.UseRough = ((UIBlock)useRough).GetProperties().GetLogical("Value");
            Data.UseSemiFinish = ((UIBlock)useSemiFinish).GetProperties().GetLogical("Value");
            Data.UseFine = ((UIBlock)useFine).GetProperties().GetLogical("Value");
            Data.RoughMaterial = ((UIBlock)stringRoughMaterials).GetProperties().GetString("Value");
            Data.SeimiMaterial = ((UIBlock)stringSemiFinishMaterials).GetProperties().GetString("Value");
            Data.FineMaterial = ((UIBlock)stringFinishMaterials).GetProperties().GetString("Value");
            Data.RoughCount = ((UIBlock)RoughCount).GetProperties().GetInteger("Value");
            Data.SeimiCount = ((UIBlock)SemiFinishCount).GetProperties().GetInteger("Value");
            Data.FineCount = ((UIBlock)FinishCount).GetProperties().GetInteger("Value");
            Data.RoughGap = ((UIBlock)RoughGap).GetProperties().GetDouble("Value");
            Data.SeimiGap = ((UIBlock)SemiFinishGap).GetProperties().GetDouble("Value");
            Data.FineGap = ((UIBlock)FinishGap).GetProperties().GetDouble("Value");
            Data.Roughness = ((UIBlock)stringRoughness).GetProperties().GetString("WideValue");
            Data.OrbitMode = ((UIBlock)stringOrbitMode).GetProperties().GetString("WideValue");
            Data.ShapeCategory = ((UIBlock)stringShapeCategory).GetProperties().GetString("WideValue");
            Data.ProcessingMethod = ((UIBlock)stringProcessingMethod).GetProperties().GetString("WideValue");
        }
        /// <summary>
        /// 更新夹具数据
        /// </summary>
        private void UpdateUIFixture()
        {
            ((UIBlock)ClampL).GetProperties().SetDouble("Value", Data.FixtureData.Length);
            ((UIBlock)ClampW).GetProperties().SetDouble("Value", Data.FixtureData.Width);
            ((UIBlock)ClampH).GetProperties().SetDouble("Value", Data.FixtureData.Height);
        }
        /// <summary>
        /// Turning on discharge direction also turns on the retract direction preview, and draws
        /// it, if that preview was off. Turning the direction off does not turn the preview off.
        /// </summary>
        private void UIChangeenumSideDirectionEDMEnable()
        {
            ((UIBlock)enumSideDirectionEDM).Enable = Data.IsEDMDirection;
            if (Data.IsEDMDirection)
            {
                if (!Data.IsPreviewDischargeRetractDirection)
                {
                    Data.IsPreviewDischargeRetractDirection = true;
                    ((UIBlock)toggleSideDirectionEDM).GetProperties().SetLogical("Value", true);
                    DwgElE.PreviewEDMDirection();
                }
            }
        }
        /// <summary>
        /// The vector picker is editable only when discharge direction is on and the side type is
        /// user-defined.
        /// </summary>
        private void UIChangeVectorDirectionEnable()
        {
            ((UIBlock)vectorDirection).Enable = Data.IsEDMDirection && Data.SideDirectionType == EDMSideDirectionEnum.UserDefine;
        }
        /// <summary>
        /// The fixture centre picker is editable only while
        /// Data.FixtureData.IsModifyFixtureCenterPoint is true.
        /// </summary>
        private void UIChangepointFixtureCenterPointEnable()
        {
            ((UIBlock)pointFixtureCenterPoint).Enable = Data.FixtureData.IsModifyFixtureCenterPoint;
        }
        /// <summary>
        /// Reads DataNonSTD.EleData.MiddleType, so callers must set it first; it is called from
        /// LoadData and from the enumCentred branch.
        /// </summary>
        private void UIChangeMiddleType()
        {
            // Plane mode and point mode are exclusive: plane mode hides the point picker and
            // restores the saved datum faces, point mode clears both face collectors and seeds the
            // picker with a point at the base's absolute point.
            if (DataNonSTD.EleData.MiddleType == MiddleTypeEnum.Plane)
            {
                // Sentinel coordinate written into SelectedPoint while in plane mode; the point
                // picker is hidden and emptied, so this value is the only point state DataNonSTD
                // holds in this mode.
                DataNonSTD.SelectedPoint = new Point3d(999, 999, 999);
                ((UIBlock)pointElectrodeCenter).Show = false;

                // The picker is emptied so it holds no point while hidden.
                pointElectrodeCenter.SetSelectedObjects(new TaggedObject[] { });

                ((UIBlock)faceDatumFace).Show = true;
                ((UIBlock)faceDatumPlane).Show = true;
                ((UIBlock)btClearDatum).Show = true;

                ((UIBlock)faceDatumPlane).Focus();
                //convert list

                List<TaggedObject> tem = new List<TaggedObject>();
                // DatumPlans and DatumFaces hold tags, not objects; each tag is resolved through
                // NXObjectManager so the collectors show the faces captured on the last apply.
                foreach (var item in DataNonSTD.DatumPlans)
                {
                    // DatumPlans fill faceDatumPlane and DatumFaces fill faceDatumFace; this
                    // pairing must match the one GetMiddleFaceData uses when storing them.
                    tem.Add(NXObjectManager.Get(item));
                }
                faceDatumPlane.SetSelectedObjects(tem.ToArray());
                tem.Clear();
                foreach (var item in DataNonSTD.DatumFaces)
                {
                    tem.Add(NXObjectManager.Get(item));
                }
                faceDatumFace.SetSelectedObjects(tem.ToArray());

            }
            else
            {

                ((UIBlock)pointElectrodeCenter).Show = true;
                // The collectors are cleared, but DatumPlans and DatumFaces keep their tags until
                // the next apply reads the now empty collectors.
                faceDatumPlane.SetSelectedObjects(new TaggedObject[] { });
                faceDatumFace.SetSelectedObjects(new TaggedObject[] { });
                ((UIBlock)faceDatumPlane).Show = false;
                ((UIBlock)faceDatumFace).Show = false;
                ((UIBlock)btClearDatum).Show = false;
                // Creates a real point in the work part each time point mode is entered, because
                // the SpecifyPoint block needs a TaggedObject to display a default selection.
                Point tempPoint = Session.GetSession().Parts.Work.Points.CreatePoint(DataNonSTD.EleData.ElectrodeData.GraphicData.BaseAbsPoint);
                pointElectrodeCenter.SetSelectedObjects(new TaggedObject[] { tempPoint });
                // Keeps SelectedPoint equal to the displayed default, so applying without picking
                // a new point still uses the base's absolute point.
                DataNonSTD.SelectedPoint = tempPoint.Coordinates;
                ((UIBlock)pointElectrodeCenter).Focus();
            }
        }

        /// <summary>
        /// Replaces the stored tag lists with the current collector contents instead of appending
        /// to them; in this class it is called only from apply_cb.
        /// </summary>
        private void GetMiddleFaceData()
        {
            // For example, with two faces picked as datum plane and none as datum face, DatumPlans
            // ends with two tags and DatumFaces ends empty.
            List<TaggedObject> selectedFaces = faceDatumPlane.GetSelectedObjects().ToList();
            DataNonSTD.DatumPlans.Clear();
            foreach (var item in selectedFaces)
            {
                DataNonSTD.DatumPlans.Add(item.Tag);
            }

            selectedFaces = faceDatumFace.GetSelectedObjects().ToList();
            DataNonSTD.DatumFaces.Clear();
            foreach (var item in selectedFaces)
            {
                DataNonSTD.DatumFaces.Add(item.Tag);
            }
        }

        /// <summary>
        /// Re-reads fields whose update events may not have fired, such as text still being edited,
        /// so apply stores what the user sees.
        /// </summary>
        private void ReadData()
        {
            Data.NCRemark = ((UIBlock)stringNCRemark).GetProperties().GetString("WideValue");
            Data.EDMReamrk = ((UIBlock)stringEDMRemark).GetProperties().GetString("WideValue");
            Data.ELEMakeCraft = ((UIBlock)stringEleMakeCraft).GetProperties().GetString("WideValue");
            // Remaining height is re-read here too, alongside the three remark texts.
            Data.EDMRemainingHeight = ((UIBlock)doubleEDMHeight).GetProperties().GetDouble("Value");
            // The whole gap table is read back, including when a template is active, so manual
            // edits made after a template was chosen win over the template values.
            GetUIGapTemplateeData();
        }

        /// <summary>
        /// Called for each candidate object during selection; returning BlockWillNotChange refuses
        /// that object.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            // Both datum collectors take only bounded planar faces whose owning body is one of the
            // electrode's shape boxes; any other face is refused before it enters the selection.
            if (block == faceDatumPlane || block == faceDatumFace)
            {
                // FaceData is built from the tag to classify the face; only the BoundedPlane type
                // passes the check below.
                FaceData tempFace = new FaceData(selectedObject.Tag);
                if (tempFace.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    return (int)Validation.BlockWillNotChange;
                }

                Tag myBody;
                UFSession ufs = UFSession.GetUFSession();
                // AskFaceBody returns the body owning the face; comparing that tag with each
                // ShapeBox tag limits selection to the electrode being edited.
                ufs.Modl.AskFaceBody(selectedObject.Tag, out myBody);
                // The loop returns at the first shape whose box tag equals the owning body.
                foreach (var item in DataNonSTD.EleData.Shapes)
                {
                    //判断是否属于电极体
                    if (myBody == item.ShapeBox.Tag)
                    {
                        return (int)Validation.BlockWillChange;
                    }
                }

                // A planar face on a body that matches no shape box is also rejected.
                return (int)Validation.BlockWillNotChange;
            }
            // Blocks other than the two datum collectors keep the base class filtering.
            return base.filter_cb(block, selectedObject);
        }
        #endregion Public Template method
    }
}
