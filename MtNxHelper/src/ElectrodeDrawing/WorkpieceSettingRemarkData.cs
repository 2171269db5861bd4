/*
 * Holds the chosen workpiece-setting types for the X, Y and Z axes and turns them into text for an
 * electrode drawing. RemarkTypeString lists the three chosen types by display name.
 * GetWorkpieceRemark fills RemarkX, RemarkY and RemarkZ from a DetailedBox: it resolves Auto on X
 * and Y from where the box's WCS extents lie, and it adds a height to Z. Each display name is read
 * with GetItemDispName from the enum field whose name matches the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MtEntity;
using MtNxHelper.Utils.Data;
using MtImsLibrary;
using MtNxHelper.Entity;

namespace MtNxHelper.ElectrodeDrawing
{
    ///<summary>
    ///工件设置数据
    ///</summary>
    public class WorkpieceSettingRemarkData
    {
        ///<summary>
        ///X轴工件设置类型
        ///</summary>
        public WorkpieceSettingXYTypeEnum WorkpieceSettingXType { get; set; }
        ///<summary>
        ///Y轴工件设置类型
        ///</summary>
        public WorkpieceSettingXYTypeEnum WorkpieceSettingYType { get; set; }
        ///<summary>
        ///Z轴工件设置类型
        ///</summary>
        public WorkpieceSettingZTypeEnum WorkpieceSettingZType { get; set; }
        ///<summary>
        ///X轴工件设置备注
        ///</summary>
        public string RemarkX { get; set; }
        ///<summary>
        ///Y轴工件设置备注
        ///</summary>
        public string RemarkY { get; set; }
        ///<summary>
        ///Z轴工件设置备注
        ///</summary>
        public string RemarkZ { get; set; }
        ///<summary>
        ///构造函数
        ///</summary>
        public WorkpieceSettingRemarkData() { }
        ///<summary>
        ///返回工件设置的字符串
        ///</summary>
        public string RemarkTypeString()
        {
            List<string> lstString = new List<string>();
            string text;
            Type xyType = typeof(WorkpieceSettingXYTypeEnum);
            Type zType = typeof(WorkpieceSettingZTypeEnum);
            // The field is looked up by the value's name, so GetField returns null for a value
            // that is not a declared member of the enum.
            text = "X:" + xyType.GetField(WorkpieceSettingXType.ToString()).GetItemDispName();
            lstString.Add(text);
            text = "Y:" + xyType.GetField(WorkpieceSettingYType.ToString()).GetItemDispName();
            lstString.Add(text);
            text = "Z:" + zType.GetField(WorkpieceSettingZType.ToString()).GetItemDispName();
            lstString.Add(text);
            // Joined with commas and no spaces, giving text such as "X:<name>,Y:<name>,Z:<name>".
            return string.Join(",", lstString);
        }
        ///<summary>
        ///返回工件设置的备注
        ///</summary>
        public void GetWorkpieceRemark(DetailedBox box)
        {
            // Results are written into RemarkX, RemarkY and RemarkZ rather than returned, and all
            // box extents are read in WCS coordinates.
            string strRemarkX = string.Empty;
            Type typeXY = typeof(WorkpieceSettingXYTypeEnum);
            if (WorkpieceSettingXType == WorkpieceSettingXYTypeEnum.Auto)
            {
                // Auto on X is decided from extents rounded to 2 decimals, checked in order. If
                // either side is at zero, the remark is unilateral; for example, a min of 0.004
                // rounds to 0. If the two extents are opposite, it is symmetry; for example,
                // -12.50 and 12.50 sum to 0. Anything else is reference.
                if (Math.Round(box.WcsMinX, 2) == 0 || Math.Round(box.WcsMaxX, 2) == 0)
                {
                    strRemarkX = typeXY.GetField(WorkpieceSettingXYTypeEnum.Unilateral.ToString()).GetItemDispName();
                }
                else if (Math.Round(box.WcsMinX, 2) + Math.Round(box.WcsMaxX, 2) == 0)
                {
                    strRemarkX = typeXY.GetField(WorkpieceSettingXYTypeEnum.Symmetry.ToString()).GetItemDispName();
                }
                else
                {
                    strRemarkX = typeXY.GetField(WorkpieceSettingXYTypeEnum.Reference.ToString()).GetItemDispName();
                }
            }
            else
            {
                // A non-Auto type is used as chosen, whatever the box extents are.
                strRemarkX = typeXY.GetField(WorkpieceSettingXType.ToString()).GetItemDispName();
            }
            RemarkX = strRemarkX;
            string strRemarkY = string.Empty;
            if (WorkpieceSettingYType == WorkpieceSettingXYTypeEnum.Auto)
            {
                // Y follows the same rounding and check order as X, using the box's Y extents.
                if (Math.Round(box.WcsMinY, 2) == 0 || Math.Round(box.WcsMaxY, 2) == 0)
                {
                    strRemarkY = typeXY.GetField(WorkpieceSettingXYTypeEnum.Unilateral.ToString()).GetItemDispName();
                }
                else if (Math.Round(box.WcsMinY, 2) + Math.Round(box.WcsMaxY, 2) == 0)
                {
                    strRemarkY = typeXY.GetField(WorkpieceSettingXYTypeEnum.Symmetry.ToString()).GetItemDispName();
                }
                else
                {
                    strRemarkY = typeXY.GetField(WorkpieceSettingXYTypeEnum.Reference.ToString()).GetItemDispName();
                }
            }
            else
            {
                strRemarkY = typeXY.GetField(WorkpieceSettingYType.ToString()).GetItemDispName();
            }
            RemarkY = strRemarkY;

            Type typeZ = typeof(WorkpieceSettingZTypeEnum);
            // Only Top reads the box's top; every other Z type falls into the else branch and uses
            // WcsMinZ.
            string strRemarkZ = typeZ.GetField(WorkpieceSettingZType.ToString()).GetItemDispName();
            // The Z type's display name plus the height of that face of the box, the top WcsMaxZ
            // or the bottom WcsMinZ, to 3 decimals. For example, 15.2 gives "<name>=15.200".
            if (WorkpieceSettingZType == WorkpieceSettingZTypeEnum.Top)
            {
                RemarkZ = string.Format("{0}={1}", strRemarkZ, Math.Round(box.WcsMaxZ, 3).ToString("f3"));
            }
            else
            {
                RemarkZ = string.Format("{0}={1}", strRemarkZ, Math.Round(box.WcsMinZ, 3).ToString("f3"));
            }
        }
    }
}
