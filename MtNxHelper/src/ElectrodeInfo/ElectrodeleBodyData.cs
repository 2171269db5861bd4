using MtImsLibrary;
using NXOpen;
using System;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// One electrode body with its attribute.
    /// </summary>
    public class ElectrodeSingleBodyData
    {
        public ElectrodeSingleBodyData(Body body, ElectrodeAttribute attribute)
        {
            Body = body;
            Attribute = attribute;
        }

        /// <summary>
        /// 电极实体
        /// </summary>
        public Body Body { get; set; }

        /// <summary>
        /// 电极属性
        /// </summary>
        public ElectrodeAttribute Attribute { get; set; }
    }

    /// <summary>
    /// The bodies of one electrode, with its attribute and layer, and what a batch job makes of
    /// them: a new number, a new layer and copies.
    /// </summary>
    public class ElectrodeleBodyData
    {
        public ElectrodeleBodyData(List<Body> bodys, ElectrodeAttribute attribute)
        {
            Bodys = bodys;
            Attribute = attribute;
        }

        /// <summary>
        /// 电极实体
        /// </summary>
        public List<Body> Bodys { get; set; }

        /// <summary>
        /// 电极属性
        /// </summary>
        public ElectrodeAttribute Attribute { get; set; }

        /// <summary>
        /// 电极所在层
        /// </summary>
        public int Layer { get; set; }

        /// <summary>
        /// 新编号
        /// </summary>
        public string NewName { get; set; }

        /// <summary>
        /// 新图层
        /// </summary>
        public int NewLayer { get; set; }

        /// <summary>
        /// 复制的实体
        /// </summary>
        public List<Body> CopyBodys { get; set; } = new List<Body>();
    }

    /// <summary>
    /// Orders electrode bodies by electrode ID, then by layer, so that the bodies of one electrode
    /// come together.
    /// </summary>
    public class ElectrodeleComparer : IComparer<ElectrodeSingleBodyData>
    {
        public int Compare(ElectrodeSingleBodyData x, ElectrodeSingleBodyData y)
        {
            int result = string.Compare(x.Attribute.Electorde_ID, y.Attribute.Electorde_ID, StringComparison.Ordinal);
            if (result == 0)
            {
                result = x.Body.Layer.CompareTo(y.Body.Layer);
            }
            return result;
        }
    }
}
