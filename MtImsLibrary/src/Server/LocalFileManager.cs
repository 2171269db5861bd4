namespace MtImsLibrary.Server
{
    using System;
    using System.IO;

    /// <summary>
    /// 本地文件管理: where the electrode files, drawings and bills are kept on this computer, and
    /// the reads and writes of the bills. Files are DataContract XML. The folders are plain
    /// settings: the program sets them from its configuration at start; an empty folder setting
    /// means the default below.
    /// </summary>
    public static class LocalFileManager
    {
        private static string rootFolder;
        private static string drawingFolder;
        private static string billFolder;

        /// <summary>
        /// The folder of the drawings and bills; by default "MtImsLibrary" in the user's local
        /// application data.
        /// </summary>
        public static string RootFolder
        {
            get => string.IsNullOrEmpty(rootFolder) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MtImsLibrary") : rootFolder;
            set => rootFolder = value;
        }

        /// <summary>
        /// The folder of the drawing PDFs; by default "Drawing" in RootFolder.
        /// </summary>
        public static string DrawingFolder
        {
            get => string.IsNullOrEmpty(drawingFolder) ? Path.Combine(RootFolder, "Drawing") : drawingFolder;
            set => drawingFolder = value;
        }

        /// <summary>
        /// The folder of the material, coordinate and NC program bills; by default "Bill" in
        /// RootFolder.
        /// </summary>
        public static string BillFolder
        {
            get => string.IsNullOrEmpty(billFolder) ? Path.Combine(RootFolder, "Bill") : billFolder;
            set => billFolder = value;
        }

        /// <summary>
        /// Where the files of a part go (exported electrode parts, pictures, .mtp files): empty
        /// keeps them beside the part; a folder puts them in a subfolder named after the part.
        /// </summary>
        public static string PartFolder { get; set; }

        /// <summary>
        /// The subfolder of a part's folder that holds its exported electrode parts.
        /// </summary>
        public static string ElectrodeFolderName { get; set; } = "Electrode";

        #region 路径

        /// <summary>
        /// The PDF of a drawing sheet: "name.pdf" in DrawingFolder, which is created.
        /// </summary>
        public static string GetElectrodeDrawingPdfFilePath(string name)
        {
            string fileName = name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? name : name + ".pdf";
            return Path.Combine(CreateFolder(DrawingFolder), fileName);
        }

        /// <summary>
        /// An exported electrode part of the given part: fileName in the ElectrodeFolderName
        /// subfolder of the part's folder, which is created.
        /// </summary>
        public static string GetElectrodeExportPartFilePath(string partFullPath, string fileName)
        {
            return Path.Combine(CreateFolder(Path.Combine(GetPartFolder(partFullPath), ElectrodeFolderName)), fileName);
        }

        /// <summary>
        /// The folder of the other files of a part (pictures, STEP and JT files, .mtp files): a
        /// subfolder named after the journal identifier in the part's folder, which is created.
        /// </summary>
        public static string GetElectrodeOtherFilePath(string partFullPath, string journalIdentifier)
        {
            return CreateFolder(Path.Combine(GetPartFolder(partFullPath), journalIdentifier));
        }

        /// <summary>
        /// One of the other files of a part: fileName in GetElectrodeOtherFilePath(partFullPath,
        /// journalIdentifier).
        /// </summary>
        public static string GetElectrodeOtherFilePath(string partFullPath, string journalIdentifier, string fileName)
        {
            return Path.Combine(GetElectrodeOtherFilePath(partFullPath, journalIdentifier), fileName);
        }

        /// <summary>
        /// A new material bill number for the part: its journal identifier and the time, e.g.
        /// "M001-20240501093000".
        /// </summary>
        public static string GetElectrodeMaterialBillID(string journalIdentifier)
        {
            return journalIdentifier + "-" + DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// The Excel file of a material bill: "orderNumber.xlsx" beside the saved bills.
        /// </summary>
        public static string GetElectrodeMaterialBillExcelFilePath(string orderNumber)
        {
            return Path.Combine(CreateFolder(MaterialBillFolder), orderNumber + ".xlsx");
        }

        /// <summary>
        /// Reads a file into a FileContent named after the file, e.g. "E01.png".
        /// </summary>
        public static FileContent GetFileContent(string path, string mouldId, FileInformationTypeEnum fileType)
        {
            return new FileContent
            {
                FileName = Path.GetFileName(path),
                FileType = fileType,
                Mould_ID = mouldId,
                Content = File.ReadAllBytes(path)
            };
        }

        #endregion

        #region 读写

        /// <summary>
        /// Saves a material bill as "OrderNumber.mat" in the material bill folder and returns the
        /// path; an empty string when it cannot be written.
        /// </summary>
        public static string SaveElectrodeMaterialBill(ElectrodeMaterialBill bill)
        {
            try
            {
                string path = Path.Combine(MaterialBillFolder, bill.OrderNumber + ".mat");
                DataContractFile.Write(path, bill);
                return path;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads a material bill saved by SaveElectrodeMaterialBill; null when the file cannot be
        /// read as one.
        /// </summary>
        public static ElectrodeMaterialBill GetElectrodeMaterialBill(string path)
        {
            try
            {
                return DataContractFile.Read<ElectrodeMaterialBill>(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Saves the coordinate bill of an electrode as "Electorde_ID.xml" in the coordinate bill
        /// folder, replacing the one saved before.
        /// </summary>
        public static void SaveElectrodeCoordinate(ElectrodeCoordinateBill bill)
        {
            DataContractFile.Write(GetCoordinateBillPath(bill.Electorde_ID), bill);
        }

        /// <summary>
        /// The coordinate bill last saved for an electrode; null when there is none.
        /// </summary>
        public static ElectrodeCoordinateBill GetElectrodeCoordinate(string electrodeId)
        {
            string path = GetCoordinateBillPath(electrodeId);
            return File.Exists(path) ? DataContractFile.Read<ElectrodeCoordinateBill>(path) : null;
        }

        /// <summary>
        /// Saves the exported files of an electrode as "electrodeId.mtp" among the other files of
        /// the part.
        /// </summary>
        public static void SaveElectrodeMtpFile(string partFullPath, string journalIdentifier, string electrodeId, ElectrodeGraphicFiles graphicFiles)
        {
            DataContractFile.Write(GetElectrodeOtherFilePath(partFullPath, journalIdentifier, electrodeId + ".mtp"), graphicFiles);
        }

        /// <summary>
        /// The exported files of an electrode saved by SaveElectrodeMtpFile; null when there are
        /// none.
        /// </summary>
        public static ElectrodeGraphicFiles GetElectrodeMtpFile(string partFullPath, string journalIdentifier, string electrodeId)
        {
            string path = GetElectrodeOtherFilePath(partFullPath, journalIdentifier, electrodeId + ".mtp");
            return File.Exists(path) ? DataContractFile.Read<ElectrodeGraphicFiles>(path) : null;
        }

        /// <summary>
        /// Saves the NC program bills of an electrode or part as "ResId.xml" in the program bill
        /// folder, replacing the ones saved before.
        /// </summary>
        public static void SaveNcProgramBill(ProgramBillPacket packet)
        {
            DataContractFile.Write(Path.Combine(BillFolder, "Program", packet.ResId + ".xml"), packet);
        }

        /// <summary>
        /// Writes a data file; false when it cannot be written.
        /// </summary>
        public static bool SaveDataToFile(string path, DataFileBase data)
        {
            try
            {
                DataContractFile.Write(path, data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads a data file written by SaveDataToFile; null when it cannot be read as a T.
        /// </summary>
        public static T ReadDataFormFile<T>(string path) where T : DataFileBase
        {
            try
            {
                return DataContractFile.Read<T>(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        private static string MaterialBillFolder => Path.Combine(BillFolder, "Material");

        private static string GetCoordinateBillPath(string electrodeId)
        {
            return Path.Combine(BillFolder, "Coordinate", electrodeId + ".xml");
        }

        /// <summary>
        /// The folder of a part's files: beside the part, or its subfolder of PartFolder.
        /// </summary>
        private static string GetPartFolder(string partFullPath)
        {
            if (string.IsNullOrEmpty(PartFolder))
            {
                return Path.GetDirectoryName(Path.GetFullPath(partFullPath));
            }
            return Path.Combine(PartFolder, Path.GetFileNameWithoutExtension(partFullPath));
        }

        private static string CreateFolder(string folder)
        {
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
