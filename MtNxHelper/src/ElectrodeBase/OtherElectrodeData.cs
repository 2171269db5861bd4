/*
 * One row of the electrode list: a picked body plus same-named bodies from its layer, and the
 * frame conversion will use. ElectrodeBodys[0] is the body kept after conversion, and
 * NonExistAttribute or Converted keeps a record out of ToConvert.
 */
using System.Collections.Generic;
using NXOpen;

namespace MtNxHelper.ElectrodeBase
{
    public class OtherElectrodeData
    {
        public string BodyName { get; set; }
        public int BodyLayer { get; set; }
        public string WcsName { get; set; }
        public Point3d WorkPoint3d { get; set; }
        public Matrix3x3 WorkMM3X3 { get; set; }
        public CartesianCoordinateSystem WorkCoordinate { get; set; }
        public List<Body> ElectrodeBodys { get; set; }
        public bool NonExistAttribute { get; set; } = false;
        public bool Converted { get; set; } = false;
        public string Information { get; set; } = string.Empty;
        public OtherElectrodeData()
        {
            ElectrodeBodys = new List<Body>();
        }
    }
}
