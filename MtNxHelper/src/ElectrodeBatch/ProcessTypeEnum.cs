/*
 * Two serialisable process choices, each carrying four label texts in its Multilingual attribute.
 */
using System;
using MtImsLibrary;
using System.Runtime.Serialization;

namespace MtNxHelper.ElectrodeBatch
{
    public enum ProcessTypeEnum
    {
        [Multilingual("Specify Layer", "指定层", "Specify Layer", "指定層")]
        [EnumMember]
        SpecifyLayer,

        [Multilingual("Select Object", "选择对象", "Select Object", "対象を選択する")]
        [EnumMember]
        SelectObject
    }
}
