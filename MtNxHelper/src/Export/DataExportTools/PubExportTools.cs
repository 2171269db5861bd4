/*
 * Static helpers that turn drawing sheets and part files into exported files and build their
 * output paths. The 2D helpers take one DrawingSheet of the displayed part and write DWG or DXF
 * through a DXF/DWG creator or PDF through a PDF builder, or send the sheet to a printer. The two
 * path helpers pick an extension and place the file in the destination or beside the source. They
 * apply the optional find-and-replace to the file name and delete any file already at that path.
 * ExportToCSV writes a list of objects as CSV using their public properties, and each NX builder
 * here is committed and then destroyed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;

namespace MtNxHelper.Export.DataExportTools
{
    public class PubExportTools
    {
        #region 2D
        /// <summary>
        /// The output path is worked out first, which also deletes any file already there. The
        /// sheet is then opened and its drafting views updated. The creator exports only this sheet
        /// of the displayed part as an AutoCAD 2004 file with curves, annotations and structures,
        /// flattening assemblies; any type but Dxf yields Dwg.
        /// </summary>
        public static void ToExportDwg(DrawingSheet item, string destination, bool afterExportRenamed, string lookCharacters, string replaceCharacters, ExportTypeEnum exportType)
        {
            var InputFile = NXOpen.Session.GetSession().Parts.Display.FullPath;

            var OutputFile = Get2DOutFileName(exportType, item.Name, InputFile, destination, afterExportRenamed, lookCharacters, replaceCharacters);

            item.Open();

            NXOpen.Session.GetSession().Parts.Display.DraftingViews.UpdateViews(item.GetDraftingViews());

            DxfdwgCreator ideDrawingExporter;
            ideDrawingExporter = NXOpen.Session.GetSession().DexManager.CreateDxfdwgCreator();

            ideDrawingExporter.ViewEditMode = true;
            ideDrawingExporter.FlattenAssembly = true;
            ideDrawingExporter.AutoCADRevision = NXOpen.DxfdwgCreator.AutoCADRevisionOptions.R2004;
            ideDrawingExporter.ObjectTypes.Curves = true;
            ideDrawingExporter.ObjectTypes.Annotations = true;
            ideDrawingExporter.ObjectTypes.Structures = true;
            ideDrawingExporter.FileSaveFlag = false;
            ideDrawingExporter.ExportData = NXOpen.DxfdwgCreator.ExportDataOption.Drawing;

            switch (exportType)
            {
                case ExportTypeEnum.Dwg:
                    ideDrawingExporter.OutputFileType = NXOpen.DxfdwgCreator.OutputFileTypeOption.Dwg;
                    break;
                case ExportTypeEnum.Dxf:
                    ideDrawingExporter.OutputFileType = NXOpen.DxfdwgCreator.OutputFileTypeOption.Dxf;
                    break;
                default:
                    ideDrawingExporter.OutputFileType = NXOpen.DxfdwgCreator.OutputFileTypeOption.Dwg;
                    break;
            }


            // Covers layers 1 through 256; the remaining options come from the settings file that
            // PubTools supplies.
            ideDrawingExporter.LayerMask = "1-256";
            ideDrawingExporter.SettingsFile = Utils.PubTools.GetDwgSettingsFilePath();
            ideDrawingExporter.DrawingList = item.Name;
            ideDrawingExporter.OutputFile = OutputFile;
            ideDrawingExporter.InputFile = InputFile;

            // Commit performs the export; Destroy then frees the builder and must come after it.
            ideDrawingExporter.Commit();
            ideDrawingExporter.Destroy();
        }

        /// <summary>
        /// Returns the path for a 2D output named after the sheet, not the part. For example, sheet
        /// "SHT1" as Dwg, with no destination and input "D:\mold\A01.prt", gives
        /// "D:\mold\SHT1.dwg". With renaming, look "SHT" and replace "DRW", it becomes
        /// "D:\mold\DRW1.dwg". Print and any other type fall back to .dwg.
        /// </summary>
        public static string Get2DOutFileName(ExportTypeEnum exportType, string itemName, string InputFile, string destination, bool afterExportRenamed, string lookCharacters, string replaceCharacters)
        {
            var fileExt = string.Empty;
            switch (exportType)
            {
                case ExportTypeEnum.Dwg:
                    fileExt = ".dwg";
                    break;
                case ExportTypeEnum.Dxf:
                    fileExt = ".Dxf";
                    break;
                case ExportTypeEnum.PDF:
                    fileExt = ".pdf";
                    break;
                default:
                    fileExt = ".dwg";
                    break;
            }

            string OutputFile;
            if (string.IsNullOrEmpty(destination))
            {
                FileInfo file = new FileInfo(InputFile);
                OutputFile = System.IO.Path.Combine(file.DirectoryName, string.Format("{0}{1}", itemName, fileExt));
            }
            else
            {
                OutputFile = System.IO.Path.Combine(destination, string.Format("{0}{1}", itemName, fileExt));
            }

            if (afterExportRenamed)
            {
                FileInfo exportedFileNewRenamed = new FileInfo(OutputFile);
                // The match is case-sensitive and covers the whole file name, extension included.
                // Every occurrence is replaced and the folder is kept.
                if (exportedFileNewRenamed.Name.Contains(lookCharacters))
                {
                    string newFileName = exportedFileNewRenamed.Name.Replace(lookCharacters, replaceCharacters);
                    OutputFile = Path.Combine(exportedFileNewRenamed.DirectoryName, newFileName);
                }
            }

            // Deleting here means any file already at the final path is gone before the exporter
            // runs, even if the export then fails.
            if (System.IO.File.Exists(OutputFile))
            {
                System.IO.File.Delete(OutputFile);
            }

            return OutputFile;
        }

        public static string ToExportPdf(DrawingSheet item, string destination, bool afterExportRenamed, string lookCharacters, string replaceCharacters, ExportTypeEnum exportType)
        {
            var InputFile = NXOpen.Session.GetSession().Parts.Display.FullPath;
            var OutputFile = Get2DOutFileName(exportType, item.Name, InputFile, destination, afterExportRenamed, lookCharacters, replaceCharacters);

            // Prints only this sheet at scale 1, in part colors and at actual size, replacing the
            // file rather than appending to it. The path is returned so callers know which file
            // was written.
            PrintPDFBuilder ideDrawingPlotter = NXOpen.Session.GetSession().Parts.Display.PlotManager.CreatePrintPdfbuilder();
            ideDrawingPlotter.Scale = 1;
            ideDrawingPlotter.Colors = NXOpen.PrintPDFBuilder.Color.PartColors;
            ideDrawingPlotter.Widths = NXOpen.PrintPDFBuilder.Width.CustomThreeWidths;
            ideDrawingPlotter.Size = NXOpen.PrintPDFBuilder.SizeOption.ActualSize;
            ideDrawingPlotter.XDimension = 215.9;
            ideDrawingPlotter.YDimension = 279.4;
            ideDrawingPlotter.RasterImages = true;
            ideDrawingPlotter.Watermark = "";
            //这是图纸通用 
            ideDrawingPlotter.SourceBuilder.SetSheets(new NXObject[] { item });
            ideDrawingPlotter.Append = false;

            ideDrawingPlotter.Filename = OutputFile;
            ideDrawingPlotter.Commit();
            ideDrawingPlotter.Destroy();
            return OutputFile;
        }

        /// <summary>
        /// Sends the sheet straight to the named printer as one wireframe-colour copy, with all
        /// three line widths at 1.0. No file is written and no path is built.
        /// </summary>
        public static void ToExportPrint(DrawingSheet item, string defaultPrinter, PrintBuilder.PaperSize paper, PrintBuilder.OrientationOption orientation)
        {
            PrintBuilder ideDrawingPlotter = NXOpen.Session.GetSession().Parts.Display.PlotManager.CreatePrintBuilder();

            ideDrawingPlotter.Copies = 1;
            ideDrawingPlotter.ThinWidth = 1.0;
            ideDrawingPlotter.NormalWidth = 1.0;
            ideDrawingPlotter.ThickWidth = 1.0;
            ideDrawingPlotter.RasterImages = true;

            ideDrawingPlotter.SourceBuilder.SetSheets(new NXObject[] { item });
            ideDrawingPlotter.PrinterText = defaultPrinter;
            ideDrawingPlotter.Paper = paper;
            ideDrawingPlotter.Orientation = orientation;
            ideDrawingPlotter.Output = PrintBuilder.OutputOption.WireframeColor;
            ideDrawingPlotter.Commit();
            ideDrawingPlotter.Destroy();

        }
        #endregion

        #region 3D
        #region Stp
        /// <summary>
        /// 导出stp格式时设置
        /// </summary>
        public static string Get3DOutFileName(string InputFile, string Destination, bool afterExportRenamed, string lookCharacters, string replaceCharacters, ExportTypeEnum exportType)
        {
            // Unknown types fall back to .prt. An empty input path returns an empty string before
            // any file is touched. For example, "D:\mold\A01.prt" with Destination "E:\out" and
            // Stp gives "E:\out\A01.stp". Renaming "A01" to "B02" then gives "E:\out\B02.stp", and
            // any file already there is deleted.
            var fileExt = string.Empty;
            switch (exportType)
            {
                case ExportTypeEnum.Stp:
                    fileExt = ".stp";
                    break;
                case ExportTypeEnum.Catia:
                    fileExt = ".catpart";
                    break;
                case ExportTypeEnum.Igs:
                    fileExt = ".igs";
                    break;
                case ExportTypeEnum.X_T:
                    fileExt = ".X_T";
                    break;
                default:
                    fileExt = ".prt";
                    break;
            }

            if (string.IsNullOrEmpty(InputFile))
                return string.Empty;

            string OutputFile;
            if (string.IsNullOrEmpty(Destination))
            {
                // Only the file's extension is changed, whatever its case; e.g. "D:\x.prt\a.PRT"
                // becomes "D:\x.prt\a.stp".
                OutputFile = System.IO.Path.ChangeExtension(InputFile, fileExt);
            }
            else
            {
                FileInfo file = new FileInfo(InputFile);
                OutputFile = System.IO.Path.Combine(Destination, System.IO.Path.ChangeExtension(file.Name, fileExt));
            }

            if (afterExportRenamed)
            {
                FileInfo exportedFileNewRenamed = new FileInfo(OutputFile);
                if (exportedFileNewRenamed.Name.Contains(lookCharacters))
                {
                    string newFileName = exportedFileNewRenamed.Name.Replace(lookCharacters, replaceCharacters);
                    OutputFile = Path.Combine(exportedFileNewRenamed.DirectoryName, newFileName);
                }
            }
            if (System.IO.File.Exists(OutputFile))
            {
                System.IO.File.Delete(OutputFile);
            }
            return OutputFile;
        }
        #endregion



        #endregion

        /// <summary>
        /// 将对象数组导出为 CSV 文件
        /// </summary>
        /// <param name="objects">要导出的对象数组</param>
        /// <param name="filePath">CSV 文件路径</param>
        public static void ExportToCSV<T>(List<T> objects, string filePath)
        {
            // Overwrites the file and writes UTF-8 with a byte order mark. The header and each row
            // use the same property array, so the columns line up, and null values become empty
            // fields. Errors are only written to the console, so the caller is not told when the
            // file was not written.
            try
            {
                // 打开文件流
                using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    // 获取对象的属性信息
                    PropertyInfo[] properties = typeof(T).GetProperties();

                    // 写入 CSV 文件头部
                    string headerLine = string.Join(",", properties.Select(p => p.Name));
                    writer.WriteLine(headerLine);

                    // 写入每个对象的属性值
                    foreach (T obj in objects)
                    {
                        // 获取属性值并用逗号分隔
                        string[] values = properties.Select(p => EscapeCsv(p.GetValue(obj)?.ToString() ?? "")).ToArray();
                        string line = string.Join(",", values);
                        // 写入到文件
                        writer.WriteLine(line);
                    }
                }

                Console.WriteLine("数据已成功导出到 " + filePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine("导出数据时发生错误: " + ex.Message);
            }
        }

        /// <summary>
        /// Leaves a value unchanged unless it contains a comma, quote or line break. In that case
        /// it doubles each quote and wraps the value in quotes, so a"b,c becomes "a""b,c".
        /// </summary>
        private static string EscapeCsv(string value)
        {
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
