// Stand-in for the NX host API: curves (lines, splines) kept by their defining points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>What a section or a rule may take as a curve.</summary>
    public partial interface IBaseCurve
    {
    }

    /// <summary>A curve: its ends and the points that bound it (for boxes and extrusions).</summary>
    public abstract partial class Curve : DisplayableObject, IBaseCurve
    {
        public abstract Point3d StandInStart { get; }

        public abstract Point3d StandInEnd { get; }

        /// <summary>Points whose box holds the curve.</summary>
        public virtual Point3d[] StandInPoints => new[] { StandInStart, StandInEnd };
    }

    [PartFileKind("line")]
    public partial class Line : Curve
    {
        public Line(Point3d startPoint, Point3d endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point3d StartPoint { get; }

        public Point3d EndPoint { get; }

        public override Point3d StandInStart => StartPoint;

        public override Point3d StandInEnd => EndPoint;

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetPoint("start", StartPoint);
            record.SetPoint("end", EndPoint);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            return new Line(record.GetPoint("start"), record.GetPoint("end"));
        }
    }

    /// <summary>A spline kept as its poles (the curve stays within their box).</summary>
    [PartFileKind("spline")]
    public partial class Spline : Curve
    {
        public Spline(Point3d[] poles)
        {
            // Only poles are kept here, without the knots, degree and weights that an NX spline
            // has. An empty pole array is accepted, and both ends then lie at the origin.
            Poles = poles ?? new Point3d[0];
        }

        public Point3d[] Poles { get; }

        public override Point3d StandInStart => Poles.Length == 0 ? new Point3d() : Poles[0];

        public override Point3d StandInEnd => Poles.Length == 0 ? new Point3d() : Poles[Poles.Length - 1];

        public override Point3d[] StandInPoints => Poles;

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.Set("poles", string.Join(";", Poles.Select(p => PartRecord.Num(p.X) + "," + PartRecord.Num(p.Y) + "," + PartRecord.Num(p.Z))));
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var poles = (record.Get("poles") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => { var r = new PartRecord("p", 0); r.Set("p", t); return r.GetPoint("p"); }).ToArray();
            return new Spline(poles);
        }
    }

    /// <summary>The curves of a part.</summary>
    public partial class CurveCollection : IEnumerable<Curve>
    {
        private readonly BasePart owner;

        internal CurveCollection(BasePart owner)
        {
            this.owner = owner;
        }

        public Line CreateLine(Point3d startPoint, Point3d endPoint)
        {
            return Model.Add(owner, new Line(startPoint, endPoint));
        }

        public IEnumerator<Curve> GetEnumerator()
        {
            return Model.ObjectsOf<Curve>(owner).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Curve[] ToArray()
        {
            return Model.ObjectsOf<Curve>(owner).ToArray();
        }
    }
}
