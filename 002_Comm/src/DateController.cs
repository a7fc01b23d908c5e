/*
 * Returns the span from StartDate to EndDate as a whole count of one DateInterval unit, truncated
 * toward zero.
 */
using System;

namespace Comm
{
    public class DateController
    {
        /// <summary> 
        /// 计算两日期相隔的时间
        /// </summary> 
        /// <param name="Interval">interval 为定义返回值的类型</param> 
        /// <param name="StartDate">开始时间</param> 
        /// <param name="EndDate">结束时间</param> 
        public static long DateDiff(DateInterval Interval, DateTime StartDate, DateTime EndDate)
        {
            long lngDateDiffValue = 0;
            // An EndDate earlier than StartDate gives a negative span and so a negative or zero
            // count; an Interval not listed below returns 0.
            TimeSpan TS = new TimeSpan(EndDate.Ticks - StartDate.Ticks);
            switch (Interval)
            {
                case DateInterval.Second:
                    lngDateDiffValue = (long)TS.TotalSeconds;
                    break;
                case DateInterval.Minute:
                    lngDateDiffValue = (long)TS.TotalMinutes;
                    break;
                case DateInterval.Hour:
                    lngDateDiffValue = (long)TS.TotalHours;
                    break;
                case DateInterval.Day:
                    // TS.Days counts whole days, so 1.9 days gives 1.
                    lngDateDiffValue = TS.Days;
                    break;
                case DateInterval.Week:
                    // Week, Month, Quarter and Year divide whole days by 7, 30, 90 and 365 and
                    // ignore real month lengths and leap years: 59 days gives Month 1 and Quarter
                    // 0.
                    lngDateDiffValue = TS.Days / 7;
                    break;
                case DateInterval.Month:
                    lngDateDiffValue = TS.Days / 30;
                    break;
                case DateInterval.Quarter:
                    lngDateDiffValue = (TS.Days / 30) / 3;
                    break;
                case DateInterval.Year:
                    lngDateDiffValue = TS.Days / 365;
                    break;
            }

            return (lngDateDiffValue);
        }

    }
}
