// Stand-in for the NX host API: UF Part (new parts and importing a part file into the work part).
using System.Linq;
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>UF Part: parts of the session.</summary>
    public partial class UFPart
    {
        /// <summary>How loading the parts went.</summary>
        public struct LoadStatus
        {
        }

        /// <summary>Makes a new empty part (not yet saved); it becomes the displayed and the work part.</summary>
        public void New(string partName, int units, out Tag part)
        {
            var parts = Session.GetSession().Parts;
            var created = parts.StandInNew(partName);
            parts.SetDisplay(created, true, true, out _);
            part = created.Tag;
        }

        /// <summary>Copies the objects of a part file into the work part, placed by a matrix (9 values,
        /// rows X, Y, Z) at an origin and scaled. layer_mode 1 keeps the objects' layers, 0 puts them on
        /// the work layer. The stand-in makes no group of them: group is Tag.Null.</summary>
        public void Import(string fileName, ref ImportPartModes modes, double[] destCsys, double[] destPoint, double scale, out Tag group)
        {
            group = Tag.Null;
            var work = UFModelTools.WorkPart;
            var source = new Part(fileName);
            var before = source.StandInObjects.ToList();
            PartFile.Read(source, fileName);
            var imported = source.StandInObjects.Except(before).ToList();
            var place = Affine.FromFrame(UFModelTools.ToPoint(destPoint), UFModelTools.ToMatrix(destCsys));
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    place.R[i, j] *= scale;
                }
            }
            foreach (var obj in imported)
            {
                source.StandInObjects.Remove(obj);
                Model.Add(work, obj);
                if (obj is Body || obj is Point || obj is CoordinateSystem)
                {
                    UFTrns.StandInTransform(obj, place, obj);
                }

                if (modes.layer_mode == 0 && obj is DisplayableObject d)
                {
                    d.Layer = work.Layers.WorkLayer;
                }
            }

            Model.Forget(source);
        }
    }
}
