namespace MtEntity.UI
{
    /// <summary>
    /// Titles of the attributes written on electrode bodies.
    /// </summary>
    public enum AttributTypeEnum
    {
        Object_Type,
    }

    /// <summary>
    /// Titles of the attributes that mark the helper bodies and faces of an electrode base.
    /// </summary>
    public enum DatumAttributTypeEnum
    {
        Contact,
        ClampingBlock,
        CuttingBody,
    }

    /// <summary>
    /// Base face that carries the engraved electrode number.
    /// </summary>
    public enum ElectrodeBaseCarveFaceEnum
    {
        BaseBackFace,
        BaseSideFace,
    }
}
