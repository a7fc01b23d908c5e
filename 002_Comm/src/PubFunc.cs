/*
 * Static helpers for comparing dotted version strings, completing a web service URL, leniently
 * parsing date strings, finding dates relative to a weekday or a day of the month, turning null
 * into an empty string and clearing a file's read-only flag. GetMonthUpOfDate builds "yyyy-MM-dd"
 * strings and relies on FormatDate to parse them back into date-only values.
 */
using System;
using System.Linq;
using System.IO;
using DCS.Common;
using System.Windows.Forms;
using System.Web.Services;
using log4net;
using ICSharpCode.SharpZipLib.Zip;
namespace Comm
{
    public static class PubFunc
    {
        /// <summary>
        /// Returns true only when the new version is higher at the first segment that differs, and
        /// false when the versions are equal. Segments compare as numbers, so old "1.10" against
        /// new "1.9" stops at 10 &gt; 9 and returns false.
        /// </summary>
        public static bool CompareVersion(string strOldVersion, string strNewVersion)
        {
            bool result = false;
            string[] strOldVersionArr = strOldVersion.Split('.');
            string[] strNewVersionArr = strNewVersion.Split('.');
            // A segment missing from the shorter version counts as 0, so "1.2" against "1.2.1"
            // returns true.
            for (int i = 0; i < Math.Max(strOldVersionArr.Length, strNewVersionArr.Length); i++)
            {
                int iOldVersion = 0;
                try
                {
                    // Segments that are missing, not numbers or exceed Int16 range count as 0.
                    iOldVersion = Convert.ToInt16(strOldVersionArr[i]);
                }
                catch
                { 
                        
                }
                int iNewVersion = 0;
                try
                {
                    // An index past the end of the shorter array throws and is caught here, which
                    // is how a missing segment becomes 0.
                    iNewVersion = Convert.ToInt16(strNewVersionArr[i]);
                }
                catch
                { 

                }
                if (iOldVersion < iNewVersion)
                {
                    result = true;
                    break;
                }
                else if (iOldVersion > iNewVersion)
                {
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// A URL already ending in ".asmx" (any case) is returned unchanged. Otherwise trailing
        /// slashes are trimmed and the service path is appended, so "server/app/" becomes
        /// "server/app/WebServers/DSCSClientDataDeal.asmx".
        /// </summary>
        public static string DealUrl(string url)
        {
            if (!url.ToLower().EndsWith(".asmx"))
            {
                if (url.EndsWith("/"))
                {
                    url = url.TrimEnd('/');
                }
                url += "/WebServers/DSCSClientDataDeal.asmx";
            }
            return url;
        }

        /// <summary>
        /// 字符串格式化成时间对象
        /// </summary>
        public static DateTime FormatDate(string datestr)
        {
            // DateTime.MinValue is the result for null or empty input and for any string that
            // cannot be parsed.
            DateTime dt = DateTime.MinValue;

            if (string.IsNullOrEmpty(datestr))
            {
                return dt;
            }

            // Strings longer than 10 characters, such as ones with a time part, try DateTime.Parse
            // first. If that fails, only the first space-separated token is kept and parsed as a
            // date.
            if (datestr.Length > 10)
            {
                try
                {
                    dt = DateTime.Parse(datestr);
                    return dt;
                }
                catch
                {
                    if (datestr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length >= 1)
                        datestr = datestr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0];
                }
            }

            // Parts are read in year, month, day order, using the first separator found among '-',
            // '/' and '.'. A separator-free 8-character string is read as yyyyMMdd. Fewer than
            // three parts, or no usable format, makes the constructor call throw, leaving
            // MinValue.
            string[] datearr = new string[3];
            if (datestr.Contains("-"))
                datearr = datestr.Split('-');
            else if (datestr.Contains("/"))
                datearr = datestr.Split('/');
            else if (datestr.Contains("."))
                datearr = datestr.Split('.');
            else if (datestr.Length == 8)
            {
                datearr[0] = datestr.Substring(0, 4);
                datearr[1] = datestr.Substring(4, 2);
                datearr[2] = datestr.Substring(6, 2);
            }
            try
            {
                dt = new DateTime(int.Parse(datearr[0]), int.Parse(datearr[1]), int.Parse(datearr[2]));
            }
            catch
            {
            }
            return dt;
        }
        /// <summary>
        /// 距离指定时间最近的周几的时间
        /// </summary>
        /// <param name="dt">指定时间</param>
        /// <param name="weekday">周几</param>
        /// <param name="Number">距离当前的周数偏差 0代表本周，1代表下周，-1代表上周，2代表下下周，-2代表上上周</param>
        public static DateTime GetWeekUpOfDate(this DateTime dt, DayOfWeek weekday, int Number)
        {
            //当前时间为周几，周一作为一周的开始,周天做为周的最后一天
            int inow = (int)(dt.DayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Saturday + 1 : dt.DayOfWeek);
            //要求的时间为周几
            int iWeekday = (int)(weekday == DayOfWeek.Sunday ? DayOfWeek.Saturday + 1 : weekday);
            // Monday counts as 1 and Sunday as 7. For a Wednesday (3), a Monday target (1) and
            // Number 1, the shift is 1 - 3 + 7 = 5 days, which lands on next week's Monday. The
            // time of day is kept.
            return dt.AddDays(iWeekday - inow + 7 * Number);
        }
        /// <summary>
        /// 距离指定时间最近的月的时间
        /// </summary>
        /// <param name="dt">指定时间</param>
        /// <param name="day">每月的几号[1,31]</param>
        /// <param name="Number">距离当前的月数偏差 0代表本月，1代表下月，-1代表上月，2代表下下月，-2代表上上月</param>
        public static DateTime GetMonthUpOfDate(this DateTime dt, int day, int Number)
        {
            // AddMonths clamps the day to the target month's length before the day is replaced.
            dt = dt.AddMonths(Number);
            if (day == 31)
            {
                // For day 31, the first day of the following month is built and one day is
                // subtracted, giving the month's last day. Both branches drop the time of day.
                DateTime data = dt.AddMonths(1);
                data = PubFunc.FormatDate(data.ToString("yyyy-MM-dd").Substring(0, 8) + "01");
                return data.AddDays(-1);
            }
            // A day past the month's end, such as 30 in February, gives the month's last day.
            return PubFunc.FormatDate(dt.ToString("yyyy-MM-dd").Substring(0, 8) + Math.Min(day, DateTime.DaysInMonth(dt.Year, dt.Month)).ToString("00"));
        }
        public static string IsNull(string s)
        {
            if (string.IsNullOrEmpty(s))
                return "";
            return s;
        }



        /// <summary>
        /// 去除文件的只读属性
        /// </summary>
        /// <param name="fileNamae">文件名</param>
        public static void ClearFileReadOnlyStatus(string fileNamae)
        {
            // Nothing happens if the file is missing. Only the ReadOnly bit is cleared, and other
            // attributes are kept.
            if (File.Exists(fileNamae))
            {
                FileInfo fileInfo = new FileInfo(fileNamae);

                fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
            }
        }
    }
}
