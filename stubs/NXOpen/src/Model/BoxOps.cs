// Stand-in for the NX host API: what modelling operations do to box bodies (cut by a plane,
// unite, subtract, intersect, move a face, overlap), computed from the boxes (cuts box by box).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.StandIn
{
    public static class BoxOps
    {
        /// <summary>Cuts each box of the body by a plane and keeps the part the normal points away
        /// from; a box becomes the box that holds its part, a box with nothing kept goes. False
        /// (the body unchanged) when nothing of the body is kept.</summary>
        public static bool Clip(Body body, Point3d origin, Vector3d normal)
        {
            var kept = body.StandInBoxes.Select(b => Clip(b[0], b[1], origin, normal)).ToList();
            return Keep(body, kept);
        }

        /// <summary>The box that holds the part of a box the normal points away from, or null.</summary>
        private static Point3d[] Clip(Point3d min, Point3d max, Point3d origin, Vector3d normal)
        {
            var n = Affine.Unit(normal);
            var corners = new Point3d[8];
            var side = new double[8];
            for (int c = 0; c < 8; c++)
            {
                corners[c] = new Point3d((c & 1) == 0 ? min.X : max.X, (c & 2) == 0 ? min.Y : max.Y, (c & 4) == 0 ? min.Z : max.Z);
                side[c] = Affine.Dot(Vec.Sub(corners[c], origin), n);
            }

            const double eps = 1e-9;
            var kept = new List<Point3d>();
            for (int c = 0; c < 8; c++)
            {
                if (side[c] <= eps)
                {
                    kept.Add(corners[c]);
                }
            }

            bool anyInside = false;
            for (int c = 0; c < 8; c++)
            {
                anyInside |= side[c] < -eps;
            }

            if (!anyInside)
            {
                return null;
            }

            for (int a = 0; a < 8; a++)
            {
                for (int bit = 1; bit < 8; bit <<= 1)
                {
                    int b = a | bit;
                    if (b == a || (side[a] < -eps) == (side[b] < -eps) || Math.Abs(side[a] - side[b]) < eps)
                    {
                        continue;
                    }

                    double t = side[a] / (side[a] - side[b]);
                    kept.Add(new Point3d(
                        corners[a].X + t * (corners[b].X - corners[a].X),
                        corners[a].Y + t * (corners[b].Y - corners[a].Y),
                        corners[a].Z + t * (corners[b].Z - corners[a].Z)));
                }
            }

            var newMin = kept[0];
            var newMax = kept[0];
            foreach (var p in kept)
            {
                newMin = Vec.Min(newMin, p);
                newMax = Vec.Max(newMax, p);
            }

            return new[] { Affine.Round(newMin), Affine.Round(newMax) };
        }

        /// <summary>The body keeps the boxes that are not null (false and unchanged when all are).</summary>
        private static bool Keep(Body body, List<Point3d[]> kept)
        {
            if (kept.All(b => b == null))
            {
                return false;
            }

            for (int i = kept.Count - 1; i >= 0; i--)
            {
                if (kept[i] == null)
                {
                    body.StandInRemoveBox(i);
                }
            }

            body.StandInSetBoxes(kept.Where(b => b != null));
            return true;
        }

        /// <summary>The target keeps its boxes and gets the tool's.</summary>
        public static void Unite(Body target, Body tool)
        {
            target.StandInSetBoxes(target.StandInBoxes.Concat(tool.StandInBoxes));
        }

        /// <summary>Takes the tool (its box) away from each box of the target: where the tool covers a
        /// box across two axes and one end of the third, that end is cut back; any other cut (a
        /// pocket, a hole) leaves the box as it is; a box the tool covers goes. False when the tool
        /// takes all of the target.</summary>
        public static bool Subtract(Body target, Body tool)
        {
            return Keep(target, target.StandInBoxes.Select(b => Subtract(b[0], b[1], tool)).ToList());
        }

        private static Point3d[] Subtract(Point3d tmin, Point3d tmax, Body tool)
        {
            if (!Overlap(tmin, tmax, tool.StandInMin, tool.StandInMax, out _, out _))
            {
                return new[] { tmin, tmax };
            }

            int covered = 0;
            int open = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Vec.Get(tool.StandInMin, axis) <= Vec.Get(tmin, axis) + 1e-9 && Vec.Get(tool.StandInMax, axis) >= Vec.Get(tmax, axis) - 1e-9)
                {
                    covered++;
                }
                else
                {
                    open = axis;
                }
            }

            if (covered == 3)
            {
                return null;
            }

            if (covered == 2)
            {
                double lo = Vec.Get(tmin, open), hi = Vec.Get(tmax, open);
                double cutLo = Vec.Get(tool.StandInMin, open), cutHi = Vec.Get(tool.StandInMax, open);
                if (cutLo <= lo + 1e-9)
                {
                    tmin = Vec.Set(tmin, open, cutHi);
                }
                else if (cutHi >= hi - 1e-9)
                {
                    tmax = Vec.Set(tmax, open, cutLo);
                }
            }

            return new[] { tmin, tmax };
        }

        /// <summary>The target becomes the common box (false when they do not meet).</summary>
        public static bool Intersect(Body target, Body tool)
        {
            if (!Overlap(target, tool, out var min, out var max))
            {
                return false;
            }

            target.StandInMin = min;
            target.StandInMax = max;
            return true;
        }

        /// <summary>The common box of two bodies; false when they do not share a volume.</summary>
        public static bool Overlap(Body a, Body b, out Point3d min, out Point3d max)
        {
            return Overlap(a.StandInMin, a.StandInMax, b.StandInMin, b.StandInMax, out min, out max);
        }

        private static bool Overlap(Point3d amin, Point3d amax, Point3d bmin, Point3d bmax, out Point3d min, out Point3d max)
        {
            min = Vec.Max(amin, bmin);
            max = Vec.Min(amax, bmax);
            return min.X < max.X - 1e-9 && min.Y < max.Y - 1e-9 && min.Z < max.Z - 1e-9;
        }

        /// <summary>Moves a face of a box to a new plane coordinate along its axis.</summary>
        public static void MoveFace(Face face, double coordinate)
        {
            var body = face.StandInBody;
            var min = body.StandInCorner(face.StandInBox, 0);
            var max = body.StandInCorner(face.StandInBox, 1);
            if (face.StandInSide == 0)
            {
                min = Vec.Set(min, face.StandInAxis, coordinate);
            }
            else
            {
                max = Vec.Set(max, face.StandInAxis, coordinate);
            }

            body.StandInSetBox(face.StandInBox, Vec.Min(min, max), Vec.Max(min, max));
        }

        /// <summary>Moves every face of a box outwards by a distance (inwards when negative).</summary>
        public static void Offset(Body body, double distance)
        {
            body.StandInMin = Vec.Add(body.StandInMin, new Vector3d(-distance, -distance, -distance));
            body.StandInMax = Vec.Add(body.StandInMax, new Vector3d(distance, distance, distance));
        }

        /// <summary>Moves or copies a body by a transform (each box becomes the box of its moved corners).</summary>
        public static void Transform(Body body, Affine transform)
        {
            body.StandInSetBoxes(body.StandInBoxes.Select(b => Transform(b, transform)));
        }

        /// <summary>The box of a box's corners moved by a transform.</summary>
        public static Point3d[] Transform(Point3d[] box, Affine transform)
        {
            transform.ApplyBox(box[0], box[1], out var min, out var max);
            return new[] { min, max };
        }
    }
}
