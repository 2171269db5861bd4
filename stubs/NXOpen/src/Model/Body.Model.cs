// Stand-in for the NX host API: what the modelling area adds to bodies, faces, edges and points
// (the features that made a body, occurrences in components, points that follow an expression).
using System.Collections.Generic;
using NXOpen.Assemblies;
using NXOpen.Features;

namespace NXOpen
{
    public partial class NXObject
    {
        /// <summary>The component the object is an occurrence in (null for an object of its own part).</summary>
        public virtual Component OwningComponent => null;

        /// <summary>True for an object seen through a component (its Prototype is the object in the component's part).</summary>
        public virtual bool IsOccurrence => false;
    }

    public partial class Body
    {
        /// <summary>The features that made or changed the body, oldest first.</summary>
        public List<Feature> StandInFeatures { get; } = new List<Feature>();

        public Feature[] GetFeatures()
        {
            return StandInFeatures.FindAll(f => !f.StandInDeleted).ToArray();
        }

        /// <summary>A box is an exact (B-rep) body, never a faceted convergent one.</summary>
        public bool IsConvergentBody => false;
    }

    public partial class Face
    {
        public override Component OwningComponent => StandInBody.OwningComponent;

        public override bool IsOccurrence => StandInBody.IsOccurrence;

        /// <summary>The face of the prototype body that the component's transform turns into this face of an occurrence.</summary>
        public override NXObject Prototype => StandInBody.IsOccurrence ? Component.StandInTurnedFace(this, OwningComponent.StandInTransform.Inverse(), (Body)StandInBody.Prototype) : this;
    }

    public partial class Edge
    {
        public Body GetBody()
        {
            return StandInBody;
        }

        public override Component OwningComponent => StandInBody.OwningComponent;

        public override bool IsOccurrence => StandInBody.IsOccurrence;

        public override NXObject Prototype => StandInBody.IsOccurrence ? ((Body)StandInBody.Prototype).StandInEdges[StandInIndex] : this;
    }

    public partial class Point
    {
        /// <summary>The point expression the point follows (this session), or null.</summary>
        public Expression StandInExpression { get; set; }
    }

    public partial class PointCollection
    {
        /// <summary>A point at a point expression's value that follows it.</summary>
        public Point CreatePoint(Expression expression, SmartObject.UpdateOption update)
        {
            var p = CreatePoint(expression.PointValue);
            p.StandInExpression = expression;
            p.Update = update;
            return p;
        }

        /// <summary>A point on an edge or curve at a parameter (0 = its start, 1 = its end).</summary>
        public Point CreatePoint(NXObject curve, Scalar parameter, SmartObject.UpdateOption update)
        {
            DirectionCollection.CurveEnds(curve, out var start, out var end);
            double t = parameter?.Value ?? 0;
            var p = CreatePoint(new Point3d(start.X + t * (end.X - start.X), start.Y + t * (end.Y - start.Y), start.Z + t * (end.Z - start.Z)));
            p.Update = update;
            return p;
        }
    }
}
