/*
 * Shows and edits an electrode's measuring check points in an NX Block Styler dialog, writing
 * every change straight into the Data object. Points are grouped in a tree under folder nodes for
 * datum plane, datum side, shape surface and, when enabled, EDM Z datum. AllNodes links each point
 * row to its ViewCheckPoint. CurNode, the folder of the last selected row, decides where a newly
 * picked point is added and which faces the picker accepts. Changing the main stylus or the
 * fixture option clears the tree and every point, has Data regenerate them, and rebuilds the tree.
 * Deleting rows removes them from the tree and the map before removing them from Data.
 */
using MtEntity.Config;
using MtImsLibrary;
using MtNxHelper.Base;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using static MtNxHelper.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using MtDialog.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using static MtNxHelper.Base.DialogBase;

namespace MtNxHelper.ElectrodeCheckPoint
{
    /// <summary>
    /// Data must be assigned before the dialog starts, because initialize_cb and LoadData read it
    /// with no null check.
    /// </summary>
    public class ElectrodeCheckPointDialog : DialogBase
    {
        private SpecifyPoint point0;
        private SpecifyVector vector0;
        private TabControl tabControl;
        private Group tabPage;
        private DoubleBlock doubleToleranceMax;
        private DoubleBlock doubleToleranceMin;
        private DoubleBlock doubleDefaultRetreatDistance;
        private Enumeration enumCheckType;
        private Enumeration enumCheckHeadPin;
        private Group tabPage1;
        private Toggle toggleSavePMI;
        private Toggle toggleEleNoFixture;
        private Toggle toggleDatumPlanGap;
        private Toggle toggleIsEDMMiddleZ;
        private Toggle toggleUpload;
        private Group tabPage2;
        private Button buttonSelPointR;
        private Button buttonSelPointS;
        private Button buttonSelPointF;
        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;
        private Button buttonDelShapeAll;
        private Button buttonDelSelList;
        private Button buttonDelSelPoint;
        private Button buttonElePointSort;
        public ElectrodeCheckPointData Data { get; set; }
        /// <summary>
        /// Supplies the dialog layout to the base class; every block ID looked up in initialize_cb
        /// must exist in this layout.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return Resources.ElectrodeCheckPointDialog;
            }
        }

        /// <summary>
        /// Supplies the label texts for the layout's blocks.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return ElectrodeCheckPointRes.ResourceManager;
            }
        }
        //表格中点选择
        private ViewCheckPoint CurSelectedPoint;
        //当前选择的树形节点类型
        private Node CurNode = null;
        /// <summary>
        /// 节点对应点
        /// </summary>
        private Dictionary<Node, ViewCheckPoint> AllNodes = new Dictionary<Node, ViewCheckPoint>();
        /// <summary>
        /// The folder nodes are recreated by each LoadTreeData call and refer to deleted nodes
        /// between DelAllNodes and the next rebuild; EDMDatumPlanZNode is only reassigned when the
        /// EDM middle-Z option is on during a rebuild.
        /// </summary>
        private Node EleShapeFacesNode = null;
        private Node DatumPlanNode = null;
        /// <summary>
        /// Holds the folders whose selection calls SetStartOriginalCoordinate; the shape folder is
        /// never in it, and it is cleared at the start of each rebuild.
        /// </summary>
        private List<Node> DatumNodes = new List<Node>();
        private Node DatumFaceNode = null;
        private Node EDMDatumPlanZNode = null;

        UFSession ufs = UFSession.GetUFSession();
        //-------------------------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            try
            {
                // Each cast needs the named block to exist in the layout with the matching block
                // type; a failure is caught below and shown as an error box.
                point0 = (NXOpen.BlockStyler.SpecifyPoint)theDialog.TopBlock.FindBlock("point0");   //Point
                vector0 = (NXOpen.BlockStyler.SpecifyVector)theDialog.TopBlock.FindBlock("vector0");   //Vector
                tabControl = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPage = (Group)theDialog.TopBlock.FindBlock("tabPage");
                doubleToleranceMax = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleToleranceMax");
                doubleToleranceMin = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleToleranceMin");
                doubleDefaultRetreatDistance = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDefaultRetreatDistance");
                enumCheckType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCheckType");
                enumCheckHeadPin = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCheckHeadPin");
                tabPage1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage1");
                toggleSavePMI = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSavePMI");
                toggleEleNoFixture = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleEleNoFixture");
                toggleDatumPlanGap = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleDatumPlanGap");
                toggleIsEDMMiddleZ = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleIsEDMMiddleZ");
                toggleUpload = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
                tabPage2 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage2");
                buttonSelPointR = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelPointR");
                buttonSelPointS = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelPointS");
                buttonSelPointF = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelPointF");
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonDelShapeAll = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelShapeAll");
                buttonDelSelList = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelSelList");
                buttonDelSelPoint = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelSelPoint");
                buttonElePointSort = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonElePointSort");

                // Tree selection drives CurNode, the vector display and the probe preview through
                // OnSelectcallback.
                tree_control0.SetOnSelectHandler(OnSelectcallback);

                // The stylus list comes from Data.CheckPinNames; LoadData later picks the main
                // stylus only if it appears in this list.
                enumCheckHeadPin.GetProperties().SetEnumMembers("Value", Data.CheckPinNames.ToArray());
                enumCheckType.GetProperties().SetEnum("Value",0);
                // vector0 only displays the selected point's position and direction, which
                // OnSelectcallback writes into it.
                vector0.Enable = false;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Nothing is applied here; each block's value is written to Data as soon as it changes in
        /// update_cb.
        /// </summary>
        public override int apply_cb()
        {
            int errorCode = 0;
            return errorCode;
        }

        public override void dialogShown_cb()
        {
            // The tree columns and nodes are built only once the dialog is shown, not in
            // initialize_cb.
            LoadData();
        }
        private void LoadData()
        {
            tabControl.GetProperties().SetInteger("ActivePage", 0);

            doubleToleranceMax.GetProperties().SetDouble("Value", Data.ToleranceMax);
            doubleToleranceMin.GetProperties().SetDouble("Value", Data.ToleranceMin);
            doubleDefaultRetreatDistance.GetProperties().SetDouble("Value", Data.CheckPointConfig.DefaultRetreatDistance);
            // The main stylus is preselected only when it is non-empty and is one of the enum
            // members; otherwise the enum keeps its default.
            string mainPin = Data.CheckPart.MainProbeStylus;
            if (!string.IsNullOrEmpty(mainPin))
            {
                if (Data.CheckPinNames.Contains(mainPin))
                {
                    enumCheckHeadPin.GetProperties().SetEnumAsString("Value", mainPin);
                }
            }
            enumCheckType.GetProperties().SetEnum("Value",(int)Data.CheckCraftType);
            toggleSavePMI.GetProperties().SetLogical("Value", Data.IsSavePmiPoint);
            toggleEleNoFixture.GetProperties().SetLogical("Value", Data.CheckPointConfig.IsDefaultElectrodeWithoutFixtureMeasurement);
            toggleIsEDMMiddleZ.GetProperties().SetLogical("Value", Data.CheckPointConfig.IsEDMAutomaticMiddleZPoint);
            toggleDatumPlanGap.GetProperties().SetLogical("Value", Data.CheckPointConfig.IsZAxisDatumPlaneSparkGapDeduction);
            // When the global config demands upload, the toggle is forced on and locked so the
            // user cannot turn it off.
            if (ConfigData.Config.UploadElectrodeData)
            {
                toggleUpload.GetProperties().SetLogical("Value", true);
                toggleUpload.GetProperties().SetLogical("Enable", false);
            }
            // Data.UpLoad is read back from the toggle, so it matches the forced value or the
            // value the layout starts with.
            Data.UpLoad= toggleUpload.GetProperties().GetLogical("Value");

            // Columns 2 to 9 are filled per point in AddPointToNote; column 1 gets no
            // SetColumnDisplayText call.
            tree_control0.InsertColumn(1, ElectrodeCheckPointRes.Number, 110);
            tree_control0.InsertColumn(2, ElectrodeCheckPointRes.Check_pin, 110);
            tree_control0.InsertColumn(3, ElectrodeCheckPointRes.Retreat, 50);
            tree_control0.InsertColumn(4, ElectrodeCheckPointRes.Point_type, 80);
            tree_control0.InsertColumn(5, ElectrodeCheckPointRes.Upper_tolerance, 60);
            tree_control0.InsertColumn(6, ElectrodeCheckPointRes.Lower_Tolerance, 60);
            tree_control0.InsertColumn(7, ElectrodeCheckPointRes.Axial, 80);
            tree_control0.InsertColumn(8, ElectrodeCheckPointRes.Position, 140);
            tree_control0.InsertColumn(9, ElectrodeCheckPointRes.Vector, 120);

            LoadTreeData();
            // Column 1 is the only column given alphabetical sorting.
            tree_control0.SetColumnSortOption(1, Tree.ColumnSortOption.Alphabetical);
            // Points picked before any tree row is selected go to the shape surface folder.
            CurNode = EleShapeFacesNode;
        }
        /// <summary>
        /// Does not clear the tree or AllNodes itself; callers clear them first, through
        /// DelAllPoint or DelAllNodes, or the folders would appear twice.
        /// </summary>
        private void LoadTreeData()
        {
            DatumNodes.Clear();
            DatumPlanNode = tree_control0.CreateNode(ToolsRes.Datum_plane);
            // Every folder is inserted first at the root, so the last one built sits on top: EDM Z
            // (if built), shape surface, datum side, then datum plane.
            tree_control0.InsertNode(DatumPlanNode, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.First);
            DatumPlanNode.SelectedIcon = "folder";
            DatumPlanNode.DisplayIcon = "folder";
            DatumNodes.Add(DatumPlanNode);

            foreach (var ep in Data.CheckPart.DatumPlanePoints)
            {
                AddPointToNote(ep, DatumPlanNode);
            }
            DatumFaceNode = tree_control0.CreateNode(ToolsRes.Datum_side);
            tree_control0.InsertNode(DatumFaceNode, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.First);
            DatumFaceNode.SelectedIcon = "folder";
            DatumFaceNode.DisplayIcon = "folder";
            DatumNodes.Add(DatumFaceNode);
            foreach (var ep in Data.CheckPart.DatumSideFacePoints)
            {
                AddPointToNote(ep, DatumFaceNode);
            }


            // Only the shape and EDM Z folders open expanded; datum folders stay collapsed unless
            // a child row lacks a stylus.
            EleShapeFacesNode = tree_control0.CreateNode(ToolsRes.Shape_surface);
            tree_control0.InsertNode(EleShapeFacesNode, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.First);
            EleShapeFacesNode.Expand(Node.ExpandOption.Expand);
            EleShapeFacesNode.SelectedIcon = "folder";
            EleShapeFacesNode.DisplayIcon = "folder";
            foreach (var ep in Data.CheckPart.ElectrodeShapePoints)
            {
                AddPointToNote(ep, EleShapeFacesNode);
            }

            // The EDM Z folder exists only if the option is on while the tree is built; changing
            // the toggle alone does not add or remove it.
            if (Data.CheckPointConfig.IsEDMAutomaticMiddleZPoint)
            {
                EDMDatumPlanZNode = tree_control0.CreateNode(ToolsRes.EDM_Z_datum);
                tree_control0.InsertNode(EDMDatumPlanZNode, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.First);
                EDMDatumPlanZNode.Expand(Node.ExpandOption.Expand);
                EDMDatumPlanZNode.SelectedIcon = "folder";
                EDMDatumPlanZNode.DisplayIcon = "folder";
                DatumNodes.Add(EDMDatumPlanZNode);
                foreach (var ep in Data.CheckPart.EDMDatumPlaneZCheckPoints)
                {
                    AddPointToNote(ep, EDMDatumPlanZNode);
                }
            }
        }
        /// <summary>
        /// 添加点到树形节点
        /// </summary>
        /// <param name="ep"></param>
        /// <param name="tNote"></param>
        private void AddPointToNote(ViewCheckPoint ep, Node tNote)
        {
            try
            {
                // A null point, for example from AddPoint when CurNode matched no folder, adds
                // nothing.
                if (ep == null) return;
                Node eleNode = tree_control0.CreateNode(ep.PointIDName);
                // Children are also inserted first, so rows appear in reverse order of the source
                // list.
                tree_control0.InsertNode(eleNode, tNote, null, NXOpen.BlockStyler.Tree.NodeInsertOption.First);
                eleNode.Expand(Node.ExpandOption.Expand);
                // Head and pin names are joined without a separator, so head "H1" with pin "P2"
                // shows "H1P2".
                eleNode.SetColumnDisplayText(2, ep.CheckHeadName + ep.CheckPinName);
                eleNode.SetColumnDisplayText(3, ep.RetreatDistance.ToString());
                eleNode.SetColumnDisplayText(4, ep.PointType);
                // Tolerances show three decimals: 0.05 becomes "0.050" and -0.02 becomes "-0.020".
                eleNode.SetColumnDisplayText(5, ep.ToleranceMax.ToString("f3"));
                eleNode.SetColumnDisplayText(6, ep.ToleranceMin.ToString("f3"));
                eleNode.SetColumnDisplayText(7, ep.DirectionName);
                eleNode.SetColumnDisplayText(8, ep.PositionName);
                eleNode.SetColumnDisplayText(9, ep.VectorName);
                // A point without a stylus gets the error icon, and its folder is expanded so the
                // problem is visible even in a collapsed datum folder.
                if (ep.CheckPin == null)
                {
                    if (!eleNode.ParentNode.IsExpanded)
                    {
                        eleNode.ParentNode.Expand(Node.ExpandOption.Expand);
                    }
                    eleNode.SelectedIcon = "error";
                    eleNode.DisplayIcon = "error";
                }
                else
                {
                    eleNode.SelectedIcon = "sphere";
                    eleNode.DisplayIcon = "sphere";
                }
                // Only point rows become keys here, never folders; the rest of the dialog uses
                // this to tell point rows from folder rows.
                AllNodes.Add(eleNode, ep);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Dispatches on the changed block; it always returns 0 and shows any exception in an error
        /// box.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == point0)            //添加测量点
                {
                    // An empty selection gives null, which AddPoint ignores.
                    Point point = (Point)point0.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
                    AddPoint(point);
                }
                else if (block == doubleToleranceMax)            //公差最大值
                {
                    Data.ToleranceMax = doubleToleranceMax.GetProperties().GetDouble("Value");
                    // Tolerance edits refresh only the shape surface rows; see UpdateTolerance.
                    UpdateTolerance();
                }
                else if (block == doubleToleranceMin)            //公差最小值
                {
                    Data.ToleranceMin = doubleToleranceMin.GetProperties().GetDouble("Value");
                    UpdateTolerance();
                }
                else if (block == doubleDefaultRetreatDistance)            //默认退刀距离
                {
                    // Only stored; no tree row changes here.
                    Data.CheckPointConfig.DefaultRetreatDistance = doubleDefaultRetreatDistance.GetProperties().GetDouble("Value");

                }
                else if (block == enumCheckType)            //工艺类型
                {
                    Data.CheckCraftType = (CheckPointCraftTypeEnum)enumCheckType.GetProperties().GetEnum("Value");
                    // The craft type is handed to Data; the tree is not rebuilt.
                    Data.UpdateCraftType();
                }
                else if (block == enumCheckHeadPin)            //测头测针
                {
                    string pin = enumCheckHeadPin.GetProperties().GetEnumAsString("Value");
                    // Rebuilds only on a real change: all points and rows are removed, Data
                    // regenerates points for the new stylus, and the tree is rebuilt.
                    if (Data.CheckPart.MainProbeStylus != pin)
                    {
                        Data.CheckPart.MainProbeStylus = pin;
                        Data.ChangePin();
                        DelAllPoint();
                        Data.CheckPart.CreateCheckPointData();
                        LoadTreeData();
                    }

                }
                else if (block == toggleSavePMI)            //保存EDM、其他点到PMI
                {
                    Data.IsSavePmiPoint = toggleSavePMI.GetProperties().GetLogical("Value");

                }
                else if (block == toggleEleNoFixture)            //平截面电极是否考虑点位多测量一个装夹面位置(如存在则进行加减1或2mm的修正，如不存在则使用公差中间数值进行修正)
                {
                    // Every toggle of this option throws away all points, including hand-added
                    // ones, and regenerates them.
                    Data.CheckPointConfig.IsDefaultElectrodeWithoutFixtureMeasurement = toggleEleNoFixture.GetProperties().GetLogical("Value");
                    DelAllPoint();
                    Data.CheckPart.CreateCheckPointData();
                    LoadTreeData();

                }
                else if (block == toggleDatumPlanGap)            //放电间隙扣除 点位修正时、是否考虑放电间隙尺寸
                {
                    Data.CheckPointConfig.IsZAxisDatumPlaneSparkGapDeduction = toggleDatumPlanGap.GetProperties().GetLogical("Value");

                }
                else if (block == toggleIsEDMMiddleZ)
                {
                    // Only stored; the EDM Z folder follows this value at the next rebuild (stylus
                    // change, fixture toggle or sort).
                    Data.CheckPointConfig.IsEDMAutomaticMiddleZPoint = toggleIsEDMMiddleZ.GetProperties().GetLogical("Value");
                }
                else if (block == toggleUpload)            //是否需要上传
                {
                    Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");

                }
                else if (block == buttonSelPointR)            //选择平截面类型为R
                {
                    // R, S and F are the point type strings written to column 4 of the shape rows.
                    SetSelRoundFinePoint("R");

                }
                else if (block == buttonSelPointS)            //选择平截面类型为S
                {
                    SetSelRoundFinePoint("S");

                }
                else if (block == buttonSelPointF)            //选择平截面类型为F
                {
                    SetSelRoundFinePoint("F");

                }
                else if (block == buttonElePointSort)            //电极点记号排序
                {
                    // Clears only the tree and the map; points stay in Data, are reordered, then
                    // shown again.
                    tree_control0.SelectNode(tree_control0.RootNode, false, true);
                    DelAllNodes();

                    Data.CheckPart.ElectrodeShapePointsSort();
                    LoadTreeData();
                }
                else if (block == buttonDelSelList)            //删除选中
                {
                    DelSelectNodes();

                }
                else if (block == buttonDelShapeAll)            //删除电极型面
                {

                    DelAllEleFacesPoint();

                }
                else if (block == buttonDelSelPoint)            //删除选点
                {
                    DelSelectPointTags();

                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// 添加限定退刀距离点
        /// </summary>
        private void AddPoint(Point point)
        {
            // CurNode is null after deletions or deselection, so a picked point is ignored until a
            // tree row is selected again.
            if (point == null || CurNode == null) return;

            ViewCheckPoint ep = null;
            // The active folder picks the Data method, e.g. with CurNode == DatumFaceNode the
            // point goes through ManualAddDatumSidePoint, and the new row is added under that
            // folder.
            if (CurNode == EleShapeFacesNode)
            {
                ep = Data.ManualAddShapeFacePoint(point);
            }
            else if (CurNode == DatumPlanNode)
            {
                ep = Data.ManualAddDatumPlanePoint(point);
            }
            else if (CurNode == DatumFaceNode)
            {
                ep = Data.ManualAddDatumSidePoint(point);
            }
            else if (CurNode == EDMDatumPlanZNode)
            {
                ep = Data.ManualAddDatumPlaneEDMZPoint(point);
            }
            AddPointToNote(ep, CurNode);
        }
        /// <summary>
        /// 更新公差
        /// </summary>
        private void UpdateTolerance()
        {
            // Data applies the tolerances first; then only rows under the shape surface folder
            // have columns 5 and 6 rewritten, while datum rows keep their own values.
            Data.UpdateTolerance();
            foreach (var m in AllNodes)
            {
                if (m.Key.ParentNode == EleShapeFacesNode)
                {
                    m.Key.SetColumnDisplayText(5, Data.ToleranceMax.ToString("f3"));
                    m.Key.SetColumnDisplayText(6, Data.ToleranceMin.ToString("f3"));
                }
            }
        }
        /// <summary>
        /// 设置选择点位类型
        /// </summary>
        /// <param name="PointType"></param>
        private void SetSelRoundFinePoint(string PointType)
        {
            string title = "选择的点设置为:" + PointType;
            string message = "请选择点";
            Tag[] tags = GetSelectPoints(message, title);
            // Cancelling or picking nothing leaves every point type unchanged.
            if (tags == null || tags.Length < 1) return;
            // Each shape point whose tag equals a picked tag gets the new type; picked tags that
            // match no shape point are ignored.
            foreach (Tag selPointTag in tags)
            {
                foreach (var ep in Data.CheckPart.ElectrodeShapePoints)
                {
                    if (ep.PointTag == selPointTag)
                    {
                        ep.PointType = PointType;
                    }
                }
            }
            // Column 4 of every shape row is rewritten from its mapped point, not only the rows
            // that changed.
            foreach (var m in AllNodes)
            {
                if (m.Key.ParentNode == EleShapeFacesNode)
                {
                    m.Key.SetColumnDisplayText(4, m.Value.PointType);
                }
            }
        }
        /// <summary>
        /// 删除所有点
        /// </summary>
        private void DelAllPoint()
        {
            // Rows are removed first, then the face colours are restored, then every point is
            // deleted from Data.
            DelAllNodes();
            Data.FaceColorToOriginal();
            // The loop runs over a copy, so it is unaffected if DelPoint removes entries from
            // AllCheckPoints.
            List<ViewCheckPoint> viewCheckPoints = new List<ViewCheckPoint>(Data.CheckPart.AllCheckPoints);
            foreach (ViewCheckPoint ep in viewCheckPoints)
            {
                Data.DelPoint(ep);
            }
            viewCheckPoints.Clear();
        }
        /// <summary>
        /// 删除当前节点
        /// </summary>
        private void DelAllNodes()
        {
            // Resetting CurNode makes AddPoint and filter_cb reject new points until the tree is
            // rebuilt and a row is selected.
            CurNode = null;
            CurSelectedPoint = null;
            // Deleting the root node repeatedly removes each top-level folder with its children
            // until the tree is empty.
            while (tree_control0.RootNode != null)
            {
                Node n= tree_control0.RootNode;
                tree_control0.DeleteNode(n);
            }
            AllNodes.Clear();
        }

        /// <summary>
        /// 删除电极型面的所有点
        /// </summary>
        private void DelAllEleFacesPoint()
        {
            // Children are gathered first and deleted afterward, so the sibling walk never runs
            // over removed nodes; the folder itself stays.
            tree_control0.SelectNode(tree_control0.RootNode, false, true);
            List<Node> selectNodes = new List<Node>();
            List<ViewCheckPoint> viewCheckPoints = new List<ViewCheckPoint>();
            for (var node = EleShapeFacesNode.FirstChildNode; node != null; node = node.NextNode)
            {
                selectNodes.Add(node);
            }
            DelSelectNodes(selectNodes);
        }
        //删除选中点
        private void DelSelectNodes()
        {
            // An empty selection returns; folder rows in the selection are dropped later because
            // they are not keys of AllNodes.
            Node[] nodes = tree_control0.GetSelectedNodes();
            if (nodes == null || nodes.Length < 1) return;
            DelSelectNodes(nodes.ToList());
        }
        private void DelSelectPointTags()
        {
            // FilterProc limits the pick to known check points, and each picked tag selects every
            // row whose point has that tag.
            string message = "请选择要删除的点";
            string title = "选择删除点";
            Tag[] tags = GetSelectPoints(message, title);
            if (tags == null || tags.Length < 1) return;
            //删除
            tree_control0.SelectNode(tree_control0.RootNode, false, true);
            List<Node> selectNodes = new List<Node>();
            foreach (var tag in tags)
            {
                foreach (var node in AllNodes)
                {
                    if (node.Value.PointTag == tag)
                    {
                        selectNodes.Add(node.Key);
                    }
                }
            }
            DelSelectNodes(selectNodes);
        }

        private void DelSelectNodes(List<Node> selectNodes)
        {
            // Clears the tree selection first so no removed row stays selected.
            tree_control0.SelectNode(tree_control0.RootNode, false, true);
            List<Node> delNodes = new List<Node>();
            List<ViewCheckPoint> viewCheckPoints = new List<ViewCheckPoint>();
            // Only nodes in AllNodes are deleted; e.g. a selection of the shape folder and two
            // point rows removes just the two rows and calls DelPoint twice.
            foreach (var node in selectNodes)
            {
                if (AllNodes.ContainsKey(node))
                {
                    delNodes.Add(node);
                    viewCheckPoints.Add(AllNodes[node]);
                }
            }
            // Rows and map entries go before the Data points, so the map never refers to a deleted
            // point.
            foreach (var node in delNodes)
            {
                tree_control0.DeleteNode(node);
                AllNodes.Remove(node);
            }
            foreach (var node in viewCheckPoints)
            {
                Data.DelPoint(node);
            }
            // Afterward CurNode is null, so adding points needs a tree row to be selected again.
            CurDataClear();
        }
        private void CurDataClear()
        {
            // Resets the vector display to the origin and a zero vector and clears the point
            // picker.
            vector0.GetProperties().SetPoint("Point", new Point3d());
            vector0.GetProperties().SetVector("Vector", new Vector3d());
            point0.SetSelectedObjects(new TaggedObject[0]);
            CurNode = null;
            CurSelectedPoint = null;
            // Hides the probe preview shown by OnSelectcallback and disables delete-selected until
            // another row is selected.
            Data.HideCheckPin();
            buttonDelSelList.Enable = false;
        }
        /// <summary>
        /// 获取当前选择的需要删除的点集
        /// </summary>
        /// <param name="message"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        private Tag[] GetSelectPoints(string message, string title)
        {
            // Multiple points can be picked in the graphics window, filtered by FilterProc.
            SelectNxObjectClass SelectNxObject = new SelectNxObjectClass(FilterProc,
              SelectTypeEnum.Point);
            Tag[] tags = SelectNxObject.SelectNxObjects(message, title, true);
            return tags;
        }
        /// <summary>
        /// Returns 1 to accept only points Data already holds and 0 otherwise, the reverse of
        /// filter_cb, which refuses known points when adding.
        /// </summary>
        private int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
        {
            if (!Data.PointTagExist(_object)) return 0;
            return 1;
        }

        public void OnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool Selected)
        {
            try
            {
                // Any selection enables delete-selected, including a folder row, which that delete
                // then skips.
                if (Selected == true)
                {
                    buttonDelSelList.Enable = true;
                    // For a point row the active folder is its parent, for a folder row the folder
                    // itself; the shape folder moves the work WCS origin to DatumBasePoint, datum
                    // folders call SetStartOriginalCoordinate, and anything else clears CurNode.
                    if (node.ParentNode != null)
                    {
                        if (node.ParentNode == EleShapeFacesNode)
                        {
                            CurNode = node.ParentNode;
                            Point3d p = new Point3d(Data.CheckPart.DatumBasePoint.X, Data.CheckPart.DatumBasePoint.Y, Data.CheckPart.DatumBasePoint.Z);
                            Session.GetSession().Parts.Work.WCS.Origin = p;
                        }
                        else if (DatumNodes.Contains(node.ParentNode))
                        {
                            Data.CheckPart.SetStartOriginalCoordinate();
                            CurNode = node.ParentNode;
                        }
                        else CurNode = null;
                    }
                    else
                    {
                        if (node == EleShapeFacesNode)
                        {
                            CurNode = node;
                            Point3d p = new Point3d(Data.CheckPart.DatumBasePoint.X, Data.CheckPart.DatumBasePoint.Y, Data.CheckPart.DatumBasePoint.Z);
                            Session.GetSession().Parts.Work.WCS.Origin = p;
                        }
                        else if (DatumNodes.Contains(node))
                        {
                            Data.CheckPart.SetStartOriginalCoordinate();
                            CurNode = node;
                        }
                        else CurNode = null;
                    }
                    // Only point rows reach this step; AbsPoint indices 0 to 2 are X, Y and Z.
                    if (AllNodes.ContainsKey(node))
                    {
                        var ep = AllNodes[node];
                        CurSelectedPoint = ep;
                        Point3d p3d = new Point3d(ep.AbsPoint[0], ep.AbsPoint[1], ep.AbsPoint[2]);
                        // A new point is created in the work part at that position so the point
                        // picker can show it as selected.
                        Point p = Session.GetSession().Parts.Work.Points.CreatePoint(p3d);

                        vector0.GetProperties().SetPoint("Point", p3d);
                        // The point's I, J, K components set the direction shown in the vector
                        // display.
                        vector0.GetProperties().SetVector("Vector", new Vector3d(ep.I, ep.J, ep.K));

                        point0.SetSelectedObjects(new TaggedObject[] { p });

                        point0.Enable = true;
                        point0.Focus();
                        //显示探针位置和方向

                        Data.ShowCheckPin(ep);
                    }
                }
                else
                {
                    // Deselecting any row clears the display, the picker and CurNode.
                    CurDataClear();
                }

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {

            // Only picks in point0 are filtered; without an active folder every pick is refused.
            if (block == point0)
            {
                if (CurNode == null) return 0;
                if (selectedObject is Face)
                {
                    // Datum plane and EDM Z folders share the datum plane face check, datum side
                    // has its own, and any other folder accepts only shape faces.
                    if (CurNode == DatumPlanNode || CurNode == EDMDatumPlanZNode)
                    {
                        if (!Data.DatumPlaneExist(selectedObject.Tag)) return 0;
                    }
                    else if(CurNode == DatumFaceNode)
                    {
                        if (!Data.DatumSideExist(selectedObject.Tag)) return 0;
                    }
                    else
                    {
                        if (!Data.ShapeFaceExist((Face)selectedObject)) return 0;
                    }
                    
                }
                else if (selectedObject is NXOpen.Point)
                {
                    // A point already known as a check point is refused, so the same point cannot
                    // be added twice.
                    if (Data.PointTagExist(selectedObject.Tag)) return 0;
                }
            }
            // Objects that pass, and all other blocks, fall through to the base filter.
            return base.filter_cb(block, selectedObject);
        }
    }
}
