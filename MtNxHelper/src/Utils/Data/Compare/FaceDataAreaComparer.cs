/*
 * Orders FaceData by FaceArea, reversed for DESC. The first read of FaceArea may compute and cache
 * the area.
 */
using System;
using System.Collections.Generic;

namespace MtNxHelper.Utils.Data.Compare;

public class FaceDataAreaComparer : IComparer<FaceData>
{
    private MtEntity.SortTypeEnum _SortType = MtEntity.SortTypeEnum.ASC;

    public FaceDataAreaComparer(MtEntity.SortTypeEnum SortType)
    {
        _SortType = SortType;
    }

    public int Compare(FaceData? x, FaceData? y)
    {
        // Both arguments must be non-null, because FaceArea is read from each without a check.
        int num = x.FaceArea.CompareTo(y.FaceArea);
        if (_SortType == MtEntity.SortTypeEnum.DESC)
            num = -num;
        return num;
    }
}
