namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 程序单属性: the electrode attributes as the program bill reads them from a part.
    /// </summary>
    [DataContract]
    public class ProgramBillAttribute : ElectrodeAttribute
    {
    }
}
