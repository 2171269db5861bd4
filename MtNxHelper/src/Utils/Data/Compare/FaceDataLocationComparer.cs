/*
 * Orders faces by one component of their WCS direction vector, chosen through
 * SortDirectionTypeEnum. TopOrRight and BottomOrLeft use X, KAndM and MAndK use Y, and
 * CenterOrFront and EdgeOrBack use Z. In each pair one variant negates the result. The components
 * were rounded to 7 decimals when computed, so nearly identical directions compare equal.
 */
using System;
using System.Collections.Generic;

namespace MtNxHelper.Utils.Data.Compare;

public class FaceDataLocationComparer : IComparer<FaceData>
{
    /// <summary>
    /// The parameterless constructor leaves this at the enum's zero value.
    /// </summary>
    private MtEntity.SortDirectionTypeEnum SortDirectionType;

    public FaceDataLocationComparer()
    {
    }

    public FaceDataLocationComparer(MtEntity.SortDirectionTypeEnum sortDirectionType)
    {
        SortDirectionType = sortDirectionType;
    }

    public int Compare(FaceData? x, FaceData? y)
    {
        int result = 0;
        switch (SortDirectionType)
        {
            case MtEntity.SortDirectionTypeEnum.TopOrRight:
                // Ascending X component, so a direction with X = -1 sorts before one with X = 1.
                result = x.WcsDirection[0].CompareTo(y.WcsDirection[0]);
                break;

            case MtEntity.SortDirectionTypeEnum.BottomOrLeft:
                result = x.WcsDirection[0].CompareTo(y.WcsDirection[0]);
                result = -result;
                break;

            case MtEntity.SortDirectionTypeEnum.KAndM:
                result = x.WcsDirection[1].CompareTo(y.WcsDirection[1]);
                break;

            case MtEntity.SortDirectionTypeEnum.MAndK:
                result = x.WcsDirection[1].CompareTo(y.WcsDirection[1]);
                result = -result;
                break;

            case MtEntity.SortDirectionTypeEnum.CenterOrFront:
                // This pair is reversed relative to the others: CenterOrFront negates, putting the
                // largest Z component first, and EdgeOrBack is ascending.
                result = x.WcsDirection[2].CompareTo(y.WcsDirection[2]);
                result = -result;
                break;

            case MtEntity.SortDirectionTypeEnum.EdgeOrBack:
                result = x.WcsDirection[2].CompareTo(y.WcsDirection[2]);
                break;
        }

        // An enum value matching no case returns 0, leaving every pair equal.
        return result;
    }
}
