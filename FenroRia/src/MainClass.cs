/*
 * Hooks an NX add-in into the session and routes its menu buttons to helper entry points. Startup
 * runs once at load. It sets up Windows Forms rendering and resources, then binds each action name
 * to a static callback through InitMenuAction. It also registers part-open and part-save handlers,
 * logs the elapsed time and stores the server entrance. Most callbacks are thin forwarders that
 * call one helper entry method and hand Continue back to NX. The static UFSession is shared by a
 * test callback and by the context-menu hook, which adds the EDM-direction button by its
 * registered action name.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using MtDialog;
using static MtEntity.Config.ConfigData;
using MtEntity.Server;
using MtImsLibrary;
using MtNxHelper.CAM;
using MtNxHelper.ElectrodeAssembly;
using MtNxHelper.ElectrodeBase;
using MtNxHelper.ElectrodeCheckPoint;
using MtNxHelper.ElectrodeContactSurfaceAnalysis;
using MtNxHelper.ElectrodeInfo;
using MtNxHelper.ElectrodeInitialize;
using MtNxHelper.ElectrodeInputOut;
using MtNxHelper.ElectrodeTools;
using MtNxHelper.Utils;
using MtServerInterfaceV9;
using NXOpen;
using NXOpen.MenuBar;
using NXOpen.UF;
using NXOpen.Utilities;

namespace FenroRia
{
    /// <summary>
    /// Holds only static members, since NX calls the static Startup and the static delegates
    /// registered below without needing an instance.
    /// </summary>
    public class MainClass
    {
        /// <summary>
        /// Fetched once when the class is first used. Mt_Test_B reuses it to draw temporary text,
        /// and ConfigureContextMenu reuses it to ask which application module is active.
        /// </summary>
        private static UFSession ufs = UFSession.GetUFSession();

        #region 开发者测试代码

        /// <summary>
        ///     测试A，请勿修改
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Test_A(MenuButtonEvent menu)
        {
            // Starts the screen-position point picker with an empty prompt; no result is kept
            // here, and the button returns Continue afterwards.
            SelectPointTools.SpecifyScreenPositionPoint("");
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     测试B，请勿修改
        /// </summary>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Test_B(MenuButtonEvent menu)
        {
            // An exception from picking or drawing lands in the catch below, so NX still receives
            // Continue instead of the exception leaving the menu callback.
            try
            {
                // Asks the user for a point; p is the location the text is anchored to in the next
                // call.
                var p = SelectPointTools.PickPoint("asdf");
                // A default-constructed property block is passed because the UF call takes it by
                // ref; no fields of it are set here.
                UFObj.DispProps dispProps = new UFObj.DispProps();
                // Draws the text as temporary display in the work view at p. Passing Tag.Null as
                // the view goes with the WorkView selector rather than naming one specific view.
                ufs.Disp.DisplayTemporaryText(Tag.Null, UFDisp.ViewType.WorkView, "asd", p, 0, ref dispProps, 12, 1);
            }
            catch (Exception ex)
            {
                // Only the exception message is shown, in an NX error box, and execution then
                // falls through to the Continue return.
                UI.GetUI().NXMessageBox.Show("错误", NXMessageBox.DialogType.Error, ex.Message);
            }

            return MenuBarManager.CallbackStatus.Continue;
        }

        #endregion
        /// <summary>
        /// 挂载的开始方法  
        /// </summary>
        /// <returns>状态（0，成功；1失败）</returns>
        public static int Startup()
        {
            // Everything from resource setup to the server lookup sits in one try, so a failure at
            // any step skips every step after it.
            try
            {
                // Timing starts before resource setup. The logged figure covers setup, action
                // registration, the update check inside InitMenuAction and handler registration,
                // but not the server lookup.
                var sw = Stopwatch.StartNew();

                // 加载配置文件及资源文件
                Application.EnableVisualStyles();
                // Windows Forms throws if this runs after the first window in the process exists.
                // Placing it before NxInit and menu registration keeps it ahead of any dialog
                // those steps could open.
                Application.SetCompatibleTextRenderingDefault(false);
                // Mt_Reset_Resource_Files repeats this same call, so the reset button reloads
                // through exactly the path used at startup.
                NxInit.Init(true);

                //加载按钮
                InitMenuAction();

                //打开部件触发方法
                Session.GetSession().Parts.AddPartOpenedHandler(OnPartOpened);
                //保存部件触发方法
                Session.GetSession().Parts.AddPartSavedHandler(PartSavedHandler);
                // Stopped before both log lines, so they carry the same value. For example, 850
                // elapsed milliseconds produces 850 in the English line and in the Chinese line.
                sw.Stop();
                PubTools.WriteNXLog($"The Pritarix startup time is {sw.ElapsedMilliseconds} milliseconds;");
                PubTools.WriteNXLog($"模士登外挂启动时间{sw.ElapsedMilliseconds}毫秒;");
                // Assigned last, outside the timed span. If any earlier step throws, this
                // assignment is skipped, while actions and handlers already registered stay
                // registered.
                Server.ServerEntrance = MtServerInterfaceV9.MainClass.GetServer();
                return 0;
            }
            catch (Exception ex)
            {
                // Startup failures reach the user as an NX error box titled Startup that carries
                // only the exception message.
                UI.GetUI().NXMessageBox.Show("Startup", NXMessageBox.DialogType.Error, ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Registered in Startup as the part-saved handler; its body is empty, so a save triggers
        /// no add-in work.
        /// </summary>
        public static void PartSavedHandler(BasePart part)
        {
        }

        /// <summary>
        ///     打开部件触发事件
        /// </summary>
        /// <param name="part"></param>
        private static void OnPartOpened(BasePart part)
        {
            try
            {
                var b = false;
                if (b)
                    if (Config.OpenAssociatedComponents && part.ComponentAssembly != null &&
                        part.ComponentAssembly.RootComponent != null)
                    {
                        var cpns = part.ComponentAssembly.RootComponent.GetChildren();
                        foreach (var item in cpns)
                        {
                            DesignComponent designComponent = new DesignComponent();
                            PropertyTool.ReadPropertyToObject(designComponent, item);
                            if (designComponent.Object_Type == ObjectTypeEnum.Electrode)
                                if (string.IsNullOrEmpty(designComponent.Project_Path) == false)
                                {
                                    foreach (Part p in Session.GetSession().Parts)
                                        if (p.FullPath == designComponent.Project_Path)
                                            return;

                                    Session.GetSession().Parts.OpenBase(designComponent.Project_Path,
                                        out var partLoadStatus);
                                }
                        }
                    }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     加载菜单栏按钮
        /// </summary>
        private static void InitMenuAction()
        {
            // The one UI handle used for every menu registration in this method.
            var ui = UI.GetUI();

            //加载按钮方法
            ui.MenuBarManager.AddMenuAction("Mt_Init_Electrode_Project",
                Mt_Init_Electrode_Project); //初始化电极项目，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Part_Naming",
                Mt_Part_Naming); //命个名，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Drawing_Coordinates",
                Mt_Drawing_Coordinates); //图纸坐标管理，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Create_Electrode_Assembly",
                Mt_Create_Electrode_Assembly); //创建电极装配，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Component_Manager",
                Mt_Component_Manager); //部件管理器，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Create_Component",
                Mt_Electrode_Create_Component); //创建电极部件，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Program_Create_Component",
                Mt_Program_Create_Component); //创建程序部件，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Rib_Strengthen_Top",
                Mt_Rib_Strengthen_Top); //顶部加强筋，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Rib_Strengthen_Side",
                Mt_Rib_Strengthen_Side); //侧面加强筋，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Create_Electrode_Body",
                Mt_Create_Electrode_Body); //创建电极实体，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Explorer",
                Mt_Electrode_Explorer); //电极资源管理器，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Design_Tools",
                Mt_Electrode_Design_Tools); //电极设计工具，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Create_Base",
                Mt_Electrode_Create_Base); //创建电极基体，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Non_Standard",
                Mt_Electrode_Non_Standard); //非标电极，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Edit_Electrode_Non_Standard",
                Mt_Edit_Electrode_Non_Standard); //编辑非标电极，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_From_Other",
                Mt_From_Other); //通过其它电极创建，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Rename",
                Mt_Electrode_Rename); //重命名，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Batch_Modify_Electrode_Number",
                Mt_Batch_Modify_Electrode_Number); //批量修改电极编号，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Mirror_Electrode",
                Mt_Mirror_Electrode); //批量镜像电极，请勿修改
            // ConfigureContextMenu looks this action name up again to place the button in
            // right-click menus. The string must stay identical in both places.
            ui.MenuBarManager.AddMenuAction("Mt_Edit_Electrode_EDM_Direction",
                Mt_Edit_Electrode_EDM_Direction); //编辑电极放电方向，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Delete_Electrode_Base",
                Mt_Delete_Electrode_Base); //删除电极基体，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Delete_Electrode_Property",
                Mt_Delete_Electrode_Property); //删除电极属性，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Contact_Surface_Analyze",
                Mt_Electrode_Contact_Surface_Analyze); //电极对电极分析，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Drawing",
                Mt_Electrode_Drawing); //电极图纸，请勿修改  
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Export",
                Mt_Electrode_Export); //导出图纸，请勿修改 
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Export_PDF",
                Mt_Electrode_Export_PDF); //导出图纸PDF，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Material",
                Mt_Electrode_Material); //打印电极材料单，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Check_Data",
                Mt_Electrode_Check_Data); //电极校码，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Batch_Check_Point",
                Mt_Batch_Check_Point); //批量打点，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electorde_Batch_Check_Point",
                Mt_Electorde_Batch_Check_Point); //电极按基准打编码，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Batch_Post_Process",
                Mt_Batch_Post_Process); //批量程序后处理，请勿修改
            // The action name and the method name differ here: menus use
            // Mt_Edit_Electrode_Information, while the handler is Edit_Electrode_Information.
            ui.MenuBarManager.AddMenuAction("Mt_Edit_Electrode_Information",
                Edit_Electrode_Information); //编辑基本信息，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_System_Config",
                Mt_System_Config); //系统参数设置，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_About_Ims",
                Mt_About_Ims); //关于，请勿修改 
            ui.MenuBarManager.AddMenuAction("Mt_Update_Lanrelor",
                Mt_Update_Lanrelor); //更新系统，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Open_Custom_Path",
                Mt_Open_Custom_Path); //打开自定义目录，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Open_Work_Path",
                Mt_Open_Work_Path); //打开当前工作路径，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Reset_Resource_Files",
                Mt_Reset_Resource_Files); //重置资源文件，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Drawing_Template",
                Mt_Drawing_Template); //图纸模板管理，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Program",
                Mt_Electrode_Program); //工艺要点管理界面，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Program_Remark",
                Mt_Program_Remark); //程序说明，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Post_Process",
                Mt_Post_Process); //程序后处理，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Tool_Library",
                Mt_Tool_Library); // 刀具库，请勿修改
            ui.MenuBarManager.AddMenuAction("Mt_Holder_Library",
                Mt_Holder_Library); // 刀柄库，请勿修改
            // The box tool follows the same pattern; its handler CreateBox forwards to the box
            // helper.
            ui.MenuBarManager.AddMenuAction("Mt_Create_Box", CreateBox);
            // Registers ConfigureContextMenu as a callback that NX runs when it assembles a
            // context menu, which lets the add-in insert its own button.
            ui.MenuBarManager.RegisterConfigureContextMenuCallback("Lanrelor", "MT_Right_menu",
                ConfigureContextMenu);
            // The developer test actions are registered exactly like the real ones, so any menu
            // entry naming them can trigger them.
            ui.MenuBarManager.AddMenuAction("Mt_Test_A", Mt_Test_A); // 测试用途A,开发者专用
            ui.MenuBarManager.AddMenuAction("Mt_Test_B", Mt_Test_B); // 测试用途B,开发者专用

            #region 检查更新

            //检查更新
            if (!System.Diagnostics.Debugger.IsAttached)
                LanrelorUpdateClass.Main(Assembly.GetExecutingAssembly().GetName().Version.ToString());

            #endregion
        }

        /// <summary>
        ///     批量镜像电极
        /// </summary>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Mirror_Electrode(MenuButtonEvent buttonEvent)
        {
            // Like the other forwarders, the helper does all the work. Returning Continue tells NX
            // to carry on with its normal handling of the menu action.
            MtNxHelper.ElectrodeBatch.BatchEntrance.MirrorElectrodeMain();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     批量修改电极编号
        /// </summary>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Batch_Modify_Electrode_Number(MenuButtonEvent buttonEvent)
        {
            MtNxHelper.ElectrodeBatch.BatchEntrance.BatchModifyElectrodeNumberMain();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     图纸模板管理
        /// </summary>
        /// <param name="buttonEvent"></param>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Drawing_Template(MenuButtonEvent buttonEvent)
        {
            MtNxHelper.Config.DrawingTemplateEntrance.main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     编辑电极重命名
        /// </summary>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Electrode_Rename(MenuButtonEvent buttonEvent)
        {
            MtNxHelper.ElectrodeBatch.BatchEntrance.ElectrodeRenameMain();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极导出PDF
        /// </summary>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Electrode_Export_PDF(MenuButtonEvent buttonEvent)
        {
            // Shares Export.Main with Mt_Electrode_Export: this PDF button passes true, while the
            // plain export button passes false.
            MtNxHelper.ElectrodeDrawing.Export.Main(true);
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极批量程序后处理
        /// </summary>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Batch_Post_Process(MenuButtonEvent buttonEvent)
        {
            // Batch post-processing and batch check points (next handler) both come from
            // ElectrodeInfo. The single-program post-processing in Mt_Post_Process comes from the
            // PostProcess helpers instead.
            MtNxHelper.ElectrodeInfo.BatchPostProcess.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极批量程序打点
        /// </summary>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Batch_Check_Point(MenuButtonEvent buttonEvent)
        {
            MtNxHelper.ElectrodeInfo.BatchCheckPoint.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极材料清单
        /// </summary>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Electrode_Material(MenuButtonEvent buttonEvent)
        {
            MtNxHelper.ElectrodeInfo.ElectrodeMaterialList.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极导出图纸
        /// </summary>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Electrode_Export(MenuButtonEvent buttonEvent)
        {
            // False selects the other path of the shared export entry that Mt_Electrode_Export_PDF
            // calls with true.
            MtNxHelper.ElectrodeDrawing.Export.Main(false);
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     刀柄管理
        /// </summary>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Holder_Library(MenuButtonEvent buttonEvent)
        {
            // Unlike the tool library, which opens through a Main entry, the holder library is
            // reached through GetHolder.
            HolderLibrary.GetHolder();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     刀具管理
        /// </summary>
        /// <param name="buttonEvent"></param>
        /// <returns></returns>
        private static MenuBarManager.CallbackStatus Mt_Tool_Library(MenuButtonEvent buttonEvent)
        {
            ToolLibraryEntrance.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     重置资源文件
        /// </summary>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Reset_Resource_Files(MenuButtonEvent menu)
        {
            // Reruns the startup resource load, then confirms with an information box. There is no
            // try here, so if Init throws, the exception leaves this callback before the box
            // appears.
            NxInit.Init(true);
            UI.GetUI().NXMessageBox.Show("Prompt", NXMessageBox.DialogType.Information, "OK");
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     系统参数设置
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_System_Config(MenuButtonEvent menu)
        {
            MtEntity.Config.ConfigMain.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     关于Lanrelor
        /// </summary>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_About_Ims(MenuButtonEvent menu)
        {
            // ShowDialog is modal, so the callback does not return Continue until the about box is
            // closed.
            var about = new AboutBox();
            about.ShowDialog();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     更新
        /// </summary>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Update_Lanrelor(MenuButtonEvent menu)
        {
            // The manual update creates an instance and calls UpdateSystem. The automatic check in
            // InitMenuAction instead calls the static Main with the version string.
            MtNxHelper.Utils.LanrelorUpdateClass mSAU = new MtNxHelper.Utils.LanrelorUpdateClass();
            mSAU.UpdateSystem();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     初始化电极项目
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Init_Electrode_Project(MenuButtonEvent menu)
        {
            ElectrodeProjectInitialize.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     命个名
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Part_Naming(MenuButtonEvent menu)
        {
            PartBodyNaming.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     图纸坐标管理
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Drawing_Coordinates(MenuButtonEvent menu)
        {
            MtNxHelper.ElectrodeInputOut.CoordinateManagement.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     创建电极装配
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Create_Electrode_Assembly(MenuButtonEvent menu)
        {
            MtNxHelper.ElectrodeAssembly.CreateElectrodeAssembly.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     部件管理器
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Component_Manager(MenuButtonEvent menu)
        {
            ComponentManager.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     创建电极部件
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Create_Component(MenuButtonEvent menu)
        {
            // Both component buttons share CreateComponent.Main: this one passes true, while
            // Mt_Program_Create_Component passes false.
            CreateComponent.Main(true);
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     创建程序部件
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Program_Create_Component(MenuButtonEvent menu)
        {
            // Same entry as the electrode variant, selected by passing false.
            CreateComponent.Main(false);
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极图纸
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Drawing(MenuButtonEvent menu)
        {
            MtNxHelper.ElectrodeDrawing.ElectrodeDrawing.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     创建电极基体
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Create_Base(MenuButtonEvent menu)
        {
            CreateElectrodeBase.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     非标电极
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Non_Standard(MenuButtonEvent menu)
        {
            // Calls the parameterless entry, while Mt_Edit_Electrode_Non_Standard calls the same
            // class's Main with true.
            ElectrodeNonStandard.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     编辑非标电极
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Edit_Electrode_Non_Standard(MenuButtonEvent menu)
        {
            // Passing true selects the edit path of the entry that Mt_Electrode_Non_Standard calls
            // without arguments.
            MtNxHelper.ElectrodeBase.ElectrodeNonStandard.Main(true);
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     通过其它电极创建
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_From_Other(MenuButtonEvent menu)
        {
            FromOtherElectrode.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     编辑电极放电方向
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Edit_Electrode_EDM_Direction(MenuButtonEvent menu)
        {
            EditElectrodeEDMDirection.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     删除电极基本体
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Delete_Electrode_Base(MenuButtonEvent menu)
        {
            // DeleteElectrodeBase serves two buttons: base deletion through Main here, and
            // property deletion through MainDeleteProperty.
            DeleteElectrodeBase.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     删除电极属性
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Delete_Electrode_Property(MenuButtonEvent menu)
        {
            // Same class as base deletion; only the entry method differs.
            DeleteElectrodeBase.MainDeleteProperty();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极对电极分析
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Contact_Surface_Analyze(MenuButtonEvent menu)
        {
            ElectrodeContactSurfaceAnalysis.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     创建Box工具
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus CreateBox(MenuButtonEvent menu)
        {
            MtNxHelper.ET.CreateBox.CreateBox.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     打开工作路径
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Open_Work_Path(MenuButtonEvent menu)
        {
            // Both folder buttons go through PubTools: this one opens the part's work path, and
            // the next opens the custom directory.
            PubTools.OpenPartPath();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     打开自定义目录
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Open_Custom_Path(MenuButtonEvent menu)
        {
            PubTools.OpenCustomPath();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极设计工具
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Design_Tools(MenuButtonEvent menu)
        {
            MtNxHelper.ET.ElectrodeDesignTools.ElectrodeDesignTools.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     创建电极实体
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Create_Electrode_Body(MenuButtonEvent menu)
        {
            MtNxHelper.ElectrodeTools.CreateElectrodeBody.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     侧面筋位
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Rib_Strengthen_Side(MenuButtonEvent menu)
        {
            MtNxHelper.ET.RibStrengthenSide.RibStrengthenSide.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     编辑基本信息
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Edit_Electrode_Information(MenuButtonEvent menu)
        {
            EditElectrodeInformation.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极校码
        /// </summary>
        /// <param name="menu"></param> 
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Check_Data(MenuButtonEvent menu)
        {
            MtNxHelper.ElectrodeCheckPoint.ElectordeCheckPoint.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极按基准打编码
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electorde_Batch_Check_Point(MenuButtonEvent menu)
        {
            MtNxHelper.ElectrodeCheckPoint.ElectordeBatchCheckPoint.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     顶部筋位
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Rib_Strengthen_Top(MenuButtonEvent menu)
        {
            MtNxHelper.ET.RibStrengthenTop.RibStrengthenTop.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极资源管理器
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Explorer(MenuButtonEvent menu)
        {
            ElectrodeInfoEntrance.ElectrodeExplorer();
            return MenuBarManager.CallbackStatus.Continue;
        }


        /// <summary>
        ///     程序工艺要点
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Program_Remark(MenuButtonEvent menu)
        {
            MtNxHelper.PostProcess.ProgramRemarkDialog.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     程序后处理
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Post_Process(MenuButtonEvent menu)
        {
            MtNxHelper.PostProcess.PostProcess.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     电极程序
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Program(MenuButtonEvent menu)
        {
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        ///     右击atrp及entp事件
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="props"></param>
        /// <returns></returns>
        public static int ConfigureContextMenu(NXOpen.MenuBar.ContextMenu menu, ContextMenuProperties props)
        {
            int app_id;
            // Reads the id of the NX application module that is currently active; the branch below
            // depends on it.
            ufs.UF.AskApplicationModule(out app_id);
            // Stays null unless the branch below runs.
            MenuButton button = null;
            // The button is added only when the module id equals 40 and the menu context is
            // something other than Assemblies.ComponentAssembly. In that context, or in any other
            // module, the menu is left unchanged.
            if (app_id == 40 && props.Context != "Assemblies.ComponentAssembly")
            {
                // Finds the button by the action name registered in InitMenuAction, so this string
                // has to match that registration.
                button = UI.GetUI().MenuBarManager.GetButtonFromName("Mt_Edit_Electrode_EDM_Direction");
                // Position 0 puts the button first and the separator at 1 directly after it. For
                // example, a menu [A, B] becomes [button, separator, A, B].
                menu.AddMenuButton(button, 0);
                menu.AddSeparator(1);
            }

            // Returns 0 whether or not the menu was changed.
            return 0;
        }
    }
}
