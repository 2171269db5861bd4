/*
 * Keeps one process-wide WorkInformation holding dated log entries, stored in a hidden file beside
 * each part. LoadInformation must run before Information is read. It replaces the static instance
 * with the object read from the part's file, or with a new empty one. SaveInformation writes the
 * current instance back, deleting any old file first so the new one can be created and then marked
 * hidden. Save errors are shown in a message box instead of being thrown.
 */
using MtImsLibrary.Server;
using NXOpen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeInfo
{
    [Serializable]
    class WorkInformation : DataFileBase
    {
        #region 静态成员
        private static WorkInformation information;

        /// <summary>
        /// The file sits in the part's directory and is named from the part's JournalIdentifier
        /// plus ".anew", so each part has its own file.
        /// </summary>
        private static string GetPartFilePath(BasePart part)
        {
            FileInfo fileInfo = new FileInfo(part.FullPath);
            var jid = part.JournalIdentifier + ".anew";
            return Path.Combine(fileInfo.DirectoryName, jid);
        }

        public static WorkInformation Information => information;

        public static void SaveInformation(BasePart part)
        {
            try
            {
                string filePath = GetPartFilePath(part);
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                if (LocalFileManager.SaveDataToFile(filePath, Information))
                {
                    var fileInfo = new FileInfo(filePath);
                    fileInfo.Attributes |= FileAttributes.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save Information File failed : " + ex.Message);
            }
        }

        public static void LoadInformation(BasePart part)
        {
            var filePath = GetPartFilePath(part);
            // The old instance is dropped first, so a missing or unreadable file yields a fresh
            // empty object rather than data left over from another part.
            information = null;
            if (File.Exists(filePath))
            {
                information = LocalFileManager.ReadDataFormFile<WorkInformation>(filePath);
            }
            if (information == null)
            {
                information = new WorkInformation();
            }
        }
        #endregion



        /// <summary>
        /// Created on first access, so callers can add entries without checking for null.
        /// </summary>
        public List<Log> Logs
        {
            get
            {
                if (_Logs == null)
                {
                    _Logs = new List<Log>();
                }
                return _Logs;
            }
            set
            {
                _Logs = value;
            }
        }

        private List<Log> _Logs;

        [Serializable]
        public class Log
        {
            public Log()
            {

            }
            public Log(DateTime logDate, string logName)
            {
                LogDate = logDate;
                LogName = logName;
            }

            public string LogName { get; set; }

            public DateTime LogDate { get; set; }

        }
    }
}
