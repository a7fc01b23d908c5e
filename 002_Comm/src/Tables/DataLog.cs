/*
 * Holds a list of DLog entries under an XML root named DataLog, so XmlSerializer can write or read
 * the whole log as one document.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Comm.Tables
{
    /// <summary>
    /// 日志记录
    /// </summary>
    [XmlRootAttribute("DataLog")]
    [Serializable]
    public class DataLog
    {
        public DataLog() { }

        /// <summary>
        /// 存取数据列表
        /// </summary>
        private List<DLog> _logs = new List<DLog>();
        public List<DLog> logs
        {
            get { return _logs; }
            set { _logs = value; }
        }
    }
}
