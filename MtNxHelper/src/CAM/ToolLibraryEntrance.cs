/*
 * Shows ToolLibraryDialog repeatedly until the user cancels or confirms with an Ok result; a
 * column-setting result opens column setup, then the dialog reappears. Any exception ends Main
 * without rethrowing.
 */
using System;
using System.Windows.Forms;
using NXOpen;
using NXOpen.Utilities;
using NXOpen.UF;

namespace MtNxHelper.CAM
{
    public class ToolLibraryEntrance
    {
        public static void Main()
        {
            NXOpen.UF.UFSession ufSession = NXOpen.UF.UFSession.GetUFSession();
            try
            {
                ToolLibraryDialog dialog = new ToolLibraryDialog();

                // Any other response, or an Ok whose result is neither Ok nor ColumnSetting, falls
                // through and shows the dialog again.
                while (true)
                {
                    NXOpen.Selection.Response resp = dialog.Show();

                    // Cancel/關閉
                    if (resp == NXOpen.Selection.Response.Cancel)
                        break;

                    if (resp == NXOpen.Selection.Response.Ok)
                    {
                        if (dialog.ToolLibraryDialogResult == ToolLibraryDialogResultEnum.Ok)
                            break; // 想直接關就 break
                        // If columnManager is null, nothing opens and the dialog just reappears.
                        if (dialog.ToolLibraryDialogResult == ToolLibraryDialogResultEnum.ColumnSetting)
                        {
                            // 不要 break；讓外層迴圈再顯示主對話框
                            dialog.columnManager?.ShowColumnSetupDialog();
                            continue;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
