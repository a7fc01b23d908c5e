/*
 * Holds one collection job: company, client id, data source, delegation, distributor, collection
 * unit, data type and date range. ToDLog copies these values into a new DLog, reading the source,
 * delegation and unit records only when they are set, and stamps it with the current date and
 * time. ToString gives a one-line text summary of the job.
 */
using System;

namespace Comm.Tables
{
    /// <summary>
    /// 一个待执行的采集任务
    /// </summary>
    public class CollectInfo
    {
        public string CompanyLocalGuid = "";
        public string CompanyName = "";
        public string PZID = "";
        public SDCDJXS DataSource;//数据源
        public SDCDDWWTGS WTGS;//委托关系
        public string JXDM = "";
        public string JXMC = "";
        public SDCDCJDX CJDX;//采集单体
        public string SJLX = "0";//0：日 1：周 2：月
        public string QSRQ = "";
        public string JSRQ = "";
        public string TaskDesc = "";//任务说明：Auto/Manual/ServerTask

        /// <summary>
        /// 生成采集日志（DLog.ToCollectInfo的逆过程）
        /// </summary>
        public DLog ToDLog()
        {
            DLog dlog = new DLog();
            dlog.CompanyLocalGuid = CompanyLocalGuid;
            dlog.CompanyName = CompanyName;
            dlog.ClientID = PZID;
            // When a referenced record is null, the matching DLog fields keep whatever value the
            // DLog constructor gave them.
            if (DataSource != null)
            {
                dlog.DataSourceCode = DataSource.SDCDJXS_ID;
                dlog.DataSourceName = DataSource.SDCDJXS_MC;
            }
            if (WTGS != null)
            {
                dlog.SubCompany = WTGS.SDCDDWWTGS_WTID;
                dlog.SubCompanyName = WTGS.SDCDDWWTGS_MC;
            }
            dlog.DistributorID = JXDM;
            dlog.DistributorName = JXMC;
            if (CJDX != null)
            {
                dlog.CJFA = CJDX.SDCDFADXGL_FA;
                dlog.CJFAMC = CJDX.SDCDFADXGL_FAMC;
                dlog.CJDX = CJDX.SDCDCJDX_BH;
                dlog.CJDXMC = CJDX.SDCDCJDX_MC;
                dlog.CANMISS = CJDX.SDCDCJDX_CANMISS;
            }
            dlog.SJLX = SJLX;
            dlog.QSRQ = QSRQ;
            dlog.JSRQ = JSRQ;
            // A null TaskDesc is stored as an empty string. Any other value is copied as is.
            dlog.RWLX = TaskDesc ?? "";
            // DCDate is eight digits in year-month-day order, and DCDatetime is a readable form
            // with Chinese date units. Both are read from the local clock.
            dlog.DCDate = DateTime.Today.ToString("yyyyMMdd");
            dlog.DCDatetime = DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
            return dlog;
        }

        public override string ToString()
        {
            // A null CJDX prints an empty unit name, and SJLX is printed as its raw code.
            return string.Format("{0}[{1}] 经销商:{2}({3}) 单体:{4} 数据类型:{5} 期间:{6}~{7} {8}",
                CompanyName, PZID, JXMC, JXDM, CJDX == null ? "" : CJDX.SDCDCJDX_MC, SJLX, QSRQ, JSRQ, TaskDesc);
        }
    }
}
