using NXOpen;
using System;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 编辑电极信息: opens EditElectrodeInformationDialog on electrodes of the work part.
    /// </summary>
    public class EditElectrodeInformation
    {
        /// <summary>
        /// Edits the work part's electrodes (the selected ones when a selection is made).
        /// </summary>
        public static void Main()
        {
            Main(ElectrodeInfoEntrance.GetElectrodeGraphicDatas());
        }

        /// <summary>
        /// Edits the given electrodes. The part's display state is taken before the dialog opens
        /// and restored after it closes, so electrodes blanked by "display separately" show again.
        /// </summary>
        public static void Main(List<ElectrodeInfoData> electrodes)
        {
            var data = new EditElectrodeInformationData
            {
                Electrodes = electrodes,
                OriginalPartState = new Utils.OriginalPartStaus()
            };
            EditElectrodeInformationDialog dialog = null;
            try
            {
                dialog = new EditElectrodeInformationDialog { Data = data };
                dialog.Show();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("EditElectrodeInformation", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                dialog?.Dispose();
                data.OriginalPartState.ToOrigianlState();
            }
        }
    }
}
