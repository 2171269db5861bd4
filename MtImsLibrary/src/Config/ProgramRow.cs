namespace MtImsLibrary.Config
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using MtImsLibrary.Server;

    /// <summary>
    /// 程序单行: a sheet table row as a program bill keeps it, with its post-processed programs.
    /// </summary>
    [DataContract]
    public class ProgramRow : SheetTableRowData
    {
        /// <summary>
        /// 是否有程序文件
        /// </summary>
        [DataMember]
        public bool FileExist { get; set; }

        /// <summary>
        /// 各机床的程序文件
        /// </summary>
        [DataMember]
        public List<MachineProgram> MachinePrograms { get; set; } = new List<MachineProgram>();
    }
}
