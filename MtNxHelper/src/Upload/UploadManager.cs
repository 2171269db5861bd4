/*
 * Uploads electrode data to the default automation server on a background thread. The constructor
 * captures the server config. UploadBills builds a fresh BackgroundWorker, registers it with the
 * shared progress manager and starts it with the data. The worker uploads each non-null list in a
 * fixed order, carries on after a failure, and leaves the joined failure messages as its result.
 */
using MtEntity.Config;
using MtEntity.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace MtNxHelper.Upload
{
    public class UploadManager
    {
        public UploadManager()
        {
            server = ConfigData.Config.DefaultAutomationServerConfig;
        }

        /// <summary>
        /// Each call replaces the worker field with a new worker, so the field refers only to the
        /// latest upload.
        /// </summary>
        public void UploadBills(UploadData data)
        {
            InitBackgroundWorker();
            backgroundWorker.RunWorkerAsync(data);
        }

        private BackgroundWorker backgroundWorker;
        private AutomationServerConfig server;

        private void InitBackgroundWorker()
        {
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            PublicForm.ProgressManager.SetBackgroundWorker(backgroundWorker, "Uploading");
        }

        /// <summary>
        /// Runs on a thread-pool thread. The worker taken from sender, not the field, is passed to
        /// every server call, so a later UploadBills cannot redirect this run's calls. The lists
        /// are sent in this order: electrode attributes, coordinates, check packets, material
        /// bills, program bills, graphic files. A negative Result adds a message, and the next list
        /// is still tried.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<string> runResultInfo = new List<string>();
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            // A null argument skips all uploads and leaves the result null.
            if (e.Argument != null)
            {
                MtEntity.RunResult runResult = new MtEntity.RunResult();
                UploadData uploadData = e.Argument as UploadData;
                // An empty list that is not null is still sent.
                if (uploadData.ElectrodePropertys != null)
                {
                    runResult = MtEntity.Server.Server.ServerEntrance.UpdateElestrodeList(uploadData.ElectrodePropertys, backgroundWorker, server);
                    if (runResult.Result < 0)
                    {
                        runResultInfo.Add(Utils.ToolsRes.The_upload_of_the_electrode_BOM_failed + runResult.ResultInfo);
                    }
                }
                if (uploadData.ElectrodeCoordinates != null)
                {
                    runResult = MtEntity.Server.Server.ServerEntrance.UpdateElectrodeCoordinateBill(uploadData.ElectrodeCoordinates, backgroundWorker, server);
                    if (runResult.Result < 0)
                    {
                        runResultInfo.Add(Utils.ToolsRes.The_coordinate_upload_failed + runResult.ResultInfo);
                    }
                }
                if (uploadData.CheckDataPackets != null)
                {
                    runResult = MtEntity.Server.Server.ServerEntrance.UpdateCheckBill(uploadData.CheckDataPackets, backgroundWorker, server);
                    if (runResult.Result < 0)
                    {
                        // The first packet's electrode ID, if there is one, is put in the message.
                        runResultInfo.Add(Utils.ToolsRes.Measurement_point_upload_failed + uploadData.CheckDataPackets.FirstOrDefault()?.Electorde_ID + runResult.ResultInfo);
                    }
                }
                if (uploadData.ElectrodeMaterialBills != null)
                {
                    runResult = MtEntity.Server.Server.ServerEntrance.UpdateElectrodeMaterialBill(uploadData.ElectrodeMaterialBills, backgroundWorker, server);
                    if (runResult.Result < 0)
                    {
                        runResultInfo.Add(Utils.ToolsRes.The_upload_of_the_bill_of_materials_failed + runResult.ResultInfo);
                    }
                }
                if (uploadData.ProgramBillPackets != null)
                {
                    runResult = MtEntity.Server.Server.ServerEntrance.UpdateProgramBill(uploadData.ProgramBillPackets, backgroundWorker, server);
                    if (runResult.Result < 0)
                    {
                        // The first packet's ResId, if there is one, is put in the message.
                        runResultInfo.Add(Utils.ToolsRes.The_NC_program_list_upload_failed + uploadData.ProgramBillPackets.FirstOrDefault()?.ResId + runResult.ResultInfo);
                    }
                }
                if (uploadData.Files != null)
                {
                    runResult = MtEntity.Server.Server.ServerEntrance.UpdateElectrodeGraphicFiles(uploadData.Files, backgroundWorker, server);
                    if (runResult.Result < 0)
                    {
                        runResultInfo.Add(Utils.ToolsRes.The_upload_of_the_graphic_file_failed + runResult.ResultInfo);
                    }
                }
            }
            // The result stays null when every upload succeeded or nothing was sent. Otherwise the
            // messages are joined one per line; for example, two failures give two lines.
            if (runResultInfo.Count > 0)
            {
                e.Result = string.Join(System.Environment.NewLine, runResultInfo);
            }
        }
    }
}
