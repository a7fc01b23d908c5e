/*
 * Tracks, for each scheduled collection unit, whether its data was collected, and keeps that
 * record as XML in the log folder. CheckCollectInfo builds the expected units from every company's
 * collection schemes over the last 30 days. It then carries over saved flags, marks units the live
 * table log reports as completed, and queues automatic re-collection for missing units that allow
 * it. It keeps only entries dated within the last 60 days. WriteLog, DeleteLog and DeleteAll
 * change flags on the same shared list under _lock, TaskWorkFunc writes the list to disk only when
 * it has changed, and GetLogTable exposes outstanding reminders as a DataTable.
 */
#region using
using System;
using System.Collections.Generic;
using System.Text;
using Comm;
using Comm.Tables;
using System.IO;
using System.Data;
using System.Reflection;
#endregion

namespace Mitara.Collect
{
    public class CollectDataUnitCheckor : Comm.ThreadTaskBase
    {
        #region 变量定义
        /// <summary>
        /// Shared instance that WarningThread calls. It is created when the class is first used, so
        /// the saved XML is loaded at that point.
        /// </summary>
        public static CollectDataUnitCheckor BufferObj = new CollectDataUnitCheckor();

        //存储所有需要监测的提醒信息
        public event TableLogBufferAddLogEvent AddLogEvent;
        /// <summary>
        /// Guards _logList, _logindex and _ismodified. Every method that reads or changes them
        /// takes this lock, and TaskWorkFunc runs under it as well.
        /// </summary>
        public object _lock = new object();

        /// <summary>
        /// Set by each change and cleared after TaskWorkFunc writes the file. While it is false,
        /// the periodic task writes nothing.
        /// </summary>
        private bool _ismodified = false;
        /// <summary>
        /// In-memory record whose entries use WarningFlag "0" for outstanding, "1" for collected
        /// and "2" for dismissed, and NeedWarning "1" only for entries that come from a schedule.
        /// </summary>
        private DataLog _logList = new DataLog();
        /// <summary>
        /// Key-to-entry index over _logList using GenerLogKey. Lookups return the same DLog object
        /// that is held in the list, so changing a flag through the index also changes the saved
        /// entry.
        /// </summary>
        private Dictionary<string, DLog> _logindex = new Dictionary<string, DLog>();
        #endregion

        #region constructor

        public CollectDataUnitCheckor()
        {
            lock (_lock)
            {
                this._ismodified = false;
                // The constructor leaves the record empty when the file is missing, and replaces
                // it with an empty one when the XML cannot be deserialized.
                this.Interval = 10;

                string pathname = LocalPath.LogPath + "DataUnitLog.xml";
                if (!File.Exists(pathname)) return;

                // Reads with Encoding.Default to match the encoding that TaskWorkFunc uses when
                // writing.
                StreamReader streamReader = new StreamReader(pathname, System.Text.Encoding.Default);
                string xmlString = streamReader.ReadToEnd();
                streamReader.Close();

                try
                {
                    this._logList = DCS.Common.Serializer.DeXmlSerialize<DataLog>(xmlString);
                }
                catch (Exception)
                {
                    this._logList = new DataLog();
                }
            }
        }

        #endregion

        #region Method
        #region 生成特征索引
        /// <summary>
        /// Joins the identifying fields with "^^", passing each through PubFunc.IsNull. DCDate and
        /// DCDatetime are not part of the key, so the same unit computed on different runs maps to
        /// one key.
        /// </summary>
        public static string GenerLogKey(DLog dlog)
        {
            string key = PubFunc.IsNull(dlog.CompanyLocalGuid);
            key += "^^" + PubFunc.IsNull(dlog.ClientID);
            key += "^^" + PubFunc.IsNull(dlog.DataSourceCode);
            key += "^^" + PubFunc.IsNull(dlog.SubCompany);
            // The distributor is identified by its ID when one is set, and otherwise by its name.
            // For example, ID "D1" adds "^^D1", while an empty ID with name "North" adds
            // "^^North".
            if (!String.IsNullOrEmpty(dlog.DistributorID)) key += "^^" + PubFunc.IsNull(dlog.DistributorID);
            else key += "^^" + PubFunc.IsNull(dlog.DistributorName);
            key += "^^" + PubFunc.IsNull(dlog.CJFA);
            key += "^^" + PubFunc.IsNull(dlog.CJDX);
            key += "^^" + PubFunc.IsNull(dlog.SJLX);
            key += "^^" + PubFunc.IsNull(dlog.QSRQ);
            key += "^^" + PubFunc.IsNull(dlog.JSRQ);

            return key;
        }
        #endregion

        #region 生成特征索引
        private static Dictionary<string, DLog> _generDictIndex(List<DLog> list)
        {
            Dictionary<string, DLog> _temp = new Dictionary<string, DLog>();
            foreach (DLog d in list)
            {
                string key = CollectDataUnitCheckor.GenerLogKey(d);
                // When keys repeat, the first entry wins. Later duplicates stay in the list but
                // cannot be reached through the index.
                if (!_temp.ContainsKey(key)) _temp.Add(key, d);
            }
            return _temp;
        }
        #endregion

        #region 检测采集信息
        /// <summary>
        /// Recomputes the whole record from the schedules, then replaces _logList and _logindex.
        /// Everything after the schedule loop runs under _lock.
        /// </summary>
        public void CheckCollectInfo()
        {
            //1、计算数据
            DataLog checklogs = new DataLog();
            List<Company> companys = Comm.Tables.Company.getCompanyList(true);
            foreach (Company c in companys)
            {
                foreach (SDCDQSFA sdcd in c.CollectScheme)
                {
                    //a.根据开始时间是否为空，判断是否为自动采集
                    DateTime beginDate = PubFunc.FormatDate(sdcd.SDCDQSFN_KSSJ);
                    // A start time that formats to MinValue yields no expected entries for that
                    // scheme.
                    if (beginDate == DateTime.MinValue) continue;
                    // Limits the window to 30 days: a start two months back becomes today minus
                    // 30.
                    if (beginDate < DateTime.Today.AddDays(-30)) beginDate = DateTime.Today.AddDays(-30);

                    DateTime endDate = DateTime.Today;
                    try
                    {
                        // The scheduled time is read as HH:mm. With CJSJ "18:30" and the time now
                        // 09:00, today's run is still ahead, so the last expected day is
                        // yesterday. An unparsable time lands in the catch, and endDate stays
                        // today.
                        DateTime cj = DateTime.Parse(DateTime.Today.ToString("yyyy-MM-dd") + " " + sdcd.SDCDQSFN_CJSJ + ":00");
                        if (DateTime.Now < cj) endDate = DateTime.Today.AddDays(-1);
                    }
                    catch { }

                    //b.根据时间循环、采集方案的结果为标准，计算出标准的采集数据集
                    for (DateTime currentDate = beginDate; currentDate <= endDate; currentDate = currentDate.AddDays(1))
                    {
                        List<CollectDateTime> cdList = CollectDateTimePubFunc.GetCollectDateTimeList(currentDate, sdcd, c);
                        List<CollectInfo> infos = CollectDateTimePubFunc.GetCollectInfos(cdList, sdcd, c, null);
                        foreach (CollectInfo i in infos)
                        {
                            DLog log = i.ToDLog();
                            // DCDate in yyyyMMdd is what the 60-day retention at the end checks.
                            log.DCDate = currentDate.ToString("yyyyMMdd");
                            // An unparsable scheduled time keeps the day itself, as above.
                            DateTime dcTime;
                            if (!DateTime.TryParse(currentDate.ToString("yyyy-MM-dd") + " " + sdcd.SDCDQSFN_CJSJ + ":00", out dcTime)) dcTime = currentDate;
                            log.DCDatetime = dcTime.ToString("yyyy年MM月dd日 HH:mm:ss");
                            // New expected entries start as outstanding and eligible for a
                            // reminder, until a saved or live flag changes them.
                            log.WarningFlag = "0";
                            log.NeedWarning = "1";
                            checklogs.logs.Add(log);
                        }
                    }
                }
            }



            //2、计算数据
            lock (_lock)
            {
                this._ismodified = true;

                Dictionary<string, DLog> _checklogindex = _generDictIndex(checklogs.logs);

                //对提醒需求日志进行检查
                foreach (DLog d in this._logList.logs)
                {
                    // Only saved flags "1" and "2" are carried over, so a completion or dismissal
                    // survives the recomputation.
                    if (d.WarningFlag == "0") continue;//忽略调需要提醒的日志
                    string key = CollectDataUnitCheckor.GenerLogKey(d);
                    if (_checklogindex.ContainsKey(key))
                    {
                        DLog dlog = _checklogindex[key];
                        dlog.WarningFlag = d.WarningFlag;
                    }
                    else
                    {
                        // A saved unit that no schedule produces anymore is kept for its flag, but
                        // it is excluded from reminders.
                        d.NeedWarning = "0";
                        checklogs.logs.Add(d);
                        _checklogindex.Add(key, d);
                    }
                }


                //获取CollectInfo的实时日志
                List<DLog> currentLogs = TableLogBuffer.BufferObj.GetLogs();
                foreach (DLog log in currentLogs)
                {
                    // Only live entries whose message contains the completion text count as
                    // collected.
                    if (!log.CollectErrMsg.Contains("采集完成")) continue;
                    string key = CollectDataUnitCheckor.GenerLogKey(log);
                    if (_checklogindex.ContainsKey(key))
                    {
                        DLog dlog = _checklogindex[key];
                        dlog.WarningFlag = "1";
                    }
                    else
                    {
                        // Completed units that are not in any schedule are added as non-reminding,
                        // collected entries so that they are saved too.
                        log.NeedWarning = "0";
                        log.WarningFlag = "1";
                        checklogs.logs.Add(log);
                        _checklogindex.Add(key, log);
                    }
                }

                //开始进行补采数据
                //补采的情况
                // 1）如果该计划的采集从未采集过（第一次配置有该情况）
                // 2）在频率允许情况下，如果客户端当前时间晚于计划采集时间，且未采集（该情况主要是客户端采集晚于服务器启动时间）
                // 3）如果客户端当前采集失败，允许补采和频率允许情况下，允许自动补采
                List<CollectInfo> autocList = new List<CollectInfo>();
                DataLog autoLogList = new DataLog();
                try
                {
                    foreach (DLog d in checklogs.logs)
                    {
                        // Entries whose CANMISS is anything other than "0" are never queued for
                        // re-collection.
                        if (d.CANMISS != "0") continue;//忽略补采判断的条件
                        if (d.WarningFlag != "0") continue;//忽略调已经存在采集信息的条目

                        CollectInfo info = d.ToCollectInfo(companys);
                        if (info != null) autocList.Add(info);
                        // The entry is moved out even when ToCollectInfo returns null, so it is
                        // neither saved nor shown as a reminder in this pass.
                        autoLogList.logs.Add(d);
                    }

                    //delete autologlist from currentloglist
                    foreach (DLog d in autoLogList.logs)
                    {
                        // Removed entries drop out of the saved record. The next run computes them
                        // again from the schedules.
                        checklogs.logs.Remove(d);
                    }

                    //刷新内存中，并启动采集
                    if (autocList.Count > 0)
                    {
                        // All infos queued in one pass share a single GUID in TaskDesc, prefixed
                        // with "Auto :".
                        string taskId_forAuto = System.Guid.NewGuid().ToString();
                        foreach (CollectInfo info in autocList)
                            info.TaskDesc = "Auto :" + taskId_forAuto;
                        Collection.CollectionThread.AddCollectInfos(autocList);
                    }
                }
                catch (Exception error)
                {
                    // The failure is only logged, and the record below is still replaced.
                    TxtLogBuffer.BufferObj.Write("执行补充采集工作异常", error.ToString());
                }

                this._logList.logs.Clear();
                foreach (DLog d in checklogs.logs)
                    if (PubFunc.FormatDate(d.DCDate) > DateTime.Today.AddDays(-60))
                        this._logList.logs.Add(d);

                this._logindex = _generDictIndex(this._logList.logs);
            }

        }
        #endregion

        #region 任务处理
        /// <summary>
        /// 线程任务
        /// </summary>
        protected override void TaskWorkFunc()
        {
            lock (_lock)
            {
                // Returns without touching the disk when nothing has changed since the last write.
                if (!this._ismodified) return;
                if (!Directory.Exists(LocalPath.LogPath)) Directory.CreateDirectory(LocalPath.LogPath);

                string xmlString = DCS.Common.Serializer.XmlSerialize(this._logList);
                string pathname = LocalPath.LogPath + "DataUnitLog.xml";
                if (File.Exists(pathname))
                {
                    // Deleting first matters because FileMode.OpenOrCreate does not truncate, so a
                    // shorter new XML would otherwise leave old bytes at the end.
                    File.Delete(pathname);
                }
                FileStream stream = new FileStream(pathname, FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter streamWriter = new StreamWriter(stream, System.Text.Encoding.Default);
                streamWriter.Write(xmlString);
                streamWriter.Flush();
                streamWriter.Close();
                stream.Close();
                stream.Dispose();
                this._ismodified = false;
            }
        }
        #endregion

        #region 对外数据获取方法
        //得到需要提醒的表
        public DataTable GetLogTable()
        {
            // Builds one string column per public DLog property; null values become "". Only
            // outstanding reminders (NeedWarning "1", WarningFlag "0") become rows.
            DataTable table = new DataTable();
            PropertyInfo[] pInfos = typeof(DLog).GetProperties();
            foreach (PropertyInfo p in pInfos) table.Columns.Add(p.Name);

            lock (_lock)
            {
                foreach (DLog d in this._logList.logs)
                {
                    if (d.NeedWarning == "1" && d.WarningFlag == "0")
                    {
                        DataRow row = table.NewRow();
                        foreach (PropertyInfo p in pInfos)
                        {
                            object objValue = p.GetValue(d, null);
                            row[p.Name] = objValue == null ? "" : objValue.ToString();
                        }
                        table.Rows.Add(row);
                    }
                }
            }
            return table;

        }
        #endregion
        #endregion

        #region 对外写入操作
        //添加采集日志信息
        public void WriteLog(DLog dLog, string flag)
        {
            // Flag "1" and messages without the completion text return early, and in both cases
            // the event is not raised.
            if (flag=="1") return;
            if (!dLog.CollectErrMsg.Contains("采集完成")) return;

            lock (_lock)
            {
                this._ismodified = true;
                string key = CollectDataUnitCheckor.GenerLogKey(dLog);
                // A known unit is marked collected. An unknown one is added as a non-reminding
                // collected entry and indexed, so a later CheckCollectInfo keeps it.
                if (this._logindex.ContainsKey(key))
                {
                    this._logindex[key].WarningFlag = "1";
                }
                else
                {
                    dLog.WarningFlag = "1";
                    dLog.NeedWarning = "0";
                    this._logList.logs.Add(dLog);
                    this._logindex.Add(key, dLog);
                }
            }


            // The event is raised outside the lock, with the caller's flag.
            if (AddLogEvent != null)
                AddLogEvent(dLog,flag);
        }

        //删除一个警告
        public bool DeleteLog(DLog dLog)
        {
            //定义所有日志删除掉的方法
            lock (_lock)
            {
                // Only an outstanding reminder becomes "2" (dismissed), and CheckCollectInfo
                // carries that flag over. The method returns true and marks the record modified
                // even when nothing matched.
                string key = CollectDataUnitCheckor.GenerLogKey(dLog);
                if (this._logindex.ContainsKey(key))
                    if (this._logindex[key].NeedWarning == "1" && this._logindex[key].WarningFlag == "0")
                        this._logindex[key].WarningFlag = "2";
                this._ismodified = true;
            }

            return true;
        }


        public bool DeleteAll()
        {
            try
            {
                lock (_lock)
                {
                    // Dismisses every outstanding reminder at once, using the same rule as
                    // DeleteLog.
                    foreach (DLog d in this._logList.logs)
                        if (d.NeedWarning == "1" && d.WarningFlag == "0")
                            d.WarningFlag = "2";

                    this._ismodified = true;
                }

                return true;
            }
            catch (Exception error)
            {
                TxtLogBuffer.BufferObj.Write(this.TaskName + "删除全部提醒数据出现异常：", error.ToString());
                return false;
            }
        }

        public override void Stop()
        {
            // Clears IsAlive first, then writes any pending changes. TaskWorkFunc takes the same
            // lock again, which works because C# locks are reentrant on one thread.
            this.IsAlive = false;
            lock (this._lock)
            {
                if (this._ismodified) this.TaskWorkFunc();
            }

            base.Stop();
        }

        #endregion
    }
}
