/*
 * A plain settings holder that the azimuth coordinates dialog reads and writes. The enum orders
 * must match the item order of the dialog's enumeration blocks, because values are cast straight
 * from their indexes.
 */
using MtNxHelper.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;

namespace MtNxHelper.ET.SetTheAzimuthCoordinates
{
    public class SetTheAzimuthCoordinatesData
    {
        public enum ModeEnum
        { 
            Easy,
            Complex,
        }
        public enum AxialEnum 
        { 
            XC,
            YC,
            ZC,
        }
        public TaggedObject[] ChooseBody = new NXOpen.TaggedObject[0];

        public ModeEnum Mode { get; set; }

        public bool KeepTheLastSelectedObject { get; set; }

        public bool MoveTheObjectToAbsoluteCoordinates { get; set; }

        public Point3d Manipulator { get; set; }

        public double RotationAngle { get; set; }

        public AxialEnum Axial { get; set; }
    }
}
