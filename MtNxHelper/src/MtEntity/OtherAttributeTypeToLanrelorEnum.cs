namespace MtEntity
{
    /// <summary>
    /// Where the attributes of an electrode made by another tool come from.
    /// </summary>
    public enum OtherAttributeTypeToLanrelorEnum
    {
        None,
        QuickToAngle,
        QuickCam,
        DatasheetJiguang,
        Other,
    }

    /// <summary>
    /// How an electrode sits in its EDM fixture, as shown on the drawing.
    /// </summary>
    public enum EDMElectrodeFixtureDirectionEnum
    {
        Standard,
        LeftPlane,
        Big_Angle,
        Border,
    }
}
