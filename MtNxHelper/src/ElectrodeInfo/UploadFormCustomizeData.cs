/*
 * Holds the upload form's saved window size and one integer width for each of its list columns, as
 * plain settable properties on a type marked for data-contract serialization.
 */
using System.Drawing;
using System.Runtime.Serialization;

namespace MtNxHelper.ElectrodeInfo
{
    [DataContract]
    [KnownType(typeof(UploadFormCustomizeData))]
    public class UploadFormCustomizeData
    {
        public Size FormSize { get; set; }
        public int ListWidth_ID { get; set; }
        public int ListWidth_Coordinate { get; set; }
        public int ListWidth_Stp { get; set; }
        public int ListWidth_CheckData { get; set; }
        public int ListWidth_Program { get; set; }
        public int ListWidth_Item { get; set; }
        public int ListWidth_Date { get; set; }

    }
}
