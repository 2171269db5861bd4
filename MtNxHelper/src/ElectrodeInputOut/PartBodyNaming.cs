/*
 * Main opens the body naming dialog filled with the bodies from
 * ElectrodeInfoEntrance.GetPartBodys, then calls SetBodyHighlight(false) after Show;
 * PartBodyNamingData holds a list of bodies and a list of names.
 */
using MtNxHelper.ElectrodeInfo;
using NXOpen;
using NXOpen.BlockStyler;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeInputOut
{
    public class PartBodyNaming
    {
        public static void Main()
        {
            PartBodyNamingDialog partBodyNamingDialog = new PartBodyNamingDialog();
            partBodyNamingDialog.Data = ElectrodeInfoEntrance.GetPartBodys();
            partBodyNamingDialog.Show();
            partBodyNamingDialog.SetBodyHighlight(false);
        }
    }
    public class PartBodyNamingData
    {
        public List<Body> Bodys { get; set; } = new List<Body>();
        public List<string> BodysName { get; set; } = new List<string>();
    }
}
