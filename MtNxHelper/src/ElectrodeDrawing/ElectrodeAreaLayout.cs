/*
 * Fits an electrode's top view and front view into a rectangular area of the drawing sheet. The
 * constructor copies the electrode size, the area, the projection angle and the gap between the
 * two views from ElectrodeDrawData, then runs InitView. InitView first calls CalcScale to pick one
 * uniform scale and an orientation flag. It then scales the electrode size and positions both view
 * rectangles. The two views are stacked along the area's height, with the top view taking the
 * scaled width and the front view the scaled height. The getters only return these stored results.
 */
using MtNxHelper.Entity;
using MtEntity.Config;
using System.Drawing;
using MtNxHelper.Utils;
using System;

namespace MtNxHelper.ElectrodeDrawing
{
    public class ElectrodeAreaLayout
    {

        //电极尺寸
        private Size3D ElectrodeSize;
        //计算得出的比例
        private float ElectrodeScale;
        //是否以水平方式放置
        private bool isHorizontal;

        //电极区域
        private RectangleF ElectrodeArea;
        //电极正视图大小
        private Size3D ElectrodeViewSize;
        //电极视图角度，仰视或第三角
        private SheetProjectionAngle angleProjection;
        //电极俯视尺寸
        private RectangleF ElectrodeTopView;
        //电极正视尺寸
        private RectangleF ElectrodeFrontView;
        //俯视图和正视图之间间隔
        private float Interval = 12;


        /// <summary>
        /// The default Interval of 12 is always replaced here by the value from data.
        /// </summary>
        public ElectrodeAreaLayout(ElectrodeDrawData data) {
            this.ElectrodeSize = data.ElectrodeSize;
            this.ElectrodeArea = data.ElectrodeArea;
            this.angleProjection = data.ProjectionAngle;
            this.Interval = data.ElectrodeTopAndFontViewInterval;
            InitView();
        }

        private void InitView()
        {
            // CalcScale must run first because it sets ElectrodeScale and isHorizontal, which are
            // read below.
            CalcScale();
            this.ElectrodeViewSize = new Size3D(this.ElectrodeSize.Length * this.ElectrodeScale
                , this.ElectrodeSize.Width * this.ElectrodeScale
                , this.ElectrodeSize.Height * this.ElectrodeScale);

            // The area height minus the gap is split between the two views in proportion to their
            // depths. For a height of 112, a gap of 12 and a width:height ratio of 30:20, the top
            // band is 60 and the front band is 40. Because the scale never exceeds what the height
            // allows, each view fits inside its band. If both width and height are zero, the ratio
            // is 0/0 and the result is NaN.
            var topHDepth = (this.ElectrodeArea.Height - this.Interval) * (this.ElectrodeViewSize.Width / (this.ElectrodeViewSize.Width + this.ElectrodeViewSize.Height));
            var fontHDepth = (this.ElectrodeArea.Height - this.Interval) * (this.ElectrodeViewSize.Height / (this.ElectrodeViewSize.Width + this.ElectrodeViewSize.Height));

            // With MainAngle, the top view sits in the band starting at the area's Y and the front
            // view in the band ending at Y plus Height. The other branch swaps these two bands.
            if (this.angleProjection == SheetProjectionAngle.MainAngle)
            {
                if (this.isHorizontal)
                {
                    // Both views are left-aligned at the area's X and centred within their bands.
                    // With a top band of 60 and a scaled width of 30, the top view starts at Y +
                    // 30 - 15 = Y + 15.
                    this.ElectrodeTopView = new RectangleF(this.ElectrodeArea.X,
                        this.ElectrodeArea.Y + topHDepth / 2 - this.ElectrodeViewSize.Width / 2,
                        this.ElectrodeViewSize.Length,
                        this.ElectrodeViewSize.Width);
                    this.ElectrodeFrontView = new RectangleF(this.ElectrodeArea.X,
                         this.ElectrodeArea.Y + this.ElectrodeArea.Height - fontHDepth / 2 - this.ElectrodeViewSize.Height / 2,
                        this.ElectrodeViewSize.Length,
                        this.ElectrodeViewSize.Height);
                }
                else
                {
                    // Both views are centred horizontally. Unlike the other three cases, they are
                    // placed flush against the top and bottom edges of the area rather than
                    // centred in their bands.
                    this.ElectrodeTopView = new RectangleF(this.ElectrodeArea.X + this.ElectrodeArea.Width / 2 - this.ElectrodeViewSize.Length / 2,
                        this.ElectrodeArea.Y,
                        this.ElectrodeViewSize.Length,
                        this.ElectrodeViewSize.Width);
                    this.ElectrodeFrontView = new RectangleF(this.ElectrodeArea.X + this.ElectrodeArea.Width / 2 - this.ElectrodeViewSize.Length / 2,
                        this.ElectrodeArea.Y + this.ElectrodeArea.Height - this.ElectrodeViewSize.Height,
                        this.ElectrodeViewSize.Length,
                        this.ElectrodeViewSize.Height);
                }
            }
            else
            {
                //由于区域的概念，因此第三角放置与第一角没有什么，只是位置相反而已
                if (this.isHorizontal)
                {
                    this.ElectrodeTopView = new RectangleF(this.ElectrodeArea.X,
                        this.ElectrodeArea.Y + this.ElectrodeArea.Height - topHDepth / 2 - this.ElectrodeViewSize.Width / 2,
                        this.ElectrodeViewSize.Length, this.ElectrodeViewSize.Width);
                    this.ElectrodeFrontView = new RectangleF(this.ElectrodeArea.X,
                        this.ElectrodeArea.Y + fontHDepth / 2 - this.ElectrodeViewSize.Height / 2,
                        this.ElectrodeViewSize.Length, this.ElectrodeViewSize.Height);
                }
                else
                {
                    this.ElectrodeTopView = new RectangleF(this.ElectrodeArea.X + this.ElectrodeArea.Width / 2 - this.ElectrodeViewSize.Length / 2,
                        this.ElectrodeArea.Y + this.ElectrodeArea.Height - topHDepth / 2 - this.ElectrodeViewSize.Width / 2,
                        this.ElectrodeViewSize.Length,
                        this.ElectrodeViewSize.Width);
                    this.ElectrodeFrontView = new RectangleF(this.ElectrodeArea.X + this.ElectrodeArea.Width / 2 - this.ElectrodeViewSize.Length / 2,
                        this.ElectrodeArea.Y + fontHDepth / 2 - this.ElectrodeViewSize.Height / 2,
                        this.ElectrodeViewSize.Length,
                        this.ElectrodeViewSize.Height);
                }
            }

        }

        public RectangleF GetElectrodeTopView()
        {
            return this.ElectrodeTopView;
        }

        public RectangleF GetElectrodeFrontView()
        {
            return this.ElectrodeFrontView;
        }

        /// <summary>
        /// The float scale is returned widened to double.
        /// </summary>
        public double GetElectrodeViewScale()
        {
            return this.ElectrodeScale;
        }

        /// <summary>
        /// 绘制测试矩形
        /// </summary>
        public void DrawTest()
        {
            DwgUtils.DrawRectangle(this.ElectrodeArea);
            DwgUtils.DrawRectangle(this.ElectrodeTopView);
            DwgUtils.DrawRectangle(this.ElectrodeFrontView);

        }

        /// <summary>
        /// 更具电极尺寸、区域计算出比例
        /// </summary>
        private void CalcScale()
        {
           
            Size3D size = this.ElectrodeSize;

            #region 计算比例
            // The views stack along the area height, so the needed depth is width plus height. A
            // depth greater than the length selects the vertical, centred layout.
            float depth = size.Width + size.Height;
            float length = size.Length;

            if (depth > length)
            {
                this.isHorizontal = false;
            }
            else
            {
                this.isHorizontal = true;
            }

            // Taking the smaller of the height fit and the width fit keeps both views inside the
            // area. For an area of 200 x 112, a gap of 12 and an electrode of 50 x 30 x 20, the
            // depth is 50, so scaleH is 100 / 50 = 2 and scaleW is 200 / 50 = 4. The scale is
            // therefore 2, and the layout is horizontal because 50 is not greater than 50.
            float scaleH = (float)((this.ElectrodeArea.Height - this.Interval) / depth);
            float scaleW = (this.ElectrodeArea.Width / length);

            this.ElectrodeScale = Math.Min(scaleH, scaleW);
            #endregion

        }

    }
}
