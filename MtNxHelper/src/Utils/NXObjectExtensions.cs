using NXOpen;

namespace MtNxHelper.Utils
{
    /// <summary>
    /// The PropertyTool and PubTools helpers in the form called on an NX object or on the
    /// attribute object itself.
    /// </summary>
    public static class NXObjectExtensions
    {
        /// <summary>
        /// 是否电极
        /// </summary>
        public static bool IsElectrode(this NXObject nxObject)
        {
            return PropertyTool.IsElectrode(nxObject);
        }

        /// <summary>
        /// 读取NX物体属性
        /// </summary>
        public static T GetProperty<T>(this NXObject nxObject)
        {
            return PropertyTool.GetProperty<T>(nxObject);
        }

        /// <summary>
        /// 读取NX物体的一个属性值
        /// </summary>
        public static object GetAttribute(this NXObject nxObject, string title)
        {
            return PropertyTool.GetAttribute(nxObject, title);
        }

        /// <summary>
        /// 将属性对象写入NX物体
        /// </summary>
        public static void SetProperty(this object property, NXObject nxObject)
        {
            PropertyTool.SetProperty(property, nxObject);
        }

        /// <summary>
        /// 设为工作部件
        /// </summary>
        public static bool SetWorkPart(this Part part)
        {
            return PubTools.SetWorkPart(part);
        }
    }
}
