/*
 * Entry point for the electrode body command: it stops when no work part exists, and otherwise
 * shows CreateElectrodeBodyDialog and does nothing further after OK.
 */
using NXOpen;

namespace MtNxHelper.ElectrodeTools
{
    public class CreateElectrodeBody
    {

        public static void Main()
        {
            if (!Utils.PubTools.CheckWorkPrtExist())
            {
                return;
            }

            CreateElectrodeBodyDialog self = new CreateElectrodeBodyDialog();
            var dialogMode = default(NXOpen.BlockStyler.BlockDialog.DialogMode);
            if (self.Show(dialogMode) == Selection.Response.Ok)
            {
            }

        }

    }
}
