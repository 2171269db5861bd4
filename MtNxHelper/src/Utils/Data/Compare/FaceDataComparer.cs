/*
 * Orders faces by the Z coordinate of their WCS point and then by area. The whole result is
 * negated for DESC. Ascending is used when the parameterless constructor is chosen.
 */
using MtEntity;
using System;
using System.Collections.Generic;

namespace MtNxHelper.Utils.Data.Compare;

public class FaceDataComparer : IComparer<FaceData>
{
    private MtEntity.SortTypeEnum _SortType = MtEntity.SortTypeEnum.ASC;

    public FaceDataComparer()
    {
    }

    public FaceDataComparer(MtEntity.SortTypeEnum SortType)
    {
        _SortType = SortType;
    }

    public int Compare(FaceData? x, FaceData? y)
    {
        // WcsPoint[2] is the face point's Z in the WCS as mapped by FaceData.Initrial, compared
        // exactly without rounding.
        int result = x.WcsPoint[2].CompareTo(y.WcsPoint[2]);

        if (result == 0)
        {
            // Reading FaceArea may trigger the area calculation for a face not yet measured.
            result = x.FaceArea.CompareTo(y.FaceArea);
        }

        if (_SortType == MtEntity.SortTypeEnum.DESC)
        {
            result = -result;
        }

        return result;
    }
}
