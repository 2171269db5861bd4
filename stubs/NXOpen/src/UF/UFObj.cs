// Stand-in for the NX host API: UF Obj (names, layers, colours, blank state, deletion, object
// types, cycling a part's objects) on the in-memory model.
using System.Collections.Generic;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Obj: reads and changes the objects named by tag.</summary>
    public partial class UFObj
    {
        /// <summary>Display properties of a temporary display (the stand-in draws nothing).</summary>
        public struct DispProps
        {
        }

        public void SetName(Tag objectTag, string name)
        {
            UFModelTools.Get<NXObject>(objectTag).SetName(name);
        }

        public void DeleteName(Tag objectTag)
        {
            UFModelTools.Get<NXObject>(objectTag).SetName(string.Empty);
        }

        public void SetLayer(Tag objectTag, int layer)
        {
            UFModelTools.Get<DisplayableObject>(objectTag).Layer = layer;
        }

        public void SetColor(Tag objectTag, int color)
        {
            UFModelTools.Get<DisplayableObject>(objectTag).Color = color;
        }

        public void SetTranslucency(Tag objectTag, int translucency)
        {
            UFModelTools.Get<DisplayableObject>(objectTag).Translucency = translucency;
        }

        public void AskTranslucency(Tag objectTag, out int translucency)
        {
            translucency = UFModelTools.Get<DisplayableObject>(objectTag).Translucency;
        }

        /// <summary>Status UF_OBJ_BLANKED (1) blanks the object, UF_OBJ_NOT_BLANKED (0) shows it.</summary>
        public void SetBlankStatus(Tag objectTag, int status)
        {
            UFModelTools.Get<DisplayableObject>(objectTag).IsBlanked = status == UFConstants.UF_OBJ_BLANKED;
        }

        /// <summary>Deletes the object (and what it owns) from its part: a feature with what it made, a
        /// component out of its assembly.</summary>
        public void DeleteObject(Tag objectTag)
        {
            switch (UFModelTools.Get<NXObject>(objectTag))
            {
                case Features.Feature feature:
                    feature.StandInDelete();
                    break;
                case Assemblies.Component component when component.DirectOwner != null:
                    component.DirectOwner.RemoveComponent(component);
                    break;
                case NXObject obj:
                    Model.Delete(obj);
                    break;
            }
        }

        public void AskTypeAndSubtype(Tag objectTag, out int type, out int subtype)
        {
            StandInType(UFModelTools.Get<TaggedObject>(objectTag), out type, out subtype);
        }

        /// <summary>The next object of the type in the part after the given one (Tag.Null starts,
        /// Tag.Null at the end). A solid type cycles bodies with their faces and edges.</summary>
        public void CycleObjsInPart1(Tag partTag, int type, ref Tag objectTag)
        {
            var part = UFModelTools.Get<BasePart>(partTag);
            var all = new List<NXObject>();
            foreach (var obj in part.StandInObjects.ToList())
            {
                all.Add(obj);
                all.AddRange(obj.StandInChildren());
            }

            var ofType = all.Where(o =>
            {
                StandInType(o, out int t, out int s);
                return t == type;
            }).ToList();
            var current = objectTag;
            int index = current == Tag.Null ? -1 : ofType.FindIndex(o => o.Tag == current);
            objectTag = index + 1 < ofType.Count ? ofType[index + 1].Tag : Tag.Null;
        }

        /// <summary>The UF type and subtype of an object (see UFConstants).</summary>
        internal static void StandInType(TaggedObject obj, out int type, out int subtype)
        {
            subtype = 0;
            switch (obj)
            {
                case Body _:
                    type = UFConstants.UF_solid_type;
                    subtype = UFConstants.UF_solid_body_subtype;
                    break;
                case Face _:
                    type = UFConstants.UF_solid_type;
                    subtype = UFConstants.UF_solid_face_subtype;
                    break;
                case Edge _:
                    type = UFConstants.UF_solid_type;
                    subtype = UFConstants.UF_solid_edge_subtype;
                    break;
                case Point _:
                    type = UFConstants.UF_point_type;
                    break;
                case Line _:
                    type = UFConstants.UF_line_type;
                    break;
                case Assemblies.Component _:
                    type = UFConstants.UF_component_type;
                    subtype = UFConstants.UF_component_subtype;
                    break;
                case Plane _:
                case DatumPlane _:
                    type = UFConstants.UF_plane_type;
                    break;
                case Drawings.DrawingSheet _:
                    type = UFConstants.UF_drawing_type;
                    break;
                case CoordinateSystem _:
                    type = UFConstants.UF_coordinate_system_type;
                    break;
                case NXMatrix _:
                    type = UFConstants.UF_matrix_type;
                    break;
                case View _:
                    type = UFConstants.UF_view_type;
                    break;
                case Features.Feature _:
                    type = UFConstants.UF_feature_type;
                    break;
                case BasePart _:
                    type = UFConstants.UF_part_type;
                    break;
                default:
                    type = UFConstants.UF_other_type;
                    break;
            }
        }
    }
}
