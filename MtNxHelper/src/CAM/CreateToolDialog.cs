/*
 * Runs an NX Block Styler dialog for entering the data of one tool. initialize_cb finds every
 * block by id and fills the type list from ToolTypeEnum. dialogShown_cb selects the list item for
 * ToolType, shows only the dimension fields that fit that type, and copies the tool object's
 * values into the controls. update_cb keeps the tool's name and type in step while the user edits,
 * and swaps the visible fields and the legend picture when the type changes. apply_cb copies every
 * control back into the tool and checks the name, diameter and length. The tool and ToolType
 * properties are state shared by all callbacks, and the ToolTypes list links each item index in
 * the type list to its enum member.
 */
using MtDialog.Properties;
using MtEntity;
using MtEntity.CAM;
using MtNxHelper.Base;
using MtNxHelper.CAM;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace MtNxHelper.CAM
{
    /// <summary>
    /// 创建刀具对话框
    /// </summary>
    public class CreateToolDialog : DialogBase
    {
        // BlockStyler控件变量
        private StringBlock stringName;                      // 刀具名称
        /// <summary>
        /// Its items are filled by LoadBaseData in ToolTypeEnum order, so the selected index maps
        /// back to a member only through the ToolTypes list, which is filled in the same loop.
        /// </summary>
        private Enumeration enumToolType;                    // 刀具类型
        private TabControl tabControl;                       // 标签控件
        private Group tabPage;                               // Tab页面
        /// <summary>
        /// ShowLegend sets this label's Bitmap property to a picture for the current type each time
        /// update_cb handles a type change.
        /// </summary>
        private Label labelImage;                            // 刀具示意图
        private Group groupDimensions;                       // 刀具尺寸组

        // 尺寸参数
        private DoubleBlock doubleDiameter;                  // 直径
        /// <summary>
        /// These dimension blocks, together with doubleDiameter above, each copy to and from the
        /// Tool property of the matching name in GetDataFromControls and SetDataToControls;
        /// ShowControl decides which of them are visible.
        /// </summary>
        private DoubleBlock doubleNeckDiameter;              // 颈部直径
        private DoubleBlock doubleInsertAngle;               // 插入角度
        private DoubleBlock doubleLowerRadius;               // 下半径
        private DoubleBlock doubleUpRadius;                  // 上半径
        private DoubleBlock doubleChamferLength;             // 倒角长度
        private DoubleBlock doubleChamferAngle;              // 倒角角度
        /// <summary>
        /// This control holds a double, but GetDataFromControls truncates it to an int before
        /// storing it in tool.TipAngle.
        /// </summary>
        private DoubleBlock doubleTipAngle;                  // 尖角
        private DoubleBlock doubleTipDiameter;               // 尖端直径
        private DoubleBlock doubleTipLength;                 // 尖端长度
        private DoubleBlock doubleTaperAngle;                // 锥度角
        private DoubleBlock doubleTaperDiameterDistance;     // 锥端直径距离
        private DoubleBlock doublePointAngle;                // 顶尖角度
        private DoubleBlock doublePointLength;               // 顶尖长度
        private DoubleBlock doubleCornerRadius;              // 拐角半径
        private DoubleBlock doubleLength;                    // 刀具长度
        private DoubleBlock doubleFluteLength;               // 刃长度
        /// <summary>
        /// This is the only integer field among the dimensions, read and written through the
        /// integer helpers.
        /// </summary>
        private IntegerBlock integerFlutes;                  // 刃数
        private DoubleBlock doublePitch;                     // 螺距
        private Group groupNumbers;                          // 数字组

        // 刀号、偏置和刀柄
        private IntegerBlock integerToolNumber;              // 刀具号
        /// <summary>
        /// The tool number and the two register blocks are copied to ToolNumber, AdjustRegister and
        /// CutcomRegister with no range check in this class, so 0 or negative values pass apply_cb.
        /// </summary>
        private IntegerBlock integerAdjustRegister;          // 长度偏置号
        private IntegerBlock integerCutcomRegister;          // 半径偏置号
        private Group tabPage1;                              // 刀柄页面
        /// <summary>
        /// This toggle's value is stored in tool.DefineShank, and the three shank dimensions below
        /// are copied whether the toggle is on or off.
        /// </summary>
        private Toggle toggle0;                              // 定义刀柄
        private Label labelShank;                            // 刀柄示意图
        private Group group1;                                // 刀柄尺寸组
        private DoubleBlock doubleShankDiameter;             // 刀柄直径
        private DoubleBlock doubleShankLength;               // 刀柄长度
        private DoubleBlock doubleShankTaperLength;          // 刀柄锥体长度
        private Group groupHolder;                           // 夹具组
        private StringBlock stringHolderName;                // 夹具名称
        private DoubleBlock doubleOffset;                    // 偏置

        // 数据对象
        public Tool tool { get; set; }                       // 刀具数据
        /// <summary>
        /// dialogShown_cb reads this to pick the list item and the visible fields, so it must hold
        /// the wanted type before the dialog is shown; update_cb replaces it when the user picks
        /// another type.
        /// </summary>
        public MtEntity.CAM.ToolTypeEnum ToolType { get; set; } // 工具类型

        /// <summary>
        /// DLX资源 - 使用MtDialog中的刀具对话框资源
        /// </summary>
        protected override byte[] DlxResource => MtDialog.Properties.Resources.CreateToolDialog;

        /// <summary>
        /// 标签资源
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => ToolLibraryRes.ResourceManager;

        /// <summary>
        /// 加载基础数据
        /// </summary>
        private void LoadBaseData()
        {
            // Builds three lists in one pass over the enum: display texts for the items, member
            // names for ToolTypes, and bitmap names for the item icons.
            var type = typeof(ToolTypeEnum);
            // Enum.GetValues returns the members sorted by underlying value, and that order
            // becomes the item order, so index i in the items, in ToolTypes and in the bitmap list
            // all refer to the same member.
            var enumVals = Enum.GetValues(type);
            var itemNames = new List<string>();
            var names = new List<string>();

            foreach (var item in enumVals)
            {
                // The FieldInfo is looked up by the member's name, so PubClass.GetItemDispName can
                // read that field to produce the text shown for the item.
                var itemName = PubClass.GetItemDispName(type.GetField(item.ToString()));
                itemNames.Add(itemName);
                // The list is appended to and never cleared, so each call adds one more full set
                // of names; initialize_cb is the only caller shown here.
                ToolTypes.Add(item.ToString());
                // Each icon name is the member name with "Mt_" added in front, so the member Mill
                // gives "Mt_Mill".
                names.Add("Mt_" + item.ToString());
            }

            // Items and icons are set as two separate arrays, and they line up only because both
            // lists were filled by the same loop in the same order.
            enumToolType.GetProperties().SetEnumMembers("Value", itemNames.ToArray());
            enumToolType.GetProperties().SetStrings("Bitmaps", names.ToArray());
        }

        /// <summary>
        /// 应用时执行的代码
        /// 读取控件数据并校验刀具数据
        /// </summary>
        public override int apply_cb()
        {
            // Copies every control into the tool first, then checks three fields in a fixed order.
            // The first failed check shows a warning and returns 1. The method returns 0 only when
            // every check passes or when tool is null.
            try
            {
                // This reads all controls, including the ones hidden for the current type, so the
                // tool stores whatever those hidden fields hold.
                GetDataFromControls();

                // 验证刀具数据
                if (this.tool != null)
                {
                    // 验证必要字段
                    if (string.IsNullOrEmpty(this.tool.ToolName))
                    {
                        // The name is checked first. A name made only of spaces passes, because
                        // string.IsNullOrEmpty tests only for null or length zero.
                        theUI.NXMessageBox.Show("验证错误", NXOpen.NXMessageBox.DialogType.Warning, "刀具名称不能为空");
                        return 1;
                    }
                    // Any value of 0 or below stops here. For example, a diameter of 0 with a
                    // length of 50 shows only the diameter warning, and the length is not checked
                    // in that pass.
                    if (this.tool.Diameter <= 0)
                    {
                        theUI.NXMessageBox.Show("验证错误", NXOpen.NXMessageBox.DialogType.Warning, "刀具直径必须大于0");
                        return 1;
                    }
                    // This check runs only after the name and the diameter have passed.
                    if (this.tool.Length <= 0)
                    {
                        theUI.NXMessageBox.Show("验证错误", NXOpen.NXMessageBox.DialogType.Warning, "刀具长度必须大于0");
                        return 1;
                    }
                }

                // Only a tool that passed all three checks, or a null tool, reaches this success
                // code.
                return 0;
            }
            catch (Exception ex)
            {
                // An exception thrown while reading the controls or checking the values is shown
                // in full with ex.ToString(), stack trace included, and the apply counts as
                // failed.
                theUI.NXMessageBox.Show("保存数据错误", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                return 1;
            }
        }

        /// <summary>
        /// 对话框显示回调
        /// </summary>
        public override void dialogShown_cb()
        {
            // 直接设置类型，不触发enumToolType_PropertyChanged事件
            int index = ToolTypes.IndexOf(ToolType.ToString());
            // IndexOf maps the enum value back to its item position through ToolTypes. For
            // example, the member listed third gives 2, and a name missing from the list gives -1.
            // Only ShowControl and LoadDataToControl run after this, so ShowLegend is called from
            // update_cb alone.
            enumToolType.GetProperties().SetEnum("Value", index);

            // 确保界面组件正确显示
            ShowControl();

            // 加载传入的刀具数据并设置到对话框控件
            LoadDataToControl();
        }

        /// <summary>
        /// 从对象加载数据
        /// </summary>
        private void LoadDataToControl()
        {
            // 将刀具数据设置到控件中
            SetDataToControls();
        }

        /// <summary>
        /// 获取控件数据
        /// </summary>
        private void GetDataFromControl()
        {
            // Copies only the name, straight from the block. GetDataFromControls does the full
            // copy, name included, through the helpers that fall back to "" on failure.
            tool.ToolName = stringName.GetProperties().GetString("Value");
        }

        /// <summary>
        /// 初始化回调
        /// </summary>
        public override void initialize_cb()
        {
            // 初始化所有BlockStyler控件变量
            stringName = (StringBlock)theDialog.TopBlock.FindBlock("stringName");
            // Each id string given to FindBlock must equal a block id in the CreateToolDialog
            // layout, and each cast must match that block's kind, or the cast throws an
            // InvalidCastException.
            enumToolType = (Enumeration)theDialog.TopBlock.FindBlock("enumToolType");
            tabControl = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
            tabPage = (Group)theDialog.TopBlock.FindBlock("tabPage");
            labelImage = (Label)theDialog.TopBlock.FindBlock("labelImage");
            groupDimensions = (Group)theDialog.TopBlock.FindBlock("groupDimensions");
            doubleDiameter = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDiameter");
            doubleNeckDiameter = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleNeckDiameter");
            doubleInsertAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleInsertAngle");
            doubleLowerRadius = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleLowerRadius");
            doubleUpRadius = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleUpRadius");
            doubleChamferLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleChamferLength");
            doubleChamferAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleChamferAngle");
            doubleTipAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTipAngle");
            doubleTipDiameter = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTipDiameter");
            doubleTipLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTipLength");
            doubleTaperAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTaperAngle");
            doubleTaperDiameterDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTaperDiameterDistance");
            doublePointAngle = (DoubleBlock)theDialog.TopBlock.FindBlock("doublePointAngle");
            doublePointLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doublePointLength");
            doubleCornerRadius = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleCornerRadius");
            doubleLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleLength");
            doubleFluteLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleFluteLength");
            integerFlutes = (IntegerBlock)theDialog.TopBlock.FindBlock("integerFlutes");
            doublePitch = (DoubleBlock)theDialog.TopBlock.FindBlock("doublePitch");
            groupNumbers = (Group)theDialog.TopBlock.FindBlock("groupNumbers");
            integerToolNumber = (IntegerBlock)theDialog.TopBlock.FindBlock("integerToolNumber");
            integerAdjustRegister = (IntegerBlock)theDialog.TopBlock.FindBlock("integerAdjustRegister");
            integerCutcomRegister = (IntegerBlock)theDialog.TopBlock.FindBlock("integerCutcomRegister");
            // The shank page blocks, the toggle, the shank dimensions and the holder blocks are
            // looked up here the same way as the blocks on the main tab.
            tabPage1 = (Group)theDialog.TopBlock.FindBlock("tabPage1");
            toggle0 = (Toggle)theDialog.TopBlock.FindBlock("toggle0");
            labelShank = (Label)theDialog.TopBlock.FindBlock("labelShank");
            group1 = (Group)theDialog.TopBlock.FindBlock("group1");
            doubleShankDiameter = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleShankDiameter");
            doubleShankLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleShankLength");
            doubleShankTaperLength = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleShankTaperLength");
            groupHolder = (Group)theDialog.TopBlock.FindBlock("groupHolder");
            stringHolderName = (StringBlock)theDialog.TopBlock.FindBlock("stringHolderName");
            doubleOffset = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffset");

            // LoadBaseData must run after the lookups because it writes into enumToolType. It must
            // also run before dialogShown_cb, which searches the ToolTypes list that LoadBaseData
            // fills.
            LoadBaseData();
        }

        /// <summary>
        /// 更新回调
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            // Only the name block and the type block are handled here. Edits in any other block
            // reach the tool only when apply_cb reads all controls. The method returns 0 in every
            // case, even after an error.
            try
            {
                // 工具名称更新
                if (block == stringName)
                {
                    if (this.tool != null)
                    {
                        // Updates tool.ToolName as the user edits the name, through the helper
                        // that returns "" if the read fails.
                        this.tool.ToolName = GetStringValue(stringName);
                    }
                }
                // 工具类型更新
                else if (block == enumToolType)
                {
                    // The selected index points into ToolTypes. An index outside the list throws,
                    // and the catch below reports it.
                    int index = enumToolType.GetProperties().GetEnum("Value");
                    string typeString = ToolTypes[index];
                    // Enum.Parse turns the stored member name back into a value, so the name "Tap"
                    // gives ToolTypeEnum.Tap.
                    ToolType = (ToolTypeEnum)Enum.Parse(typeof(ToolTypeEnum), typeString);

                    if (this.tool != null)
                    {
                        // The tool's type changes at once. apply_cb sets it again from ToolType
                        // when it copies the controls.
                        this.tool.ToolType = ToolType;
                    }

                    // ShowControl and ShowLegend both switch on ToolType, so the new value must be
                    // assigned above before either is called.
                    ShowControl();
                    ShowLegend();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown with the full exception text and are not rethrown, so the
                // method still returns 0.
                theUI.NXMessageBox.Show("Block Styler",
                    NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 显示/隐藏对应控件
        /// </summary>
        private void ShowControl()
        {
            // Each case below sets Show on all 19 dimension blocks, so changing the type never
            // leaves a field visible from the previous type. A ToolType with no case leaves
            // visibility as it was. Diameter, length and flute count are shown for every listed
            // type. The tabs, the groups, the number blocks and the shank blocks are not touched
            // here.
            switch (ToolType)
            {
                // Mill shows diameter, lower radius, tip angle, taper angle, length, flute length
                // and flutes.
                case ToolTypeEnum.Mill:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", false);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", true);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    break;
                // ChamferMill shows the same fields as Mill, except that tip angle is hidden and
                // chamfer length and chamfer angle are shown. The chamfer angle line comes last in
                // this case, which does not change the result.
                case ToolTypeEnum.ChamferMill:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", false);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", true);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);

                    doubleChamferAngle.GetProperties().SetLogical("Show", true);
                    break;
                // BallMill shows diameter, taper angle, length, flute length and flutes. That is
                // the Mill set without lower radius and tip angle.
                case ToolTypeEnum.BallMill:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", false);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", false);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
                // SphericalMill shows diameter, neck diameter, length, flute length and flutes. No
                // radius or angle fields are shown.
                case ToolTypeEnum.SphericalMill:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", false);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", false);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
                // TCutter shows diameter, neck diameter, lower radius, upper radius, length, flute
                // length and flutes. It is the only listed type that shows the upper radius.
                case ToolTypeEnum.TCutter:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleUpRadius.GetProperties().SetLogical("Show", true);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", false);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
                // Thread shows diameter, neck diameter, length, flute length, flutes and pitch.
                // Pitch is shown only for Thread and Tap.
                case ToolTypeEnum.Thread:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", false);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", false);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", true);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
                // DovetailMill shows diameter, neck diameter, lower radius, taper angle, length,
                // flute length and flutes.
                case ToolTypeEnum.DovetailMill:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
                // StdDrill shows diameter, point angle, point length, corner radius, length, flute
                // length and flutes. It is the only listed type that shows the corner radius.
                case ToolTypeEnum.StdDrill:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", false);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", false);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", false);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", true);
                    doublePointLength.GetProperties().SetLogical("Show", true);
                    doubleCornerRadius.GetProperties().SetLogical("Show", true);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
                // SpotDrill shows diameter, point angle, point length, length and flutes. Flute
                // length is hidden, as it is for CenterDrill.
                case ToolTypeEnum.SpotDrill:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", false);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", false);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", false);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", true);
                    doublePointLength.GetProperties().SetLogical("Show", true);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", false);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
                // CenterDrill shows diameter, insert angle, tip diameter, point angle, point
                // length, length and flutes.
                case ToolTypeEnum.CenterDrill:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", false);
                    doubleInsertAngle.GetProperties().SetLogical("Show", true);
                    doubleLowerRadius.GetProperties().SetLogical("Show", false);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", true);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", false);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", true);
                    doublePointLength.GetProperties().SetLogical("Show", true);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", false);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
                // Remamer shows diameter, neck diameter, tip length, taper angle, taper diameter
                // distance, length, flute length and flutes.
                case ToolTypeEnum.Remamer:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", false);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", true);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", true);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
                // Tap shows eleven fields, more than any other listed type: diameter, neck
                // diameter, insert angle, tip diameter, tip length, taper angle, taper diameter
                // distance, length, flute length, flutes and pitch.
                case ToolTypeEnum.Tap:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleInsertAngle.GetProperties().SetLogical("Show", true);
                    doubleLowerRadius.GetProperties().SetLogical("Show", false);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", true);
                    doubleTipLength.GetProperties().SetLogical("Show", true);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", true);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", true);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    break;
            }
        }

        /// <summary>
        /// 显示图例图片
        /// </summary>
        private void ShowLegend()
        {
            // Sets labelImage's Bitmap property to a legend name chosen by ToolType. A type with
            // no case leaves the current picture in place.
            switch (ToolType)
            {
                case ToolTypeEnum.Mill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Mill_Legend");
                    break;
                case ToolTypeEnum.ChamferMill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Chamfer_Mill_Legend");
                    break;
                case ToolTypeEnum.BallMill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Ball_Mill_Legend");
                    break;
                case ToolTypeEnum.SphericalMill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Spherical_Mill_Legend");
                    break;
                case ToolTypeEnum.TCutter:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_T_Cutter_Legend");
                    break;
                case ToolTypeEnum.DovetailMill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Dovetail_Mill_Legend");
                    break;
                case ToolTypeEnum.StdDrill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Std_Drill_Legend");
                    break;
                case ToolTypeEnum.SpotDrill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Spot_Drill_Legend");
                    break;
                case ToolTypeEnum.CenterDrill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Center_drill_Legend");
                    break;
                case ToolTypeEnum.Remamer:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Remamer_Legend");
                    break;
                case ToolTypeEnum.Tap:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Tap_Legend");
                    break;
                case ToolTypeEnum.Thread:
                    labelImage.GetProperties().SetString("Bitmap", "MT_Thread_Mill_Legend");
                    break;
            }
        }

        /// <summary>
        /// 从UI控件获取数据到刀具对象
        /// </summary>
        private void GetDataFromControls()
        {
            // With no tool object there is nowhere to store the values, so apply_cb skips its
            // checks and returns 0.
            if (this.tool == null) return;

            // 基本属性
            this.tool.ToolName = GetStringValue(stringName);
            // The type comes from the ToolType property, which update_cb keeps in step with the
            // list selection, and not from reading enumToolType again.
            this.tool.ToolType = ToolType;

            // 尺寸参数
            this.tool.Diameter = GetDoubleValue(doubleDiameter);
            // Every dimension is read whether or not it is visible, so the tool always gets the
            // value each hidden control currently holds.
            this.tool.Length = GetDoubleValue(doubleLength);
            this.tool.FluteLength = GetDoubleValue(doubleFluteLength);
            this.tool.Flutes = GetIntegerValue(integerFlutes);
            this.tool.LowerRadius = GetDoubleValue(doubleLowerRadius);
            this.tool.UpRadius = GetDoubleValue(doubleUpRadius);
            // The (int) cast truncates toward zero, so 118.7 is stored as 118 and -0.5 as 0.
            this.tool.TipAngle = (int)GetDoubleValue(doubleTipAngle);
            this.tool.TaperAngle = GetDoubleValue(doubleTaperAngle);
            this.tool.Pitch = GetDoubleValue(doublePitch);
            this.tool.ChamferLength = GetDoubleValue(doubleChamferLength);
            this.tool.ChamferAngle = GetDoubleValue(doubleChamferAngle);
            this.tool.NeckDiameter = GetDoubleValue(doubleNeckDiameter);
            this.tool.PointAngle = GetDoubleValue(doublePointAngle);
            this.tool.PointLength = GetDoubleValue(doublePointLength);
            this.tool.CornerRadius = GetDoubleValue(doubleCornerRadius);
            this.tool.TaperDiameterDistance = GetDoubleValue(doubleTaperDiameterDistance);
            this.tool.TipDiameter = GetDoubleValue(doubleTipDiameter);
            this.tool.TipLength = GetDoubleValue(doubleTipLength);
            this.tool.InsertAngle = GetDoubleValue(doubleInsertAngle);

            // 刀号和偏置寄存器
            this.tool.ToolNumber = GetIntegerValue(integerToolNumber);
            // The registers are read through the integer helper, so a failed read stores 0 with no
            // warning.
            this.tool.AdjustRegister = GetIntegerValue(integerAdjustRegister);
            this.tool.CutcomRegister = GetIntegerValue(integerCutcomRegister);

            // Shank参数
            this.tool.ShankDiameter = GetDoubleValue(doubleShankDiameter);
            this.tool.ShankLength = GetDoubleValue(doubleShankLength);
            this.tool.ShankTaperLength = GetDoubleValue(doubleShankTaperLength);
            // The shank toggle is read last. The shank dimensions above are stored even when the
            // toggle is off.
            this.tool.DefineShank = GetBooleanValue(toggle0);
        }

        /// <summary>
        /// 将刀具数据设置到UI控件
        /// </summary>
        private void SetDataToControls()
        {
            // Without a tool object, no control is written, and each control keeps whatever value
            // it already had.
            if (this.tool == null) return;

            // 基本属性
            SetStringValue(stringName, this.tool.ToolName ?? "");

            // 尺寸参数
            SetDoubleValue(doubleDiameter, this.tool.Diameter);
            // Each line here writes back the property that GetDataFromControls reads from the same
            // control, so a save followed by a reopen round-trips the values.
            SetDoubleValue(doubleLength, this.tool.Length);
            SetDoubleValue(doubleFluteLength, this.tool.FluteLength);
            SetIntegerValue(integerFlutes, this.tool.Flutes);
            SetDoubleValue(doubleLowerRadius, this.tool.LowerRadius);
            SetDoubleValue(doubleUpRadius, this.tool.UpRadius);
            // The tip angle comes back as it was stored, so a value entered as 118.7 and saved
            // shows 118 when the dialog opens again.
            SetDoubleValue(doubleTipAngle, this.tool.TipAngle);
            SetDoubleValue(doubleTaperAngle, this.tool.TaperAngle);
            SetDoubleValue(doublePitch, this.tool.Pitch);
            // ChamferAngle is read back on apply and is written here too, so that control opens
            // with the stored value.
            SetDoubleValue(doubleChamferLength, this.tool.ChamferLength);
            SetDoubleValue(doubleChamferAngle, this.tool.ChamferAngle);
            SetDoubleValue(doubleNeckDiameter, this.tool.NeckDiameter);
            SetDoubleValue(doublePointAngle, this.tool.PointAngle);
            SetDoubleValue(doublePointLength, this.tool.PointLength);
            SetDoubleValue(doubleCornerRadius, this.tool.CornerRadius);
            SetDoubleValue(doubleTaperDiameterDistance, this.tool.TaperDiameterDistance);
            SetDoubleValue(doubleTipDiameter, this.tool.TipDiameter);
            SetDoubleValue(doubleTipLength, this.tool.TipLength);
            SetDoubleValue(doubleInsertAngle, this.tool.InsertAngle);

            // 刀号和偏置寄存器
            SetIntegerValue(integerToolNumber, this.tool.ToolNumber);
            SetIntegerValue(integerAdjustRegister, this.tool.AdjustRegister);
            SetIntegerValue(integerCutcomRegister, this.tool.CutcomRegister);

            // Shank参数
            SetDoubleValue(doubleShankDiameter, this.tool.ShankDiameter);
            SetDoubleValue(doubleShankLength, this.tool.ShankLength);
            SetDoubleValue(doubleShankTaperLength, this.tool.ShankTaperLength);
            // The toggle is set last. Its value does not change which shank fields are shown in
            // this class.
            SetBooleanValue(toggle0, this.tool.DefineShank);
        }

        #region 辅助方法 - 安全获取/设置控件值

        /// <summary>
        /// 安全获取字符串值
        /// </summary>
        private string GetStringValue(StringBlock control)
        {
            try
            {
                // The ?. and ?? operators give "" when the control is null or GetProperties
                // returns null, and the catch gives "" when the read throws, so callers never get
                // null or an exception.
                return control?.GetProperties()?.GetString("Value") ?? "";
            }
            catch
            {
                // Every exception is swallowed, so a failed read looks the same to the caller as
                // an empty string.
                return "";
            }
        }

        /// <summary>
        /// 安全设置字符串值
        /// </summary>
        private void SetStringValue(StringBlock control, string value)
        {
            try
            {
                // A null value is written as "". A null control, or a write that throws, leaves
                // the block unchanged with no message.
                control?.GetProperties()?.SetString("Value", value ?? "");
            }
            catch
            {
                // 忽略设置失败
            }
        }

        /// <summary>
        /// 安全获取双精度值
        /// </summary>
        private double GetDoubleValue(DoubleBlock control)
        {
            try
            {
                // A null control or a failed read gives 0, which looks the same as a real 0.
                // apply_cb then reports a diameter or length read this way as not greater than 0.
                return control?.GetProperties()?.GetDouble("Value") ?? 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 安全设置双精度值
        /// </summary>
        private void SetDoubleValue(DoubleBlock control, double value)
        {
            try
            {
                // A failed write is ignored, so the control keeps its earlier value and the caller
                // gets no sign of the failure.
                control?.GetProperties()?.SetDouble("Value", value);
            }
            catch
            {
                // 忽略设置失败
            }
        }

        /// <summary>
        /// 安全获取整数值
        /// </summary>
        private int GetIntegerValue(IntegerBlock control)
        {
            try
            {
                // A null control or a failed read gives 0. This is what a missing tool number or
                // register block ends up storing.
                return control?.GetProperties()?.GetInteger("Value") ?? 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 安全设置整数值
        /// </summary>
        private void SetIntegerValue(IntegerBlock control, int value)
        {
            try
            {
                // Same pattern as SetDoubleValue: a null control or a write that throws changes
                // nothing and reports nothing.
                control?.GetProperties()?.SetInteger("Value", value);
            }
            catch
            {
                // 忽略设置失败
            }
        }

        /// <summary>
        /// 安全获取布尔值
        /// </summary>
        private bool GetBooleanValue(Toggle control)
        {
            try
            {
                // A null control or a failed read gives false, so tool.DefineShank is stored as
                // false in that case.
                return control?.GetProperties()?.GetLogical("Value") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 安全设置布尔值
        /// </summary>
        private void SetBooleanValue(Toggle control, bool value)
        {
            try
            {
                // A failed write is ignored, so the toggle keeps the state it had before.
                control?.GetProperties()?.SetLogical("Value", value);
            }
            catch
            {
                // 忽略设置失败
            }
        }

        #endregion

        /// <summary>
        /// Holds the enum member names in the same order as the type list's items. LoadBaseData
        /// fills it, and dialogShown_cb and update_cb use it to convert between an item index and a
        /// ToolTypeEnum value.
        /// </summary>
        private List<string> ToolTypes = new List<string>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public CreateToolDialog()
            : base()
        {
        }
    }
}
