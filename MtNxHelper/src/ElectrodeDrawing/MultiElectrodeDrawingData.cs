/*
 * Holds the shared settings and the list of per-electrode drawing entries for one batch of
 * electrode drawings. The constructor records the current display part and copies its defaults
 * from the global electrode drawing config. AddNew creates each entry through GetNew, which picks
 * the layer or assembly subclass and links the entry back to this object. CheckData must run after
 * OriginalPartState is assigned, because it adds layers to it before dropping entries whose view
 * calculation fails.
 */
using System.Collections.Generic;
using NXOpen;
using MtEntity;
using NXOpen.Assemblies;
using NXOpen.UF;
using MtNxHelper.Utils.Data;
using MtNxHelper.ElectrodeInfo;
using NXOpen.DraftingOptions;
using MtImsLibrary;
using MtNxHelper.Utils;
using MtEntity.Config;

namespace MtNxHelper.ElectrodeDrawing
{
    ///<summary>
    ///多个电极的图纸数据
    ///</summary>
    public class MultiElectrodeDrawingData
    {
        #region 所有数据
        ///<summary>
        ///原始的部件状态
        ///</summary>
        public OriginalPartStaus OriginalPartState { get; set; }
        ///<summary>
        ///进入前的工作部件
        ///</summary>
        public Part DisplayPart { get; set; }
        ///<summary>
        ///高精度更新
        ///</summary>
        public bool FineGraphics { get; set; }
        ///<summary>
        ///导出PDF
        ///</summary>
        public bool ExportPDF { get; set; }
        ///<summary>
        ///生成电极图纸
        ///</summary>
        public bool UseElectrodeDrawing { get; set; }
        ///<summary>
        ///生成装配图纸
        ///</summary>
        public bool UseAssemblyDrawing { get; set; }
        ///<summary>
        ///更新电极数据
        ///</summary>
        public bool UploadElectrodeData { get; set; }
        ///<summary>
        ///接触面展开
        ///</summary>
        public bool UseContactSurface { get; set; }
        ///<summary>
        ///项目信息
        ///</summary>
        public ElectrodeProjectInformaion Informaion { get; set; }
        ///<summary>
        ///电极图参数
        ///</summary>
        public ElectrodeDrawingConfig DrawingConfig { get; set; }
        ///<summary>
        ///电极图纸信息
        ///</summary>
        public List<ElectrodeDrawingData> DrawingDatas { get; set; }
        #endregion
        ///<summary>
        ///构造函数
        ///</summary>
        public MultiElectrodeDrawingData()
        {
            // Captured at construction, so it is whatever part is displayed when the batch is
            // created.
            DisplayPart = Session.GetSession().Parts.Display;
            DrawingDatas = new List<ElectrodeDrawingData>();
            // Entries made by GetNew share this same config object, so a change to it is seen by
            // every entry.
            DrawingConfig = ConfigData.Config.DefaultElectrodeDrawingConfig;

            // True only when the configured view representation is HighAccuracy; every other
            // option gives false.
            FineGraphics = (DrawingConfig.NXViewRepresentation == NXGeneralViewRepresentationOption.HighAccuracy);

            ExportPDF = DrawingConfig.ExportPDF;
            Informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
        }
        ///<summary>
        ///添加新的电极
        ///</summary>
        public void AddNew()
        {
            ElectrodeDrawingData newDrawingData = GetNew();
            //第一个显示设置窗口
            if (DrawingDatas.Count == 0)
            {
                // Only the first entry added calls Initrial; later entries are added without it.
                newDrawingData.Initrial();
            }
            DrawingDatas.Add(newDrawingData);
        }
        ///<summary>
        ///根据管理类型返回新的电极
        ///</summary>
        public ElectrodeDrawingData GetNew()
        {
            ElectrodeDrawingData newElectrodeData = null;
            // The global management type picks the subclass: Layer gives
            // ElectrodeDrawingDataLayer, and any other value gives ElectrodeDrawingDataAssemble.
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
            {
                newElectrodeData = new ElectrodeDrawingDataLayer();
            }
            else
            {
                newElectrodeData = new ElectrodeDrawingDataAssemble();
            }
            // Each entry gets the shared config and a back-reference to this object as its parent.
            newElectrodeData.DrawingConfig = DrawingConfig;
            newElectrodeData.ParentData = this;
            return newElectrodeData;
        }
        ///<summary>
        ///检查部件状态
        ///</summary>
        public bool CheckData()
        {
            //图纸部件要关闭
            OriginalPartState.CloseLayers.Add(DrawingConfig.TempLayer);
            //其它部件要打开
            OriginalPartState.OpenLayers.Add(DrawingConfig.DrawingLayer);
            // The constructor does not set OriginalPartState, so it must be assigned before
            // CheckData or the layer updates above throw. Failed entries are collected first and
            // removed in a second loop, because removing from DrawingDatas inside its own foreach
            // would throw.
            List<ElectrodeDrawingData> errorDatas = new List<ElectrodeDrawingData>();
            foreach (ElectrodeDrawingData tmpData in DrawingDatas)
            {
                //计算点击长宽高等数据
                if (tmpData.CalculateView() == false)
                {
                    errorDatas.Add(tmpData);
                }
            }
            //移除错误数据
            foreach (ElectrodeDrawingData tmpData in errorDatas)
            {
                DrawingDatas.Remove(tmpData);
            }
            // Always returns true; failures only shrink DrawingDatas, which may end up empty.
            return true;
        }
    }
}
