/*
 * Sorts DimensionObject items by the coordinates of their Object1 point. Each coordinate is
 * rounded to three decimals before comparing, so values that differ only past the third decimal
 * count as equal. CoordinateComparer compares X then Y, or Y then X, and each axis reverses its
 * own order when its direction is DESC. CoordinateZComparer compares Z only, with a single
 * direction.
 */
using System;
using System.Collections.Generic;

namespace MtNxHelper.ElectrodeDrawing
{
    public class CoordinateComparer : IComparer<DimensionObject>
    {
        private SortingTypeEnum OrderType;
        private SortingDirectionEnum XSortingDirection;
        private SortingDirectionEnum YSortingDirection;
        public CoordinateComparer(SortingTypeEnum orderType,SortingDirectionEnum xSortingDirection, SortingDirectionEnum ySortingDirection)
        {
            OrderType = orderType;
            XSortingDirection = xSortingDirection;
            YSortingDirection = ySortingDirection;
        }

        /// <summary>
        /// Any sort type other than X takes the Y-first branch. A tie on the first axis is broken
        /// by the second axis using that second axis's own direction. For example, with X first and
        /// Y DESC, points (1.0001, 2) and (1.0002, 5) both round to X 1.000. Y then gives -1, which
        /// is negated to 1, so a sorts after b.
        /// </summary>
        public int Compare(DimensionObject a, DimensionObject b)
        {
            if (this.OrderType == SortingTypeEnum.X)
            {
                int result = Math.Round(a.Object1.X, 3).CompareTo(Math.Round(b.Object1.X, 3));
                if (result == 0)
                {
                    result = Math.Round(a.Object1.Y, 3).CompareTo(Math.Round(b.Object1.Y, 3));
                    if (this.YSortingDirection == SortingDirectionEnum.DESC)
                    {
                        return -result;
                    }
                    else return result;
                }
                else if (this.XSortingDirection == SortingDirectionEnum.DESC)
                {
                    return -result;
                }
                else return result;
            }
            else
            {
                // This mirrors the X branch with the axes swapped: Y is compared first and X
                // breaks ties.
                int result = Math.Round(a.Object1.Y, 3).CompareTo(Math.Round(b.Object1.Y, 3));
                if (result == 0)
                {
                    result = Math.Round(a.Object1.X, 3).CompareTo(Math.Round(b.Object1.X, 3));
                    if (this.XSortingDirection == SortingDirectionEnum.DESC)
                    {
                        return -result;
                    }
                    else return result;

                }
                else if (this.YSortingDirection == SortingDirectionEnum.DESC)
                {
                    return -result;
                }
                else return result;
            }
        }
    }

    public class CoordinateZComparer : IComparer<DimensionObject>
    {
        private SortingDirectionEnum SortingDirection;
        public CoordinateZComparer(SortingDirectionEnum sortingDirection)
        {
            SortingDirection = sortingDirection;
        }

        public int Compare(DimensionObject x, DimensionObject y)
        {
              // Points whose Z values are equal after rounding return 0, so their relative order
              // is left to the sorting algorithm.
              int result = Math.Round(x.Object1.Z, 3).CompareTo(Math.Round(y.Object1.Z, 3));
                if (this.SortingDirection == SortingDirectionEnum.DESC)
                {
                    return -result;
                }
                else return result;
                }
    }
}
