/*
 * Builds a side rib body next to a face the user picks on an existing body. Main loops over face
 * picks. Each face becomes a RibStrengthenSideData through GetSideData and is edited in
 * RibStrengthenSideDialog. On OK, a new RibStrengthenSide gets that data and runs CreateBox.
 * CreateBox moves the work WCS to the data's frame and builds a block or a cylinder whose body is
 * kept in RibBase_body_tag. For the block it then rounds the vertical edges through CalcData and
 * CreateBlend, and in both cases one upward planar face is made translucent. Several steps move
 * the work WCS, so Main puts back the WCS it recorded at start.
 */
using MtNxHelper.Utils.Data;
using MtNxHelper.Utils.Data.Compare;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;

namespace MtNxHelper.ET.RibStrengthenSide
{
    public class RibStrengthenSide
    {
        /// <summary>
        /// Set only through the object initializer in Main; CreateBox, its two create helpers and
        /// CreateElectrodeBlock take their frame and sizes from it.
        /// </summary>
        private RibStrengthenSideData Data;

        /// <summary>
        /// One UF session shared by the static and instance methods.
        /// </summary>
        static UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// 筋要生成的基础 _body 的 tag
        /// </summary>
        Tag RibBase_body_tag;

        public static void Main()
        {
            // Without a work part there is nothing to build in, so the command ends at once.
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            // 确保工作部件为显示部件
            Part display = NXOpen.Session.GetSession().Parts.Display;
            Part work = NXOpen.Session.GetSession().Parts.Work;
            // When the work part differs, the displayed part becomes the work part, and the local
            // is updated so the WCS saved and restored below belongs to that part.
            if (display.Tag != work.Tag)
            {
                PubTools.SetWorkPart(display);
                work = display;
            }

            // 记录原来的方位，用于创建完block后还原
            Point3d originalOri = work.WCS.Origin;
            // GetSideData and CreateBox both move the WCS, so this position and orientation is put
            // back after each pick and again after the loop.
            Matrix3x3 original = work.WCS.CoordinateSystem.Orientation.Element;

            // One rib per picked face, until the selection gives back no face.
            while (true)
            {
                #region 选择面
                // 提示用户选择一个面
                Tag bodyTag = MtNxHelper.Utils.SelectObjtctTools.SelectObject("选择面", "请选择", SelectObjtctTools.SelectTypeEnum.Face, true);
                // A null tag ends the loop and leads to the final WCS restore.
                if (bodyTag == Tag.Null)
                {
                    break;
                }
                #endregion


                // 如果是侧面，则从零件的侧面取相关数据
                RibStrengthenSideData Data = RibStrengthenSideData.GetSideData(bodyTag);
                // GetSideData returns null only for a null face or body tag; such a pick is
                // skipped and the user is asked again.
                if (Data == null)
                {
                    continue;
                }

                RibStrengthenSideDialog MyDialog = null;
                try
                {
                    // The dialog edits Data in place, and the same object is then handed to the
                    // builder.
                    MyDialog = new RibStrengthenSideDialog();
                    MyDialog.Data = Data;
                    // On OK the rib is built from the values the dialog left in Data.
                    if (MyDialog.Show() == NXOpen.Selection.Response.Ok)
                    {
                        // Each OK builds with a new instance, so its RibBase_body_tag starts at
                        // Tag.Null and bodies made on earlier passes stay in the part.
                        new RibStrengthenSide { Data = Data }.CreateBox();
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions that reach here are shown, and the loop goes on to the next pick.
                    UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
                }
                finally
                {
                    if (MyDialog != null)
                    {
                        MyDialog.Dispose();
                        MyDialog = null;
                    }

                    // Runs on success or failure, undoing the WCS moves made for this pick by
                    // GetSideData and CreateBox.
                    work.WCS.SetOriginAndMatrix(originalOri, original);
                }
            }

            work.WCS.SetOriginAndMatrix(originalOri, original);

            return;
        }

        /// <summary>
        /// Joins the built rib body to the source body. It needs RibBase_body_tag from CreateBox
        /// and Data from GetSideData. A failure at any step is shown in a message box and skips the
        /// steps after it.
        /// </summary>
        public void CreateElectrodeBlock()
        {
            Tag booltag_1 = Tag.Null;

            // 底面物体的top的 z 坐标值Maxz
            double num1 = Data.TopCenPoint.Z - Data.RibBox.MaxZ + 1;

            try
            {
                // num1 is the height of TopCenPoint above the box top, plus 1. For data from
                // GetTopData, TopCenPoint.Z equals RibBox.MaxZ, so num1 is 1 and the top face is
                // offset by 1. A value of 0 or less skips the offset.
                if (num1 > 0)
                {
                    Tag[] face = new Tag[1] { Data.Topface.NxTag };
                    // The offset distance goes in as an expression string.
                    ufs.Modl.CreateFaceOffset(num1.ToString(), face, out booltag_1);
                }

                // 合并两个体
                ufs.Modl.UniteBodies(RibBase_body_tag, Data.BodyTag);
                // Removing the feature parameters leaves the united body as a plain solid, without
                // its block or cylinder feature.
                ufs.Modl.DeleteBodyParms(new Tag[1] { RibBase_body_tag });

            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Block Create", NXMessageBox.DialogType.Error, ex.ToString());
            }

        }

        /// <summary>
        /// 删除RibBase主体
        /// </summary>
        public void DelRibBaseBlock_body()
        {
            try
            {
                // Only a body this instance made earlier is deleted; a failed delete is ignored so
                // that CreateBox carries on.
                if (RibBase_body_tag != Tag.Null)
                    ufs.Obj.DeleteObject(RibBase_body_tag);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 设置nx原始body透明
        /// </summary>
        /// <param name="Block_body_tag"></param>
        private void SetTranslucency(Tag Block_body_tag)
        {
            Tag[] Faces;
            ufs.Modl.AskBodyFaces(Block_body_tag, out Faces);
            // Only the first bounded plane whose WCS normal Z is exactly 1 gets translucency 100,
            // and the loop stops there; the comparison is exact, so a normal Z of 0.9999 is not
            // matched.
            foreach (Tag face in Faces)
            {
                FaceData data = new FaceData(face);
                // 法向为 +Z 的平面
                if (data.FaceType == FaceTypeEnum.BoundedPlane && data.WcsDirection[2] == 1)
                {
                    ufs.Obj.SetTranslucency(face, 100);
                    break;
                }
            }

        }

        /// <summary>
        /// 圆角
        /// </summary>
        /// <param name="block_body_tag"></param>
        /// <param name="Radius"></param>
        /// <param name="IsCreateBlend"></param>
        public static void CalcData(Tag block_body_tag, double Radius, bool IsCreateBlend)
        {
            // Rounds the four vertical corner edges of a block body: edges are filtered, ranked
            // once per corner, and blended only when IsCreateBlend is true.
            Tag[] edgs;
            ufs.Modl.AskBodyEdges(block_body_tag, out edgs);


            // 获取四条竖的边的位置数据
            List<DetailedBox> data = new List<DetailedBox>();
            // Edge ends are measured in the work WCS, so CreateBox must have set the WCS to the
            // rib frame before this runs.
            Tag css = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
            foreach (Tag edg in edgs)
            {
                DetailedBox box = new DetailedBox(edg, css);

                // An edge whose two ends share a WCS Z to 3 decimals is horizontal and dropped; on
                // a block aligned with the WCS, 4 of its 12 edges remain.
                if (Math.Round(box.WcsPoint1[2], 3) == Math.Round(box.WcsPoint2[2], 3))
                {
                    continue;
                }
                data.Add(box);
            }
            DetailedBox LeftBottom = null;
            DetailedBox LeftTop = null;
            DetailedBox RightBottom = null;
            DetailedBox RightTop = null;


            // Each sort puts first the edge that the comparer for that location ranks highest. If
            // no edge was kept, data[0] throws and the caller's catch ends the build.
            BoxDataLocationComparer Comparer1 = new BoxDataLocationComparer(LocationTypeEnum.LeftBottom);
            data.Sort(Comparer1);
            LeftBottom = data[0];

            Comparer1 = new BoxDataLocationComparer(LocationTypeEnum.LeftTop);
            data.Sort(Comparer1);
            LeftTop = data[0];

            Comparer1 = new BoxDataLocationComparer(LocationTypeEnum.RightBottom);
            data.Sort(Comparer1);
            RightBottom = data[0];

            Comparer1 = new BoxDataLocationComparer(LocationTypeEnum.RightTop);
            data.Sort(Comparer1);
            RightTop = data[0];


            // Edges are blended one at a time in the order LeftTop, LeftBottom, RightBottom,
            // RightTop; a failed blend gives Tag.Null without stopping the rest.
            if (IsCreateBlend)
            {
                CreateBlend(LeftTop.Tag, Radius);
                CreateBlend(LeftBottom.Tag, Radius);
                CreateBlend(RightBottom.Tag, Radius);
                CreateBlend(RightTop.Tag, Radius);
            }
        }

        public static Tag CreateBlend(Tag edgeTag, double r)
        {
            try
            {
                // Radii below 0.1 are raised to 0.1 (0.05 becomes 0.1), and the radius goes in as
                // an expression string.
                if (r < 0.1)
                {
                    r = 0.1;
                }
                Tag tag;
                ufs.Modl.CreateBlend(r.ToString(), new Tag[] { edgeTag }, 0, 0, 0, 0.01, out tag);
                return tag;
            }
            catch (Exception)
            {
                // Any failure from NX gives Tag.Null instead of an exception.
                return Tag.Null;
            }

        }

        public void CreateBox()
        {
            Part work = NXOpen.Session.GetSession().Parts.Work;
            Point3d vec3Original = work.WCS.Origin;
            Matrix3x3 m3Originall = work.WCS.CoordinateSystem.Orientation.Element;

            try
            {
                // 先清除上一次创建的RibBase主体
                DelRibBaseBlock_body();

                // The rib frame becomes the WCS before building, because both create helpers map
                // WCS points to absolute coordinates and the block sizes and edge ranking follow
                // WCS axes.
                work.WCS.SetOriginAndMatrix(Data.P3, Data.M3);

                // A CreateType outside these two values builds nothing and leaves RibBase_body_tag
                // as it was.
                if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)
                {
                    // 创建一个长方体筋具实体
                    CreateRectangleBox();
                }
                else if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Circular)
                {
                    // 创建一个圆柱体筋具实体
                    CreateCircularBox();
                }


                // Runs for both shapes.
                SetTranslucency(RibBase_body_tag);
            }
            catch (Exception ex)
            {
                // Failures go only to the debug output, and Main's loop continues.
                System.Diagnostics.Debug.Print(ex.Message);
            }

        }
        /// <summary>
        /// 创建长方体筋具
        /// </summary>
        private void CreateRectangleBox()
        {
            try
            {
                Tag tag;

                // Length runs along the picked face and Width away from it: along WCS X on the
                // Front/Back faces, along WCS Y on the Left/Right ones.
                bool alongX = Data.WcsFaceDir == RibStrengthenSideData.DirectionEnum.Front || Data.WcsFaceDir == RibStrengthenSideData.DirectionEnum.Back;
                double sizeX = alongX ? Data.Length : Data.Width;
                double sizeY = alongX ? Data.Width : Data.Length;
                string[] argsLWH;
                argsLWH = new string[] { sizeX.ToString(), sizeY.ToString(), Data.Height.ToString() };

                // Nullsign makes the block a new body, not united with or subtracted from another.
                FeatureSigns p2 = FeatureSigns.Nullsign;


                // The block stands on the face's bottom centre, centred along the face and growing
                // out of it; for example on a Right face at X 108 with width 4 it spans X 108..112,
                // on a Front face at Y 10 with width 3 it spans Y 7..10.
                double cornerX = Data.SideBtCenPoint.X - (alongX ? sizeX / 2 : Data.WcsFaceDir == RibStrengthenSideData.DirectionEnum.Left ? sizeX : 0);
                // A WcsFaceDir of None falls into the Left/Right branch and is placed like Ritht,
                // with sizeX taken from Width.
                double cornerY = Data.SideBtCenPoint.Y - (alongX ? (Data.WcsFaceDir == RibStrengthenSideData.DirectionEnum.Front ? sizeY : 0) : sizeY / 2);
                double[] point = new double[] { cornerX, cornerY, Data.SideBtCenPoint.Z };
                double[] workPoint = new double[3];
                // CreateBlock1 takes its corner in absolute coordinates, so the WCS corner is
                // mapped first.
                NXOpen.UF.UFSession.GetUFSession().Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, point, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS,
                    workPoint);

                // Sizes go in as strings in X, Y, Z order; Height reads as 2 whenever it was set
                // to 0.1 or less.
                ufs.Modl.CreateBlock1(p2, workPoint, argsLWH, out tag);

                // The body is kept in the field so that CalcData, SetTranslucency and a later
                // CreateElectrodeBlock or DelRibBaseBlock_body act on it.
                ufs.Modl.AskFeatBody(tag, out RibBase_body_tag);

                // 筋具边角圆角处理
                double radius = Convert.ToDouble(Data.Radius);
                // Radius already reads as at least 0.1. The edge ranking in CalcData runs either
                // way, and blending happens only when IsRadius is true.
                CalcData(RibBase_body_tag, radius, Data.IsRadius);

            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
            }

        }
        /// <summary>
        /// 创建圆柱体筋具
        /// </summary>
        private void CreateCircularBox()
        {
            // 对话框上的数据

            try
            {
                FeatureSigns p2 = FeatureSigns.Nullsign;

                // The base centre is the side face's bottom centre itself, with no shift for the
                // diameter, so the axis passes through that point.
                double[] point = new double[] { Data.SideBtCenPoint.X, Data.SideBtCenPoint.Y, Data.SideBtCenPoint.Z };
                double[] workPoint = new double[3];
                NXOpen.UF.UFSession.GetUFSession().Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, point, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS,
                           workPoint);

                // 高
                double Lenth = Convert.ToDouble(Data.Length);
                //直径
                double Diam1 = Convert.ToDouble(Data.Diam);
                Tag tag;
                // The cylinder axis is the Z column of M3, the rib frame's up direction, so it
                // grows up from the face's bottom centre.
                ufs.Modl.CreateCylinder(p2, Tag.Null, workPoint, Convert.ToString(Lenth), Convert.ToString(Diam1), new double[] { Data.M3.Zx, Data.M3.Zy, Data.M3.Zz }, out tag);

                // Width and Height play no part for the cylinder, and its edges are not blended.
                ufs.Modl.AskFeatBody(tag, out RibBase_body_tag);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
            }

        }

        /// <summary>
        /// 设置当前工作部件
        /// </summary>
        /// <param name="display"></param>
        /// <returns></returns>
        public static bool SetWorkPart(Part display)
        {
            // Returns false for a null part, or when OwningPart is null or cannot be read;
            // otherwise it makes the part the work part if it is not already and returns true.
            if (display == null)
            {
                return false;
            }
            try
            {
                var owningPart = display.OwningPart;
                if (owningPart == null)
                    return false;
            }
            catch (Exception)
            {
                return false;
            }

            NXOpen.Session theSession = NXOpen.Session.GetSession();
            if (theSession.Parts.Work != display)
            {
                theSession.Parts.SetWork(display);
            }
            return true;
        }
    }
}
