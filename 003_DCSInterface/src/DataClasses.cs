/*
 * Holds plain data for database connection settings, data file descriptions and client records
 * with their distributor lists. DataFileInfo carries XML serialization attributes, so its scalar
 * properties become attributes of a DataFileInfo root element and each DataFileField becomes a
 * repeated Field child element. The other classes carry only the Serializable marker. The
 * parameterless constructors give every string property a non-null starting value, mostly empty
 * and a few fixed defaults. ClientDistributor instead takes both of its values from the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace DCS.Interface
{
    #region Data Classes

    /// <summary>
    /// 数据库配置信息类
    /// </summary>
    [Serializable]
    public class DatabaseConfig
    {
        /// <summary>
        /// Starts every setting as an empty string rather than null, so a fresh instance can be
        /// read, compared or concatenated without null checks.
        /// </summary>
        public DatabaseConfig()
        {
            DBID = "";
            DBtype = "";
            ProductLine = "";
            ProductVersion = "";
            AccountID = "";
            AccountName = "";
            ServerName = "";
            DBNAME = "";
            DBUSERID = "";
            DBPASS = "";
            LicSvrName = "";
            LicSvrPort = "";
            LicTimeout = "";
            FtpIP = "";
            FtpPath = "";
            Flag = "";
            FtpUser = "";
            FtpPass = "";
        }

        public string DBID { get; set; }
        public string DBtype { get; set; }
        public string ProductLine { get; set; }
        public string ProductVersion { get; set; }
        public string AccountID { get; set; }
        public string AccountName { get; set; }
        public string ServerName { get; set; }
        public string DBNAME { get; set; }
        public string DBUSERID { get; set; }
        public string DBPASS { get; set; }
        public string LicSvrName { get; set; }
        public string LicSvrPort { get; set; }
        public string LicTimeout { get; set; }
        public string FtpIP { get; set; }
        public string FtpPath { get; set; }
        public string Flag { get; set; }
        public string FtpUser { get; set; }
        public string FtpPass { get; set; }
    }

    /// <summary>
    /// Data file information class - represents a data file
    /// </summary>
    [Serializable]
    [XmlRoot("DataFileInfo")]
    public class DataFileInfo
    {
        /// <summary>
        /// Strings start empty except SJLX, which defaults to "0"; RecCount starts at 0 and Fields
        /// at an empty list, so a new instance serializes with each attribute present as an empty
        /// value and no Field elements.
        /// </summary>
        public DataFileInfo()
        {
            ClientID = "";
            SubCompany = "";
            DistributorID = "";
            DistributorName = "";
            DCDate = "";
            DCDatetime = "";
            DCID = "";
            CJFA = "";
            CJDX = "";
            SJLX = "0";
            QSRQ = "";
            JSRQ = "";
            RecCount = 0;
            Fields = new List<DataFileField>();
            SQLContent = "";
            SourceFileName = "";
        }

        [XmlAttribute("ClientID")]
        public string ClientID { get; set; }

        [XmlAttribute("SubCompany")]
        public string SubCompany { get; set; }

        [XmlAttribute("DistributorID")]
        public string DistributorID { get; set; }

        [XmlAttribute("DistributorName")]
        public string DistributorName { get; set; }

        [XmlAttribute("DCDate")]
        public string DCDate { get; set; }

        [XmlAttribute("DCDatetime")]
        public string DCDatetime { get; set; }

        [XmlAttribute("DCID")]
        public string DCID { get; set; }

        [XmlAttribute("CJFA")]
        public string CJFA { get; set; }

        [XmlAttribute("CJDX")]
        public string CJDX { get; set; }

        [XmlAttribute("SJLX")]
        public string SJLX { get; set; }

        [XmlAttribute("QSRQ")]
        public string QSRQ { get; set; }

        [XmlAttribute("JSRQ")]
        public string JSRQ { get; set; }

        /// <summary>
        /// Written as a plain integer attribute, so RecCount = 1500 becomes RecCount="1500".
        /// </summary>
        [XmlAttribute("RecCount")]
        public long RecCount { get; set; }

        /// <summary>
        /// Because XmlElement is applied to the list with no wrapping array element, each item is
        /// written as a direct Field child of DataFileInfo. For example, two fields give two
        /// sibling Field elements rather than one nested container.
        /// </summary>
        [XmlElement(ElementName = "Field")]
        public List<DataFileField> Fields { get; set; }

        [XmlAttribute("SQLContent")]
        public string SQLContent { get; set; }

        [XmlAttribute("SourceFileName")]
        public string SourceFileName { get; set; }
    }

    /// <summary>
    /// Data file field class
    /// </summary>
    [Serializable]
    public class DataFileField
    {
        [XmlAttribute("FieldName")]
        public string FieldName { get; set; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild each Field element
        /// during deserialization.
        /// </summary>
        public DataFileField()
        {
            FieldName = "";
        }

        /// <summary>
        /// Stores fieldName as given; a null argument leaves FieldName null, and the serializer
        /// then omits that attribute.
        /// </summary>
        public DataFileField(string fieldName)
        {
            FieldName = fieldName;
        }
    }

    /// <summary>
    /// Client information class
    /// </summary>
    [Serializable]
    public class Client
    {
        /// <summary>
        /// Initialized at declaration so Distributors is non-null on a new Client; the setter
        /// replaces the whole list, null included.
        /// </summary>
        private List<ClientDistributor> _distributors = new List<ClientDistributor>();

        /// <summary>
        /// DateTime properties cannot be null, so LJSJ and CSSJ start at DateTime.MinValue. The
        /// string defaults YXJB "1" and DAILYKCFlag "0" differ from the empty-string ones.
        /// </summary>
        public Client()
        {
            ClientID = "";
            ClientName = "";
            DWBH = "";
            KHBH = "";
            YXJB = "1";
            IP = "";
            AESKey = "";
            LJSJ = DateTime.MinValue;
            SPZT = "";
            CSSJ = DateTime.MinValue;
            DLMM = "";
            Token = "";
            IsModify = false;
            DAILYKCFlag = "0";
        }

        public string ClientID { get; set; }
        public string ClientName { get; set; }
        public string DWBH { get; set; }
        public string KHBH { get; set; }
        public string YXJB { get; set; }
        public string IP { get; set; }
        public string AESKey { get; set; }
        public DateTime LJSJ { get; set; }
        public string SPZT { get; set; }
        public DateTime CSSJ { get; set; }
        public string DLMM { get; set; }
        public string Token { get; set; }
        public bool IsModify { get; set; }

        /// <summary>
        /// Returns the same list instance each time, so callers that add or remove entries change
        /// this client's data directly.
        /// </summary>
        public List<ClientDistributor> Distributors
        {
            get { return _distributors; }
            set { _distributors = value; }
        }

        public string DAILYKCFlag { get; set; }
    }

    /// <summary>
    /// Client distributor mapping class
    /// </summary>
    [Serializable]
    public class ClientDistributor
    {
        public string JXDM { get; set; }
        public string JXMC { get; set; }

        /// <summary>
        /// With no parameterless constructor, an instance can only be created by supplying both
        /// values, which are stored exactly as passed, null included.
        /// </summary>
        public ClientDistributor(string jxdm, string jxmc)
        {
            JXDM = jxdm;
            JXMC = jxmc;
        }
    }

    #endregion
}
