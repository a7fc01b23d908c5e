/*
 * Expands date placeholders of the form <DATE>base,offset,unit,kind</DATE> inside a string into
 * concrete date text. It also offers two static helpers for weekday and day-of-month arithmetic.
 * getDate finds each tag and takes its base date from the tag body or, for SERVERDAY, from the
 * service through DSCSClientDataDeal. It then shifts that date with getRetDate and formatDate and
 * turns the result into the requested boundary or part. Each expanded tag is spliced into both the
 * upper-cased search copy and the returned string, so the next tag is found at matching offsets.
 * Any parse or service failure returns the string as expanded up to that point.
 */
using System;
using Comm.DataDeal;

namespace Comm
{
    public class DateAnalysis
    {
        /// <summary>
        /// Service address used only when a tag's base date is SERVERDAY.
        /// </summary>
        private string _strUrl;
        private string _strBDNM;
        private string _LocalGuid;

        public DateAnalysis(string parUrl, string parBDNM, string parLocalGuid)
        {
            _strUrl = parUrl;
            _strBDNM = parBDNM;
            _LocalGuid = parLocalGuid;
        }

        /// <summary>
        /// type 0 gives yyyyMMdd, type 1 gives yyyyMM and any other value gives yyyy; getDate
        /// always passes 0.
        /// </summary>
        private string formatDate(DateTime date, int type)
        {
            if (type == 0) return date.ToString("yyyyMMdd");
            else if (type == 1) return date.ToString("yyyyMM");
            else return date.ToString("yyyy");
        }

        /// <summary>
        /// W counts 7 days, Q 3 months and P 10 days, so P with distance -2 moves back 20 days.
        /// AddMonths clamps the day, so 2012-03-31 with M and -1 gives 20120229. An unknown unit
        /// returns "", which makes the Insert calls in getDate throw, so the call returns the
        /// string as expanded so far.
        /// </summary>
        private string getRetDate(DateTime dt, string retType, int distance, int type)
        {
            switch (retType)
            {
                case "Y":
                    return formatDate(dt.AddYears(distance), type);
                case "M":
                    return formatDate(dt.AddMonths(distance), type);
                case "D":
                    return formatDate(dt.AddDays(distance), type);
                case "W":
                    return formatDate(dt.AddDays(distance * 7), type);
                case "Q":
                    return formatDate(dt.AddMonths(distance * 3), type);
                case "P":
                    return formatDate(dt.AddDays(distance * 10), type);
                default:
                    return "";
            }
        }

        public string getDate(string dateStr)
        {
            string ret = "";
            string newdateStr;
            string beginTag = "<DATE>";
            string endTag = "</DATE>";
            int i;
            string[] dateArr;
            DateTime dt = DateTime.Today;
            // Tags are matched case-insensitively through this upper-cased copy.
            newdateStr = dateStr.ToUpper();
            try
            {
                //2012-6-26 兼容旧的<DATE>2012534,0,Y,0</DATE>类型
                string[] l = dateStr.Split(',');
                // A string with exactly three commas is treated as one bare body and wrapped in a
                // single tag, so "20120627,-1,M,DAY" becomes "<DATE>20120627,-1,M,DAY</DATE>".
                // This path also upper-cases the returned string.
                if(l.Length ==4)
                {
                    newdateStr = beginTag + newdateStr.Replace(beginTag, "").Replace(endTag, "") + endTag;
                    dateStr = newdateStr;                 
                }
                // Each pass expands the first remaining tag and removes it from both strings, so
                // the loop ends when no complete tag pair is left.
                while (newdateStr.IndexOf(beginTag) >= 0 && newdateStr.IndexOf(endTag) >= 0)
                {

                    // Tags are searched in the upper-cased copy. Text is cut from dateStr at the
                    // same offsets.
                    int beginIndex = newdateStr.IndexOf(beginTag) + beginTag.Length;
                    int endIndex = newdateStr.IndexOf(endTag);

                    ret = dateStr.Substring(beginIndex, endIndex - beginIndex);
                    dateArr = ret.Split(',');

                    // A body with fewer than four fields throws here, and the catch returns the
                    // string with this and later tags unexpanded; fields past the fourth are
                    // ignored.
                    for (i = 0; i < 4; i++)
                    {
                        dateArr[i] = dateArr[i].Trim();
                    }
                    dateArr[2] = dateArr[2].ToUpper();
                    dateArr[3] = dateArr[3].ToUpper();
                    // SERVERDAY asks the service for its date with a 15-second timeout. An
                    // eight-character reply is read as yyyyMMdd and any other reply goes through
                    // Convert.ToDateTime. Any other first field must begin with yyyyMMdd digits.
                    if (dateArr[0] == "SERVERDAY")
                    {
                        dt = DateTime.Today;
                        bool b_today = true;
                        if (b_today)
                        {
                            DSCSClientDataDeal s = new DSCSClientDataDeal();
                            s.Url = _strUrl;
                            s.Timeout = 15000;
                            string d = s.GetServerToday();
                            if (d.Length == 8)
                            {
                                dt = System.DateTime.ParseExact(d, "yyyyMMdd", new System.Globalization.CultureInfo("zh-CN"), System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                            }
                            else dt = Convert.ToDateTime(d);
                        }

                    }
                    else
                    {
                        dt = new DateTime(int.Parse(dateArr[0].Substring(0, 4)), int.Parse(dateArr[0].Substring(4, 2)), int.Parse(dateArr[0].Substring(6, 2)));
                    }
                    string retDT = getRetDate(dt, dateArr[2], int.Parse(dateArr[1]), 0);
                    // The shifted yyyyMMdd text is parsed back as yyyy/MM/dd, so the boundary
                    // cases below work on the shifted date and not on the base date.
                    dt = Convert.ToDateTime(retDT.Insert(4, "/").Insert(7, "/"));
                    // DayOfWeek numbers Sunday as 0; it is counted as 7 so the week runs Monday to
                    // Sunday. For Wednesday 2012-06-27, i=3 and WEEKSTARTDATE gives 20120625.
                    i = int.Parse(dt.DayOfWeek.ToString("D"));
                    if (i == 0) i = 7;
                    int day = dt.Day;
                    //日期型时间区间
                    switch (dateArr[3])
                    {
                        // A kind matching no case leaves ret as the raw tag body, so the tag is
                        // replaced by its text without the DATE tags.
                        case "WEEKSTARTDATE":
                            ret = dt.AddDays(1 - i).ToString("yyyyMMdd");
                            break;
                        case "WEEKENDDATE":
                            ret = dt.AddDays(7 - i).ToString("yyyyMMdd");
                            break;
                        case "MONTHSTARTDATE":
                            ret = dt.ToString("yyyyMM") + "01";
                            break;
                        case "MONTHENDDATE":
                            ret = dt.ToString("yyyyMM") + DateTime.DaysInMonth(dt.Year, dt.Month).ToString();
                            break;
                        // Moving back (Month-1)%3 months reaches the quarter's first month: for
                        // August, one month back gives July and yyyy0701.
                        case "QUARTERSTARTDATE":
                            ret = dt.AddMonths(0 - (dt.Month - 1) % 3).ToString("yyyyMM") + "01";
                            break;
                        // For August this moves one month ahead to September, and DaysInMonth of
                        // month 8+2-1 = 9 gives 30, so the result is yyyy0930.
                        case "QUARTERENDDATE":
                            ret = dt.AddMonths(2 - (dt.Month - 1) % 3).ToString("yyyyMM") + DateTime.DaysInMonth(dt.Year, dt.Month + 2 - (dt.Month - 1) % 3).ToString();
                            break;
                        // DAY, MONTH and YEAR cut the shifted date text to 8, 6 or 4 characters.
                        case "DAY":
                            ret = retDT;
                            break;
                        case "MONTH":
                            ret = retDT.Substring(0, 6);
                            break;
                        case "YEAR":
                            ret = retDT.Substring(0, 4);
                            break;
                        // The month is split into days 1-10, 11-20 and 21 to the month's end, so
                        // day 25 gives the 21st here and the month's last day in PENTECOSTEEND.
                        case "PENTECOSTSTART":
                            if (day <= 10)
                            {
                                ret = dt.ToString("yyyyMM") + "01";
                            }
                            else if (day > 10 && day <= 20)
                            {
                                ret = dt.ToString("yyyyMM") + "11";
                            }
                            else
                            {
                                ret = dt.ToString("yyyyMM") + "21";
                            }
                            break;
                        case "PENTECOSTEEND":
                            if (day <= 10)
                            {
                                ret = dt.ToString("yyyyMM") + "10";
                            }
                            else if (day > 10 && day <= 20)
                            {
                                ret = dt.ToString("yyyyMM") + "20";
                            }
                            else
                                ret = dt.ToString("yyyyMM") + DateTime.DaysInMonth(dt.Year, dt.Month).ToString();
                            break;
                    }
                    // This replaces the first full tag, the body with both tags. The rest of the
                    // string is reattached unchanged so later tags stay in place.
                    newdateStr = newdateStr.Substring(0, endIndex + endTag.Length).Replace(newdateStr.Substring(beginIndex - beginTag.Length, endIndex - beginIndex + beginTag.Length + endTag.Length), ret) + newdateStr.Substring(endIndex + endTag.Length);
                    // dateStr gets the same splice, so its offsets keep matching newdateStr for
                    // the next tag.
                    dateStr = dateStr.Substring(0, endIndex + endTag.Length).Replace(dateStr.Substring(beginIndex - beginTag.Length, endIndex - beginIndex + beginTag.Length + endTag.Length), ret) + dateStr.Substring(endIndex + endTag.Length);
                }
            }
            catch (Exception)
            {
                return dateStr;
            }
            return dateStr;
        }

        /// <summary>  
        ///本月第N个星期几
        /// </summary>  
        /// <param name="dt">本月日期</param>  
        /// <param name="weekday">星期几，0表示星期天,1表示星期一</param>  
        /// <param name="Number">第几个</param>  
        public static DateTime getWeekUpOfDate(DateTime dt, DayOfWeek weekday, int Number)
        {
            // Finds weekday wd in dt's Sunday-to-Saturday week shifted by Number weeks, with
            // Sunday counted as the week's end. From a Wednesday (ws 3), Monday with Number 1
            // moves 7-3+1 = 5 days to the next Monday, and Sunday with Number 0 moves 7-3 = 4 days
            // to the coming Sunday. When dt already is that weekday, it moves exactly 7*Number
            // days.
            int wd = (int)weekday;
            int ws = (int)dt.DayOfWeek;
            if (wd > 0)
                return ws == wd ? dt.AddDays(7 * Number) : dt.AddDays(7 * Number - ws + wd);
            else
                return ws == wd ? dt.AddDays(7 * Number) : dt.AddDays(7 * (Number + 1) - ws + wd);
        }

        /// <summary>
        /// 每月中的某一天
        /// </summary>
        /// <param name="day">固定日期</param>
        /// <param name="Number">偏移量</param>
        public static DateTime getMonthUpOfDate(DateTime dt, int day, int Number)
        {
            // The month shift comes first, so day is applied in the target month; only the year
            // and month of the shifted dt are kept.
            dt = dt.AddMonths(Number);
            DateTime dtRet;
            // Day 31 means the last day of the month, found as the first of the next month minus
            // one day. Any other day past the month's end gives the month's last day.
            if (day == 31)
            {
                DateTime tempDt = dt.AddMonths(1);
                // 2012-11-21优化运算方式
                tempDt = Convert.ToDateTime(tempDt.ToString("yyyy-MM-dd").Substring(0, 8) + "01");
                dtRet = tempDt.AddDays(-1);
            }
            else
            {
                // Other days are clamped to the month's length: day 30 in a February of 29 days
                // gives the 29th.
                dtRet = Convert.ToDateTime(dt.ToString("yyyy-MM-dd").Substring(0, 8) + Math.Min(day, DateTime.DaysInMonth(dt.Year, dt.Month)).ToString("00"));
            }
            return dtRet;
        }
    }
}
