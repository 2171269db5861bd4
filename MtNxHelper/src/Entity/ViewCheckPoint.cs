/*
 * Holds the data model and the orderings for check points, check pins and electrode geometry. A
 * ViewCheckPoint keeps coordinate arrays and mirrors them into inherited scalar fields. Setting
 * AbsPoint converts it to WCS, and setting WcsPoint or Direction copies three-element arrays into
 * X/Y/Z or I/J/K. Assigning CheckPin copies the pin's attribute values onto the point. The
 * IComparer classes sort by direction name, angle, coordinates, quadrant or ID, and each of them
 * puts null entries first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MtImsLibrary.Server;
using MtNxHelper.Utils;
using MtImsLibrary;
using NXOpen.Annotations;
using MtNxHelper.Utils.Data;

namespace MtNxHelper.Entity
{
    public class ViewCheckPoint : CheckPoint
    {
        double[] absPoint;
        double[] wcsPoint;
        double[] direction;

        /// <summary>
        /// Setting AbsPoint also derives WcsPoint through CalcTools.GetWCSPoint, which in turn
        /// updates X, Y and Z. Setting WcsPoint directly updates the scalars but leaves absPoint
        /// unchanged.
        /// </summary>
        public double[] AbsPoint
        {
            get { return absPoint; }
            set { absPoint = value; WcsPoint = CalcTools.GetWCSPoint(absPoint); }
        }

        public double[] WcsPoint
        {
            get { return wcsPoint; }
            // Only a three-element array updates X, Y and Z. An array of another length is stored
            // but leaves the scalars as they were, and a null value throws at the Length check.
            set
            {
                wcsPoint = value;
                if (wcsPoint.Length == 3)
                {
                    X = wcsPoint[0];
                    Y = wcsPoint[1];
                    Z = wcsPoint[2];
                }
            }
        }

        
        public double[] Direction
        {
            get { return direction; }
            // Same rule as WcsPoint, applied to the direction components I, J and K.
            set
            {
                direction = value;
                if (direction.Length == 3)
                {
                    I = direction[0];
                    J = direction[1];
                    K = direction[2];
                }
            }
        }
        public FaceData Face { get; set; }
        public NXOpen.Tag PointTag { get; set; }
        /// <summary>
        /// Pads PointId to at least three digits after a "P"; for example 7 gives "P007" and 1234
        /// gives "P1234".
        /// </summary>
        public string PointIDName { get => $"{"P"}{PointId:000}"; }
        public string PositionName
        {
            get
            {
                // Three decimals each, comma separated, formatted with the current culture; for
                // example X=1.5, Y=-2, Z=0.12345 gives "1.500,-2.000,0.123".
                return $"{X.ToString("f3")},{Y.ToString("f3")},{Z.ToString("f3")}";
            }
        }
        public string VectorName { get
            { 
                // Four decimals each; I=0, J=0, K=1 gives "0.0000,0.0000,1.0000".
                return $"{I.ToString("f4")},{J.ToString("f4")},{K.ToString("f4")}";
            } 
        }



        CheckPinData _checkPin;
        /// <summary>
        /// Assigning a pin copies its attribute values into the point's own fields at that moment.
        /// Later changes to the pin's attributes are not reflected until CheckPin is assigned
        /// again.
        /// </summary>
        public CheckPinData CheckPin { 
            get { return _checkPin; }
            set {
                _checkPin = value;
                ReadPinData();
            } 
        }

        private void ReadPinData()
        {
            // Assigning null clears the reference but keeps the pin values copied earlier.
            if (_checkPin == null)
                return;
            CheckHeadName = _checkPin.PinBodyAttribute.Check_Head_Name;
            CheckPinName = _checkPin.PinBodyAttribute.Check_Pin_Name;
            CheckPinI = _checkPin.PinBodyAttribute.Check_Pin_I;
            CheckPinJ = _checkPin.PinBodyAttribute.Check_Pin_J;
            CheckPinK = _checkPin.PinBodyAttribute.Check_Pin_K;
            CheckPinAngleA = _checkPin.PinBodyAttribute.Check_Pin_Angle_A;
            CheckPinAngleB = _checkPin.PinBodyAttribute.Check_Pin_Angle_B;
            CheckPinRadius = _checkPin.PinBodyAttribute.Check_Pin_Radius;



        }

        public LeaderSide Leader { get; set; }
        public double[] TextOriginPoint { get; set; }
    }

    public class CheckPinGroup
    {
        public string Main_Measuring_Needle_Name { get; set; }
        public CheckPinData MainCheckPin { get; set; }
        public Dictionary<string, List<CheckPinData>> CheckPins { get; set; } = new Dictionary<string, List<CheckPinData>>();
    }

    public class CheckPinData
    {
        /// <summary>
        /// Each instance takes its own UF session handle, which Show and Hide use.
        /// </summary>
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
        public CheckPinAttribute PinBodyAttribute { get; set; }
        public NXOpen.Body PinBody { get; set; }

        public NXOpen.Tag CheckPinSphereFaceTag { get; set; }
        public double[] CurSpherePoint { get; set; }
        /// <summary>
        /// Re-reads the sphere face's center point and radius and writes the radius, rounded to two
        /// decimals, into PinBodyAttribute, which must already be set; 2.004 becomes 2. With a null
        /// face tag, the old point and radius are kept.
        /// </summary>
        public void RestCenterPoint()
        {
            if (CheckPinSphereFaceTag != NXOpen.Tag.Null)
            {
                var face = new FaceData(CheckPinSphereFaceTag);
                CurSpherePoint = face.Point;
                PinBodyAttribute.Check_Pin_Radius = Math.Round(face.Radius,2);
            }
        }
        public void Show()
        {
            // Changing the layer status before unblanking lets a pin on an inactive layer become
            // visible; Hide reverses both steps. The status change applies to every object on that
            // layer.
            ufs.Layer.SetStatus(PinBody.Layer, NXOpen.UF.UFConstants.UF_LAYER_ACTIVE_LAYER);
            PinBody.Unblank();
        }
        public void Hide()
        {
            ufs.Layer.SetStatus(PinBody.Layer, NXOpen.UF.UFConstants.UF_LAYER_INACTIVE_LAYER);
            PinBody.Blank();
        }
    }

    public class CheckPinCompare : IComparer<CheckPinData>
    {
        /// <summary>
        /// Orders pins by ascending Check_Pin_Angle_A, so an angle of 30 sorts before 90; pins with
        /// equal angles compare as equal.
        /// </summary>
        public int Compare(CheckPinData x, CheckPinData y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            int result = x.PinBodyAttribute.Check_Pin_Angle_A.CompareTo(y.PinBodyAttribute.Check_Pin_Angle_A);
            return result;
        }
    }

    public class CheckPointDirTopCompare : IComparer<ViewCheckPoint>
    {
        /// <summary>
        /// Null points come first and points without a CheckPin go last. After that, the final
        /// negation makes the order descending by direction name, except that names both containing
        /// X, or both containing Y, sort ascending. Ties go to the larger Direction Z first, then
        /// to the higher WCS Z first. For example, with equal names and direction Z, WCS Z 10 sorts
        /// before 4.
        /// </summary>
        public int Compare(ViewCheckPoint x, ViewCheckPoint y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            if (x.CheckPin == null)
                return 1;
            if(y.CheckPin == null)
                return -1;
                    
            int result = 0;
            if ((x.DirectionName.Contains("X") && y.DirectionName.Contains("X")) || (x.DirectionName.Contains("Y") && y.DirectionName.Contains("Y")))
            {
                result = -x.DirectionName.CompareTo(y.DirectionName);

            }
            else
            {
                result = x.DirectionName.CompareTo(y.DirectionName);
            }
            if (result == 0)
                result = x.Direction[2].CompareTo(y.Direction[2]);

            if (result == 0)
                result = x.WcsPoint[2].CompareTo(y.WcsPoint[2]);



            return -result;
        }
    }

    public class NxPointZTopCompare : IComparer<NXOpen.Point>
    {
        public int Compare(NXOpen.Point x, NXOpen.Point y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            // Negated so that higher Z comes first: Z 5 sorts before Z 2.
            int result = x.Coordinates.Z.CompareTo(y.Coordinates.Z); 

            return -result;
        }
    }

    public class EleDatumPlanePointCompare : IComparer<ViewCheckPoint>
    {
        public int Compare(ViewCheckPoint x, ViewCheckPoint y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            // Points without a CheckPin go after those with one.
            if (x.CheckPin == null)
                return 1;
            if(y.CheckPin == null)
                return -1;

            var result = 0;

            // x's quadrant is tested before y's at each step, and the result is negated at the
            // end, which gives the order +X+Y, -X+Y, +X-Y, -X-Y. For example x=(3,2) yields 1,
            // negated to -1, so x sorts first. For x=(-1,4) and y=(2,-5), neither is in +X+Y, so
            // x's -X+Y case wins and x sorts first. A point with X or Y exactly 0 matches none of
            // its own cases.
            if(x.WcsPoint[1] > 0 && x.WcsPoint[0] > 0)
            {
                result = 1;
            }
            else if (y.WcsPoint[1] > 0 && y.WcsPoint[0] > 0)
            {
                result = -1;
            }
            else if (x.WcsPoint[1] > 0 && x.WcsPoint[0] < 0)
            {
                result = 1;
            }
            else if (y.WcsPoint[1] > 0 && y.WcsPoint[0] < 0)
            {
                result = -1;
            }
            else if (x.WcsPoint[1] < 0 && x.WcsPoint[0] > 0)
            {
                result = 1;
            }
            else if (y.WcsPoint[1] < 0 && y.WcsPoint[0] > 0)
            {
                result = -1;
            }
            else if (x.WcsPoint[1] < 0 && x.WcsPoint[0] < 0)
            {
                result = 1;
            }
            else if (y.WcsPoint[1] < 0 && y.WcsPoint[0] < 0)
            {
                result = -1;
            }
            else
                result = 0;

            return -result;
        }
    }

    public class CheckPointDirCompare : IComparer<ViewCheckPoint>
    {
        public int Compare(ViewCheckPoint x, ViewCheckPoint y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            int result = 0;
            // Names both containing X, or both containing Y, are ordered descending, and any other
            // pair ascending. Equal names are then ordered by ascending Y for X directions or
            // ascending X for Y directions, and finally by higher Z first.
            if ((x.DirectionName.Contains("X") && y.DirectionName.Contains("X")) || (x.DirectionName.Contains("Y") && y.DirectionName.Contains("Y")))
            {
                result = -x.DirectionName.CompareTo(y.DirectionName);

            }
            else
            {
                result = x.DirectionName.CompareTo(y.DirectionName);
            }
            if(result == 0)
            {
                if (x.DirectionName.Contains("X"))
                {
                    result = x.Y.CompareTo(y.Y);
                }
                else if (x.DirectionName.Contains("Y"))
                {
                    result = x.X.CompareTo(y.X);
                }

            }
            if (result == 0)
                result = -x.Z.CompareTo(y.Z);

            return result;
        }
    }

    public class CheckPointDirectionNameCompare : IComparer<ViewCheckPoint>
    {
        public int Compare(ViewCheckPoint x, ViewCheckPoint y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            // Sorts descending by direction name. Within X or -X, higher ABS Y comes first, then
            // higher ABS X. Within Y or -Y, higher ABS X comes first, then ABS Y. Within Z, higher
            // ABS Y comes first, then ABS X. Other names stay tied. For example, two X points at
            // ABS Y 5 and 3 sort the 5 first.
            int result = y.DirectionName.CompareTo(x.DirectionName);
            if (result == 0)
            {
                switch (x.DirectionName)
                {
                    case "X":
                    case "-X":
                        result = y.AbsPoint[1].CompareTo(x.AbsPoint[1]);
                        if(result == 0)
                        {
                            result = y.AbsPoint[0].CompareTo(x.AbsPoint[0]);
                        }
                        break;
                    case "Y":
                    case "-Y":
                        result = y.AbsPoint[0].CompareTo(x.AbsPoint[0]);
                        if (result == 0)
                        {
                            result = y.AbsPoint[1].CompareTo(x.AbsPoint[1]);
                        }
                        break;
                    case "Z":
                        result = y.AbsPoint[1].CompareTo(x.AbsPoint[1]);
                        if (result == 0)
                        {
                            result = y.AbsPoint[0].CompareTo(x.AbsPoint[0]);
                        }
                        break;
                    default:
                        break;
                }
                     
            }

            return result;
        }
    }

    public class CheckPointIdCompare : IComparer<ViewCheckPoint>
    {
        public int Compare(ViewCheckPoint x, ViewCheckPoint y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            return x.PointId.CompareTo(y.PointId);
        }
    }

    public struct Size3D
    {
        public float Length { get; set; }
        public float Height { get; set; }
        public float Width { get; set; }

        /// <summary>
        /// The parameters come as length, width, height, which differs from the order the
        /// properties are declared in, so width must be passed second.
        /// </summary>
        public Size3D(float langth, float width, float height)
        {
            Length = langth;
            Height = height;
            Width = width;
        }
    }

    public struct BlockSize
    {
        public double Length { get; set; }//X
        public double Width { get; set; }//Y
        public double Height { get; set; }//Z

        public BlockSize(double length, double width, double height)
        {
            Length = length;
            Width = width;
            Height = height;
        }
    }

    public class Electrode
    {
        public ElectrodeAttribute Attribute { get; set; }
        public NXOpen.Body BodyObject { get; set; }
        public NXOpen.Assemblies.Component ComponentObject { get; set; }

        public ElectrodeGraphicData GraphicData { get; set; }
    }

    public class ElectrodeGraphicData
    {
        public NXOpen.Tag Base_body_tag { get; set; }
        public NXOpen.Tag Base_Back_tag { get; set; }//base顶部
        public NXOpen.Tag Base_Plane_tag{ get; set; }

        public List<NXOpen.Tag> BaseSideFaces { get; set; } = new List<NXOpen.Tag>();

        public NXOpen.Tag Clamping_body_tag { get; set; }
        public NXOpen.Tag Clamping_BackFace_tag { get; set; }//夹紧块顶部 工件面

        /// <summary>
        /// Unlike BaseSideFaces, this list starts null and must be assigned before use.
        /// </summary>
        public List<NXOpen.Tag> ExtrudBodys { get; set; }

        public NXOpen.Tag BaseCenterPoint { get; set; }
        public NXOpen.Tag CutPlaneX { get; set; }
        public NXOpen.Tag CutPlaneY { get; set; }
        public NXOpen.Tag CutPlaneZ { get; set; }

        public NXOpen.Point3d BaseAbsPoint { get; set; }
        /// <summary>
        /// 底座左下角坐标
        /// </summary>
        public NXOpen.Point3d BaseLeftBottomAbsPoint { get; set; }
        public double[] ClampWcsp { get; set; }
        public double[] ClampAbsp { get; set; }
        public NXOpen.Point3d ClampAbsp3d { get; set; }

        public double[] EleCenterPoint { get; set; }
        public NXOpen.Point3d EleCenterPoint3d { get; set; }

        public bool BoxYAxisIsBig { get; set; }
    }

    public class EntityBase
    {
        public NXOpen.NXObject NXObject { get; set; }
    }
}
