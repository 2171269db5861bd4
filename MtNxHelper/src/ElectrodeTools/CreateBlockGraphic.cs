/*
 * Keeps one block feature in the work part as a preview body and adjusts it as its size, position,
 * orientation, color and translucency change. The size and position setters only mark the block as
 * changed, and UpDateGraphic then pushes the new values into the block's named expressions. A new
 * orientation instead deletes the feature and builds it again right away. Color and translucency
 * are applied straight to the body when one exists. CleanBoxGraphic deletes the feature, and the
 * next update creates a new one.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;

using MtNxHelper.Utils;
using MtNxHelper.Entity;

namespace MtNxHelper.ElectrodeTools
{
    public class CreateBlockGraphic
    {

        /// <summary>
        /// Set by the size and position setters and cleared by UpdateBox. UpDateGraphic does
        /// nothing while it is false.
        /// </summary>
        private bool IsChange = false;
        /// <summary>
        /// 块名称
        /// </summary>
        public string BoxName { get; set; }
        /// <summary>
        /// 块特征标记
        /// </summary>
        Tag BoxTag { get; set; } = Tag.Null;
        BlockSize _boxSize;
        /// <summary>
        /// 框大小
        /// </summary>
        public BlockSize BoxSize
        {
            get
            {
                return _boxSize;
            }
            set
            {
                // An equal size leaves the change flag alone, so UpDateGraphic skips the
                // expression update.
                if (!_boxSize.Equals(value))
                {
                    _boxSize = value;
                    IsChange = true;
                }
            }
        }
        NXOpen.Point3d _boxCenterPosition;
        /// <summary>
        /// 框中心点
        /// </summary>
        public NXOpen.Point3d BoxCenterPosition
        {
            get
            {
                return _boxCenterPosition;
            }
            set
            {
                if (!_boxCenterPosition.Equals(value))
                {
                    _boxCenterPosition = value;
                    IsChange = true;
                }
            }
        }
        NXOpen.Matrix3x3 _DirMatrix3x3;
        /// <summary>
        /// 框方向向量
        /// </summary>
        public NXOpen.Matrix3x3 DirMatrix3x3
        {
            get
            {
                return _DirMatrix3x3;
            }
            set
            {
                // Orientation is not one of the block's expressions, so a new matrix deletes the
                // feature and rebuilds it immediately.
                if (!_DirMatrix3x3.Equals(value))
                {
                    _DirMatrix3x3 = value;
                    CleanBoxGraphic();
                    UpdateBox();
                }
            }
        }

        int _Translucency;
        public int Translucency
        {
            get
            {
                // The getter clamps the stored value to 0–100 and keeps the clamped result.
                // Setting 150 stores 150, and the next read returns and stores 100.
                if (_Translucency < 0)
                {
                    _Translucency = 0;
                }
                else if (_Translucency > 100)
                {
                    _Translucency = 100;
                }
                return _Translucency;
            }
            set
            {
                if (_Translucency != value)
                {
                    _Translucency = value;
                    UpdateTranslucency();
                }
            }
        }

        int _boxcolor;
        public int BoxColor
        {
            get
            {
                // The color is clamped to 1–216 when read, so an unset 0 reads as 1.
                if (_boxcolor < 1)
                {
                    _boxcolor = 1;
                }
                else if (_boxcolor > 216)
                {
                    _boxcolor = 216;
                }
                return _boxcolor;
            }
            set
            {
                if (_boxcolor != value)
                {
                    _boxcolor = value;
                    UpdateColor();
                }
            }
        }
        /// <summary>
        /// This is the body of the block feature, or Tag.Null while no block exists. Only UpdateBox
        /// and CleanBoxGraphic change it.
        /// </summary>
        Tag _BoxBodyTag;
        public Tag BoxBodyTag
        {
            get
            {
                return _BoxBodyTag;
            }
        }




        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
        /// <summary>
        /// Expression names are BoxName plus these suffixes, so a box named EleBody owns
        /// EleBodyBoxLength, EleBodyBoxWidth and so on.
        /// </summary>
        const string ExpBoxOriginPoint = "BoxOriginPoint";
        const string ExpBoxLength = "BoxLength";
        const string ExpBoxWidth = "BoxWidth";
        const string ExpBoxHeight = "BoxHeight";
        /// <summary>
        /// 初始化图形显示工具
        /// </summary>
        public CreateBlockGraphic(string name, BlockSize bSize, NXOpen.Point3d p3d, NXOpen.Matrix3x3 dirm3)
        {
            // The fields are set directly, so no setter marks a change or rebuilds anything before
            // the first UpdateBox.
            this.BoxName = name;
            this._boxSize = bSize;
            this._boxCenterPosition = p3d;
            this._DirMatrix3x3 = dirm3;
            UpdateBox();
        }



        /// <summary>
        /// 更新图形显示
        /// </summary>
        public void UpDateGraphic()
        {
            if (IsChange)
            {
                UpdateBox();
            }
        }
        /// <summary>
        /// 更新框块参数
        /// </summary>
        void UpdateBox()
        {
            // A zero or negative side removes the block. It is built again on a later update once
            // all three sides are positive.
            if (_boxSize.Length <= 0 || _boxSize.Width <= 0 || _boxSize.Height <= 0)
            {
                CleanBoxGraphic();
                IsChange = false;
                return;
            }
            if (BoxTag == Tag.Null)
            {
                BoxTag = BodyTools.CreateBlockFeature(BoxName + ExpBoxOriginPoint, _boxCenterPosition, BoxName + ExpBoxLength, BoxName + ExpBoxWidth, BoxName + ExpBoxHeight, _boxSize, DirMatrix3x3);
                Tag featureBodyTag;
                ufs.Modl.AskFeatBody(BoxTag, out featureBodyTag);
                _BoxBodyTag = featureBodyTag;
                // A stored color of 0 means none was set yet, so the body keeps its default color
                // instead of the clamped value 1.
                if (_boxcolor != 0)
                {
                    UpdateColor();
                }
                UpdateTranslucency();
            }
            else
            {
                // An existing block is changed through its named expressions only, which cover the
                // origin and the three sides.
                Dictionary<string, object> KeyValues = new Dictionary<string, object>();
                KeyValues.Add(BoxName + ExpBoxOriginPoint, _boxCenterPosition);
                KeyValues.Add(BoxName + ExpBoxLength, _boxSize.Length);
                KeyValues.Add(BoxName + ExpBoxWidth, _boxSize.Width);
                KeyValues.Add(BoxName + ExpBoxHeight, _boxSize.Height);

                BodyTools.UpdateExpression(KeyValues);


            }
            IsChange = false;
        }
        /// <summary>
        /// 更新框颜色
        /// </summary>
        void UpdateColor()
        {
            // With no body the color is only stored. It is applied when the body is built again.
            if (BoxBodyTag != Tag.Null)
            {
                ufs.Obj.SetColor(BoxBodyTag, BoxColor);
            }
        }
        /// <summary>
        /// 更新框块的透明度
        /// </summary>
        void UpdateTranslucency()
        {
            if (BoxBodyTag != Tag.Null)
            {
                ufs.Obj.SetTranslucency(BoxBodyTag, Translucency);
            }
        }
        /// <summary>
        /// 清理框块图像
        /// </summary>
        public void CleanBoxGraphic()
        {
            if (BoxTag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { BoxTag });
                // Resetting both tags makes the next UpdateBox create a new feature.
                BoxTag = Tag.Null;
                _BoxBodyTag = Tag.Null;
            }
        }
    }
}
