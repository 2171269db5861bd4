// Stand-in for the NX host API: the block types a dialog file names (one class per dlx "type").
// Each keeps its values in the block's property store under the names the PropertyList uses.
using System;
using System.Globalization;
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.BlockStyler
{
    public partial class DoubleBlock : UIBlock
    {
        public double Value
        {
            get => GetProperties().GetDouble("Value");
            set => StandInProperties["Value"] = value;
        }

        public override void StandInSetDefault(string text)
        {
            Value = double.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    public partial class IntegerBlock : UIBlock
    {
        public int Value
        {
            get => GetProperties().GetInteger("Value");
            set => StandInProperties["Value"] = value;
        }

        public override void StandInSetDefault(string text)
        {
            Value = int.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    public partial class LinearDimension : UIBlock
    {
        public double Value
        {
            get => GetProperties().GetDouble("Value");
            set => StandInProperties["Value"] = value;
        }

        public Point3d HandleOrigin { get; set; }

        public Vector3d HandleOrientation { get; set; }

        public bool ShowHandle { get; set; }

        public bool ShowFocusHandle { get; set; }

        public override void StandInSetDefault(string text)
        {
            Value = double.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>"Value" and "WideValue" are one text.</summary>
    public partial class StringBlock : UIBlock
    {
        public string Value
        {
            get => GetProperties().GetString("Value");
            set => StandInProperties["Value"] = value;
        }
    }

    public partial class MultilineString : UIBlock
    {
        public override void StandInSetDefault(string text)
        {
            StandInProperties["Value"] = text.Split(new[] { "\\n" }, StringSplitOptions.None);
        }
    }

    public partial class Toggle : UIBlock
    {
        public bool Value
        {
            get => GetProperties().GetLogical("Value");
            set => StandInProperties["Value"] = value;
        }

        public override void StandInSetDefault(string text)
        {
            Value = text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>Members in "ValueMembers", the chosen index in "Value". An answer names a member or its index.</summary>
    public partial class Enumeration : UIBlock
    {
        public override void StandInSetDefault(string text)
        {
            int i = Array.IndexOf(GetProperties().GetEnumMembers("Value"), text);
            if (i < 0 && !int.TryParse(text, out i))
            {
                throw new NXException($"Enumeration {Name} has no member {text}");
            }

            StandInProperties["Value"] = i;
        }
    }

    /// <summary>Items in "ListItems"; an answer selects the items it names (';'-separated).</summary>
    public partial class ListBox : UIBlock
    {
        public override void StandInSetDefault(string text)
        {
            var items = GetProperties().GetStrings("ListItems");
            var chosen = text.Split(';').Select(t => t.Trim()).Where(t => t.Length > 0).ToArray();
            StandInProperties["SelectedItemStrings"] = chosen;
            StandInProperties["SelectedItems"] = chosen.Select(c => Array.IndexOf(items, c)).ToArray();
        }
    }

    public partial class Label : UIBlock
    {
        public override bool StandInAnswer(string text)
        {
            return false;
        }
    }

    /// <summary>An answer "click" presses the button (update_cb).</summary>
    public partial class Button : UIBlock
    {
        public override void StandInSetDefault(string text)
        {
        }
    }

    public partial class Group : UIBlock
    {
    }

    public partial class ScrolledWindow : UIBlock
    {
    }

    public partial class Separator : UIBlock
    {
    }

    public partial class Table : UIBlock
    {
    }

    public partial class DrawingArea : UIBlock
    {
    }

    /// <summary>The chosen page in "ActivePage".</summary>
    public partial class TabControl : UIBlock
    {
        public override void StandInSetDefault(string text)
        {
            StandInProperties["ActivePage"] = int.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The colour in "Value" as an integer vector.</summary>
    public partial class ObjectColorPicker : UIBlock
    {
        public int[] GetValue()
        {
            return GetProperties().GetIntegerVector("Value");
        }

        public override void StandInSetDefault(string text)
        {
            GetProperties().SetIntegerVector("Value", new[] { int.Parse(text, CultureInfo.InvariantCulture) });
        }
    }

    public partial class LayerBlock : UIBlock
    {
        public int LayerValue
        {
            get => GetProperties().GetInteger("LayerValue");
            set => StandInProperties["LayerValue"] = value;
        }

        public int LayerOption
        {
            get => GetProperties().GetInteger("LayerOption");
            set => StandInProperties["LayerOption"] = value;
        }

        public override void StandInSetDefault(string text)
        {
            LayerValue = int.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The chosen folder in "Path".</summary>
    public partial class FolderSelection : UIBlock
    {
        public override void StandInSetDefault(string text)
        {
            StandInProperties["Path"] = text;
        }
    }

    /// <summary>A block that selects objects: "SelectedObjects". An answer names the objects
    /// (comma-separated names or #tags); each goes through the dialog's filter first. The select,
    /// face and body collector blocks share it.</summary>
    public abstract partial class StandInSelectionBlock : UIBlock
    {
        public TaggedObject[] GetSelectedObjects()
        {
            return GetProperties().GetTaggedObjectVector("SelectedObjects");
        }

        public void SetSelectedObjects(TaggedObject[] objects)
        {
            GetProperties().SetTaggedObjectVector("SelectedObjects", objects);
        }

        public override void StandInSetDefault(string text)
        {
            SetSelectedObjects(StandInDialog.StandInFilter(this, Answers.Objects(text)));
        }
    }

    public partial class SelectObject : StandInSelectionBlock
    {
        public bool PointOverlay { get; set; }

        /// <summary>
        /// The action argument is ignored in this stub, and only the masks are stored under
        /// "SelectionFilter". In NX, the action decides how the masks combine with the block's
        /// current selection filter, for example by clearing it first or by adding to it.
        /// </summary>
        public void SetSelectionFilter(Selection.SelectionAction action, Selection.MaskTriple[] masks)
        {
            StandInProperties["SelectionFilter"] = masks;
        }
    }

    public partial class FaceCollector : StandInSelectionBlock
    {
    }

    public partial class BodyCollector : StandInSelectionBlock
    {
    }

    /// <summary>A plane (SelectedObjects): as in NX, the block hands on a Plane, made from the answer
    /// "x,y,z,i,j,k" (origin and normal) or from the plane, datum plane or face it names.</summary>
    public partial class SpecifyPlane : UIBlock
    {
        public TaggedObject[] GetSelectedObjects()
        {
            return GetProperties().GetTaggedObjectVector("SelectedObjects");
        }

        public override void StandInSetDefault(string text)
        {
            var objects = text.Split(',').Length == 6 ? new TaggedObject[0] : Answers.Objects(text);
            var plane = objects.FirstOrDefault() as Plane ?? new Plane();
            if (objects.Length == 0)
            {
                var d = Answers.Numbers(text, 6);
                plane = new Plane(new Point3d(d[0], d[1], d[2]), new Vector3d(d[3], d[4], d[5]));
            }
            else if (!(objects[0] is Plane))
            {
                plane.SetGeometry(new[] { (NXObject)objects[0] });
                plane.Evaluate();
            }

            plane.StandInOwner = Session.GetSession().Parts.Work;
            GetProperties().SetTaggedObjectVector("SelectedObjects", StandInDialog.StandInFilter(this, new TaggedObject[] { plane }));
        }
    }

    /// <summary>A point: "Point", and the point object in SelectedObjects. An answer is x,y,z
    /// (a new point object at it) or the name of a point.</summary>
    public partial class SpecifyPoint : UIBlock
    {
        public Point3d Point
        {
            get => GetProperties().GetPoint("Point");
            set => StandInProperties["Point"] = value;
        }

        public TaggedObject[] GetSelectedObjects()
        {
            return GetProperties().GetTaggedObjectVector("SelectedObjects");
        }

        public void SetSelectedObjects(TaggedObject[] objects)
        {
            GetProperties().SetTaggedObjectVector("SelectedObjects", objects);
            if (objects != null && objects.Length > 0 && objects[0] is Point p)
            {
                Point = p.Coordinates;
            }
        }

        public override void StandInSetDefault(string text)
        {
            TaggedObject[] objects;
            if (text.Split(',').Length == 3 && text.Split(',').All(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
            {
                var point = new Point { Coordinates = Answers.ParsePoint(text) };
                point.StandInOwner = Session.GetSession().Parts.Work;
                objects = new TaggedObject[] { point };
            }
            else
            {
                objects = Answers.Objects(text);
            }

            SetSelectedObjects(StandInDialog.StandInFilter(this, objects));
        }
    }

    /// <summary>A direction: "Vector"; an answer is x,y,z.</summary>
    public partial class SpecifyVector : UIBlock
    {
        public Vector3d Vector
        {
            get => GetProperties().GetVector("Vector");
            set => StandInProperties["Vector"] = value;
        }

        public override void StandInSetDefault(string text)
        {
            Vector = Answers.ParseVector(text);
        }
    }

    /// <summary>An orientation: origin and X/Y axes; an answer is ox,oy,oz,xx,xy,xz,yx,yy,yz.</summary>
    public partial class SpecifyOrientation : UIBlock
    {
        public Point3d Origin { get; set; }

        public Vector3d XAxis { get; set; } = new Vector3d(1, 0, 0);

        public Vector3d YAxis { get; set; } = new Vector3d(0, 1, 0);

        public override void StandInSetDefault(string text)
        {
            var d = Answers.Numbers(text, 9);
            Origin = new Point3d(d[0], d[1], d[2]);
            if (text.Split(',').Length >= 9)
            {
                XAxis = new Vector3d(d[3], d[4], d[5]);
                YAxis = new Vector3d(d[6], d[7], d[8]);
            }
        }
    }
}
