namespace MtImsLibrary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 文件类型枚举类
    /// The code names some types several ways; such names share one number.
    /// </summary>
    [DataContract]
    public enum FileInformationTypeEnum
    {
        /// <summary>
        /// 模型文件(基座)
        /// </summary>
        [EnumMember]
        Part = 0,

        /// <summary>
        /// stp文件(Mold/Electrode)
        /// </summary>
        [EnumMember]
        Stp = 1,

        /// <summary>
        /// jt文件(Mold/Electrode)
        /// </summary>
        [EnumMember]
        Jt = 2,

        /// <summary>
        /// jt文件, the name the electrode explorer uses.
        /// </summary>
        [EnumMember]
        JtFile = 2,

        /// <summary>
        /// 截图
        /// </summary>
        [EnumMember]
        Image = 3,

        /// <summary>
        /// 截图, the name the electrode explorer uses.
        /// </summary>
        [EnumMember]
        image = 3,

        /// <summary>
        /// cnc文件(件号)
        /// </summary>
        [EnumMember]
        Cnc = 4,

        /// <summary>
        /// cnc文件: a post-processed NC program.
        /// </summary>
        [EnumMember]
        CutProgram = 4,

        /// <summary>
        /// pdf
        /// </summary>
        [EnumMember]
        PDF = 5,

        /// <summary>
        /// pdf, the name the drawing export uses.
        /// </summary>
        [EnumMember]
        Pdf = 5,

        /// <summary>
        /// pdf, the name the electrode explorer uses.
        /// </summary>
        [EnumMember]
        PdfFile = 5,

        /// <summary>
        /// pdf: an electrode drawing.
        /// </summary>
        [EnumMember]
        图纸文档 = 5,

        /// <summary>
        /// cnc附件
        /// </summary>
        [EnumMember]
        CncAnnex = 6,

        /// <summary>
        /// cnc附件: the PDF of an NC program bill.
        /// </summary>
        [EnumMember]
        BillPDF = 6
    }
}
