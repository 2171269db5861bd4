// Stand-in for the maker's server client (MtServerInterfaceV9): a server that keeps what is
// uploaded to it in local files and answers queries from them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using MtEntity;
using MtEntity.Config;
using MtEntity.Server;
using MtImsLibrary;
using MtImsLibrary.Server;

namespace MtServerInterfaceV9
{
    /// <summary>
    /// Keeps each kind of uploaded list in one DataContract XML file, named after the item type,
    /// in the folder that AutomationServerConfig.LocalServerFolder names (relative to the
    /// application folder). An upload replaces the stored items that have the same key and adds
    /// the others.
    /// </summary>
    public class LocalServer : IMtServer
    {
        /// <summary>
        /// Uploads run on background workers; one store operation at a time.
        /// </summary>
        private static readonly object storeLock = new object();

        public RunResult UpdateElestrodeList(List<ElectrodeAttribute> electrodes, BackgroundWorker worker, AutomationServerConfig server)
        {
            return Store(electrodes, e => e.Mould_ID + "/" + e.Electorde_ID, worker, server);
        }

        public RunResult UpdateElectrodeCoordinateBill(List<ElectrodeCoordinateBill> bills, BackgroundWorker worker, AutomationServerConfig server)
        {
            return Store(bills, b => b.Electorde_ID, worker, server);
        }

        public RunResult UpdateCheckBill(List<CheckDataPacket> packets, BackgroundWorker worker, AutomationServerConfig server)
        {
            return Store(packets, p => p.Electorde_ID, worker, server);
        }

        public RunResult UpdateElectrodeMaterialBill(List<ElectrodeMaterialBill> bills, BackgroundWorker worker, AutomationServerConfig server)
        {
            return Store(bills, b => b.Mould_ID + "/" + b.OrderNumber, worker, server);
        }

        public RunResult UpdateProgramBill(List<ProgramBillPacket> packets, BackgroundWorker worker, AutomationServerConfig server)
        {
            return Store(packets, p => p.ResId, worker, server);
        }

        public RunResult UpdateElectrodeGraphicFiles(List<ElectrodeGraphicFiles> files, BackgroundWorker worker, AutomationServerConfig server)
        {
            return Store(files, f => f.Electorde_ID, worker, server);
        }

        /// <summary>
        /// For "Pole" (electrodes), the ids of the electrodes in the material bills stored for the
        /// mould; other resource types have no stored demand and give no ids.
        /// </summary>
        public RunResult<string> GetMk_MouldResDemandIds(string resType, string mouldId, AutomationServerConfig server)
        {
            try
            {
                var result = new RunResult<string>();
                if (resType == "Pole")
                {
                    lock (storeLock)
                    {
                        result.Tags = Load<ElectrodeMaterialBill>(server)
                            .Where(b => b.Mould_ID == mouldId)
                            .SelectMany(b => b.Electrodes)
                            .Select(e => e.Electorde_ID)
                            .Distinct()
                            .ToList();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                return new RunResult<string>(-1, ex.Message);
            }
        }

        private static RunResult Store<T>(List<T> items, Func<T, string> key, BackgroundWorker worker, AutomationServerConfig server)
        {
            try
            {
                lock (storeLock)
                {
                    List<T> stored = Load<T>(server);
                    foreach (T item in items)
                    {
                        stored.RemoveAll(s => key(s) == key(item));
                        stored.Add(item);
                    }
                    string path = GetFilePath<T>(server);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (var writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true }))
                    {
                        GetSerializer<T>().WriteObject(writer, stored);
                    }
                }
                string info = $"{items.Count} {typeof(T).Name}";
                if (worker != null && worker.WorkerReportsProgress)
                {
                    worker.ReportProgress(100, info);
                }
                return new RunResult(0, info);
            }
            catch (Exception ex)
            {
                return new RunResult(-1, ex.Message);
            }
        }

        /// <summary>
        /// The stored items of one kind; none when nothing was uploaded yet.
        /// </summary>
        private static List<T> Load<T>(AutomationServerConfig server)
        {
            string path = GetFilePath<T>(server);
            if (!File.Exists(path))
            {
                return new List<T>();
            }
            using (var reader = XmlReader.Create(path))
            {
                return (List<T>)GetSerializer<T>().ReadObject(reader);
            }
        }

        private static string GetFilePath<T>(AutomationServerConfig server)
        {
            string folder = string.IsNullOrEmpty(server?.LocalServerFolder) ? "ServerStore" : server.LocalServerFolder;
            return Path.Combine(ConfigData.ApplicationPath, folder, typeof(T).Name + ".xml");
        }

        /// <summary>
        /// A list may hold subclasses of its item type (a ProgramBillAttribute in an electrode
        /// list), so they are given as known types.
        /// </summary>
        private static DataContractSerializer GetSerializer<T>()
        {
            var known = typeof(T).Assembly.GetTypes().Where(t => t != typeof(T) && typeof(T).IsAssignableFrom(t) && !t.IsAbstract);
            return new DataContractSerializer(typeof(List<T>), known);
        }
    }
}
