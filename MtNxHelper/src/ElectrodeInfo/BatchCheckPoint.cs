namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 电极批量程序打点: opens the batch check-point form on the electrodes that have part files.
    /// </summary>
    public class BatchCheckPoint
    {
        public static void Main()
        {
            var ls = ElectrodeInfoEntrance.GetElectrodesPartCreated();
            var part = NXOpen.Session.GetSession().Parts.Work;
            var menu = new BatchCheckPointForm();
            // As in BatchPostProcess, a work part that is not an electrode is the part the form
            // displays again when it closes.
            if (!Utils.PropertyTool.IsElectrode(part))
            {
                menu.MakeElectrodesPart = part;
            }

            menu.TopLevel = true;
            menu.Electrodes = ls;
            menu.Show();
        }
    }
}
