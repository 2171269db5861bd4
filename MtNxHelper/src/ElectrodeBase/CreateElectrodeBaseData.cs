/*
 * Turns the electrode shape's bounding box into base, blank and fixture dimensions, then validates
 * them and writes them into the electrode's attribute record. InitrialData seeds the origin,
 * offsets and shape sizes from ShapeBox, then runs CalcXY, ChangeExtrudZ and UpdateBaseData.
 * UpdateBaseData must run ChangeMaterialState, CalcBenchmark and CalcRoughcast in that order,
 * because each one reads what the one before it wrote. CalcRoughcast ends by refreshing the
 * fixture points. CheckData runs its checks in sequence, stops at the first failure, and only on
 * success fills ElectrodeData.Attribute; ReadEditAttribute loads part of that record back. The
 * clamping height is kept in the shared BaseConfig object, and both ChangeBaseHeight and
 * CalcRoughcast overwrite it.
 */
using MtEntity.Config;
using MtImsLibrary;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// Adds the shape list and calculation flags to the dialog data; most dimensions read and
    /// written here (ShapeBox, XC, BaseLength, BlankHeight and so on) are declared outside this
    /// class.
    /// </summary>
    public class CreateElectrodeBaseData : CreateElectrodeBaseDialogData
    {
        /// <summary>
        /// Ids already in use; CheckData asks for confirmation only when ElectrodeId is in this
        /// list, and List.Contains compares case-sensitively, unlike the case-insensitive
        /// drawing-sheet check.
        /// </summary>
        public List<string> UsedNames { get; set; } = new List<string>();
        public List<Part> SteelParts { get; set; } = new List<Part>();
        public OriginalPartStaus OriginalPartState { get; set; }

        public List<Tag> Body_tags { get; set; } = new List<Tag>();

        public bool IsSelectDatumPlan { get; set; }

        public List<ElectrodeShape> Shapes { get; set; } = new List<ElectrodeShape>();

        /// <summary>
        /// While true, CalcRoughcast replaces BaseLength with BlankLength minus twice the
        /// unilateral material offset, so rounding the blank up to an increment also widens the
        /// base.
        /// </summary>
        public bool AutoCalcBaseLength { get; set; } = true;

        /// <summary>
        /// Same as AutoCalcBaseLength but for BaseWidth and BlankWidth.
        /// </summary>
        public bool AutoCalcBaseWidth { get; set; } = true;

        /// <summary>
        /// 是否自动加框 手动标识
        /// </summary>
        public bool IsManealBaseHeight { get; set; }
        /// <summary>
        /// 只做一半的时候 是否自动加框
        /// </summary>
        public bool IsManealClampHeight { get; set; }
        /// <summary>
        /// 公模是否绿盒子
        /// </summary>
        public bool IsGRMaterial { get; set; }
        /// <summary>
        /// 液晶
        /// </summary>
        public bool IsNonStandard { get; set; } = false;

        /// <summary>
        /// Adds shape height, base height and the Z gap from the shape top to BaseZC, rounded to 3
        /// decimals; e.g. height 20, BaseHeight 8, BaseZC 2, WcsMaxZ 0 gives 30.
        /// </summary>
        public double CuttingHeight()
        {
            return Math.Round(ShapeBox.WcsHeight + BaseHeight + (BaseZC - ShapeBox.WcsMaxZ), 3);
        }

        /// <summary>
        /// Set at the end of CalcRoughcast as BaseZC minus the shape's lowest WCS Z, and copied
        /// into the attribute record by SetAttribute.
        /// </summary>
        public double DatumPlaneMaxZ { get; set; }

        /// <summary>
        /// Needs ShapeBox and Shapes to be filled first; every value derived below comes from them.
        /// </summary>
        public void InitrialData()
        {
            DetailedBox box = ShapeBox;

            // Rounding to 2 decimals makes nearly equal sides count as equal, which selects
            // Horizontal; CalcBenchmark then applies the extra widening to the longer side (length
            // on a tie).
            if (Math.Round(box.WcsWidth, 2) > Math.Round(box.WcsLength, 2))
            {
                ExtraWideningOnBothSidesType = ExtraWideningOnBothSidesEnum.Vertical;
            }
            else
            {
                ExtraWideningOnBothSidesType = ExtraWideningOnBothSidesEnum.Horizontal;
            }

            double area = 0.0;
            // With no shapes the discharge area is simply 0.
            foreach (ElectrodeShape shape in Shapes)
            {
                area += shape.TopFaceData.FaceArea;
            }

            DischargeArea = Math.Round(area, 2);
            ProcessingRetractDistance = box.WcsHeight + 0.5;//加工退刀距离

            // The origin is the centre of the box in X and Y and its top in Z.
            OriginalX = box.WcsMinX + box.WcsLength / 2.0;
            OriginalY = box.WcsMinY + box.WcsWidth / 2.0;
            OriginalZ = box.WcsMaxZ;

            // The offsets come from static fields on CreateElectrodeBaseDialog, so the last values
            // stored there become the defaults for this base.
            BaseOffsetX = CreateElectrodeBaseDialog.LastOffsetX;
            BaseOffsetY = CreateElectrodeBaseDialog.LastOffsetY;

            ELEShapeLength = box.WcsLength;
            ELEShapeWidth = box.WcsWidth;
            ELEShapeHeight = box.WcsHeight;

            // Order matters: CalcXY and ChangeExtrudZ turn the Original* values set above into XC,
            // YC and ZC before UpdateBaseData sizes the base.
            CalcXY();
            ChangeExtrudZ();
            UpdateBaseData();

            WorkLayer = PartASM.Layers.WorkLayer;
        }

        /// <summary>
        ///计算标准件的XY中心坐标
        /// </summary>
        public void CalcXY()
        {
            // Math.Round uses banker's rounding, so 12.5 becomes 12 and 13.5 becomes 14 when the
            // config flag is on.
            if (BaseConfig.DefatltCoordinateCenterRounding)
            {
                XC = Math.Round(OriginalX, 0);
                YC = Math.Round(OriginalY, 0);
            }
            else
            {
                XC = OriginalX;
                YC = OriginalY;
            }
        }

        /// <summary>
        /// 基准面与电极顶部的距离
        /// </summary>
        public void ChangeExtrudZ()
        {
            // Unlike X and Y, Z is always rounded to a whole number, whatever the rounding
            // setting.
            ZC = Math.Round(OriginalZ, 0);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpdateBaseData()
        {
            // IsGRMaterial must be settled before CalcRoughcast picks the base height, and
            // CalcBenchmark must set BaseLength and BaseWidth before the blank is sized from them.
            ChangeMaterialState();

            CalcBenchmark();

            CalcRoughcast();
        }

        /// <summary>
        /// 计算基准件尺寸
        /// </summary>
        public void CalcBenchmark()
        {
            DetailedBox box = ShapeBox;
            // Twice the larger distance from the centre to either box edge, so the base stays
            // symmetric about XC; e.g. MinX -12.3, MaxX 20.4, XC 4 gives max(16.4, 16.3) * 2 =
            // 32.8.
            double xMax = Math.Max(Math.Abs(box.WcsMaxX - XC), Math.Abs(XC - box.WcsMinX)) * 2.0;
            double yMax = Math.Max(Math.Abs(box.WcsMaxY - YC), Math.Abs(YC - box.WcsMinY)) * 2.0;
            //计算电极边与基准件的距离

            double length = 0.0, width = 0.0;
            double dd = 0.0;

            // dd is the hundredths part of the span; above 14 one is added before rounding to
            // whole, e.g. 32.30 becomes 33.30 and then 33, while 32.10 stays 32.10 and rounds to
            // 32.
            dd = Math.Round(xMax * 100.0 % 100.0, 0);

            if (dd > 14)
            {
                xMax++;
            }

            dd = Math.Round(yMax * 100.0 % 100.0, 0);
            if (dd > 14)
            {
                yMax++;
            }

            // The margin on each side is the configured distance or the absolute offset, whichever
            // is larger; e.g. span 34 with margin 3 gives length 40.
            double x = BaseConfig.DistanceFromShapeToSide;
            double y = BaseConfig.DistanceFromShapeToSide;
            x = Math.Max(Math.Abs(BaseOffsetX), x);
            y = Math.Max(Math.Abs(BaseOffsetY), y);

            length = Math.Round(xMax, 0) + x * 2.0;
            width = Math.Round(yMax, 0) + y * 2.0;

            // However small the configured minimum is, neither base side ends up under 10.
            double minSize = BaseConfig.BaseMinSize;
            if (minSize < 10)
            {
                minSize = 10;
            }
            double extraS = BaseConfig.ExtraWideningOnBothSides * 2.0;

            // The extra widening on both sides goes only to the axis chosen in InitrialData, and
            // the minimum is checked after that widening is added.
            if (ExtraWideningOnBothSidesType == ExtraWideningOnBothSidesEnum.Horizontal)
            {
                if (length + extraS < minSize)
                {
                    BaseLength = minSize;
                }
                else
                {
                    BaseLength = length + extraS;
                }


                if (width < minSize)
                {
                    BaseWidth = minSize;
                }
                else
                {
                    BaseWidth = width;
                }
            }
            else
            {
                if (length < minSize)
                {
                    BaseLength = minSize;
                }
                else
                {
                    BaseLength = length;
                }

                if (width + extraS < minSize)
                {
                    BaseWidth = minSize;
                }
                else
                {
                    BaseWidth = width + extraS;
                }
            }


            //如果底部有避空 默认增加5mm
            if (CutDatumX != CutDatumType.None)
            {
                BaseLength += 5;
            }

            if (CutDatumY != CutDatumType.None)
            {
                BaseWidth += 5;
            }
        }

        /// <summary>
        /// 改变基准件的夹具高度
        /// </summary>
        public void ChangeBaseHeight()
        {
            // Through-milling takes precedence over side milling, and side milling over wire cut.
            // Each of these three sets the manual flags, so CalcRoughcast later leaves its heights
            // alone.
            double baseHeight = BaseHeight;
            int clamping = BaseConfig.BaseClampingHeight;

            if (IsThrough)
            {
                IsManealBaseHeight = true;
                IsManealClampHeight = true;
                baseHeight = BaseConfig.BaseHeightNCThrough;
                clamping = BaseConfig.BaseClampingHeightNCThrough;
            }
            else if (IsSideMilligng)
            {
                IsManealBaseHeight = true;
                IsManealClampHeight = true;
                baseHeight = BaseConfig.BaseHeightNCSide;
                clamping = BaseConfig.BaseClampingHeightNCSide;
            }
            else if (IsWireCut)
            {
                IsManealBaseHeight = true;
                // For wire cut only the base height is fixed; the clamping flag stays false, so
                // CalcRoughcast recomputes clamping from the fixture type.
                IsManealClampHeight = false;

                baseHeight = BaseConfig.BaseHeightWireCut;
            }
            else
            {
                // BaseHeight keeps its current value here, but with both flags false CalcRoughcast
                // replaces it with the configured per-material value.
                IsManealBaseHeight = false;
                IsManealClampHeight = false;
            }

            BaseHeight = baseHeight;
            // This writes to the shared config object, not to a field of this instance, so later
            // reads of BaseConfig.BaseClampingHeight see the new value.
            BaseConfig.BaseClampingHeight = clamping;
        }

        /// <summary>
        /// 改变材质状态
        /// </summary>
        public void ChangeMaterialState()
        {

            // The flag is true when any enabled stage (rough, semi-finish or fine) uses a material
            // that CreateElectrodeBase.CheckElectrodeGR accepts; disabled stages are ignored.
            bool Material = false;
            if (UseRough && CreateElectrodeBase.CheckElectrodeGR(RoughMaterial))
            {
                Material = true;
            }
            if (UseSemiFinish && CreateElectrodeBase.CheckElectrodeGR(SeimiMaterial))
            {
                Material = true;
            }
            if (UseFine && CreateElectrodeBase.CheckElectrodeGR(FineMaterial))
            {
                Material = true;
            }

            IsGRMaterial = Material;
        }

        /// <summary>
        /// 计算毛坯件的尺寸和高度
        /// </summary>
        public void CalcRoughcast()
        {
            DetailedBox box = ShapeBox;

            // The blank footprint is the base plus the unilateral offset on both sides; e.g. base
            // 40 with offset 2 gives a blank length of 44.
            double blenth = BaseLength + BaseConfig.MaterialSizeUnilateralOffsetDistance * 2.0; //毛坯长度
            double bwidth = BaseWidth + BaseConfig.MaterialSizeUnilateralOffsetDistance * 2.0; //毛坯宽度

            #region 手动处理划框和夹块

            // Unless set manually, the base height comes from the per-material config and is
            // raised when either axis has a cut datum.
            if (!IsManealBaseHeight)
            {
                if (IsGRMaterial)
                {
                    BaseHeight = BaseConfig.BaseHeightGR;
                }
                else
                {
                    BaseHeight = BaseConfig.BaseHeightCU;
                }

                //如果切顶部则增加划框高度
                if ((CutDatumX != CutDatumType.None || CutDatumY != CutDatumType.None) && BaseHeight < 8)
                {
                    // Example: a configured height of 6 becomes 8; a height of 8 or more is left
                    // unchanged.
                    BaseHeight += 2;
                }
            }

            // For flat fixtures the clamping height is the lock-screw height, plus the extra screw
            // height when IsGRMaterial is set; otherwise it goes back to the default in ConfigData
            // rather than keeping any earlier value.
            if (!IsManealClampHeight)
            {
                if (FixtureData.IsFlatFixture)
                {
                    int clamp = 0;
                    if (IsGRMaterial)
                    {
                        clamp = BaseConfig.PlateClampLockScrewClampHeight + BaseConfig.FlatClampGRScrewToIncreaseClampHeight;
                    }
                    else
                    {
                        clamp = BaseConfig.PlateClampLockScrewClampHeight;
                    }

                    BaseConfig.BaseClampingHeight = clamp;
                }
                else
                {
                    BaseConfig.BaseClampingHeight = ConfigData.Config.DefaultElectrodeBaseConfig.BaseClampingHeight;
                }
            }

            #endregion

            double cuttingHeight = BaseConfig.BaseClampingHeight + CuttingHeight() + 1.0;

            double blenghtZ = 0.0; //毛坯高度
            // With incremental sizing, length and width go through CalcTools.GetIncrementalMin
            // using the material increment, and height goes through it only when height
            // incrementing is enabled for the current process.
            if (IsBlackAutoIncremental)
            {
                BlankLength = CalcTools.GetIncrementalMin(blenth, BaseConfig.MaterialSizeIncremental); //毛坯长度
                BlankWidth = CalcTools.GetIncrementalMin(bwidth, BaseConfig.MaterialSizeIncremental);

                // Height incrementing is skipped when it is off globally, or when the part is wire
                // cut or through-milled and that process has its own switch turned off.
                if (!BaseConfig.IsHeightIncrementOfMaterialSize || (IsWireCut && !BaseConfig.IsHeightIncrementOfMaterialCut) || (IsThrough && !BaseConfig.IsHeightIncrementOfMaterialThrough))
                {
                    // One extra unit is added only when clamping is 5 or more; e.g. 20 + 8 + 10 +
                    // 2 + 1 = 41.
                    blenghtZ = Math.Round((box.WcsHeight + BaseHeight + BaseConfig.BaseClampingHeight + (BaseZC - box.WcsMaxZ) + (BaseConfig.BaseClampingHeight < 5 ? 0 : 1)), 0);
                }
                else
                {
                    blenghtZ = CalcTools.GetIncrementalMin(box.WcsHeight + BaseHeight + BaseConfig.BaseClampingHeight + (BaseZC - box.WcsMaxZ), BaseConfig.MaterialSizeIncremental);
                }
            }
            else
            {
                BlankLength = blenth;
                BlankWidth = bwidth;

                blenghtZ = Math.Round((box.WcsHeight + BaseHeight + BaseConfig.BaseClampingHeight + (BaseZC - box.WcsMaxZ))) + (BaseConfig.BaseClampingHeight < 5 ? 0 : 1);
            }


            // Flat fixtures get a blank height of at least 30: 24 becomes 30, and 24.4 gains 6 and
            // becomes 30.4.
            if (FixtureData.IsFlatFixture && blenghtZ < 30.0)
            {
                blenghtZ += 30 - Math.Round(blenghtZ, 0);
            }

            BlankHeight = blenghtZ; //显示的毛坯高度


            // Without incremental sizing the blank equals base plus offsets, so this gives back
            // the same BaseLength.
            if (AutoCalcBaseLength)
            {
                BaseLength = BlankLength - BaseConfig.MaterialSizeUnilateralOffsetDistance * 2.0;
            }

            if (AutoCalcBaseWidth)
            {
                BaseWidth = BlankWidth - BaseConfig.MaterialSizeUnilateralOffsetDistance * 2.0;
            }

            DatumPlaneMaxZ = BaseZC - ShapeBox.WcsMinZ;

            // Must run last, because the fixture points depend on the final BaseLength and
            // BaseWidth.
            UpdateFixtureCenterPoint();
        }

        /// <summary>
        /// 更新夹具定位点
        /// </summary>
        public void UpdateFixtureCenterPoint()
        {

            // The lower-left corner of the base in WCS is passed through CalcTools.GetAbsPoint3d
            // and stored as the clamp block corner.
            double[] FixturePoints = { BaseXC - BaseLength / 2.0, BaseYC - BaseWidth / 2.0, BaseZC };

            ElectrodeData.GraphicData.BaseLeftBottomAbsPoint = CalcTools.GetAbsPoint3d(FixturePoints); //夹块的左下角绝对点

            double[] basePoint = { BaseXC, BaseYC, BaseZC };
            ElectrodeData.GraphicData.BaseAbsPoint = CalcTools.GetAbsPoint3d(basePoint);

            Point3d fixtuePoint = this.FixturePoint;

            // A FixturePoint exactly at (0,0,0) equals default(Point3d) and is treated as not set,
            // so the fixture XY falls back to the base centre.
            if (!fixtuePoint.Equals(default(Point3d)))
            {
                basePoint = CalcTools.GetWCSPoint(FixturePoint);
            }

            // On a flat fixture the centre point sits the clamping height above BaseClampZC;
            // otherwise it sits at BaseClampZC itself.
            if (FixtureData.IsFlatFixture)
            {
                this.FixtureCentetPoint = new double[] { basePoint[0], basePoint[1], BaseClampZC + BaseConfig.BaseClampingHeight }; ;
            }
            else
            {
                FixtureCentetPoint = new double[] { basePoint[0], basePoint[1], BaseClampZC };
            }

            // The electrode centre uses the fixture XY and the shape's lowest WCS Z.
            ElectrodeData.GraphicData.EleCenterPoint = CalcTools.GetAbsPoint(new double[] { FixtureCentetPoint[0], FixtureCentetPoint[1], ShapeBox.WcsMinZ});
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // Checks run in a fixed order and the first failure returns false. SetAttribute runs
            // only when all checks pass, so a true result also means the attribute record has been
            // filled.
            if (string.IsNullOrEmpty(ElectrodeId))
            {
                UI uI = NXOpen.UI.GetUI();
                NXMessageBox.DialogType dialogType = NXMessageBox.DialogType.Warning;
                string prompt = ToolsRes.Prompt;
                string the_number_cannot_be_empty = ToolsRes.The_number_cannot_be_empty;
                uI.NXMessageBox.Show(prompt, dialogType, the_number_cannot_be_empty);
                return false;
            }

            // A failed InspectID returns false here without any message from this method.
            if (!PubTools.InspectID(ElectrodeId))
            {
                return false;
            }

            if (PubTools.CheckFileNameExist(ElectrodeId))
            {
                UI uI2 = NXOpen.UI.GetUI();
                NXMessageBox.DialogType dialogType2 = NXMessageBox.DialogType.Warning;
                string prompt2 = ToolsRes.Prompt;
                string the_file_already_exists = ToolsRes.The_file_already_exists;
                // The message text is the existing-file text prefixed with "prt".
                uI2.NXMessageBox.Show(prompt2, dialogType2, "prt" + the_file_already_exists);
                return false;
            }

            if (ExisDrawingEleId(ElectrodeId))
            {
                return false;
            }

            // A duplicate from UsedNames only blocks the save if the user presses Cancel; OK
            // continues with the same id.
            if (UsedNames.Contains(ElectrodeId) && MessageBox.Show(string.Format(ToolsRes.The_number_already_exists_do_you_want_to_continue, ElectrodeId), ToolsRes.Prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                return false;
            }

            if (!CheckEleMaxSize())
            {
                return false;
            }

            // Non-standard electrodes skip the check that the base covers the shape.
            if (!IsNonStandard && !CheckEleCenter())
            {
                return false;
            }

            if (!CheckGapExist())
            {
                return false;
            }

            SetAttribute();

            return true;
        }

        /// <summary>
        /// 是否存在同样的公电编号
        /// </summary>
        /// <param name="EleId"></param>
        /// <returns></returns>
        private bool ExisDrawingEleId(string EleId)
        {
            // Scans every drawing sheet of the work part and compares its Electorde_ID attribute
            // case-insensitively. It reports the first matching sheet by name and returns true for
            // it.
            foreach (DrawingSheet sheet in Session.GetSession().Parts.Work.DrawingSheets)
            {
                string EleDrawingId = (string)PropertyTool.GetAttribute(sheet, "Electorde_ID");

                if (!string.IsNullOrEmpty(EleDrawingId) && EleDrawingId.ToUpper() == EleId.ToUpper())
                {
                    UI uI = UI.GetUI();
                    string prompt = ToolsRes.Prompt;
                    string name = sheet.Name;
                    string the_drawing_already_has_the_same_number_please_delete_the_drawing_page = ToolsRes.The_drawing_already_has_the_same_number_please_delete_the_drawing_page;
                    uI.NXMessageBox.Show(prompt, NXMessageBox.DialogType.Error, name + the_drawing_already_has_the_same_number_please_delete_the_drawing_page);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 是否超出夹头尺寸
        /// </summary>
        /// <returns></returns>
        private bool CheckEleMaxSize()
        {
            // With no fixture selected there is no limit to check, so it passes.
            if (FixtureData.ElectrodeFixture == null)
            {
                return true;
            }

            double x = Math.Max(BlankLength, BlankWidth);
            double y = Math.Min(BlankLength, BlankWidth);
            double z = BlankHeight;

            string eleSize = FixtureData.ElectrodeFixture.ElectrodeMaxSize;
            if (!string.IsNullOrEmpty(eleSize))
            {
                // The limit is read as "a*b*c". Fewer than three parts means nothing is checked,
                // and the first two values are compared regardless of orientation by taking max
                // and min.
                List<string> sizes = eleSize.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (sizes.Count > 2)
                {
                    double sx = Math.Max(double.Parse(sizes[0]), double.Parse(sizes[1]));
                    double sy = Math.Min(double.Parse(sizes[0]), double.Parse(sizes[1]));
                    double sz = double.Parse(sizes[2]);

                    // Example: limit 100*50*80 and a blank of 60×90×70 gives x 90 and y 60; 60 >
                    // 50 triggers the prompt, and only Cancel makes the check fail.
                    if (x > sx || y > sy || z > sz)
                    {
                        string text = $"{FixtureData.ElectrodeFixture.Name} {ToolsRes.The_maximum_electrode_size_exceeds_the_limit} {FixtureData.ElectrodeFixture.ElectrodeMaxSize}";
                        if (MessageBox.Show(text, ToolsRes.Prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 电极中心点位于基准件中
        /// </summary>
        /// <returns></returns>
        private bool CheckEleCenter()
        {
            // The base rectangle around BaseXC/BaseYC must cover the shape box on all four sides;
            // e.g. BaseXC 0 with BaseLength 40 spans -20..20, so a shape MaxX of 21 fails.
            double xLen = BaseLength / 2.0;
            double yLen = BaseWidth / 2.0;

            double xC = BaseXC;
            double yC = BaseYC;

            DetailedBox shapeBox = ShapeBox;
            if (xC + xLen < shapeBox.WcsMaxX || xC - xLen > shapeBox.WcsMinX || yC + yLen < shapeBox.WcsMaxY || yC - yLen > shapeBox.WcsMinY)
            {
                UI uI = UI.GetUI();
                string prompt = ToolsRes.Prompt;
                string the_base_is_out_of_electrode_range = ToolsRes.The_base_is_out_of_electrode_range;
                uI.NXMessageBox.Show(prompt, NXMessageBox.DialogType.Error, the_base_is_out_of_electrode_range);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 判断间隙数据存在
        /// </summary>
        /// <returns></returns>
        private bool CheckGapExist()
        {
            // At least one stage must be enabled, and each enabled stage needs a count of 1 or
            // more. Stages are checked in the order rough, semi-finish, fine.
            if (!UseRough && !UseSemiFinish && !UseFine)
            {
                UI uI = UI.GetUI();
                string prompt = ToolsRes.Prompt;
                string please_tick_at_least_one_coarse__medium_and_fine_electrode = ToolsRes.Please_tick_at_least_one_coarse__medium_and_fine_electrode;
                uI.NXMessageBox.Show(prompt, NXMessageBox.DialogType.Error, please_tick_at_least_one_coarse__medium_and_fine_electrode);
                return false;
            }
            if (UseRough && RoughCount < 1)
            {
                UI uI2 = UI.GetUI();
                string prompt2 = ToolsRes.Prompt;
                string please_enter_the_number_of_rough_electrodes = ToolsRes.Please_enter_the_number_of_rough_electrodes;
                uI2.NXMessageBox.Show(prompt2, NXMessageBox.DialogType.Error, please_enter_the_number_of_rough_electrodes);
                return false;
            }
            if (UseSemiFinish && SeimiCount < 1)
            {
                UI uI3 = UI.GetUI();
                string prompt3 = ToolsRes.Prompt;
                string please_enter_the_number_of_semifine_electrodes = ToolsRes.Please_enter_the_number_of_semifine_electrodes;
                uI3.NXMessageBox.Show(prompt3, NXMessageBox.DialogType.Error, please_enter_the_number_of_semifine_electrodes);
                return false;
            }
            if (UseFine && FineCount < 1)
            {
                UI uI4 = UI.GetUI();
                string prompt4 = ToolsRes.Prompt;
                string please_enter_the_number_of_fine_electrodes = ToolsRes.Please_enter_the_number_of_fine_electrodes;
                uI4.NXMessageBox.Show(prompt4, NXMessageBox.DialogType.Error, please_enter_the_number_of_fine_electrodes);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置电极属性
        /// </summary>
        private void SetAttribute()
        {
            ElectrodeProjectInformaion pInfo = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            ElectrodeAttribute eAttr = ElectrodeData.Attribute;

            // Project fields come from ElectrodeInfoEntrance; Number_Of_Parts goes through
            // int.Parse, which throws if that text is not an integer.
            eAttr.Mould_ID = pInfo.Mold_Number;
            eAttr.Customer_Mould_ID = pInfo.Customer_Mold_Number;
            eAttr.Number_Of_Parts = int.Parse(pInfo.Number_Of_Parts);//产品出数量
            eAttr.Materials = pInfo.Materials;
            eAttr.Object_Name = pInfo.Mold_Name;
            eAttr.CreateAt = DateTime.Now;
            eAttr.DateModified = DateTime.Now;
            eAttr.Clamping_Block_Height = FixtureData.Height;
            eAttr.Clamping_Block_Name = FixtureData.GetSelectedFixtureName();
            eAttr.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            eAttr.Electorde_ID = ElectrodeId;
            // Disabled stages are written as count 0, gap 0 and an empty material;
            // ReadEditAttribute relies on count > 0 to re-enable a stage.
            eAttr.Fine_Count = (UseFine ? FineCount : 0);
            eAttr.Fine_Gap = (UseFine ? FineGap : 0.0);
            eAttr.Fine_Materials = (UseFine ? FineMaterial : string.Empty);
            eAttr.Rough_Count = (UseRough ? RoughCount : 0);
            eAttr.Rough_Gap = (UseRough ? RoughGap : 0.0);
            eAttr.Rough_Materials = (UseRough ? RoughMaterial : string.Empty);
            eAttr.Semi_Finish_Count = (UseSemiFinish ? SeimiCount : 0);
            eAttr.Semi_Finish_Gap = (UseSemiFinish ? SeimiGap : 0.0);
            eAttr.Semi_Finish_Materials = (UseSemiFinish ? SeimiMaterial : string.Empty);
            eAttr.Manual_Processing = IsManualEDM;
            eAttr.Gap_Offset_Body = IsSparkGapOffset;
            eAttr.Material_ID = ElectrodeResid;
            eAttr.Materials_in_stock = false;


            double mxMin = BlankLength;
            double myMin = BlankWidth;
            // "n0" rounds to whole numbers with the current culture's group separator, e.g. 44, 34
            // and 41 give "44*34*41".
            eAttr.Material_Spec = $"{mxMin.ToString("n0")}*{myMin.ToString("n0")}*{BlankHeight.ToString("n0")}";
            // Specs uses the base length and width, then the cutting height rounded to one
            // decimal.
            eAttr.Specs = $"{BaseLength.ToString("n0")}*{BaseWidth.ToString("n0")}*{Math.Round(CuttingHeight(), 1).ToString("n1")}";
            eAttr.Processing_Area = Math.Round(DischargeArea, 2);//标准件加工面积
            eAttr.Processing_Method = ProcessingMethod;
            eAttr.Processing_Remarks = NCRemark;
            eAttr.EDM_Remarks = EDMReamrk;
            eAttr.Process_Description = ELEMakeCraft;
            eAttr.Shake_Method = OrbitMode;
            eAttr.Electrode_Shape = ShapeCategory;
            eAttr.Shape_Height_Maximun = CuttingHeight();
            eAttr.Datum_Plane_Z_Maximun = DatumPlaneMaxZ;//基准面Z的最大高度
            eAttr.Surface_Roughness = Roughness;
            eAttr.Tolerance_Type = ToleranceType;
            eAttr.Tolerance_Maximum = ToleranceTypeTemplate != null ? ToleranceTypeTemplate.UpperTolerance : 0;
            eAttr.Tolerance_Minimum = ToleranceTypeTemplate != null ? ToleranceTypeTemplate.LowerTolerance : 0;
            eAttr.Rotation_Angle = 0.0;
            eAttr.Processing_Side_Direction = SideDirectionType;
            eAttr.Processing_Retreat_Distance = Math.Round(ProcessingRetractDistance, 2);//加工退刀距离
            eAttr.EDM_Retreat_DistanceRemark = GetSideDirectioin(SideDirectionType);

            // A middle sheet is either a facing-prisms type or one with a cut datum on either
            // axis; every other case is Prisms.
            eAttr.Object_Type = (MiddleType == MiddleTypeEnum.FacingPrisms || CutDatumX != CutDatumType.None || CutDatumY != CutDatumType.None) ? ObjectTypeEnum.MiddleSheet : ObjectTypeEnum.Prisms;

            eAttr.Remarks = ElectrodeUse();
            eAttr.ObjectWeight = GetMassWeight();

            // The offset is stored relative to the base centre, so it is 0 whenever the fixture XY
            // fell back to BaseXC/BaseYC.
            eAttr.Fixture_Center_Offset_X = FixtureCentetPoint[0] - BaseXC;
            eAttr.Fixture_Center_Offset_Y = FixtureCentetPoint[1] - BaseYC;

            eAttr.Retreat_Vector_X = ZvectorWcs[0];
            eAttr.Retreat_Vector_Y = ZvectorWcs[1];
            eAttr.Retreat_Vector_Z = ZvectorWcs[2];

            eAttr.EDM_Remaining_Height = EDMRemainingHeight;
            eAttr.Manual_Check_Point = Manual_Check_Point;
            eAttr.Probe_Stylus = Probe_Stylus;
            eAttr.Postprocess_Name = Postprocess_Name;
            eAttr.BaseChamferDirection = ChamferDirection;
            eAttr.MiddleType = MiddleType;
        }

        /// <summary>
        /// 获取备注
        /// </summary>
        /// <returns></returns>
        private string ElectrodeUse()
        {
            // Labels are added in a fixed order and joined with commas; with no flags set the
            // result is an empty string.
            List<string> ss = new List<string>();
            if (IsWireCut)
            {
                ss.Add(CreateElectrodeBaseRes.Wire_Cut);
            }

            if (IsSideMilligng)
            {
                ss.Add(CreateElectrodeBaseRes.Side_Milling);
            }

            if (IsSmooth)
            {
                ss.Add(CreateElectrodeBaseRes.Smooth);
            }

            if (IsLathe)
            {
                ss.Add(CreateElectrodeBaseRes.Lathe);
            }

            if (IsLettering)
            {
                ss.Add(CreateElectrodeBaseRes.Lettering);
            }

            if (IsInsertIt)
            {
                ss.Add(CreateElectrodeBaseRes.Insert_It);
            }

            if (IsFitFace)
            {
                ss.Add(CreateElectrodeBaseRes.Fit_Face);
            }

            if (IsTexture)
            {
                ss.Add(CreateElectrodeBaseRes.Texture);
            }

            if (IsThrough)
            {
                ss.Add(CreateElectrodeBaseRes.Mill_Through);
            }

            if (IsClearCorner)
            {
                ss.Add(CreateElectrodeBaseRes.Clear_Corner);
            }

            if (IsAvoid)
            {
                ss.Add(CreateElectrodeBaseRes.Avoid);
            }

            if (IsMirrorFace)
            {
                ss.Add(CreateElectrodeBaseRes.Mirror_Face);
            }

            if (ss.Count > 0)
            {
                return string.Join(",", ss.ToArray());
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取度量的重量
        /// </summary>
        /// <returns></returns>
        private double GetMassWeight()
        {
            // Collects the base body, if a tag is set, and each shape body. It sets their density
            // to 1.0 before measuring mass.
            List<Body> list = new List<Body>();
            if (ElectrodeData.GraphicData.Base_body_tag != default(Tag))
            {
                Body item = NXObjectManager.Get(ElectrodeData.GraphicData.Base_body_tag) as Body;
                list.Add(item);
            }

            foreach (ElectrodeShape shape in Shapes)
            {
                list.Add(NXObjectManager.Get(shape.ShapeBox.Tag) as Body);
            }

            BodyTools.SolidDensity(list, 1.0);

            double measureBodyMass = BodyTools.GetMeasureBodyMass(list.ToArray());

            // A block term is added to the measured mass: e.g. 40 × 30 × 10 / 1,000,000 = 0.012.
            double ss = BlankLength * BaseWidth * BaseConfig.BaseClampingHeight / 100 / 100 / 100;

            measureBodyMass += ss;

            return measureBodyMass;
        }

        /// <summary>
        /// 加载电极的属性
        /// </summary>
        public void ReadEditAttribute()
        {
            ElectrodeProjectInformaion pInfo = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            // Mirrors SetAttribute for the fields the dialog edits; fixture, id, stage data and
            // remarks are read back from ElectrodeData.Attribute.
            ElectrodeAttribute eAttr = ElectrodeData.Attribute;
            FixtureName = eAttr.Clamping_Block_Name;
            FixtureData.Height = eAttr.Clamping_Block_Height;
            ElectrodeId = eAttr.Electorde_ID;

            // A stage counts as enabled when its stored count is above 0; for a disabled stage the
            // current count, gap and material are left as they were.
            UseFine = eAttr.Fine_Count > 0;
            if (UseFine)
            {
                FineCount = eAttr.Fine_Count;
                FineGap = eAttr.Fine_Gap;
                FineMaterial = eAttr.Fine_Materials;
            }

            UseRough = eAttr.Rough_Count > 0;
            if (UseRough)
            {
                RoughCount = eAttr.Rough_Count;
                RoughGap = eAttr.Rough_Gap;
                RoughMaterial = eAttr.Rough_Materials;
            }

            UseSemiFinish = eAttr.Semi_Finish_Count > 0;
            if (UseSemiFinish)
            {
                SeimiCount = eAttr.Semi_Finish_Count;
                SeimiGap = eAttr.Semi_Finish_Gap;
                SeimiMaterial = eAttr.Semi_Finish_Materials;
            }


            IsManualEDM = eAttr.Manual_Processing;
            IsSparkGapOffset = eAttr.Gap_Offset_Body;
            ProcessingMethod = eAttr.Processing_Method;
            NCRemark = eAttr.Processing_Remarks;
            EDMReamrk = eAttr.EDM_Remarks;
            ELEMakeCraft = eAttr.Process_Description;
            OrbitMode = eAttr.Shake_Method;
            ShapeCategory = eAttr.Electrode_Shape;
            Roughness = eAttr.Surface_Roughness;
            ToleranceType = eAttr.Tolerance_Type;

            EDMRemainingHeight = eAttr.EDM_Remaining_Height;
            Probe_Stylus = eAttr.Probe_Stylus;
        }
    }
}
