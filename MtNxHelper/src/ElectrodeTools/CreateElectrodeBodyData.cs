/*
 * Holds the selection and settings of the electrode body dialog and derives from them the block to
 * build. CalcSelectedBox has to run first. It sorts the selected faces, edges and bodies into body
 * tag lists, split by whether the body belongs to a component, and merges the boxes of all
 * selected objects into MaxBox. CalcData then reads MaxBox, the offset and the six per-side
 * extensions, and sets the block size, its corner point P3 and six handle points. All of these are
 * computed in WCS coordinates and then converted to absolute.
 */
using NXOpen;
using System.Collections.Generic;

using MtNxHelper.Utils;
using MtNxHelper.Entity;
using MtNxHelper.Utils.Data;

namespace MtNxHelper.ElectrodeTools
{
    public class CreateElectrodeBodyData
    {
        /// <summary>
        /// The selected objects. CalcSelectedBox reads them but never writes to them.
        /// </summary>
        public TaggedObject[] tagObjArray = new TaggedObject[0];
        public enum SelectFiltersEnum
        {
            All, Face, Edge, Body
        }

        public enum LayerOptionType
        {
            WorkLayer = 2,
            AssignLayer = 3

        }
        public LayerOptionType LayerOption { get; set; } = LayerOptionType.WorkLayer;
        /// <summary>
        /// Bodies not owned by a component are kept apart from component bodies, because the
        /// subtraction treats the two lists with different retain options.
        /// </summary>
        public List<Tag> SelectBodyTags = new List<Tag>();
        public List<Tag> SelectComponentBodyTags = new List<Tag>();

        public List<Tag> SelectFaceTags = new List<Tag>();
        public List<Tag> SelectComponentFaceTags = new List<Tag>();

        public CreateElectrodeBodyData.SelectFiltersEnum SelectFilters { get; set; }


        public double OffsetValue { get; set; }
        public bool BoolSubtract { get; set; }
        public int Layer { get; set; }
        public int Color { get; set; }

        public int BodyTransparent { get; set; }

        public double Dim_X1 { get; set; }
        public double Dim_X2 { get; set; }
        public double Dim_Y1 { get; set; }
        public double Dim_Y2 { get; set; }
        public double Dim_Z1 { get; set; }
        public double Dim_Z2 { get; set; }



        public void CalcSelectedBox()
        {
            // With nothing selected, MaxBox becomes null and all six extensions return to zero, so
            // CalcData then yields an empty block at the origin.
            if (tagObjArray == null || tagObjArray.Length == 0)
            {
                MaxBox = null;
                Dim_X1 = 0;
                Dim_Y1 = 0;
                Dim_Z1 = 0;
                Dim_X2 = 0;
                Dim_Y2 = 0;
                Dim_Z2 = 0;
                return;
            }
            // The lists are rebuilt from scratch on every call that has a selection.
            SelectBodyTags.Clear();
            SelectFaceTags.Clear();
            SelectComponentBodyTags.Clear();
            SelectComponentFaceTags.Clear();

            List<DetailedBox> detailedBoxes = new List<DetailedBox>();
            foreach (var item in tagObjArray)
            {
                // Every selected object, whatever its type, adds its own box to the merge, but
                // only faces, edges and bodies add a body to the lists.
                DetailedBox db = new DetailedBox(item.Tag, Tag.Null);
                detailedBoxes.Add(db);
                if (item is Face)
                {
                    Face face = (Face)item;
                    Body face2body = face.GetBody();
                    LoadSelectBody(face2body);
                }
                else if (item is Edge)
                {
                    Edge edge = (Edge)item;
                    Body edge2body = edge.GetBody();
                    LoadSelectBody(edge2body);
                }
                else if (item is Body)
                {
                    Body body = (Body)item;
                    LoadSelectBody(body);
                }



            }

            MaxBox = CalcTools.MergerDetailedBox(detailedBoxes.ToArray());

        }

        /// <summary>
        /// Adds the body to the component list or the plain list, depending on whether it has an
        /// owning component. A body reached through several faces or edges is stored only once.
        /// </summary>
        private void LoadSelectBody(Body bod)
        {
            if (bod.OwningComponent != null)
            {
                if (!SelectComponentBodyTags.Contains(bod.Tag))
                {
                    SelectComponentBodyTags.Add(bod.Tag);
                }

            }
            else
            {
                if (!SelectBodyTags.Contains(bod.Tag))
                {
                    SelectBodyTags.Add(bod.Tag);
                }
            }
        }
        /// <summary>
        /// 计算数据内对话框的数据
        /// </summary>
        public void CalcData()
        {
            // Size and P3 are reset first, so without MaxBox the result is a zero block at the
            // origin, and the handle points keep their last values.
            BlockSize box;
            box = new BlockSize();
            Bsize = box;
            P3 = new NXOpen.Point3d(0, 0, 0);


            if (MaxBox != null)
            {
                var wcsMaxBox = MaxBox;

                // Each side is the box extent, plus the offset at both ends, plus both extensions.
                // A WCS length of 40 with offset 1, X1 3 and X2 2 gives 40 + 2 + 5 = 47.
                Bsize = new BlockSize(wcsMaxBox.WcsLength + OffsetValue * 2 + Dim_X1 + Dim_X2, wcsMaxBox.WcsWidth + OffsetValue * 2 + Dim_Y1 + Dim_Y2, wcsMaxBox.WcsHeight + OffsetValue * 2 + Dim_Z1 + Dim_Z2);
                // The corner lies below the minimum by the offset plus the 2-side extension. With
                // the numbers above, X starts at MinX − 3 and ends at MinX + 44, which is MaxX +
                // 4.
                double[] P3Point = new double[] { wcsMaxBox.WcsMinX - OffsetValue - Dim_X2, wcsMaxBox.WcsMinY - OffsetValue - Dim_Y2, wcsMaxBox.WcsMinZ - OffsetValue - Dim_Z2 };

                var p3 = CalcTools.GetAbsPoint(P3Point);

                P3 = new Point3d(p3[0], p3[1], p3[2]);

                // The X2 handle sits at the block's min-X face moved back in by Dim_X2, which is
                // the offset face at MinX − 1, and it is centered in Y and Z. The extension is
                // therefore the distance from the handle to the block face.
                var X2ExtractPoint = new double[] { P3Point[0] + Dim_X2, P3Point[1] + Bsize.Width / 2, P3Point[2] + Bsize.Height / 2 };
                p3 = CalcTools.GetAbsPoint(X2ExtractPoint);
                X2HandleOrigin = new Point3d(p3[0], p3[1], p3[2]);

                // The X1 handle mirrors this on the max side, at MaxX + 1 in the same example. The
                // Y and Z handles below follow the same rule on their own axes.
                var X1ExtractPoint = new double[] { P3Point[0] + Bsize.Length - Dim_X1, P3Point[1] + Bsize.Width / 2, P3Point[2] + Bsize.Height / 2 };
                p3 = CalcTools.GetAbsPoint(X1ExtractPoint);
                X1HandleOrigin = new Point3d(p3[0], p3[1], p3[2]);


                var Y2ExtractPoint = new double[] { P3Point[0] + Bsize.Length / 2, P3Point[1] + Dim_Y2, P3Point[2] + Bsize.Height / 2 };
                p3 = CalcTools.GetAbsPoint(Y2ExtractPoint);
                Y2HandleOrigin = new Point3d(p3[0], p3[1], p3[2]);

                var Y1ExtractPoint = new double[] { P3Point[0] + Bsize.Length / 2, P3Point[1] + Bsize.Width - Dim_Y1, P3Point[2] + Bsize.Height / 2 };
                p3 = CalcTools.GetAbsPoint(Y1ExtractPoint);
                Y1HandleOrigin = new Point3d(p3[0], p3[1], p3[2]);


                var Z2ExtractPoint = new double[] { P3Point[0] + Bsize.Length / 2, P3Point[1] + Bsize.Width / 2, P3Point[2] + Dim_Z2 };
                p3 = CalcTools.GetAbsPoint(Z2ExtractPoint);
                Z2HandleOrigin = new Point3d(p3[0], p3[1], p3[2]);


                var Z1ExtractPoint = new double[] { P3Point[0] + Bsize.Length / 2, P3Point[1] + Bsize.Width / 2, P3Point[2] + Bsize.Height - Dim_Z1 };
                p3 = CalcTools.GetAbsPoint(Z1ExtractPoint);
                Z1HandleOrigin = new Point3d(p3[0], p3[1], p3[2]);


            }

        }
        /// <summary>
        /// Handle points in absolute coordinates. Only CalcData writes them, and only when MaxBox
        /// exists.
        /// </summary>
        public Point3d X1HandleOrigin { get; set; }
        public Point3d X2HandleOrigin { get; set; }
        public Point3d Y1HandleOrigin { get; set; }
        public Point3d Y2HandleOrigin { get; set; }
        public Point3d Z1HandleOrigin { get; set; }
        public Point3d Z2HandleOrigin { get; set; }

        /// <summary>
        /// 坐标系方向
        /// </summary>
        public Matrix3x3 M3 { get; set; }

        /// <summary>
        /// 坐标系点
        /// </summary>
        public Point3d P3 { get; set; }

        /// <summary>
        /// 实体大小
        /// </summary>
        public BlockSize Bsize { get; set; }


        /// <summary>
        /// 选择的实体最大范围包围盒
        /// </summary>
        public DetailedBox MaxBox { get; set; }


        /// <summary>
        /// 产生的实体对象类型
        /// </summary>
        public Tag BoxBodyTag { get; set; }
    }
}
