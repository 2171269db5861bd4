/*
 * Loads and saves the electrode material list window's settings; only the base form settings are
 * stored under the key given to the constructor, with no fields of its own.
 */
using MtNxHelper.Utils;
using System.Windows.Forms;

namespace MtNxHelper.ElectrodeInfo
{
    public class ElectrodeMaterialListFormManager : FormCustomizeDataManager<ElectrodeMaterialListFormCustomizeData>
    {
        public ElectrodeMaterialListFormManager(Form form, string customizeKey)
            : base(form, customizeKey)
        {
        }

        public void LoadElectrodeMaterialListSettings(ElectrodeMaterialListForm form)
        {
            //加载窗体配置
            LoadFormSettings();            
        }

        public void SaveElectrodeMaterialListSettings(ElectrodeMaterialListForm form)
        {
            //保存窗体配置
            SaveFormSettings();
        }
    }
}
