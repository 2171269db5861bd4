// Stand-in for the NX host API: UF Drf (dimensions, ordinate origins and margins, images on
// drawing sheets), made as the drawing area's annotation objects.
using System.IO;
using System.Linq;
using NXOpen.Annotations;
using NXOpen.Drawings;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Drf: drafting annotations in the work part. Dimension types: 1 horizontal, 2 vertical.
    /// Appended text index 3 goes before the value, 4 after it. Object preference 3 is the number of
    /// decimal places.</summary>
    public partial class UFDrf
    {
        public enum AssocType
        {
            EndPoint = 1
        }

        /// <summary>An object a dimension is attached to, in a view.</summary>
        public struct Object
        {
            public Tag object_tag;
            public Tag object_view_tag;
            public AssocType object_assoc_type;
            public int object_assoc_modifier;
        }

        /// <summary>Lines of text appended to a dimension value.</summary>
        public struct AppendedText
        {
            public int index;
            public int num_lines;
            public string[] text;
        }

        public struct Text
        {
            public int lines_app_text;
            public AppendedText[] appended_text;
        }

        /// <summary>Makes the object the ordinate origin of its view.</summary>
        public void CreateOrdorigin(ref Object origin, int displayFlag, int marginFlag, double marginOffset, string name, out Tag ordorigin)
        {
            var obj = UFModelTools.Get<NXObject>(origin.object_tag);
            var view = View(origin.object_view_tag);
            var o = new OrdinateOrigin { StandInObject = obj, StandInPoint = Annotation.StandInPointOf(obj), StandInText = name ?? string.Empty };
            Annotation.StandInPlace(o, UFModelTools.WorkPart, view);
            o.AnnotationOrigin = view?.StandInToSheet(o.StandInPoint) ?? o.StandInPoint;
            ordorigin = o.Tag;
        }

        /// <summary>The line (two sheet points) that ordinate dimensions of one direction line up on.</summary>
        public void CreateOrdimargin(int marginType, Tag ordorigin, double[] point1, double[] point2, double offset, out Tag margin)
        {
            var origin = UFModelTools.Get<OrdinateOrigin>(ordorigin);
            var m = new OrdinateMargin
            {
                StandInHorizontal = marginType == 1,
                StandInOrigin = origin,
                StandInStart = UFModelTools.ToPoint(point1),
                StandInEnd = UFModelTools.ToPoint(point2)
            };
            Annotation.StandInPlace(m, UFModelTools.WorkPart, origin.StandInView);
            m.AnnotationOrigin = m.StandInStart;
            margin = m.Tag;
        }

        /// <summary>The distance of the object from the margin's ordinate origin, its text at the location.</summary>
        public void CreateOrdinateDim(Tag margin, int dimensionType, ref Object obj, double doglegAngle, double doglegDistance, ref Text text,
            int textPlacement, double[] location, out Tag dimension)
        {
            var m = UFModelTools.Get<OrdinateMargin>(margin);
            var dim = new OrdinateDimension { StandInMargin = m, StandInHorizontal = dimensionType == 1, StandInDoglegAngle = doglegAngle };
            dimension = Place(dim, location, text, obj).Tag;
        }

        public void CreateHorizontalDim(ref Object object1, ref Object object2, ref Text text, double[] location, out Tag dimension)
        {
            dimension = Place(new HorizontalDimension(), location, text, object1, object2).Tag;
        }

        public void CreateVerticalDim(ref Object object1, ref Object object2, ref Text text, double[] location, out Tag dimension)
        {
            dimension = Place(new VerticalDimension(), location, text, object1, object2).Tag;
        }

        /// <summary>Puts the picture of an image file on a sheet at a sheet point.</summary>
        public void CreateImageFromFile(string imageName, Tag drawingSheet, double[] origin, out Tag image)
        {
            var sheet = UFModelTools.Get<DrawingSheet>(drawingSheet);
            var picture = new DraftingImage
            {
                StandInFile = Path.GetFullPath(imageName),
                StandInData = File.ReadAllBytes(imageName),
                AnnotationOrigin = UFModelTools.ToPoint(origin)
            };
            sheet.StandInAddMember(picture);
            if (sheet.OwningPart is Part part)
            {
                picture.Layer = part.Layers.WorkLayer;
            }

            image = picture.Tag;
        }

        /// <summary>A dimension's preferences: mpi[3] is its number of decimal places.</summary>
        public void AskObjectPreferences(Tag obj, int[] mpi, double[] mpr, out string radiusValue, out string diameterValue)
        {
            mpi[3] = UFModelTools.Get<Dimension>(obj).StandInDecimals;
            radiusValue = "R";
            diameterValue = "\u00D8";
        }

        public void SetObjectPreferences(Tag obj, int[] mpi, double[] mpr, string radiusValue, string diameterValue)
        {
            var dim = UFModelTools.Get<Dimension>(obj);
            dim.StandInDecimals = mpi[3];
        }

        private static DraftingView View(Tag view)
        {
            return view == Tag.Null ? null : Model.Find(view) as DraftingView;
        }

        private static T Place<T>(T dim, double[] location, Text text, params Object[] objects) where T : Dimension
        {
            var view = objects.Select(o => View(o.object_view_tag)).FirstOrDefault(v => v != null);
            var associated = objects.Select(o => UFModelTools.Get<NXObject>(o.object_tag)).ToArray();
            dim.StandInAssociated = associated;
            dim.StandInPoints = associated.Select(Annotation.StandInPointOf).ToArray();
            var appended = text.appended_text ?? new AppendedText[0];
            dim.StandInTextBefore = appended.Take(text.lines_app_text).Where(a => a.index == 3).SelectMany(a => a.text ?? new string[0]).ToArray();
            dim.StandInTextAfter = appended.Take(text.lines_app_text).Where(a => a.index == 4).SelectMany(a => a.text ?? new string[0]).ToArray();
            Annotation.StandInPlace(dim, UFModelTools.WorkPart, view);
            dim.AnnotationOrigin = UFModelTools.ToPoint(location);
            dim.StandInMeasure();
            return dim;
        }
    }
}
