/*
 * Initializes an electrode project on the displayed NX part. Main shows the initialization dialog
 * until the user confirms with data that passes CheckData, then passes that data object to
 * ToInitialize. In Multi management mode a new part is created that holds the displayed part as a
 * component and carries the project properties. Otherwise the properties go straight onto the
 * displayed part, and each electrode body in the work part gets the chosen material.
 * GetMouldBaseInformation reads the assembly-component record from the display part's properties,
 * or fills mould and part IDs from its journal identifier.
 */
namespace MtNxHelper.ElectrodeInitialize
{
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using MtEntity.Config;
    using MtImsLibrary;
    using MtNxHelper.ElectrodeInputOut;
    using MtNxHelper.Utils;
    using NXOpen;
    using NXOpen.Assemblies;
    using NXOpen.UF;
    using NXOpen.Utilities;

    public class ElectrodeProjectInitialize
    {
        public static void Main()
        {
            var dialog = new ElectrodeProjectInitializeDialog();
            dialog.Data = new ElectrodeProjectInitializeData();
            // The project information must be in Data before Show, because the dialog's
            // initialize_cb and dialogShown_cb read it to fill defaults and blocks.
            dialog.Data.ProjectInformaion = MtNxHelper.ElectrodeInfo.ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            bool isOk = false;
            // An OK with invalid data reopens the dialog, and the values already entered stay in
            // Data. Cancel or close ends the loop without initializing anything.
            while (dialog.Show() == NXOpen.Selection.Response.Ok)
            {
                if (dialog.Data.CheckData())
                {
                    isOk = true;
                    break;
                }
            }

            if (isOk)
            {
                ToInitialize(dialog.Data);
            }
        }

        public static void ToInitialize(ElectrodeProjectInitializeData data)
        {
            Session theSession = Session.GetSession();
            Part workPart = theSession.Parts.Display;
            // Save current part
            workPart.Save(BasePart.SaveComponents.True, BasePart.CloseAfterSave.False);
            // Multi mode wraps the current part in a separate assembly part. Single mode writes
            // everything onto the current part itself.
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Multi)
            {
                UFSession theUFSession = UFSession.GetUFSession();
                // New part
                theUFSession.Part.New(data.ProjectInformaion.Component_Name, 1, out Tag tag);
                int c = 1;
                var point3D = new Point3d(0, 0, 0);
                var matrix = CalcTools.GetAbsMatrix();
                // The new part becomes an assembly whose component is the display part, placed at
                // the origin with the absolute orientation. It then receives the project
                // properties.
                Part part1 = (Part)NXObjectManager.Get(tag);
                Component component = part1.ComponentAssembly.AddMasterPartComponent(workPart, "None", string.Empty, point3D, matrix, c, out var _);
                PropertyTool.SetProperty(data.ProjectInformaion, part1);

                // Save as
                FileInfo fileInfo = new FileInfo(workPart.FullPath);
                // The assembly is saved in the display part's folder, named Component_Name plus
                // ".prt".
                string fileName = Path.Combine(fileInfo.DirectoryName, data.ProjectInformaion.Component_Name + ".prt");
                var status = part1.SaveAs(fileName);
            }
            else
            {
                // Single mode has no wrapper part, so the properties land on the display part.
                PropertyTool.SetProperty(data.ProjectInformaion, workPart);
                UpdateElectrodeByComponentMaterial(data.ProjectInformaion);
            }
        }

        private static void UpdateElectrodeByComponentMaterial(ElectrodeProjectInformaion projectInformaion)
        {
            // Reads bodies from the work part, which can differ from the display part that
            // received the properties. The list is copied to an array before attributes are
            // written.
            var bodys = Session.GetSession().Parts.Work.Bodies.ToArray();
            foreach (Body body in bodys)
            {
                if (PropertyTool.IsElectrode(body))
                {
                    PropertyTool.SetAttribute(body, "Materials", projectInformaion.Materials);
                }
            }
        }

        public static PartAssemblyComponents GetMouldBaseInformation()
        {
            var part = Session.GetSession().Parts.Display;
            var components = PropertyTool.GetProperty<PartAssemblyComponents>(part);
            // A stored record typed as Electrode is returned unchanged. Otherwise the IDs, dates,
            // creator and part count below are filled in.
            if (components != null && components.Object_Type == ObjectTypeEnum.Electrode)
            {
                return components;
            }

            var conifg = ConfigData.Config;
            // Groups[0] is the whole match, so the complete matched text becomes Mould_ID. With no
            // match, or an empty one, the next check falls back to the full journal identifier.
            var match = Regex.Match(part.JournalIdentifier, conifg.RegularExpressionForMoldNumber);
            if (match.Success)
            {
                components.Mould_ID = match.Groups[0].Value;
            }

            if (string.IsNullOrEmpty(components.Mould_ID))
            {
                components.Mould_ID = part.JournalIdentifier;
            }

            // Part_ID follows the same rule with its own expression, for example falling back to
            // the whole identifier when the pattern finds nothing.
            match = Regex.Match(part.JournalIdentifier, conifg.RegularExpressionForPartNumber);
            if (match.Success)
            {
                components.Part_ID = match.Groups[0].Value;
            }

            if (string.IsNullOrEmpty(components.Part_ID))
            {
                components.Part_ID = part.JournalIdentifier;
            }

            // Both timestamps take the current time, and the part count is reset to zero.
            components.CreateAt = System.DateTime.Now;
            components.DateModified = System.DateTime.Now;
            components.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            components.Number_Of_Parts = 0;
            return components;
        }
    }
}
