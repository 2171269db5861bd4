namespace MtEntity
{
    /// <summary>
    /// Roles of electrode faces. Each name is also the title of the face attribute that marks the
    /// role, so the names must stay as they are.
    /// </summary>
    public enum DatumFaceEnum
    {
        AlongWireFace,
        AlongWireLongFaceSequence,
        NotAlongWireBackFace,
        NotAlongWireFrontFace,
        NotAlongWireLeftFace,
        NotAlongWireRightFace,
        NotAlongWireExtraFace1,
        NotAlongWireExtraFace2,
        DatumFace,
        Plane_1Coordinate,
        Plane_2Dcoordinate,
        Plane_2Dcoordinate_Minus,
        Radius_Cylinder,
        Base_Cylinder,
        Radius_SideClampY,
        Base_SideClampY,
        SideHeight,
        ChamferRadius,
        Axis_Base,
        背主基准,
        副基准1_H,
        副基准2_L,
        副基准3_H,
        副基准4_L,
        DatumPlanFlag,
        DatumSideFlag,
        ZDirPlanningFlag,
        MinusZDirPlanningFlag,
        CylinderFaceFlag,
        DatumChamferFlag,
        DatumFaceF,
        DatumFaceS,
        DimensionFaceL,
        DimensionFaceW,
        DimensionFaceH,
        CenterDatumFaceL,
        Benchmark,
        DatumPlane,
        ReferenceFace,
        X_POSITIVE,
        X_NEGATIVE,
        Y_POSITIVE,
        Y_NEGATIVE,
        Z_NEGATIVE,
    }
}
