/*
 * Holds the settings for an electrode's EDM retract: the side direction, retract distance, retract
 * vector, the fixture, long pole and EDM head picks, plus orientations, boxes and body tag lists
 * used while building the electrode. Setting the direction recalculates the retract distance from
 * ShapeBox, so ShapeBox should be set first; setting ShapeBox afterwards does not recompute it.
 * GetOffsetPoint and GetSideDirectioin both read the current direction and distance, giving the
 * retract offset vector and its display label. The three name setters pass each pick to the owned
 * FixtureData as soon as it is assigned.
 */
using MtEntity;
using MtImsLibrary;
using MtNxHelper.Entity;
using MtNxHelper.Utils;
using MtNxHelper.Utils.Data;
using NXOpen;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeBase
{
    public class ElectrodeRetreatDirectionData
    {
        /// <summary>
        /// These backing fields keep whatever was assigned, including null or empty, and only the
        /// getters substitute "None".
        /// </summary>
        private string _FixtureName;
        private string _LongPoleName;
        private string _EDMHeadName;

        public Part PartASM { get; set; }

        public int EleLayer { get; set; }

        /// <summary>
        /// The initializer does not go through the property setter, so the starting distance stays
        /// 10 until a direction is assigned with ShapeBox present.
        /// </summary>
        private EDMSideDirectionEnum sideDirectionType = EDMSideDirectionEnum.YPositive;

        /// <summary>
        /// Setting the direction also resets the retract distance to the matching box size plus
        /// 0.5, but only once ShapeBox has been set.
        /// </summary>
        public EDMSideDirectionEnum SideDirectionType
        {
            get => sideDirectionType;
            set
            {
                sideDirectionType = value;
                if (ShapeBox == null)
                    return;
                // Each direction uses the box size along the axis it retracts on in
                // GetOffsetPoint: Z offsets use the height, X offsets the length and Y offsets the
                // width.
                switch (sideDirectionType)
                {
                    case EDMSideDirectionEnum.YPositive:
                    case EDMSideDirectionEnum.AllAround:
                        // For example a box 12 high gives a 12.5 retract distance.
                        ProcessingRetractDistance = ShapeBox.WcsHeight + 0.5;
                        break;
                    case EDMSideDirectionEnum.YNagetive:
                    case EDMSideDirectionEnum.XPositive:
                        ProcessingRetractDistance = ShapeBox.WcsLength + 0.5;
                        break;
                    case EDMSideDirectionEnum.XNagetive:
                    case EDMSideDirectionEnum.ZPositive:
                        ProcessingRetractDistance = ShapeBox.WcsWidth + 0.5;
                        break;
                    // Any enum value not listed above falls back to the height, as for a Z
                    // retract.
                    default:
                        ProcessingRetractDistance = ShapeBox.WcsHeight + 0.5;
                        break;
                }
            }
        }

        /// <summary>
        /// 10 is the distance used until a direction is set together with a shape box.
        /// </summary>
        public double ProcessingRetractDistance { get; set; } = 10;

        public bool IsPreviewDischargeRetractDirection { get; set; }

        /// <summary>
        /// Stored in WCS; Zvector3d converts it to and from absolute coordinates on every access.
        /// </summary>
        public double[] ZvectorWcs { get; set; } = new double[3] { 0, 0, 1 };

        public Vector3d Zvector3d
        {
            get
            {
                double[] abcDir = ZvectorWcs.WcsDirToAbsDir();
                return new Vector3d(abcDir[0], abcDir[1], abcDir[2]);
            }
            // The assigned vector is converted to WCS once and stored, so the getter converts it
            // back to absolute coordinates on each read.
            set { ZvectorWcs = new double[3] { value.X, value.Y, value.Z }.AbsDirToWcsDir(); }
        }

        public string FixtureName
        {
            // An empty name reads back as "None", while the stored value stays empty.
            get { return string.IsNullOrEmpty(_FixtureName) ? "None" : _FixtureName; }
            set
            {
                _FixtureName = value;
                // Setting a name also selects that item in FixtureData straight away.
                FixtureData.SelectFixture(_FixtureName);
            }
        }

        /// <summary>
        /// Follows the same pattern as FixtureName, forwarding the pick to
        /// FixtureData.SelectLongPole.
        /// </summary>
        public string LongPoleName
        {
            get { return string.IsNullOrEmpty(_LongPoleName) ? "None" : _LongPoleName; }
            set
            {
                _LongPoleName = value;
                FixtureData.SelectLongPole(_LongPoleName);
            }
        }

        /// <summary>
        /// Follows the same pattern as FixtureName, forwarding the pick to
        /// FixtureData.SelectEDMHead.
        /// </summary>
        public string EDMHeadName
        {
            get { return string.IsNullOrEmpty(_EDMHeadName) ? "None" : _EDMHeadName; }
            set
            {
                _EDMHeadName = value;
                FixtureData.SelectEDMHead(_EDMHeadName);
            }
        }


        /// <summary>
        /// A new Electrode exists from construction, so ElectrodeData is not null unless null is
        /// assigned.
        /// </summary>
        public Electrode ElectrodeData { get; set; } = new Electrode();

        public bool IsEDMDirection { get; set; } = false;

        public bool IsEDMDirectionInterfere { get; set; }

        public Point3d WorkP3 { get; set; }

        public Matrix3x3 WorkM3 { get; set; }

        public Matrix3x3 BaseM3 { get; set; }

        public DetailedBox ShapeBox { get; set; }

        public double BaseLength { get; set; }

        public double BaseWidth { get; set; }

        public double BaseHeight { get; set; }

        public DetailedBox EleMaxBox { get; set; }

        public double XC { get; set; }

        public double YC { get; set; }

        public double ZC { get; set; }

        /// <summary>
        /// FixtureData is get-only and created with this object, so the name setters always have an
        /// instance to forward to and it cannot be swapped out.
        /// </summary>
        public ElectrodeFixtureData FixtureData { get; } = new ElectrodeFixtureData();

        public double[] FixtureCentetPoint { get; set; }

        public Point3d FixturePoint { get; set; }

        /// <summary>
        /// Both tag lists start empty rather than null, so callers can add to them directly.
        /// </summary>
        public List<Tag> EleBodyTags { get; set; } = new List<Tag>();

        public List<Tag> SteelBodyTags { get; set; } = new List<Tag>();

        /// <summary>
        /// Offset of the retract in WCS for the current direction. The enum names do not match the
        /// axes used; the mapping below holds. Returns null for unlisted values.
        /// </summary>
        public double[] GetOffsetPoint()
        {
            // Stays null when the direction matches none of the cases, so callers receive null in
            // that case.
            double[] numArray = null;
            switch (SideDirectionType)
            {
                case EDMSideDirectionEnum.YPositive:
                    numArray = new double[3] { 0.0, 0.0, ProcessingRetractDistance };
                    break;
                case EDMSideDirectionEnum.YNagetive:
                    numArray = new double[3] { ProcessingRetractDistance, 0.0, 0.0 };
                    break;
                case EDMSideDirectionEnum.XPositive:
                    numArray = new double[3] { -ProcessingRetractDistance, 0.0, 0.0 };
                    break;
                case EDMSideDirectionEnum.XNagetive:
                    numArray = new double[3] { 0.0, ProcessingRetractDistance, 0.0 };
                    break;
                case EDMSideDirectionEnum.ZPositive:
                    numArray = new double[3] { 0.0, -ProcessingRetractDistance, 0.0 };
                    break;
                // The Z vector is scaled by the distance; for example vector 0,0,1 with distance
                // 12.5 gives 0,0,12.5. A vector that is not unit length also changes the offset
                // length.
                case EDMSideDirectionEnum.AllAround:
                    double[] zvectorWcs = ZvectorWcs;
                    numArray = new double[3]
                    {
                        ProcessingRetractDistance * zvectorWcs[0],
                        ProcessingRetractDistance * zvectorWcs[1],
                        ProcessingRetractDistance * zvectorWcs[2]
                    };
                    break;
            }
            return numArray;
        }

        /// <summary>
        /// The label follows the same mapping as GetOffsetPoint; unknown directions give an empty
        /// string.
        /// </summary>
        public string GetSideDirectioin(EDMSideDirectionEnum sideEdmDirection)
        {
            // Every listed case overwrites this value and the default case returns early, so the
            // initial "-Z" only matches the YPositive result.
            string str = "-Z";
            switch (sideEdmDirection)
            {
                case EDMSideDirectionEnum.YPositive:
                    str = "-Z";
                    break;
                case EDMSideDirectionEnum.YNagetive:
                    str = "-X";
                    break;
                case EDMSideDirectionEnum.XPositive:
                    str = "+X";
                    break;
                case EDMSideDirectionEnum.XNagetive:
                    str = "-Y";
                    break;
                case EDMSideDirectionEnum.ZPositive:
                    str = "+Y";
                    break;
                case EDMSideDirectionEnum.AllAround:
                    str = "XYZ";
                    break;
                default:
                    return "";
            }
            // The distance is shown with two decimals, so 12.5 appears as "12.50" in the resource
            // format string together with the axis label.
            return string.Format(ToolsRes.EDM_direction_Retract_distance, str, ProcessingRetractDistance.ToString("f2"));
        }
    }
}
