// Stand-in for the NX host API: UF Param and UF Cutter (values of CAM objects by parameter index,
// the holder of a tool).
using System;
using System.Globalization;
using System.Linq;
using NXOpen.CAM;

namespace NXOpen.UF
{
    /// <summary>UF Param: reads a CAM object's value by its UF index (see CAMObject.StandInParamNames).
    /// An index with no value set raises an NXException.</summary>
    public partial class UFParam
    {
        public void AskIntValue(Tag objectTag, int paramIndex, out int value)
        {
            value = Convert.ToInt32(Value(objectTag, paramIndex), CultureInfo.InvariantCulture);
        }

        public void AskDoubleValue(Tag objectTag, int paramIndex, out double value)
        {
            value = Convert.ToDouble(Value(objectTag, paramIndex), CultureInfo.InvariantCulture);
        }

        public void AskStrValue(Tag objectTag, int paramIndex, out string value)
        {
            value = Convert.ToString(Value(objectTag, paramIndex), CultureInfo.InvariantCulture);
        }

        private static object Value(Tag objectTag, int paramIndex)
        {
            return UFModelTools.Get<CAMObject>(objectTag).StandInGetParam(paramIndex)
                ?? throw new NXException("The object has no parameter " + paramIndex);
        }
    }

    /// <summary>UF Cutter: a tool's holder.</summary>
    public partial class UFCutter
    {
        /// <summary>One step of a tool holder.</summary>
        public struct HolderSection
        {
            public double length;
        }

        /// <summary>The holder steps of a tool, bottom up.</summary>
        public void AskHolderData(Tag tool, out int numberOfSections, out HolderSection[] sections)
        {
            sections = UFModelTools.Get<Tool>(tool).StandInHolderSections
                .Select(s => new HolderSection { length = s.Length })
                .ToArray();
            numberOfSections = sections.Length;
        }
    }
}
