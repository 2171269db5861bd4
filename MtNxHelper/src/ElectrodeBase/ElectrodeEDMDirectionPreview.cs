/*
 * Previews where the electrode bodies and their fixture, extension rod and EDM head end up at the
 * discharge retract offset, and checks those bodies against the steel bodies for interference. The
 * constructor wires an ElectrodeFixtureGraphic to the same FixtureData, and DwgFixtureBlock draws
 * or removes that fixture stack and reports each part that hits steel. SideDistanceIsInterfere
 * drives the preview. With preview on and no copies yet, it calls CpoyNewTag to copy the bodies to
 * the offset point. Later calls use MoveTag to shift those copies, and turning preview off deletes
 * them. CopyEleBlocks and CurPoint carry the copies and their last target point between calls.
 */
using DocumentFormat.OpenXml.Math;
using MtEntity.Config;
using MtNxHelper.ElectrodeBase;
using MtNxHelper.ElectrodeTools;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using System;
using System.Collections.Generic; 

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// 电极放电退刀方向预览
    /// </summary>
    public class ElectrodeEDMDirectionPreview
    {
        /// <summary>
        /// 计算数据
        /// </summary>
        private ElectrodeRetreatDirectionData Data;
        /// <summary>
        /// 电极
        /// </summary>
        private List<Tag> _TmpEleBlocks;
        /// <summary>
        /// 记录电极当前位置
        /// </summary>
        private double[] CurPoint;

        private ElectrodeFixtureGraphic _FixtureGraphic;
        /// <summary>
        /// 加工电极体
        /// </summary>
        public List<Tag> TmpEleBlocks
        {
            get { return _TmpEleBlocks; }
            set
            {
                // A new list replaces the stored one only when there is no stored list yet or at
                // least one of its items is missing from the stored list. For example, stored {A,
                // B} with new {A} keeps {A, B}, while new {A, C} replaces it. An empty new list
                // leaves an existing stored list as it is.
                bool vs = true;
                List<Tag> vs1 = value;
                foreach (var item in value)
                {
                    if (_TmpEleBlocks == null || !_TmpEleBlocks.Contains(item))
                    {
                        vs = false;
                    }
                }
                if (_TmpEleBlocks == null || !vs)
                {
                    // Replacing the list deletes the existing copies, so the next preview call
                    // copies the new bodies instead of moving old copies.
                    _TmpEleBlocks = value;
                    DelTmpEleBlocks();
                }

            }
        }

        /// <summary>
        /// 模架图形
        /// </summary>
        public ElectrodeFixtureGraphic FixtureGraphic
        {
            get { return _FixtureGraphic; }

        }

        /// <summary>
        /// 绘图的电极体
        /// </summary>
        List<Tag> CopyEleBlocks = new List<Tag>();

        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

        /// <summary>
        /// 创建电极退刀方向预览类
        /// </summary>
        /// <param name="data"></param>
        public ElectrodeEDMDirectionPreview(ElectrodeRetreatDirectionData data)
        {
            Data = data;
            // FixtureData is shared with the graphic, so the tags it draws are the same ones
            // CpoyNewTag copies and DwgFixtureBlock checks.
            _FixtureGraphic = new ElectrodeFixtureGraphic( Data.BaseLength,Data.BaseWidth, Data.FixtureData, Data.EleLayer);
        }

        /// <summary>
        /// 电极放电退刀方向预览到侧面间隔
        /// </summary>
        public bool SideDistanceIsInterfere()
        {
            // Below 0.1 no preview work happens, and copies already drawn stay where they are.
            if (Data.ProcessingRetractDistance < 0.1 )
            {
                return false;
            }
            else
            {
                if (!Data.IsPreviewDischargeRetractDirection)
                    DelTmpEleBlocks();
                else if (CopyEleBlocks.Count == 0)
                    CpoyNewTag();
                else
                    MoveTag();
                // True is returned for any distance of 0.1 or more, whether or not the copy or
                // move succeeded or found interference.
                return true;
            }
        }

        /// <summary>
        /// 绘制模架电极夹
        /// </summary>
        public void DwgFixtureBlock(bool IsDwg)
        {
            FixtureGraphic.DwgClampingBlock(IsDwg, Data.FixtureCentetPoint);
            // Interference is checked only when drawing. A part whose tag is Tag.Null gives no
            // message, and each part that interferes shows its own message.
            if(IsDwg)
            {
                if (IsInterfereSteel(Data.FixtureData.FixtureTag))
                    UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Error, NXMessageBox.DialogType.Error, Utils.ToolsRes.The_fixture_interferes);
                if (IsInterfereSteel(Data.FixtureData.LongPoleTag))
                    UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Error, NXMessageBox.DialogType.Error, Utils.ToolsRes.The_extension_rod_interferes);
                if (IsInterfereSteel(Data.FixtureData.EDMHeadTag))
                    UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Error, NXMessageBox.DialogType.Error, Utils.ToolsRes.EDM_spindle_has_interference);
            }
        }

        #region 侧向放电退刀方向
        /// <summary>
        /// 绘制侧向放电退刀方向
        /// </summary>
        private bool CpoyNewTag()
        {

            try
            {

                double[] points = Data.GetOffsetPoint();
                if (points == null)
                {
                    return false;
                }

                if (TmpEleBlocks == null || TmpEleBlocks.Count == 0)
                {
                    return false;
                }
                // The electrode bodies and whichever fixture parts exist are copied together, so
                // they move as one group in the preview.
                List<Tag> tags = new List<Tag>();
                tags.AddRange(TmpEleBlocks);


                if (Data.FixtureData.FixtureTag != Tag.Null) tags.Add(Data.FixtureData.FixtureTag); //模架
                if (Data.FixtureData.LongPoleTag != Tag.Null) tags.Add(Data.FixtureData.LongPoleTag); //加长杆
                if (Data.FixtureData.EDMHeadTag != Tag.Null) tags.Add(Data.FixtureData.EDMHeadTag); //EDM头


                // CurPoint starts at the origin and is passed as the source point, with the offset
                // point as the target, in copy mode. Afterwards it holds that target, so MoveTag
                // passes it as the source of the next move.
                CurPoint = new double[3];
                List<Tag> copytags = BodyTools.MoveBodytags(tags, CurPoint, points, 0, TransformObject.TransTypeEnum.copy);
                if (copytags != null)
                {
                    CopyEleBlocks.AddRange(copytags);

                    foreach (var item in copytags)
                    {
                        int ts = 0;
                        ufs.Obj.AskTranslucency(item, out ts);
                        // Copies below 50 translucency are set to 70; copies already at 50 or more
                        // keep their value.
                        if (ts < 50)
                        {
                            ufs.Obj.SetTranslucency(item, 70);
                        }
                    }

                }
                CurPoint = points;

                if (CopyEleBlocks.Count == 0)
                {
                    return false;
                }
                // Sets Data.IsEDMDirectionInterfere from the new copies and may show the
                // interference message.
                CheckCopyBodys();
            }
            catch (Exception ex)
            {
                // On any failure the copies are discarded, so the next call starts again through
                // CpoyNewTag.
                DelTmpEleBlocks();
            }
            return false;
        }

        /// <summary>
        /// 移动
        /// </summary>
        private bool MoveTag()
        {
            try
            {
                double[] points = Data.GetOffsetPoint();
                if (points == null)
                {
                    // Without an offset point the copies are removed, which makes the next call
                    // copy afresh.
                    DelTmpEleBlocks();
                    return false;
                }

                List<Tag> moveBodys = BodyTools.MoveBodytags(CopyEleBlocks, CurPoint, points, 0, TransformObject.TransTypeEnum.move);
                CurPoint = points;
                CheckCopyBodys();
            }
            catch (Exception ex)
            {
                DelTmpEleBlocks();
            }
            return true;
        }
        /// <summary>
        /// 电极发干涉到的状态
        /// </summary> 
        private void CheckCopyBodys()
        {

            // Data.IsEDMDirectionInterfere is rewritten for each copy until the first hit, so it
            // ends true if any copy interferes and false otherwise. With no copies it is left
            // unchanged, and at most one message is shown per check.
            bool isTrue = false;
            foreach (var item in CopyEleBlocks)
            {
                isTrue = IsInterfereSteel(item);
                Data.IsEDMDirectionInterfere = isTrue;
                if (isTrue)
                {
                    break;
                }
            }
            if (isTrue)
            {
                UI.GetUI().NXMessageBox.Show(Utils.ToolsRes.Error, NXMessageBox.DialogType.Error, Utils.ToolsRes.Electrode_retraction_distance_interference);
            }
        }



        /// <summary>
        /// 是否干涉
        /// </summary>
        /// <param name="eleBody"></param>
        private bool IsInterfereSteel(Tag eleBody)
        {
            try
            {
                // Returns true at the first steel body that interferes with the given body.
                // Tag.Null, an empty SteelBodyTags or any exception yields false.
                if (eleBody == Tag.Null)
                    return false;
                foreach (var stTag in Data.SteelBodyTags)
                {
                    int[] vs = new int[1];
                    // One result is written for the single body passed in; only a value of 1
                    // counts as interference here.
                    ufs.Modl.CheckInterference(stTag, 1, new Tag[] { eleBody }, vs);
                    if (vs[0] == 1)
                        return true;
                }

            }
            catch (Exception ex)
            {
            }
            return false;
        }
        /// <summary>
        /// 清除临时电极体
        /// </summary>
        public void DelTmpEleBlocks()
        {
            // Each deletion is tried on its own, so a failing one does not stop the rest. The list
            // is always cleared, which sends the next preview through CpoyNewTag; the source
            // bodies in TmpEleBlocks are not touched.
            foreach (var item in CopyEleBlocks)
            {
                try
                {
                    ufs.Obj.DeleteObject(item);
                }
                catch (Exception ex)
                {
                }
            }
            CopyEleBlocks.Clear();
        }

        #endregion


    }
} 
