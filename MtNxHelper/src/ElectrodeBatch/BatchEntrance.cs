/*
 * Entry points for three electrode batch commands, each of which opens a dialog. The renumber and
 * rename commands give their dialog a fresh data object. They then keep showing it until OK is
 * pressed with data that passes VerifyData, or until any other response cancels. The rename runs
 * only after the dialog has closed, and any exception is reported in an error box. The rename
 * command first loads the displayed part and its electrode graphic data into the data object.
 */
using MtNxHelper.ElectrodeInfo;
using NXOpen;
using static NXOpen.BlockStyler.BlockDialog;
using NXOpen.Selection;
using System;

namespace MtNxHelper.ElectrodeBatch
{
    public class BatchEntrance
    {

        /// <summary>
        /// The mirror dialog receives no data object and gets no follow-up step here, so all of its
        /// work happens inside Show.
        /// </summary>
        public static void MirrorElectrodeMain()
        {
            var dialog = new MirrorElectrodeDialog();
            dialog.Show();
        }



        public static void BatchModifyElectrodeNumberMain()
        {
            var dialog = new BatchModifyElectrodeNumberDialog();
            dialog.Data = new BatchModifyElectrodeNumberData();
            bool change = false;
            // If OK is pressed but VerifyData fails, the dialog is shown again with its input
            // kept, so an empty preview cannot close it. Any other response leaves the loop
            // without renaming.
            while (true)
            {
                var responder = dialog.Show();
                if (responder == Response.Ok)
                {
                    if (dialog.Data.VerifyData())
                    {
                        change = true;
                        break;
                    }
                }
                else
                {
                    break;
                }

            }
            if (change)
            {
                // A failure during renaming is shown with the full exception text and does not
                // propagate to the caller.
                try
                {
                    dialog.Data.ToRename();
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show("Go To Rename", NXMessageBox.DialogType.Error, ex.ToString());
                }
            }
        }

        public static void ElectrodeRenameMain()
        {
            var dialog = new ElectrodeRenameDialog();
            dialog.Data = new ElectrodeRenameData();
            // Only the display part is added, so the rename dialog starts with a single part
            // entry.
            var pd = new RenamePartData(Session.GetSession().Parts.Display);
            pd.Electrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas();
            dialog.Data.PartDatas.Add(pd);

            bool change = false;
            while (true)
            {
                var responder = dialog.Show();
                if (responder == Response.Ok)
                {
                    if (dialog.Data.VerifyData())
                    {
                        change = true;
                        break;
                    }
                }
                else
                {
                    break;
                }

            }
            if (change)
            {
                try
                {
                    dialog.Data.ToRename();
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show("Go To Rename", NXMessageBox.DialogType.Error, ex.ToString());
                }
            }
        }
    }
}
