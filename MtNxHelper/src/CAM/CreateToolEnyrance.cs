/*
 * Entry point that opens the create-tool dialog with its tool type preset to standard drill.
 */
using NXOpen;
using NXOpenUI;
using MtEntity.CAM;

namespace MtNxHelper.CAM
{
    public class CreateToolEnyrance
    {
        public static void Main()
        {
            CreateToolDialog toolDialog = new CreateToolDialog();

            toolDialog.ToolType = ToolTypeEnum.StdDrill;



            toolDialog.Show();


        }
    }
}
