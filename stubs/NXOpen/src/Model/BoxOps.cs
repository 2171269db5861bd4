// Stand-in for the NX host API: what modelling operations do to box bodies (cut by a plane,
// unite, subtract, intersect, move a face, overlap), computed from the boxes.
using System;
using System.Collections.Generic;

namespace NXOpen.StandIn
{
    public static class BoxOps
    {
        /// <summary>Cuts the box by a plane and keeps the part the normal points away from; the
        /// body becomes the box that holds that part. False when nothing of the body is kept.</summary>
        public static bool Clip(Body body, Point3d origin, Vector3d normal)
        {
            var n = Affine.Unit(normal);
            var corners = new Point3d[8];
            var side = new double[8];
            var min = body.StandInMin;
            var max = body.StandInMax;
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
                return false;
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

            body.StandInMin = Affine.Round(newMin);
            body.StandInMax = Affine.Round(newMax);
            return true;
        }

        /// <summary>The target becomes the box that holds both.</summary>
        public static void Unite(Body target, Body tool)
        {
            target.StandInMin = Vec.Min(target.StandInMin, tool.StandInMin);
            target.StandInMax = Vec.Max(target.StandInMax, tool.StandInMax);
        }

        /// <summary>Takes the tool away from the target: where the tool covers the target across two
        /// axes and one end of the third, that end is cut back; any other cut (a pocket, a hole)
        /// leaves the box as it is. False when the tool takes all of the target.</summary>
        public static bool Subtract(Body target, Body tool)
        {
            if (!Overlap(target, tool, out _, out _))
            {
                return true;
            }

            var tmin = target.StandInMin;
            var tmax = target.StandInMax;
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
                return false;
            }

            if (covered == 2)
            {
                double lo = Vec.Get(tmin, open), hi = Vec.Get(tmax, open);
                double cutLo = Vec.Get(tool.StandInMin, open), cutHi = Vec.Get(tool.StandInMax, open);
                if (cutLo <= lo + 1e-9)
                {
                    target.StandInMin = Vec.Set(tmin, open, cutHi);
                }
                else if (cutHi >= hi - 1e-9)
                {
                    target.StandInMax = Vec.Set(tmax, open, cutLo);
                }
            }

            return true;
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
            min = Vec.Max(a.StandInMin, b.StandInMin);
            max = Vec.Min(a.StandInMax, b.StandInMax);
            return min.X < max.X - 1e-9 && min.Y < max.Y - 1e-9 && min.Z < max.Z - 1e-9;
        }

        /// <summary>Moves a face of a box to a new plane coordinate along its axis.</summary>
        public static void MoveFace(Face face, double coordinate)
        {
            var body = face.StandInBody;
            if (face.StandInSide == 0)
            {
                body.StandInMin = Vec.Set(body.StandInMin, face.StandInAxis, coordinate);
            }
            else
            {
                body.StandInMax = Vec.Set(body.StandInMax, face.StandInAxis, coordinate);
            }

            var min = body.StandInMin;
            var max = body.StandInMax;
            body.StandInMin = Vec.Min(min, max);
            body.StandInMax = Vec.Max(min, max);
        }

        /// <summary>Moves every face of a box outwards by a distance (inwards when negative).</summary>
        public static void Offset(Body body, double distance)
        {
            body.StandInMin = Vec.Add(body.StandInMin, new Vector3d(-distance, -distance, -distance));
            body.StandInMax = Vec.Add(body.StandInMax, new Vector3d(distance, distance, distance));
        }

        /// <summary>Moves or copies a body by a transform (its box becomes the box of the moved corners).</summary>
        public static void Transform(Body body, Affine transform)
        {
            transform.ApplyBox(body.StandInMin, body.StandInMax, out var min, out var max);
            body.StandInMin = min;
            body.StandInMax = max;
        }
    }
}
