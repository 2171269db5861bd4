using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MtEntity.Config.Report;

namespace MtEntity.Config
{
    /// <summary>
    /// All the plug-in's settings, kept in one file (see ConfigData).
    /// </summary>
    [DataContract]
    public class SystemConfig
    {
        /// <summary>电极管理方式</summary>
        [DataMember]
        public ElectrodeManagementTypeEnum ElectrodeManagementType { get; set; }

        /// <summary>电极基座设置</summary>
        [DataMember]
        public ElectrodeBaseConfig DefaultElectrodeBaseConfig { get; set; } = new ElectrodeBaseConfig();

        /// <summary>取点设置</summary>
        [DataMember]
        public ElectrodeCheckPointTemplate DefaultElectrodeCheckPointTemplateConfig { get; set; } = new ElectrodeCheckPointTemplate();

        /// <summary>服务器设置</summary>
        [DataMember]
        public AutomationServerConfig DefaultAutomationServerConfig { get; set; } = new AutomationServerConfig();

        /// <summary>设计部件信息接口</summary>
        [DataMember]
        public DesignInformationInterface DefaultDesignInterface { get; set; } = new DesignInformationInterface();

        /// <summary>默认电极图纸模板名称</summary>
        [DataMember]
        public string DefaultElectrodeDrawingConfigName { get; set; }

        /// <summary>电极图纸模板</summary>
        [DataMember]
        public List<ElectrodeDrawingConfig> ElectrodeDrawingConfigs { get; set; } = new List<ElectrodeDrawingConfig>();

        /// <summary>默认程序单模板名称</summary>
        [DataMember]
        public string DefaultProgramBillTemplateName { get; set; }

        /// <summary>程序单模板</summary>
        [DataMember]
        public List<ProgramBillTemplateConfig> ProgramBillTemplateConfigs { get; set; } = new List<ProgramBillTemplateConfig>();

        /// <summary>机床</summary>
        [DataMember]
        public List<MachineTemplate> MachineTemplates { get; set; } = new List<MachineTemplate>();

        /// <summary>电极备料单打印模板</summary>
        [DataMember]
        public List<ElectrodeReportTemplate> ElectrodeReportTemplates { get; set; } = new List<ElectrodeReportTemplate>();

        /// <summary>上传电极数据到服务器</summary>
        [DataMember]
        public bool UploadElectrodeData { get; set; }

        /// <summary>打开部件时打开关联的电极部件</summary>
        [DataMember]
        public bool OpenAssociatedComponents { get; set; }

        /// <summary>项目初始化时显示更多信息</summary>
        [DataMember]
        public bool ElectrodeMoreInformation { get; set; }

        /// <summary>从部件名取模号的正则表达式</summary>
        [DataMember]
        public string RegularExpressionForMoldNumber { get; set; }

        /// <summary>从部件名取零件号(电极编号前缀)的正则表达式</summary>
        [DataMember]
        public string RegularExpressionForPartNumber { get; set; }

        /// <summary>从模号取年份的正则表达式, with a group named pro; empty skips it</summary>
        [DataMember]
        public string WorkPathRegex { get; set; }

        /// <summary>电极工作目录</summary>
        [DataMember]
        public string ElectrodeWorkPath { get; set; }

        /// <summary>模号目录下的电极目录名</summary>
        [DataMember]
        public string ElectrodeFolderName { get; set; }

        /// <summary>程序组件目录名</summary>
        [DataMember]
        public string ProgramFolderName { get; set; }

        /// <summary>电极总装配名后缀</summary>
        [DataMember]
        public string ElectrodeAssemblySuffix { get; set; }

        /// <summary>电极组件名后缀</summary>
        [DataMember]
        public string ElectrodeComponentSuffix { get; set; }

        /// <summary>电极组件名规则, with {MouldID} and {PartID}</summary>
        [DataMember]
        public string ElectrodeComponentNameRule { get; set; }

        /// <summary>程序组件名规则, with {MouldID} and {PartID}</summary>
        [DataMember]
        public string ProgramComponentNameRule { get; set; }

        /// <summary>电极组件图层</summary>
        [DataMember]
        public int ElectrodeComponentLayer { get; set; }

        /// <summary>产品图层</summary>
        [DataMember]
        public int ProductLayer { get; set; }

        /// <summary>导出文件目录; empty or missing puts exports beside the part</summary>
        [DataMember]
        public string ElectrodeExportOtherPath { get; set; }

        /// <summary>导出时按电极建子目录</summary>
        [DataMember]
        public bool CreateElectrodeSubfolders { get; set; }

        /// <summary>NC程序目录名</summary>
        [DataMember]
        public string ElectrodeExportNcProgramFolder { get; set; }

        /// <summary>测针备选项, separated by ';' or ','</summary>
        [DataMember]
        public string BasicProbeStylus { get; set; }

        /// <summary>坐标系名称备选项, separated by ';' or ','</summary>
        [DataMember]
        public string CoordinateNames { get; set; }

        /// <summary>快速打开的目录, separated by ';' or ','</summary>
        [DataMember]
        public string FastPath { get; set; }

        /// <summary>
        /// 升级目录: the folder holding the latest release of the plug-in's startup files (the
        /// dlls, FenroRia.dll among them); a relative path is taken from the application folder.
        /// Empty checks for no update (LanrelorUpdateClass).
        /// </summary>
        [DataMember]
        public string UpdatePath { get; set; }

        /// <summary>
        /// The drawing template named by DefaultElectrodeDrawingConfigName, else the first one;
        /// a blank template when there is none.
        /// </summary>
        public ElectrodeDrawingConfig DefaultElectrodeDrawingConfig
        {
            get
            {
                return ElectrodeDrawingConfigs.FirstOrDefault(c => c.Name == DefaultElectrodeDrawingConfigName)
                    ?? ElectrodeDrawingConfigs.FirstOrDefault() ?? new ElectrodeDrawingConfig();
            }
        }

        /// <summary>
        /// The program bill template named by DefaultProgramBillTemplateName, else the first one;
        /// a blank template when there is none.
        /// </summary>
        public ProgramBillTemplateConfig DefaultProgramBillTemplate
        {
            get
            {
                return ProgramBillTemplateConfigs.FirstOrDefault(c => c.Name == DefaultProgramBillTemplateName)
                    ?? ProgramBillTemplateConfigs.FirstOrDefault() ?? new ProgramBillTemplateConfig();
            }
        }
    }
}
