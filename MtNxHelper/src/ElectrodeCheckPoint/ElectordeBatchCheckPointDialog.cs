using MtEntity;
using MtEntity.Config;
using MtNxHelper.Base;
using MtNxHelper.ElectrodeCheckPoint;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows.Forms;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpenUI;

namespace MtNxHelper.ElectrodeCheckPoint;

/// <summary>
/// 电极批量检测点
/// </summary>
public class ElectordeBatchCheckPointDialog : DialogBase
{
    #region 属性  
    public ElectordeBatchCheckPointData Data { get; set; }

    private Node CurNode;

    /// <summary>The part each tree row shows.</summary>
    private readonly System.Collections.Generic.Dictionary<Node, CheckPointViewPart> nodeParts = new System.Collections.Generic.Dictionary<Node, CheckPointViewPart>();

    #endregion

    #region 重写

    /// <summary>
    /// Makes and saves the check points of the listed parts (ElectordeBatchCheckPoint lists the
    /// outcome after the dialog), then shows the rows' new state.
    /// </summary>
    public override int apply_cb()
    {
        ElectordeBatchCheckPoint.ToCheckPoint(Data);
        LoadDataToListView();
        return 0;
    }
    public override void dialogShown_cb()
    {
        LoadData();
    }

    #endregion

    #region 私有方法

    private void LoadData()
    {
        this.tree_control0.InsertColumn(0, "Name", (int)(200));
        this.tree_control0.InsertColumn(1, "Upload date", (int)(120));
        LoadDataToListView();
    }
    private void LoadDataToListView()
    {
        foreach (Node row in nodeParts.Keys)
        {
            this.tree_control0.DeleteNode(row);
        }

        nodeParts.Clear();
        CurNode = null;
        foreach (var item in Data.ViewParts)
        {
            Node node = this.tree_control0.CreateNode(item.Part.Name);
            if (item.DataExists)
            {
                node.DisplayIcon = @"Mt_Electrode_Check_Data";
                node.SelectedIcon = @"Mt_Electrode_Check_Data";
            }
            else
            {
                node.DisplayIcon = @"Mt_Electrode_Create_Base_a";
                node.SelectedIcon = @"Mt_Electrode_Create_Base_a";
            }
            this.tree_control0.InsertNode(node, null, null, Tree.NodeInsertOption.AlwaysFirst);
            nodeParts.Add(node, item);
        }
    }

    public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
    {
        if (Selected)
        {
            this.CurNode = node;
        }
    }
    void ChangePrtDisplay()
    {
    }
    public override int update_cb(UIBlock block)
    {
        try
        {
            if (block == this.buttonAddPart)
            {
                AddPart();
            }
            else if (block == this.buttonRemovePart)
            {
                RemovePart();
            }
            else if (block == this.enumCheckHeadName)
            {
                Data.CheckPinName = this.enumCheckHeadName.GetProperties().GetEnumAsString(@"Value");
            }
            else if (block == this.doubleUpperTolerance)
            {
                Data.UpperTolerance = this.doubleUpperTolerance.GetProperties().GetDouble(@"Value");
            }
            else if (block == this.doubleLowerTolerance)
            {
                Data.LowerTolerance = this.doubleLowerTolerance.GetProperties().GetDouble(@"Value");
            }
            else if (block == this.integerMaximumNumberOfCheckpoints)
            {
                Data.MaximumNumberOfCheckpoints = this.integerMaximumNumberOfCheckpoints.GetProperties().GetInteger(@"Value");
            }
            else if (block == this.toggleAllFace)
            {
                Data.AllFace = this.toggleAllFace.GetProperties().GetLogical(@"Value");
            }
            else if (block == this.toggleSimpleAppearance)
            {
                Data.SimpleAppearance = this.toggleSimpleAppearance.GetProperties().GetLogical(@"Value");
            }
            else if (block == this.toggleSpecifyColor)
            {
                Data.SpecifyColor = this.toggleSpecifyColor.GetProperties().GetLogical(@"Value");
            }
            else if (block == this.colorPicker0)
            {
                Data.ColorId = this.colorPicker0.GetValue()[0];
            }
            else if (block == this.toggleRebuildAll)
            {
                Data.RebuildAll = this.toggleRebuildAll.GetProperties().GetLogical(@"Value");
            }
            else if (block == this.toggleUploadData)
            {
                Data.UploadData = this.toggleUploadData.GetProperties().GetLogical(@"Value");
            }
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
        }
        return 0;
    }
    void AddPart()
    {
        OpenFileDialog fileDialog = new OpenFileDialog();
        fileDialog.Filter = @"Part|*.prt";
        fileDialog.Multiselect = true;
        System.IO.FileInfo fileInfo = new System.IO.FileInfo(Session.GetSession().Parts.Display.FullPath);
        fileDialog.InitialDirectory = fileInfo.DirectoryName;
        if (fileDialog.ShowDialog() == DialogResult.OK)
        {
            foreach (string file in fileDialog.FileNames)
            {
                Data.AddPart(file);
            }

            LoadDataToListView();
        }
    }
    void RemovePart()
    {
        if (CurNode != null && nodeParts.TryGetValue(CurNode, out CheckPointViewPart viewPart))
        {
            Data.ViewParts.Remove(viewPart);
            LoadDataToListView();
        }
    }

    #endregion
    #region 初始化

    protected override byte[] DlxResource => MtDialog.Properties.Resources.ElectordeBatchCheckPointDialog;


    protected override System.Resources.ResourceManager DlxLableResource => ElectordeBatchCheckPointRes.ResourceManager;

    public override void initialize_cb()
    {
        try
        {
            scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
            buttonAddPart = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonAddPart");
            buttonRemovePart = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonRemovePart");
            scrolledWindow1 = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
            enumCheckHeadName = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCheckHeadName");
            doubleUpperTolerance = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleUpperTolerance");
            doubleLowerTolerance = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleLowerTolerance");
            integerMaximumNumberOfCheckpoints = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerMaximumNumberOfCheckpoints");
            toggleAllFace = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleAllFace");
            toggleSimpleAppearance = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSimpleAppearance");
            toggleSpecifyColor = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSpecifyColor");
            colorPicker0 = (NXOpen.BlockStyler.ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker0");
            this.enumCheckHeadName.GetProperties().SetEnumMembers(@"Value", new System.String[] {@"PTH60",@"PTH80"});
            this.tree_control0.SetOnSelectHandler(new Tree.OnSelectCallback(this.OnSelectcallback));
            toggleRebuildAll = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleRebuildAll");
            toggleUploadData = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleUploadData");
        }
        catch (Exception ex)
        {
            theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
        }
    }

    #endregion

    #region UI
    private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;
    private NXOpen.BlockStyler.Tree tree_control0;
    private NXOpen.BlockStyler.Button buttonAddPart;
    private NXOpen.BlockStyler.Button buttonRemovePart;
    private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;
    private NXOpen.BlockStyler.Enumeration enumCheckHeadName;
    private NXOpen.BlockStyler.DoubleBlock doubleUpperTolerance;
    private NXOpen.BlockStyler.DoubleBlock doubleLowerTolerance;
    private NXOpen.BlockStyler.IntegerBlock integerMaximumNumberOfCheckpoints;
    private NXOpen.BlockStyler.Toggle toggleAllFace;
    private NXOpen.BlockStyler.Toggle toggleSimpleAppearance;
    private NXOpen.BlockStyler.Toggle toggleSpecifyColor;
    private NXOpen.BlockStyler.ObjectColorPicker colorPicker0;
    private NXOpen.BlockStyler.Toggle toggleRebuildAll;
    private NXOpen.BlockStyler.Toggle toggleUploadData;

    #endregion
}
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal class ElectordeBatchCheckPointRes
{

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;


    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal ElectordeBatchCheckPointRes()
    {
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MtNxHelper.ElectrodeCheckPoint.ElectordeBatchCheckPointRes", typeof(ElectordeBatchCheckPointRes).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    internal static string All_Face
    {
        get
        {
            return ResourceManager.GetString("All_Face", resourceCulture);
        }
    }

    internal static string Check_head_name
    {
        get
        {
            return ResourceManager.GetString("Check_head_name", resourceCulture);
        }
    }

    internal static string Electorde_Batch_Check_Point
    {
        get
        {
            return ResourceManager.GetString("Electorde_Batch_Check_Point", resourceCulture);
        }
    }

    internal static string Lower_Tolerance
    {
        get
        {
            return ResourceManager.GetString("Lower_Tolerance", resourceCulture);
        }
    }

    internal static string Maximum_number_of_checkpoints
    {
        get
        {
            return ResourceManager.GetString("Maximum_number_of_checkpoints", resourceCulture);
        }
    }

    internal static string Rebuild_All
    {
        get
        {
            return ResourceManager.GetString("Rebuild_All", resourceCulture);
        }
    }

    internal static string Simple_appearance
    {
        get
        {
            return ResourceManager.GetString("Simple_appearance", resourceCulture);
        }
    }

    internal static string Specify_Color
    {
        get
        {
            return ResourceManager.GetString("Specify_Color", resourceCulture);
        }
    }

    internal static string Upload_Data
    {
        get
        {
            return ResourceManager.GetString("Upload_Data", resourceCulture);
        }
    }

    internal static string Upper_tolerance
    {
        get
        {
            return ResourceManager.GetString("Upper_tolerance", resourceCulture);
        }
    }
}
