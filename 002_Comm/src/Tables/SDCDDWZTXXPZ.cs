/*
 * Wraps one configuration DataRow for a unit's scheduled collection and exposes its columns as
 * string properties. The constructor keeps the row, then copies each column through its property
 * setter inside its own try block. A missing column therefore leaves that property at its empty
 * default, and loading goes on with the next column. The PZID and MC setters also write back into
 * the wrapped row, while every other setter only changes its local field. Many getters trim on
 * read, so values are stored as given and trimmed only when returned.
 */
using System;
using System.Data;
using DCS.Common;

namespace Comm.Tables
{
    /// <summary>
    /// 单位定向信息配置
    /// </summary>
    public class SDCDDWZTXXPZ
    {
        /// <summary>
        /// The wrapped row. The PZID and MC setters write into it, so it must be assigned before
        /// those setters run, and they fail if it is null.
        /// </summary>
        private System.Data.DataRow drData;
        private string strPzid = "";
        private string strDataSetId = "";
        private string strCollectName = "";
        private string _FLLS = "";
        private string _CJQJQS = "";//采集期间起始小时
        private string _CJQJJS = "";//采集期间结束小时
        private string _SJQJQS = "";//时间期间起始点
        private string _SJQJJS = "";//时间期间结束点
        private string _RWLX = "";//任务类型，正式,模拟,般回
        private string _LJSCSJ = "";//剩余生成时间
        private string strSFSD = "";//是否锁定
        private string strUpTime = "";//间隔时间
        private string strMode = "";//轮询标识
        private string strRound = "";//轮询次数
        private string strRoundPoint = "";//轮询时间点
        private string _SDCDDWZTXXPZ_KSRQ = "";//开始日期
        private string strUrl = "";
        private string strDBID = "";
        private string strCompanyId = "";
        private string strCustomerId = "";
        
        private string strGuid = "";//GUID

        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parRow"></param>
        public SDCDDWZTXXPZ(System.Data.DataRow parRow, string strPzid, AES myAES)
        {
            if (parRow != null)
            {
                // Assigned first because the PZID and MC setters called below write into drData.
                drData = parRow;
                // Each column has its own try. An absent column makes the DataRow indexer throw,
                // and this skips only that one value.
                try
                {
                    // The value is trimmed here and, through the setter, the trimmed text is
                    // written back into the same column of the row.
                    SDCDDWZTXXPZ_PZID = parRow["SDCDDWZTXXPZ_PZID"].ToString().Trim();
                }
                catch { }
                try
                {
                    // Stored in strDataSetId, which SJFA_Display also reads.
                    SDCDDWZTXXPZ_CJFABH = parRow["SDCDDWZTXXPZ_CJFABH"].ToString();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_FLLS = parRow["SDCDDWZTXXPZ_FLLS"].ToString();
                }
                catch { }

                try
                {
                    // The MC setter also writes the trimmed name back into the row.
                    SDCDDWZTXXPZ_MC = parRow["SDCDDWZTXXPZ_MC"].ToString().Trim();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_SFSD = parRow["SDCDDWZTXXPZ_SFSD"].ToString();
                }
                catch { }
                try
                {
                    // Read from the SDCDDWXX_CSSJ column, not an SDCDDWZTXXPZ one. The getter
                    // trims it on each read.
                    SDCDDWXX_CSSJ = parRow["SDCDDWXX_CSSJ"].ToString();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_ZQMS = parRow["SDCDDWZTXXPZ_ZQMS"].ToString(); 
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_ZQJG = parRow["SDCDDWZTXXPZ_ZQJG"].ToString();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_ZQRQ = parRow["SDCDDWZTXXPZ_ZQRQ"].ToString();
                }
                catch { }
                try
                {
                    // Stored untrimmed. The KSRQ getter trims it on read.
                    SDCDDWZTXXPZ_KSRQ = parRow["SDCDDWZTXXPZ_KSRQ"].ToString();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_CJQJQS = parRow["SDCDDWZTXXPZ_CJQJQS"].ToString();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_CJQJJS = parRow["SDCDDWZTXXPZ_CJQJJS"].ToString();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_SJQJQS = parRow["SDCDDWZTXXPZ_SJQJQS"].ToString();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_SJQJJS = parRow["SDCDDWZTXXPZ_SJQJJS"].ToString();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_RWLX = parRow["SDCDDWZTXXPZ_RWLX"].ToString();
                }
                catch { }
                try
                {
                    SDCDDWZTXXPZ_LJSCSJ = parRow["SDCDDWZTXXPZ_LJSCSJ"].ToString();
                }
                catch { }
                try
                {
                    // Customer, company and GUID values also come from SDCDDWXX_ columns. All
                    // three getters trim.
                    CustomerId = parRow["SDCDDWXX_KHBH"].ToString();
                }
                catch { }
                try
                {
                    CompanyId = parRow["SDCDDWXX_DWBH"].ToString();
                }
                catch { }
                try
                {
                    Guid = parRow["SDCDDWXX_GUID"].ToString();
                }
                catch { }
                // Assigns the same row reference again. The wrapped row is unchanged.
                drData = parRow;
            }
            
        }

        /// <summary>
        /// 单位定向信息配置数据行
        /// </summary>
        public System.Data.DataRow drSDCDDWZTXXPZ
        {
            get { return drData; }
        }

        /// <summary>
        /// 单体配置
        /// </summary>
        public string SDCDDWZTXXPZ_PZID
        {
            get { return strPzid; }
            // The row is written first. If drData is null the assignment throws before strPzid
            // changes.
            set { drData["SDCDDWZTXXPZ_PZID"] = value; strPzid = value; }
        }

        /// <summary>
        /// 采集类型ID
        /// </summary>
        public string SDCDDWZTXXPZ_CJFABH
        {
            // Shares strDataSetId with SJFA_Display, so a change here also changes the display
            // text.
            get { return strDataSetId; } 
            set { strDataSetId = value; }
        }


        /// <summary>
        /// 流水ID
        /// </summary>
        public string SDCDDWZTXXPZ_FLLS
        {
            get { return _FLLS; }
            set { _FLLS = value; }
        }

        /// <summary>
        /// 采集类型名称
        /// </summary>
        public string SDCDDWZTXXPZ_MC
        {
            get { return strCollectName; }
            // Like PZID, this updates the row before the local field.
            set { drData["SDCDDWZTXXPZ_MC"] = value; strCollectName = value; }
        }
        /// <summary>
        /// 采集期间起始小时
        /// </summary>
        public string SDCDDWZTXXPZ_CJQJQS
        {
            get { return _CJQJQS; }
            set { _CJQJQS = value; }
        }

        /// <summary>
        /// 采集期间结束小时
        /// </summary>
        public string SDCDDWZTXXPZ_CJQJJS
        {
            get { return _CJQJJS; }
            set { _CJQJJS = value; }
        }

        /// <summary>
        /// 时间期间起始
        /// </summary>
        public string SDCDDWZTXXPZ_SJQJQS
        {
            get { return _SJQJQS; }
            set { _SJQJQS = value; }
        }

        /// <summary>
        /// 时间期间结束
        /// </summary>
        public string SDCDDWZTXXPZ_SJQJJS
        {
            get { return _SJQJJS; }
            set { _SJQJJS = value; }
        }

        /// <summary>
        /// 任务类型，正式，模拟，般回
        /// </summary>
        public string SDCDDWZTXXPZ_RWLX
        {
            get { return _RWLX; }
            set { _RWLX = value; }
        }

        /// <summary>
        /// 剩余生成时间
        /// </summary>
        public string SDCDDWZTXXPZ_LJSCSJ
        {
            get { return _LJSCSJ; }
            set { _LJSCSJ = value; }
        }

        /// <summary>
        /// 显示名称为 名称&"_"&标题
        /// </summary>
        public string SJFA_Display
        {
            // Joins CJFABH and MC with an underscore, as stored and without extra trimming.
            // Example: 02 and Sales give 02_Sales. Both empty give _.
            get { return strDataSetId + "_" + strCollectName; }
        }

        /// <summary>
        /// 是否锁定
        /// </summary>
        public string SDCDDWZTXXPZ_SFSD
        {
            // Trims on each read. The stored field keeps any spaces passed to the setter.
            get { return strSFSD.Trim(); }
            set { strSFSD = value;}
        }

        /// <summary>
        /// 间隔时间
        /// </summary>
        public string SDCDDWXX_CSSJ
        {
            get { return strUpTime.Trim(); }
            set { strUpTime = value;}
        }

        /// <summary>
        /// 轮询标识
        /// </summary>
        public string SDCDDWZTXXPZ_ZQMS
        {
            get { return strMode.Trim(); }
            set { strMode = value;}
        }

        /// <summary>
        /// 轮询次数
        /// </summary>
        public string SDCDDWZTXXPZ_ZQJG
        {
            // Stored as text. Any numeric use requires the caller to parse the trimmed string.
            get { return strRound.Trim();}
            set { strRound = value;}
        }

        /// <summary>
        /// 轮询时间点
        /// </summary>
        public string SDCDDWZTXXPZ_ZQRQ
        {
            get { return strRoundPoint.Trim(); }
            set { strRoundPoint = value;}
        }
        /// <summary>
        /// 开始日期
        /// </summary>
        public string SDCDDWZTXXPZ_KSRQ
        {
            get { return _SDCDDWZTXXPZ_KSRQ.Trim(); }
            set { _SDCDDWZTXXPZ_KSRQ = value; }
        }

        /// <summary>
        /// 地址
        /// </summary>
        public string Url
        {
            // Url and DBID are not loaded by the constructor and stay empty until set.
            get { return strUrl.Trim(); }
            set { strUrl = value;}
        }
        /// <summary>
        /// DBID
        /// </summary>
        public string DBID
        {
            get { return strDBID.Trim(); }
            set { strDBID = value; }
        }

        /// <summary>
        /// 单位ID
        /// </summary>
        public string CompanyId
        {
            get { return strCompanyId.Trim(); }
            set { strCompanyId = value; }
        }

        /// <summary>
        /// 客户ID
        /// </summary>
        public string CustomerId
        {
            get { return strCustomerId.Trim(); }
            set { strCustomerId = value; }
        }

        /// <summary>
        /// GUID
        /// </summary>
        public string Guid
        {
            // Loaded from SDCDDWXX_GUID and returned trimmed.
            get { return strGuid.Trim(); }
            set { strGuid = value; }
        }
    }
}
