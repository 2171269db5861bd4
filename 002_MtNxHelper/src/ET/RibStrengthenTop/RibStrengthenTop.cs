using NXOpen;
using MtNxHelper.Utils;
using NXOpen.UF;

namespace MtNxHelper.ET.RibStrengthenTop
{
    /// <summary>
    /// Lets the user pick bodies one after another and open the rib dialog for each.
    /// </summary>
    public class RibStrengthenTop
    {
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
                return;
            // Loops until the selection is cancelled, so several bodies can be handled in one run.
            while (true)
            {
                Tag select = SelectObjtctTools.SelectObject("选择体", "请选择", SelectObjtctTools.SelectTypeEnum.Body, true);
                // A null tag means the user cancelled the pick, which ends the command.
                if (select == Tag.Null) return;
                RibStrengthenTopData data = new RibStrengthenTopData();
                data.SelectBodyTag = select;
                var dlg = new RibStrengthenTopDialog();
                dlg.Data = data;
                // Body data is read after Data is attached to the dialog but before Show, so the
                // dialog can display it when it opens.
                data.GetBodyData();
                if (dlg.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit) == NXOpen.Selection.Response.Ok)
                {
                    CreateBody(dlg.Data);
                }
            }
        }

        private static void CreateBody(RibStrengthenTopData data)
        {
        }
    }

    /// <summary>
    /// Settings for one rib on one selected body; a new instance is made for each pick.
    /// </summary>
    public class RibStrengthenTopData
    {
        public enum CreateTypeEnum
        {
            Rectangle,
            Circular
        }

        public Tag SelectBodyTag { get; set; }
        public CreateTypeEnum CreateType { get; set; }

        public double Body_L { get; set; }

        public double Body_W { get; set; }

        public double Body_H { get; set; }

        public double Length { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public bool toggleRadius { get; set; }

        public double RoundRadius { get; set; }

        public double Bias_Z { get; set; }

        public void GetBodyData()
        {
        }

        /// <summary>
        /// Session handle used by this data class for UF calls.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();
    }
}
