using MtImsLibrary;
using MtImsLibrary.Server;
using MtNxHelper.ElectrodeCheckPoint;
using NXOpen;
using NXOpen.Drawings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace MtNxHelper.ElectrodeInfo
{
    /// <summary>
    /// One electrode of a mold part: its attribute, bodies and drawing sheets, the part file it is
    /// exported to, the files and coordinate bill saved for it, and its check points.
    /// </summary>
    public class ElectrodeInfoData
    {
        private ElectrodeAttribute attribute;
        private string electrodePartFilePath;
        private ElectrodeCoordinateBill electrodeCoordinate;
        private bool isCoordinateLoaded;
        private ElectrodeGraphicFiles electrodeGraphic;
        private bool isGraphicLoaded;
        private object electrodePicture;
        private ElectordeCheckPointPart checkDatas;
        private bool isCheckDatasLoaded;
        private ElectordeCheckPointPart shownCheckPoints;

        /// <summary>
        /// The electrode of the mold part with the given path and journal identifier.
        /// </summary>
        public ElectrodeInfoData(string moldPartFullPath, string moldJournalIdentifier)
        {
            MoldPartFullPath = moldPartFullPath;
            MoldJournalIdentifier = moldJournalIdentifier;
        }

        /// <summary>
        /// 模具部件路径
        /// </summary>
        public string MoldPartFullPath { get; }

        /// <summary>
        /// 模具部件标识
        /// </summary>
        public string MoldJournalIdentifier { get; }

        /// <summary>
        /// 电极图形数据
        /// </summary>
        public ElectrodeGraphicData Graphic { get; set; }

        /// <summary>
        /// 电极图纸
        /// </summary>
        public List<DrawingSheet> Sheets { get; set; } = new List<DrawingSheet>();

        /// <summary>
        /// The attribute set with SetAttribute, else that of the electrode's bodies.
        /// </summary>
        public ElectrodeAttribute Attribute
        {
            get { return attribute ?? Graphic?.Attribute; }
        }

        /// <summary>
        /// 电极编号
        /// </summary>
        public string ElectrodeId
        {
            get { return Attribute?.Electorde_ID; }
        }

        /// <summary>
        /// 新编号
        /// </summary>
        public string NewName { get; set; }

        /// <summary>
        /// 电极部件
        /// </summary>
        public Part ElectrodePart { get; set; }

        /// <summary>
        /// The electrode's own part file: the one set with SetElectrodePartFilePath, else
        /// "ElectrodeId.prt" among the exported parts of the mold part.
        /// </summary>
        public string ElectrodePartFilePath
        {
            get
            {
                return electrodePartFilePath ?? LocalFileManager.GetElectrodeExportPartFilePath(MoldPartFullPath, ElectrodeId + ".prt");
            }
        }

        /// <summary>
        /// When the electrode part file was created; DateTime.MinValue while there is none.
        /// </summary>
        public DateTime PartCreated
        {
            get
            {
                string path = ElectrodePartFilePath;
                return File.Exists(path) ? File.GetCreationTime(path) : DateTime.MinValue;
            }
        }

        /// <summary>
        /// The exported files saved for the electrode; null until exported, and for an electrode
        /// part chosen as a file (no mold part).
        /// </summary>
        public ElectrodeGraphicFiles ElectrodeGraphic
        {
            get
            {
                if (!isGraphicLoaded && ElectrodeId != null && !string.IsNullOrEmpty(MoldPartFullPath))
                {
                    electrodeGraphic = LocalFileManager.GetElectrodeMtpFile(MoldPartFullPath, MoldJournalIdentifier, ElectrodeId);
                    isGraphicLoaded = true;
                }
                return electrodeGraphic;
            }
            set
            {
                electrodeGraphic = value;
                isGraphicLoaded = true;
            }
        }

        /// <summary>
        /// The coordinate bill saved by the drawing; null when the electrode has none.
        /// </summary>
        public ElectrodeCoordinateBill ElectrodeCoordinate
        {
            get
            {
                if (!isCoordinateLoaded && ElectrodeId != null)
                {
                    electrodeCoordinate = LocalFileManager.GetElectrodeCoordinate(ElectrodeId);
                    isCoordinateLoaded = true;
                }
                return electrodeCoordinate;
            }
            set
            {
                electrodeCoordinate = value;
                isCoordinateLoaded = true;
            }
        }

        /// <summary>
        /// The picture exported for the electrode, an Image; null when there is none.
        /// </summary>
        public object ElectrodePicture
        {
            get
            {
                if (electrodePicture == null && ElectrodeGraphic?.Picture?.Content != null)
                {
                    electrodePicture = Image.FromStream(new MemoryStream(ElectrodeGraphic.Picture.Content));
                }
                return electrodePicture;
            }
            set { electrodePicture = value; }
        }

        /// <summary>
        /// The check points saved for the electrode part, opened from its file; null while the
        /// part is not loaded or has none.
        /// </summary>
        public ElectordeCheckPointPart CheckDatas
        {
            get
            {
                if (!isCheckDatasLoaded && ElectrodePart != null)
                {
                    ElectordeCheckPointPart checkPart = new ElectordeCheckPointPart(ElectrodePart);
                    checkPart.OpenCheckPointFromFile();
                    checkDatas = checkPart.IsLoadPoint ? checkPart : null;
                    isCheckDatasLoaded = true;
                }
                return checkDatas;
            }
        }

        /// <summary>
        /// 是否已生成检测点
        /// </summary>
        public bool IsGenerated { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ElectrodeErrorInfo { get; set; }

        /// <summary>
        /// 上传时间
        /// </summary>
        public DateTime UploadDate { get; set; }

        /// <summary>
        /// 设置电极属性
        /// </summary>
        public void SetAttribute(ElectrodeAttribute electrodeAttribute)
        {
            attribute = electrodeAttribute;
        }

        /// <summary>
        /// 设置电极部件路径
        /// </summary>
        public void SetElectrodePartFilePath(string filePath)
        {
            electrodePartFilePath = filePath;
        }

        /// <summary>
        /// Shows the electrode's check points on its part, as the check-point command lays them
        /// out: the saved ones, else new ones. The part must be the displayed part.
        /// </summary>
        public void CreateCheckPoint()
        {
            DeleteCheckPoint();
            if (ElectrodePart == null)
            {
                return;
            }
            shownCheckPoints = new ElectordeCheckPointPart(ElectrodePart);
            shownCheckPoints.MainProbeStylus = Attribute?.Probe_Stylus;
            shownCheckPoints.IsManualCheckPoint = Attribute != null && Attribute.Manual_Check_Point;
            shownCheckPoints.OpenCheckPointFromFile();
            shownCheckPoints.Analyze();
            if (shownCheckPoints.IsLoadDataFinish)
            {
                shownCheckPoints.UISingleCheckPoint();
            }
        }

        /// <summary>
        /// Removes what CreateCheckPoint showed and leaves the part as it was.
        /// </summary>
        public void DeleteCheckPoint()
        {
            if (shownCheckPoints != null)
            {
                shownCheckPoints.Destroy();
                shownCheckPoints = null;
            }
        }
    }
}
