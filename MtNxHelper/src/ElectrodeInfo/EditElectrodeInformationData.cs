using System.Collections.Generic;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// The state of EditElectrodeInformationDialog: the electrodes edited, the display mode and
    /// the stage and usage flags that the dialog applies to every electrode it writes.
    /// </summary>
    public class EditElectrodeInformationData
    {
        /// <summary>
        /// 编辑电极集合
        /// </summary>
        public List<ElectrodeInfoData> Electrodes { get; set; } = new List<ElectrodeInfoData>();

        /// <summary>
        /// 单独显示当前电极
        /// </summary>
        public bool DisplaySeparately { get; set; }

        /// <summary>
        /// 部件原始状态
        /// </summary>
        public Utils.OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// 是否粗放
        /// </summary>
        public bool UseRough { get; set; }

        /// <summary>
        /// 是否中放
        /// </summary>
        public bool UseSemiFinish { get; set; }

        /// <summary>
        /// 是否精放
        /// </summary>
        public bool UseFine { get; set; }

        /// <summary>
        /// 是否割丝
        /// </summary>
        public bool IsWireCut { get; set; }

        /// <summary>
        /// 是否侧铣
        /// </summary>
        public bool IsSideMilligng { get; set; }

        /// <summary>
        /// 是否铣加工面
        /// </summary>
        public bool IsSmooth { get; set; }

        /// <summary>
        /// 是否车削
        /// </summary>
        public bool IsLathe { get; set; }

        /// <summary>
        /// 是否雕刻
        /// </summary>
        public bool IsLettering { get; set; }

        /// <summary>
        /// 是否压扦
        /// </summary>
        public bool IsInsertIt { get; set; }

        /// <summary>
        /// 是否铣分型面
        /// </summary>
        public bool IsFitFace { get; set; }

        /// <summary>
        /// 是否纹理
        /// </summary>
        public bool IsTexture { get; set; }

        /// <summary>
        /// 是否铣通孔
        /// </summary>
        public bool IsThrough { get; set; }

        /// <summary>
        /// 是否清角
        /// </summary>
        public bool IsClearCorner { get; set; }

        /// <summary>
        /// 是否铣避空位
        /// </summary>
        public bool IsAvoid { get; set; }

        /// <summary>
        /// 是否镜像铣
        /// </summary>
        public bool IsMirrorFace { get; set; }
    }
}
