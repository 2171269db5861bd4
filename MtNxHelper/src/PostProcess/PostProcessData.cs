/*
 * Holds the options, target part and machine list for one post-processing run. Template must be
 * set before InitPart. InitPart copies the template's default check and packing options, makes a
 * passed part the displayed and work part, and records OriginalPartState for later restoring. It
 * then rejects parts without a CAM setup or without a selected program bill, switches NX to
 * manufacturing, builds PostPart and the output path, and finally fills Machines through
 * LoadMachineTemplate. LoadMachineTemplate first takes the machines named in the part's
 * post-process attribute and falls back on material types only when none match.
 */
using MtEntity.Config;
using MtNxHelper.ElectrodeDrawing;
using MtNxHelper.Utils;
using NXOpen;
using NXOpen.CAM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MtNxHelper.PostProcess
{
    /// <summary>
    /// 电极后处理数据
    /// </summary>
    public class PostProcessData
    {
        /// <summary>
        /// 加工程序单模板
        /// </summary>
        public ProgramBillTemplateConfig Template 
        { get; set; }

        /// <summary>
        /// 搜索出来的所有机台
        /// </summary>
        public List<MachineTemplate> Machines
        { get; set; }

        /// <summary>
        /// 过切检查
        /// </summary>
        public bool GougeCheck
        { get; set; }

        /// <summary>
        /// 碰撞检查
        /// </summary>
        public bool ToolCollisionCheck 
        { get; set; } = true;

        /// <summary>
        /// 生产指示文件
        /// </summary>
        public bool ShopDocumentation
        { get; set; } = true;

        /// <summary>
        /// 打包成 RAR
        /// </summary>
        public bool Package
        { get; set; }

        /// <summary>
        /// 是否删除临时 txt
        /// </summary>
        public bool DeleteFileAfterCompleted
        { get; set; }


        /// <summary>
        /// 程序单总行数
        /// </summary>
        public int RowCount
        { get; set; } = 6;

        /// <summary>
        /// 是否自动上传文件
        /// </summary>
        public bool UpLoad
        { get; set; }

        /// <summary>
        /// 是否批量处理
        /// </summary>
        public bool BatchProcessing
        { get; set; }

        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

        /// <summary>
        /// 程序单输出目录
        /// </summary>
        public string ProgramPath 
        { get; set; }

        /// <summary>
        ///后处理电极  
        /// </summary>
        public PostPart PostPart 
        { get; set; }

        /// <summary>
        /// Messages added by InitPart when it returns false; callers show or return them.
        /// </summary>
        public List<string> WringInfos
        { get; set; } = new List<string>();

        /// <summary>
        ///记录 原始是否已经开启 程序
        /// </summary>
        public Utils.OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// Machines is created here so LoadMachineTemplate can add to it without null checks.
        /// </summary>
        public PostProcessData()
        {
            this.Machines = new List<MachineTemplate>();
        }

        /// <summary>
        /// 初始化 电极数据
        /// </summary>
        /// <param name="part"></param>
        public bool InitPart(NXOpen.Part workPart)
        {
           
            // A null workPart means interactive use on the displayed part; any passed part counts
            // as batch processing.
            this.BatchProcessing = workPart != null;
            //设置默认选项
            this.GougeCheck = this.Template.GougeCheck;
            // These only seed the options; public setters let them be changed afterwards.
            this.ToolCollisionCheck = this.Template.ToolCollisionCheck;
            //打包
            this.Package = Template.Packet;
            this.DeleteFileAfterCompleted = Template.DeleteFileAfterCompleted;

            Part part=NXOpen.Session.GetSession().Parts.Display ;
            //当前的显示的部件 和传进来的不一致
            if (part != workPart && workPart !=null ) {
                // The display is switched only when a different, non-null part is passed; with
                // null, the displayed part is used as it is.
                PubTools.SetDisPlay(workPart);
                //显示并设置成 Work
                PubTools.SetWorkPart(workPart);
                part =  workPart;
            }
            // Created after any display switch; the template's drawing layer is added to
            // OpenLayers, and callers call ToOrigianlState on it when the run ends.
            this.OriginalPartState = new Utils.OriginalPartStaus();
            //由于后处理用的是 当前的窗口所显示的部件，所以为了后续处理，需要把 workPart显示出来
            
          

            this.OriginalPartState.OpenLayers.Add(this.Template.DrawingLayer);
          
            try
            {
                // A missing CAM setup and an exception while reading it give the same message and
                // a false result.
                if (part.CAMSetup == null)
                {
                    this.WringInfos.Add(PostProcessRes.The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated);
                    return false;
                }
            }
            catch (Exception)
            {

                this.WringInfos.Add(PostProcessRes.The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated);
                return false;
            }
           
            // The application switch and the CAM session come only after the CAM check passes.
            NXOpenAPI.ToUG_APP_MANUFACTURING();
            NXOpen.Session.GetSession().CreateCamSession();

            //记录电极信息
            this.PostPart = new PostPart(part);

            //加工程序文件，默认取 最终结果_ICP 目录
            this.ProgramPath = MtNxHelper.Utils.PubTools.GetFileFullNameByReferenceFile(
                    part.FullPath,
                    MtEntity.Config.ConfigData.Config.ElectrodeExportNcProgramFolder, this.PostPart.ResId
                );

            bool hasOptDataInfo = false;
            // At least one bill must be Selected; with none, InitPart adds the program-group
            // message and returns false before any machine lookup.
            foreach (PostBill bill in this.PostPart.PostBills)
            {
                if (bill.Selected == true)
                {
                    hasOptDataInfo = true;
                }
            }
            if (hasOptDataInfo == false)
            {
                this.WringInfos.Add(PostProcessRes.The_names_of_the_electrode_program_groups_are_inconsistent_and_the_program_sheet_cannot_be_generated);
                return false;
            }

            // InitPart returns true even when no machine is found, leaving Machines empty.
            LoadMachineTemplate();

            return true;
        }

        /// <summary>
        /// 查找机床类型
        /// </summary>
        private void LoadMachineTemplate()
        {
            List<MachineTemplate> templates = ConfigData.Config.MachineTemplates;
            List<MachineTemplate> temps = null;

            //加载电极 属性里面对应的机台后处理
            if (!string.IsNullOrEmpty(this.PostPart.ProgramAttribute.Postprocess_Name))
            {

                // Names are comma-separated with empty entries dropped, so "A,,B" yields A and B;
                // each name matches a template by Name or PostName.
                List<string> parserList = this.PostPart.ProgramAttribute.Postprocess_Name.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (parserList.Count > 0)
                {
                    //从配置文件重新查询这几个机台
                    foreach (string name in parserList)
                    {
                        temps = templates.Where(t => t.Name == name || t.PostName == name).ToList();
                        foreach (MachineTemplate temp in temps)
                        {
                            // Contains keeps a template from being added twice when two names
                            // match it.
                            if (!this.Machines.Contains(temp))
                            {
                                this.Machines.Add(temp);
                            }
                        }
                    }

                    // If any attribute name matched, the material lookup is skipped; otherwise it
                    // runs as if the attribute were empty.
                    if (this.Machines.Count > 0)
                    {
                        return ;
                    }
                }
            }

            //从程序单加载机台 
            List<MtNxHelper.Entity.PostBillTypeEnum> postTypes = new List<MtNxHelper.Entity.PostBillTypeEnum>();
           
            // For an electrode, the distinct post bill types of all bills' group objects are
            // collected, whether the bill is selected or not; other parts use Steel only.
            if(this.PostPart.IsElectorde)
            {
                //查询出后处理的 M 代码类型
                foreach (PostBill bill in this.PostPart.PostBills)
                {

                    foreach (GroupPostNXObject groupPostNXObject in bill.GroupPostNXObjects)
                    {
                        if (!postTypes.Contains(groupPostNXObject.PostBillType))
                        {
                            postTypes.Add(groupPostNXObject.PostBillType);
                        }
                    }
                }
            }
            else
            {
                //铜针
                postTypes.Add(MtNxHelper.Entity.PostBillTypeEnum.Steel);
            }

            //按 M 代码类型查询机台
            foreach (MtNxHelper.Entity.PostBillTypeEnum postBillType in postTypes)
            {
                //确定材料类型
                //可以按M指令进行分类
                switch (postBillType)
                {
                    // Each material type selects the templates flagged for it; for example, CU
                    // picks those with IsCopper.
                    case MtNxHelper.Entity.PostBillTypeEnum.Steel:
                        temps = templates.Where(t => t.IsSteel).ToList();
                        break;
                    case MtNxHelper.Entity.PostBillTypeEnum.CU:
                        temps = templates.Where(t => t.IsCopper).ToList();
                        break;
                    case MtNxHelper.Entity.PostBillTypeEnum.GR:
                        temps = templates.Where(t => t.IsGraphite).ToList();
                        break;
                    
                    default:
                        break;
                }

                //末查询到机台
                if (temps == null || temps.Count == 0)
                {
                    continue;
                }
                else
                {
                    // Machines ends as the union of all matches in first-found order, without
                    // repeats.
                    foreach (MachineTemplate temp in temps)
                    {
                        if (!this.Machines.Contains(temp))
                        {
                            this.Machines.Add(temp);
                        }
                    }
                }
            }
        }

      
    }
}
