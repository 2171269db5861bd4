using System.Runtime.Serialization;

namespace MtEntity.Config
{
    /// <summary>
    /// The automation server the bills are uploaded to, and the user named as creator.
    /// </summary>
    [DataContract]
    public class AutomationServerConfig
    {
        /// <summary>默认创建人</summary>
        [DataMember]
        public string DefaultCreatorName { get; set; }

        /// <summary>
        /// Folder where the local server keeps the uploaded lists; a relative path is taken from
        /// the application folder.
        /// </summary>
        [DataMember]
        public string LocalServerFolder { get; set; }
    }
}
