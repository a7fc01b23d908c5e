/*
 * Keeps one process-wide list of DLog entries in memory, loads it from Log\Logs.xml when the
 * instance is built, and lets the ThreadTaskBase timer save it back after a change. WriteLog takes
 * flag "0" for collection and "1" for transfer. It updates the entry with the same FileName and
 * CompanyLocalGuid, and it appends a new entry only for collection. All access to the list goes
 * through _lock. Stop saves pending changes before the base task ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DCS.Common;
using Comm;
using System.Data;
using Comm.Tables;
using System.Reflection;

namespace Comm
{
    /// <summary>
    /// 日志事件
    /// </summary>
    /// <param name="dLog">日志信息</param>
    /// <param name="flag">操作标记0.采集1.传输</param>
    public delegate void TableLogBufferAddLogEvent(DLog dLog,string flag);

    /// <summary>
    /// 日志数据表缓冲区，定时存储Table日志序列化Xml文件，启动读取进缓冲区
    /// </summary>
    public class TableLogBuffer : ThreadTaskBase
    {
        /// <summary>
        /// 静态全局唯一缓冲Table日志对象
        /// </summary>
        public static TableLogBuffer BufferObj = new TableLogBuffer();

        /// <summary>
        /// Raised at the end of every WriteLog with the caller's DLog and flag, even when the list
        /// was not changed. Handlers run on the caller's thread after the lock is released.
        /// </summary>
        public event TableLogBufferAddLogEvent AddLogEvent;

        /// <summary>
        /// Raised right after AddLogEvent with the same arguments.
        /// </summary>
        public event TableLogBufferAddLogEvent AddLogEventToDUCheck;

        /// <summary>
        /// Guards _logList and _ismodified in every method here; it is public, so outside code can
        /// lock on it too.
        /// </summary>
        public object _lock =new object();

        /// <summary>
        /// 构造函数
        /// </summary>
        public TableLogBuffer()
        {
            // A missing file returns early and keeps the empty list from the field initializer. A
            // file that fails to deserialize is replaced in memory by an empty list, which reaches
            // disk only after the next change.
            lock (_lock)
            {
                _ismodified = false;
                Interval = 1;       //定时检查保存日志
                string path = LocalPath.LogPath + "Logs.xml";
                if (!System.IO.File.Exists(path))
                    return;
                System.IO.StreamReader sr = new System.IO.StreamReader(path, Encoding.Default);
                string retString = sr.ReadToEnd();
                sr.Close();
                try
                {
                    _logList = Serializer.DeXmlSerialize<DataLog>(retString);
                }
                catch (Exception)
                {
                    _logList = new DataLog();
                }
            }
        }

        #region 实现定时存储当前日志数据流
        private bool _ismodified = false;       //数据是否修改过
        private DataLog _logList = new DataLog();//当前日志数据

        protected override void TaskWorkFunc()
        {
            lock (_lock)
            {
                // The whole list is rewritten each time, and _ismodified is cleared only after the
                // write finishes, so a write that throws leaves the change pending.
                if (!_ismodified)       //没有修改过
                    return;

                if (!System.IO.Directory.Exists(LocalPath.LogPath))
                    System.IO.Directory.CreateDirectory(LocalPath.LogPath);
                //将日志数据转换为XML
                string XMLTable = DCS.Common.Serializer.XmlSerialize(_logList);
                string path = LocalPath.LogPath + "Logs.xml";
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }

                // The old file was just deleted, so OpenOrCreate makes a fresh file and no old
                // bytes remain past the end of the new text.
                System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(file, System.Text.Encoding.Default);

                sw.Write(XMLTable);
                sw.Flush();
                sw.Close();
                file.Close();
                file.Dispose();
                _ismodified = false;
            }

        }
        #endregion

        /// <summary>
        /// 返回log日志数据表
        /// </summary>
        public System.Data.DataTable GetLogTable()
        {
            // One string column per public DLog property is built by reflection, and null property
            // values become "". This runs outside the lock because it reads only type metadata.
            DataTable _table = new DataTable();
            PropertyInfo[] _props = typeof(DLog).GetProperties();

            foreach (PropertyInfo pro in _props)
                _table.Columns.Add(pro.Name);
            lock(_lock)
            {
                foreach (DLog dlog in _logList.logs)
                {
                    DataRow _row = _table.NewRow();

                    foreach (PropertyInfo pro in _props)
                    {
                        object _value = pro.GetValue(dlog, null);
                        _row[pro.Name] = _value == null ? "" : _value.ToString();
                    }

                    _table.Rows.Add(_row);
                }                
            }
            return _table;
        }

        public List<DLog> GetLogs()
        {
            lock (_lock)
            {
                // Round-trips the list through XML to return a deep copy, so callers can use it
                // without holding _lock or changing the buffer.
                string retString = DCS.Common.Serializer.XmlSerialize(_logList);
                DataLog dlog = DCS.Common.Serializer.DeXmlSerialize<DataLog>(retString);
                return dlog.logs;
            }
        }
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="dLog"></param>
        public void WriteLog(DLog dLog, string flag)
        {
            lock (_lock)
            {
                bool hasItem = false;
                foreach (DLog dlog in _logList.logs)
                {
                    if (PubFunc.IsNull(dlog.FileName) == PubFunc.IsNull(dLog.FileName)
                        && PubFunc.IsNull( dlog.CompanyLocalGuid) == PubFunc.IsNull(dLog.CompanyLocalGuid))
                    {
                        hasItem = true;   
                        // flag "1" copies the transfer error and times and "0" the collection
                        // ones; any other flag changes no entry but still marks the list modified
                        // and raises the events.
                        if (flag == "1")//传输
                        {
                            dlog.SendErrMsg = dLog.SendErrMsg;
                            dlog.TransBeginTime = dLog.TransBeginTime;
                            dlog.TransEndTime = dLog.TransEndTime;
                        }
                        else if (flag == "0")//采集
                        {
                            dlog.CollectErrMsg = dLog.CollectErrMsg;
                            dlog.CollectBeginTime = dLog.CollectBeginTime;
                            dlog.CollectEndTime = dLog.CollectEndTime;
                        }
                        break;
                    }
                }
                // A transfer log whose pair is not in the list is not added.
                if (!hasItem && flag == "0")
                {
                    _logList.logs.Add(dLog);
                }

                this._ismodified = true;
            }
            if (AddLogEvent != null)
                    this.AddLogEvent(dLog, flag); // 一旦加入了日志就调用事件

            if(AddLogEventToDUCheck != null)
                AddLogEventToDUCheck (dLog, flag);
        }

        /// <summary>
        /// 删除Log
        /// </summary>
        /// <param name="dLog"></param>
        public  bool DeleteLog(DLog dLog)
        {
            lock (_lock)
            {
                foreach (DLog tpLog in _logList.logs)
                {
                    if (PubFunc.IsNull(tpLog.FileName) == PubFunc.IsNull(dLog.FileName)
                        && PubFunc.IsNull(tpLog.CompanyLocalGuid) == PubFunc.IsNull(dLog.CompanyLocalGuid)
                        ) 
                    {
                        // Only the first match is removed, and breaking right after Remove keeps
                        // the foreach from going on over the changed list; the result is true
                        // whether or not anything matched.
                        _logList.logs.Remove(tpLog);
                        this._ismodified = true;
                        break;
                    }
                }
            }
            return true;
        }

        public bool DeleteAll()
        {
            try
            {
                lock(_lock)
                {
                    _logList.logs.Clear();
                    _ismodified = true;   
                }                
                return true;
            }
            catch (Exception e)
            {
                TxtLogBuffer.BufferObj.Write(this.TaskName + "删除全部日志列表数据出现异常：",e.ToString());
                return false;
            }
        }

        /// <summary>
        /// 关闭定时存储日志任务，并且立即检查存储日志
        /// </summary>
        public override  void Stop()
        {
            // IsAlive is cleared first, then pending changes are saved. TaskWorkFunc takes _lock
            // again, which the same thread may do, before base.Stop runs.
            IsAlive = false;

            lock (_lock)
            {
                if (_ismodified)       //修改过
                    TaskWorkFunc();
            }

            base.Stop();
        }
    }
}
