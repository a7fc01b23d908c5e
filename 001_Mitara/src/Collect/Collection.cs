/*
 * Executes queued collection tasks and turns each query result into a packed data file for upload.
 * Producers call AddCollectInfos on the shared Collection.CollectionThread, including
 * CollectionImmediateTask here, which asks each company for server-requested tasks every 300
 * seconds. Collection's work function drains the queue under a lock and runs ExceDataCollect for
 * each task. ExceDataCollect opens the source database and calls SaveData, which runs the object's
 * SQL with its date tokens substituted, writes the rows to a temporary text file, packs them into
 * a .dat archive and renames it to .rar. A log record with timing and outcome is written
 * afterwards.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Comm; //LocalPath
using Comm.Tables;
using System.Data;
using PeldeZo.NETDB;
using DCS.Common;
using DCS.Interface;

namespace Mitara.Collect
{
    /// <summary>数据采集任务
    /// </summary>
    public class Collection : ThreadTaskBase
    {
        public Collection()
        {
            this.Interval = 1;//线程休眠间隔为1秒
            TaskName = "自动采集执行线程";
        }

        /// <summary>
        /// Guards _tcil, which producer tasks fill from other threads.
        /// </summary>
        private object _lock = new object();

        private List<CollectInfo> _tcil = new List<CollectInfo>();

        public void AddCollectInfos(List<CollectInfo> list)
        {
            lock (_lock)
                _tcil.AddRange(list);
        }

        protected override void TaskWorkFunc()
        {
            // Copies and clears the queue inside the lock, then runs the slow collections outside
            // it, so AddCollectInfos is not blocked while they run. Each task has its own try, so
            // a failure is logged and the remaining tasks still run.
            List<CollectInfo> templist = new List<CollectInfo>();
            lock (_lock)
            {
                templist.AddRange(_tcil);
                _tcil.Clear();
            }
            foreach (CollectInfo ci in templist)
            {
                try
                {
                    ExceDataCollect(ci);
                }
                catch (Exception e)
                {
                    TxtLogBuffer.BufferObj.Write(TaskName, string.Format("执行【{0}】的采集出现异常:{1}", ci.ToString(), e.ToString()));
                }
            }
        }

        public void ExceDataCollect(CollectInfo ci)
        {
            //创建临时存放数据的文件夹
            string datafilepath = LocalPath.GetDataDirectory("Data", ci.CompanyLocalGuid);
            // Creates LocalPath.DataPath first, then the company's folder named from
            // CompanyLocalGuid; SendData later scans DataPath for finished files.
            if (!Directory.Exists(datafilepath))
            {
                if (!Directory.Exists(LocalPath.DataPath)) Directory.CreateDirectory(LocalPath.DataPath);
                Directory.CreateDirectory(datafilepath);
            }

            //连接数据库
            Database db = new Database(ci.DataSource.SDCDJXS_DBType, ci.DataSource.SDCDJXS_DBMC, ci.DataSource.SDCDJXS_YHM, ci.DataSource.SDCDJXS_DLMM, ci.DataSource.SDCDJXS_DBFWM, "", 3600, ci.DataSource.SDCDJXS_PORT);
            // The connection is disposed in the outer finally whether or not collection succeeds.
            try
            {
                TxtLogBuffer.BufferObj.Write("开始执行采集：", ci.ToString());
                DLog dlog = ci.ToDLog();
                // Each run gets a fresh lowercase DCID, which SaveData copies into the file
                // header, so reruns of the same task stay distinguishable.
                dlog.DCID = System.Guid.NewGuid().ToString().ToLower();//指定新的guid;
                int errorTimes = 0;
                errorTimes++;
                try
                {
                    dlog.CollectBeginTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                        SaveData(db, dlog, ci);
                }
                catch (Exception e)
                {
                    // SaveData logs and rethrows; catching the exception here keeps the message in
                    // dlog.CollectErrMsg, so the log record below is still written with start and
                    // end times.
                    dlog.CollectErrMsg = "采集尝试第" + Convert.ToString(errorTimes) + "次异常：" + e.Message;
                    TxtLogBuffer.BufferObj.Write(TaskName + "获取结果集时出错：", e.ToString());
                }
                finally
                {
                    dlog.CollectEndTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                }
                // Log type "0" marks the collection record; SendData writes type "1" for
                // transfers.
                TableLogBuffer.BufferObj.WriteLog(dlog, "0");
            }
            finally
            {
                //断开数据库连接
                db.Dispose();
            }
        }
         
        private void SaveData(Database db, DLog dlog, CollectInfo ci)
        {
            // Copies the task identity from dlog into the DataFileInfo header, which ZipWriter
            // stores alongside the data.
            DataFileInfo dfi = new DataFileInfo();
            string fileNameWithPath = "";

            try
            {
                //写入dfi文件信息
                dfi.ClientID = dlog.ClientID;
                dfi.SubCompany = dlog.SubCompany;
                dfi.DistributorID = dlog.DistributorID;
                dfi.DistributorName = dlog.DistributorName;
                dfi.DCDate = dlog.DCDate;
                dfi.DCDatetime = dlog.DCDatetime;
                dfi.DCID = dlog.DCID;
                dfi.CJFA = dlog.CJFA;
                dfi.CJDX = dlog.CJDX;
                dfi.SJLX = dlog.SJLX;
                dfi.QSRQ = dlog.QSRQ;
                dfi.JSRQ = dlog.JSRQ;
                dfi.SourceFileName = dlog.RWLX;

                //文件名称
                fileNameWithPath = dfi.DCDate + "_" + dfi.ClientID + "_" + dfi.SubCompany + "_" + dfi.CJFA + "_" + dfi.CJDX + "_" + dfi.SJLX + Guid.NewGuid().ToString().Substring(0, 8);
                // The name is DCDate_ClientID_SubCompany_CJFA_CJDX_SJLX followed directly by eight
                // GUID characters, so repeated runs of the same task do not collide. The log
                // records the .rar name, while the archive is first written as .dat.
                dlog.FileName = fileNameWithPath + ".rar";//文件名称
                //加入本地路径
                fileNameWithPath = string.Format(@"{0}\{1}.dat", LocalPath.GetDataDirectory("Data", dlog.CompanyLocalGuid), fileNameWithPath);

                //读取数据信息
                int recCount = 0;
                ZipWriter zip = null;
                // Rows go to a sibling .txt file before being packed.
                string txtfn = Path.ChangeExtension(fileNameWithPath, "txt");
                #region 读取sql表达式，并且转换之。对于固定@开头的 时间标签进行转义
                string strSql = ci.CJDX.SDCDCJDX_QCLNR;
                // Scans each '@' in the SQL and compares the next six characters
                // case-insensitively. @sdate becomes the quoted QSRQ and @edate the quoted JSRQ,
                // so QSRQ X turns "@SDate" into 'X'. Only the first six characters are matched,
                // and the search resumes one past the '@' in the rewritten text.
                int flagin = 0, indexin = 0;
                for (; (flagin = strSql.IndexOf('@', indexin)) > 0; indexin = flagin + 1)
                {
                    string str = strSql.Substring(flagin, Math.Min(6, strSql.Length - flagin));
                    if (str.ToLower() == "@sdate")
                        strSql = strSql.Substring(0, flagin) + "'" + ci.QSRQ + "'" + strSql.Substring(flagin + 6);
                    else if (str.ToLower() == "@edate")
                        strSql = strSql.Substring(0, flagin) + "'" + ci.JSRQ + "'" + strSql.Substring(flagin + 6);
                }
                #endregion
                dlog.SQLContent = strSql;
                dfi.SQLContent = dlog.SQLContent;
                IDataReader reader = null;
                db.IsSql = true;
                db.RunProc(strSql, out reader);
                TxtLogBuffer.BufferObj.Write("采集sql执行成功:", strSql);
                if (reader != null)
                {
                    //建立字段
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Column names become the header's field list, in reader order, before any
                        // row is read.
                        dfi.Fields.Add(new DataFileField(reader.GetName(i)));
                    }
                }
                if (reader != null)
                {
                    // Values are streamed through a 256 KB buffer to the text file rather than
                    // held in memory.
                    TxtFileBuffer buffer = new TxtFileBuffer(1024 * 256, txtfn);//256KB
                    buffer.BeginSave();
                    try
                    {
                        while (reader.Read())
                        {
                            recCount++;
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                // Each value is followed by a NUL separator, with nothing extra
                                // between rows. DateTime values become yyyyMMdd, and other values
                                // are trimmed and stripped of embedded NULs so they cannot look
                                // like separators; DBNull becomes an empty string.
                                string type = reader[i].GetType().Name.ToString().ToLower();
                                if (type == "DateTime".ToLower())
                                    buffer.SaveTxt(string.Format("{0}\0", Convert.ToDateTime(reader[i]).ToString("yyyyMMdd")));
                                else
                                    buffer.SaveTxt(string.Format("{0}\0", reader[i] == null ? "" : reader[i].ToString().Trim().Replace("\0", "")));
                            }
                        }
                    }
                    finally
                    {
                        // Flushes the buffer and closes the reader even when reading throws.
                        buffer.EndSave();
                        if (reader != null) reader.Close();
                    }
                }
                //写dfi文件
                dfi.RecCount = recCount;
                dlog.RecCount = recCount;
                zip = new ZipWriter(dfi, fileNameWithPath, "");
                // An empty result still produces an archive holding only the header, with RecCount
                // 0; the text file is added and deleted only when rows exist.
                if (recCount > 0)
                {
                    zip.PutDCSDataFile(txtfn);
                    if (File.Exists(txtfn)) File.Delete(txtfn);
                }
                zip.Finish();
                zip.Close();
                //修改扩展名为rar
                string rarfn = Path.ChangeExtension(fileNameWithPath, "rar");
                // File.Delete does nothing when no .rar exists and otherwise clears an older file
                // of that name. SendData picks up only .rar files, so the archive becomes visible
                // for upload once it is complete.
                File.Delete(rarfn);//删除已有文件
                File.Move(fileNameWithPath, rarfn);
                dlog.CollectErrMsg = "采集完成！";
                TxtLogBuffer.BufferObj.Write( ci.ToString(), " 采集完成，数据量["+recCount+"] \r\n 文件路径：[" + rarfn + "] ");
            }
            catch (Exception  e)
            {
                TxtLogBuffer.BufferObj.Write(TaskName + "读取数据时发生异常！", e.ToString());
                // Rethrows so that ExceDataCollect records the failure in dlog.
                throw;
            }
            finally
            {
                // Removes any .txt or unfinished .dat left behind by a failure; after success,
                // neither file remains.
                if (File.Exists(Path.ChangeExtension(fileNameWithPath, "txt"))) File.Delete(Path.ChangeExtension(fileNameWithPath, "txt"));
                if (File.Exists(Path.ChangeExtension(fileNameWithPath, "dat"))) File.Delete(Path.ChangeExtension(fileNameWithPath, "dat"));
            }
        }

        public override void Stop()
        {
            // Marks the task as stopping, then drains whatever is still queued on the calling
            // thread. The nested lock in TaskWorkFunc succeeds because C# locks are reentrant for
            // the same thread.
            IsAlive = false;
            lock (_lock)
            {
                if (_tcil.Count > 0)
                    TaskWorkFunc();
            }
            base.Stop();
        }
        /// <summary> 数据采集线程(静态)
        /// </summary>
        public static Collection CollectionThread = new Collection();
    }
    public class CollectionImmediateTask : ThreadTaskBase
    {
        /// <summary> 数据采集线程(静态)
        /// </summary>
        /// 
        public static CollectionImmediateTask ThreadObj = new CollectionImmediateTask();
        private object _lock = new object();

        public CollectionImmediateTask()
        {
            this.Interval = 300;//线程休眠间隔为300秒
            TaskName = "与服务器自动更新线程";
        }

        protected override void TaskWorkFunc()
        {
            // Each company is asked for pending server-requested tasks inside its own try, so a
            // failing company is logged and the others still proceed; tasks already gathered
            // before that failure stay in the batch.
            List<Company> list = Company.getCompanyList(true);
            List<CollectInfo> colinfolist = new List<CollectInfo>();

            foreach (Company c in list)
            {
                try
                {
                    DataSet ds = c.GetImmediateTaskInfo();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        string rwbh = dr["SDCDDWZTXXPZ_CJFABH"].ToString().Trim();//采集方案编码
                        string rwlx = dr["SDCDDWZTXXPZ_RWLX"].ToString().Trim();//任务类型
                        #region 任务类型：1：日周月 3：日 4：周 5：月
                        // Accepts only the rwlx values that GetCollectDateTimeList(DateTime,
                        // string) has a branch for.
                        if (rwlx != "1" &&
                            rwlx != "3" &&
                            rwlx != "4" &&
                            rwlx != "5")
                            continue;
                        #endregion 任务类型：1：日周月 3：日 4：周 5：月
                        string cjsj = dr["SDCDDWZTXXPZ_LJSCSJ"].ToString().Trim();
                        // A date that PubFunc.FormatDate cannot read comes back as
                        // DateTime.MinValue, and the row is skipped.
                        DateTime cjDateTime = PubFunc.FormatDate(cjsj);
                        if (cjDateTime == DateTime.MinValue) continue;

                        //获取起始和终止的日期
                        List<CollectDateTime> cdtlist = CollectDateTimePubFunc.GetCollectDateTimeList(cjDateTime, rwlx);

                        //生成采集任务        
                        foreach (SDCDQSFA sdcdqsfa in c.CollectScheme)
                        {
                            // rwbh limits generation, across all of the company's schemes, to
                            // collection objects whose SDCDFADXGL_FA equals it. After all schemes
                            // are expanded, UpdateTaskStatus sets that task's status to "0".
                            List<CollectInfo> ciist = CollectDateTimePubFunc.GetCollectInfos(cdtlist, sdcdqsfa, c,rwbh);//生成当前方案的任务列表 。在此任务列表中，包含了所有的采集任务
                            colinfolist.AddRange(ciist);
                        }
                        //修改操作单位表sddwzt的采集状态  1：采集中   0：非采集中
                        c.UpdateTaskStatus(rwbh, "0");
                    }
                }
                catch (Exception e)
                {
                    TxtLogBuffer.BufferObj.Write(TaskName + "\r\n" + c.ToString() + "与服务器自动更新时出现错误", e.ToString());
                }


            }
            try
            {

                // All server tasks from this pass share one "ServerTask :" tag, and the batch is
                // queued even when it is empty.
                string newGuid = Guid.NewGuid().ToString();
                foreach (CollectInfo ci in colinfolist)
                    ci.TaskDesc = "ServerTask :" + newGuid;
                //添加进采集队列
                Collection.CollectionThread.AddCollectInfos(colinfolist);
            }
            catch (Exception e)
            {
                TxtLogBuffer.BufferObj.Write("数据采集时出错", e.ToString());
            }

        }
    

    }
}
