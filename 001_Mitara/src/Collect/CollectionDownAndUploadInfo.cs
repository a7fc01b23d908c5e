/*
 * Periodic task that goes through the companies returned by getCompanyList(true). For each one it
 * handles earlier-version data when the server is online, then sends this client's version and
 * updates the distributor collection times. Each company runs in its own try block, so a failure
 * is logged and the loop continues with the next company.
 */
using System;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using Comm;
using Comm.Tables;
using Comm.DataDeal;

namespace Mitara.Collect
{
    /// <summary>
    /// 线程-本地客户端采集配置信息与服务器进行更新
    /// </summary>
    public class CollectionDownAndUploadInfo : ThreadTaskBase
    {
        #region 变量定义
        /// <summary>
        /// 定义与服务器自动更新线程
        /// </summary>
        public static CollectionDownAndUploadInfo ThreadObj = new CollectionDownAndUploadInfo();

        private object _lock = new object();

        /// <summary>
        /// Sent to the server as is, and stays "" unless a caller sets it before the task runs.
        /// </summary>
        public string VersionInfo = "";

        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        public CollectionDownAndUploadInfo()
        {
            this.Interval = 60 * 60 * 12;//12小时
            this.TaskName = "与服务器自动更新线程";
        }

        #region 线程工作函数
        /// <summary>
        /// 线程工作任务
        /// </summary>
        protected override void TaskWorkFunc()
        {
            //1.得到公司信息列表
            List<Company> companys = Company.getCompanyList(true);

            foreach (Company c in companys)
            {
                try
                {
                    // The online check only guards DealBeforeVersionData. The next two calls run
                    // whether or not the company is online.
                    if (c.CheckIsOnLine(true))
                        c.DealBeforeVersionData(); //处理之前版本的应对数据	                    
                    c.UpdateClientVersion(this.VersionInfo); //更新客户端的信息到服务器
                    c.UpdateDistributorCollectTime(); //更新渠道商的采集时间等信息
                }
                catch (Exception error)
                {
                    TxtLogBuffer.BufferObj.Write(this.TaskName + c + " 从服务器上下载信息时出现错误",error.ToString());
                }
            }
           
        }
        #endregion
      
    }
}
