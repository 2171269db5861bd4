/*
 * Creates a new electrode assembly part that holds the current display part as a component. Main
 * refuses a display part already tagged as a top or electrode assembly, then prefills
 * CreateElectrodeAssemblyData through GetProperty from configured attributes. It reshows the
 * dialog until CheckData passes or the user leaves with anything but OK. The file path is built
 * from the data and any overwrite is confirmed with the user. The second CreateAssembly overload
 * then builds, tags and saves the part, reporting any exception in an NX error box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using MtNxHelper.Utils;
using MtEntity.Config;
using MtNxHelper.Base;
using MtImsLibrary;
using Util = MtNxHelper.Utils;



namespace MtNxHelper.ElectrodeAssembly
{
    public class CreateElectrodeAssembly {      
        // starting form of DLL dialog
        public static void Main() {
            if (!Util.PubTools.CheckWorkPrtExist()) {
                return;
            }
            NXOpen.NXObject dPart = Session.GetSession().Parts.Display;
            var myElectrodeAssemblyComponents = new ElectrodeAssemblyComponents();
            Util.PropertyTool.ReadPropertyToObject(myElectrodeAssemblyComponents, dPart);
            // The display part's own attributes decide: a part already marked TopAssembly or
            // ElectrodeAssembly, the types a new assembly file is tagged with, is not wrapped
            // again.
            if (myElectrodeAssemblyComponents.Object_Type == ObjectTypeEnum.TopAssembly || myElectrodeAssemblyComponents.Object_Type == ObjectTypeEnum.ElectrodeAssembly) {              
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, CreateElectrodeAssemblyRes.The_electrode_assembly_exists);
                return;
            }
            CreateElectrodeAssemblyDialog theDialog = new CreateElectrodeAssemblyDialog();
            theDialog.Data = new CreateElectrodeAssemblyData();
            GetProperty(theDialog.Data);
            bool showDialog = false;
            // Each OK with incomplete data shows a warning inside CheckData and reopens the
            // dialog; any other response ends the loop with nothing created.
            while (theDialog.Show() == NXOpen.Selection.Response.Ok) { 
                if (theDialog.Data.CheckData()) { 
                    showDialog = true; break; 
                } 
            }
            if (showDialog) {
                CreateAssembly(theDialog.Data);
            }
        }

        /// <summary>
        /// Prefills the dialog data from the display part's attributes. MouldNumber falls back to
        /// the part name only when the attribute is missing, not when it holds an empty string.
        /// </summary>
        private static void GetProperty(CreateElectrodeAssemblyData data) {
            NXOpen.NXObject dPart = Session.GetSession().Parts.Display;
            SystemConfig config = ConfigData.Config;     
            // 获取模号
            DesignInformationInterface designInformation = config.DefaultDesignInterface;

            //获取默认设定的模具属性
            if (designInformation != null) {
                List<string> attributes = ReflectionTool.GetObjectPropertyValue(config.DefaultDesignInterface);
                //动态实例化模具属性类型的对象
                dynamic propetyObj = ReflectionTool.GetDynamic("MouldProperty", attributes);
                //将部件上的属性设定到 对象中
                Util.PropertyTool.ReadPropertyToObject(propetyObj, dPart);

                dynamic objValue = ReflectionTool.GetPropertyValueByName(propetyObj, designInformation.MouldIDAttributeName);
                if (objValue != null) {
                    data.MouldNumber = objValue.ToString();
                }
                objValue = ReflectionTool.GetPropertyValueByName(propetyObj, designInformation.CustomerAttributeName);
                if (objValue != null) {
                    data.Customer = objValue.ToString();
                }
            }
            if (data.MouldNumber == null) {
                data.MouldNumber = dPart.Name;
            }
            
            // 年份和项目号
            string year = string.Empty;
            // With a regex configured, its named group pro is taken from the mould number and
            // prefixed with the first two digits of the current year. For example, in 2025 a
            // captured 25 gives SubFolder 2025; with no match or no regex it is just 20.
            if (ConfigData.Config.WorkPathRegex != string.Empty) { 
                Regex regex = new Regex(ConfigData.Config.WorkPathRegex); //正则表达式模式
                Match match = regex.Match(data.MouldNumber); //相配的
                if (match.Success) //匹配到了
                {
                    year = match.Result("${pro}");
                }
            }   
            year = DateTime.Now.Year.ToString().Substring(0, 2) + year;

            data.WorkPath = config.ElectrodeWorkPath;
            data.SubFolder = year;
            // 电极文件名
            data.ElectrodeAssemblyName = data.MouldNumber + ConfigData.Config.ElectrodeAssemblySuffix;
        }

        /// <summary>
        /// Builds the target as
        /// WorkPath/SubFolder/MouldNumber/ElectrodeFolderName/ElectrodeAssemblyName.prt, and
        /// Path.Combine skips an empty SubFolder segment. An existing file is replaced only after
        /// the user confirms with OK; Cancel does nothing.
        /// </summary>
        private static void CreateAssembly(CreateElectrodeAssemblyData data) {
            try
            {
                NXOpen.Session theSession = Session.GetSession();
                NXOpen.Part displayPart = theSession.Parts.Display;
                // 电极装配的Model文件
                string prtFilename = Path.Combine(data.WorkPath, data.SubFolder, data.MouldNumber, ConfigData.Config.ElectrodeFolderName, data.ElectrodeAssemblyName + ".prt");
                bool exists = File.Exists(prtFilename);

                if (!exists || (exists && MessageBox.Show(prtFilename + "\r\n" + CreateElectrodeAssemblyRes.The_file_already_exists, CreateElectrodeAssemblyRes.Electrode_assembly_already_exists,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK))
                {
                    CreateAssembly(prtFilename, data.ElectrodeAssemblyName, displayPart, ObjectTypeEnum.TopAssembly, data);
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Electrode Assembly", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        
        /// <summary>
        /// Makes the original part the display part again before the new part is created. An
        /// existing file at the path is deleted so SaveAs can write there; that deletion relies on
        /// the overwrite confirmation the caller obtained.
        /// </summary>
        private static void CreateAssembly(string roobPartFile, string AssemblyName, NXOpen.Part displayPart, ObjectTypeEnum Object_Type, CreateElectrodeAssemblyData data)
        {
            try
            { 
                PartLoadStatus partLoadStatus1;
                NXOpen.Session.GetSession().Parts.SetDisplay(displayPart, true, true, out partLoadStatus1);
                
                FileInfo fileInfo = new FileInfo(roobPartFile);
                if (fileInfo.Exists){
                    System.IO.File.Delete(roobPartFile);                
                }

                string fullPath = displayPart.FullPath;
                UFSession uFSession = UFSession.GetUFSession();
                int refset = 1;//MODEL
                Point3d origin = new Point3d(0, 0, 0);
                Matrix3x3 matrix = Util.CalcTools.GetAbsMatrix();
                // 设定部件的相关属性并保存
                Tag partTag;
                // The new metric part, named AssemblyName, receives the display part as its single
                // component at the absolute origin and orientation, with reference set None.
                uFSession.Part.New(AssemblyName, UFConstants.UF_PART_METRIC, out partTag);
                Part openedParts = (Part)NXObjectManager.Get(partTag);
                
                // 添加部件到装配件中
                Component newComponent = openedParts.ComponentAssembly.AddMasterPartComponent(displayPart, "None", "", origin, matrix, refset, out partLoadStatus1);
                // The component is tagged as ElectrodeComponent and records the design part's full
                // path, linking it back to its source file.
                var myDesignComponent = new DesignComponent(); myDesignComponent.Project_Path = displayPart.FullPath; myDesignComponent.Object_Type = ObjectTypeEnum.ElectrodeComponent;
                PropertyTool.SetProperty(myDesignComponent, newComponent);
                // 电极装配的目录
                if (!System.IO.Directory.Exists(fileInfo.DirectoryName)){
                    System.IO.Directory.CreateDirectory(fileInfo.Directory.FullName);
                }

                // The assembly part is tagged with the passed type (TopAssembly from the caller),
                // which Main checks in order to refuse a second run on it. Creation and
                // modification times are both set to now.
                var myElectrodeAssemblyComponents = new ElectrodeAssemblyComponents();
                //设置装配构件的属性，属性显示为标准化属性
                myElectrodeAssemblyComponents.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                myElectrodeAssemblyComponents.Mould_ID = data.MouldNumber;
                myElectrodeAssemblyComponents.CreateAt = DateTime.Now;
                myElectrodeAssemblyComponents.DateModified = DateTime.Now;
                myElectrodeAssemblyComponents.Object_Type = Object_Type;
                myElectrodeAssemblyComponents.Object_Name = "Electrode Assembly";
                myElectrodeAssemblyComponents.Customer = data.Customer;
                PropertyTool.SetProperty(myElectrodeAssemblyComponents, openedParts);
                // The returned save status is not checked, so only an exception reaches the error
                // box.
                PartSaveStatus saveStatus = openedParts.SaveAs(roobPartFile);
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Electrode Assembly", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }          
    }

    class CreateElectrodeAssemblyData { 
        public string MouldNumber { get; set; }
        public string ElectrodeAssemblyName { get; set; }
        public string WorkPath { get; set; }
        public string SubFolder { get; set; }
        public string Customer { get; set; }
        /// <summary>
        /// MouldNumber, ElectrodeAssemblyName and WorkPath must be non-empty, while SubFolder and
        /// Customer may be empty. The warning is shown here on failure, so callers only decide
        /// whether to show the dialog again.
        /// </summary>
        public bool CheckData() { 
            if (!string.IsNullOrEmpty(MouldNumber) && !string.IsNullOrEmpty(ElectrodeAssemblyName) && !string.IsNullOrEmpty(WorkPath)) {
                return true;
            }
            NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, CreateElectrodeAssemblyRes.Data_cannot_be_empty);            
            return false; 
        }
    }
}
