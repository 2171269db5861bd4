/*
 * Loads and saves the electrode explorer window layout. This covers the base form settings plus
 * the first split container's splitter distance and second-panel state, stored in
 * ElectrodeExplorerFormCustomizeData under the key given to the constructor.
 */
using MtNxHelper.Utils;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeInfo
{
    public class ElectrodeExplorerFormManager : FormCustomizeDataManager<ElectrodeExplorerFormCustomizeData>
    {
        public ElectrodeExplorerFormManager(Form form, string customizeKey)
            : base(form, customizeKey)
        {
        }

        public void LoadElectrodeExplorerSettings(ElectrodeExplorerForm form)
        {
            //加载窗体配置
            LoadFormSettings();

            //加载其它
            ElectrodeExplorerFormCustomizeData customizeData = this.CustomizeData;
            if (form.SplitContainer1 != null)
            {
                // A saved distance of 100 or less, including the 0 of settings never saved, is
                // ignored, and the designer's distance stays.
                if (customizeData.SplitContainer1Distance > 100)
                {
                    form.SplitContainer1.SplitterDistance = customizeData.SplitContainer1Distance;
                }
                form.SplitContainer1.Panel2Collapsed = customizeData.SplitContainer1Panel2Collapsed;
            }
        }
        public void SaveElectrodeExplorerSettings(ElectrodeExplorerForm form)
        {
            //保存其它
            ElectrodeExplorerFormCustomizeData customizeData = this.CustomizeData;
            if (form.SplitContainer1 != null)
            {
                // The values are copied into CustomizeData before SaveFormSettings runs, so they
                // are written out with the form settings.
                customizeData.SplitContainer1Distance = form.SplitContainer1.SplitterDistance;
                customizeData.SplitContainer1Panel2Collapsed = form.SplitContainer1.Panel2Collapsed;
            }

            //保存窗体配置
            SaveFormSettings();
        }
    }
}
