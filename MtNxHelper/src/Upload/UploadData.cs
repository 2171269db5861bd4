/*
 * Bundle of the lists UploadManager sends to the server. Each list is optional, and a null list is
 * skipped rather than uploaded.
 */
using MtImsLibrary.Server;
using System.Collections.Generic;

namespace MtNxHelper.Upload
{
    public class UploadData
    {
        public List<ElectrodeCoordinateBill> ElectrodeCoordinates { get; set; }
        public List<MtImsLibrary.ElectrodeAttribute> ElectrodePropertys { get; set; }
        public List<CheckDataPacket> CheckDataPackets { get; set; }
        public List<ElectrodeMaterialBill> ElectrodeMaterialBills { get; set; }
        public List<ProgramBillPacket> ProgramBillPackets { get; set; }
        public List<ElectrodeGraphicFiles> Files { get; set; }
    }
}
