namespace MtEntity
{
    /// <summary>
    /// Sort order handed to the comparers. The comparers test ASC and DESC; the longer names are
    /// the same values under the names other callers use.
    /// </summary>
    public enum SortTypeEnum
    {
        ASC = 0,
        DESC = 1,
        Asc = ASC,
        Ascending = ASC,
        Descending = DESC,
        /// <summary>
        /// 按面积排序
        /// </summary>
        Area = 2,
        /// <summary>
        /// 按最高Z排序
        /// </summary>
        Maxz = 3,
        差序 = 4,
    }

    /// <summary>
    /// Which side of a face set sorts first.
    /// </summary>
    public enum SortDirectionTypeEnum
    {
        TopOrRight,
        BottomOrLeft,
        KAndM,
        MAndK,
        CenterOrFront,
        EdgeOrBack,
    }

    /// <summary>
    /// The box measure a box comparer orders by.
    /// </summary>
    public enum ComparerTypeEnum
    {
        WCS_X,
        WCS_Y,
        Distance,
        ALLMaxX,
        ALLMaxY,
        ALLMaxZ,
        ALLMinX,
        ALLMinY,
        ALLMinZ,
        WcsLength,
        WcsWidth,
        WcsHeight,
        WcsMinX,
        WcsMaxX,
        WcsMinY,
        WcsMaxY,
        WcsMinZ,
        WcsMaxZ,
    }
}
