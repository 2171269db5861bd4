// Stand-in for the NX host API: analysis computed from the box bodies: interference of two bodies,
// solid density, mass properties (volume, area, mass).
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.GeometricAnalysis;
using NXOpen.StandIn;

namespace NXOpen
{
    /// <summary>Makes the analysis objects of a part.</summary>
    public partial class AnalysisManager
    {
        private readonly BasePart owner;

        internal AnalysisManager(BasePart owner)
        {
            this.owner = owner;
        }

        public SimpleInterference CreateSimpleInterferenceObject()
        {
            return new SimpleInterference(owner);
        }

        public SolidDensity CreateSolidDensityObject()
        {
            return new SolidDensity(owner);
        }
    }

    /// <summary>Makes the measurements of a part.</summary>
    public partial class MeasureManager
    {
        private readonly BasePart owner;

        internal MeasureManager(BasePart owner)
        {
            this.owner = owner;
        }

        public MeasureBodyBuilder CreateMeasureBodyBuilder(NXObject measure)
        {
            // The measure argument is ignored, so each call gives a new, empty builder. In NX,
            // passing an existing measure gives a builder that edits it.
            return new MeasureBodyBuilder();
        }

        /// <summary>Mass properties of the bodies the collector names.</summary>
        public MeasureBodies NewMassProperties(Unit[] units, double accuracy, ScCollector bodies)
        {
            // The units and accuracy arguments are ignored in this stub, so the results always
            // come in mm³, mm² and kg. NX instead reports mass properties in the units passed and
            // computes them to the accuracy asked.
            return new MeasureBodies(bodies.GetObjects().OfType<Body>().ToArray());
        }
    }

    public partial class MeasureBodyBuilder : Builder
    {
        internal MeasureBodyBuilder()
        {
        }

        public ScCollector BodyCollector { get; } = new ScCollector();
    }

    /// <summary>Volume (mm³), area (mm²) and mass (kg) of box bodies; a body's density is the one
    /// a SolidDensity gave it, else 7.83e-6 kg/mm³.</summary>
    public partial class MeasureBodies : IDisposable
    {
        public enum AnalysisUnit
        {
            PoundInch,
            PoundFoot,
            GramCentimeter,
            KilogramMeter,
            KilogramMilliMeter,
            Metric
        }

        private readonly Body[] bodies;

        internal MeasureBodies(Body[] bodies)
        {
            this.bodies = bodies.Where(b => b != null).ToArray();
        }

        public AnalysisUnit InformationUnit { get; set; } = AnalysisUnit.Metric;

        public double Volume => bodies.Sum(VolumeOf);

        public double Area => bodies.Sum(b => b.StandInFaces.Sum(f => f.StandInArea));

        public double Mass => bodies.Sum(b => VolumeOf(b) * BodyDensity.Of(b));

        /// <summary>
        /// Does nothing in this stub. In NX, Dispose frees the measurement object.
        /// </summary>
        public void Dispose()
        {
        }

        internal static double VolumeOf(Body b)
        {
            return b.StandInBoxes.Select(x => Vec.Sub(x[1], x[0])).Sum(d => Math.Abs(d.X * d.Y * d.Z));
        }
    }

    /// <summary>The density a SolidDensity gave a body, in kg/mm³ (saved with the part, after the body).</summary>
    [PartFileKind("density")]
    public partial class BodyDensity : NXObject
    {
        public const double Default = 7.83e-6;

        public Body Body { get; set; }

        public double KilogramsPerCubicMillimeter { get; set; }

        /// <summary>The body's density in kg/mm³ (its prototype's for an occurrence).</summary>
        public static double Of(Body body)
        {
            var proto = body.Prototype as Body ?? body;
            var d = Model.ObjectsOf<BodyDensity>(proto.OwningPart).LastOrDefault(x => x.Body == proto);
            return d?.KilogramsPerCubicMillimeter ?? Default;
        }

        public override void StandInSave(PartRecord record)
        {
            base.StandInSave(record);
            record.SetObject("body", Body);
            record.Set("density", KilogramsPerCubicMillimeter);
        }

        public static NXObject StandInLoad(BasePart part, PartRecord record)
        {
            var body = record.GetObject("body") as Body;
            return body == null ? null : new BodyDensity { Body = body, KilogramsPerCubicMillimeter = record.GetDouble("density", Default) };
        }
    }
}

namespace NXOpen.GeometricAnalysis
{
    /// <summary>Checks two bodies against each other from their boxes.</summary>
    public partial class SimpleInterference : Builder
    {
        public enum InterferenceMethod
        {
            InterferenceSolid,
            InterferingFaces
        }

        public enum FaceInterferenceMethod
        {
            FirstPairOnly,
            AllPairs
        }

        public enum Result
        {
            NoInterference,
            InterferenceExists,
            OnlyEdgesOrFacesInterfere,
            CheckFailed
        }

        private readonly BasePart owner;
        private readonly List<NXObject> results = new List<NXObject>();
        private Result? checkedResult;

        internal SimpleInterference(BasePart owner)
        {
            this.owner = owner;
        }

        public InterferenceMethod InterferenceType { get; set; }

        public FaceInterferenceMethod FaceInterferenceType { get; set; }

        public SelectBody FirstBody { get; } = new SelectBody();

        public SelectBody SecondBody { get; } = new SelectBody();

        /// <summary>InterferenceExists when the boxes share a volume; OnlyEdgesOrFacesInterfere when
        /// they only touch. For interfering faces, the faces of each body that lie in the other's
        /// box are the results (first body's faces first).</summary>
        public Result PerformCheck()
        {
            results.Clear();
            var a = FirstBody.Value;
            var b = SecondBody.Value;
            if (a == null || b == null)
            {
                checkedResult = Result.CheckFailed;
                return Result.CheckFailed;
            }

            bool volume = BoxOps.Overlap(a, b, out _, out _);
            var touching = FacesIn(a, b).Concat(FacesIn(b, a)).ToList();
            var result = volume ? Result.InterferenceExists : touching.Count > 0 ? Result.OnlyEdgesOrFacesInterfere : Result.NoInterference;
            if (InterferenceType == InterferenceMethod.InterferingFaces && result != Result.NoInterference)
            {
                var pairs = FaceInterferenceType == FaceInterferenceMethod.FirstPairOnly ? FacesIn(a, b).Take(1).Concat(FacesIn(b, a).Take(1)) : touching;
                results.AddRange(pairs);
            }

            checkedResult = result;
            return result;
        }

        public NXObject[] GetInterferenceResults()
        {
            return results.ToArray();
        }

        public void Reset()
        {
            results.Clear();
            checkedResult = null;
        }

        /// <summary>For a solid check: the common box as a new body of the part.</summary>
        protected override NXObject StandInCommit()
        {
            if (checkedResult == null)
            {
                PerformCheck();
            }

            if (InterferenceType == InterferenceMethod.InterferenceSolid && checkedResult == Result.InterferenceExists
                && BoxOps.Overlap(FirstBody.Value, SecondBody.Value, out var min, out var max))
            {
                var body = Model.CreateBox(owner, min, max);
                body.Layer = (owner as Part)?.Layers.WorkLayer ?? 1;
                results.Clear();
                results.Add(body);
                return body;
            }

            return null;
        }

        /// <summary>The faces of a body whose rectangle meets the other body's (closed) box over an area.</summary>
        private static IEnumerable<Face> FacesIn(Body body, Body other)
        {
            const double eps = 1e-9;
            foreach (var f in body.StandInFaces)
            {
                int axis = f.StandInAxis;
                double c = Vec.Get(f.StandInCenter, axis);
                if (c < Vec.Get(other.StandInMin, axis) - eps || c > Vec.Get(other.StandInMax, axis) + eps)
                {
                    continue;
                }

                bool area = true;
                for (int k = 0; k < 3; k++)
                {
                    if (k == axis)
                    {
                        continue;
                    }

                    double lo = Math.Max(Vec.Get(f.StandInMin, k), Vec.Get(other.StandInMin, k));
                    double hi = Math.Min(Vec.Get(f.StandInMax, k), Vec.Get(other.StandInMax, k));
                    area &= hi > lo + eps;
                }

                if (area)
                {
                    yield return f;
                }
            }
        }
    }

    /// <summary>Gives bodies a density.</summary>
    public partial class SolidDensity : Builder
    {
        public enum UnitsType
        {
            PoundsPerCubicInch,
            PoundsPerCubicFoot,
            GramsPerCubicCentimeter,
            KilogramsPerCubicMeter,
            KilogramsPerCubicMillimeter
        }

        private readonly BasePart owner;

        internal SolidDensity(BasePart owner)
        {
            this.owner = owner;
        }

        public UnitsType Units { get; set; } = UnitsType.KilogramsPerCubicMillimeter;

        public SelectObjectList Solids { get; } = new SelectObjectList();

        public double Density { get; set; }

        protected override NXObject StandInCommit()
        {
            double factor;
            switch (Units)
            {
                case UnitsType.GramsPerCubicCentimeter: factor = 1e-6; break;
                case UnitsType.KilogramsPerCubicMeter: factor = 1e-9; break;
                case UnitsType.PoundsPerCubicInch: factor = 0.45359237 / 16387.064; break;
                case UnitsType.PoundsPerCubicFoot: factor = 0.45359237 / 28316846.592; break;
                default: factor = 1; break;
            }

            NXObject last = null;
            foreach (var body in Solids.GetArray().OfType<Body>())
            {
                var proto = body.Prototype as Body ?? body;
                foreach (var old in Model.ObjectsOf<BodyDensity>(proto.OwningPart).Where(d => d.Body == proto).ToList())
                {
                    Model.Delete(old);
                }

                last = Model.Add(proto.OwningPart, new BodyDensity { Body = proto, KilogramsPerCubicMillimeter = Density * factor });
            }

            return last;
        }
    }
}
