/*
 * Holds the values edited in the electrode check-point dialog and forwards each action to the
 * ElectordeCheckPointPart it was built with, which owns the faces, points and pins. The
 * constructor copies pin names, config, craft type and tolerances from the part. Edited tolerances
 * and craft type reach the part only when UpdateTolerance or UpdateCraftType is called. The manual
 * add methods find the picked point's face, build FaceData from it and hand coordinates to the
 * part. CurShowCheckPin keeps at most one pin visible between ShowCheckPin and HideCheckPin.
 * CheckData gates final acceptance and passes the UpLoad flag on.
 */
using MtEntity.Config;
using MtImsLibrary;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeCheckPoint
{
    /// <summary>
    /// 电极检测点设置数据
    /// </summary>
    public class ElectrodeCheckPointData
    {
        //获取检查电极对象
        public ElectordeCheckPointPart CheckPart { get; set; }
        /// <summary>
        /// 检测工艺类型
        /// </summary>
        public CheckPointCraftTypeEnum CheckCraftType { get; set; } = CheckPointCraftTypeEnum.对刀;
        /// <summary>
        /// 上限公差
        /// </summary>
        public double ToleranceMax { get; set; }
        /// <summary>
        /// 下限公差
        /// </summary>
        public double ToleranceMin { get; set; }
        /// <summary>
        /// 是否保存PMI点
        /// </summary>
        public bool IsSavePmiPoint { get; set; }

        /// <summary>
        /// 上传标识
        /// </summary>
        public bool UpLoad { get; set; } = false;
        /// <summary>
        /// 电极允许的检测点配置
        /// </summary>
        public ElectrodeCheckPointTemplate CheckPointConfig { get; set; }
        /// <summary>
        /// 可以用的检测针
        /// </summary>
        public List<string> CheckPinNames { get; set; }
        /// <summary> 当前显示检测针 </summary>
        CheckPinData CurShowCheckPin { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ElectrodeCheckPointData(ElectordeCheckPointPart checkPart)
        {
            // The part is read at once for its initial values, so it must not be null, and the
            // dialog starts from what the part already holds.
            CheckPart = checkPart;
            CheckPinNames = CheckPart.AllCheckPinNames;
            CheckPointConfig = CheckPart.CheckPointConfig;
            CheckCraftType = CheckPart.CheckCraftType;
            ToleranceMax = CheckPart.UpperTolerance;
            ToleranceMin = CheckPart.LowerTolerance;
        }
        /// <summary>
        /// 显示检测针
        /// </summary>
        public void ShowCheckPin(ViewCheckPoint pointData)
        {
            // With no pin assigned, the call returns before hiding, so any pin already shown stays
            // visible.
            if (pointData.CheckPin == null)
                return;

            // The previous pin is hidden before the interference test, so a rejected point leaves
            // no pin on screen.
            HideCheckPin();
            // Interference is tested at the point's own retreat distance, converted to decimal for
            // the part's check, before the pin is moved.
            if (CheckPart.CheckInterference(pointData, pointData.CheckPin, (decimal)pointData.RetreatDistance))
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Current_measurement_point_interference);
                return;
            }
            CheckPart.MoveCheckPin(pointData, pointData.CheckPin);
            pointData.CheckPin.Show();
            // The pin is recorded only after it is shown, so the next HideCheckPin hides exactly
            // this one.
            CurShowCheckPin = pointData.CheckPin;
        }
        /// <summary>
        /// 隐藏检测针
        /// </summary>
        public void HideCheckPin()
        {
            // Calling this with nothing shown is harmless, and the reference is cleared either
            // way.
            if (CurShowCheckPin != null)
                CurShowCheckPin.Hide();
            CurShowCheckPin = null;
        }
        /// <summary>
        /// 更改检测针组
        /// </summary>
        public void ChangePin()
        {
            CheckPart.SetCurPinGroup();
        }
        /// <summary>
        /// 更新公差
        /// </summary>
        public void UpdateTolerance()
        {
            // The tolerance pair is written to three places: the electrode attribute, the part's
            // own fields, and every shape point already in ElectrodeShapePoints.
            CheckPart.EleAttribute.Tolerance_Maximum = ToleranceMax;
            CheckPart.EleAttribute.Tolerance_Minimum = ToleranceMin;

            CheckPart.UpperTolerance = ToleranceMax;
            CheckPart.LowerTolerance = ToleranceMin;
            foreach (var item in CheckPart.ElectrodeShapePoints)
            {
                item.ToleranceMax = ToleranceMax;
                item.ToleranceMin = ToleranceMin;
            }
        }
        /// <summary>
        /// 更新检测工艺类型
        /// </summary>
        public void UpdateCraftType()
        {
            // Only the craft type is pushed; tolerances need a separate UpdateTolerance call.
            CheckPart.CheckCraftType = CheckCraftType;
        }
        /// <summary>
        /// 手工添加型面点
        /// </summary>
        /// <param name="point">选择的点</param>
        /// <returns>返回添加后的测试点</returns>
        public ViewCheckPoint ManualAddShapeFacePoint(Point point)
        {
            // Null is returned when the point lies on none of the part's faces, and callers must
            // handle that.
            Face face = GetPointFace(point);
            if (face == null)
                return null;

            var faceData = new FaceData(face.Tag);
            var p = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            // Shape points keep the absolute coordinates and take their vector from the face,
            // unlike the datum adds below, which convert to WCS first.
            var vector = CheckPart.GetVector(face.Tag, point);
            return CheckPart.ManualAddShapeFacePoint(p, faceData, vector);
        }
        /// <summary>
        /// 手工添加基准面点
        /// </summary>
        /// <param name="point">选择的点</param>
        /// <returns>返回添加后的测试点</returns>
        public ViewCheckPoint ManualAddDatumPlanePoint(Point point)
        {
            Face face = GetPointFace(point);
            if (face == null)
                return null;

            var faceData = new FaceData(face.Tag);
            var oriWCSP = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            // The point is converted to WCS first because GetDriectionName chooses its label from
            // WCS coordinates.
            var wcsp = CalcTools.GetWCSPoint(oriWCSP);
            var direction = GetDriectionName(wcsp, faceData);
            return CheckPart.AddPointToDatumPlane(wcsp, faceData, direction);
        }

        /// <summary>
        /// 手工添加基准侧点
        /// </summary>
        /// <param name="point">选择的点</param>
        /// <returns>返回添加后的测试点</returns>
        public ViewCheckPoint ManualAddDatumSidePoint(Point point)
        {
            Face face = GetPointFace(point);
            if (face == null)
                return null;

            var faceData = new FaceData(face.Tag);
            var oriWCSP = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            var wcsp = CalcTools.GetWCSPoint(oriWCSP);
            var direction = GetDriectionName(wcsp, faceData);
            // The steps match ManualAddDatumPlanePoint, but the result goes to the datum face set
            // instead of the datum plane.
            return CheckPart.AddPointToDatumFace(wcsp, faceData, direction);
        }

        /// <summary>
        /// 手工添加EDMZ点
        /// </summary>
        public ViewCheckPoint ManualAddDatumPlaneEDMZPoint(Point point)
        {
            Face face = GetPointFace(point);
            if (face == null)
                return null;

            var faceData = new FaceData(face.Tag);
            var oriWCSP = new double[] { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
            var wcsp = CalcTools.GetWCSPoint(oriWCSP);
            // EDMZ points need no direction label, so only the WCS point and face are passed.
            return CheckPart.AddEDMZPointToDatumPlane(wcsp, faceData);
        }
        /// <summary>
        /// Chooses an axis label from the face normal and the point's position. For a face whose
        /// normal rounds to +Z, the sign of the larger horizontal coordinate decides: (30, -5)
        /// gives "X" and (5, -30) gives "-Y". For other faces the normal alone decides, checking Y
        /// before X: a normal of (0, -1, 0) gives "-Y". Rounding to 5 decimals lets values such as
        /// 0.9999999 count as 1.
        /// </summary>
        string GetDriectionName(double[] wcsp, FaceData faceData)
        {
            // When |x| equals |y|, the else branch is taken, so a +Z face labels the point by the
            // sign of Y.
            if (System.Math.Abs(wcsp[0]) > System.Math.Abs(wcsp[1]))
            {
                if (System.Math.Round(faceData.Direction[2], 5) == 1)
                {
                    if (wcsp[0] > 0)
                        return "X";
                    else
                        return "-X";
                }
                if (System.Math.Round(faceData.Direction[1], 5) == 1)
                {
                    return "Y";
                }
                if (System.Math.Round(faceData.Direction[1], 5) == -1)
                {
                    return "-Y";
                }

                if (System.Math.Round(faceData.Direction[0], 5) == 1)
                {
                    return "X";
                }
                if (System.Math.Round(faceData.Direction[0], 5) == -1)
                {
                    return "-X";
                }
            }
            else
            {
                if (System.Math.Round(faceData.Direction[2], 5) == 1)
                {
                    if (wcsp[1] > 0)
                        return "Y";
                    else
                        return "-Y";
                }
                if (System.Math.Round(faceData.Direction[1], 5) == 1)
                {
                    return "Y";
                }
                if (System.Math.Round(faceData.Direction[1], 5) == -1)
                {
                    return "-Y";
                }

                if (System.Math.Round(faceData.Direction[0], 5) == 1)
                {
                    return "X";
                }
                if (System.Math.Round(faceData.Direction[0], 5) == -1)
                {
                    return "-X";
                }
            }
            // An empty label results when the normal is not +Z, ±Y or ±X, for example a slanted
            // face or one facing -Z.
            return "";
        }
        /// <summary>
        /// 获取点所在的面
        /// </summary>
        /// <param name="point">选择点</param>
        /// <returns>点所在的面</returns>
        Face GetPointFace(Point point)
        {
            // The faces are searched in AllFaces order and the first one within 0.01 is returned,
            // so a point on an edge shared by two faces takes the earlier face.
            var tag = point.Tag;
            foreach (var face in CheckPart.AllFaces)
            {
                var dis = CalcTools.GetDist(face.Tag, tag);
                if (dis <= 0.01)
                    return face;
            }
            return null;
        }
        /// <summary>
        /// 删除测试点
        /// </summary>
        /// <param name="viewCheckPoint">测试点</param>
        public void DelPoint(ViewCheckPoint viewCheckPoint)
        {
            // Removal is left entirely to the part.
            CheckPart.DelPoint(viewCheckPoint);
        }

        /// <summary>
        /// Which tag set is searched depends on IsVectorZ: DatumPlaneTags when it is true,
        /// DatumPlaneZTags otherwise.
        /// </summary>
        public bool DatumPlaneExist(Tag tag)
        {
            if (CheckPart.IsVectorZ)
            {
                if (CheckPart.DatumPlaneTags.Contains(tag))
                    return true;
            }
            else
            {
                if (CheckPart.DatumPlaneZTags.Contains(tag))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// DatumFaceTags is searched when IsVectorZ is true, DatumFaceXYTags otherwise.
        /// </summary>
        public bool DatumSideExist(Tag tag)
        {
            if (CheckPart.IsVectorZ)
            {
                if (CheckPart.DatumFaceTags.Contains(tag))
                    return true;
            }
            else
            {
                if (CheckPart.DatumFaceXYTags.Contains(tag))
                    return true;
            }
            return false;
        }

        public bool ShapeFaceExist(Face face1)
        {
            return CheckPart.ShapeFaces.Contains(face1);
        }

        public bool PointTagExist(Tag tag)
        {
            return CheckPart.PointTags.Contains(tag);
        }
        /// <summary>
        /// 将面设置为原始颜色
        /// </summary>
        public void FaceColorToOriginal()
        {
            CheckPart.FaceColorToOriginal();
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // An empty shape point list needs the user to confirm, and any answer other than 1
            // cancels the check.
            if(CheckPart.ElectrodeShapePoints.Count == 0)
            {
                if (UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Question, ToolsRes.The_shape_surface_has_no_points_selected_Continue) != 1)
                {
                    return false;
                }
            }
            // When the part's sort check fails, its own PromptInfoation text is shown and the
            // check fails.
            if (!CheckPart.CheckDataSort())
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, CheckPart.PromptInfoation);
                return false;
            }

            // These two steps run only after both checks pass, so a cancelled check leaves the
            // part's upload flag unchanged.
            CheckPart.WithoutFixtureAddShapeFacePoint();
            CheckPart.UpLoad = UpLoad;
            return true;
        }
    }
}
