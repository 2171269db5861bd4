/*
 * Entry points for the coordinate management dialog. GetCurCoordinate sets the selection name
 * before Show and returns the dialog's CurrentCoordinate after it closes.
 */
namespace MtNxHelper.ElectrodeInputOut
{
    using NXOpen;

    public class CoordinateManagement
    {
        public static void Main()
        {
            var dialog = new CoordinateManagementDialog();
            dialog.Show();
        }

        public static CartesianCoordinateSystem GetCurCoordinate(string selectName)
        {
            var dialog = new CoordinateManagementDialog();
            dialog.SelectName = selectName;
            dialog.Show();
            return dialog.CurrentCoordinate;
        }
    }
}
