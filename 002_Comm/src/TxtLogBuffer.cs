/*
 * Gathers text log entries in a StringBuilder and lets the ThreadTaskBase timer append them to a
 * per-day file Log\yyyyMMdd.txt. Write formats and buffers an entry under _lock and raises
 * AddLogEvent, TaskWorkFunc drains the buffer to the current day's file, and Stop flushes anything
 * pending. The same lock guards reading today's file, deleting old files and clearing today's log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Comm;

namespace Comm
{
    /// <summary>
    /// 新增LOG事件
    /// </summary>
    public delegate void TxtLogBufferAddLogEvent(string logString);

    /// <summary>
    /// Txt日志缓冲区，提供日志保存为txt功能
    /// </summary>
    public class TxtLogBuffer : ThreadTaskBase
    {
        public event TxtLogBufferAddLogEvent AddLogEvent;

        public object _lock = new object();
        /// <summary>
        /// 静态全局唯一缓冲Txt日志对象
        /// </summary>
        public static TxtLogBuffer BufferObj = new TxtLogBuffer();

        /// <summary>
        /// 构造函数
        /// </summary>
        public TxtLogBuffer()
        {
            Interval = 10;
            _ismodified = false;
        }

        /// <summary>
        /// 写入Log
        /// </summary>
        /// <param name="logtxt"></param>
        public void Write(string headertxt, string logtxt)
        {
            // Each entry is a timestamp line, the header indented four spaces and the text eight,
            // closed by a dashed line; subscribers get this formatted text.
            string _logtxt = "\r\n" + DateTime.Now.ToString() + "\r\n    " + headertxt + "\r\n        " + logtxt + "\r\n-------------------------------\r\n";

            lock (_lock)
            {
                _buffer.Append(_logtxt);
                _ismodified = true;
            }
            // Raised outside the lock, on the caller's thread.
            if (AddLogEvent != null)
                AddLogEvent(_logtxt);
        }

        #region 实现定时存储当前日志数据流
        private bool _ismodified = false;       //数据是否修改过
        private StringBuilder _buffer = new StringBuilder();    //当前日志数据流

        protected override void TaskWorkFunc()
        {
            lock (_lock)
            {
                if (!_ismodified)       //没有修改过
                    return;

                if (_buffer.Length <= 0)     //目前日志数据流内容为空
                    return;

                if (!System.IO.Directory.Exists(LocalPath.LogPath))
                    System.IO.Directory.CreateDirectory(LocalPath.LogPath);

                // The file name uses the date at flush time, so text buffered just before midnight
                // lands in the next day's file.
                string path = LocalPath.LogPath + DateTime.Today.ToString("yyyyMMdd") + ".txt";

                System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                try
                {
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, Encoding.Unicode);
                    sw.BaseStream.Seek(0, System.IO.SeekOrigin.End);    //将读写指针移动到流的尾部，追加写入
                    sw.Write(_buffer.ToString());
                    sw.Flush();
                    sw.Close();
                    // The buffer is cleared only after the write succeeds; if writing throws, the
                    // text stays buffered and _ismodified stays true.
                    _buffer.Remove(0, _buffer.Length);      //清空保存后的数据流
                }
                finally
                {
                    fs.Close();
                }

                _ismodified = false;
            }
        }
        #endregion

        public String GetLog()
        {
            lock (_lock)
            {
                String retstring = "";
                string path = LocalPath.LogPath + DateTime.Today.ToString("yyyyMMdd") + ".txt";
                if (System.IO.File.Exists(path))
                {
                    System.IO.StreamReader sr = new System.IO.StreamReader(path, Encoding.Default);
                    retstring = sr.ReadToEnd();
                    sr.Close();
                }

                return retstring;
            }
        }

        /// <summary>
        /// 日志管理
        /// </summary>
        /// <param name="backupDay">备份天数</param>
        public void LogManage(int backupDay)
        {
            lock (_lock)
            {
                string[] files;
                files = System.IO.Directory.GetFiles(LocalPath.LogPath, "*.txt");
                foreach (string file in files)
                {
                    // Age is whole days from the file's last write to today's midnight. With
                    // backupDay 30, a file written 30 days and 9 hours before gives Days 30 and is
                    // kept, while one 31 days old is deleted. The Log folder must exist, or
                    // GetFiles throws.
                    if ((DateTime.Today - System.IO.File.GetLastWriteTime(file)).Days > backupDay)
                        System.IO.File.Delete(file);
                }
            }
        }

        /// <summary>
        /// 清空当前Log
        /// </summary>
        public void DeleteCurrentLog()
        {
            lock (_lock)
            {
                // Unsaved buffered text is dropped with today's file; _ismodified stays set, but
                // the empty buffer makes the next flush return early.
                _buffer.Remove(0, _buffer.Length);      //清空数据流内容
                string path = LocalPath.LogPath + DateTime.Today.ToString("yyyyMMdd") + ".txt";
                if (System.IO.File.Exists(path))
                    System.IO.File.Delete(path);
            }
        }

        /// <summary>
        /// 关闭定时存储日志任务，并且立即检查存储日志
        /// </summary>
        public override void Stop()
        {
            // IsAlive is cleared first, then anything pending is written under the lock, which
            // TaskWorkFunc takes again on the same thread, before base.Stop runs.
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
