/*
 * Orders DetailedBox instances by WcsLength rounded to two decimals, then by WcsWidth rounded the
 * same way. The whole result is reversed for DESC. Nulls follow the same rule as
 * DetailedBoxComparer: first in ascending order, last in descending order.
 */
using System;
using System.Collections.Generic;
using MtNxHelper.Utils.Data;

namespace MtNxHelper.Utils.Compare
{
    public class DetailedBoxComparerLengthWidth : IComparer<DetailedBox> 
    {
        /// <summary>
        /// Ascending unless the second constructor supplies another sort type.
        /// </summary>
        private MtEntity.SortTypeEnum _SortType = MtEntity.SortTypeEnum.ASC;

        public DetailedBoxComparerLengthWidth()
        {
        }

        public DetailedBoxComparerLengthWidth(MtEntity.SortTypeEnum SortType)
        {
            _SortType = SortType;
        }

        public int Compare(DetailedBox x, DetailedBox y)
        {
            int result;
            // This is a reference check; two nulls return 0 before the DESC flip, which cannot
            // change 0 anyway.
            if (x == y)
            {
                result = 0;
                return result;
            }
            else if (x == null )
            {
                result = -1;
                if (_SortType == MtEntity.SortTypeEnum.DESC)
                {
                    result = -result;
                }

                return result;
            }
            else if (y == null)
            {
                result = 1;
                if (_SortType == MtEntity.SortTypeEnum.DESC)
                {
                    result = -result;
                }

                return result;
            }
            else
            {
                // Rounding to two decimals treats 100.004 and 99.996 as the same 100.00, so width
                // decides their order.
                result = Math.Round( x.WcsLength ,2).CompareTo(Math.Round(y.WcsLength, 2));
                if (result == 0)
                {
                    result = Math.Round(x.WcsWidth, 2).CompareTo(Math.Round(y.WcsWidth,2));
                }
            }

            if (_SortType == MtEntity.SortTypeEnum.DESC)
            {
                result = -result;
            }

            return result;
        }
    }
}
