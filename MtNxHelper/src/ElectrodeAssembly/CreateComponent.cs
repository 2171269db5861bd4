/*
 * Creates a new electrode or program component inside the displayed assembly, and can also add
 * existing part files to it as components. Main repeatedly calls CreateComponentMain, which shows
 * CreateComponentDialog until the user cancels or CheckData passes. NewCompoent then builds the
 * new component part and saves it to a path from GetFileName. It re-adds every selected
 * component's prototype at its current position and writes PartAssemblyComponents properties onto
 * the new part. CreateComponentData is shared by the dialog and creation code: the dialog copies
 * each block change into it, derives the preview file name from the configured naming rule, and
 * fills mould and part fields from the first selected component's properties.
 */
using MtNxHelper.Utils;
using MtNxHelper.Base;
using MtImsLibrary;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UFModle = NXOpen.UF.UFModl;
using MtEntity.Config;
using static System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary;
using MtEntity;
using NXOpen.Graphics;

namespace MtNxHelper.ElectrodeAssembly
{
    public class CreateComponent
    {
        /// <summary>
        /// Runs create rounds back to back. Each round builds a fresh dialog and data object, so
        /// the names collected for duplicate checks include the part made in the round before. The
        /// loop ends when a round returns null, either because the user left the dialog or because
        /// creation threw and was reported.
        /// </summary>
        public static void Main(bool isElectrode)
        {
            // Stops before any dialog opens when PubTools.CheckWorkPrtExist reports false.
            if (!PubTools.CheckWorkPrtExist()) { return; }
            MtComponent component = null;
            do
            {
                component = CreateComponentMain(isElectrode);

            } while (component != null);
        }
        /// <summary>
        /// 创建组件
        /// </summary>
        /// <param name="type"></param>
        /// <returns>返回组件</returns>
        public static MtComponent CreateComponentMain(bool isElectrode)
        {
            // The same dialog and Data object are reused on every re-show, so values the user
            // typed survive a failed CheckData and are pushed back into the blocks by
            // dialogShown_cb.
            var dialog = new CreateComponentDialog();
            dialog.Data = new CreateComponentData();
            dialog.Data.IsElectrode = isElectrode;
            bool flag = false;
            while (true)
            {
                // Any response other than Ok ends the round with no component created.
                if (dialog.Show() != NXOpen.Selection.Response.Ok)
                    break;
                // CheckData shows its own warning on failure, and the loop then shows the dialog
                // again. Only a passing check sets flag and leads to creation.
                if (dialog.Data.CheckData())
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                return NewCompoent(dialog.Data);
            }
            return null;
        }
        /// <summary>
        /// 新建组件
        /// </summary>
        /// <param name="data">新建组件的数据</param>
        /// <returns>创建成功的组件</returns>
        private static MtComponent NewCompoent(CreateComponentData data)
        {
            // Any exception in the steps below is shown in an NX error box and turns into a null
            // result, which also ends the loop in Main.
            try
            {
                // The display part is used as the assembly that receives the new component, and it
                // is restored as work part at the end.
                Part workPart = Session.GetSession().Parts.Display;
                FileInfo file = new FileInfo(workPart.FullPath);
                // Computed before creation. For program components this may create the program
                // folder, even if a later step fails.
                string fileName = GetFileName(data);
                UFSession theUFSession = UFSession.GetUFSession();
                Tag partTag = theUFSession.Assem.AskWorkPart();
                // Reference set used both for the new component and for the prototypes re-added
                // below.
                string refsetNameOption = "Entire Part";
                int newComponentLayer = 1;
                int units = -1;
                double[] basePoint = new double[3] { 0.0, 0, 0 };
                double[] orienation = new double[] { 1.0, 0, 0, 0, 1.0, 0 };
                Tag[] tagObjs = new Tag[] { };
                Tag part1 = 0;
                // PreviewFileName is passed as both the component name and the new part file name.
                // The part is then saved under the full path from GetFileName.
                theUFSession.Assem.CreateComponentPart(workPart.Tag,   //Work part
                                                       data.PreviewFileName,  //Component name
                                                       refsetNameOption,  //Reference Set
                                                       data.PreviewFileName,   //New part file name (FileName+".prt")
                                                       newComponentLayer,    //New component layer
                                                       units,     //Absolute Part 
                                                       basePoint,    //Base point
                                                       orienation,    //Orientation
                                                       0,      //Number of linked objects
                                                       tagObjs,    //Linked objects
                                                       out part1);
                // Turns the returned instance tag into the tag of the part that instance points
                // to, which is the newly created part.
                Tag new_child = theUFSession.Assem.AskChildOfInstance(part1);
                var coms = workPart.ComponentAssembly.RootComponent.GetChildren();
                // Finds the new component among the top-level children by display name. First
                // throws when nothing matches, and the catch below reports that.
                var compontents = coms.Where(com => com.DisplayName == data.PreviewFileName);
                var newc = compontents.First();
                Part newpart = (Part)NXObjectManager.Get(new_child);

                // Writes the new part to the folder chosen by GetFileName. For electrodes this is
                // beside the display part; otherwise it is the program folder one level up.
                newpart.SaveAs(fileName);

                var cs = data.SelectObjects;

                // Only objects whose runtime type is exactly Component are handled here. Selected
                // bodies pass through without effect, and so do components that have no prototype.
                foreach (TaggedObject item in cs)
                {
                    if (item.GetType() == typeof(Component))
                    {
                        var com = item as Component;
                        if (com.Prototype != null)
                        {
                            // The selected component's origin and full 3x3 orientation are copied,
                            // so its prototype is placed again at the same location and rotation.
                            com.GetPosition(out Point3d corigin, out Matrix3x3 corientation);
                            basePoint = new double[3] { corigin.X, corigin.Y, corigin.Z };
                            orienation = new double[] { corientation.Xx, corientation.Xy, corientation.Xz, corientation.Yx, corientation.Yy, corientation.Yz, corientation.Zx, corientation.Zy, corientation.Zz };
                            var prototype = com.Prototype as Part;
                            Tag coppyPart;
                            UFPart.LoadStatus status;
                            coppyPart = 0;
                            int layer = ConfigData.Config.ElectrodeComponentLayer;
                            // Adds another instance of the selected component's prototype file to
                            // the display part. It uses the prototype's name and the configured
                            // electrode layer, and returns the new instance tag in coppyPart.
                            theUFSession.Assem.AddPartToAssembly(workPart.Tag, prototype.FullPath, refsetNameOption, prototype.Name, basePoint, orienation, layer, out coppyPart, out status);
                            var newComponent = (NXObject)NXObjectManager.Get(coppyPart);
                            // Marks the added instance as a design component and records the
                            // prototype's full path, so it can be traced back to its source file.
                            var mouldProperty = new DesignComponent();
                            mouldProperty.Project_Path = prototype.FullPath;
                            mouldProperty.Object_Type = MtImsLibrary.ObjectTypeEnum.DesignComponent;
                            PropertyTool.SetProperty(mouldProperty, newComponent);
                        }
                    }
                }
                // 设置 属性
                var property = new PartAssemblyComponents();
                // The dialog values are copied one to one onto the property object. PartQuantity
                // defaults to 1 in CreateComponentData.
                property.Mould_ID = data.MouldID;
                property.Part_ID = data.PartNumber;
                property.Number_Of_Parts = data.PartQuantity;
                property.Object_Name = data.PartName;
                property.Customer = data.CustomerInformation;
                property.Designer = data.Designers;
                property.Materials = data.PartMaterial;
                property.Object_Type = ObjectTypeEnum.ElectrodeAssembly;
                property.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                property.CreateAt = DateTime.Now;
                property.DateModified = DateTime.Now;
                // The properties go onto the new part itself, not onto the component instance
                // found at 96.
                PropertyTool.SetProperty(property, newpart);
                // The wrapper pairs the component found by name with the property object just
                // written, and is typed as an electrode component for both electrode and program
                // rounds.
                var com1 = new MtComponent
                {
                    ComponentName = newc.DisplayName,
                    NxComponent = newc,
                    ComponentType = MtComponentTypeEnum.ElectrodeComponent,
                    ObjectProerty = property
                 };
                ComponentManagerData.GetChildrnComponent(com1);
                // Makes the display part the work part again before returning, whatever the
                // creation calls left as work part.
                Session.GetSession().Parts.SetWork(workPart);
                return com1;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Component", NXMessageBox.DialogType.Error, ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// 添加组件
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        public static List<MtComponent> AddComponent(string[] files)
        {
            // Adds each given part file under the display part and returns one wrapper per file,
            // in the order of the array.
            var components = new List<MtComponent>();
            Part workPart = Session.GetSession().Parts.Display;
            int layer = ConfigData.Config.ElectrodeComponentLayer;
            UFSession theUFSession = UFSession.GetUFSession();
            // These instances use the MODEL reference set, unlike NewCompoent, which uses Entire
            // Part.
            string refsetNameOption = "MODEL"; //引用集
            double[] basePoint = new double[3] { 0.0, 0, 0 };
            double[] orienation = new double[] { 1.0, 0, 0, 0, 1.0, 0 };
            foreach (var file in files)
            {
                Tag part1;
                // Each file is placed at the origin on the configured electrode layer, with an
                // empty instance name.
                theUFSession.Assem.AddPartToAssembly(workPart.Tag, file, refsetNameOption, "", basePoint, orienation, layer, out part1, out UFPart.LoadStatus status);
                Tag new_child = theUFSession.Assem.AskChildOfInstance(part1);
                Part newpart = (Part)NXObjectManager.Get(new_child);
                // The component is looked up by matching its display name to the loaded part's
                // name. If nothing matches, the result is null and is handed straight to
                // GetMtComponent.
                var component = GetComponentByPart(newpart);
                components.Add(GetMtComponent(component));
            }
            return components;
        }
        /// <summary>
        /// 通过Part获取组件
        /// </summary>
        /// <param name="part"></param>
        /// <returns></returns>
        private static Component GetComponentByPart(Part part)
        {
            // Scans only the top-level children of the display part's root component and returns
            // the first one whose display name equals the part name. It returns null for a null
            // part or when nothing matches.
            Part workPart = Session.GetSession().Parts.Display;
            if (part == null)
            {
                return null;
            }
            var els = workPart.ComponentAssembly.RootComponent.GetChildren();
            foreach (var el in els)
            {
                if (el.DisplayName == part.Name)
                {
                    return el;
                }
            }
            return null;
        }
        /// <summary>
        /// 获取组件成MtComponent
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        private static MtComponent GetMtComponent(Component component)
        {
            // Reads the PartAssemblyComponents properties stored on the component and wraps them
            // with the component as an electrode MtComponent.
            var mouldProperty = PropertyTool.GetProperty<MtImsLibrary.PartAssemblyComponents>(component);
            var com1 = new MtComponent
            {
                ComponentName = component.DisplayName,
                NxComponent = component,
                ComponentType = MtComponentTypeEnum.ElectrodeComponent,
                ObjectProerty = mouldProperty
            };
            ComponentManagerData.GetChildrnComponent(com1);
            return com1;
        }
        // 根据当前组件信息获取路径
        private static string GetFileName(CreateComponentData data)
        {
            // Chooses where a new part file goes. For a display part in folder B whose parent is
            // A, an electrode becomes B/<PreviewFileName>.prt and a program component becomes
            // A/<ProgramFolderName>/<PreviewFileName>.prt.
            Part workPart = Session.GetSession().Parts.Display;
            FileInfo file = new FileInfo(workPart.FullPath);
            if (data.IsElectrode)
            {
                return Path.Combine(file.Directory.FullName, data.PreviewFileName + ".prt");
            }
            else
            {
                var config = ConfigData.Config;
                string folder = Path.Combine(file.Directory.Parent.FullName, config.ProgramFolderName);
                // The program folder is created on first use so that the later SaveAs has an
                // existing directory.
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                return Path.Combine(file.Directory.Parent.FullName, config.ProgramFolderName, data.PreviewFileName + ".prt");
            }
        }
        /// <summary>
        /// 复制一个新的body
        /// </summary>
        /// <param name="bodyTAG"></param>
        /// <returns></returns>
        private static Tag CopyBody(Tag bodyTAG)
        {
            // Creates a linked body from bodyTAG into the current work part with delete_original
            // set. It returns the tag from the out parameter, or 0 after showing an error box when
            // the call throws.
            try
            {
                UFSession theUFSession = UFSession.GetUFSession();
                Tag feature = 0;
                Tag partTag = theUFSession.Assem.AskWorkPart();
                bool delete_original = true;
                Tag numberOfNewBodies = 0;
                theUFSession.Wave.CreateLinkedBody(bodyTAG, feature, partTag, delete_original, out numberOfNewBodies);
                return numberOfNewBodies;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Linked Body", NXMessageBox.DialogType.Error, ex.ToString());
                return 0;
            }
        }
        /// <summary>
        /// 把组件添加到组件中
        /// </summary>
        /// <param name="workPartTAG">需要添加的部件</param>
        /// <param name="PartName">添加的部件名称，含后缀</param>
        /// <returns></returns>
        private static Tag AddAssem(Tag workPartTAG, string PartName)
        {
            // Builds the full path from PubTools.GetPartPath and PartName, which must include the
            // extension. It adds that file to workPartTAG at the origin with the MODEL reference
            // set and returns the new occurrence tag, or 0 after an error box.
            try
            {
                UFSession theUFSession = UFSession.GetUFSession();
                string path = PubTools.GetPartPath();
                string fullPath = Path.Combine(path, PartName);
                string refsetNameOption = "MODEL"; //引用集
                double[] basePoint = new double[3] { 0.0, 0, 0 };
                double[] orienation = new double[] { 1.0, 0, 0, 0, 1.0, 0 };
                int newComponentLayer1 = -1;
                UFPart.LoadStatus a;
                theUFSession.Assem.AddPartToAssembly(workPartTAG, fullPath, refsetNameOption, "12-10", basePoint, orienation, newComponentLayer1, out Tag partOccurrence, out a);
                return partOccurrence;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Add Part To Assembly", NXMessageBox.DialogType.Error, ex.ToString());
                return 0;
            }
        }
        /// <summary>
        /// 删除所有的参数
        /// </summary>
        private static void RemoveParameter()
        {
            // Collects the solid-type objects with subtype 0 in the work part and removes their
            // parameters in one call at the end.
            UFSession theUFSession = UFSession.GetUFSession();
            Tag partTag = theUFSession.Assem.AskWorkPart();
            Tag theObj = 0;
            // CycleObjsInPart1 starts from 0 and replaces theObj with the next object of the type.
            // A result of 0 means the cycle has finished, which ends the while loop.
            theUFSession.Obj.CycleObjsInPart1(partTag, UFConstants.UF_solid_type, ref theObj);
            Tag[] theList;
            theUFSession.Modl.CreateList(out theList);
            while (theObj != 0)
            {
                int type;
                int subtype;
                theUFSession.Obj.AskTypeAndSubtype(theObj, out type, out subtype);
                if (subtype == 0)
                {
                    theUFSession.Modl.PutListItem(ref theList, theObj);
                }
                theUFSession.Obj.CycleObjsInPart1(partTag, UFConstants.UF_solid_type, ref theObj);
            }
            theUFSession.Modl.DeleteObjectParms(theList);
        }
        /// <summary>
        /// Maps tagged objects to their tags in the same order. A null or empty input gives an
        /// empty array rather than null.
        /// </summary>
        private static Tag[] ConverTagObjectsToTags(TaggedObject[] taggedObjects)
        {
            if (taggedObjects == null || taggedObjects.Length == 0)
            {
                return new Tag[] { };
            }
            Tag[] tags = new Tag[taggedObjects.Length];
            for (int i = 0; i < tags.Length; i++)
            {
                tags[i] = taggedObjects[i].Tag;
            }
            return tags;
        }
    }

    /// <summary>
    ///  新建组件的数据
    /// </summary>
    public class CreateComponentData
    {
        /// <summary>
        /// Chooses the electrode or program naming rule, save folder and dialog title.
        /// </summary>
        public bool IsElectrode { get; set; }
        public SelectObjectTypeEnum ObjectType { get; set; }
        public string MouldID { get; set; }
        public string PartNumber { get; set; }
        /// <summary>
        /// Starts at 1, and LoadData shows this value in the quantity block.
        /// </summary>
        public int PartQuantity { get; set; } = 1;
        public string PartName { get; set; }
        public string PartMaterial { get; set; }
        public string Designers { get; set; }
        public string CustomerInformation { get; set; }
        /// <summary>
        /// Derived by GetComponentName from the configured rule. It is used as the component name
        /// and the file name, and checked against ExcludNewPartsName.
        /// </summary>
        public string PreviewFileName { get; set; }
        /// <summary>
        /// Lower-cased display names of the display part's top-level components. filter_cb refuses
        /// to select any of these.
        /// </summary>
        public List<string> ExcludComponents { get; set; }
        /// <summary>
        /// Names a new part must not take, compared case-insensitively in CheckData.
        /// </summary>
        public List<string> ExcludNewPartsName { get; set; }
        /// <summary>
        /// Starts as an empty array, not null, so NewCompoent can enumerate it even when nothing
        /// was selected.
        /// </summary>
        public TaggedObject[] SelectObjects = new TaggedObject[] { };
        /// <summary>
        /// The lists are created before InitData because InitData only appends to them.
        /// </summary>
        public CreateComponentData()
        {
            ExcludComponents = new List<string>();
            ExcludNewPartsName = new List<string>();
            InitData();
        }
        /// <summary>
        /// Reads the current display part, so it needs one to be open.
        /// </summary>
        public void InitData()
        {

            Part workPart = Session.GetSession().Parts.Display;
            if (workPart.ComponentAssembly.RootComponent != null)
            {
                var components = workPart.ComponentAssembly.RootComponent.GetChildren();
                foreach (var c in components)
                {
                    ExcludComponents.Add(c.DisplayName.ToLower());
                }
            }
            // Every part loaded in the session counts, not only parts in this assembly.
            foreach (Part item in Session.GetSession().Parts)
            {
                ExcludNewPartsName.Add(item.Name);
            }
            var file = new FileInfo(Session.GetSession().Parts.Display.FullPath);
            // Every file in the display part's folder counts, whatever its extension. For example,
            // a file x.prt or x.txt both block the name "x".
            foreach (var item in file.Directory.GetFiles())
            {
                ExcludNewPartsName.Add(Path.GetFileNameWithoutExtension(item.Name));
            }
        }
        /// <summary>
        /// 检查数据是否重名
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // Comparison lowers both sides, so "ABC" and "abc" clash. When PreviewFileName is
            // null, the right side is null and no name matches.
            foreach (var name in ExcludNewPartsName)
            {
                if (name.ToLower() == PreviewFileName?.ToLower())
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, $"Create Component {PreviewFileName}\r\n{CreateComponentRes.File_exists}");
                    return false;
                }
            }
            // The name check comes first, so a duplicate name is reported even when the mould and
            // part numbers are also empty.
            if (string.IsNullOrEmpty(MouldID) || string.IsNullOrEmpty(PartNumber))
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, $"{CreateComponentRes.Mold_numbers_and_part_numbers_are_not_allowed_to_be_empty}");
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// 新建组件弹窗
    /// </summary>
    class CreateComponentDialog : DialogBase
    {
        private NXOpen.BlockStyler.Group group0;// Block type: Group
        private NXOpen.BlockStyler.Enumeration enumObjectType;// Block type: Enumeration
        private NXOpen.BlockStyler.Button buttonUndo;// Block type: Button
        private NXOpen.BlockStyler.SelectObject selection_Object;// Block type: Selection
        private NXOpen.BlockStyler.Group group;// Block type: Group
        private NXOpen.BlockStyler.StringBlock stringMouldNumber;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringPartNumber;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringPartName;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringPartMaterial;// Block type: String
        private NXOpen.BlockStyler.IntegerBlock integerPartQuantity;// Block type: Integer
        private NXOpen.BlockStyler.StringBlock stringDesigners;// Block type: String
        private NXOpen.BlockStyler.StringBlock stringCustomerInformation;// Block type: String
        private NXOpen.BlockStyler.Label labelComponentName;// Block type: Label
        private NXOpen.BlockStyler.Label labelComponentNamePreview;// Block type: Label
        /// <summary>
        /// Must be set before Show, since every callback reads or writes it.
        /// </summary>
        public CreateComponentData Data { get; set; }
        protected override byte[] DlxResource { get { return MtDialog.Properties.Resources.CreateComponentDialog; } }
        protected override System.Resources.ResourceManager DlxLableResource { get { return CreateComponentRes.ResourceManager; } }
        /// <summary>
        /// Returns 0 and does nothing, so data is only taken from update_cb.
        /// </summary>
        public override int apply_cb() { return 0; }
        /// <summary>
        /// Screens each object offered to the selection block. Returning 0 turns the object down,
        /// and everything else is left to the base filter.
        /// </summary>
        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)
        {
            if (selectedObject.GetType() == typeof(Component))
            {
                var coms = (Component)selectedObject;
                // Refuses components already in the assembly's top level, matched by lower-cased
                // name, and any component that has children of its own.
                if (Data.ExcludComponents.Contains(coms.DisplayName.ToLower()) || coms.GetChildren().Length != 0)
                {
                    return 0;
                }
            }
            else if (selectedObject is Body)
            {
                // Unless the dialog is in component mode, bodies that belong to a component
                // occurrence are refused, leaving bodies owned directly by the displayed part.
                if (Data.ObjectType != SelectObjectTypeEnum.Component)
                {
                    Body body = (Body)selectedObject;
                    if (body.OwningComponent != null)
                    {
                        return 0;
                    }
                }
            }
            return base.filter_cb(block, selectedObject);
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            // Pushes every Data value into its block and refreshes the drop-down lists. It runs
            // after every update, so the blocks always mirror Data.
            if (!Data.IsElectrode)
            {
                theDialog.TopBlock.Label = CreateComponentRes.Create_Program_Component;
            }
            else
            {
                theDialog.TopBlock.Label = CreateComponentRes.Create_Component;
            }
            // 部件类型
            enumObjectType.GetProperties().SetEnum("Value", (int)Data.ObjectType);
            // 零件编号
            stringPartNumber.GetProperties().SetString("Value", Data.PartNumber);
            //模具编号
            stringMouldNumber.GetProperties().SetString("Value", Data.MouldID);
            //零件名称
            stringPartName.GetProperties().SetString("Value", Data.PartName);
            //零件材料
            stringPartMaterial.GetProperties().SetString("Value", Data.PartMaterial);
            //设计者
            stringDesigners.GetProperties().SetString("Value", Data.Designers);
            //零件数量
            integerPartQuantity.GetProperties().SetInteger("Value", Data.PartQuantity);
            //客户信息
            stringCustomerInformation.GetProperties().SetString("Value", Data.CustomerInformation);
            // 预览名称
            labelComponentNamePreview.GetProperties().SetString("Label", Data.PreviewFileName);
            // Config lists may use commas or semicolons, and empty entries are dropped. For
            // example, "A,B;;C" gives A, B and C as list items.
            var names = ConfigData.Config.DefaultDesignInterface.PartNameBaseInformation.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            //零件名称
            stringPartName.GetProperties().SetStrings("ListItems", names);
            //零件材料
            names = ConfigData.Config.DefaultDesignInterface.PartsMaterialBaseInformation.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            stringPartMaterial.GetProperties().SetStrings("ListItems", names);
            //订单类型:
            names = ConfigData.Config.DefaultDesignInterface.OrderTypeBaseInformation.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            names = ConfigData.Config.DefaultDesignInterface.FitterBaseInformation.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            // The designer list shown below comes from DesignerBaseInformation.
            names = ConfigData.Config.DefaultDesignInterface.DesignerBaseInformation.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            //设计者
            stringDesigners.GetProperties().SetStrings("ListItems", names);
            names = ConfigData.Config.DefaultDesignInterface.CustomerBaseInformation.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            //客户信息
            stringCustomerInformation.GetProperties().SetStrings("ListItems", names);
        }
        /// <summary>
        /// The selection is reset by SelectFilters each time the dialog is shown, including
        /// re-shows after a failed CheckData.
        /// </summary>
        public override void dialogShown_cb()
        {
            LoadData();
            SelectFilters();
        }
        //------------------------------------------------------------------------------
        //Method name: Initialize
        //Description: Initialize is called when the dialog is launched
        //------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            // The block IDs passed to FindBlock must match those in the dlx resource. A mismatch
            // is caught and shown as an error instead of stopping the dialog.
            try
            {
                group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
                enumObjectType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumObjectType");
                buttonUndo = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonUndo");
                selection_Object = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection_Object");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                stringMouldNumber = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringMouldNumber");
                stringPartNumber = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringPartNumber");
                stringPartName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringPartName");
                stringPartMaterial = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringPartMaterial");
                integerPartQuantity = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerPartQuantity");
                stringDesigners = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringDesigners");
                stringCustomerInformation = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringCustomerInformation");
                labelComponentName = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelComponentName");
                labelComponentNamePreview = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelComponentNamePreview");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        //------------------------------------------------------------------------------
        //Method name: Update
        //Description: Update is called when a dialog's block value has changed
        //------------------------------------------------------------------------------
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            // Copies only the block that changed into Data, then always recomputes the preview
            // name and reloads all blocks.
            try
            {
                if (block == enumObjectType)
                {
                    // Changing the object type also swaps the selection filter, which throws away
                    // the current selection.
                    Data.ObjectType = (SelectObjectTypeEnum)enumObjectType.GetProperties().GetEnum("Value");
                    SelectFilters();
                }
                else if (block == selection_Object)
                {
                    var list = selection_Object.GetProperties();
                    Data.SelectObjects = list.GetTaggedObjectVector("SelectedObjects");
                    list.Dispose();
                    // A new selection can overwrite the mould number, part number and other fields
                    // with values read from the first selected component.
                    GetPartProperty(Data);
                }
                else if (block == buttonUndo)
                {
                    // Clears the selection in the dialog and in Data.
                    selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });
                    Data.SelectObjects = new TaggedObject[] { };
                }
                else if (block == stringPartNumber)
                {
                    Data.PartNumber = stringPartNumber.GetProperties().GetString("Value");
                }
                else if (block == stringMouldNumber)
                {
                    Data.MouldID = stringMouldNumber.GetProperties().GetString("Value");
                }
                else if (block == stringPartName)
                {
                    Data.PartName = stringPartName.GetProperties().GetString("Value");
                }
                else if (block == stringPartMaterial)
                {
                    Data.PartMaterial = stringPartMaterial.GetProperties().GetString("Value");
                }
                else if (block == stringDesigners)
                {
                    Data.Designers = stringDesigners.GetProperties().GetString("Value");
                }
                else if (block == integerPartQuantity)
                {
                    Data.PartQuantity = (int)integerPartQuantity.GetProperties().GetInteger("Value");
                }
                else if (block == stringCustomerInformation)
                {
                    Data.CustomerInformation = stringCustomerInformation.GetProperties().GetString("Value");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Runs even after an exception, so the preview label reflects whatever Data holds at
            // that point.
            GetComponentName(Data);
            LoadData();
            return 0;
        }
        // 获取Mold_ID 和Part_ID
        private void GetPartProperty(CreateComponentData data)
        {
            if (data == null || data.SelectObjects == null || data.SelectObjects.Length <= 0)
            {
                return;
            }
            var com = data.SelectObjects[0] as Component;
            if (com != null && com.Prototype != null)
            {
                GetProperty(data, com.Prototype);
                LoadData();
            }
        }
        /// <summary>
        /// Fills Data from properties stored on the given part. Each configured attribute name
        /// picks one value, and only non-null values replace what Data already holds.
        /// </summary>
        private void GetProperty(CreateComponentData data, NXObject part)
        {
            var config = ConfigData.Config;
            var intervace = config.DefaultDesignInterface;
            if (intervace != null)
            {

                // A dynamic object built from the DefaultDesignInterface values receives the
                // part's stored properties. Each field is then looked up in it by its configured
                // attribute name.
                var nameList = ReflectionTool.GetObjectPropertyValue(config.DefaultDesignInterface);
                var mouldProperty = ReflectionTool.GetDynamic("MouldProperty", nameList);
                PropertyTool.ReadPropertyToObject(mouldProperty, part);
                var site = ReflectionTool.GetPropertyValueByName(mouldProperty, intervace.MouldIDAttributeName);
                if (site != null)
                {
                    data.MouldID = site.ToString();
                }
                site = ReflectionTool.GetPropertyValueByName(mouldProperty, intervace.PartNoAttributeName);
                if (site != null)
                {
                    data.PartNumber = site.ToString();
                }
                site = ReflectionTool.GetPropertyValueByName(mouldProperty, intervace.PartNameAttributeName);
                if (site != null)
                {
                    data.PartName = site.ToString();
                }
                site = ReflectionTool.GetPropertyValueByName(mouldProperty, intervace.PartMaterialAttributeName);
                if (site != null)
                {
                    data.PartMaterial = site.ToString();
                }
                site = ReflectionTool.GetPropertyValueByName(mouldProperty, intervace.DesignerAttributeName);
                if (site != null)
                {
                    data.Designers = site.ToString();
                }
                site = ReflectionTool.GetPropertyValueByName(mouldProperty, intervace.CustomerAttributeName);
                if (site != null)
                {
                    data.CustomerInformation = site.ToString();
                }
            }
            // When no mould number was found or entered, the part's own name is used as the mould
            // number.
            if (data.MouldID == null)
            {
                data.MouldID = part.Name;
            }
            GetComponentName(data);
        }
        // 获取组件名称
        private void GetComponentName(CreateComponentData data)
        {
            var config = ConfigData.Config;
            if (data.IsElectrode)
            {
                var name = config.ElectrodeComponentNameRule;
                name = name.Replace("{MouldID}", data.MouldID);
                name = name.Replace("{PartID}", data.PartNumber);
                data.PreviewFileName = name;
            }
            else
            {
                var name = config.ProgramComponentNameRule;
                name = name.Replace("{MouldID}", data.MouldID);
                name = name.Replace("{PartID}", data.PartNumber);
                data.PreviewFileName = name;
            }
        }
        /// <summary>
        /// Called when the dialog is shown and whenever the object type changes. Component mode and
        /// body mode each get their own single selection mask.
        /// </summary>
        public void SelectFilters()
        {
            // Each branch sets its own selection mask and always clears the current selection,
            // in the dialog and in Data.
            if (Data.ObjectType == SelectObjectTypeEnum.Component)
            {
                selection_Object.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, new NXOpen.Selection.MaskTriple[]
                {
                        new NXOpen.Selection.MaskTriple(63, 0, 32)
                });
                selection_Object.PointOverlay = false;
                selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });

            }
            else
            {
                selection_Object.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, new NXOpen.Selection.MaskTriple[]
                {
                new NXOpen.Selection.MaskTriple(70, 0, 36)
                });
                selection_Object.PointOverlay = false;
                selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });
            }
            Data.SelectObjects = new TaggedObject[] { };
        }
    }
}
