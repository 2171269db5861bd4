// Stand-in for the NX host API: UF Modl (features that make or change box bodies, and what the
// callers ask of bodies, faces and edges). Bodies are boxes: a cylinder or a sphere is its
// bounding box, a blend or a chamfer leaves the box as it is.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Features;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Modl: modelling in the work part. Lengths are texts: numbers or expression names.</summary>
    public partial class UFModl
    {
        /// <summary>A block from a corner along the WCS axes, lengths X, Y, Z.</summary>
        public void CreateBlock1(FeatureSigns sign, double[] blockOrigin, string[] edgeLengths, out Tag blockFeature)
        {
            var part = UFModelTools.WorkPart;
            var block = Block.StandInCreate(part, Feature.StandInText(UFModelTools.ToPoint(blockOrigin)), part.WCS.CoordinateSystem.Orientation.Element,
                edgeLengths[0], edgeLengths[1], edgeLengths[2]);
            blockFeature = block.Tag;
        }

        /// <summary>A cylinder (its bounding box) from the centre of its base along a direction.</summary>
        public void CreateCylinder(FeatureSigns sign, Tag targetBody, double[] origin, string height, string diameter, double[] direction, out Tag cylinderFeature)
        {
            var part = UFModelTools.WorkPart;
            double h = part.Expressions.StandInEvaluate(height), r = part.Expressions.StandInEvaluate(diameter) / 2;
            var d = Affine.Unit(new Vector3d(direction[0], direction[1], direction[2]));
            var o = UFModelTools.ToPoint(origin);
            var top = Vec.Add(o, new Vector3d(d.X * h, d.Y * h, d.Z * h));
            var reach = new Vector3d(r * Math.Sqrt(Math.Max(0, 1 - d.X * d.X)), r * Math.Sqrt(Math.Max(0, 1 - d.Y * d.Y)), r * Math.Sqrt(Math.Max(0, 1 - d.Z * d.Z)));
            var min = Vec.Min(o, top);
            var max = Vec.Max(o, top);
            var body = Model.CreateBox(part, Affine.Round(Vec.Add(min, new Vector3d(-reach.X, -reach.Y, -reach.Z))), Affine.Round(Vec.Add(max, reach)));
            cylinderFeature = NewBodyFeature(part, "CYLINDER", body, ("height", height), ("diameter", diameter)).Tag;
        }

        /// <summary>A sphere (its bounding box) about a centre.</summary>
        public void CreateSphere1(FeatureSigns sign, double[] center, string diameter, out Tag sphereFeature)
        {
            var part = UFModelTools.WorkPart;
            double r = part.Expressions.StandInEvaluate(diameter) / 2;
            var c = UFModelTools.ToPoint(center);
            var body = Model.CreateBox(part, Vec.Add(c, new Vector3d(-r, -r, -r)), Vec.Add(c, new Vector3d(r, r, r)));
            sphereFeature = NewBodyFeature(part, "SPHERE", body, ("diameter", diameter)).Tag;
        }

        /// <summary>Extrudes the outline of edges or curves along a direction between two limits
        /// (numbers or expression names): one box body.</summary>
        public void CreateExtruded(Tag[] objects, string taperAngle, string[] limits, double[] referencePoint, double[] direction, FeatureSigns sign, out Tag[] features)
        {
            var part = UFModelTools.WorkPart;
            var outline = new List<Point3d>();
            foreach (var tag in objects)
            {
                var obj = UFModelTools.Get<NXObject>(tag);
                switch (obj)
                {
                    case Edge e:
                        outline.Add(e.StandInStart);
                        outline.Add(e.StandInEnd);
                        break;
                    case Curve c:
                        outline.Add(c.StandInStart);
                        outline.Add(c.StandInEnd);
                        break;
                    case Face f:
                        outline.Add(f.StandInMin);
                        outline.Add(f.StandInMax);
                        break;
                    default:
                        throw new NXException("Cannot extrude a " + obj.GetType().Name);
                }
            }

            var extrude = new Extrude();
            extrude.StandInParameters["direction"] = Feature.StandInText(new Vector3d(direction[0], direction[1], direction[2]));
            extrude.StandInParameters["start"] = limits[0];
            extrude.StandInParameters["end"] = limits[1];
            extrude.StandInParameters["outlines"] = string.Join("|", outline.Select(Feature.StandInText));
            Feature.StandInAdd(part, extrude, true, Model.CreateBox(part, new Point3d(), new Point3d()));
            extrude.StandInRegenerate();
            features = new[] { extrude.Tag };
        }

        /// <summary>Rounds edges: the box stays as it is; the feature keeps the radius.</summary>
        public void CreateBlend(string radius, Tag[] edges, int smoothOverflow, int cliffOverflow, int notchOverflow, double tolerance, out Tag blendFeature)
        {
            blendFeature = NewEditFeature("BLEND", EdgeBodies(edges), ("radius", radius)).Tag;
        }

        /// <summary>Chamfers edges: the box stays as it is; the feature keeps the offsets and angle.</summary>
        public void CreateChamfer(int subtype, string offset1, string offset2, string angle, Tag[] edges, out Tag chamferFeature)
        {
            chamferFeature = NewEditFeature("CHAMFER", EdgeBodies(edges), ("offset1", offset1), ("offset2", offset2), ("angle", angle)).Tag;
        }

        /// <summary>Moves faces outwards by a distance (inwards when negative).</summary>
        public void CreateFaceOffset(string offset, Tag[] faces, out Tag offsetFeature)
        {
            var bodies = new List<Body>();
            foreach (var tag in faces)
            {
                var face = UFModelTools.Get<Face>(tag);
                double d = ((face.StandInBody.OwningPart as Part) ?? UFModelTools.WorkPart).Expressions.StandInEvaluate(offset);
                var at = face.StandInBody.StandInCoordinate(face.StandInAxis, face.StandInSide);
                BoxOps.MoveFace(face, face.StandInSide == 0 ? at - d : at + d);
                bodies.Add(face.StandInBody);
            }

            offsetFeature = NewEditFeature("OFFSET_FACE", bodies, ("offset", offset)).Tag;
        }

        /// <summary>The target becomes the box that holds both; the tool body is used up.</summary>
        public void UniteBodies(Tag targetBody, Tag toolBody)
        {
            var target = UFModelTools.Get<Body>(targetBody);
            var tool = UFModelTools.Get<Body>(toolBody);
            BoxOps.Unite(target, tool);
            NewEditFeature("UNITE", new List<Body> { target });
            Model.Delete(tool);
        }

        /// <summary>Takes the tool from the target (see BoxOps.Subtract); retained bodies are kept,
        /// a retained target as a copy that is not changed.</summary>
        public void SubtractBodiesWithRetainedOptions(Tag targetBody, Tag toolBody, bool retainTarget, bool retainTool, out Tag resultFeature)
        {
            var target = UFModelTools.Get<Body>(targetBody);
            var tool = UFModelTools.Get<Body>(toolBody);
            if (retainTarget)
            {
                var copy = (Body)UFTrns.StandInCopy(target);
                UFTrns.StandInTransform(copy, Affine.Identity, target);
                target = copy;
            }

            if (!BoxOps.Subtract(target, tool))
            {
                throw new NXException("The subtraction leaves nothing of the target body");
            }

            resultFeature = NewEditFeature("SUBTRACT", new List<Body> { target }).Tag;
            if (!retainTool)
            {
                Model.Delete(tool);
            }
        }

        /// <summary>For each tool: 1 when it shares a volume with the target, 3 when they only touch,
        /// 2 when they are apart.</summary>
        public void CheckInterference(Tag targetBody, int numberOfTools, Tag[] toolBodies, int[] results)
        {
            var target = UFModelTools.Get<Body>(targetBody);
            for (int i = 0; i < numberOfTools && i < toolBodies.Length; i++)
            {
                var tool = UFModelTools.Get<Body>(toolBodies[i]);
                var min = Vec.Max(target.StandInMin, tool.StandInMin);
                var max = Vec.Min(target.StandInMax, tool.StandInMax);
                bool meet = min.X <= max.X + 1e-9 && min.Y <= max.Y + 1e-9 && min.Z <= max.Z + 1e-9;
                results[i] = BoxOps.Overlap(target, tool, out _, out _) ? 1 : meet ? 3 : 2;
            }
        }

        /// <summary>The (first) body a feature made or changed.</summary>
        public void AskFeatBody(Tag feature, out Tag body)
        {
            var f = UFModelTools.Get<Feature>(feature);
            body = f.StandInBodies.FirstOrDefault(b => !b.StandInDeleted)?.Tag ?? throw new NXException("The feature has no body");
        }

        /// <summary>Deletes features and what they made.</summary>
        public void DeleteFeature(Tag[] features)
        {
            foreach (var tag in features)
            {
                UFModelTools.Get<Feature>(tag).StandInDelete();
            }
        }

        /// <summary>Removes the bodies' parameters: the features that made or changed them go, the
        /// bodies stay as they are.</summary>
        public void DeleteBodyParms(Tag[] bodies)
        {
            foreach (var tag in bodies)
            {
                var body = UFModelTools.Get<Body>(tag);
                foreach (var f in body.StandInFeatures.ToList())
                {
                    f.StandInBodies.Remove(body);
                    if (f.StandInBodies.All(b => b.StandInDeleted))
                    {
                        Model.Delete(f);
                    }
                }

                body.StandInFeatures.Clear();
            }
        }

        /// <summary>Removes the parameters of objects (bodies lose their features; other objects have none).</summary>
        public void DeleteObjectParms(Tag[] objects)
        {
            DeleteBodyParms(objects.Where(t => UFModelTools.Get<NXObject>(t) is Body).ToArray());
        }

        /// <summary>Brings the work part's features up to date with its expressions.</summary>
        public void Update()
        {
            UFModelTools.WorkPart.Features.StandInUpdate();
        }

        /// <summary>An empty object list.</summary>
        public void CreateList(out Tag[] list)
        {
            list = new Tag[0];
        }

        public void PutListItem(ref Tag[] list, Tag item)
        {
            list = (list ?? new Tag[0]).Concat(new[] { item }).ToArray();
        }

        /// <summary>A plane through a point with a normal, in the work part.</summary>
        public void CreatePlane(double[] origin, double[] normal, out Tag plane)
        {
            plane = Model.Add(UFModelTools.WorkPart, new Plane(UFModelTools.ToPoint(origin), new Vector3d(normal[0], normal[1], normal[2]))).Tag;
        }

        public void EditPlane(Tag plane, double[] origin, double[] normal)
        {
            var p = UFModelTools.Get<Plane>(plane);
            p.Origin = UFModelTools.ToPoint(origin);
            p.Normal = new Vector3d(normal[0], normal[1], normal[2]);
        }

        public void AskBodyFaces(Tag body, out Tag[] faces)
        {
            faces = UFModelTools.Get<Body>(body).GetFaces().Select(f => f.Tag).ToArray();
        }

        public void AskBodyEdges(Tag body, out Tag[] edges)
        {
            edges = UFModelTools.Get<Body>(body).StandInEdges.Select(e => e.Tag).ToArray();
        }

        public void AskFaceEdges(Tag face, out Tag[] edges)
        {
            edges = UFModelTools.Get<Face>(face).StandInEdges.Select(e => e.Tag).ToArray();
        }

        /// <summary>The faces that share an edge with the face.</summary>
        public void AskAdjacFaces(Tag face, out Tag[] faces)
        {
            var f = UFModelTools.Get<Face>(face);
            faces = f.StandInBody.StandInFaces.Where(o => o.StandInBox == f.StandInBox && o.StandInAxis != f.StandInAxis).Select(o => o.Tag).ToArray();
        }

        public void AskFaceBody(Tag face, out Tag body)
        {
            body = UFModelTools.Get<Face>(face).StandInBody.Tag;
        }

        /// <summary>A face's data: type 22 (planar), its centre, its outward normal, its box
        /// (min x, y, z, max x, y, z), radii 0 and normal direction 1.</summary>
        public void AskFaceData(Tag face, out int type, double[] point, double[] direction, double[] box, out double radius, out double radData, out int normDir)
        {
            var f = UFModelTools.Get<Face>(face);
            type = 22;
            UFModelTools.Fill(point, f.StandInCenter);
            var n = f.StandInNormal;
            direction[0] = n.X;
            direction[1] = n.Y;
            direction[2] = n.Z;
            var values = new[] { f.StandInMin.X, f.StandInMin.Y, f.StandInMin.Z, f.StandInMax.X, f.StandInMax.Y, f.StandInMax.Z };
            values.CopyTo(box, 0);
            radius = 0;
            radData = 0;
            normDir = 1;
        }

        /// <summary>The box of an object along the axes of a csys (Tag.Null: absolute): its lowest
        /// corner (absolute), the csys axes and the lengths along them.</summary>
        public void AskBoundingBoxExact(Tag obj, Tag csys, double[] minCorner, double[,] directions, double[] distances)
        {
            var o = UFModelTools.Get<NXObject>(obj);
            Point3d origin = new Point3d();
            var m = Matrix3x3.StandInIdentity;
            if (csys != Tag.Null)
            {
                var c = UFModelTools.Get<CoordinateSystem>(csys);
                origin = c.Origin;
                m = c.Orientation.Element;
            }

            var points = Extent(o);
            var toLocal = Affine.ToFrame(origin, m);
            var local = points.Select(toLocal.Apply).ToList();
            var min = local.Aggregate(Vec.Min);
            var max = local.Aggregate(Vec.Max);
            UFModelTools.Fill(minCorner, Affine.Round(Affine.FromFrame(origin, m).Apply(min)));
            var rows = UFModelTools.ToArray(m);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    directions[i, j] = rows[i * 3 + j];
                }
            }

            distances[0] = Affine.Round(max.X - min.X);
            distances[1] = Affine.Round(max.Y - min.Y);
            distances[2] = Affine.Round(max.Z - min.Z);
        }

        /// <summary>The points whose box is the object's box.</summary>
        private static List<Point3d> Extent(NXObject obj)
        {
            switch (obj)
            {
                case Body b:
                    return Corners(b.StandInMin, b.StandInMax);
                case Face f:
                    return Corners(f.StandInMin, f.StandInMax);
                case Edge e:
                    return new List<Point3d> { e.StandInStart, e.StandInEnd };
                case Curve c:
                    return new List<Point3d> { c.StandInStart, c.StandInEnd };
                case Point p:
                    return new List<Point3d> { p.Coordinates };
                case Assemblies.Component c:
                    var bodies = c.StandInOccurrences.OfType<Body>().ToList();
                    return bodies.Count == 0 ? throw new NXException("The component shows no body") : bodies.SelectMany(b => Corners(b.StandInMin, b.StandInMax)).ToList();
                default:
                    throw new NXException("The stand-in has no box for a " + obj.GetType().Name);
            }
        }

        private static List<Point3d> Corners(Point3d min, Point3d max)
        {
            var list = new List<Point3d>();
            for (int c = 0; c < 8; c++)
            {
                list.Add(new Point3d((c & 1) == 0 ? min.X : max.X, (c & 2) == 0 ? min.Y : max.Y, (c & 4) == 0 ? min.Z : max.Z));
            }

            return list;
        }

        private static List<Body> EdgeBodies(Tag[] edges)
        {
            return edges.Select(t => UFModelTools.Get<Edge>(t).StandInBody).Distinct().ToList();
        }

        private static BodyFeature NewBodyFeature(Part part, string type, Body body, params (string Key, string Value)[] parameters)
        {
            var feature = new BodyFeature();
            feature.StandInParameters["type"] = type;
            foreach (var p in parameters)
            {
                feature.StandInParameters[p.Key] = p.Value;
            }

            return Feature.StandInAdd(part, feature, true, body);
        }

        private static EditFeature NewEditFeature(string type, List<Body> bodies, params (string Key, string Value)[] parameters)
        {
            var feature = new EditFeature(type);
            foreach (var p in parameters)
            {
                feature.StandInParameters[p.Key] = p.Value;
            }

            var part = bodies.Select(b => b.OwningPart).FirstOrDefault(p => p != null) ?? UFModelTools.WorkPart;
            return Feature.StandInAdd(part, feature, false, bodies.ToArray());
        }
    }
}
