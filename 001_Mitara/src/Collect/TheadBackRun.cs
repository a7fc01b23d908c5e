/*
 * Daily maintenance task: it passes the retention day count to TxtLogBuffer.LogManage and deletes
 * files in each company's history folder that are older than that count. The count starts at 30
 * and can be changed with SetBackupDay.
 */
#region using
using System;
using System.Collections.Generic;
using System.IO;
using Comm;
#endregion

namespace Mitara.Collect
{
    /// <summary>
    /// 线程--后台维护，仅做定期清除过期数据和日志
    /// </summary>
    class TheadBackRun : Comm.ThreadTaskBase
    {
        #region '-----------------变量定义------------------'
        /// <summary>
        /// 定义维护的线程
        /// </summary>
        public static TheadBackRun ThreadObj = new TheadBackRun();
        /// <summary>
        /// Retention in days, used both for the log cleanup and for the history file cleanup.
        /// </summary>
        private int _backupDay = 30;
        #endregion

        #region '-----------------类成员定义------------------'
        /// <summary>
        /// 构造函数
        /// </summary>
        public TheadBackRun()
        {
            this.Interval = 60 * 60 * 24*1;//24小时
            this.TaskName = "后台维护线程 （清除过期数据和日志）";

        }

        /// <summary>
        /// 设置清除数据天数
        /// </summary>
        /// <param name="backupDay"></param>
        public void SetBackupDay(string backupDay)
        {
            try
            {
                // An empty string keeps the current value, and an unparsable one is ignored by the
                // catch. Zero or a negative number resets the value to 30: "7" gives 7, "0" gives
                // 30, and "abc" leaves it unchanged.
                this._backupDay = backupDay==""?this._backupDay:Int32.Parse(backupDay);
            }
            catch
            {
            }
            if (this._backupDay <=0) this._backupDay=30;
        }
        #endregion

        #region '------------------线程任务------------------'
        /// <summary>
        /// 线程任务
        /// </summary>
        protected override void TaskWorkFunc()
        {	

            TxtLogBuffer.BufferObj.LogManage(this._backupDay);
            ClearHistoryData();
        }
        #endregion

        #region 清除历史数据
        private void ClearHistoryData()
        {
            //首先判断文件夹是否存在
            if (!Directory.Exists(LocalPath.HistoryPath)) return;

            List<Comm.Tables.Company> companys = Comm.Tables.Company.getCompanyList(false);
            foreach (Comm.Tables.Company c in companys)
            {
                //1、得到需要处理的文件夹
                string saveDir = LocalPath.HistoryPath + c.CompanyLocalGuid + "\\";
                if (!Directory.Exists(saveDir)) continue;

                //2、得到该文件夹下的所有差异文件
                string[] difFiles = Directory.GetFiles(saveDir);

                //3、删除符合规则的文件
                foreach (string filePath in difFiles)
                {
                    try
                    {
                        // Age is counted in whole days from today's midnight, and a file is
                        // deleted only when that count is strictly greater. With 30, a file last
                        // written 31 days ago at 15:00 gives 30 days and 9 hours and is kept; one
                        // written 32 days ago at 15:00 gives 31 and is deleted.
                        if ((System.DateTime.Today - File.GetLastWriteTime(filePath)).Days > this._backupDay) File.Delete(filePath);
                    }
                    catch (Exception error)
                    {
                        // A failure on one file is logged, and the rest of the files are still
                        // processed.
                        TxtLogBuffer.BufferObj.Write(this.TaskName + "清除历史数据文件【" + filePath + "】时出错!", error.ToString());
                    }
                }
            }
        }
        #endregion
    }
}
