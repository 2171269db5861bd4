using MtEntity.Config;
using MtImsLibrary;
using System.Linq;

namespace MtNxHelper.ElectrodeBase
{
    /// <summary>
    /// Dialog state for creating an electrode base. Selecting a gap template by name fills the
    /// rough, semi-finish and fine spark settings, and selecting a tolerance type by name sets the
    /// matching tolerance template. Both look-ups read the shared
    /// ConfigData.Config.DefaultElectrodeBaseConfig.
    /// </summary>
    public class CreateElectrodeBaseDialogData : ElectrodeRetreatDirectionData
    {
        /// <summary>
        /// 当前选择的间隙模板名称
        /// </summary>
        private string _DefaultGapTemplate;
        /// <summary>
        /// 存储当前对话框用于显示的错误信息
        /// </summary>
        public string ErrorInformation { get; set; }
        /// <summary>
        /// 工作层
        /// </summary>
        public int WorkLayer { get; set; }
        /// <summary>
        /// 配置信息
        /// </summary>
        public ElectrodeBaseConfig BaseConfig { get; set; }
        /// <summary>
        /// 电极间隙模板
        /// </summary>
        public ElectrodeGapTemplate DefaultElectrodeGapTemplate { get; set; } = null;

        /// <summary>
        /// 镜件偏移对齐
        /// </summary>
        public bool IsOffsetOfBase { get; set; } = true;

        /// <summary>
        /// 多轨迹
        /// </summary>
        public bool IsMultiMatrix { get; set; } = false;

        /// <summary>
        /// 手工放电
        /// </summary>
        public bool IsManualEDM { get; set; } = false;

        /// <summary>
        /// 彩色CMM文件
        /// </summary>
        public bool IsSpecialColor { get; set; } = false;

        /// <summary>
        /// 放电间隙偏移
        /// </summary>
        public bool IsSparkGapOffset { get; set; } = false;

        /// <summary>
        /// 只生成电极座
        /// </summary>
        public bool IsGenerateELEbaseOnly { get; set; } = false;

        /// <summary>
        /// 系列切换电极间隙模板
        /// </summary>
        public void SelectElectrodeGapTemplate()
        {
            // Runs on every assignment to DefaultGapTemplate. It reloads the template fields only
            // when the chosen name differs from the template already held, or when either side is
            // null, so assigning the same name twice keeps any edits the user made to the spark
            // values.
            var defaultBaseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            // The match is an exact, case-sensitive name comparison and the first match wins. An
            // unknown, empty or null name gives null here, which clears
            // DefaultElectrodeGapTemplate below.
            var temp = defaultBaseConfig.ElectrodeGapTemplates.Where(g => g.Name == DefaultGapTemplate).FirstOrDefault();

            //判断模板是否修改
            if (!((temp != null) && (DefaultElectrodeGapTemplate != null) && DefaultElectrodeGapTemplate.Name == temp.Name))
            {
                // 如果当前模板不空
                if (temp != null)
                {
                    // 深拷贝实例变量
                    DefaultElectrodeGapTemplate = temp.Clone() as ElectrodeGapTemplate;
                    // A second clone is stored in the shared config as the last used template.
                    // ReadGapTemplate reads it back, so this write must come before the call
                    // below. It changes state shared by every user of ConfigData.Config, not just
                    // this dialog.
                    defaultBaseConfig.LastElectrodeGapTemplate = temp.Clone() as ElectrodeGapTemplate;
                }
                else
                {
                    // 当前置空
                    DefaultElectrodeGapTemplate = null;
                }
                // ReadGapTemplate runs in both branches, but it copies nothing when
                // DefaultElectrodeGapTemplate was just set to null. In that case the previous
                // spark values stay in the dialog.
                ReadGapTemplate();
            }
        }

        /// <summary>
        /// 读取电极间隙模板
        /// </summary>
        public void ReadGapTemplate()
        {
            // 模板 = 设置的
            var template = DefaultElectrodeGapTemplate;
            // 非空? 使用上次保存的模板
            if (template is not null)
            {
                // When a template is selected, its values are taken from LastElectrodeGapTemplate
                // in the shared config rather than from DefaultElectrodeGapTemplate. If that
                // config entry is null, no field below is updated.
                template = ConfigData.Config.DefaultElectrodeBaseConfig.LastElectrodeGapTemplate;
            }
            // 模板设置
            if (template is not null)
            {
                // Writes the backing field, not the DefaultGapTemplate property. Going through the
                // property setter would call SelectElectrodeGapTemplate again and re-enter this
                // method.
                _DefaultGapTemplate = template.Name;
                // The copies below overwrite whatever the user entered for all three spark stages,
                // the roughness, the orbit mode, the processing method and the shape category.
                UseRough = template.UseRough;
                // The gap, count and material values of each stage are copied even when that
                // stage's Use flag in the template is false.
                RoughGap = template.RoughGap;
                RoughCount = template.RoughCount;
                RoughMaterial = template.RoughMaterials;
                UseSemiFinish = template.UseSemiFinish;
                SeimiGap = template.SemiFinishGap;
                SeimiCount = template.SemiFinishCount;
                SeimiMaterial = template.SemiFinishMaterials;
                UseFine = template.UseFine;
                FineGap = template.FineGap;
                FineCount = template.FineCount;
                FineMaterial = template.FineMaterials;
                // The template member is spelled DefaultRoughnes, and it maps to Roughness.
                Roughness = template.DefaultRoughnes;
                OrbitMode = template.DefaultOrbitMode;
                ProcessingMethod = template.DefaultProcessingMethod;
                ShapeCategory = template.DefaultShapeCategory;
            }
        }

        #region 从电极头部继承的属性
        /// <summary>
        /// 电极编号
        /// </summary>
        public string ElectrodeId { get; set; }
        /// <summary>
        /// 电极座中心点X坐标
        /// </summary>
        public double BaseXC { get { return XC + BaseOffsetX; } }
        /// <summary>
        /// 电极座中心点Y坐标
        /// </summary>
        public double BaseYC { get { return YC + BaseOffsetY; } }
        /// <summary>
        /// 电极座中心点z坐标
        /// </summary>
        public double BaseZC { get { return ZC + BaseConfig.DefatltExtrudHeight; } }
        /// <summary>
        /// 电极夹头中心点z坐标
        /// </summary>
        public double BaseClampZC { get { return ZC + BaseConfig.DefatltExtrudHeight + BaseHeight; } }
        /// <summary>
        /// 初始点X坐标
        /// </summary>
        public double OriginalX { get; set; }
        /// <summary>
        /// 初始点Y坐标
        /// </summary>
        public double OriginalY { get; set; }
        /// <summary>
        /// 初始点Z坐标
        /// </summary>
        public double OriginalZ { get; set; }
        /// <summary>
        /// 电极座X偏移量
        /// </summary>
        public double BaseOffsetX { get; set; }
        /// <summary>
        /// 电极座Y偏移量
        /// </summary>
        public double BaseOffsetY { get; set; }
        /// <summary>
        /// 电极实体长度
        /// </summary>
        public double ELEShapeLength { get; set; }
        /// <summary>
        /// 电极实体宽度
        /// </summary>
        public double ELEShapeWidth { get; set; }
        /// <summary>
        /// 电极实体高度
        /// </summary>
        public double ELEShapeHeight { get; set; }
        /// <summary>
        /// 备料长度
        /// </summary>
        public double BlankLength { get; set; }
        /// <summary>
        /// 备料宽度
        /// </summary>
        public double BlankWidth { get; set; }
        /// <summary>
        /// 备料高度
        /// </summary>
        public double BlankHeight { get; set; }
        /// <summary>
        /// 自动倒勾角度是否为左上
        /// </summary>
        public bool LeftTop { get; set; }
        /// <summary>
        /// 自动倒勾角度是否为右上
        /// </summary>
        public bool RightTop { get; set; }
        /// <summary>
        /// 自动倒勾角度是否为左下
        /// </summary>
        public bool LeftBot { get; set; }
        /// <summary>
        /// 自动倒勾角度是否为右下
        /// </summary>
        public bool RightBot { get; set; }

        /// <summary>
        /// 中间电极类型
        /// </summary>
        public MiddleTypeEnum MiddleType { get; set; } = MiddleTypeEnum.None;

        /// <summary>
        /// 自动倒勾角度属性
        /// </summary>
        public ChamferDirectionType ChamferDirection
        {
            // Combines the four corner check boxes into one flags value, starting from None. For
            // example, LeftTop and RightBot both checked give LeftTop | RightBot. With none
            // checked the result is None.
            get
            {
                // None must be the empty flags value, because the corners are OR-ed into it.
                ChamferDirectionType chamferDirection = ChamferDirectionType.None;
                // Each corner is checked independently, so any combination of the four can be set,
                // including opposite corners.
                if (LeftTop)
                    chamferDirection |= ChamferDirectionType.LeftTop;
                if (RightTop)
                    chamferDirection |= ChamferDirectionType.RightTop;
                if (LeftBot)
                    chamferDirection |= ChamferDirectionType.LeftBottom;
                if (RightBot)
                    chamferDirection |= ChamferDirectionType.RightBottom;
                return chamferDirection;
            }
        }
        #endregion

        #region 参数化命令加载获得的参数
        /// <summary>
        /// 电极座Z偏置
        /// </summary>
        public double BaseStretchZ { get; set; }
        /// <summary>
        /// 电极夹头高度
        /// </summary>
        public double ClampHeight { get; set; }
        /// <summary>
        /// 刀柄长度
        /// </summary>
        public double HandleLength { get; set; }
        /// <summary>
        /// 机床类型
        /// </summary>
        public string MachineType { get; set; }
        #endregion

        #region 电极对话框值
        /// <summary>
        /// 选择模板
        /// </summary>
        public string DefaultGapTemplate
        {
            // Reading the name has no side effects.
            get
            {
                return _DefaultGapTemplate;
            }
            set
            {
                // The field is stored before SelectElectrodeGapTemplate runs because that method
                // looks the template up by this name. Every assignment, even of the current name,
                // triggers the look-up.
                _DefaultGapTemplate = value;
                SelectElectrodeGapTemplate();
            }
        }
        /// <summary>
        /// 粗放选项是否使能
        /// </summary>
        public bool UseRough { get; set; }
        /// <summary>
        /// 中放选项是否使能
        /// </summary>
        public bool UseSemiFinish { get; set; }
        /// <summary>
        /// 精放选项是否使能
        /// </summary>
        public bool UseFine { get; set; }
        /// <summary>
        /// 粗放使用材料
        /// </summary>
        public string RoughMaterial { get; set; }
        /// <summary>
        /// 中放使用材料
        /// </summary>
        public string SeimiMaterial { get; set; }
        /// <summary>
        /// 精放使用材料
        /// </summary>
        public string FineMaterial { get; set; }
        /// <summary>
        /// 粗放数量
        /// </summary>
        public int RoughCount { get; set; }
        /// <summary>
        /// 中放数量
        /// </summary>
        public int SeimiCount { get; set; }
        /// <summary>
        /// 精放数量
        /// </summary>
        public int FineCount { get; set; }
        /// <summary>
        /// 粗放间隙
        /// </summary>
        public double RoughGap { get; set; }
        /// <summary>
        /// 中放间隙
        /// </summary>
        public double SeimiGap { get; set; }
        /// <summary>
        /// 精放间隙
        /// </summary>
        public double FineGap { get; set; }
        /// <summary>
        /// 是否割丝
        /// </summary>
        public bool IsWireCut { get; set; }
        /// <summary>
        /// 是否侧铣
        /// </summary>
        public bool IsSideMilligng { get; set; }
        /// <summary>
        /// 是否压扦
        /// </summary>
        public bool IsInsertIt { get; set; }
        /// <summary>
        /// 是否铣分型面
        /// </summary>
        public bool IsFitFace { get; set; }
        /// <summary>
        /// 是否铣加工面
        /// </summary>
        public bool IsSmooth { get; set; }
        /// <summary>
        /// 是否铣避空位
        /// </summary>
        public bool IsAvoid { get; set; }
        /// <summary>
        /// 是否铣通孔
        /// </summary>
        public bool IsThrough { get; set; }
        /// <summary>
        /// 是否车削
        /// </summary>
        public bool IsLathe { get; set; }
        /// <summary>
        /// 是否镜像铣
        /// </summary>
        public bool IsMirrorFace { get; set; }
        /// <summary>
        /// 是否纹理
        /// </summary>
        public bool IsTexture { get; set; }
        /// <summary>
        /// 是否雕刻
        /// </summary>
        public bool IsLettering { get; set; }
        /// <summary>
        /// 是否清角
        /// </summary>
        public bool IsClearCorner { get; set; }
        /// <summary>
        /// NC备注
        /// </summary>
        public string NCRemark { get; set; }
        /// <summary>
        /// 放电备注
        /// </summary>
        public string EDMReamrk { get; set; }
        /// <summary>
        /// 制作工艺
        /// </summary>
        public string ELEMakeCraft { get; set; }
        /// <summary>
        /// 轨迹方式
        /// </summary>
        public string OrbitMode { get; set; }
        /// <summary>
        /// 加工方式
        /// </summary>
        public string ProcessingMethod { get; set; }
        /// <summary>
        /// 外形类别
        /// </summary>
        public string ShapeCategory { get; set; }
        /// <summary>
        /// 粗糙度
        /// </summary>
        public string Roughness { get; set; }
        /// <summary>
        /// 放电剩余高度
        /// </summary>
        public double EDMRemainingHeight { get; set; }
        /// <summary>
        /// 放电面积
        /// </summary>
        public double DischargeArea { get; set; }
        /// <summary>
        /// 放电面积扩发两侧类型
        /// </summary>
        public enum ExtraWideningOnBothSidesEnum
        {
            /// <summary>
            /// Horizontal is the first member, so it has the value 0 and is the default for a new
            /// ExtraWideningOnBothSidesType.
            /// </summary>
            Horizontal,
            Vertical
        }
        /// <summary>
        /// 放电面积扩发两侧类型
        /// </summary>
        public ExtraWideningOnBothSidesEnum ExtraWideningOnBothSidesType { get; set; }
        /// <summary>
        /// 公差类型
        /// </summary>
        public string ToleranceType
        {
            // Reading the name has no side effects.
            get
            {
                return _ToleranceType;
            }
            set
            {
                // Stored before ChangeTolerance because it looks the template up by this field.
                // ChangeTolerance may then replace the field with the name of the template
                // actually chosen.
                _ToleranceType = value;
                ChangeTolerance();
            }
        }
        /// <summary>
        /// 公差类型设置
        /// </summary>
        private string _ToleranceType;
        /// <summary>
        /// 公差类型模板
        /// </summary>
        public ElectrodeToleranceTemplate ToleranceTypeTemplate { get; set; }
        /// <summary>
        /// 公差类型更改
        /// </summary>
        private void ChangeTolerance()
        {
            // Runs on every assignment to ToleranceType. It reloads only when the matched
            // template's name differs from the one already held, or when either side is null.
            var defaultBaseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            // The match is an exact name comparison, and the first template with that name is
            // used.
            var temp = defaultBaseConfig.ElectrodeToleranceTemplates.Where(to => to.Name == _ToleranceType).FirstOrDefault();
            if (!((temp != null) && (ToleranceTypeTemplate != null) && ToleranceTypeTemplate.Name == temp.Name))
            {
                // 不为空
                if (temp != null)
                {
                    // A clone is held so that edits to ToleranceTypeTemplate do not change the
                    // shared config entry.
                    ToleranceTypeTemplate = temp.Clone() as ElectrodeToleranceTemplate;
                }
                else
                {
                    // An unmatched name falls back to the first configured tolerance template.
                    // This fallback is held as a clone as well. With an empty
                    // list it is null.
                    ToleranceTypeTemplate = defaultBaseConfig.ElectrodeToleranceTemplates.FirstOrDefault()?.Clone() as ElectrodeToleranceTemplate;
                }
                if (ToleranceTypeTemplate is not null)
                {
                    // Syncs the stored name to the template actually chosen. For example, an
                    // unknown name becomes the first template's name. The backing field is written
                    // so the ToleranceType setter is not re-entered. When no template exists, the
                    // name stays as assigned.
                    _ToleranceType = ToleranceTypeTemplate.Name;
                }
            }
        }
        /// <summary>
        /// 电极原始档案编号
        /// </summary>
        public string ElectrodeResid { get; set; }
        /// <summary>
        /// 是否自动顺延黑色
        /// </summary>
        public bool IsBlackAutoIncremental { get; set; }

        /// <summary>
        /// X切割基准面
        /// </summary>
        public double XCutDatumFace { get; set; }
        /// <summary>
        /// Y切割基准面
        /// </summary>
        public double YCutDatumFace { get; set; }
        /// <summary>
        /// Z切割基准面
        /// </summary>
        public double ZCutDatumFace { get; set; }
        /// <summary>
        /// X切割基准是否可编辑
        /// </summary>
        public bool IsXcutEdit { get; set; }
        /// <summary>
        /// Y切割基准是否可编辑
        /// </summary>
        public bool IsYcutEdit { get; set; }
        /// <summary>
        /// Z切割基准是否可编辑
        /// </summary>
        public bool IsZcutEdit { get; set; }
        /// <summary>
        /// X正负方向
        /// </summary>
        public CutDatumType CutDatumX { get; set; }
        /// <summary>
        /// Y正负方向
        /// </summary>
        public CutDatumType CutDatumY { get; set; }
        /// <summary>
        /// 量测
        /// </summary>
        public string Probe_Stylus { get; set; } = string.Empty;
        /// <summary>
        /// 后处理CMM
        /// </summary>
        public string Postprocess_Name { get; set; } = string.Empty;
        /// <summary>
        /// 手动检测点
        /// </summary>
        public bool Manual_Check_Point { get; set; }
        /// <summary>
        /// 电极-电极座最小安全距离
        /// </summary>
        public double BaseToPartMinDistance { get; set; }
        /// <summary>
        /// 备料-电极座最小安全距离
        /// </summary>
        public double BlankBaseToPartMinDistance { get; set; }
        #endregion
    }
}
