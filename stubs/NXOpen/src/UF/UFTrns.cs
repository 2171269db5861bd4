// Stand-in for the NX host API: UF Trns (transform matrices, and moving or copying objects with
// them). A matrix array holds 12 values: three rows of (r0, r1, r2, t), so p' = R p + t.
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Trns: builds transforms and applies them to bodies, points and coordinate systems.</summary>
    public partial class UFTrns
    {
        public void CreateTranslationMatrix(double[] translation, double[] matrix)
        {
            Affine.Translation(UFMtx3.Vector(translation)).ToArray().CopyTo(matrix, 0);
        }

        /// <summary>A rotation by an angle in degrees about the axis through origin (right hand rule).</summary>
        public void CreateRotationMatrix(double[] origin, double[] direction, ref double angle, double[] matrix, out int status)
        {
            Affine.Rotation(UFModelTools.ToPoint(origin), UFMtx3.Vector(direction), angle).ToArray().CopyTo(matrix, 0);
            status = 0;
        }

        /// <summary>The transform that carries the reference csys onto the destination csys. Each csys is
        /// 9 values: origin, X direction, Y direction.</summary>
        public void CreateCsysMappingMatrix(double[] referenceCsys, double[] destinationCsys, double[] matrix, out int status)
        {
            Frame(referenceCsys).Inverse().Then(Frame(destinationCsys)).ToArray().CopyTo(matrix, 0);
            status = 0;
        }

        /// <summary>Moves (moveOrCopy 1) or copies (2) the objects by the transform. The moved objects
        /// or the copies go into copies, in order. destinationLayer 0 keeps each object's layer,
        /// -1 puts the results on the work layer, a layer number on that layer. Status 0 is success.</summary>
        public void TransformObjects(double[] matrix, Tag[] objects, ref int numberOfObjects, ref int moveOrCopy, ref int destinationLayer,
            ref int traceCurves, Tag[] copies, out Tag traceCurveGroup, out int status)
        {
            traceCurveGroup = Tag.Null;
            var transform = Affine.FromArray(matrix);
            int count = System.Math.Min(numberOfObjects, objects.Length);
            for (int i = 0; i < count; i++)
            {
                var obj = UFModelTools.Get<NXObject>(objects[i]);
                var result = moveOrCopy == 2 ? StandInCopy(obj) : obj;
                StandInTransform(result, transform, obj);
                if (result is DisplayableObject d && destinationLayer != 0)
                {
                    d.Layer = destinationLayer > 0 ? destinationLayer : UFModelTools.WorkPart.Layers.WorkLayer;
                }

                if (copies != null && i < copies.Length)
                {
                    copies[i] = result.Tag;
                }
            }

            status = 0;
        }

        /// <summary>Places an object where the transform takes the source: a body's boxes (each the box of
        /// its moved corners; the names, colours and attributes of its faces and edges go with them), a
        /// point, a coordinate system. The source is the object (or the original of a copy).</summary>
        internal static void StandInTransform(NXObject obj, Affine transform, NXObject source)
        {
            switch (obj)
            {
                case Body body:
                    var from = (Body)source;
                    var children = from.StandInChildren().Cast<DisplayableObject>().ToList();
                    var centres = children.Select(c => transform.Apply(Centre(c))).ToList();
                    var snapshot = children.Select(Properties.Of).ToList();
                    body.StandInSetBoxes(from.StandInBoxes.Select(b => BoxOps.Transform(b, transform)));
                    var targets = body.StandInChildren().Cast<DisplayableObject>().ToList();
                    var taken = new HashSet<DisplayableObject>();
                    for (int i = 0; i < children.Count; i++)
                    {
                        var kind = children[i].GetType();
                        var target = targets.Where(t => t.GetType() == kind && !taken.Contains(t))
                            .OrderBy(t => Vec.Distance(Centre(t), centres[i])).First();
                        taken.Add(target);
                        snapshot[i].To(target);
                    }

                    break;
                case Point point:
                    point.Coordinates = Affine.Round(transform.Apply(((Point)source).Coordinates));
                    break;
                case CoordinateSystem csys:
                    var c0 = (CoordinateSystem)source;
                    csys.Origin = Affine.Round(transform.Apply(c0.Origin));
                    csys.Orientation = new NXMatrix(transform.ApplyMatrix(c0.Orientation.Element));
                    break;
                default:
                    throw new NXException("The stand-in cannot transform a " + obj.GetType().Name);
            }
        }

        /// <summary>A copy of an object in the work part: same geometry, name, layer, colour,
        /// translucency and attributes.</summary>
        internal static NXObject StandInCopy(NXObject obj)
        {
            NXObject copy;
            switch (obj)
            {
                case Body _:
                    copy = new Body();
                    break;
                case Point _:
                    copy = new Point();
                    break;
                case CartesianCoordinateSystem _:
                    copy = new CartesianCoordinateSystem();
                    break;
                default:
                    throw new NXException("The stand-in cannot copy a " + obj.GetType().Name);
            }

            Properties.Of(obj).To(copy);
            return Model.Add(UFModelTools.WorkPart, copy);
        }

        private static Point3d Centre(DisplayableObject child)
        {
            return child is Face f ? f.StandInCenter : Vec.Mid(((Edge)child).StandInStart, ((Edge)child).StandInEnd);
        }

        private static Affine Frame(double[] csys)
        {
            return Affine.FromFrame(UFModelTools.ToPoint(csys), Affine.FromXY(new Vector3d(csys[3], csys[4], csys[5]), new Vector3d(csys[6], csys[7], csys[8])));
        }

        /// <summary>What goes with an object when it is moved or copied: name, own colour, layer,
        /// blank state, translucency and user attributes.</summary>
        private sealed class Properties
        {
            private string name;
            private int? color;
            private int? layer;
            private bool blanked;
            private int translucency;
            private List<StandInAttribute> attributes;

            public static Properties Of(NXObject obj)
            {
                var p = new Properties
                {
                    name = obj.Name,
                    attributes = obj.StandInAttributes.Select(a => new StandInAttribute { Title = a.Title, Category = a.Category, Type = a.Type, Value = a.Value }).ToList()
                };
                if (obj is DisplayableObject d)
                {
                    p.color = d.StandInOwnColor;
                    p.layer = d is Face || d is Edge ? (int?)null : d.Layer;
                    p.blanked = d.IsBlanked;
                    p.translucency = d.Translucency;
                }

                return p;
            }

            public void To(NXObject obj)
            {
                obj.SetName(name);
                obj.StandInAttributes.Clear();
                obj.StandInAttributes.AddRange(attributes);
                if (obj is DisplayableObject d)
                {
                    d.StandInOwnColor = color;
                    if (layer.HasValue)
                    {
                        d.Layer = layer.Value;
                    }

                    d.IsBlanked = blanked;
                    d.Translucency = translucency;
                }
            }
        }
    }
}
