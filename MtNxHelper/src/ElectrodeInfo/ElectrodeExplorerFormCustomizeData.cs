/*
 * Holds the electrode explorer window's saved layout: the base form settings, plus the splitter
 * position and whether the second panel is collapsed, as data-contract members.
 */
using System.Runtime.Serialization;
using MtNxHelper.Utils;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 电极排版窗口界面配置
    /// </summary>
    [DataContract]
    [KnownType(typeof(ElectrodeExplorerFormCustomizeData))]
    public class ElectrodeExplorerFormCustomizeData : BaseFormCustomizeData
    {
        [DataMember]
        public int SplitContainer1Distance { get; set; }

        [DataMember]
        public bool SplitContainer1Panel2Collapsed { get; set; }
    }
}
