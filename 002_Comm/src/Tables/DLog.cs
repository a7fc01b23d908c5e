/*
 * Holds one collection log entry as a flat, XML-serializable record in which every property is
 * written as an attribute and nearly all values are strings. Three code properties (SJLX, RWLX,
 * WarningFlag) each have a companion label property whose getter derives a fixed label from the
 * code, and each code's setter copies that label into the backing field. Instances come from
 * defaults, from a DataRow by reflection, or from XML. ToCollectInfo then resolves the entry
 * against a company list, walking company, collection scheme and collection object in that order,
 * and gives null as soon as one step finds no match.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Globalization;

namespace Comm.Tables
{
    /// <summary>
    /// 采集日志
    /// </summary>
    [Serializable]
    public class DLog
    {
        /// <summary>
        /// Each property wraps a private field and sets an explicit XML attribute name. Renaming a
        /// property therefore changes the DataRow column the reflection constructor reads, while
        /// the XML attribute keeps its name.
        /// </summary>
        private string _CompanyLocalGuid;
        [XmlAttribute(AttributeName = "CompanyLocalGuid")]
        public string CompanyLocalGuid
        {
            get { return _CompanyLocalGuid; }
            set { _CompanyLocalGuid = value; }
        }
        private string _CompanyName;
        [XmlAttribute(AttributeName = "CompanyName")]
        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }
        private string _ClientID;
        [XmlAttribute(AttributeName = "ClientID")]
        public string ClientID
        {
            get { return _ClientID; }
            set { _ClientID = value; }
        }
        private string _DataSourceCode;
        [XmlAttribute(AttributeName = "DataSourceCode")]
        public string DataSourceCode
        {
            get { return _DataSourceCode; }
            set { _DataSourceCode = value; }
        }
        private string _DataSourceName;
        [XmlAttribute(AttributeName = "DataSourceName")]
        public string DataSourceName
        {
            get { return _DataSourceName; }
            set { _DataSourceName = value; }
        }
        private string _SubCompany;
        [XmlAttribute(AttributeName = "SubCompany")]
        public string SubCompany
        {
            get { return _SubCompany; }
            set { _SubCompany = value; }
        }
        private string _SubCompanyName;
        [XmlAttribute(AttributeName = "SubCompanyName")]
        public string SubCompanyName
        {
            get { return _SubCompanyName; }
            set { _SubCompanyName = value; }
        }
        private string _DistributorID;
        [XmlAttribute(AttributeName = "DistributorID")]
        public string DistributorID
        {
            get { return _DistributorID; }
            set { _DistributorID = value; }
        }
        private string _DistributorName;
        [XmlAttribute(AttributeName = "DistributorName")]
        public string DistributorName
        {
            get { return _DistributorName; }
            set { _DistributorName = value; }
        }
        private string _DCDate;
        [XmlAttribute(AttributeName = "DCDate")]
        public string DCDate
        {
            get { return _DCDate; }
            set { _DCDate = value; }
        }
        private string _DCDatetime;
        [XmlAttribute(AttributeName = "DCDatetime")]
        public string DCDatetime
        {
            get { return _DCDatetime; }
            set { _DCDatetime = value; }
        }
        private string _DCID;
        [XmlAttribute(AttributeName = "DCID")]
        public string DCID
        {
            get { return _DCID; }
            set { _DCID = value; }
        }
        private string _CJFA;
        [XmlAttribute(AttributeName = "CJFA")]
        public string CJFA
        {
            get { return _CJFA; }
            set { _CJFA = value; }
        }
        private string _CJFAMC;
        [XmlAttribute(AttributeName = "CJFAMC")]
        public string CJFAMC
        {
            get { return _CJFAMC; }
            set { _CJFAMC = value; }
        }
        private string _CANMISS;
        [XmlAttribute(AttributeName = "CANMISS")]
        public string CANMISS
        {
            get { return _CANMISS; }
            set { _CANMISS = value;}
        }
        private string _CJDX;
        [XmlAttribute(AttributeName = "CJDX")]
        public string CJDX
        {
            get { return _CJDX; }
            set { _CJDX = value; }
        }
        private string _CJDXMC;
        [XmlAttribute(AttributeName = "CJDXMC")]
        public string CJDXMC
        {
            get { return _CJDXMC; }
            set { _CJDXMC = value; }
        }
        private string _SJLX;
        [XmlAttribute(AttributeName = "SJLX")]
        public string SJLX
        {
            get { return _SJLX; }
            set 
            {
                // _SJLX is stored before SJLXMC is read because that getter switches on the field;
                // reversing the two lines would derive the label from the old code. For an
                // unrecognised code the getter returns the field itself, so the assignment leaves
                // the existing label unchanged.
                _SJLX = value;
                _SJLXMC = SJLXMC; 
            }
        }
        private string _SJLXMC;
        [XmlAttribute(AttributeName = "SJLXMC")]
        public string SJLXMC
        {
            get 
            {
                // The three known codes always override whatever was assigned to SJLXMC; only
                // another code lets the stored label show through. For example, after the
                // parameterless constructor the field already holds 天数据, so setting SJLX to "3"
                // still reports 天数据 until SJLXMC is assigned.
                switch (_SJLX)
                {
                    case "0":
                        return "天数据";
                    case "1":
                        return "周数据";
                    case "2":
                        return "月数据";
                    default:
                        return _SJLXMC;
                }
            }
            set { _SJLXMC = value; }
        }
        private string _RWLX;
        [XmlAttribute(AttributeName = "RWLX")]
        public string RWLX
        {
            get { return _RWLX; }
            set 
            {
                // The field is assigned first because RWLXMC reads _RWLX. The value must not be
                // null, since that getter calls Contains on it.
                _RWLX = value;
                _RWLXMC = RWLXMC;
            }
        }
        private string _RWLXMC;
        [XmlAttribute(AttributeName = "RWLXMC")]
        public string RWLXMC
        {
            get
            {
                // Matching is by substring and in this order, so a code containing both "Manual"
                // and "Auto" reports 手动采集, and "ServerTask" takes precedence over both. Unmatched
                // codes give an empty string, and a value assigned to RWLXMC is stored but never
                // returned.
                if (_RWLX.Contains("ServerTask"))
                    return "立即任务";
                else if (_RWLX.Contains("Manual"))
                    return "手动采集";
                else if (_RWLX.Contains("Auto"))
                    return "自动采集";
                else
                    return "";

            }
            set { _RWLXMC = value; }
        }
        private string _QSRQ;
        [XmlAttribute(AttributeName = "QSRQ")]
        public string QSRQ
        {
            get { return _QSRQ; }
            set { _QSRQ = value;}
        }
        private string _JSRQ;
        [XmlAttribute(AttributeName = "JSRQ")]
        public string JSRQ
        {
            get { return _JSRQ; }
            set { _JSRQ = value;}
        }
        /// <summary>
        /// The only non-string value; the DataRow constructor reads it with int.Parse, so its
        /// column must hold integer text.
        /// </summary>
        private int _RecCount = 0;
        [XmlAttribute(AttributeName = "RecCount")]
        public int RecCount
        {
            get { return _RecCount; }
            set { _RecCount = value; }
        }
        private string _SQLContent;
        [XmlAttribute(AttributeName = "SQLContent")]
        public string SQLContent
        {
            get { return _SQLContent; }
            set { _SQLContent = value; }
        }
        private string _CollectBeginTime;
        [XmlAttribute(AttributeName = "CollectBeginTime")]
        public string CollectBeginTime
        {
            get { return _CollectBeginTime; }
            set { _CollectBeginTime = value; }
        }
        private string _CollectEndTime;
        [XmlAttribute(AttributeName = "CollectEndTime")]
        public string CollectEndTime
        {
            get { return _CollectEndTime; }
            set { _CollectEndTime = value; }
        }
        private string _CollectErrMsg;
        [XmlAttribute(AttributeName = "CollectErrMsg")]
        public string CollectErrMsg
        {
            get { return _CollectErrMsg; }
            set { _CollectErrMsg = value; }
        }
        private string _TransBeginTime;
        [XmlAttribute(AttributeName = "TransBeginTime")]
        public string TransBeginTime
        {
            get { return _TransBeginTime; }
            set { _TransBeginTime = value; }
        }
        private string _TransEndTime;
        [XmlAttribute(AttributeName = "TransEndTime")]
        public string TransEndTime
        {
            get { return _TransEndTime; }
            set { _TransEndTime = value; }
        }
        private string _SendErrMsg;
        [XmlAttribute(AttributeName = "SendErrMsg")]
        public string SendErrMsg
        {
            get { return _SendErrMsg; }
            set { _SendErrMsg = value; }
        }
        private string _FileName;
        [XmlAttribute(AttributeName = "FileName")]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        private string _WarningFlag;
        [XmlAttribute(AttributeName = "WarningFlag")]
        public string WarningFlag
        {
            get { return _WarningFlag; }
            set 
            { 
                // As with SJLX, the flag is stored before WarningMC is read, so the label reflects
                // the new flag.
                _WarningFlag = value;
                _WarningMC = WarningMC;
            }
        }
        private string _WarningMC;
        [XmlAttribute(AttributeName = "WarningMC")]
        public string WarningMC
        {
            get
            {
                // Unlike SJLXMC, the default branch returns an empty string rather than the stored
                // field, so the label is always derived from WarningFlag and never from what was
                // assigned to WarningMC.
                switch (_WarningFlag)
                {
                    case "0":
                        return "未采集";
                    case "1":
                        return "采集";
                    case "2":
                        return "提醒否定";
                    default:
                        return "";
                }
            }
            set { _WarningMC = value; }
        }
        private string _NeedWarning;
        [XmlAttribute(AttributeName = "NeedWarning")]
        public string NeedWarning
        {
            get { return _NeedWarning; }
            set { _NeedWarning = value; }
        }

        /// <summary>
        /// Assigning through the properties rather than the fields makes the setters fill the label
        /// fields: RWLX "Auto" stores 自动采集, SJLX "0" stores 天数据 and WarningFlag "0" stores 未采集.
        /// NeedWarning is set on its field directly.
        /// </summary>
        public DLog()
        {
            CompanyLocalGuid = "";
            CompanyName = "";
            ClientID = "";
            DataSourceCode = "";
            DataSourceName = "";
            SubCompany = "";
            SubCompanyName = "";
            DistributorID = "";
            DistributorName = "";
            DCDate = "";
            DCDatetime = "";
            DCID = "";
            CJFA = "";
            CJFAMC = "";
            CANMISS = "0";
            CJDX = "";
            CJDXMC = "";
            SJLX = "0";
            QSRQ = "";
            JSRQ = "";
            RecCount = 0;
            SQLContent = "";
            CollectBeginTime = "";
            CollectEndTime = "";
            TransBeginTime = "";
            TransEndTime = "";
            FileName = "";
            RWLX = "Auto";
            CollectErrMsg = "";
            SendErrMsg = "";
            WarningFlag = "0";
            _NeedWarning = "";
        }

        /// <summary>
        /// 从DataRow实例化对象
        /// </summary>
        /// <param name="dr">DataRow对象</param>
        public DLog(DataRow dr)
        {
            // Every public property is read from the column of the same name, so the row needs a
            // column for each, including the label properties; the DataRow indexer throws when one
            // is missing. DBNull becomes an empty string through ToString, which int.Parse rejects
            // for RecCount.
            PropertyInfo[] propertyInfo = typeof(DLog).GetProperties();
            foreach (PropertyInfo property in propertyInfo)
            {
                string value = dr[property.Name].ToString();
                // The parameterless constructor does not run here, so properties hold only what
                // the row supplies. GetProperties returns properties in no guaranteed order, so
                // whether the SJLXMC column or the label derived from SJLX ends up in the field
                // can depend on that order.
                if (property.PropertyType == typeof(string))
                    property.SetValue(this, value, null);
                else if (property.PropertyType == typeof(int))
                    property.SetValue(this, int.Parse(value), null);
            }
        }

        /// <summary>
        /// 将日志转换为采集信息
        /// </summary>
        /// <param name="companyList">企业列表</param>
        /// <returns></returns>
        public CollectInfo ToCollectInfo(List<Company> companyList)
        {
            CollectInfo info = new CollectInfo();

            #region 获取公司名称
            //获取公司名称
            Company com = null;
            // Takes the first company whose CompanyLocalGuid is ordinally equal to this entry's.
            // When none matches, the method returns null instead of throwing, as do the two later
            // lookups, so callers must check the result.
            foreach (Company c in companyList)
                if (CompanyLocalGuid == c.CompanyLocalGuid)
                {
                    com = c;
                    break;
                }
            if (com == null)
                return null;
            info.CompanyLocalGuid = com.CompanyLocalGuid;
            info.CompanyName = com.WTGSMC;
            info.PZID = com.PZID;
            #endregion

            #region 获取数据源
            SDCDQSFA q = null;
            // A scheme matches only when all four keys agree: data source code, the WTGS id
            // against SubCompany, and the distributor code and name. The first match in
            // CollectScheme is used.
            foreach (SDCDQSFA f in com.CollectScheme)
                if (f.LocalDataSource.SDCDJXS_ID == DataSourceCode
                    && f.WTGS.SDCDDWWTGS_WTID == SubCompany
                    && f.SDCDQSFN_JXDM == DistributorID
                    && f.SDCDQSFN_JXMC == DistributorName)
                {
                    q = f;
                    break;
                }
            if (q == null)
                return null;
            info.DataSource = q.LocalDataSource;
            info.WTGS = q.WTGS;
            info.JXDM = q.SDCDQSFN_JXDM;
            info.JXMC = q.SDCDQSFN_JXMC;
            #endregion

            SDCDCJDX c_cjdx = null;
            // Within the chosen scheme, the collection object must match both the scheme code CJFA
            // and the object number CJDX.
            foreach (SDCDCJDX cjdx in q.CJDXLIST)
                if (cjdx.SDCDFADXGL_FA == CJFA
                    && cjdx.SDCDCJDX_BH == CJDX)
                {
                    c_cjdx = cjdx;
                    break;
                }
            if (c_cjdx == null)
                return null;
            info.CJDX = c_cjdx;
            info.SJLX = SJLX;
            string dateStyle = "yyyy-MM-dd";
            // Only an empty DATESTYLE falls back to yyyy-MM-dd; any other value, including null,
            // is passed to ToString as it stands.
            dateStyle = q.SDCDQSFN_DATESTYLE == "" ? dateStyle : q.SDCDQSFN_DATESTYLE;
            // Both dates are reparsed through PubFunc.FormatDate and rewritten in the scheme's
            // style with the invariant culture, so output does not vary with regional settings;
            // with style yyyyMMdd, each date becomes eight digits without separators.
            info.QSRQ = PubFunc.FormatDate(QSRQ).ToString(dateStyle, DateTimeFormatInfo.InvariantInfo);
            info.JSRQ = PubFunc.FormatDate(JSRQ).ToString(dateStyle, DateTimeFormatInfo.InvariantInfo);
            return info;
        }
    }
}
