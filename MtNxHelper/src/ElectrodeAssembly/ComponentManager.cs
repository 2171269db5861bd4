/*
 * Builds an in-memory tree of the electrode assemblies under the displayed part and lets the
 * component manager dialog show, extend and prune it. Main creates ComponentManagerData, whose
 * constructor records the lowercased names of the root's direct children. LoadAllComponents then
 * wraps each direct child tagged as an electrode assembly and recurses through
 * GetChildrnComponent, which switches the NX work part to each prototype it walks and copies
 * configured design attributes onto the children it keeps. AddComponentTo and DeleteComponent
 * change the MtComponent tree and the NX assembly together; the delete path makes the parent the
 * work component first, because NX removal acts on the current work part.
 */
using MtNxHelper.Base;
using System;
using System.Collections.Generic;
using ImsObject = MtImsLibrary;
using Util = MtNxHelper.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using MtImsLibrary;
using MtNxHelper.Utils;
using MtEntity.Config;

namespace MtNxHelper.ElectrodeAssembly
{
    public class ComponentManager
    {
        /// <summary>
        /// Entry point that stops silently when PubTools reports no work part; LoadAllComponents
        /// must run before Show so the dialog opens with the tree already built.
        /// </summary>
        public static void Main() {
            if (!Util.PubTools.CheckWorkPrtExist()) {
                return;
            }
            Session theSession = Session.GetSession();
            ComponentManagerDialog theDialog = new ComponentManagerDialog();
            theDialog.Data = new ComponentManagerData();
            theDialog.Data.LoadAllComponents();
            theDialog.Show(BlockDialog.DialogMode.Edit);
        }       
    }

    class ComponentManagerData {
        /// <summary>
        /// Lowercased display names of the display part's direct root children, filled only by
        /// InitData at construction; compare against it in lowercase.
        /// </summary>
        public List<string> ExcludComponents { get; set; }
        /// <summary>
        /// Top level of the tree: only electrode assemblies found directly under the display part's
        /// root, empty when there is no root; deeper nodes live in each node's subassemblys list.
        /// </summary>
        public List<MtComponent> mtComponents { get; set; }
        public ComponentManagerData() {
            ExcludComponents = new List<string>();
            mtComponents = new List<MtComponent>();
            InitData();
        }

        /// <summary>
        /// With no root component the list stays empty; repeated display names are added as
        /// repeated entries.
        /// </summary>
        public void InitData() {
            Part displayPart = Session.GetSession().Parts.Display;
            if (displayPart.ComponentAssembly.RootComponent != null) {
                foreach (Component component in displayPart.ComponentAssembly.RootComponent.GetChildren()) {
                    ExcludComponents.Add(component.DisplayName.ToLower());
                }
            }
        }
                
        /// <summary>
        /// Checks the top-level list first, then the parent's child list; a node in neither,
        /// including one with no Parent, leaves NX untouched and returns false. For a top-level
        /// node the NX removal runs against whatever part is currently work. In both branches the
        /// tree entry is removed before the NX call.
        /// </summary>
        public bool DeleteComponent(MtComponent component) {
            if (mtComponents.Contains(component)) {
                mtComponents.Remove(component);
                return RemoveNxComponent(component.NxComponent);
            }
            if (component.Parent != null && component.Parent.subassemblys.Contains(component)) {
                component.Parent.subassemblys.Remove(component);
                PartLoadStatus partLoadStatus;
                // RemoveComponent runs against Parts.Work, so the parent must be the work
                // component for its child to be found in that assembly.
                Session.GetSession().Parts.SetWorkComponent(component.Parent.NxComponent, out partLoadStatus);                
                return RemoveNxComponent(component.NxComponent);

            }
            return false;
        }

        /// <summary>
        /// Removes one NX component from the current work part's assembly. Any exception is shown
        /// in an NX error box and turned into false, so callers never see it thrown.
        /// </summary>
        private bool RemoveNxComponent(NXOpen.Assemblies.Component component) {
            try
            {
                UFSession ufSession = UFSession.GetUFSession();
                PartAssemblyComponents myComObj = PropertyTool.GetProperty<PartAssemblyComponents>(component);
                // 删除电极组件
                if (myComObj.Object_Type == ObjectTypeEnum.ElectrodeAssembly)
                {
                    // An electrode assembly's own part file is closed, without its subtree and
                    // even if modified, before its component is removed from the work assembly.
                    if (component.Prototype != null)
                    {
                        Part part = component.Prototype as Part;
                        part.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, null);
                    }
                }

                Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(component);
                return true;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Delete Component", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                return false;
            }
        }

        //获取根组件的所有组件
        public void LoadAllComponents() {
            // Only direct children of the root are checked here; a child without the property
            // object (null) or of another type is skipped, and its subtree is never visited.
            Part displayPart = Session.GetSession().Parts.Display;
            if (displayPart == null || displayPart.ComponentAssembly.RootComponent == null) { return; }
            //获取根组件
            Component[] rootSubComponents = displayPart.ComponentAssembly.RootComponent.GetChildren();
            foreach (Component subComponent in rootSubComponents) {
                //获取子组件属性
                PartAssemblyComponents myComObj = PropertyTool.GetProperty<PartAssemblyComponents>(subComponent);
                if (myComObj != null && myComObj.Object_Type == ObjectTypeEnum.ElectrodeAssembly){
                    MtComponent component = new MtComponent()
                    {
                        ComponentName = subComponent.DisplayName,
                        NxComponent = subComponent,
                        ComponentType = MtComponentTypeEnum.ElectrodeComponent,
                        ObjectProerty = myComObj
                    };
                    mtComponents.Add(component); 
                    // The recursion switches the work part to each prototype it descends into.
                    GetChildrnComponent(component);
                }
            }
            // Restores the display part as work, because GetChildrnComponent leaves the work part
            // on the last prototype it visited.
            Session.GetSession().Parts.SetWork(displayPart);
            System.Diagnostics.Debug.WriteLine("");
        }

        /// <summary>
        /// Depth-first walk of one node's prototype. Only children typed ElectrodeComponent or
        /// DProgramComponent become PartComponent nodes and are recursed into; any other child, and
        /// its subtree, is dropped. It returns unchanged when the node has no component, no
        /// prototype, a prototype that is not a Part, or no root component. The work part is
        /// switched before that last check, so even a prototype without components becomes work.
        /// </summary>
        public static void GetChildrnComponent(MtComponent mtComponent) {
            SystemConfig config = ConfigData.Config;
            DesignInformationInterface designInformation = config.DefaultDesignInterface;
            if (mtComponent.NxComponent == null || mtComponent.NxComponent.Prototype==null) { return; }
            Part part = mtComponent.NxComponent.Prototype as Part;
            if (part == null) { return; }
            Session.GetSession().Parts.SetWork(part);
            if (part.ComponentAssembly == null || part.ComponentAssembly.RootComponent == null) { return; }
            Component[] components = part.ComponentAssembly.RootComponent.GetChildren();
            foreach (Component component in components) {
                //获取子组件属性
                PartAssemblyComponents myComObj = PropertyTool.GetProperty<PartAssemblyComponents>(component);
                // 排除非模架组件、子装配
                if (myComObj != null && (myComObj.Object_Type == ObjectTypeEnum.ElectrodeComponent || myComObj.Object_Type == ObjectTypeEnum.DProgramComponent)) {
                    MtComponent childComponent = new MtComponent()
                    {
                        ComponentName = component.DisplayName,
                        NxComponent = component,
                        Parent = mtComponent,
                        ComponentType = MtComponentTypeEnum.PartComponent,
                        ObjectProerty = myComObj
                    };
                    // With a design interface configured, a dynamic object whose properties are
                    // named by the configured attributes is filled from the component's
                    // attributes. Each of the six fields below is overwritten only when its
                    // attribute yields a non-null value; otherwise the value already on the
                    // property object stays.
                    if (designInformation!=null) {
                        //获取 部件属性对象
                        List<string> attributes = ReflectionTool.GetObjectPropertyValue(config.DefaultDesignInterface);
                        //动态实例化模具属性类型的对象
                        dynamic propetyObj = ReflectionTool.GetDynamic("MouldProperty", attributes);
                        //将部件上的属性设定到 对象中
                        PropertyTool.ReadPropertyToObject(propetyObj, component);
                        dynamic objValue = null;
                        //模具模号

                        objValue = ReflectionTool.GetPropertyValueByName(propetyObj, designInformation.MouldIDAttributeName);
                        if (objValue != null)
                        {
                            myComObj.Mould_ID=objValue.ToString();
                        }
                        //零件号
                        objValue = ReflectionTool.GetPropertyValueByName(propetyObj, designInformation.PartNoAttributeName);
                        if (objValue != null)
                        {
                            myComObj.Part_ID = objValue.ToString();
                        }
                        //零件名称
                        objValue = ReflectionTool.GetPropertyValueByName(propetyObj, designInformation.PartNameAttributeName);
                        if (objValue != null)
                        {
                            myComObj.Object_Name = objValue.ToString();
                        }
                        //材质牌号
                        objValue = ReflectionTool.GetPropertyValueByName(propetyObj, designInformation.PartMaterialAttributeName);
                        if (objValue != null)
                        {
                            myComObj.Material_Spec = objValue.ToString();
                        }
                        //设计人
                        objValue = ReflectionTool.GetPropertyValueByName(propetyObj, designInformation.DesignerAttributeName);
                        if (objValue != null)
                        {
                            myComObj.Designer = objValue.ToString();
                        }
                        //客户
                        objValue = ReflectionTool.GetPropertyValueByName(propetyObj, designInformation.CustomerAttributeName);
                        if (objValue != null)
                        {
                            myComObj.Customer = objValue.ToString();
                        }
                    }

                    // The child is linked into the tree before its own children are read, so at
                    // each level the tree keeps the order GetChildren returned.
                    mtComponent.subassemblys.Add(childComponent);
                    GetChildrnComponent(childComponent);
                }
            }            
        }

        /// <summary>
        /// Adds each selected component's part as a new instance under mtComponent's prototype
        /// part. It returns only the nodes created by this call, which are also appended to
        /// mtComponent.subassemblys. Tags whose object is not exactly a Component (subclasses fail
        /// the GetType comparison) or that have no prototype are skipped, and an empty array
        /// returns an empty list.
        /// </summary>
        public List<MtComponent> AddComponentTo(MtComponent mtComponent, Tag[] ComTags) {
            Part part = mtComponent.NxComponent.Prototype as NXOpen.Part;
            //UF方式添加子部件到主部件下
            
            UFSession workSession = UFSession.GetUFSession();
            //添加子组件
            string reference_set = "MODEL";
            double[] origin = new double[3] { 0, 0, 0 };
            double[] orientation ={ 1,0,0,0,1,0 };

            SystemConfig config = ConfigData.Config;
            // Every new instance is placed on the configured electrode component layer with the
            // MODEL reference set.
            int layer = config.ElectrodeComponentLayer;  
            List<MtComponent> mtChilds = new List<MtComponent>();
            foreach (Tag tag in ComTags) {
                TaggedObject taggedObject = NXObjectManager.Get(tag);
                if (taggedObject.GetType() == typeof(NXOpen.Assemblies.Component)) { 
                    NXOpen.Assemblies.Component ccc = taggedObject as NXOpen.Assemblies.Component;
                    if (ccc.Prototype != null) {
                        Point3d p; Matrix3x3 m;
                        // The new instance takes the selected component's position and
                        // orientation. The matrix is flattened row by row (Xx, Xy, Xz, then Yx,
                        // Yy, Yz, then Zx, Zy, Zz) into the nine values AddPartToAssembly
                        // receives.
                        ccc.GetPosition(out p, out m);
                        origin = new double[3] { p.X, p.Y, p.Z };
                        orientation = new double[9] { m.Xx, m.Xy, m.Xz, m.Yx, m.Yy, m.Yz, m.Zx, m.Zy, m.Zz };
                        Part childpart = ccc.Prototype as NXOpen.Part;
                        Tag partTag = Tag.Null;
                        UFPart.LoadStatus status;
                        // The instance is named after the child part, and partTag returns the new
                        // component that the node below wraps. That node gets a fresh, empty
                        // property object, unlike loaded nodes, whose attributes are read from NX.
                        workSession.Assem.AddPartToAssembly(part.Tag, childpart.FullPath, reference_set, childpart.Name, origin, orientation, layer, out partTag, out status);
                        //加载部件到主部件的构件中
                        MtComponent component = new MtComponent()
                        {
                            ComponentName = ccc.DisplayName,
                            NxComponent = (NXOpen.Assemblies.Component)NXObjectManager.Get(partTag),
                            Parent = mtComponent,
                            ComponentType = MtComponentTypeEnum.PartComponent,
                            ObjectProerty = new PartAssemblyComponents()
                        };
                        //将构建中子部件载入到构建树中
                        mtComponent.subassemblys.Add(component);
                        mtChilds.Add(component);
                    }
                }
            }
            return mtChilds;
        }
    }
}
