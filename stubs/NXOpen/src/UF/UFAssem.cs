// Stand-in for the NX host API: UF Assem (the work part, components and occurrences). An
// "instance" tag is the component's tag.
using System.IO;
using System.Linq;
using NXOpen.Assemblies;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Assem: places parts in parts. An orientation is given by its X and Y directions
    /// (the first 6 values of the array).</summary>
    public partial class UFAssem
    {
        public Tag AskWorkPart()
        {
            return UFModelTools.WorkPart.Tag;
        }

        /// <summary>Places a part file (loaded when it is not) in the parent part as a component.
        /// Layer -1 puts it on the parent's work layer.</summary>
        public void AddPartToAssembly(Tag parentPart, string partName, string refsetName, string instanceName, double[] origin, double[] csysMatrix,
            int layer, out Tag instance, out UFPart.LoadStatus status)
        {
            var parent = UFModelTools.Get<Part>(parentPart);
            var part = Session.GetSession().Parts.Open(partName, out _);
            var component = parent.ComponentAssembly.StandInAddComponent(part, part.FullPath, refsetName, instanceName, UFModelTools.ToPoint(origin), Orientation(csysMatrix), layer);
            instance = component.Tag;
            status = new UFPart.LoadStatus();
        }

        /// <summary>Makes a new part (not yet saved) of the objects, moved out of the parent part into
        /// the new part's coordinates, and places it in the parent at the origin and orientation.</summary>
        public void CreateComponentPart(Tag parentPart, string componentName, string refsetName, string instanceName, int units, int layer,
            double[] origin, double[] csysMatrix, int numberOfObjects, Tag[] objects, out Tag instance)
        {
            var parent = UFModelTools.Get<Part>(parentPart);
            var child = Session.GetSession().Parts.StandInNew(string.IsNullOrEmpty(instanceName) ? componentName : instanceName);
            var o = UFModelTools.ToPoint(origin);
            var m = Orientation(csysMatrix);
            var toChild = Affine.ToFrame(o, m);
            var ufModl = new UFModl();
            foreach (var tag in objects.Take(numberOfObjects))
            {
                var obj = UFModelTools.Get<NXObject>(tag);
                if (obj is Body)
                {
                    ufModl.DeleteBodyParms(new[] { tag });
                }

                obj.OwningPart?.StandInObjects.Remove(obj);
                Model.Add(child, obj);
                if (obj is Body || obj is Point || obj is CoordinateSystem)
                {
                    UFTrns.StandInTransform(obj, toChild, obj);
                }
            }

            var component = parent.ComponentAssembly.StandInAddComponent(child, child.FullPath, refsetName, componentName, o, m, layer);
            instance = component.Tag;
        }

        /// <summary>The part an instance (component) places.</summary>
        public Tag AskChildOfInstance(Tag instance)
        {
            return UFModelTools.Get<Component>(instance).StandInPart?.Tag ?? Tag.Null;
        }

        /// <summary>The occurrence of an object of the component's part in the component, or Tag.Null.</summary>
        public Tag FindOccurrence(Tag partOccurrence, Tag obj)
        {
            var component = UFModelTools.Get<Component>(partOccurrence);
            return component.FindOccurrence(UFModelTools.Get<NXObject>(obj))?.Tag ?? Tag.Null;
        }

        private static Matrix3x3 Orientation(double[] csysMatrix)
        {
            return Affine.FromXY(new Vector3d(csysMatrix[0], csysMatrix[1], csysMatrix[2]), new Vector3d(csysMatrix[3], csysMatrix[4], csysMatrix[5]));
        }
    }
}
