/*
 * Checks the dialog's project information before initialization. Mold number and electrode prefix
 * are always required, and a component name is required only in Multi mode. The prefix must also
 * begin with the mold number.
 */
namespace MtNxHelper.ElectrodeInitialize
{
    using MtEntity.Config;
    using MtImsLibrary;
    using MtNxHelper.ElectrodeInputOut;
    using MtNxHelper.Utils;
    using NXOpen;

    public class ElectrodeProjectInitializeData
    {
        public ElectrodeProjectInformaion ProjectInformaion { get; set; }

        public bool CheckData()
        {
            // Missing required fields return false silently, which reopens the dialog with no
            // message.
            if (string.IsNullOrEmpty(ProjectInformaion.Mold_Number) || string.IsNullOrEmpty(ProjectInformaion.Electrode_Number_Prefix))
            {
                return false;
            }
            else if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Multi && string.IsNullOrEmpty(ProjectInformaion.Component_Name))
            {
                return false;
            }
            else if (!ProjectInformaion.Electrode_Number_Prefix.StartsWith(ProjectInformaion.Mold_Number))
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, ElectrodeProjectInitializeRes.The_prefix_of_the_electrode_number_must_contain_the_mold_number);
                return false;
            }

            return true;
        }
    }
}
