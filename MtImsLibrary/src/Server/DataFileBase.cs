namespace MtImsLibrary.Server
{
    using System;

    /// <summary>
    /// 数据文件基类: the base of the data that LocalFileManager.SaveDataToFile writes and
    /// ReadDataFormFile reads back. Derived classes are [Serializable], so their fields are kept.
    /// </summary>
    [Serializable]
    public abstract class DataFileBase
    {
    }
}
