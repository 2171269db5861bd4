/*
 * Sets the work part's WCS from a face and an edge in the same way as CalcNewWcs.Calc. The edge
 * comes from the given tag or, with no tag, is the longest entry of the edge list. The X axis is
 * aimed along the edge and the origin is placed at the face's absolute point. The WCS is then
 * turned ±90 degrees about X and -90 about Z depending on the face direction. Here the list is
 * ordered by the nested comparer, which sorts edges by decreasing length.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

namespace MtNxHelper.ET.RibStrengthenSide;

public class Class
{
    private List<CalcEdgeData> EdgeDatas;
    private FaceData FaceData;
    public Tag SelectEdgeTag { get; set; }

    public bool Calc(Tag edgeTag)
    {
        try
        {
            Edge theEdge = null;
            if (edgeTag == Tag.Null)
            {
                // Inside Class this name resolves to the nested Class.EdgeDataComparer, not the
                // namespace-level one, so EdgeDatas[0] below is the longest edge.
                var comparer = new EdgeDataComparer();
                EdgeDatas.Sort(comparer);
                Debug.Print(EdgeDatas.Count.ToString());
                if (EdgeDatas.Count < 1)
                {
                    return false;
                }

                theEdge = EdgeDatas[0]._edge;
                SelectEdgeTag = theEdge.Tag;
            }
            else
            {
                theEdge = NXObjectManager.Get(edgeTag) as Edge;

                SelectEdgeTag = edgeTag;
            }

            var theSession = Session.GetSession();
            var workPart = theSession.Parts.Work;
            Direction xDirection;
            if (theEdge.SolidEdgeType == Edge.EdgeType.Linear)
            {
                xDirection = workPart.Directions.CreateDirection(theEdge, Sense.Forward, SmartObject.UpdateOption.WithinModeling);
            }
            else
            {
                var edgeData = new CalcEdgeData(theEdge);
                var point2 = workPart.Points.CreatePoint(edgeData.vertex1);
                xDirection = workPart.Directions.CreateDirection(theEdge, point2, Direction.OnCurveOption.Tangent, Sense.Forward, SmartObject.UpdateOption.WithinModeling);
            }

            var scalar1 = workPart.Scalars.CreateScalar(0, Scalar.DimensionalityType.None, SmartObject.UpdateOption.WithinModeling);

            // Parameter 0 gives the edge point used as the axis origin; the final WCS origin still
            // comes from the face point through the xform.
            var thePoint = workPart.Points.CreatePoint(theEdge, scalar1, SmartObject.UpdateOption.WithinModeling);
            var axes = workPart.Axes.CreateAxis(thePoint, xDirection, SmartObject.UpdateOption.WithinModeling);
            var point3d1 = new Point3d(FaceData.AbsPoint[0], FaceData.AbsPoint[1], FaceData.AbsPoint[2]);
            var point7 = workPart.Points.CreatePoint(point3d1);
            var xform1 = workPart.Xforms.CreateXform(point7, axes, SmartObject.UpdateOption.WithinModeling);
            xform1.RemoveParameters();
            workPart.WCS.SetOriginAndMatrix(xform1.Origin, xform1.Orientation);
            if (Math.Round(FaceData.Direction[0], 4) + Math.Round(xform1.Orientation.Yx, 4) == 0 && Math.Round(FaceData.Direction[1], 4) + Math.Round(xform1.Orientation.Yy, 4) == 0 && Math.Round(FaceData.Direction[2], 4) + Math.Round(xform1.Orientation.Yz, 4) == 0)
            {
                workPart.WCS.Rotate(WCS.Axis.XAxis, 90.0);
                workPart.WCS.Rotate(WCS.Axis.ZAxis, -90.0);
            }
            else
            {
                workPart.WCS.Rotate(WCS.Axis.XAxis, -90.0);
                workPart.WCS.Rotate(WCS.Axis.ZAxis, -90.0);
            }

            workPart.Points.DeletePoint(point7);
            return true;
        }
        catch (Exception ex)
        {
            UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            return false;
        }
    }

    public class EdgeDataComparer : IComparer<CalcEdgeData>
    {
        public int Compare(CalcEdgeData x, CalcEdgeData y)
        {
            // Negates the ascending comparison so the longest edge sorts first. Lengths 5 and 8
            // give CompareTo -1, which is negated to 1, so the 8 edge comes first. A null x yields
            // 1 and a null y yields -1, so null entries sort after every non-null one.
            return -(ReferenceEquals(x, y) ? 0 : x == null ? -1 : y == null ? 1 : x.Length.CompareTo(y.Length));
        }
    }
}
