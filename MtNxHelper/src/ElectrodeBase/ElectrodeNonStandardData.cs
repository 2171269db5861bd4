/*
 * Works out the datum and blank data for an electrode body in NX before its base is built.
 * Initrial drives the work and needs EleData set first. It copies the shape-box size into EleData,
 * collects the datum plane, side faces and chamfers (from face attributes, then by geometry around
 * the top face) and decides whether the electrode is cylindrical. It then derives the base center
 * and fixture points and sizes the blank. The Tag lists and CylinderBoxs filled by the searches
 * are shared state, read later by the point, blank and CheckData methods.
 */
using MtEntity;
using static MtEntity.NxQuickAttribute;
using MtImsLibrary;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Compare;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// Holds one electrode's datum faces and selection state and writes the derived sizes, flags
    /// and points into EleData.
    /// </summary>
    public class ElectrodeNonStandardData
    {

        /// <summary>
        /// 电极基准信息
        /// </summary>
        public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; } = OtherAttributeTypeToLanrelorEnum.None;


        /// <summary>
        /// 基准面集合
        /// </summary>
        public List<Tag> DatumPlans { get; set; } = new List<Tag>();

        /// <summary>
        /// 基准侧面集合
        /// </summary>
        public List<Tag> DatumFaces { get; set; } = new List<Tag>();

        /// <summary>
        /// 基准倒角面集合
        /// </summary>
        public List<Tag> DatumChamfers { get; set; } = new List<Tag>();


        /// <summary>
        /// 电极数据
        /// </summary>
        public CreateElectrodeBaseData EleData { get; set; }


        /// <summary>
        /// 圆柱面包围盒集合
        /// </summary>
        public List<DetailedBox> CylinderBoxs { get; set; } = new List<DetailedBox>();

        /// <summary>
        /// 选中的坐标点
        /// </summary>
        public Point3d SelectedPoint { get; set; }

        /// <summary>
        /// 圆柱形
        /// </summary>
        public bool IsCylinderElectrode { get; set; } = false;

        public DetailedBox DatumBaseBox { get; set; }

        /// <summary>
        /// Session used for tag-to-object lookup and for adjacent-face queries.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();

        public ElectrodeNonStandardData()
        {
            // (999, 999, 999) is the "no point selected" marker; CalcBaseCenterPoint and CheckData
            // compare against this exact value.
            SelectedPoint = new Point3d(999, 999, 999);
        }
        public void Initrial()
        {
            // The origin is the XY center of the shape box at its top; for example WcsMinX 10 and
            // WcsLength 40 give OriginalX 30.
            DetailedBox electrodeBox = EleData.ShapeBox;
            EleData.ELEShapeLength = electrodeBox.WcsLength;
            EleData.ELEShapeWidth = electrodeBox.WcsWidth;
            EleData.ELEShapeHeight = electrodeBox.WcsHeight;
            // Base size is rounded to 0.1, so 39.96 becomes 40.0; the cylinder test and the blank
            // size read these rounded values.
            EleData.BaseLength = Math.Round(electrodeBox.WcsLength, 1);
            EleData.BaseWidth = Math.Round(electrodeBox.WcsWidth, 1);
            EleData.OriginalX = electrodeBox.WcsMinX + electrodeBox.WcsLength / 2;
            EleData.OriginalY = electrodeBox.WcsMinY + electrodeBox.WcsWidth / 2;
            EleData.OriginalZ = electrodeBox.WcsMaxZ;
            EleData.XC = EleData.OriginalX;
            EleData.YC = EleData.OriginalY;
            EleData.ZC = EleData.OriginalZ;
            EleData.WorkLayer = EleData.PartASM.Layers.WorkLayer;
            // Corner flags are cleared here because GetBaseDatumFaces only sets them to true when
            // it finds a matching chamfer.
            EleData.LeftBot = false;
            EleData.RightBot = false;
            EleData.LeftTop = false;
            EleData.RightTop = false;
            // The order matters: attribute faces come first so the geometric search can skip
            // itself. The center point needs the datum lists and the MiddleType that cylinder
            // detection may set. The blank step reads the FixturePoint written by
            // CalcBaseCenterPoint.
            CalcOtherBaseDatum();

            GetBaseDatumFaces();

            CalcBaseCenterPoint();

            CalcRoughcast();
            //放电面积
            double tfa = EleData.Shapes[0].TopFaceData.FaceArea;
            // Discharge area is the first shape's top-face area rounded to two decimals; for a
            // non-cylindrical electrode the datum plane's area is subtracted, e.g. 120.46 − 20 =
            // 100.46.
            EleData.DischargeArea = Math.Round(tfa, 2);
            if (IsCylinderElectrode) { }
            else
            {
                if (DatumPlans.Count > 0)
                {
                    FaceData df = new FaceData(DatumPlans[0]);
                    EleData.DischargeArea = EleData.DischargeArea - df.FaceArea;
                }
            }
        }

        /// <summary>
        /// 基准面计算
        /// </summary>
        private void CalcOtherBaseDatum()
        {
            // Only the first body tag is read; its faces are scanned for base-face attributes.
            Body tbody = ufs.GetObjectManager().GetTaggedObject(EleData.Body_tags[0]) as Body;
            Face[] faces = tbody.GetFaces();
            // Only QuickCam and QuickToAngle read attributes; None and any other value leave the
            // datum lists as they were.
            switch (OtherAttributeTypeToLanrelor)
            {
                case OtherAttributeTypeToLanrelorEnum.QuickCam:
                case OtherAttributeTypeToLanrelorEnum.QuickToAngle:
                    foreach (var face in faces)
                    {
                        if (face.SolidFaceType == Face.FaceType.Planar)
                        {
                            Tag ftag = face.Tag;
                            // The attribute value on each planar face decides its role; values not
                            // matched below are ignored.
                            string baseFaceType = (string)PropertyTool.GetAttribute(ftag, QuickBaseFaceTypeEnum.QuickBaseFaceType.ToString());
                            switch (baseFaceType)
                            {
                                case "BASE_TOP":
                                    // Only the first BASE_TOP face is kept, and BASE_BOT faces are
                                    // deliberately not collected.
                                    if (DatumPlans.Count == 0)
                                    {
                                        DatumPlans.Add(ftag);
                                    }
                                    break;
                                case "BASE_SIDE":
                                    DatumFaces.Add(ftag);
                                    break;
                                case "BASE_BOT":
                                    break;
                                case "BASE_CHAMFER":
                                    DatumChamfers.Add(ftag);
                                    break;
                            }
                        }
                    }
                    break;
                case OtherAttributeTypeToLanrelorEnum.None:
                    break;
            }
        }
        private void GetBaseDatumFaces()
        {
            // Skips the geometric search when a datum plane and at least two side faces are
            // already known.
            if (DatumPlans.Count > 0 && DatumFaces.Count > 1) { return; }
            DetailedBox box = EleData.ShapeBox;
            Tag[] edges;
            // Despite its name, edges receives the faces adjacent to the first shape's top face.
            ufs.Modl.AskAdjacFaces(EleData.Shapes[0].TopFaceData.NxTag, out edges);//顶部的邻面
            // Keys encode axis and sign of a side face's normal: 10 plus the X sign (9 or 11) and
            // 20 plus the Y sign (19 or 21).
            Dictionary<int, List<DetailedBox>> onEdgeSurfaces = new Dictionary<int, List<DetailedBox>>();
            foreach (Tag faceTag in edges)
            {
                Face face = ufs.GetObjectManager().GetTaggedObject(faceTag) as Face;
                // Only cylindrical and planar neighbours are considered.
                if (face.SolidFaceType != Face.FaceType.Cylindrical && face.SolidFaceType != Face.FaceType.Planar) { continue; }
                FaceData faceData1 = new FaceData(faceTag);
                DetailedBox box1 = new DetailedBox(faceTag);
                // Rounding to 7 places lets the exact comparisons with 1 and 0.707 below succeed
                // despite floating-point noise.
                double x = Math.Round(faceData1.WcsDirection[0], 7);
                double y = Math.Round(faceData1.WcsDirection[1], 7);
                double z = Math.Abs(Math.Round(faceData1.WcsDirection[2], 7));
                if (faceData1.FaceType == FaceTypeEnum.Cylinder)
                {
                    // Only cylinders whose direction is along ±Z count. The electrode is
                    // cylindrical when the cylinder box is square and its size matches the square
                    // base, e.g. 30.00 × 30.00 against a 30.0 × 30.0 base.
                    if (z == 1)
                    {
                        CylinderBoxs.Add(box1);
                        double wl = Math.Round(box1.WcsLength, 2);
                        double ww = Math.Round(box1.WcsWidth, 2);
                        if (wl == ww && EleData.BaseLength == EleData.BaseWidth && wl == EleData.BaseLength)
                        {
                            IsCylinderElectrode = true;
                            EleData.MiddleType = MiddleTypeEnum.NonStandardElectrode;
                        }
                    }
                }
                else if (faceData1.FaceType == FaceTypeEnum.BoundedPlane)
                {
                    // Keeps planes at least 3 high and lower than 60% of the shape height; a
                    // 50-high shape accepts 3 up to just under 30.
                    if (box1.WcsHeight >= 3 && box1.WcsHeight < box.WcsHeight * 0.6)
                    {
                        // A normal at 45° in XY (|x| and |y| round to 0.707) marks a chamfer, and
                        // the signs pick the corner, e.g. (−0.7071, −0.7071) sets LeftBot.
                        if (Math.Abs(Math.Round(x, 3)) == 0.707 && Math.Abs(Math.Round(y, 3)) == 0.707)
                        {
                            DatumChamfers.Add(faceTag);
                            if (x < 0 && y < 0)
                            {
                                EleData.LeftBot = true;
                            }
                            else if (x < 0 && y > 0)
                            {
                                EleData.LeftTop = true;
                            }
                            else if (x > 0 && y > 0)
                            {
                                EleData.RightTop = true;
                            }
                            else if (x > 0 && y < 0)
                            {
                                EleData.RightBot = true;
                            }
                        }
                        else
                        {
                            // Axis-aligned side faces are grouped by direction; rounding to one
                            // decimal turns the component into −1, 0 or 1, so +X goes under key 11
                            // and −Y under key 19.
                            if (Math.Abs(x) == 1 || Math.Abs(y) == 1)
                            {
                                int xf = (int)Math.Round(x, 1);
                                int yf = (int)Math.Round(y, 1);
                                if (xf != 0)
                                {
                                    xf = xf + 10;
                                    if (!onEdgeSurfaces.ContainsKey(xf))
                                    {
                                        onEdgeSurfaces.Add(xf, new List<DetailedBox>() { box1 });
                                    }
                                    else
                                    {
                                        onEdgeSurfaces[xf].Add(box1);
                                    }
                                }
                                if (yf != 0)
                                {
                                    yf = yf + 20;
                                    if (!onEdgeSurfaces.ContainsKey(yf))
                                    {
                                        onEdgeSurfaces.Add(yf, new List<DetailedBox>() { box1 });
                                    }
                                    else
                                    {
                                        onEdgeSurfaces[yf].Add(box1);
                                    }
                                }

                            }
                        }
                    }
                }
            }
            // Keys above 11 are Y groups and the rest X groups. The key's sign relative to 20 or
            // 10 picks descending order for + and ascending for −. The first entry of each group
            // then becomes a side datum face, so at most four are added here.
            foreach (KeyValuePair<int, List<DetailedBox>> kp in onEdgeSurfaces)
            {
                if (kp.Value.Count > 1)
                {
                    if (kp.Key > 11)
                    {
                        int abskey = kp.Key - 20;
                        if (abskey > 0)
                        {
                            kp.Value.Sort(new DetailedBoxComparer(ComparerTypeEnum.WCS_Y, SortTypeEnum.Descending));
                        }
                        else
                        {
                            kp.Value.Sort(new DetailedBoxComparer(ComparerTypeEnum.WCS_Y, SortTypeEnum.Ascending));
                        }
                    }
                    else
                    {
                        int abskey = kp.Key - 10;
                        if (abskey > 0)
                        {
                            kp.Value.Sort(new DetailedBoxComparer(ComparerTypeEnum.WCS_X, SortTypeEnum.Descending));
                        }
                        else
                        {
                            kp.Value.Sort(new DetailedBoxComparer(ComparerTypeEnum.WCS_X, SortTypeEnum.Ascending));
                        }
                    }
                }
                if (kp.Value.Count > 0)
                {
                    DatumFaces.Add(kp.Value[0].Tag);
                }
            }
            CylinderBoxs.Sort(new DetailedBoxComparerLengthWidth(SortTypeEnum.Descending)); //直径由大到小
            // Searches around each side datum face for a datum plane, stopping at the first one
            // found.
            foreach (var item in DatumFaces)
            {
                GetBaseDatumPlanes(item);
                if (DatumPlans.Count > 0) { break; }
            }
        }

        /// <summary>
        /// Accepts an adjacent bounded plane facing −Z whose box exceeds 5 in both length and
        /// width, keeping only the first. Neighbours that are themselves in DatumFaces are skipped.
        /// A skipped face is never the argument of the nested call, so that call cannot recurse
        /// again, which limits the search to neighbours and their neighbours.
        /// </summary>
        private void GetBaseDatumPlanes(Tag datumFace)
        {
            Tag[] boundSurfaceTags;
            ufs.Modl.AskAdjacFaces(datumFace, out boundSurfaceTags);
            foreach (Tag fTag in boundSurfaceTags)
            {
                if (DatumFaces.Contains(fTag)) { continue; }
                FaceData bigFace = new FaceData(fTag);
                DetailedBox bigBox = new DetailedBox(fTag);
                double z1 = Math.Round(bigFace.WcsDirection[2], 6);
                if (bigFace.FaceType == FaceTypeEnum.BoundedPlane && z1 == -1)
                {
                    if (bigBox.WcsLength > 5 && bigBox.WcsWidth > 5)
                    {
                        if (DatumPlans.Count == 0)
                        {
                            DatumPlans.Add(fTag);
                        }
                    }
                }
                // Ends the loop once a plane is found, including one found by a nested call.
                if (DatumPlans.Count > 0) { break; }
                if (DatumFaces.Contains(datumFace))
                {
                    GetBaseDatumPlanes(fTag);
                }
            }
        }

        /// <summary>
        /// 保存工作地位的绝对坐标
        /// </summary>
        public void CalcBaseCenterPoint()
        {
            var bbox = EleData.ShapeBox;
            // For a standard electrode with datums, the WCS is set to the orientation built from
            // the datum plane and first side face. The merged datum box and its center are taken
            // and converted to absolute in that orientation. The WCS is then restored to
            // EleData.BaseM3 so later code keeps the base orientation.
            if (EleData.MiddleType == MiddleTypeEnum.StandardElectrode && DatumPlans.Count > 0 && DatumFaces.Count > 0)
            {
                var m3 = CalcTools.GetDatumFaceM3(DatumPlans[0], DatumFaces[0]);
                EleData.PartASM.WCS.SetOriginAndMatrix(EleData.WorkP3, m3);
                List<DetailedBox> datumBoxs = new List<DetailedBox>();
                foreach (Tag tag in DatumPlans)
                {
                    datumBoxs.Add(new DetailedBox(tag));
                }
                foreach (Tag tag in DatumFaces)
                {
                    datumBoxs.Add(new DetailedBox(tag));
                }
                DetailedBox box = CalcTools.MinMergerBaseDetailedBox(datumBoxs.ToArray());
                // Half an extent is added only when the size rounds to nonzero; a plane with
                // height 0.04 rounds to 0.0, so the center Z stays at its min Z.
                var bXc = Math.Round(box.WcsLength, 1) == 0 ? 0 : box.WcsLength / 2;
                var bYc = Math.Round(box.WcsWidth, 1) == 0 ? 0 : box.WcsWidth / 2;
                var bZc = Math.Round(box.WcsHeight, 1) == 0 ? 0 : box.WcsHeight / 2;
                double[] point = new double[3] { box.WcsMinX + bXc, box.WcsMinY + bYc, box.WcsMinZ + bZc };
                var absp = CalcTools.GetAbsPoint(point);
                EleData.ElectrodeData.GraphicData.BaseAbsPoint = new Point3d(absp[0], absp[1], absp[2]);
                EleData.PartASM.WCS.SetOriginAndMatrix(EleData.WorkP3, EleData.BaseM3);
            }
            else if (SelectedPoint.Equals(new Point3d(999, 999, 999)))
            {
                double[] point = new double[3] { bbox.WcsMinX + bbox.WcsLength / 2, bbox.WcsMinY + bbox.WcsWidth / 2, bbox.WcsMinZ };
                var absp = CalcTools.GetAbsPoint(point);
                EleData.ElectrodeData.GraphicData.BaseAbsPoint = new Point3d(absp[0], absp[1], absp[2]);
            }
            else
            {
                EleData.ElectrodeData.GraphicData.BaseAbsPoint = SelectedPoint;
            }
            // FixturePoint is the top center of the shape box in absolute coordinates, set on
            // every path.
            double[] point1 = new double[3] { bbox.WcsMinX + bbox.WcsLength / 2, bbox.WcsMinY + bbox.WcsWidth / 2, bbox.WcsMaxZ };
            var absp1 = CalcTools.GetAbsPoint(point1);
            EleData.FixturePoint = new Point3d(absp1[0], absp1[1], absp1[2]);
        }

        /// <summary>
        /// 修改基准高度
        /// </summary>
        public void ChangeBaseHeight()
        {
            // Through and side-milling electrodes flag both heights as manual and take their NC
            // clamping heights. Wire cut flags only the base height and keeps the current clamping
            // height. The other case clears both flags. CalcRoughcast recomputes the clamping
            // height only while IsManealClampHeight is false.
            int height = EleData.BaseConfig.BaseClampingHeight;
            if (EleData.IsThrough)
            {
                EleData.IsManealBaseHeight = true;
                EleData.IsManealClampHeight = true;
                height = EleData.BaseConfig.BaseClampingHeightNCThrough;
            }
            else if (EleData.IsSideMilligng)
            {
                EleData.IsManealBaseHeight = true;
                EleData.IsManealClampHeight = true;
                height = EleData.BaseConfig.BaseClampingHeightNCSide;
            }
            else if (EleData.IsWireCut)
            {
                EleData.IsManealBaseHeight = true;
                EleData.IsManealClampHeight = false;
            }
            else
            {
                EleData.IsManealBaseHeight = false;
                EleData.IsManealClampHeight = false;
            }

            EleData.BaseConfig.BaseClampingHeight = height;
        }
        /// <summary>
        /// 计算材料尺寸
        /// </summary>
        public void CalcRoughcast()
        {
            var bbx = EleData.ShapeBox;
            // Blank footprint is the rounded base size plus the unilateral offset on both sides,
            // e.g. 40.0 + 2 × 3 = 46.
            var bl = EleData.BaseLength + EleData.BaseConfig.MaterialSizeUnilateralOffsetDistance * 2;
            var bw = EleData.BaseWidth + EleData.BaseConfig.MaterialSizeUnilateralOffsetDistance * 2;
            // BaseHeight is zeroed, so it adds nothing to the height formulas below.
            EleData.BaseHeight = 0;
            if (!EleData.IsManealClampHeight)
            {
                // For a flat fixture the clamp height is the plate screw height, plus the GR extra
                // for GR material; any other fixture takes the global default.
                if (EleData.FixtureData.IsFlatFixture)
                {
                    int height = 0;
                    if (EleData.IsGRMaterial)
                    {
                        height = EleData.BaseConfig.PlateClampLockScrewClampHeight + EleData.BaseConfig.FlatClampGRScrewToIncreaseClampHeight;
                    }
                    else
                    {
                        height = EleData.BaseConfig.PlateClampLockScrewClampHeight;
                    }
                    EleData.BaseConfig.BaseClampingHeight = height;
                }
                else
                {
                    EleData.BaseConfig.BaseClampingHeight = MtEntity.Config.ConfigData.Config.DefaultElectrodeBaseConfig.BaseClampingHeight;
                }
            }

            double cutHeight = EleData.BaseConfig.BaseClampingHeight + EleData.CuttingHeight() + 1;
            double bz = 0;
            // With auto increment, length and width go through GetIncrementalMin with the
            // configured step. Height uses the increment only when the size flag is set and the
            // wire-cut and through flags allow it for this electrode. Otherwise the height uses
            // the rounded formula.
            if (EleData.IsBlackAutoIncremental)
            {
                EleData.BlankLength = CalcTools.GetIncrementalMin(bl, EleData.BaseConfig.MaterialSizeIncremental);//毛胚长度
                EleData.BlankWidth = CalcTools.GetIncrementalMin(bw, EleData.BaseConfig.MaterialSizeIncremental);//毛胚宽度
                if (!(EleData.BaseConfig.IsHeightIncrementOfMaterialSize && (!EleData.IsWireCut || EleData.BaseConfig.IsHeightIncrementOfMaterialCut)
                    && (!EleData.IsThrough || EleData.BaseConfig.IsHeightIncrementOfMaterialThrough)))
                {
                    // Height is shape height plus clamping height plus the gap between BaseZC and
                    // the shape top, plus 1 when clamping is at least 5. For example 25 + 15 + 0 +
                    // 1 = 41.
                    bz = Math.Round(bbx.WcsHeight + EleData.BaseHeight + EleData.BaseConfig.BaseClampingHeight + (EleData.BaseZC - bbx.WcsMaxZ) + (EleData.BaseConfig.BaseClampingHeight < 5 ? 0 : 1), 0);
                }
                else
                {
                    bz = CalcTools.GetIncrementalMin(bbx.WcsHeight + EleData.BaseHeight + EleData.BaseConfig.BaseClampingHeight + (EleData.BaseZC - bbx.WcsMaxZ), EleData.BaseConfig.MaterialSizeIncremental);//毛胚高度
                }
            }
            else
            {
                EleData.BlankLength = bl;
                EleData.BlankWidth = bw;//配件宽度加避空距离
                bz = Math.Round(bbx.WcsHeight + EleData.BaseHeight + EleData.BaseConfig.BaseClampingHeight + (EleData.BaseZC - bbx.WcsMaxZ), 0) + (EleData.BaseConfig.BaseClampingHeight < 5 ? 0 : 1);
            }

            // A flat-fixture blank is raised to at least 30 by the rounded shortfall, so 24
            // becomes 30 and 24.4 becomes 30.4.
            if (EleData.FixtureData.IsFlatFixture && bz < 30)
            {
                bz = bz + (30 - Math.Round(bz, 0));
            }
            EleData.BlankHeight = bz;
            if (DatumPlans.Count > 0)
            {
                DetailedBox box = new DetailedBox(DatumPlans[0]);
                // Stores how far the datum plane's bottom sits above the shape's bottom, or 0 when
                // no datum plane is known.
                EleData.DatumPlaneMaxZ = box.WcsMinZ - bbx.WcsMinZ;
            }
            else
            {
                EleData.DatumPlaneMaxZ = 0;
            }
            UpdateFixtureCenterPoint();
        }
        public void UpdateFixtureCenterPoint()
        {
            // XY falls back to BaseXC/BaseYC while FixturePoint is still (0, 0, 0); otherwise
            // FixturePoint is converted into WCS. A flat fixture lifts the center by the clamping
            // height. The electrode center point is the fixture XY at the shape's bottom Z,
            // converted to absolute.
            double[] ss = new double[] { EleData.BaseXC, EleData.BaseYC };
            var p = EleData.FixturePoint;
            if (!p.Equals(new Point3d()))
            {
                ss = CalcTools.GetWCSPoint(EleData.FixturePoint);
            }
            if (EleData.FixtureData.IsFlatFixture)
            {
                EleData.FixtureCentetPoint = new double[] { ss[0], ss[1], EleData.ZC + EleData.BaseConfig.BaseClampingHeight };
            }
            else
            {
                EleData.FixtureCentetPoint = new double[] { ss[0], ss[1], EleData.ZC };
            }
            EleData.ElectrodeData.GraphicData.EleCenterPoint = CalcTools.GetAbsPoint(new double[] { EleData.FixtureCentetPoint[0], EleData.FixtureCentetPoint[1], EleData.ShapeBox.WcsMinZ });
        }

        /// <summary>
        /// A non-standard electrode needs a selected point, and a warning box is shown if it is
        /// missing. A standard one needs a datum plane and side face. With exactly two sides, the
        /// truncated angle about the plane normal must be 90 or 270. It is also rejected when the
        /// plane normal is −Z and the first side's WCS X component is neither 0 nor 1. Because
        /// &amp;&amp; binds before ||, either failure rejects it, and an angle of 89.9999 truncates
        /// to 89 and fails. Passing data recomputes the center point before EleData.CheckData.
        /// </summary>
        public bool CheckData()
        {
            if (EleData.MiddleType == MiddleTypeEnum.NonStandardElectrode)//工件坐标原点选择方式为自定义
            {
                if (SelectedPoint.Equals(new Point3d(999, 999, 999)))
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt,
                   NXMessageBox.DialogType.Warning, ToolsRes.Please_select_the_electrode_center_point);
                    return false;
                }
            }
            else
            {
                if (DatumPlans.Count < 1 || DatumFaces.Count < 1)
                {
                    EleData.ErrorInformation = ToolsRes.Please_select_datum_plane_and_side_face;
                    return false;
                }
                if (DatumFaces.Count == 2)
                {
                    FaceData df = new FaceData(DatumPlans[0]);
                    FaceData dfo = new FaceData(DatumFaces[0]);
                    FaceData dfn = new FaceData(DatumFaces[1]);
                    double xd = Math.Abs(Math.Round(dfo.WcsDirection[0], 4));
                    bool isNotNone = xd == 0 || xd == 1;
                    int angleF = (int)CalcTools.GetAngle(dfo.Direction, dfn.Direction, df.Direction);
                    if (angleF != 90 && angleF != 270 || (!isNotNone && Math.Round(df.WcsDirection[2], 4) == -1))
                    {
                        EleData.ErrorInformation = ToolsRes.Please_select_a_right_angled_datum_plane_and_a_side;
                        return false;
                    }
                }

            }
            CalcBaseCenterPoint();
            return EleData.CheckData();
        }

        /// <summary>
        /// Rejects non-standard electrodes outright with a message, so the selected-point branch of
        /// CheckData is not reached from here. Otherwise it requires a datum plane and side face
        /// before running CheckData.
        /// </summary>
        public bool CheckDataOtherElectorde()
        {
            if (EleData.MiddleType == MiddleTypeEnum.NonStandardElectrode)//工件坐标原点选择方式为自定义
            {
                EleData.ErrorInformation = ToolsRes.Please_manually_set_the_shaped_electrode;
                return false;
            }
            else
            {
                if (DatumPlans.Count < 1 || DatumFaces.Count < 1)
                {
                    EleData.ErrorInformation = ToolsRes.Can_t_find_the_electrode_direction_and_datum_plane;
                    return false;
                }
            }
            return CheckData();
        }
    }
}
