/*
 * Converts a remaining time in seconds into a diamond cost. The time is rounded up to minutes, a
 * row is picked from range_table, and that row's RateTable curve is evaluated.
 */
using System.Collections.Generic;

using UnityEngine;

namespace App.Model.Master
{
    public class TimeShortTable : ModelBase
    {
        public List<int> range_table;
        public List<RateTable> rate_table;

        public int RequiredDiamond(int sec)
        {
            if (sec == 0)
            {
                return -1;
            }

            // Rounds up to whole minutes, so 61 seconds counts as 2.
            float lastMin = Mathf.Ceil(sec / 60f);
            int min = (int)lastMin;
            // Uses the index of the last bound below the minute count. For example, with bounds 0,
            // 5 and 30, a time of 2 minutes selects row 0 and 6 minutes selects row 1. No bound
            // below gives -1.
            int diamond = this.range_table.FindLastIndex((i)=>
            {
                return i < min;
            });
            if (diamond == -1)
            {
                return -1;
            }

            RateTable rate = this.rate_table[diamond];
            return rate.CalcRate(lastMin);
        }
    }


    /**
            y = ax^n + b

        いったんこれらはDecimalで宣言することでバグに対処してる
        
    **/
    public class RateTable
    {
        public decimal a;
        public decimal b;
        public float n;

        public int CalcRate(float min)
        {
            // The product is computed in decimal and rounded to the nearest int only at the end.
            return Mathf.RoundToInt((float)((a * (decimal)Mathf.Pow(min, n)) + b));
        }
    }
}
