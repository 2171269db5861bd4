using NXOpen;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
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

        /// <summary>
        /// Builds the rib standing on the centre of the body's top (WCS), raised by Bias_Z: a block
        /// Length x Width x Height with its four upright edges rounded when toggleRadius is on, or a
        /// cylinder of diameter Length and height Height.
        /// </summary>
        private static void CreateBody(RibStrengthenTopData data)
        {
            DetailedBox box = new DetailedBox(data.SelectBodyTag);
            double[] topCenter = { box.WcsMinX + box.WcsLength / 2, box.WcsMinY + box.WcsWidth / 2, box.WcsMaxZ + data.Bias_Z };
            if (data.CreateType == RibStrengthenTopData.CreateTypeEnum.Circular)
            {
                BodyTools.CreateCylinder(topCenter, data.Length, data.Height);
                return;
            }
            Tag rib = BodyTools.CreateBlock(topCenter, data.Length, data.Width, data.Height);
            if (data.toggleRadius && rib != Tag.Null && BodyTools.GetBodyByVerticalEdges(rib, out var edges))
            {
                UFSession.GetUFSession().Modl.CreateBlend(data.RoundRadius.ToString(), edges.ToArray(), 0, 0, 0, 0.01, out Tag blend);
            }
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

        /// <summary>
        /// Reads the body's size along the WCS and proposes a rib as the side-rib analysis does: as
        /// long as the body, 4 wider across its thinner side, 2 high.
        /// </summary>
        public void GetBodyData()
        {
            DetailedBox box = new DetailedBox(SelectBodyTag);
            Body_L = box.WcsLength;
            Body_W = box.WcsWidth;
            Body_H = box.WcsHeight;
            Length = Body_W > Body_L ? Body_L + 4 : Body_L;
            Width = Body_W > Body_L ? Body_W : Body_W + 4;
            Height = 2;
        }

        /// <summary>
        /// Session handle used by this data class for UF calls.
        /// </summary>
        private UFSession ufs = UFSession.GetUFSession();
    }
}
