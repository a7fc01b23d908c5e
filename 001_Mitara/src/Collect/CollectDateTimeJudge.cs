/*
 * Decides once per wall-clock minute which collection schemes are due, and turns them into queued
 * collection tasks. CollectDateTimeJudge walks every company's schemes and asks
 * CollectDateTimePubFunc.CheckTime whether a scheme's time equals the current hour and minute. For
 * each due scheme, GetCollectDateTimeList computes day, week and month date windows, and
 * GetCollectInfos expands those windows into one CollectInfo per matching collection object. The
 * resulting batch is tagged and handed to Collection.CollectionThread. A second
 * GetCollectDateTimeList overload builds windows for the period containing a given date;
 * server-requested tasks use it and feed the same GetCollectInfos.
 */
using System;
using System.Collections.Generic;
using Comm.Tables;
using Comm;

namespace Mitara.Collect
{
    /// <summary>
    /// Polling task that ThreadTaskBase invokes repeatedly, but which does real work at most once
    /// for each distinct HH:mm value.
    /// </summary>
    public class CollectDateTimeJudge : ThreadTaskBase
    {       
        private object _lock = new object();
        /// <summary>
        /// Last minute handled, as HH:mm. Comparing against it keeps a short Interval from queuing
        /// the same minute's tasks on every tick within that minute.
        /// </summary>
        string lasttime = "00:00";
        public CollectDateTimeJudge()
        {
            this.Interval = 1;
            TaskName = "自动采集时间判断线程";
        }
        protected override void TaskWorkFunc()
        {
            DateTime dt = DateTime.Now;
            if (lasttime == dt.ToString("HH:mm"))
            {
                return;
            }
            else
            {
                lasttime = dt.ToString("HH:mm");
            }
            // Company.getCompanyList(true) supplies the companies whose CollectScheme lists are
            // scanned. A scheme contributes only when its SDCDQSFN_CJSJ equals the current hour
            // and minute.
            List<Company> list = Company.getCompanyList(true);
            List<CollectInfo> colinfolist = new List<CollectInfo>();

            lock (_lock)
            {
                foreach (Company c in list)
                {
                    foreach (SDCDQSFA sdcdqsfa in c.CollectScheme)
                    {
                        if (CollectDateTimePubFunc.CheckTime(dt, sdcdqsfa.SDCDQSFN_CJSJ))
                        {
                            // Windows are computed per scheme and per company because company
                            // settings (Days, MohDay, MonStart, MonEnd) override the scheme's own
                            // ranges.
                            List<CollectDateTime> cdtlist = CollectDateTimePubFunc.GetCollectDateTimeList(dt, sdcdqsfa, c);//获取当前方案的 任务别、起始日期、结束日期
                            // fabh is null here, so no scheme-number filter applies and every
                            // collection object of the scheme is considered.
                            List<CollectInfo> ciist = CollectDateTimePubFunc.GetCollectInfos(cdtlist, sdcdqsfa, c,null);//生成当前方案的任务列表 。在此任务列表中，包含了所有的采集任务
                            colinfolist.AddRange(ciist);
                        }
                    }
                }
                if (colinfolist.Count > 0)
                {
                    try
                    {
                        // One GUID per minute's batch: every task queued in this pass carries the
                        // same "Auto :" tag, which tells it apart from "ServerTask :" batches.
                        string newGuid = Guid.NewGuid().ToString();
                        foreach (CollectInfo ci in colinfolist)
                            ci.TaskDesc = "Auto :" + newGuid;
                        // Hands the batch to the shared Collection queue. Execution happens later
                        // on that task's own thread, so collection failures are not caught here.
                        Collection.CollectionThread.AddCollectInfos(colinfolist);
                    }
                    catch (Exception e)
                    {
                        TxtLogBuffer.BufferObj.Write(TaskName + "数据采集时出错", e.ToString());
                    }
                }
            }
        }     
    }
    /// <summary>
    /// Carrier for one date window: QSRQ and JSRQ are already-formatted date strings, and SJLX
    /// selects which collection-object field consumes the window in GetCollectInfos. The fields
    /// start as empty strings rather than null.
    /// </summary>
    public class CollectDateTime{
        /// <summary> 时间类型
        /// 0：日任务
        /// 1：周任务
        /// 2：月任务
        /// </summary>
        public string SJLX ="";
        public string QSRQ = "";
        public string JSRQ = "";
    }
    /// <summary>
    /// Stateless static helpers shared by the minute-based scheduler and the server-requested task.
    /// </summary>
    class CollectDateTimePubFunc
    {
        /// <summary> 获取起始和终止的日期
        /// </summary>
        /// <param name="basetime">当前日期</param>
        /// <param name="scheme"></param>
        /// <param name="company"></param>
        /// <returns></returns>
        public static List<CollectDateTime> GetCollectDateTimeList(DateTime basetime, SDCDQSFA scheme, Company company = null)
        {
            // Builds up to three windows, in the order day, week, month. Each kind is added only
            // when its scheme flag is set, and week and month only when today is also the
            // configured trigger day. A scheme whose SDCDQSFN_ISUSE is false returns an empty
            // list.
            List<CollectDateTime> list = new List<CollectDateTime>();
            CollectDateTime cdt = null;//起始和结束日期，按照日周月返回

            //默认日期格式
            string timestyle = "yyyy-MM-dd";
            // An empty SDCDQSFN_DATESTYLE falls back to yyyy-MM-dd. Every date below is formatted
            // with InvariantInfo, so the output does not depend on the machine's culture.
            timestyle = scheme.SDCDQSFN_DATESTYLE == "" ? timestyle : scheme.SDCDQSFN_DATESTYLE;
            //方案是否启用
            if (scheme != null && Convert.ToBoolean(scheme.SDCDQSFN_ISUSE))
            {
                //日采集格式
                if (Convert.ToBoolean(scheme.SDCDQSFN_ISDAY))
                {
                    // Unparsable range values keep the default of 1, which yields yesterday.
                    int daystart = 1; try { daystart = int.Parse(scheme.SDCDQSFN_DRANGES); }
                    catch { }
                    int dayend = 1; try { dayend = int.Parse(scheme.SDCDQSFN_DRANGEE); }
                    catch { }
                    // Orders the offsets so that daystart is the larger one, making QSRQ the
                    // earlier date. Example: ranges 1 and 3 become daystart 3 and dayend 1; run on
                    // the 10th, the window is the 7th to the 9th.
                    if (daystart < dayend)
                    {
                        int tmp = dayend;
                        dayend = daystart;
                        daystart = tmp;
                    }
                    //20150108新增专门修改日数据相关。如果委托单位的日期中有设置则采用它
                    if (company != null && !string.IsNullOrEmpty(company.Days))
                        daystart = Convert.ToInt32(company.Days);
                    // The Company.Days override just above replaces daystart after the ordering
                    // step, so it is not compared with dayend. Its Convert.ToInt32 sits outside
                    // any try, so a non-numeric value throws out of this method and out of
                    // TaskWorkFunc.
                    cdt = new CollectDateTime();
                    // AddDays with the negated offset counts back from basetime, so an offset of 0
                    // would mean today.
                    cdt.QSRQ = basetime.AddDays(0 - daystart).ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    cdt.JSRQ = basetime.AddDays(0 - dayend).ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    cdt.SJLX = "0";
                    list.Add(cdt);
                }
                //取周几的前周数的所在周
                if (Convert.ToBoolean(scheme.SDCDQSFN_ISWEEK))
                {
                    // An unparsable SDCDQSFN_WPOINT leaves the default of 2.
                    int weekpoint = 2; try { weekpoint = int.Parse(scheme.SDCDQSFN_WPOINT); }
                    catch { }
                    // Maps Sunday from 0 to 7, so days are numbered Monday 1 through Sunday 7.
                    // With the default weekpoint of 2, the week window is produced only on
                    // Tuesdays.
                    if ((int)(basetime.DayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Sunday + 7 : basetime.DayOfWeek) == weekpoint)
                    {
                        int weekstart = 1; try { weekstart = int.Parse(scheme.SDCDQSFN_WRANGES); }
                        catch { }
                        int weekend = 1; try { weekend = int.Parse(scheme.SDCDQSFN_WRANGEE); }
                        catch { }
                        // Same ordering as for days: weekstart ends up as the larger offset, so it
                        // selects the earlier week.
                        if (weekstart < weekend)
                        {
                            int tmp = weekend;
                            weekend = weekstart;
                            weekstart = tmp;
                        }
                        // GetWeekUpOfDate receives Monday for the start and Sunday for the end,
                        // each with a negated offset, so weekstart and weekend count weeks
                        // backwards from basetime.
                        DateTime qsrq = basetime.GetWeekUpOfDate(DayOfWeek.Monday, 0 - weekstart);
                        DateTime jsrq = basetime.GetWeekUpOfDate(DayOfWeek.Sunday, 0 - weekend);
                        cdt = new CollectDateTime();
                        cdt.QSRQ = qsrq.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        cdt.JSRQ = jsrq.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        cdt.SJLX = "1";
                        list.Add(cdt);
                    }

                }
                //取某月的前月数所在月。
                if (Convert.ToBoolean(scheme.SDCDQSFN_ISMONTH))
                {
                    // Default trigger day is 5. A non-empty company.MohDay takes precedence over
                    // the scheme's SDCDQSFN_MPOINT, and any failure inside the try leaves the
                    // value set before it.
                    int monthpoint = 5;
                    try
                    {
                        /** 月日期  */
                        if (!string.IsNullOrEmpty(company.MohDay))
                        {
                            monthpoint = int.Parse(company.MohDay);
                        }
                        else
                        {
                            monthpoint = int.Parse(scheme.SDCDQSFN_MPOINT);
                        }
                    }
                    catch { }
                    // Month windows are produced only when today's day of the month equals
                    // monthpoint, for example only on the 5th by default. A monthpoint beyond a
                    // month's length never matches in that month.
                    if (basetime.Day == monthpoint)
                    {
                        int monthstart = 1; try { monthstart = int.Parse(scheme.SDCDQSFN_MRANGES); }
                        catch { }
                        int monthend = 1; try { monthend = int.Parse(scheme.SDCDQSFN_MRANGEE); }
                        catch { }
                        if (monthstart < monthend)
                        {
                            int tmp = monthend;
                            monthend = monthstart;
                            monthstart = tmp;
                        }
                        cdt = new CollectDateTime();
                        // timeTier stays true unless the company-specific branch below fills cdt,
                        // so each call that reaches here adds exactly one month window.
                        bool timeTier = true;

                        if (company != null && !string.IsNullOrEmpty(company.MonStart) && !string.IsNullOrEmpty(company.MonEnd))
                        {
                            int nowday = basetime.Day;
                            int monEndDay = Convert.ToInt32(company.MonEnd);
                            int monStartDay = Convert.ToInt32(company.MonStart);
                            int nowMonth = basetime.Month;
                            // Only a company start day greater than 1 switches to the company's
                            // own period. A start day of 1 or less falls through to the scheme's
                            // calendar-month window.
                            if (monStartDay > 1)
                            {
                                timeTier = false;
                                DateTime qsrq;
                                DateTime jsrq;

                                // Chooses the period by whether today is still on or before the
                                // company's end day. Example: MonStart 26 and MonEnd 25, run on
                                // the 5th: 25 >= 5, so the window runs from the 26th two months
                                // back to the 25th of last month.
                                if (monEndDay >= nowday)
                                {
                                    int enddate = basetime.GetMonthUpOfDate(31, -1).Day;//上一个月的最后一天
                                    int Startdate = basetime.GetMonthUpOfDate(31, -2).Day;//上上个月的最后一天
                                    // Start and end days are clamped to those months' last days as
                                    // reported by GetMonthUpOfDate(31, ...). For example, a start
                                    // day of 30 becomes 28 or 29 when that month is February.
                                    monStartDay = Startdate > monStartDay ? monStartDay : Startdate;
                                    qsrq = basetime.GetMonthUpOfDate(monStartDay, -2);
                                    monEndDay = enddate > monEndDay ? monEndDay : enddate;
                                    jsrq = basetime.GetMonthUpOfDate(monEndDay, -1);
                                }
                                else
                                {
                                    // Today is past the end day, so the period started last month
                                    // and ends this month. Example: MonStart 26 and MonEnd 3, run
                                    // on the 5th, gives the 26th of last month to the 3rd of this
                                    // month; only the start day is clamped in this branch.
                                    int enddate = basetime.GetMonthUpOfDate(31, -1).Day;//上一个月的最后一天
                                    monStartDay = enddate > monStartDay ? monStartDay : enddate;
                                    qsrq = basetime.GetMonthUpOfDate(monStartDay, -1);
                                    jsrq = basetime.GetMonthUpOfDate(monEndDay, 0);
                                }

                                cdt.QSRQ = qsrq.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                                cdt.JSRQ = jsrq.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                                cdt.SJLX = "2";
                                list.Add(cdt);
                            }

                        }



                        if (timeTier)
                        {
                            // Calendar-month window: it runs from day 1 of the month monthstart
                            // months back to GetMonthUpOfDate(31, 0) of the month monthend months
                            // back, which the comments above treat as a month's last day. With
                            // both ranges at 1, this is the whole previous month.
                            DateTime qsrq = basetime.GetMonthUpOfDate(1, 0 - monthstart);
                            DateTime jsrq = basetime.GetMonthUpOfDate(1, 0 - monthend);
                            cdt.QSRQ = qsrq.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            cdt.JSRQ = jsrq.GetMonthUpOfDate(31, 0).ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            cdt.SJLX = "2";
                            list.Add(cdt);
                        }

                    }

                }
            }
            return list;
        }
        /// <summary>检查时间是否符合要求
        /// </summary>
        /// <param name="basetime"></param>
        /// <param name="strtime"></param>
        /// <returns></returns>
        public static bool CheckTime(DateTime basetime, string strtime)
        {
            // Returns true only when strtime, split at ':', equals basetime's hour and minute;
            // "8:5" and "08:05" both match 08:05, and seconds are ignored. A null string, a
            // missing colon or a non-numeric part throws inside the try and yields false.
            bool flag = false;
            try
            {
                string[] sarry = strtime.Split(':');
                int shour = Convert.ToInt16(sarry[0]);
                int sminute = Convert.ToInt16(sarry[1]);
                if (shour == basetime.Hour && sminute == basetime.Minute)
                    flag = true;
            }
            catch
            { }
            return flag;
        }
        public static List<CollectInfo> GetCollectInfos(List<CollectDateTime> cdtlist, SDCDQSFA scheme, Company company, string fabh)
        {

            //默认日期格式
            string timestyle = "yyyy-MM-dd";
            // Same date-style fallback as GetCollectDateTimeList. Window strings are re-read
            // through PubFunc.FormatDate and written again in this style.
            timestyle = scheme.SDCDQSFN_DATESTYLE == "" ? timestyle : scheme.SDCDQSFN_DATESTYLE;

            // For each collection object, adds one CollectInfo per window whose SJLX matches a
            // kind the object has: SDCDCJDX_MBDX for "0", WEEKObject for "1" and MONTHObject for
            // "2". Example: with day and month windows, an object that has MBDX and MONTHObject
            // set yields two tasks.
            List<CollectInfo> arraycf = new List<CollectInfo>();
            foreach (SDCDCJDX cjdx in scheme.CJDXLIST)//采集队列
            {
                //20150202 手工采集中增加了方案编码检验
                if (!string.IsNullOrEmpty(fabh))
                    if (cjdx.SDCDFADXGL_FA != fabh)
                        continue;

                // When fabh is given, objects whose SDCDFADXGL_FA differs were skipped just above.
                // A null or empty fabh keeps every object.
                if (!string.IsNullOrEmpty(cjdx.SDCDCJDX_MBDX))
                {
                    foreach (CollectDateTime cdt in cdtlist)
                    {
                        if (cdt.SJLX != "0") continue;//如果符合日数据的起止期间则进一步取采集数据

                        // company must be non-null here, since _initCollectInfo reads its fields
                        // directly.
                        CollectInfo ci = _initCollectInfo(scheme, company);//初始化基础任务信息
                        ci.CJDX = cjdx;
                        ci.SJLX = cdt.SJLX;
                        ci.QSRQ = PubFunc.FormatDate(cdt.QSRQ).ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        ci.JSRQ = PubFunc.FormatDate(cdt.JSRQ).ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        arraycf.Add(ci);
                    }
                }
                if (!string.IsNullOrEmpty(cjdx.WEEKObject))
                {
                    foreach (CollectDateTime cdt in cdtlist)
                    {
                        if (cdt.SJLX != "1") continue;//如果符合周数据的起止期间则进一步取采集数据

                        CollectInfo ci = _initCollectInfo(scheme, company);//初始化基础任务信息
                        ci.CJDX = cjdx;
                        ci.SJLX = cdt.SJLX;
                        ci.QSRQ = PubFunc.FormatDate(cdt.QSRQ).ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        ci.JSRQ = PubFunc.FormatDate(cdt.JSRQ).ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        arraycf.Add(ci);
                    }

                }
                if (!string.IsNullOrEmpty(cjdx.MONTHObject))
                {
                    foreach (CollectDateTime cdt in cdtlist)
                    {
                        if (cdt.SJLX != "2") continue;//如果符合月数据的起止期间则进一步取采集数据

                        CollectInfo ci = _initCollectInfo(scheme, company);//初始化基础任务信息
                        ci.CJDX = cjdx;
                        ci.SJLX = cdt.SJLX;
                        ci.QSRQ = PubFunc.FormatDate(cdt.QSRQ).ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        ci.JSRQ = PubFunc.FormatDate(cdt.JSRQ).ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        arraycf.Add(ci);
                    }

                }
            }
            return arraycf;
        }
        /// <summary>初始化采集任务
        /// </summary>
        /// <returns></returns>
        private static CollectInfo _initCollectInfo(SDCDQSFA scheme, Company company)
        {
            // Copies the company identity and the scheme's data source and interface fields;
            // CompanyLocalGuid also names the local data folder used by Collection. The caller
            // sets the object and window fields.
            CollectInfo ci = new CollectInfo();
            ci.CompanyLocalGuid = company.CompanyLocalGuid;
            ci.CompanyName = company.WTGSMC;
            ci.PZID = company.PZID;
            ci.DataSource = scheme.LocalDataSource;//如果数据提取存在单位设置的方式，则采用单位设置的方式
            ci.WTGS = scheme.WTGS;//所使用的接口
            ci.JXDM = scheme.SDCDQSFN_JXDM;
            ci.JXMC = scheme.SDCDQSFN_JXMC;
            return ci;
        }
        /// <summary> 获取起始和终止的日期
        /// </summary>
        /// <param name="cjdate">当前日期</param>
        /// <param name="rwlx">
        /// 1：日周月
        /// 3：日
        /// 4：周
        /// 5：月
        /// </param>
        /// <returns></returns>
        public static List<CollectDateTime> GetCollectDateTimeList(DateTime cjdate, string rwlx)
        {
            //默认日期格式
            string timestyle = "yyyyMMdd";

            //返回
            List<CollectDateTime> list = new List<CollectDateTime>();
            // Server-requested variant: windows cover the period containing cjdate itself and are
            // always formatted yyyyMMdd. rwlx "1" yields day, week and month windows; "3", "4" and
            // "5" yield one each; any other value yields an empty list.
            CollectDateTime cdt;
            //取日期
            if (rwlx == "1" || rwlx == "3")
            {
                // Day window: QSRQ and JSRQ are both cjdate.
                cdt = new CollectDateTime();
                cdt.QSRQ = cjdate.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                cdt.JSRQ = cjdate.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                cdt.SJLX = "0";
                list.Add(cdt);
            }
            //取周
            if (rwlx == "1" || rwlx == "4")
            {
                // Offset 0 asks GetWeekUpOfDate for the Monday and the Sunday of cjdate's own
                // week.
                DateTime qsrq = cjdate.GetWeekUpOfDate(DayOfWeek.Monday, 0);
                DateTime jsrq = cjdate.GetWeekUpOfDate(DayOfWeek.Sunday, 0);
                cdt = new CollectDateTime();
                cdt.QSRQ = qsrq.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                cdt.JSRQ = jsrq.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                cdt.SJLX = "1";
                list.Add(cdt);
            }
            //取月
            if (rwlx == "1" || rwlx == "5")
            {
                cdt = new CollectDateTime();
                // From day 1 to the day-31 position of cjdate's own month.
                DateTime qsrq = cjdate.GetMonthUpOfDate(1, 0);
                DateTime jsrq = cjdate.GetMonthUpOfDate(31, 0);
                cdt.QSRQ = qsrq.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                cdt.JSRQ = jsrq.ToString(timestyle, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                cdt.SJLX = "2";
                list.Add(cdt);
            }
            return list;
        }
    }
}
