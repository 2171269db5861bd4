namespace MtEntity.CAM
{
    /// <summary>
    /// Kinds of cutting tools that the tool dialogs can create in NX. The names are written to
    /// the tool library files and spreadsheets, so they are also the keys read back.
    /// </summary>
    public enum ToolTypeEnum
    {
        Mill,
        ChamferMill,
        BallMill,
        SphericalMill,
        TCutter,
        Thread,
        DovetailMill,
        StdDrill,
        SpotDrill,
        CenterDrill,
        Remamer,
        Tap,
    }
}
