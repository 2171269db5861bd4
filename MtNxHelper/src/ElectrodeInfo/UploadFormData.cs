/*
 * Bundles what the upload form works with: a server configuration and a list of per-electrode
 * views. The list starts empty. Each view pairs one ElectrodeInfoData with four flags that mark
 * whether its coordinate, Stp, check and program data are selected.
 */
using MtEntity.Config;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeInfo
{
    public class UploadFormData
    {
        public AutomationServerConfig server { get; set; }

        public List<UploadElectrodeView> UploadViews { get; set; }

        public UploadFormData()
        {
            UploadViews = new List<UploadElectrodeView>();
        }
    }
    public class UploadElectrodeView
    {
        public bool SelectCoordinate { get; set; }
        public bool SelectStp { get; set; }
        public bool SelectCheck { get; set; }
        public bool SelectProgram { get; set; }
        public ElectrodeInfoData Data { get; set; }
        public UploadElectrodeView(ElectrodeInfoData data)
        {
            Data = data;
        }
    }
}
