namespace MtEntity
{
    /// <summary>
    /// The short electrode attributes that quick electrode tools read and write. Each property
    /// name is the title of one NX attribute, and every value is kept as text.
    /// </summary>
    public class NxQuickAttribute
    {
        /// <summary>
        /// Titles of the face attributes that mark the base faces.
        /// </summary>
        public enum QuickBaseFaceTypeEnum
        {
            QuickBaseFaceType,
        }

        /// <summary>名称</summary>
        public string PART_NAME { get; set; }
        /// <summary>电极尺寸</summary>
        public string ELE_SIZE { get; set; }
        /// <summary>电极用料规格</summary>
        public string ELE_BLANK_SIZE { get; set; }
        /// <summary>电极材料</summary>
        public string ELE_MATERIAL { get; set; }
        /// <summary>建电极人</summary>
        public string ELE_BY_NAME { get; set; }
        /// <summary>粗公火花间隙</summary>
        public string ELE_R_SG { get; set; }
        /// <summary>粗公次数</summary>
        public string ELE_R_COUNT { get; set; }
        /// <summary>中公火花间隙</summary>
        public string ELE_S_SG { get; set; }
        /// <summary>中公次数</summary>
        public string ELE_S_COUNT { get; set; }
        /// <summary>精公火花间隙</summary>
        public string ELE_F_SG { get; set; }
        /// <summary>精公次数</summary>
        public string ELE_F_COUNT { get; set; }
        /// <summary>备注</summary>
        public string ELE_REMARK { get; set; }
        /// <summary>夹钳编号</summary>
        public string EROWA_NAME { get; set; }
        /// <summary>
        /// 倒角象限, a QuickBaseFaceTypeEnum value written as a number.
        /// </summary>
        public string ELE_CHAMFER_QUA { get; set; }
    }
}
