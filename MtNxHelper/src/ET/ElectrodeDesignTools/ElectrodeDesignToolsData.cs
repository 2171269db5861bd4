/*
 * Holds the electrode dialog's settings and the electrode box geometry, and does the geometry work
 * on them. ComputeBlock measures the given objects in a frame built from P1, theX and theY, then
 * writes back the box size and its centre. createPreview draws that box, widened by the offset and
 * the one-sided extensions, as twelve temporary lines. Their tags stay in PreviewLineTAG until
 * DeletePreview removes them. GetWcsPoint and GetAbsPoint convert points relative to whichever WCS
 * is current, so callers must set the WCS before using them.
 */
using MtNxHelper.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;

namespace MtNxHelper.ET.ElectrodeDesignTools
{
    public class ElectrodeDesignToolsData
    {
        /// <summary>
        /// The values are assigned explicitly, so the numbers and not the declaration order
        /// identify each filter choice.
        /// </summary>
        public enum SelectFiltersEnum
        {
            SingleFace = 0,
            SlotFaces = 1,
            SingleCurve = 3
        }
        public enum TrimWayEnum
        {
            AomaticTrim,
            BooleanUbtraction,
            CreateBlock
        }

        public enum LayerOptionsEnum
        {
            WorkpieceLayer,
            WorkingLayer,
            DesignatedLayer
        }//图层选项

        //变量定义
        public TaggedObject[] tagObjArray = new NXOpen.TaggedObject[0];
        //选择过滤方式
        public SelectFiltersEnum SelectFilters { get; set; }
        //多区域处理
        public bool MultipleRegions { get; set; }
        //拉伸距离
        public double ExtrudeDistance { get; set; }
        //烧焦偏置
        public double OffsetValue { get; set; }
        //修剪方式
        public TrimWayEnum TrimWay { get; set; }
        //顶面设置透明
        public bool TopTransparent { get; set; }
        //实体透明
        public int BodyTransparent { get; set; }
        //设置颜色
        public int Color { get; set; }
        //图层选项
        public LayerOptionsEnum LayerOptions{ get; set; }
        //图层设置
        public int Layer { get; set; }
        //第时隐藏模仁
        public bool HiddenMould { get; set; }
        //删除烧焦参数
        public bool RemoveParameter { get; set; }
        //显示偏置手柄
        public bool ShowOffsetHandle { get; set; }
        //预览线条
        public Tag[] PreviewLineTAG = new Tag[12];
        /// <summary>
        /// P1 is the box centre in absolute coordinates. ComputeBlock overwrites it with the centre
        /// of the combined bounding box, and both the preview and the block are centred on it.
        /// </summary>
        public Point3d P1 { get; set; }
        /// <summary>
        /// theX and theY give the box orientation. Where a matrix is built, Mtx3.Initialize derives
        /// an orthonormal frame from them.
        /// </summary>
        public Vector3d theX { get; set; }
        public Vector3d theY { get; set; }

        /// <summary>
        /// Dim_X1, Dim_Y1 and Dim_Z1 extend the box on the negative side of each axis, and Dim_X2,
        /// Dim_Y2 and Dim_Z2 on the positive side, beyond the burn offset.
        /// </summary>
        public double Dim_X1 { get; set; }
        public double Dim_X2 { get; set; }
        public double Dim_Y1 { get; set; }
        public double Dim_Y2 { get; set; }
        public double Dim_Z1 { get; set; }
        public double Dim_Z2 { get; set; }
        /// <summary>
        /// Length, Width and Height are the raw bounding-box extents written by ComputeBlock. The
        /// burn offset is added on both sides only when previewing or building.
        /// </summary>
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public bool ManipOK { get; set; }
        public bool HandleOK_X1 { get; set; }
        public bool HandleOK_X2 { get; set; }
        public bool HandleOK_Y1 { get; set; }
        public bool HandleOK_Y2 { get; set; }
        public bool HandleOK_Z1 { get; set; }
        public bool HandleOK_Z2 { get; set; }

        /// <summary>
        /// Sets the starting values. P1, the axes and the measured sizes are not touched here, so
        /// they keep their zero defaults until ComputeBlock or the caller sets them.
        /// </summary>
        public void initializeInterface() 
        {
            SelectFilters = SelectFiltersEnum.SingleFace;
            MultipleRegions = true;
            ExtrudeDistance = 2;
            OffsetValue = 2;
            TrimWay = TrimWayEnum.BooleanUbtraction;
            TopTransparent = true;
            BodyTransparent=50;
            Color=108;
            LayerOptions = LayerOptionsEnum.WorkingLayer;
            HiddenMould = false;
            RemoveParameter = true;
            ShowOffsetHandle = true;

            Dim_X1 = 0;
            Dim_X2 = 0;
            Dim_Z1 = 0;
            Dim_Z2 = 0;
            Dim_Y1 = 0;
            Dim_Y2 = 0;
        }

        /// <summary>
        /// 计算Block
        /// </summary>
        public void ComputeBlock()
        {
            // With no objects the method returns before touching the WCS, so the previous sizes
            // and P1 are kept.
            if (tagObjArray.Length == 0) return;
            UFSession theUFSession = UFSession.GetUFSession();
            Tag pworkCoordSyetm = Tag.Null;
            // The current WCS is saved because the measurement temporarily replaces it.
            theUFSession.Csys.AskWcs (out pworkCoordSyetm);

            double[] point1 = new double[] { P1.X, P1.Y, P1.Z };
            double[] matrix1 = new double[] { theX.X, theX.Y, theX.Z };
            double[] matrix2 = new double[] { theY.X, theY.Y, theY.Z };
            double[] matrix3 = new double[9];
            theUFSession.Mtx3.Initialize(matrix1, matrix2, matrix3);
            double[] Z = new double[] { matrix3[6], matrix3[7], matrix3[8] };//Z方向

            Tag matrix = NXOpen.Tag.Null;
            Tag cSys = NXOpen.Tag.Null;

            theUFSession.Csys.CreateMatrix(matrix3,out matrix);

            theUFSession.Csys.CreateTempCsys(point1, matrix, out cSys);
            // Making the temporary system the WCS lets GetWcsPoint and GetAbsPoint below convert
            // between absolute coordinates and this box frame.
            theUFSession.Csys.SetWcs(cSys);
            double[] corner = new double[3];
            double[,] box_matrix = new double[3,3];
            double[] diff_cor = new double[3];
            // x1, y1 and z1 collect the largest maximum corner, and x2, y2 and z2 the smallest
            // minimum corner, over all objects. The first object seeds both sets.
            double x1 = double.MinValue;
            double y1 = double.MinValue;
            double z1 = double.MinValue;
            double x2 = double.MaxValue;
            double y2 = double.MaxValue;
            double z2 = double.MaxValue;
            for (int num = 0; num < tagObjArray.Length; num++) 
            {
                // The exact box is measured along the cSys axes. corner is the minimum corner and
                // diff_cor the extent along each axis, so the maximum corner in the box frame is
                // the mapped corner plus diff_cor.
                theUFSession.Modl.AskBoundingBoxExact(tagObjArray[num].Tag,cSys,corner,box_matrix,diff_cor);
                double[] three1=new double[3];
                three1 = GetWcsPoint(corner);
                double[] point=new double[]{three1[0]+diff_cor[0],three1[1]+diff_cor[1],three1[2]+diff_cor[2]};
                if (num == 0)
                {
                    x1 = point[0];
                    y1 = point[1];
                    z1 = point[2];
                    x2 = three1[0];
                    y2 = three1[1];
                    z2 = three1[2];
                }else
                {
                    if (x1 < point[0]) x1 = point[0];
                    if (y1 < point[1]) y1 = point[1];
                    if (z1 < point[2]) z1 = point[2];
                    if (x2 >=three1[0]) x2 = three1[0];
                    if (y2 >=three1[1]) y2 = three1[1];
                    if (z2 >= three1[2]) z2 = three1[2];
                }
            }
        //计算出长，宽，高,基准点（第一行点放入p1）
            Length = x1 - x2;
            Width = y1 - y2;
            Height = z1 - z2;
            // The centre is the midpoint in the box frame, mapped back to absolute coordinates.
            // Example: boxes spanning X 0..10 and 5..20 give x2 0, x1 20, Length 20 and a centre X
            // of 10.
            double[] dim = new double[] { (x1 - x2) / 2 + x2, (y1 - y2) / 2 + y2, (z1 - z2) / 2 + z2 };
            double[] corner2 = new double[3];
            corner2 = GetAbsPoint(dim);
            Point3d dim2 = new Point3d(corner2[0], corner2[1], corner2[2]);
            P1 = dim2;

            // The restore must come after GetAbsPoint, because that conversion relies on the
            // temporary WCS.
            theUFSession.Csys.SetWcs(pworkCoordSyetm);
        }


        /// <summary>
        /// Rebuilds the preview. The old lines are removed, then the padded box is drawn around P1
        /// as twelve lines. Their tags fill PreviewLineTAG in this order: four bottom edges, four
        /// top edges, four vertical edges.
        /// </summary>
        public void createPreview()
        {
            UFSession theUFSession = UFSession.GetUFSession();
            if (PreviewLineTAG != null) 
            {
                DeletePreview(PreviewLineTAG);
            }

            double[] pt = new double[] { P1.X, P1.Y, P1.Z };
            double[] matrix1 = new double[] { theX.X ,theX.Y,theX.Z};
            double[] matrix2 = new double[] { theY.X, theY.Y, theY.Z };
            double[] matrix3 = new double[3];
            // The up direction is the cross product of theX and theY, taken as given.
            theUFSession.Vec3.Cross(matrix1,matrix2,matrix3);
            Vector3d matrix_3 = new Vector3d(matrix3[0], matrix3[1], matrix3[2]);
            double theLength = Length + OffsetValue * 2;
            double theWidth = Width + OffsetValue * 2;
            double theHeight = Height + OffsetValue * 2;

            double[] point1 = new double[3];
            double[] point2 = new double[3];
            double[] point3 = new double[3];
            double[] point4 = new double[3];
            double[] point5 = new double[3];
            double[] point6 = new double[3];
            double[] temp1 = new double[3];
            double[] temp2 = new double[3];
            double[] temp3 = new double[3];
            double[] temp4 = new double[3];
            // point1 is the low corner: from P1 it goes back half the padded length plus Dim_X1,
            // down half the height plus Dim_Z1, and across half the width plus Dim_Y1. Example:
            // Length 10, OffsetValue 2, Dim_X1 3 and Dim_X2 1 put it 10 back along X. The edge to
            // point3 is then 18 long and ends 8 ahead.
            theUFSession.Vec3.AffineComb(pt,-(theLength / 2) - Dim_X1,matrix1,temp3);
            theUFSession.Vec3.AffineComb(temp3,-(theHeight / 2) - Dim_Z1,matrix3,temp4);
            theUFSession.Vec3.AffineComb(temp4,-(theWidth / 2) - Dim_Y1,matrix2,point1);
            // point1 to point4 walk the bottom rectangle, and temp1, temp2, point5 and point6 are
            // the same rectangle lifted by the full height.
            theUFSession.Vec3.AffineComb(point1, theWidth + Dim_Y1 + Dim_Y2, matrix2, point2);
            theUFSession.Vec3.AffineComb(point2, theLength + Dim_X1 + Dim_X2, matrix1, point3);
            theUFSession.Vec3.AffineComb(point3,- theWidth- Dim_Y1 - Dim_Y2,matrix2, point4);
            theUFSession.Vec3.AffineComb(point1,theHeight + Dim_Z1 + Dim_Z2,matrix3, temp1);
            theUFSession.Vec3.AffineComb(temp1,theWidth + Dim_Y1 + Dim_Y2,matrix2,temp2);
            theUFSession.Vec3.AffineComb(temp2,theLength + Dim_X1 + Dim_X2, matrix1,point5);
            theUFSession.Vec3.AffineComb(point5,-theWidth - Dim_Y1 - Dim_Y2,matrix2, point6);
            // A zero extent in any direction returns before any line is made. The old lines are
            // already deleted, so no preview is shown and every slot stays Tag.Null.
            if ((theLength + Dim_X1 + Dim_X2)==0 || (theWidth + Dim_Y1 + Dim_Y2)==0 || (theHeight + Dim_Z1 + Dim_Z2) == 0)
            {
                return;
            }
            else {
                
                // One line struct is reused, and each call reads its current start and end points.
                UFCurve.Line line = new UFCurve.Line();
                //**** 创建点1线5
                line.start_point = point1;
                line.end_point = point2;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[0]);

                //**** 创建点2线6
                line.start_point = point2;
                line.end_point = point3;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[1]);

                //**** 创建点3线7
                line.start_point = point3;
                line.end_point = point4;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[2]);

                //**** 创建点4线8
                line.start_point = point4;
                line.end_point = point1;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[3]);

                //**** 创建点5线9
                line.start_point = temp1;
                line.end_point = temp2;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[4]);

                //**** 创建点6线10
                line.start_point = temp2;
                line.end_point = point5;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[5]);

                //**** 创建点7线11
                line.start_point = point5;
                line.end_point = point6;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[6]);

                //**** 创建点8线12
                line.start_point = point6;
                line.end_point = temp1;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[7]);

                //**** 创建线1
                line.start_point = point1;
                line.end_point = temp1;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[8]);

                //**** 创建线2
                line.start_point = point2;
                line.end_point = temp2;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[9]);

                //**** 创建线3
                line.start_point = point3;
                line.end_point = point5;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[10]);

                //**** 创建线4
                line.start_point = point4;
                line.end_point = point6;
                theUFSession.Curve.CreateLine(ref line, out PreviewLineTAG[11]);
            }
        }




        //获取绝对坐标值
        public double[] GetAbsPoint(double[] WcsPoint) {
            UFSession theUFSession = UFSession.GetUFSession();
            double[] AbsPoint=new double[3];
            // Maps from the root part's WCS coordinates to absolute coordinates, so the result
            // depends on which WCS is current.
            theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS,WcsPoint,UFConstants.UF_CSYS_ROOT_COORDS, AbsPoint);
            return AbsPoint;
        }

        //获取工作坐标
        public double[] GetWcsPoint(double[] point) 
        {
        UFSession theUFSession = UFSession.GetUFSession();
        double[] point1 =new double[3];
        // This is the reverse mapping, from absolute coordinates into the current WCS.
        theUFSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS,point,UFConstants.UF_CSYS_ROOT_WCS_COORDS, point1);
            return point1;
        }


        //删除预览
        public void DeletePreview(Tag[] PreviewbodyTAG)
        {
            UFSession theUFSession = UFSession.GetUFSession();
            // Only the first slot is checked, because createPreview fills the slots from index 0
            // upward in one pass. Each slot is reset to Tag.Null after deletion, so a second call
            // does nothing.
            if(PreviewbodyTAG[0] !=NXOpen.Tag.Null)
            {
                for (int i = 0; i < PreviewbodyTAG.Length; i++)
                {
                    theUFSession.Obj.DeleteObject(PreviewbodyTAG[i]);
                    PreviewbodyTAG[i] = NXOpen.Tag.Null;
                }
            }
        }

        //操控器坐标系
        public Tag ManipGetWcsID() {
            // Builds a temporary coordinate system at P1 whose axes come from the orthonormal
            // matrix of theX and theY. It is not made current here; CreateBlock1 sets it as the
            // WCS.
            Tag csys_id = NXOpen.Tag.Null;
            UFSession theUFSession = UFSession.GetUFSession();
            double[] point1 = new double[] { P1.X, P1.Y, P1.Z };
            double[] matrix1 = new double[] { theX.X, theX.Y, theX.Z };
            double[] matrix2 = new double[] { theY.X, theY.Y, theY.Z };
            double[] matrix3 = new double[9];
            theUFSession.Mtx3.Initialize(matrix1, matrix2, matrix3);

            Tag matrix = NXOpen.Tag.Null;
            theUFSession.Csys.CreateMatrix(matrix3, out matrix);
            theUFSession.Csys.CreateTempCsys(point1, matrix, out csys_id);
            return csys_id;
        }
    }

    

}
