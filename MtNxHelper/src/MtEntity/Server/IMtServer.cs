using System.Collections.Generic;
using System.ComponentModel;
using MtEntity.Config;
using MtImsLibrary;
using MtImsLibrary.Server;

namespace MtEntity.Server
{
    /// <summary>
    /// The automation server client: uploads the electrode lists and bills, and answers what
    /// was already uploaded. Every call takes the server settings last; the worker, when given,
    /// receives the progress. A Result below 0 means the call failed, with the reason in
    /// ResultInfo.
    /// </summary>
    public interface IMtServer
    {
        /// <summary>
        /// Uploads electrode attributes.
        /// </summary>
        RunResult UpdateElestrodeList(List<ElectrodeAttribute> electrodes, BackgroundWorker worker, AutomationServerConfig server);

        /// <summary>
        /// Uploads electrode coordinate bills.
        /// </summary>
        RunResult UpdateElectrodeCoordinateBill(List<ElectrodeCoordinateBill> bills, BackgroundWorker worker, AutomationServerConfig server);

        /// <summary>
        /// Uploads measuring-point packets.
        /// </summary>
        RunResult UpdateCheckBill(List<CheckDataPacket> packets, BackgroundWorker worker, AutomationServerConfig server);

        /// <summary>
        /// Uploads electrode material bills.
        /// </summary>
        RunResult UpdateElectrodeMaterialBill(List<ElectrodeMaterialBill> bills, BackgroundWorker worker, AutomationServerConfig server);

        /// <summary>
        /// Uploads NC program bills.
        /// </summary>
        RunResult UpdateProgramBill(List<ProgramBillPacket> packets, BackgroundWorker worker, AutomationServerConfig server);

        /// <summary>
        /// Uploads the drawing, model and image files of electrodes.
        /// </summary>
        RunResult UpdateElectrodeGraphicFiles(List<ElectrodeGraphicFiles> files, BackgroundWorker worker, AutomationServerConfig server);

        /// <summary>
        /// Ids of the resources of one type (e.g. "Pole", the electrodes) already demanded for a
        /// mould, in Tags.
        /// </summary>
        RunResult<string> GetMk_MouldResDemandIds(string resType, string mouldId, AutomationServerConfig server);
    }
}
