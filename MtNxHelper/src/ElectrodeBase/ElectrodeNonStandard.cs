using MtNxHelper.Utils;
using NXOpen;
using NXOpen.UF;
using System;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// 非标电极: one picked body becomes an electrode through the non-standard dialog, or an
    /// existing electrode body is opened again with its stored attributes (edit).
    /// </summary>
    public class ElectrodeNonStandard
    {
        /// <summary>
        /// Same flow as CreateElectrodeBase.Main: the display part is made the work part, and the
        /// WCS is captured before any dialog runs and restored after each electrode and at the
        /// end. Each pass picks one body; cancelling the pick ends the command.
        /// </summary>
        /// <param name="isEdit">true: only electrodes can be picked, and their attributes fill
        /// the dialog</param>
        public static void Main(bool isEdit = false)
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            Part displayPart = Session.GetSession().Parts.Display;
            if (displayPart.Tag != Session.GetSession().Parts.Work.Tag)
            {
                PubTools.SetWorkPart(displayPart);
            }
            Part partASM = Session.GetSession().Parts.Work;
            Point3d origin = partASM.WCS.CoordinateSystem.Origin;
            Matrix3x3 element = partASM.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                AnalysisSteelElectrodeDataInitrial analysisSteelElectrodeDataInitrial = new AnalysisSteelElectrodeDataInitrial
                {
                    NonStandard = true,
                    IsEdit = isEdit
                };
                if (!analysisSteelElectrodeDataInitrial.GetPartBodys())
                {
                    UI.GetUI().NXMessageBox.Show("GetPartBodys", NXMessageBox.DialogType.Information, ToolsRes.No_steel_parts_shown);
                    return;
                }
                while (true)
                {
                    CreateElectrodeBaseData initData = analysisSteelElectrodeDataInitrial.GetInitData();
                    if (initData == null)
                    {
                        break;
                    }
                    // The non-standard data sizes the base from the picked body itself, as the
                    // conversion of other electrodes does, so InitrialData is not called here.
                    ElectrodeNonStandardData nonStandardData = new ElectrodeNonStandardData { EleData = initData };
                    nonStandardData.Initrial();
                    ElectrodeNonStandardHelper dwgELE = new ElectrodeNonStandardHelper(nonStandardData);
                    if (!ShowElectrodeNonStandardDialog(nonStandardData, dwgELE))
                    {
                        break;
                    }
                    partASM.WCS.SetOriginAndMatrix(origin, element);
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("ElectrodeNonStandard", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                partASM.WCS.SetOriginAndMatrix(origin, element);
            }
        }

        /// <summary>
        /// Shows the dialog again while the OK data fails its checks; a check that only sets
        /// ErrorInformation has it shown first. Any other response discards the preview.
        /// </summary>
        private static bool ShowElectrodeNonStandardDialog(ElectrodeNonStandardData data, ElectrodeNonStandardHelper dwgELE)
        {
            ElectrodeNonStandardDialog electrodeNonStandardDialog = new ElectrodeNonStandardDialog();
            bool result;
            try
            {
                electrodeNonStandardDialog.Data = data.EleData;
                electrodeNonStandardDialog.DataNonSTD = data;
                electrodeNonStandardDialog.DwgElE = dwgELE;
                while (true)
                {
                    Selection.Response response = electrodeNonStandardDialog.Show();
                    if (response == Selection.Response.Ok)
                    {
                        data.EleData.ErrorInformation = string.Empty;
                        if (!data.CheckData())
                        {
                            if (!string.IsNullOrEmpty(data.EleData.ErrorInformation))
                            {
                                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, data.EleData.ErrorInformation);
                            }
                            continue;
                        }
                        if (!dwgELE.CheckElectrodeBase())
                        {
                            continue;
                        }
                        dwgELE.DrawingMain();
                    }
                    else
                    {
                        dwgELE.ClearAllTags();
                    }
                    break;
                }
                result = true;
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("ShowElectrodeNonStandardDialog" + ex.Message);
                result = false;
            }
            finally
            {
                electrodeNonStandardDialog.Dispose();
                data.EleData.OriginalPartState.ToOrigianlState();
            }
            return result;
        }

        /// <summary>
        /// 电极建组: puts the electrode body and its centre point into one group named after the
        /// electrode, with the point on the electrode's layer. The drawing reads the centre point
        /// back from this two-member group.
        /// </summary>
        public static void ElectrodeCreateGroup(Tag eleBody, Tag pointTag, int layer, string electrodeId)
        {
            UFSession ufs = UFSession.GetUFSession();
            ufs.Obj.SetLayer(pointTag, layer);
            Tag[] members = new Tag[] { eleBody, pointTag };
            ufs.Group.CreateGroup(members, members.Length, out Tag groupTag);
            ufs.Obj.SetName(groupTag, electrodeId);
        }
    }
}
