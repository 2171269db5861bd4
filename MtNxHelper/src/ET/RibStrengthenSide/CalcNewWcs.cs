/*
 * Sets the work part's WCS from a face and one of its edges. The edge comes either from the tag
 * passed to Calc or from the first entry of the edge list after sorting. The X axis follows the
 * edge's direction, or its tangent when the edge is not linear, and the origin is the face's
 * stored absolute point. The WCS is then turned about X, in a direction chosen by the face
 * direction, and about Z. Calc records the edge it used and returns false for an empty list or any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MtNxHelper.Utils.Data;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

namespace MtNxHelper.ET.RibStrengthenSide;

public class CalcNewWcs
{
    /// <summary>
    /// The constructor replaces this list with the caller's own list, so sorting inside Calc
    /// reorders the caller's list as well.
    /// </summary>
    private readonly List<CalcEdgeData> EdgeDatas = new List<CalcEdgeData>();
    private readonly UFSession ufs = UFSession.GetUFSession();
    private FaceData FaceData;

    public CalcNewWcs(List<CalcEdgeData> edgeDatas, Tag face)
    {
        EdgeDatas = edgeDatas;
        FaceData = new FaceData(face);
    }

    /// <summary>
    /// Set by Calc to the edge it actually used, including the one taken from the list when no tag
    /// is given.
    /// </summary>
    public Tag SelectEdgeTag { get; set; }

    public bool Calc(Tag edgeTag)
    {
        try
        {
            Edge theEdge;
            if (edgeTag == Tag.Null)
            {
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
                // If the tag is not an Edge, the cast yields null and the next access to theEdge
                // throws, which the catch turns into a message and a false result.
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

            // This scalar of 0 is used as the curve parameter, so thePoint is the edge point at
            // parameter 0 and becomes the axis origin.
            var scalar1 = workPart.Scalars.CreateScalar(0, Scalar.DimensionalityType.None, SmartObject.UpdateOption.WithinModeling);

            var thePoint = workPart.Points.CreatePoint(theEdge, scalar1, SmartObject.UpdateOption.WithinModeling);
            var axes = workPart.Axes.CreateAxis(thePoint, xDirection, SmartObject.UpdateOption.WithinModeling);
            var point3d1 = new Point3d(FaceData.AbsPoint[0], FaceData.AbsPoint[1], FaceData.AbsPoint[2]);
            var point7 = workPart.Points.CreatePoint(point3d1);
            var xform1 = workPart.Xforms.CreateXform(point7, axes, SmartObject.UpdateOption.WithinModeling);
            // Removes the xform's parameters so its origin and orientation are fixed values, no
            // longer tied to the created point and axis.
            xform1.RemoveParameters();
            workPart.WCS.SetOriginAndMatrix(xform1.Origin, xform1.Orientation);
            // Rounds each component to four decimals and tests whether the face direction is
            // exactly opposite the new Y axis. For example, direction (0, 0, 1) with Y (0, 0, -1)
            // sums to zero on every component and takes the +90 branch, while any other pair,
            // including Y equal to the direction, takes the -90 branch.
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
            UI.GetUI().NXMessageBox.Show("错误", NXMessageBox.DialogType.Error, ex.ToString());
            return false;
        }
    }
}

public class EdgeDataComparer : IComparer<CalcEdgeData>
{
    public int Compare(CalcEdgeData x, CalcEdgeData y)
    {
        return 0;
    }
}
