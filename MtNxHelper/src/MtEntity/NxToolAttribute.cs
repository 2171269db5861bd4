namespace MtEntity
{
    /// <summary>
    /// The electrode attributes that NX's own electrode tool writes. Each property name is the
    /// title of one NX attribute, and every value is kept as text.
    /// </summary>
    public class NxToolAttribute
    {
        /// <summary>电极编号</summary>
        public string Id { get; set; }
        /// <summary>电极尺寸</summary>
        public string ElectrodeFineSize { get; set; }
        /// <summary>电极用料规格</summary>
        public string Catalog { get; set; }
        /// <summary>粗公次数</summary>
        public string RoughCount { get; set; }
        /// <summary>中公次数</summary>
        public string SemiFinishCount { get; set; }
        /// <summary>精公次数</summary>
        public string FineCount { get; set; }
        /// <summary>粗公火花间隙</summary>
        public string RoughGap { get; set; }
        /// <summary>中公火花间隙</summary>
        public string SemiFinishGap { get; set; }
        /// <summary>精公火花间隙</summary>
        public string FineGap { get; set; }
        /// <summary>粗公材料</summary>
        public string RoughMaterials { get; set; }
        /// <summary>中公材料</summary>
        public string SemiFinishMaterials { get; set; }
        /// <summary>精公材料</summary>
        public string FineMaterials { get; set; }
        /// <summary>表面粗糙度</summary>
        public string Rmax { get; set; }
        /// <summary>摇动方式</summary>
        public string OrbitPattern { get; set; }
        /// <summary>加工方式</summary>
        public string BottomOrbit { get; set; }
        /// <summary>NC备注</summary>
        public string NcRemark { get; set; }
        /// <summary>EDM备注</summary>
        public string EdmRemark { get; set; }
        /// <summary>电极备注</summary>
        public string Remark { get; set; }
        /// <summary>电极制作工艺</summary>
        public string EleMakeCraft { get; set; }
        /// <summary>夹钳块编号</summary>
        public string ClampingBlockName { get; set; }
        /// <summary>单边补偿, "YES" when set</summary>
        public string GapOffsetBody { get; set; }
        /// <summary>手动加工, "YES" when set</summary>
        public string ManualEDM { get; set; }
        /// <summary>手动定位, "YES" when set</summary>
        public string ManualCheckPoint { get; set; }
        /// <summary>模穴名称</summary>
        public string CustomerMouldId { get; set; }
        /// <summary>部件名</summary>
        public string ToolingName { get; set; }
        /// <summary>电极数量</summary>
        public string Quantity { get; set; }
        /// <summary>公差类型</summary>
        public string ToleranceTypeName { get; set; }
    }
}
