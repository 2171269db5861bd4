/*
 * Maps tool libraries (.tlb) and holders (.hld) to files under the application's Resource folder
 * and saves or loads them through SerializerHelper. Every file path is built from the two folder
 * helpers, so changing a folder name there moves all reads and writes. Save methods write one
 * object per file, named after the library or holder. Load methods scan the whole folder and
 * return each object that deserializes. Errors that escape a per-file handler are shown in an NX
 * error box rather than thrown, so callers see a false return or a partial or empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Security.Policy;
using System.Xml.Serialization;
using MtEntity;
using MtEntity.CAM;
using MtImsLibrary;
using NXOpen;
using MtDialog;
using NXOpen.UF;

namespace MtNxHelper.CAM
{
    class CamResourceManager
    {
        /// <summary>
        /// Created on the first GetInstance call; the other members are static and never read it.
        /// </summary>
        private static CamResourceManager _instance;

        public static string GetToolLibraryPath()
        {
            return MtDialog.Tools.GetApplicationPath("Resource", "Library");
        }

        /// <summary>
        /// For a library named Drills the result is the library folder joined with Drills.tlb; the
        /// name is used unaltered, so it must be valid as a file name.
        /// </summary>
        public static string GetToolLibraryFilePath(string libraryName)
        {
            return Path.Combine(GetToolLibraryPath(), $"{libraryName}.tlb");
        }

        public static string GetHolderLibraryPath()
        {
            return MtDialog.Tools.GetApplicationPath("Resource", "HolderLibrary");
        }

        public static string GetHolderLibraryFilePath(string libraryName)
        {
            return Path.Combine(GetHolderLibraryPath(), $"{libraryName}.hlb");
        }

        /// <summary>
        /// Holders.hld sits in the same folder with the same extension as single-holder files, so
        /// the *.hld scan in LoadAllHolders also reads it.
        /// </summary>
        public static string GetHoldersFilePath()
        {
            return Path.Combine(GetHolderLibraryPath(), "Holders.hld");
        }

        /// <summary>
        /// Same naming rule as library files: the holder name becomes the file name without any
        /// change.
        /// </summary>
        public static string GetHolderFilePath(string holderName)
        {
            return Path.Combine(GetHolderLibraryPath(), $"{holderName}.hld");
        }

        #region 单例模式
        /// <summary>
        /// Returns the same object on every call after the first.
        /// </summary>
        public static CamResourceManager GetInstance()
        {
            if (_instance == null)
                _instance = new CamResourceManager();
            return _instance;
        }
        #endregion

        #region Tool Library Operations
        /// <summary>
        /// Does nothing when data or its ToolLibrary is null. The path comes from ToolLibrary.Name,
        /// so libraries with the same name target one file. Failures are only shown to the user,
        /// and the caller gets no result to check.
        /// </summary>
        public static void SaveToolLibrary(ToolLibraryData data)
        {
            try
            {
                if (data?.ToolLibrary != null)
                {
                    string filePath = GetToolLibraryFilePath(data.ToolLibrary.Name);
                    SerializerHelper.SecureSerializeToFile(data.ToolLibrary, filePath);
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Save Tool Library", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Returns an empty list when the folder is missing. Each file is read in its own try, so a
        /// corrupt file is only logged to debug output and the rest still load. A null result is
        /// dropped.
        /// </summary>
        public static List<ToolLibrary> LoadToolLibraries()
        {
            List<ToolLibrary> libraries = new List<ToolLibrary>();

            try
            {
                string libraryPath = GetToolLibraryPath();
                if (Directory.Exists(libraryPath))
                {
                    string[] libraryFiles = Directory.GetFiles(libraryPath, "*.tlb");
                    foreach (string file in libraryFiles)
                    {
                        try
                        {
                            ToolLibrary library = SerializerHelper.SecureDeserializeFromFile<ToolLibrary>(file);
                            if (library != null)
                            {
                                libraries.Add(library);
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine($"Failed to load library file {file}: {ex.Message}");
                            // Continue loading other files even if one fails
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only for errors outside the per-file handler, such as listing the
                // folder; libraries added before that point are still returned.
                UI.GetUI().NXMessageBox.Show("Load Tool Libraries", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return libraries;
        }
        #endregion

        #region Holder Library Operations
        /// <summary>
        /// Returns false for a null holder or any failure, and true once the write call returns.
        /// Holders with the same HolderName map to one file.
        /// </summary>
        public static bool SaveSingleHolder(Holder holder)
        {
            try
            {
                if (holder != null)
                {
                    string fileName = holder.HolderName;
                    string filePath = GetHolderFilePath(fileName);
                    // 确保目录存在
                    string directory = Path.GetDirectoryName(filePath);
                    // The folder may not exist on the first save; creating it first keeps the
                    // write from failing on a missing path.
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    SerializerHelper.SecureSerializeToFile(holder, filePath);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Save Holder", NXMessageBox.DialogType.Error, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Mirrors LoadToolLibraries for *.hld files: a missing folder gives an empty list, and a
        /// file that fails is logged and skipped.
        /// </summary>
        public static List<Holder> LoadAllHolders()
        {
            List<Holder> holders = new List<Holder>();

            try
            {
                // 直接遍历目录下的所有.hld文件
                string libraryPath = GetHolderLibraryPath();
                if (Directory.Exists(libraryPath))
                {
                    string[] holderFiles = Directory.GetFiles(libraryPath, "*.hld");
                    foreach (string filePath in holderFiles)
                    {
                        try
                        {
                            Holder holder = SerializerHelper.SecureDeserializeFromFile<Holder>(filePath);
                            if (holder != null)
                            {
                                holders.Add(holder);
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine($"Failed to load holder file {filePath}: {ex.Message}");
                            // 继续加载其他文件，不中断整个过程
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Load Holders", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return holders;
        }
        #endregion
    }
}
