/*
 * Runs the whole conversion command. It asks for an attribute type, lets the user pick electrode
 * bodies, then shows the electrode list dialog in a loop until the user cancels or ToConvert
 * returns true. The dialog and this method share one OtherElectrodeAttributeToLanrelorData
 * instance, which holds the same OriginalPartStaus object. Any edits the data makes to that
 * object's layer lists therefore reach the ToOrigianlState call in the finally block.
 */
using MtDialog;
using MtEntity;
using MtImsLibrary;
using MtNxHelper.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
using MtNxHelper.Utils;
using System;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// 读取其他属性的电极
    /// </summary>
    public class FromOtherElectrode
    {
        public static void Main()
        {
            OriginalPartStaus original = new OriginalPartStaus();
            OtherElectrodeAttributeToLanrelorDialog dlg = new OtherElectrodeAttributeToLanrelorDialog();
            try
            {
                OtherElectrodeAttributeToLanrelorData data = new OtherElectrodeAttributeToLanrelorData();
                data.OriginalPartState = original;
                dlg.Data = data;

                OtherElectrodeAttributeTypeDialog dlgAttributeType = new OtherElectrodeAttributeTypeDialog();
                // Cancelling the type dialog returns before any selection, and the finally block
                // still disposes the list dialog and calls ToOrigianlState.
                if (dlgAttributeType.Show() != NXOpen.Selection.Response.Ok)
                {
                    return;
                }
                else
                {
                    data.OtherAttributeTypeToLanrelor = dlgAttributeType.OtherAttributeTypeToLanrelor;
                }
                data.AnalysisElectrodeDataInitrial.OtherAttributeTypeToLanrelor = dlgAttributeType.OtherAttributeTypeToLanrelor;
                data.AddSelectBody();
                while (true)
                {
                    if (dlg.Show() != NXOpen.Selection.Response.Ok)
                    {
                        break;
                    }
                    // With type None, CheckProperty flags every record as lacking the attribute,
                    // so a message is shown and the dialog reappears instead of converting.
                    if (data.OtherAttributeTypeToLanrelor == OtherAttributeTypeToLanrelorEnum.None)
                    {
                        NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, OtherElectrodeAttributeToLanrelorRes.Please_select_the_attribute_type);
                    }
                    else if (data.ToConvert())
                    {
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("From other electrode", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                dlg?.Dispose();
                original?.ToOrigianlState();
            }
        }
    }
}
