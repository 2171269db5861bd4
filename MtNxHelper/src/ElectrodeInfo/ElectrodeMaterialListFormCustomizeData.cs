using System.Runtime.Serialization;
using MtNxHelper.Utils;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// 电极列表窗口界面配置
    /// </summary>
    [DataContract]
    [KnownType(typeof(ElectrodeMaterialListFormCustomizeData))]
    public class ElectrodeMaterialListFormCustomizeData : BaseFormCustomizeData
    {
    }
}
