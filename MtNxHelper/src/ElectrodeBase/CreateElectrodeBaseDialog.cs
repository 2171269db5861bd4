/*
 * Runs a Block Styler dialog for setting up an electrode base. It binds the layout's blocks, fills
 * their pick lists from the global electrode base configuration, copies a CreateElectrodeBaseData
 * object into the blocks when the dialog is shown, and writes each edit back into that object.
 * Most edits ask the data object to recalculate, through CalcRoughcast, UpdateBaseData and similar
 * calls, then ask the CreateElectrodeBaseHelper to redraw a preview, after which UpDateUISize
 * pushes the recalculated sizes back into the blocks. The calls come in order: initialize_cb, then
 * dialogShown_cb, then update_cb any number of times, then apply_cb or Cancel_cb. Data and DwgElE
 * are shared by all of these, and a keyboard hook that is live from showing until apply or cancel
 * lets the Up and Down keys change the extrude height.
 */
using MtNxHelper;
using MtNxHelper.Utils;
using System.Collections.Generic;
using NXOpen;
using NXOpen.BlockStyler;
using MtImsLibrary;
using NXOpen.GeometricUtilities;
using NXOpen.Preferences;
using NXOpen.Utilities;
using System;
using System.Linq;
using MtNxHelper.Base;
using Group = NXOpen.BlockStyler.Group;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// Block Styler dialog that edits a CreateElectrodeBaseData instance and drives the
    /// CreateElectrodeBaseHelper previews. Data and DwgElE must be set before the dialog is shown.
    /// </summary>
    public class CreateElectrodeBaseDialog : DialogBase
    {
        /// <summary>
        /// Static fields keep the last typed offsets across dialog instances.
        /// </summary>
        public static double LastOffsetX;
        /// <summary>
        /// Written only in the fMidOY branch of update_cb within this class, just as LastOffsetX is
        /// written only in the fMidOX branch. LoadData fills the offset blocks from
        /// Data.BaseOffsetX and Data.BaseOffsetY, not from these fields.
        /// </summary>
        public static double LastOffsetY;

        #region UI元素

        /// <summary>
        /// Layout resource for the dialog. Every string passed to FindBlock in initialize_cb is a
        /// block name that must exist in this layout with the block type it is cast to.
        /// </summary>
        protected override byte[] DlxResource => MtDialog.Properties.Resources.CreateElectrodeBaseDialog;

        /// <summary>
        /// Resource manager for the dialog's label text. LoadData and UpDateUISize also format the
        /// minimum distance label directly from
        /// CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => CreateElectrodeBaseRes.ResourceManager;

        /// <summary>
        /// Each block field below is assigned once in initialize_cb from the block of the same
        /// name. After that the class reads and writes block values only through GetProperties on
        /// these references, and update_cb tells blocks apart by reference equality.
        /// </summary>
        private StringBlock stringEleID;
        private IntegerBlock integerLayer;
        private Group groupMiddleType;
        private Enumeration enumCentred;
        private SpecifyPoint pointElectrodeCenter;
        private FaceCollector faceDatumPlane;
        private FaceCollector faceDatumFace;
        private Button btClearDatum;
        private Table table;
        private Label labelX;
        private Label labelY;
        private Label labelZ;
        private Toggle toggleCoordinateCenterRounding;
        /// <summary>
        /// Centre coordinate blocks. UpDateUISize writes them from Data.XC, YC and ZC, and edits
        /// flow back through update_cb. Only a Z change also recalculates the roughcast and
        /// refreshes the other size blocks.
        /// </summary>
        private DoubleBlock fMidX;
        private DoubleBlock fMidY;
        private DoubleBlock fMidZ;
        /// <summary>
        /// Its update_cb branch writes Data.IsOffsetOfBase back into the toggle rather than reading
        /// the toggle.
        /// </summary>
        private Toggle toggleOffsetOfBase;
        /// <summary>
        /// X and Y base offsets. Each edit is copied both to Data and to the matching static
        /// LastOffsetX or LastOffsetY field, and then UpdateBaseData runs.
        /// </summary>
        private DoubleBlock fMidOX;
        private DoubleBlock fMidOY;
        /// <summary>
        /// Extrude height. It can be typed, or changed with the Up and Down keys through
        /// HookCallback. Both paths recalculate the roughcast, redraw the preview and refresh the
        /// size blocks.
        /// </summary>
        private DoubleBlock doubleExtrudHeight;
        private Table table1;
        private Label label05;
        private Label label06;
        private Label label07;
        private Label label08;
        /// <summary>
        /// Electrode shape sizes. Only UpDateUISize writes them, and update_cb has no branch for
        /// them, so they show results rather than take input.
        /// </summary>
        private DoubleBlock edL;
        private DoubleBlock edW;
        private DoubleBlock edH;
        private Label label09;
        /// <summary>
        /// Base sizes. A typed length or width switches off Data's automatic calculation for that
        /// side, and a typed height is flagged as manual before recalculation.
        /// </summary>
        private DoubleBlock baL;
        private DoubleBlock baW;
        private DoubleBlock baH;
        private Label label010;
        /// <summary>
        /// Blank sizes, written from Data.BlankLength, BlankWidth and BlankHeight by UpDateUISize.
        /// update_cb has no branch for them.
        /// </summary>
        private DoubleBlock bkL;
        private DoubleBlock bkW;
        private DoubleBlock bkH;
        private Table tableMinDIst;
        private Label labelBaseDistance;
        /// <summary>
        /// Bound to Data.IsGenerateELEbaseOnly in both directions, with no recalculation when it
        /// changes.
        /// </summary>
        private Toggle toggleOnlyDatum;
        private Table tableChamfer;
        private Label label015;
        private Label label016;
        private Label labelBaseDistance1;
        private Label label04;
        /// <summary>
        /// Chamfer size. Editing it redraws the preview without recalculating the roughcast or
        /// refreshing the size blocks.
        /// </summary>
        private IntegerBlock integerChamfer;
        private DoubleBlock doubleRoundCorners;
        /// <summary>
        /// Clamping height. update_cb keeps it at 1 or more, and every UpDateUISize rewrites it
        /// from Data.BaseConfig.BaseClampingHeight.
        /// </summary>
        private IntegerBlock integerBlankHeight;
        private Table tableBase;
        private Label label023;
        /// <summary>
        /// Four chamfer corner toggles. When Data.BaseConfig.IsUseSingleChamferDirection is set,
        /// update_cb leaves at most one of them on.
        /// </summary>
        private Toggle toggleLeftTop;
        private Toggle toggleRightTop;
        private Toggle toggleLeftBottom;
        private Toggle toggleRightBottom;
        /// <summary>
        /// Gap template choice. InitUiData fills its members with "None" at index 0, followed by
        /// the configured template names.
        /// </summary>
        private Enumeration enumGapTemplate;
        private Table table2;
        private Label label013;
        private Label label011;
        private Label label012;
        /// <summary>
        /// Rough, semi-finish and finish rows, each with a use toggle, a material list, a count and
        /// a gap. UpdateUIGapTemplateData and GetUIGapTemplateeData exchange these twelve blocks,
        /// plus the four process strings, with Data.
        /// </summary>
        private Toggle useRough;
        private StringBlock stringRoughMaterials;
        private IntegerBlock RoughCount;
        private DoubleBlock RoughGap;
        private Toggle useSemiFinish;
        private StringBlock stringSemiFinishMaterials;
        private IntegerBlock SemiFinishCount;
        private DoubleBlock SemiFinishGap;
        private Toggle useFine;
        private StringBlock stringFinishMaterials;
        private IntegerBlock FinishCount;
        private DoubleBlock FinishGap;
        private TabControl tabControl;
        private Group tabPageInfo;
        private Table table4;
        private Label label01;
        private Toggle toggleWireCut;
        private Toggle toggleNcSide;
        private Toggle toggleCc;
        private Toggle toggleFitFace;
        private Toggle toggleJs;
        private Toggle toggleBl;
        private Label label014;
        private Toggle toggleXT;
        private Toggle toggleCE;
        private Toggle toggleJM;
        private Toggle toggleWM;
        private Toggle toggleKZ;
        private Toggle toggleQJ;
        /// <summary>
        /// Each select button opens ElectrodeRemark.GetRemark for its own remark type and is paired
        /// with the string block declared right after it.
        /// </summary>
        private Button buttonSelectNc;
        private StringBlock stringNCRemark;
        private Button buttonSelectEDM;
        private StringBlock stringEDMRemark;
        private Button buttonSelectMakeCraft;
        private StringBlock stringEleMakeCraft;
        private Group tabPage0;
        private StringBlock stringRoughness;
        private StringBlock stringOrbitMode;
        private StringBlock stringShapeCategory;
        private StringBlock stringProcessingMethod;
        private DoubleBlock doubleEDMHeight;
        private DoubleBlock doubleDimension;
        private Group tabPage;
        private Toggle toggleModifyNCpoint;
        /// <summary>
        /// Enabled only while Data.FixtureData.IsModifyFixtureCenterPoint is on. LoadData selects a
        /// newly created point in it, and a point picked later becomes Data.FixturePoint.
        /// </summary>
        private SpecifyPoint pointFixtureCenterPoint;
        private Table table3;
        private Toggle toggleClampingBlockGen;
        private Toggle toggleClampingBlockShow;
        private DoubleBlock ClampL;
        private DoubleBlock ClampW;
        private DoubleBlock ClampH;
        private StringBlock stringClamping;
        private StringBlock stringClampLengthen;
        private StringBlock stringEDMHead;
        private Group tabPage2;
        private Table table9;
        private Label labelX1;
        private Label labelY1;
        private Label labelZ1;
        private Label labelCut;
        /// <summary>
        /// Cut datum values. LoadData enables them per axis from Data.CutDatumX and Data.CutDatumY.
        /// An edit marks that axis as edited and rebuilds the cut plane.
        /// </summary>
        private DoubleBlock doubleXCut;
        private DoubleBlock doubleYCut;
        private DoubleBlock doubleZCut;
        private Toggle toggleEditDischargeDir;
        private Table tableSideDirection;
        private Toggle toggleSideDirectionEDM;
        private Label label0;
        private DoubleBlock doubleSideDistance;
        /// <summary>
        /// Its selected index is cast to and from EDMSideDirectionEnum, so the member order in the
        /// layout must match that enum's order.
        /// </summary>
        private Enumeration enumSideDirectionEDM;
        /// <summary>
        /// Editable only while direction editing is on and the custom direction type is chosen, as
        /// decided by UIChangeVectorDirectionEnable.
        /// </summary>
        private SpecifyVector vectorDirection;
        private Group tabPage1;
        private Table table5;
        private Label label02;
        private Toggle toggleIsEleSpecial;
        private Toggle toggleManualEDM;
        private Toggle toggleIsGapOffset;
        private Label label03;
        private Toggle toggleIsMultiMatrix;
        private Toggle toggleManualCheckPoint;
        private StringBlock stringToleranceTypeName;
        private StringBlock stringElectrodeResid;
        private StringBlock stringMeasuringNeedleName;
        private Separator separator0;
        private Table table7;
        private Label label017;
        /// <summary>
        /// Paired with integerExtraWideningOnBothSides. Both edits call UpdateBaseData rather than
        /// CalcRoughcast before the preview.
        /// </summary>
        private Enumeration enumExtraWideningOnBothSides;
        private IntegerBlock integerExtraWideningOnBothSides;
        private Table table8;
        private Toggle toggleBlackAutoIncremental;
        private IntegerBlock integerBlackAutoIncremental;
        private Group tabPage3;
        private ScrolledWindow scrolledWindowSetting;
        private Toggle toggleShapeInterferenceCheck;
        private Toggle toggleShapeCheckTheInvertedHook;
        private Toggle toggleGenerateInterferometricBodies;
        private Toggle toggleCloseTheLayerAfterCreation;
        private Toggle toggleHeightIncrementOfBlank;

        #endregion

        /// <summary>
        /// Created and subscribed in initialize_cb, installed in dialogShown_cb, and uninstalled in
        /// apply_cb and Cancel_cb.
        /// </summary>
        private KeyboardHook KeyHook;

        /// <summary>
        /// Must be assigned before dialogShown_cb, which reads it through LoadData.
        /// </summary>
        public CreateElectrodeBaseData Data { get; set; }
        /// <summary>
        /// The helper draws the previews and holds the applied state. It must be assigned before
        /// the dialog is shown.
        /// </summary>
        public CreateElectrodeBaseHelper DwgElE { get; set; }

        /// <summary>
        /// 初始化对话框
        /// </summary>
        public override void initialize_cb()
        {
            // Binding, list filling and hook creation share one try block. If a step fails part
            // way through, the fields after it stay null and KeyHook stays unset.
            try
            {
                // An explicit cast throws InvalidCastException when a block has a different type
                // than expected, and the catch below reports that exception.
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
                // Runs after every FindBlock call, because it sets list and enum properties on the
                // bound blocks.
                InitUiData();
                // The hook is created after the UI lists are filled. Its callback changes the
                // extrude height.
                KeyHook = new KeyboardHook();
                // HookCallback uses Data and DwgElE, which the caller sets before the dialog is
                // shown. The hook itself is installed later, in dialogShown_cb.
                KeyHook.HookCallBackKeyEvent += HookCallback;
            }
            catch (Exception ex)
            {
                // Any failure while binding blocks or filling lists is shown to the user rather
                // than rethrown.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 初始化UI变量
        /// </summary>
        private void InitUiData()
        {
            // The lists are filled only here, from this one configuration object. Config changes
            // made later do not reach the blocks until initialize_cb runs again.
            var eleBaseConfig = MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig;

            // One scratch list is reused for every block. Each block receives a fresh array from
            // ToArray, so clearing or refilling the list afterwards does not change what a block
            // already holds.
            List<string> strTemp = new List<string>();

            // "None" is always the first enum member, so index 0 means no gap template. LoadData
            // relies on this.
            strTemp.Add("None");
            // Gap template names are appended in config order after "None", so the first
            // configured template sits at index 1.
            foreach (var item in eleBaseConfig.ElectrodeGapTemplates)
            {
                if (string.IsNullOrEmpty(item.Name) && strTemp.Contains(item.Name))
                {
                    continue;
                }
                else
                {
                    strTemp.Add(item.Name);
                }
            }
            // Sets four columns for the gap template enum. The existing note refers to shrink
            // layout.
            enumGapTemplate.GetProperties().SetInteger("NumberOfColumns", 4);//排数,主要用于shrink情况。
            // The enum members are replaced as a whole with the collected names, and LoadData
            // later reads them back to check a stored template name.
            enumGapTemplate.GetProperties().SetEnumMembers("Value", strTemp.ToArray());
            strTemp.Clear();
            //公差设置
            foreach (var item in eleBaseConfig.ElectrodeToleranceTemplates)
            {
                if (string.IsNullOrEmpty(item.Name) && strTemp.Contains(item.Name))
                {
                    continue;
                }
                else
                {
                    strTemp.Add(item.Name);
                }
            }
            // The tolerance list has no leading "None" entry, unlike the gap template enum, so its
            // first item is the first configured tolerance template name.
            stringToleranceTypeName.GetProperties().SetStrings("ListItems", strTemp.ToArray());
            strTemp.Clear();
            // Material names come from one string split on ';' or ','. Empty pieces are removed by
            // the split option.
            foreach (var item in eleBaseConfig.ElectrodeMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) && strTemp.Contains(item))
                {
                    continue;
                }
                else
                {
                    strTemp.Add(item);
                }
            }
            // The same material list is given to all three stages.
            stringRoughMaterials.GetProperties().SetStrings("ListItems", strTemp.ToArray());
            stringSemiFinishMaterials.GetProperties().SetStrings("ListItems", strTemp.ToArray());
            stringFinishMaterials.GetProperties().SetStrings("ListItems", strTemp.ToArray());
            strTemp.Clear();
            // Orbit modes, processing methods, shape categories and roughness values use the same
            // split-and-collect pattern, each feeding its own list block. For example, a config
            // value "A;B,,C" yields the three items A, B and C.
            foreach (var item in eleBaseConfig.OrbitModeBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) && strTemp.Contains(item))
                {
                    continue;
                }
                else
                {
                    strTemp.Add(item);
                }
            }
            // These process lists supply the choices for four of the values that
            // UpdateUIGapTemplateData and GetUIGapTemplateeData exchange with Data through
            // WideValue.
            stringOrbitMode.GetProperties().SetStrings("ListItems", strTemp.ToArray());
            strTemp.Clear();
            foreach (var item in eleBaseConfig.ProcessingMethodBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) && strTemp.Contains(item))
                {
                    continue;
                }
                else
                {
                    strTemp.Add(item);
                }
            }
            stringProcessingMethod.GetProperties().SetStrings("ListItems", strTemp.ToArray());
            strTemp.Clear();
            foreach (var item in eleBaseConfig.ShapeCategoryBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) && strTemp.Contains(item))
                {
                    continue;
                }
                else
                {
                    strTemp.Add(item);
                }
            }
            stringShapeCategory.GetProperties().SetStrings("ListItems", strTemp.ToArray());
            strTemp.Clear();
            foreach (var item in eleBaseConfig.RoughnesBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                if (string.IsNullOrEmpty(item) && strTemp.Contains(item))
                {
                    continue;
                }
                else
                {
                    strTemp.Add(item);
                }
            }
            stringRoughness.GetProperties().SetStrings("ListItems", strTemp.ToArray());

            // The fixture, long pole and EDM head lists are filled only when a default fixture
            // template exists. Each list starts with "None".
            if (eleBaseConfig.DefaultFixtureTemplate != null)
            {
                // Clears the roughness items collected above before the fixture names are
                // gathered.
                strTemp.Clear();
                strTemp.Add("None");
                // Names are added in config order after "None". LoadData later selects
                // Data.FixtureName, and a change goes through update_cb, which recalculates the
                // roughcast.
                foreach (var item in eleBaseConfig.DefaultFixtureTemplate.ElectrodeFixtures)
                {
                    strTemp.Add(item.Name);
                }
                stringClamping.GetProperties().SetStrings("ListItems", strTemp.ToArray());
                strTemp.Clear();
                strTemp.Add("None");
                // Long pole names for stringClampLengthen. Choosing one becomes Data.LongPoleName
                // and redraws only the fixture preview.
                foreach (var item in eleBaseConfig.DefaultFixtureTemplate.LongPoles)
                {
                    strTemp.Add(item.Name);
                }
                stringClampLengthen.GetProperties().SetStrings("ListItems", strTemp.ToArray());
                strTemp.Clear();
                strTemp.Add("None");
                // EDM head names for stringEDMHead. Choosing one becomes Data.EDMHeadName and
                // redraws only the fixture preview.
                foreach (var item in eleBaseConfig.DefaultFixtureTemplate.EDM_Heads)
                {
                    strTemp.Add(item.Name);
                }
                stringEDMHead.GetProperties().SetStrings("ListItems", strTemp.ToArray());
            }

            // The stylus list is split on ';' or ',', and empty entries are removed.
            strTemp = MtEntity.Config.ConfigData.Config.BasicProbeStylus.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // An empty first entry lets the probe stylus be left unset.
            strTemp.Insert(0, "");
            // The list becomes the leading empty item followed by the stylus names. LoadData then
            // selects Data.Probe_Stylus, and update_cb copies any later choice back.
            stringMeasuringNeedleName.GetProperties().SetStrings("ListItems", strTemp.ToArray());

            // The middle-type group is always hidden.
            groupMiddleType.Show = false;
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // Apply marks the helper as applied and removes the key hook before the UI values are
            // read into Data.
            DwgElE.IsApplyed = true;
            // After the hook is removed here, this class installs it again only when
            // dialogShown_cb runs, so the Up and Down keys stop changing the extrude height after
            // Apply.
            KeyHook.Uninstall();
            // ReadData runs last, so the remark, craft, remaining height and gap template values
            // in Data match the blocks at the moment of apply. Every other field was already
            // copied by update_cb as it was edited.
            ReadData();
            // Returns 0 unconditionally. No value read by ReadData is checked here.
            return 0;
        }

        /// <summary>
        /// 取消按钮回调
        /// </summary>
        /// <returns></returns>
        public override int Cancel_cb()
        {
            // Cancel removes the hook and clears all tags the helper holds, so preview objects do
            // not remain. It then marks the helper as not applied.
            KeyHook.Uninstall();
            // The helper is asked to clear every tag it holds, whichever preview call produced it:
            // base box, fixture, direction or cut plane.
            DwgElE.ClearAllTags();
            DwgElE.IsApplyed = false;
            // The base class supplies the cancel result. This override only adds the hook removal
            // and the helper cleanup above.
            return base.Cancel_cb();
        }

        /// <summary>
        /// 对话框弹出时
        /// </summary>
        public override void dialogShown_cb()
        {
            // The hook is installed only while the dialog is shown and is removed in apply_cb and
            // Cancel_cb.
            KeyHook.Install();
            //每次打开对话框预览
            DwgElE.PreviewBaseBox();
            // The helper's first interference check runs each time the dialog is shown, after the
            // initial preview and before any block holds Data's values.
            DwgElE.FirstDatumBodyInterferenceCheck();
            // LoadData runs after the preview and the first interference check. Its own calls may
            // redraw the preview.
            LoadData();
        }

        /// <summary>
        /// 从数据加载至UI
        /// </summary>
        private void LoadData()
        {
            // The dialog always opens on the first tab.
            tabControl.GetProperties().SetInteger("ActivePage", 0);
            //----------------------------------电极信息-----------------------------------------------
            stringEleID.GetProperties().SetString("Value", Data.ElectrodeId);
            // The layer number is shown as stored. update_cb writes any edit straight back to
            // Data.EleLayer without a range check.
            integerLayer.GetProperties().SetInteger("Value", Data.EleLayer);

            //----------------------------------定位方式-----------------------------------------------
            toggleCoordinateCenterRounding.GetProperties().SetLogical("Value", Data.BaseConfig.DefatltCoordinateCenterRounding);
            // The offset toggle and the X/Y offsets are loaded from Data.
            toggleOffsetOfBase.GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
            // The offsets come from Data, not from the static LastOffsetX and LastOffsetY.
            fMidOX.GetProperties().SetDouble("Value", Data.BaseOffsetX);
            fMidOY.GetProperties().SetDouble("Value", Data.BaseOffsetY);
            //-----------------------------------基本尺寸-----------------------------------------------
            doubleExtrudHeight.GetProperties().SetDouble("Value", Data.BaseConfig.DefatltExtrudHeight);

            // Pushes the calculated centre, shape, base and blank sizes into their blocks before
            // the minimum distance label is written.
            UpDateUISize();
            //最小底距
            labelBaseDistance.GetProperties().SetString("Label", string.Format(CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part, Data.BaseToPartMinDistance.ToString("n2")));
            // The rounded corner value is shown from BaseConfig. Editing it later recalculates the
            // roughcast before the preview.
            doubleRoundCorners.GetProperties().SetDouble("Value", Data.BaseConfig.RoundedCorner);
            // With ChamferDirection Direction1, the toggles' current states are copied into Data
            // and the box is previewed again. Any other direction pushes Data's corners into the
            // toggles instead.
            if (Data.BaseConfig.ChamferDirection == ChamferDirectionType.Direction1)
            {
                // Nothing earlier in LoadData writes the four corner toggles, so in this branch
                // Data takes whatever the toggles hold when the dialog opens.
                Data.LeftTop = toggleLeftTop.GetProperties().GetLogical("Value");
                Data.RightTop = toggleRightTop.GetProperties().GetLogical("Value");
                Data.LeftBot = toggleLeftBottom.GetProperties().GetLogical("Value");
                Data.RightBot = toggleRightBottom.GetProperties().GetLogical("Value");
                // A second preview is drawn because the first one in dialogShown_cb used Data's
                // corners from before they were replaced.
                DwgElE.PreviewBaseBox();
            }
            else
            {
                // Here Data is the source, and no extra preview is drawn, because Data's corners
                // do not change.
                toggleLeftTop.GetProperties().SetLogical("Value", Data.LeftTop);
                toggleLeftBottom.GetProperties().SetLogical("Value", Data.LeftBot);
                toggleRightTop.GetProperties().SetLogical("Value", Data.RightTop);
                toggleRightBottom.GetProperties().SetLogical("Value", Data.RightBot);
            }
            // The member list is read back from the block, so the check below uses exactly the
            // names InitUiData installed.
            var enumMember = enumGapTemplate.GetProperties().GetEnumMembers("Value").ToList();
            // A template is applied only when it is non-empty, present in the enum list and not
            // "None". In every other case index 0, which is "None", is selected. The material and
            // gap values then flow from the UI into Data.
            if (!string.IsNullOrEmpty(Data.DefaultGapTemplate) && enumMember.Contains(Data.DefaultGapTemplate) && Data.DefaultGapTemplate != "None")
            {
                // Selecting by name picks the member whose text equals Data.DefaultGapTemplate.
                // Because "None" sits at index 0, the first configured template is index 1.
                enumGapTemplate.GetProperties().SetEnumAsString("Value", Data.DefaultGapTemplate);
                // In this branch Data is the source. Its stage flags, materials, counts, gaps and
                // process strings are pushed into the blocks.
                UpdateUIGapTemplateData();
            }
            else
            {
                // In this branch the blocks are the source. GetUIGapTemplateeData copies their
                // current contents into Data, so Data's own stage values are replaced by what the
                // dialog already shows.
                enumGapTemplate.GetProperties().SetEnum("Value", 0);
                GetUIGapTemplateeData();
            }

            //-----------------------------------加工方式-----------------------------------------------
            toggleWireCut.GetProperties().SetLogical("Value", Data.IsWireCut);
            // The process toggles are loaded one to one from Data. When edited later, only wire
            // cut, side milling and through change the base height.
            toggleNcSide.GetProperties().SetLogical("Value", Data.IsSideMilligng);
            toggleCc.GetProperties().SetLogical("Value", Data.IsInsertIt);
            toggleFitFace.GetProperties().SetLogical("Value", Data.IsFitFace);
            toggleJs.GetProperties().SetLogical("Value", Data.IsSmooth);
            toggleBl.GetProperties().SetLogical("Value", Data.IsAvoid);
            toggleXT.GetProperties().SetLogical("Value", Data.IsThrough);
            toggleCE.GetProperties().SetLogical("Value", Data.IsLathe);
            toggleJM.GetProperties().SetLogical("Value", Data.IsMirrorFace);
            toggleWM.GetProperties().SetLogical("Value", Data.IsTexture);
            toggleKZ.GetProperties().SetLogical("Value", Data.IsLettering);
            toggleQJ.GetProperties().SetLogical("Value", Data.IsClearCorner);
            // Remarks use WideValue on every read and write in this class, here, in update_cb and
            // in ReadData.
            stringNCRemark.GetProperties().SetString("WideValue", Data.NCRemark);
            stringEDMRemark.GetProperties().SetString("WideValue", Data.EDMReamrk);
            stringEleMakeCraft.GetProperties().SetString("WideValue", Data.ELEMakeCraft);
            // These two values are only stored. Editing either one later triggers no recalculation
            // and no preview.
            doubleEDMHeight.GetProperties().SetDouble("Value", Data.EDMRemainingHeight);
            doubleDimension.GetProperties().SetDouble("Value", Data.DischargeArea);

            //-----------------------------------加工方向-----------------------------------------------
            toggleEditDischargeDir.GetProperties().SetLogical("Value", Data.IsEDMDirection);
            // The enum block is set from the integer value of SideDirectionType, so both must keep
            // the same order.
            enumSideDirectionEDM.GetProperties().SetEnum("Value", (int)Data.SideDirectionType);
            // This toggle is loaded after the enum. UIChangeenumSideDirectionEDMEnable at the end
            // of LoadData may still switch it on when direction editing is on.
            toggleSideDirectionEDM.GetProperties().SetLogical("Value", Data.IsPreviewDischargeRetractDirection);
            doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
            // The vector block receives Data.Zvector3d whether or not it ends up enabled.
            // UIChangeVectorDirectionEnable decides that afterwards.
            vectorDirection.GetProperties().SetVector("Vector", Data.Zvector3d);

            //-----------------------------------夹治具-----------------------------------------------
            toggleClampingBlockGen.GetProperties().SetLogical("Value", Data.FixtureData.IsFixtureGenerate);
            // The fixture generate and preview flags live in Data.FixtureData, not directly on
            // Data.
            toggleClampingBlockShow.GetProperties().SetLogical("Value", Data.FixtureData.IsFixturePreview);

            // Fixture sizes are loaded before the fixture names are set.
            UpdateUIFixture();
            // If InitUiData found no default fixture template, this class gave these three lists
            // no items, but the stored names are still set as their values.
            stringClamping.GetProperties().SetString("Value", Data.FixtureName);
            stringClampLengthen.GetProperties().SetString("Value", Data.LongPoleName);
            stringEDMHead.GetProperties().SetString("Value", Data.EDMHeadName);

            //-----------------------------------其他-----------------------------------------------
            toggleManualEDM.GetProperties().SetLogical("Value", Data.IsManualEDM);
            // Special colour is only loaded here. Editing it later redraws the base box preview.
            toggleIsEleSpecial.GetProperties().SetLogical("Value", Data.IsSpecialColor);
            toggleIsGapOffset.GetProperties().SetLogical("Value", Data.IsSparkGapOffset);
            toggleOnlyDatum.GetProperties().SetLogical("Value", Data.IsGenerateELEbaseOnly);
            toggleIsMultiMatrix.GetProperties().SetLogical("Value", Data.IsMultiMatrix);
            // The manual check point toggle always starts off, and Data is not changed here.
            toggleManualCheckPoint.GetProperties().SetLogical("Value", false);
            // Relies on the same order rule between the enum block and
            // ExtraWideningOnBothSidesEnum.
            enumExtraWideningOnBothSides.GetProperties().SetEnum("Value", (int)Data.ExtraWideningOnBothSidesType);
            // The widening amount lives in BaseConfig, while its type is kept on Data itself.
            integerExtraWideningOnBothSides.GetProperties().SetInteger("Value", Data.BaseConfig.ExtraWideningOnBothSides);
            stringToleranceTypeName.GetProperties().SetString("WideValue", Data.ToleranceType);
            stringElectrodeResid.GetProperties().SetString("WideValue", Data.ElectrodeResid);

            // The auto-increment switch is kept on Data, while the increment amount comes from
            // BaseConfig.
            toggleBlackAutoIncremental.GetProperties().SetLogical("Value", Data.IsBlackAutoIncremental);
            integerBlackAutoIncremental.GetProperties().SetInteger("Value", Data.BaseConfig.MaterialSizeIncremental);
            // Chamfer size is loaded from BaseConfig, and its later edits go straight to the
            // preview.
            integerChamfer.GetProperties().SetInteger("Value", Data.BaseConfig.ChamferSize);

            // The fixture point is placed at the base centre XY, at the clamp Z plus the clamping
            // height. It is converted with GetAbsPoint, for example Z = 10 + 5 = 15 before
            // conversion. A new point object is created in the work part on each load.
            double[] resacle = MtNxHelper.Utils.CalcTools.GetAbsPoint(new double[] { Data.BaseXC, Data.BaseYC, Data.BaseClampZC + Data.BaseConfig.BaseClampingHeight });
            Point3d pnt = new Point3d(resacle[0], resacle[1], resacle[2]);
            Point nXPoint2 = NXOpen.Session.GetSession().Parts.Work.Points.CreatePoint(pnt);
            pointFixtureCenterPoint.SetSelectedObjects(new TaggedObject[] { nXPoint2 });

            // When either cut datum is set, editing the discharge direction is disabled. X and Y
            // cut editing is enabled only for the axes that have a datum, and Z cut editing is
            // always enabled. With no datum on either axis, all three cut fields are disabled and
            // direction editing is enabled.
            if (Data.CutDatumX != CutDatumType.None || Data.CutDatumY != CutDatumType.None)
            {
                // Both planar cut fields are disabled here and switched back on one axis at a time
                // below. For example, with only CutDatumX set, X and Z are editable and Y is not.
                toggleEditDischargeDir.Enable = false;
                doubleXCut.Enable = false;
                doubleYCut.Enable = false;

                if (Data.CutDatumX != CutDatumType.None)
                {
                    doubleXCut.Enable = true;
                }
                if (Data.CutDatumY != CutDatumType.None)
                {
                    doubleYCut.Enable = true;
                }
                doubleZCut.Enable = true;
            }
            else
            {
                doubleXCut.Enable = false;
                doubleYCut.Enable = false;
                doubleZCut.Enable = false;
                toggleEditDischargeDir.Enable = true;
            }
            // This toggle is loaded before UIChangepointFixtureCenterPointEnable runs below. That
            // method reads Data, not this toggle, so both must agree.
            toggleModifyNCpoint.GetProperties().SetLogical("Value", Data.FixtureData.IsModifyFixtureCenterPoint);
            //探针
            stringMeasuringNeedleName.GetProperties().SetString("Value", Data.Probe_Stylus);
            //设置
            toggleShapeInterferenceCheck.GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeInterferenceCheck);
            // These five settings are loaded straight from BaseConfig. When edited, only the blank
            // height increment recalculates the roughcast and the sizes.
            toggleGenerateInterferometricBodies.GetProperties().SetLogical("Value", Data.BaseConfig.IsGenerateInterferometricBodies);
            toggleHeightIncrementOfBlank.GetProperties().SetLogical("Value", Data.BaseConfig.IsHeightIncrementOfMaterialSize);
            toggleShapeCheckTheInvertedHook.GetProperties().SetLogical("Value", Data.BaseConfig.IsShapeCheckTheInvertedHook);
            toggleCloseTheLayerAfterCreation.GetProperties().SetLogical("Value", Data.BaseConfig.IsCloseTheLayerAfterCreation);
            // Enable states depend on the values loaded above, so these calls come last.
            UIChangepointFixtureCenterPointEnable();
            UIChangeenumSideDirectionEDMEnable();
            UIChangeVectorDirectionEnable();
        }

        /// <summary>
        /// 窗口更新
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            // One try covers every branch, so Data may already be partly updated when a later
            // step, such as a preview, throws and is reported.
            try
            {
                // Branches are tested by reference in order, and at most one runs per call.
                // Display-only blocks such as edL, bkL and the labels have no branch and fall
                // through to return 0.
                if (block == stringEleID)
                {
                    //电极编号
                    Data.ElectrodeId = stringEleID.GetProperties().GetString("Value");
                }
                else if (block == integerLayer)
                {
                    //电极层数
                    Data.EleLayer = integerLayer.GetProperties().GetInteger("Value");
                }
                else if (block == toggleCoordinateCenterRounding)
                {
                    // The rounding flag is stored in BaseConfig rather than directly on Data, and
                    // LoadData reads it from there on the next showing.
                    Data.BaseConfig.DefatltCoordinateCenterRounding = toggleCoordinateCenterRounding.GetProperties().GetLogical("Value");
                    // After the rounding option changes, X and Y are recalculated and base data is
                    // updated before the blocks and the preview.
                    Data.CalcXY();
                    Data.UpdateBaseData();
                    UpDateUISize();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                }
                else if (block == fMidX)
                {
                    //X轴中心坐标
                    Data.XC = fMidX.GetProperties().GetDouble("Value");
                    // Moving the centre also moves the fixture centre point before the preview.
                    Data.UpdateFixtureCenterPoint();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                }
                else if (block == fMidY)
                {
                    //Y轴中心坐标
                    Data.YC = fMidY.GetProperties().GetDouble("Value");
                    // Same steps as for X. The fixture centre follows before the preview, and no
                    // size blocks are refreshed.
                    Data.UpdateFixtureCenterPoint();
                    DwgElE.PreviewBaseBox();
                }
                else if (block == fMidZ)
                {
                    //Z轴中心坐标
                    Data.ZC = fMidZ.GetProperties().GetDouble("Value");
                    Data.UpdateFixtureCenterPoint();
                    // A Z change also recalculates the roughcast and refreshes the distance label
                    // and the sizes.
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    labelBaseDistance.GetProperties().SetString("Label", string.Format(CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part, Data.BaseToPartMinDistance.ToString("n2")));
                    UpDateUISize();
                }
                else if (block == toggleOffsetOfBase)
                {
                    // The toggle is set back to Data.IsOffsetOfBase, which this branch never
                    // changes. The toggle therefore keeps showing Data's value after a click.
                    toggleOffsetOfBase.GetProperties().SetLogical("Value", Data.IsOffsetOfBase);
                }
                else if (block == fMidOX)
                {
                    // The offset is also kept in a static field, so the value stays available
                    // after this dialog instance closes.
                    LastOffsetX = fMidOX.GetProperties().GetDouble("Value");
                    // The offset is stored on Data before UpdateBaseData, which then works from
                    // the new value. UpDateUISize shows the result before the preview is redrawn.
                    Data.BaseOffsetX = LastOffsetX;
                    Data.UpdateBaseData();
                    UpDateUISize();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                }
                else if (block == fMidOY)
                {
                    // The Y offset is kept in a static field in the same way as X.
                    LastOffsetY = fMidOY.GetProperties().GetDouble("Value");
                    Data.BaseOffsetY = LastOffsetY;
                    Data.UpdateBaseData();
                    UpDateUISize();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                }
                else if (block == doubleExtrudHeight)
                {
                    //坯料高度
                    Data.BaseConfig.DefatltExtrudHeight = doubleExtrudHeight.GetProperties().GetDouble("Value");
                    // The typed height is stored in BaseConfig, where HookCallback also adjusts
                    // it.
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baL)
                {
                    //坯料长度
                    Data.BaseLength = baL.GetProperties().GetDouble("Value");
                    // A typed base length turns off automatic length calculation before the
                    // roughcast is recalculated.
                    Data.AutoCalcBaseLength = false;
                    // Data.AutoCalcBaseLength stays false after this. No code in this class sets
                    // it back to true.
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    // If CalcRoughcast changes the length, UpDateUISize overwrites the typed value
                    // in baL with Data's value.
                    UpDateUISize();
                }
                else if (block == baW)
                {
                    //坯料宽度
                    Data.BaseWidth = baW.GetProperties().GetDouble("Value");
                    // A typed base width turns off automatic width calculation before
                    // recalculation.
                    Data.AutoCalcBaseWidth = false;
                    // As with length, nothing in this class turns automatic width back on.
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == baH)
                {
                    //坯料厚度
                    Data.BaseHeight = baH.GetProperties().GetDouble("Value");
                    // A typed base height is flagged as manual before recalculation.
                    Data.IsManealBaseHeight = true;
                    // Worked case: with IsUsePreviousBaseHeight on and 20 typed, UpDateUISize
                    // finds 20 in baH, copies it back into Data.BaseHeight and redraws. With the
                    // option off, whatever CalcRoughcast left in Data.BaseHeight is written into
                    // baH.
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();

                }
                else if (block == doubleRoundCorners)
                {
                    //拉升圆角
                    Data.BaseConfig.RoundedCorner = doubleRoundCorners.GetProperties().GetDouble("Value");
                    // The rounded corner value is stored in BaseConfig before the roughcast is
                    // recalculated, so the preview and size blocks use the new corner.
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerBlankHeight)
                {
                    // The clamping height is held at a minimum of 1. For example, an entry of 0 or
                    // -3 becomes 1, and UpDateUISize writes the corrected value back to the block.
                    int value = integerBlankHeight.GetProperties().GetInteger("Value");
                    if (value < 1)
                    {
                        value = 1;
                    }
                    Data.BaseConfig.BaseClampingHeight = value;
                    // Marks the clamping height as manually set.
                    Data.IsManealClampHeight = true;
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleLeftTop || block == toggleRightTop || block == toggleLeftBottom || block == toggleRightBottom)
                {
                    //预览坯料
                    if (Data.BaseConfig.IsUseSingleChamferDirection)
                    {
                        // With a single chamfer direction, the clicked toggle's new state is saved
                        // and all four toggles are cleared. The saved state is then restored on
                        // the clicked toggle, so at most one corner stays on.
                        var temp = block.GetProperties().GetLogical("Value");
                        // For example, with LeftTop on and RightBottom clicked on, temp is true,
                        // all four go off and only RightBottom is set back on. Clicking an
                        // already-on corner off leaves all four off.
                        toggleLeftTop.GetProperties().SetLogical("Value", false);
                        toggleRightTop.GetProperties().SetLogical("Value", false);
                        toggleLeftBottom.GetProperties().SetLogical("Value", false);
                        toggleRightBottom.GetProperties().SetLogical("Value", false);
                        block.GetProperties().SetLogical("Value", temp);
                    }

                    // All four corners are read back after any change, so Data always mirrors the
                    // toggles, including the ones cleared above.
                    Data.LeftTop = toggleLeftTop.GetProperties().GetLogical("Value");
                    Data.RightTop = toggleRightTop.GetProperties().GetLogical("Value");
                    Data.LeftBot = toggleLeftBottom.GetProperties().GetLogical("Value");
                    Data.RightBot = toggleRightBottom.GetProperties().GetLogical("Value");
                    DwgElE.PreviewBaseBox();
                }
                else if (block == enumGapTemplate)
                {
                    //电极的间隙模板
                    Data.DefaultGapTemplate = enumGapTemplate.GetProperties().GetEnumAsString("Value");
                    // When Data holds no gap template object, the last template from the global
                    // config is used and read into Data before the UI is refreshed.
                    if (Data.DefaultElectrodeGapTemplate == null)
                    {
                        Data.DefaultElectrodeGapTemplate = MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig.LastElectrodeGapTemplate;
                        // ReadGapTemplate runs only when Data had no template object. On later
                        // changes, this branch itself only assigns DefaultGapTemplate before the
                        // blocks are refreshed.
                        Data.ReadGapTemplate();
                    }
                    // Runs in both cases, so the blocks show Data's stage values after every
                    // template change.
                    UpdateUIGapTemplateData();
                }
                #region 单公差

                else if (block == useRough)
                {
                    // Each stage toggle goes through ChangeMaterial, which also re-reads the
                    // semi-finish and finish material blocks before recalculating.
                    Data.UseRough = useRough.GetProperties().GetLogical("Value");
                    ChangeMaterial();
                }
                else if (block == stringRoughMaterials)
                {
                    //电极材料
                    Data.RoughMaterial = stringRoughMaterials.GetProperties().GetString("Value");
                    // Choosing a rough material also sets the semi-finish and finish materials to
                    // the same value, both in Data and in their blocks. A later choice on those
                    // blocks can still differ.
                    Data.SeimiMaterial = Data.RoughMaterial;
                    Data.FineMaterial = Data.RoughMaterial;
                    stringSemiFinishMaterials.GetProperties().SetString("Value", Data.SeimiMaterial);
                    stringFinishMaterials.GetProperties().SetString("Value", Data.FineMaterial);
                    // The material state is recalculated only after all three materials match. The
                    // roughcast, preview and size blocks follow in that order.
                    Data.ChangeMaterialState();
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == RoughCount)
                {
                    // Counts and gaps for every stage are stored without recalculation or preview.
                    Data.RoughCount = RoughCount.GetProperties().GetInteger("Value");
                }
                else if (block == RoughGap)
                {
                    Data.RoughGap = RoughGap.GetProperties().GetDouble("Value");
                }
                else if (block == useSemiFinish)
                {
                    Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
                    ChangeMaterial();
                }
                else if (block == stringSemiFinishMaterials)
                {
                    //电极材料
                    Data.SeimiMaterial = stringSemiFinishMaterials.GetProperties().GetString("Value");
                    // ChangeMaterial re-reads this block as well, so the assignment above and that
                    // re-read give the same value.
                    ChangeMaterial();
                }
                else if (block == SemiFinishCount)
                {
                    Data.SeimiCount = SemiFinishCount.GetProperties().GetInteger("Value");
                }
                else if (block == SemiFinishGap)
                {
                    Data.SeimiGap = SemiFinishGap.GetProperties().GetDouble("Value");
                }
                else if (block == useFine)
                {
                    Data.UseFine = useFine.GetProperties().GetLogical("Value");
                    ChangeMaterial();
                }
                else if (block == stringFinishMaterials)
                {
                    //电极材料
                    Data.FineMaterial = stringFinishMaterials.GetProperties().GetString("Value");
                    ChangeMaterial();
                }
                else if (block == FinishCount)
                {
                    Data.FineCount = FinishCount.GetProperties().GetInteger("Value");
                }
                else if (block == FinishGap)
                {
                    Data.FineGap = FinishGap.GetProperties().GetDouble("Value");
                }
                #endregion
                else if (block == toggleWireCut)
                {
                    //线割方式
                    Data.IsWireCut = toggleWireCut.GetProperties().GetLogical("Value");
                    // Wire cut affects base height, so height is changed before the roughcast is
                    // recalculated.
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleNcSide)
                {
                    //侧铣方式
                    Data.IsSideMilligng = toggleNcSide.GetProperties().GetLogical("Value");
                    // Side milling follows the same order as wire cut: height change, then
                    // roughcast recalculation.
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleCc)
                {
                    // IsInsertIt, IsFitFace, IsSmooth, IsAvoid, IsLathe, IsMirrorFace, IsTexture,
                    // IsLettering and IsClearCorner are only stored. Unlike wire cut, side milling
                    // and through, they do not touch the base height.
                    Data.IsInsertIt = toggleCc.GetProperties().GetLogical("Value");
                }
                else if (block == toggleFitFace)
                {
                    Data.IsFitFace = toggleFitFace.GetProperties().GetLogical("Value");
                }
                else if (block == toggleJs)
                {
                    Data.IsSmooth = toggleJs.GetProperties().GetLogical("Value");
                }
                else if (block == toggleBl)
                {
                    Data.IsAvoid = toggleBl.GetProperties().GetLogical("Value");
                }
                else if (block == toggleXT)
                {
                    Data.IsThrough = toggleXT.GetProperties().GetLogical("Value");
                    // The through option follows the same order: height change, then roughcast
                    // recalculation.
                    Data.ChangeBaseHeight();
                    Data.CalcRoughcast();
                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleCE)
                {
                    Data.IsLathe = toggleCE.GetProperties().GetLogical("Value");
                }
                else if (block == toggleJM)
                {
                    Data.IsMirrorFace = toggleJM.GetProperties().GetLogical("Value");
                }
                else if (block == toggleWM)
                {
                    Data.IsTexture = toggleWM.GetProperties().GetLogical("Value");
                }
                else if (block == toggleKZ)
                {
                    Data.IsLettering = toggleKZ.GetProperties().GetLogical("Value");
                }
                else if (block == toggleQJ)
                {
                    Data.IsClearCorner = toggleQJ.GetProperties().GetLogical("Value");
                }
                else if (block == buttonSelectNc)
                {
                    // The picker receives the current text and returns the remark. Data takes the
                    // result, but the block is rewritten only when the result is not empty.
                    string nc = stringNCRemark.GetProperties().GetString("WideValue");
                    nc = ElectrodeRemark.GetRemark(RemarkTypeEnum.NC, nc);
                    Data.NCRemark = nc;
                    if (!string.IsNullOrEmpty(nc))
                    {
                        stringNCRemark.GetProperties().SetString("WideValue", nc);
                    }
                }
                else if (block == stringNCRemark)
                {
                    //NC备注
                    Data.NCRemark = stringNCRemark.GetProperties().GetString("WideValue");
                }
                else if (block == buttonSelectEDM)
                {
                    // Same picker pattern as the NC button, with the EDM remark type. Data takes
                    // the result even when it is empty.
                    string edm = stringEDMRemark.GetProperties().GetString("WideValue");
                    edm = ElectrodeRemark.GetRemark(RemarkTypeEnum.EDM, edm);
                    Data.EDMReamrk = edm;
                    if (!string.IsNullOrEmpty(edm))
                    {
                        stringEDMRemark.GetProperties().SetString("WideValue", edm);
                    }
                }
                else if (block == stringEDMRemark)
                {
                    //EDM备注
                    Data.EDMReamrk = stringEDMRemark.GetProperties().GetString("WideValue");
                }
                else if (block == buttonSelectMakeCraft)
                {
                    // Same picker pattern again, with the craft remark type, for the electrode
                    // making requirement text.
                    string craft = stringEleMakeCraft.GetProperties().GetString("WideValue");
                    craft = ElectrodeRemark.GetRemark(RemarkTypeEnum.Craft, craft);
                    Data.ELEMakeCraft = craft;
                    if (!string.IsNullOrEmpty(craft))
                    {
                        stringEleMakeCraft.GetProperties().SetString("WideValue", craft);
                    }
                }
                else if (block == stringEleMakeCraft)
                {
                    //电极制作要求
                    Data.ELEMakeCraft = stringEleMakeCraft.GetProperties().GetString("WideValue");
                }
                else if (block == stringOrbitMode)
                {
                    // Orbit mode, shape category, roughness and processing method are read as
                    // WideValue, matching UpdateUIGapTemplateData.
                    Data.OrbitMode = stringOrbitMode.GetProperties().GetString("WideValue");
                }
                else if (block == stringShapeCategory)
                {
                    Data.ShapeCategory = stringShapeCategory.GetProperties().GetString("WideValue");
                }
                else if (block == stringRoughness)
                {
                    Data.Roughness = stringRoughness.GetProperties().GetString("WideValue");
                }
                else if (block == stringProcessingMethod)
                {
                    Data.ProcessingMethod = stringProcessingMethod.GetProperties().GetString("WideValue");
                }
                else if (block == doubleEDMHeight)
                {
                    //放电剩余高度
                    Data.EDMRemainingHeight = doubleEDMHeight.GetProperties().GetDouble("Value");
                }
                else if (block == doubleDimension)
                {
                    //放电面积
                    Data.DischargeArea = doubleDimension.GetProperties().GetDouble("Value");
                }
                else if (block == toggleEditDischargeDir)
                {
                    //手动编辑补正方向
                    Data.IsEDMDirection = toggleEditDischargeDir.GetProperties().GetLogical("Value");
                    // Both enable states follow Data.IsEDMDirection. Turning it off disables the
                    // enum and the vector but leaves the retract preview flag as it was.
                    UIChangeenumSideDirectionEDMEnable();
                    UIChangeVectorDirectionEnable();
                }
                else if (block == enumSideDirectionEDM)
                {
                    // The enum index is cast straight to EDMSideDirectionEnum, so the block's
                    // member order must match the enum order.
                    Data.SideDirectionType = (EDMSideDirectionEnum)enumSideDirectionEDM.GetProperties().GetEnum("Value");
                    UIChangeVectorDirectionEnable();
                    // The distance held in Data is shown again after the type change, before the
                    // direction preview is redrawn.
                    doubleSideDistance.GetProperties().SetDouble("Value", Data.ProcessingRetractDistance);
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == toggleSideDirectionEDM)
                {
                    //预览补正方向
                    Data.IsPreviewDischargeRetractDirection = toggleSideDirectionEDM.GetProperties().GetLogical("Value");
                    // The direction preview is redrawn whether the flag was turned on or off, so
                    // the helper decides from the flag what to show.
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == doubleSideDistance)
                {
                    //自定义补正距离
                    Data.ProcessingRetractDistance = doubleSideDistance.GetProperties().GetDouble("Value");
                    // A retract distance edit redraws only the direction preview. The base box is
                    // not touched.
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == vectorDirection)
                {
                    //自定义补正向量
                    Data.Zvector3d = vectorDirection.GetProperties().GetVector("Vector");
                    DwgElE.PreviewEDMDirection();
                }
                else if (block == toggleModifyNCpoint)
                {
                    //自定义电极中心点
                    Data.FixtureData.IsModifyFixtureCenterPoint = toggleModifyNCpoint.GetProperties().GetLogical("Value");
                    // The enable state is derived from Data, so it follows the value just stored.
                    UIChangepointFixtureCenterPointEnable();
                }
                else if (block == pointFixtureCenterPoint)
                {
                    // Only the first selected object is used. An empty selection leaves Data
                    // unchanged. The selection is cast to Point, and any exception is reported by
                    // the catch at the end of this method.
                    TaggedObject take = pointFixtureCenterPoint.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
                    if (take != null)
                    {
                        Data.FixturePoint = ((Point)take).Coordinates;
                        Data.UpdateFixtureCenterPoint();
                        //预览治具
                        DwgElE.PreviewFixture();
                    }
                }
                else if (block == toggleClampingBlockGen)
                {
                    //生成治具
                    Data.FixtureData.IsFixtureGenerate = toggleClampingBlockGen.GetProperties().GetLogical("Value");
                }
                else if (block == toggleClampingBlockShow)
                {
                    // The fixture preview is redrawn whether the flag was turned on or off.
                    Data.FixtureData.IsFixturePreview = toggleClampingBlockShow.GetProperties().GetLogical("Value");
                    //预览治具
                    DwgElE.PreviewFixture();
                }
                else if (block == ClampL)
                {
                    // Fixture sizes go straight into Data.FixtureData and redraw only the fixture
                    // preview, not the base box.
                    Data.FixtureData.Length = ClampL.GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == ClampW)
                {
                    Data.FixtureData.Width = ClampW.GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == ClampH)
                {
                    Data.FixtureData.Height = ClampH.GetProperties().GetDouble("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == stringClamping)
                {
                    // A fixture change recalculates the roughcast and refreshes the sizes before
                    // the fixture dimension blocks are reloaded.
                    Data.FixtureName = stringClamping.GetProperties().GetString("Value");
                    Data.CalcRoughcast();

                    //预览坯料
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                    UpdateUIFixture();
                }
                else if (block == stringClampLengthen)
                {
                    Data.LongPoleName = stringClampLengthen.GetProperties().GetString("Value");
                    // Long pole and EDM head choices redraw only the fixture preview, with no
                    // roughcast recalculation.
                    DwgElE.PreviewFixture();
                }
                else if (block == stringEDMHead)
                {
                    Data.EDMHeadName = stringEDMHead.GetProperties().GetString("Value");
                    DwgElE.PreviewFixture();
                }
                else if (block == toggleManualEDM)
                {
                    //不需要放电
                    Data.IsManualEDM = toggleManualEDM.GetProperties().GetLogical("Value");
                }
                else if (block == toggleIsEleSpecial)
                {
                    Data.IsSpecialColor = toggleIsEleSpecial.GetProperties().GetLogical("Value");
                    // Special colour affects only the base box preview. No sizes change and
                    // UpDateUISize is not called.
                    DwgElE.PreviewBaseBox();
                }
                else if (block == toggleIsGapOffset)
                {
                    //电极补正
                    Data.IsSparkGapOffset = toggleIsGapOffset.GetProperties().GetLogical("Value");
                }
                else if (block == toggleOnlyDatum)
                {
                    //只生成电规
                    Data.IsGenerateELEbaseOnly = toggleOnlyDatum.GetProperties().GetLogical("Value");
                }
                else if (block == toggleIsMultiMatrix)
                {
                    //多矩阵
                    Data.IsMultiMatrix = toggleIsMultiMatrix.GetProperties().GetLogical("Value");
                }
                else if (block == toggleManualCheckPoint)
                {
                    //点检点
                    Data.Manual_Check_Point = toggleManualCheckPoint.GetProperties().GetLogical("Value");
                }
                else if (block == stringMeasuringNeedleName)
                {
                    Data.Probe_Stylus = stringMeasuringNeedleName.GetProperties().GetString("Value");
                }
                else if (block == enumExtraWideningOnBothSides)
                {
                    // The cast assumes the block order matches ExtraWideningOnBothSidesEnum.
                    Data.ExtraWideningOnBothSidesType = (CreateElectrodeBaseDialogData.ExtraWideningOnBothSidesEnum)enumExtraWideningOnBothSides.GetProperties().GetEnum("Value");
                    // The widening type feeds UpdateBaseData, the same recalculation used for the
                    // offsets, before the preview and the size refresh.
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerExtraWideningOnBothSides)
                {
                    Data.BaseConfig.ExtraWideningOnBothSides = integerExtraWideningOnBothSides.GetProperties().GetInteger("Value");
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == stringToleranceTypeName)
                {
                    // The tolerance type is read as WideValue, matching the way LoadData writes
                    // it.
                    Data.ToleranceType = stringToleranceTypeName.GetProperties().GetString("WideValue");
                }
                else if (block == stringElectrodeResid)
                {
                    // Reads "Value" here, while LoadData writes "WideValue".
                    Data.ElectrodeResid = stringElectrodeResid.GetProperties().GetString("Value");
                }

                else if (block == toggleBlackAutoIncremental)
                {
                    Data.IsBlackAutoIncremental = toggleBlackAutoIncremental.GetProperties().GetLogical("Value");
                    // Switching auto increment recalculates through UpdateBaseData, as an edit to
                    // the increment amount does.
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();

                }
                else if (block == integerBlackAutoIncremental)
                {
                    Data.BaseConfig.MaterialSizeIncremental = integerBlackAutoIncremental.GetProperties().GetInteger("Value");
                    Data.UpdateBaseData();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == integerChamfer)
                {
                    // The chamfer size goes straight to the preview without a roughcast
                    // recalculation.
                    Data.BaseConfig.ChamferSize = integerChamfer.GetProperties().GetInteger("Value");
                    DwgElE.PreviewBaseBox();
                }
                else if (block == doubleXCut)
                {
                    // Setting the cut value also marks that axis as edited before the cut plane is
                    // rebuilt.
                    Data.XCutDatumFace = doubleXCut.GetProperties().GetDouble("Value");
                    Data.IsXcutEdit = true;
                    DwgElE.CreateCutPlane();
                }
                else if (block == doubleYCut)
                {
                    // Marks Y as edited before the cut plane is rebuilt.
                    Data.YCutDatumFace = doubleYCut.GetProperties().GetDouble("Value");
                    Data.IsYcutEdit = true;
                    DwgElE.CreateCutPlane();
                }
                else if (block == doubleZCut)
                {
                    // Marks Z as edited before the cut plane is rebuilt.
                    Data.ZCutDatumFace = doubleZCut.GetProperties().GetDouble("Value");
                    Data.IsZcutEdit = true;
                    DwgElE.CreateCutPlane();
                }
                else if (block == toggleShapeInterferenceCheck)
                {
                    //干涉体检查
                    Data.BaseConfig.IsShapeInterferenceCheck = toggleShapeInterferenceCheck.GetProperties().GetLogical("Value");
                }
                else if (block == toggleGenerateInterferometricBodies)
                {
                    //生成干涉体
                    Data.BaseConfig.IsGenerateInterferometricBodies = toggleGenerateInterferometricBodies.GetProperties().GetLogical("Value");
                }
                else if (block == toggleHeightIncrementOfBlank)
                {
                    //坯料厚度自动增量
                    Data.BaseConfig.IsHeightIncrementOfMaterialSize = toggleHeightIncrementOfBlank.GetProperties().GetLogical("Value");
                    // Blank height increment affects sizes, so the roughcast is recalculated and
                    // the blocks are refreshed.
                    Data.CalcRoughcast();
                    DwgElE.PreviewBaseBox();
                    UpDateUISize();
                }
                else if (block == toggleShapeCheckTheInvertedHook)
                {
                    //倒钩的几何体干涉检查
                    Data.BaseConfig.IsShapeCheckTheInvertedHook = toggleShapeCheckTheInvertedHook.GetProperties().GetLogical("Value");
                }
                else if (block == toggleCloseTheLayerAfterCreation)
                {
                    //生成后是否关闭图层
                    Data.BaseConfig.IsCloseTheLayerAfterCreation = toggleCloseTheLayerAfterCreation.GetProperties().GetLogical("Value");
                }
            }
            catch (Exception ex)
            {
                // ex.ToString includes the exception type, the message and the stack trace, and
                // all of them are shown in the box.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            // Always returns 0. Errors raised by any branch are shown in a message box instead of
            // being passed to NX.
            return 0;
        }

        /// <summary>
        /// Shared by the stage toggles and the semi-finish and finish material choices.
        /// </summary>
        private void ChangeMaterial()
        {
            // Semi-finish and finish materials are re-read from their blocks, so Data follows what
            // the blocks show before the material state is recalculated.
            Data.SeimiMaterial = stringSemiFinishMaterials.GetProperties().GetString("Value");
            Data.FineMaterial = stringFinishMaterials.GetProperties().GetString("Value");
            // Same order as the rough material branch: material state, roughcast, preview, then
            // size blocks.
            Data.ChangeMaterialState();
            Data.CalcRoughcast();
            //预览坯料
            DwgElE.PreviewBaseBox();
            UpDateUISize();
        }

        //更新尺寸
        private void UpDateUISize()
        {
            // Pushes Data's computed values into the blocks. Apart from the base height case
            // below, every value here goes from Data to the UI.
            fMidX.GetProperties().SetDouble("Value", Data.XC);
            fMidY.GetProperties().SetDouble("Value", Data.YC);
            fMidZ.GetProperties().SetDouble("Value", Data.ZC);
            // Shape sizes are output only and have no branch in update_cb.
            edL.GetProperties().SetDouble("Value", Data.ELEShapeLength);
            edW.GetProperties().SetDouble("Value", Data.ELEShapeWidth);
            edH.GetProperties().SetDouble("Value", Data.ELEShapeHeight);
            baL.GetProperties().SetDouble("Value", Data.BaseLength);
            baW.GetProperties().SetDouble("Value", Data.BaseWidth);
            double currenHeight = baH.GetProperties().GetDouble("Value");
            // When the config asks to keep the previous base height and the block already holds 1
            // or more, the block value wins. It is copied into Data and the preview is redrawn.
            // Otherwise Data's height is pushed into the block.
            if (Data.BaseConfig.IsUsePreviousBaseHeight && currenHeight >= 1)
            {
                Data.BaseHeight = baH.GetProperties().GetDouble("Value");
                // When the option is on, callers that preview just before calling UpDateUISize get
                // a second preview drawn with the block's height.
                DwgElE.PreviewBaseBox();
            }
            else
            {
                baH.GetProperties().SetDouble("Value", Data.BaseHeight);
            }

            // Blank sizes come straight from Data.
            bkL.GetProperties().SetDouble("Value", Data.BlankLength);
            bkW.GetProperties().SetDouble("Value", Data.BlankWidth);
            bkH.GetProperties().SetDouble("Value", Data.BlankHeight);

            // The distance is formatted with "n2" in the current culture, so 3.456 is shown as
            // 3.46.
            labelBaseDistance.GetProperties().SetString("Label", string.Format(CreateElectrodeBaseRes.Min_dist_from_datum_base_to_part, Data.BaseToPartMinDistance.ToString("n2")));
            // Cut values are rewritten on every refresh, including the fields that LoadData
            // disabled.
            doubleXCut.GetProperties().SetDouble("Value", Data.XCutDatumFace);
            doubleYCut.GetProperties().SetDouble("Value", Data.YCutDatumFace);
            doubleZCut.GetProperties().SetDouble("Value", Data.ZCutDatumFace);
            // The clamping height block is always rewritten from config, which shows the clamp of
            // 1 applied in update_cb.
            integerBlankHeight.GetProperties().SetInteger("Value", Data.BaseConfig.BaseClampingHeight);
        }



        /// <summary>
        /// 间隙模板更新界面数据
        /// </summary>
        private void UpdateUIGapTemplateData()
        {
            // Mirror of GetUIGapTemplateeData: the same sixteen values, copied from Data to the
            // blocks.
            useRough.GetProperties().SetLogical("Value", Data.UseRough);
            useSemiFinish.GetProperties().SetLogical("Value", Data.UseSemiFinish);
            useFine.GetProperties().SetLogical("Value", Data.UseFine);
            stringRoughMaterials.GetProperties().SetString("Value", Data.RoughMaterial);
            stringSemiFinishMaterials.GetProperties().SetString("Value", Data.SeimiMaterial);
            stringFinishMaterials.GetProperties().SetString("Value", Data.FineMaterial);
            RoughCount.GetProperties().SetInteger("Value", Data.RoughCount);
            SemiFinishCount.GetProperties().SetInteger("Value", Data.SeimiCount);
            FinishCount.GetProperties().SetInteger("Value", Data.FineCount);
            RoughGap.GetProperties().SetDouble("Value", Data.RoughGap);
            SemiFinishGap.GetProperties().SetDouble("Value", Data.SeimiGap);
            FinishGap.GetProperties().SetDouble("Value", Data.FineGap);
            // The process strings use WideValue, while the material lists use Value.
            stringRoughness.GetProperties().SetString("WideValue", Data.Roughness);
            stringOrbitMode.GetProperties().SetString("WideValue", Data.OrbitMode);
            stringShapeCategory.GetProperties().SetString("WideValue", Data.ShapeCategory);
            stringProcessingMethod.GetProperties().SetString("WideValue", Data.ProcessingMethod);
        }

        /// <summary>
        /// 从UI获取间隙模板数据
        /// </summary>
        private void GetUIGapTemplateeData()
        {
            // Copies the same sixteen values from the blocks to Data. LoadData uses it when no
            // template applies, and ReadData uses it on apply.
            Data.UseRough = useRough.GetProperties().GetLogical("Value");
            Data.UseSemiFinish = useSemiFinish.GetProperties().GetLogical("Value");
            Data.UseFine = useFine.GetProperties().GetLogical("Value");
            Data.RoughMaterial = stringRoughMaterials.GetProperties().GetString("Value");
            Data.SeimiMaterial = stringSemiFinishMaterials.GetProperties().GetString("Value");
            Data.FineMaterial = stringFinishMaterials.GetProperties().GetString("Value");
            Data.RoughCount = RoughCount.GetProperties().GetInteger("Value");
            Data.SeimiCount = SemiFinishCount.GetProperties().GetInteger("Value");
            Data.FineCount = FinishCount.GetProperties().GetInteger("Value");
            Data.RoughGap = RoughGap.GetProperties().GetDouble("Value");
            Data.SeimiGap = SemiFinishGap.GetProperties().GetDouble("Value");
            Data.FineGap = FinishGap.GetProperties().GetDouble("Value");
            Data.Roughness = stringRoughness.GetProperties().GetString("WideValue");
            Data.OrbitMode = stringOrbitMode.GetProperties().GetString("WideValue");
            Data.ShapeCategory = stringShapeCategory.GetProperties().GetString("WideValue");
            Data.ProcessingMethod = stringProcessingMethod.GetProperties().GetString("WideValue");
        }

        /// <summary>
        /// 更新治具UI
        /// </summary>
        private void UpdateUIFixture()
        {
            // Refreshes only the three sizes. Fixture names and flags are set elsewhere in
            // LoadData.
            ClampL.GetProperties().SetDouble("Value", Data.FixtureData.Length);
            ClampW.GetProperties().SetDouble("Value", Data.FixtureData.Width);
            ClampH.GetProperties().SetDouble("Value", Data.FixtureData.Height);
        }



        /// <summary>
        /// 侧边补正方向激活
        /// </summary>
        private void UIChangeenumSideDirectionEDMEnable()
        {
            // Turning direction editing on also forces the discharge retract preview on, both in
            // Data and on its toggle, and draws it.
            enumSideDirectionEDM.Enable = Data.IsEDMDirection;
            // Example: with IsEDMDirection on and the preview flag off, the flag and toggle become
            // true and the direction is drawn. If the flag is already on, nothing is redrawn here.
            if (Data.IsEDMDirection && !Data.IsPreviewDischargeRetractDirection)
            {
                Data.IsPreviewDischargeRetractDirection = true;
                toggleSideDirectionEDM.GetProperties().SetLogical("Value", true);
                DwgElE.PreviewEDMDirection();
            }
        }

        /// <summary>
        /// 向量引导方向激活
        /// </summary>
        private void UIChangeVectorDirectionEnable()
        {
            // The vector is editable only while direction editing is on and the custom direction
            // type is chosen.
            vectorDirection.Enable = Data.IsEDMDirection && Data.SideDirectionType == EDMSideDirectionEnum.自定义方向;
        }

        /// <summary>
        /// 点激活
        /// </summary>
        private void UIChangepointFixtureCenterPointEnable()
        {
            // The fixture centre point can be picked only while modification of the fixture centre
            // point is on.
            pointFixtureCenterPoint.Enable = Data.FixtureData.IsModifyFixtureCenterPoint;
        }

        #region 数据交换

        /// <summary>
        /// UI获取数据
        /// </summary>
        private void ReadData()
        {
            // Remarks, craft text and remaining height are read again on apply, even though
            // update_cb stores them on each edit, so Data matches the blocks at the moment of
            // apply.
            Data.NCRemark = stringNCRemark.GetProperties().GetString("WideValue");
            Data.EDMReamrk = stringEDMRemark.GetProperties().GetString("WideValue");
            Data.ELEMakeCraft = stringEleMakeCraft.GetProperties().GetString("WideValue");
            Data.EDMRemainingHeight = doubleEDMHeight.GetProperties().GetDouble("Value");
            // Gap template values are read from the UI on apply, so the blocks override Data.
            GetUIGapTemplateeData();
        }

        #endregion

        #region 键盘钩子
        /// <summary>
        /// Receives key codes from KeyboardHook while it is installed, between dialogShown_cb and
        /// apply_cb or Cancel_cb. It plays the part of the doubleExtrudHeight branch in update_cb.
        /// </summary>
        private void HookCallback(int vkCode)
        {
            // The hook passes a virtual key code, which is cast to the Windows Forms Keys
            // enumeration for comparison.
            System.Windows.Forms.Keys key = (System.Windows.Forms.Keys)vkCode;
            if (key == System.Windows.Forms.Keys.Up)
            {
                // Each Up key press raises the extrude height by a fixed 1.0, for example from 3
                // to 4. The key hook runs outside update_cb, so this changes Data directly and the
                // block is refreshed below.
                Data.BaseConfig.DefatltExtrudHeight += 1.0;
            }
            else if (key == System.Windows.Forms.Keys.Down)
            {
                // Down lowers the height by 1.0 only while it is above zero. A height of 0
                // therefore stays at 0, and 3 becomes 2.
                if (Data.BaseConfig.DefatltExtrudHeight > 0)
                {
                    Data.BaseConfig.DefatltExtrudHeight -= 1.0;
                }
            }
            // Other keys reach this callback too, but only Up and Down trigger a block refresh, a
            // recalculation and a new preview.
            if (key == System.Windows.Forms.Keys.Up || key == System.Windows.Forms.Keys.Down)
            {
                // The hook changed Data without going through the block. Writing the value back
                // keeps doubleExtrudHeight equal to Data.BaseConfig.DefatltExtrudHeight.
                doubleExtrudHeight.GetProperties().SetDouble("Value", Data.BaseConfig.DefatltExtrudHeight);
                // Same order as the doubleExtrudHeight branch in update_cb: roughcast
                // recalculation, preview, then size refresh.
                Data.CalcRoughcast();
                //预览坯料
                DwgElE.PreviewBaseBox();
                UpDateUISize();
            }
        }
        #endregion
    }
}
