using System;
using System.IO;
using System.Threading;
using MtNxHelper.Utils;
using NXOpen;

namespace MtNxHelper.Export
{
    /// <summary>
    /// Writes NX objects of the work part to exchange files.
    /// </summary>
    public static class ExportNXObject
    {
        /// <summary>
        /// Writes one body, as it is now in the work part, to a STEP AP214 file; true once the
        /// file exists. The exporter writes the file in the background, so this waits for it for
        /// up to 180 seconds.
        /// </summary>
        public static bool ExportStep214(Body body, string outputFile)
        {
            StepCreator stepCreator = null;
            try
            {
                if (File.Exists(outputFile))
                {
                    File.Delete(outputFile);
                }
                stepCreator = Session.GetSession().DexManager.CreateStepCreator();
                stepCreator.ExportAs = StepCreator.ExportAsOption.Ap214;
                stepCreator.ExportFrom = StepCreator.ExportFromOption.DisplayPart;
                stepCreator.InputFile = Session.GetSession().Parts.Work.FullPath;
                stepCreator.OutputFile = outputFile;
                stepCreator.SettingsFile = PubTools.GetStepSettingsFilePath();
                stepCreator.ExportSelectedObjects = true;
                stepCreator.ExportSelectionBlock.Add(body);
                stepCreator.FileSaveFlag = false;
                stepCreator.Commit();
                for (int i = 0; i < 1800 && !File.Exists(outputFile); i++)
                {
                    Thread.Sleep(100);
                }
                return File.Exists(outputFile);
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog("ExportStep214:" + ex.Message);
                return false;
            }
            finally
            {
                stepCreator?.Destroy();
            }
        }
    }
}
