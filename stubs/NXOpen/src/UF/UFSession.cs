// Stand-in for the NX host API: the UF session (NXOpen.UF) and its sub-objects, the constants and
// the small value types the callers name. Plain work on the in-memory model of NXOpen.StandIn.
using NXOpen.StandIn;

namespace NXOpen.UF
{
    /// <summary>The one UF session: each property groups the functions of one UF module.</summary>
    public partial class UFSession : BaseSession
    {
        private static UFSession theUFSession;

        private UFSession()
        {
        }

        public UFAssem Assem { get; } = new UFAssem();

        public UFAttr Attr { get; } = new UFAttr();

        public UFCsys Csys { get; } = new UFCsys();

        public UFCurve Curve { get; } = new UFCurve();

        public UFCutter Cutter { get; } = new UFCutter();

        public UFDisp Disp { get; } = new UFDisp();

        public UFDraw Draw { get; } = new UFDraw();

        public UFDrf Drf { get; } = new UFDrf();

        public UFGroup Group { get; } = new UFGroup();

        public UFLayer Layer { get; } = new UFLayer();

        public UFModl Modl { get; } = new UFModl();

        public UFMtx3 Mtx3 { get; } = new UFMtx3();

        public UFObj Obj { get; } = new UFObj();

        public UFParam Param { get; } = new UFParam();

        public UFPart Part { get; } = new UFPart();

        public UFTrns Trns { get; } = new UFTrns();

        public UFUf UF { get; } = new UFUf();

        public UFUi Ui { get; } = new UFUi();

        public UFVec3 Vec3 { get; } = new UFVec3();

        public UFView View { get; } = new UFView();

        public UFWave Wave { get; } = new UFWave();

        public static UFSession GetUFSession()
        {
            return theUFSession ?? (theUFSession = new UFSession());
        }
    }

    /// <summary>The UF constants the callers name. Their values follow the callers: layer status 1 is
    /// the work layer, 2 selectable, 3 visible only, 4 hidden; blank status 1 blanks, 0 shows; a pick
    /// that ends with OK answers 5; a selection filter accepts with 1 and rejects with 0.</summary>
    public static class UFConstants
    {
        public const int UF_CSYS_ROOT_COORDS = 1;
        public const int UF_CSYS_WORK_COORDS = 2;
        public const int UF_CSYS_ROOT_WCS_COORDS = 3;

        public const int UF_LAYER_WORK_LAYER = 1;
        public const int UF_LAYER_ACTIVE_LAYER = 2;
        internal const int UF_LAYER_REFERENCE_LAYER = 3;
        public const int UF_LAYER_INACTIVE_LAYER = 4;

        public const int UF_OBJ_NOT_BLANKED = 0;
        public const int UF_OBJ_BLANKED = 1;

        public const int UF_DISP_UNHIGHLIGHT = 0;

        public const int UF_PART_METRIC = 1;

        public const int UF_UI_FROM_CUSTOM = 1;
        internal const int UF_UI_CANCEL = 2;
        public const int UF_UI_OK = 5;
        public const int UF_UI_SEL_SUCCESS = 0;
        public const int UF_UI_SEL_REJECT = 0;
        public const int UF_UI_SEL_ACCEPT = 1;

        public const int UF_point_type = 2;
        public const int UF_point_subtype = 0;
        public const int UF_line_type = 3;
        internal const int UF_coordinate_system_type = 45;
        internal const int UF_matrix_type = 55;
        internal const int UF_view_type = 60;
        public const int UF_component_type = 63;
        public const int UF_component_subtype = 1;
        internal const int UF_plane_type = 46;
        public const int UF_solid_type = 70;
        public const int UF_solid_body_subtype = 0;
        public const int UF_solid_face_subtype = 2;
        public const int UF_solid_edge_subtype = 3;
        public const int UF_solid_face_type = 71;
        public const int UF_solid_edge_type = 72;
        internal const int UF_feature_type = 205;
        internal const int UF_drawing_type = 62;
        internal const int UF_part_type = 1;
        internal const int UF_other_type = 200;
    }

    /// <summary>How a new feature combines with the body it touches; Nullsign makes a new body.</summary>
    public enum FeatureSigns
    {
        Nullsign = 0
    }

    /// <summary>The options of UF Part.Import. layer_mode 1 keeps the objects' own layers, 0 puts them
    /// on the work layer.</summary>
    public struct ImportPartModes
    {
        public int layer_mode;
    }
}
