/*
 * Collects the electrodes already created, switches NX into manufacturing with a CAM session, and
 * shows a form listing them; a work part that is not an electrode also gets a planar milling setup
 * and is passed to the form.
 */
namespace MtNxHelper.ElectrodeInfo
{
    public class BatchPostProcess
    {
        public static void Main()
        {
            var ls = ElectrodeInfoEntrance.GetElectrodesPartCreated();
            Utils.NXOpenAPI.NoUI_ToUG_APP_MANUFACTURING();
            // The CAM session has to exist before CreateCamSetup is called on the work part below.
            NXOpen.Session.GetSession().CreateCamSession();
            var part = NXOpen.Session.GetSession().Parts.Work;
            var menu = new BatchPostProcessForm();
            if (!Utils.PropertyTool.IsElectrode(part))
            {
                part.CreateCamSetup("mill_planar");
                menu.MakeElectrodesPart = part;
            }

            menu.TopLevel = true;
            menu.Electrodes = ls;
            menu.Show();
        }
    }
}
