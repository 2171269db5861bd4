// Part of MtDialog, the maker's dialog library that the first commit uses but does not hold:
// the dialog definitions (dlx files under Dialogs/) and the plug-in icon, embedded in this assembly.
using System.Drawing;
using System.IO;

namespace MtDialog.Properties
{
    /// <summary>
    /// The embedded dialog definitions and icon. Each dialog definition is read from the manifest
    /// resource "MtDialog.Dialogs.&lt;name&gt;.dlx"; DialogBase writes it next to the application,
    /// with its label keys replaced, for NX to load.
    /// </summary>
    public static class Resources
    {
        private const string DialogPrefix = "MtDialog.Dialogs.";

        /// <summary>
        /// The plug-in icon shown on the forms.
        /// </summary>
        public static Icon lanrelor_orange
        {
            get
            {
                using (Stream stream = OpenResource("MtDialog.lanrelor_orange.ico"))
                {
                    return new Icon(stream);
                }
            }
        }

        /// <summary>
        /// The BatchModifyElectrodeNumberDialog dialog definition.
        /// </summary>
        public static byte[] BatchModifyElectrodeNumberDialog => GetDialog(nameof(BatchModifyElectrodeNumberDialog));

        /// <summary>
        /// The ColumnSetupDialog dialog definition.
        /// </summary>
        public static byte[] ColumnSetupDialog => GetDialog(nameof(ColumnSetupDialog));

        /// <summary>
        /// The ComponentManagerDialog dialog definition.
        /// </summary>
        public static byte[] ComponentManagerDialog => GetDialog(nameof(ComponentManagerDialog));

        /// <summary>
        /// The CoordinateManagementDialog dialog definition.
        /// </summary>
        public static byte[] CoordinateManagementDialog => GetDialog(nameof(CoordinateManagementDialog));

        /// <summary>
        /// The CreateBoxByFaceDialog dialog definition.
        /// </summary>
        public static byte[] CreateBoxByFaceDialog => GetDialog(nameof(CreateBoxByFaceDialog));

        /// <summary>
        /// The CreateBoxDialog dialog definition.
        /// </summary>
        public static byte[] CreateBoxDialog => GetDialog(nameof(CreateBoxDialog));

        /// <summary>
        /// The CreateComponentDialog dialog definition.
        /// </summary>
        public static byte[] CreateComponentDialog => GetDialog(nameof(CreateComponentDialog));

        /// <summary>
        /// The CreateElectrodeAssemblyDialog dialog definition.
        /// </summary>
        public static byte[] CreateElectrodeAssemblyDialog => GetDialog(nameof(CreateElectrodeAssemblyDialog));

        /// <summary>
        /// The CreateElectrodeBaseDialog dialog definition.
        /// </summary>
        public static byte[] CreateElectrodeBaseDialog => GetDialog(nameof(CreateElectrodeBaseDialog));

        /// <summary>
        /// The CreateElectrodeBodyDialog dialog definition.
        /// </summary>
        public static byte[] CreateElectrodeBodyDialog => GetDialog(nameof(CreateElectrodeBodyDialog));

        /// <summary>
        /// The CreateToolDialog dialog definition.
        /// </summary>
        public static byte[] CreateToolDialog => GetDialog(nameof(CreateToolDialog));

        /// <summary>
        /// The CustomPathDialog dialog definition.
        /// </summary>
        public static byte[] CustomPathDialog => GetDialog(nameof(CustomPathDialog));

        /// <summary>
        /// The DataExportToolsDialog dialog definition.
        /// </summary>
        public static byte[] DataExportToolsDialog => GetDialog(nameof(DataExportToolsDialog));

        /// <summary>
        /// The DrawingTemplateDialog dialog definition.
        /// </summary>
        public static byte[] DrawingTemplateDialog => GetDialog(nameof(DrawingTemplateDialog));

        /// <summary>
        /// The EditElectrodeEDMDirectionDialog dialog definition.
        /// </summary>
        public static byte[] EditElectrodeEDMDirectionDialog => GetDialog(nameof(EditElectrodeEDMDirectionDialog));

        /// <summary>
        /// The EditElectrodeInformationDialog dialog definition.
        /// </summary>
        public static byte[] EditElectrodeInformationDialog => GetDialog(nameof(EditElectrodeInformationDialog));

        /// <summary>
        /// The ElectordeBatchCheckPointDialog dialog definition.
        /// </summary>
        public static byte[] ElectordeBatchCheckPointDialog => GetDialog(nameof(ElectordeBatchCheckPointDialog));

        /// <summary>
        /// The ElectrodeCheckPointCraftDialog dialog definition.
        /// </summary>
        public static byte[] ElectrodeCheckPointCraftDialog => GetDialog(nameof(ElectrodeCheckPointCraftDialog));

        /// <summary>
        /// The ElectrodeCheckPointDialog dialog definition.
        /// </summary>
        public static byte[] ElectrodeCheckPointDialog => GetDialog(nameof(ElectrodeCheckPointDialog));

        /// <summary>
        /// The ElectrodeDesignToolsDialog dialog definition.
        /// </summary>
        public static byte[] ElectrodeDesignToolsDialog => GetDialog(nameof(ElectrodeDesignToolsDialog));

        /// <summary>
        /// The ElectrodeDrawingDialog dialog definition.
        /// </summary>
        public static byte[] ElectrodeDrawingDialog => GetDialog(nameof(ElectrodeDrawingDialog));

        /// <summary>
        /// The ElectrodeProjectInitializeDialog dialog definition.
        /// </summary>
        public static byte[] ElectrodeProjectInitializeDialog => GetDialog(nameof(ElectrodeProjectInitializeDialog));

        /// <summary>
        /// The ElectrodeRemarkDialog dialog definition.
        /// </summary>
        public static byte[] ElectrodeRemarkDialog => GetDialog(nameof(ElectrodeRemarkDialog));

        /// <summary>
        /// The ElectrodeRenameDialog dialog definition.
        /// </summary>
        public static byte[] ElectrodeRenameDialog => GetDialog(nameof(ElectrodeRenameDialog));

        /// <summary>
        /// The ExportPDFDialog dialog definition.
        /// </summary>
        public static byte[] ExportPDFDialog => GetDialog(nameof(ExportPDFDialog));

        /// <summary>
        /// The HolderLibraryDialog dialog definition.
        /// </summary>
        public static byte[] HolderLibraryDialog => GetDialog(nameof(HolderLibraryDialog));

        /// <summary>
        /// The MirrorElectrodeDialog dialog definition.
        /// </summary>
        public static byte[] MirrorElectrodeDialog => GetDialog(nameof(MirrorElectrodeDialog));

        /// <summary>
        /// The OtherElectrodeAttributeToLanrelorDialog dialog definition.
        /// </summary>
        public static byte[] OtherElectrodeAttributeToLanrelorDialog => GetDialog(nameof(OtherElectrodeAttributeToLanrelorDialog));

        /// <summary>
        /// The OtherElectrodeAttributeTypeDialog dialog definition.
        /// </summary>
        public static byte[] OtherElectrodeAttributeTypeDialog => GetDialog(nameof(OtherElectrodeAttributeTypeDialog));

        /// <summary>
        /// The PartBodyNamingDialog dialog definition.
        /// </summary>
        public static byte[] PartBodyNamingDialog => GetDialog(nameof(PartBodyNamingDialog));

        /// <summary>
        /// The PostProcessDialog dialog definition.
        /// </summary>
        public static byte[] PostProcessDialog => GetDialog(nameof(PostProcessDialog));

        /// <summary>
        /// The ProgramRemarkDialog dialog definition.
        /// </summary>
        public static byte[] ProgramRemarkDialog => GetDialog(nameof(ProgramRemarkDialog));

        /// <summary>
        /// The RibStrengthenSideDialog dialog definition.
        /// </summary>
        public static byte[] RibStrengthenSideDialog => GetDialog(nameof(RibStrengthenSideDialog));

        /// <summary>
        /// The RibStrengthenTopDialog dialog definition.
        /// </summary>
        public static byte[] RibStrengthenTopDialog => GetDialog(nameof(RibStrengthenTopDialog));

        /// <summary>
        /// The SetTheAzimuthCoordinatesDialog dialog definition.
        /// </summary>
        public static byte[] SetTheAzimuthCoordinatesDialog => GetDialog(nameof(SetTheAzimuthCoordinatesDialog));

        /// <summary>
        /// The TestDialog dialog definition.
        /// </summary>
        public static byte[] TestDialog => GetDialog(nameof(TestDialog));

        /// <summary>
        /// The ToolLibraryDialog dialog definition.
        /// </summary>
        public static byte[] ToolLibraryDialog => GetDialog(nameof(ToolLibraryDialog));

        /// <summary>
        /// The WorkpieceSettingRemarkDialog dialog definition.
        /// </summary>
        public static byte[] WorkpieceSettingRemarkDialog => GetDialog(nameof(WorkpieceSettingRemarkDialog));

        private static byte[] GetDialog(string name)
        {
            using (Stream stream = OpenResource(DialogPrefix + name + ".dlx"))
            using (MemoryStream buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        private static Stream OpenResource(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream(name)
                ?? throw new FileNotFoundException("Embedded resource not found.", name);
        }
    }
}
