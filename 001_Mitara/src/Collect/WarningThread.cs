/*
 * Periodic reminder task. Each run reloads LocalSet and, when popup or mail reminders are enabled,
 * calls WarningForm. WarningForm refreshes CollectDataUnitCheckor's record and takes its table of
 * outstanding reminders. If the table has rows, it mails the table for automatic runs when mail is
 * set up, and raises ShowWarningFormEvent so the UI can show it. A manual call (bolFlag true)
 * always raises the event when rows exist, and shows a message when there are none.
 */
#region using
using System;
using System.Windows.Forms;
using Comm;
using Comm.Tables;
using System.Data;
#endregion

namespace Mitara.Collect
{
    /// <summary>
    /// Receives the table from GetLogTable and the look-and-feel name from LocalSet, which is ""
    /// when none is set.
    /// </summary>
    public delegate void ShowWarningForm(DataTable dtData, string strLookAndFeeling);


    /// <summary>
    /// 线程-数据采集提醒
    /// </summary>
    public class WarningThread : Comm.ThreadTaskBase
    {
        #region 变量定义
        /// <summary>
        /// 定义数据采集提醒线程
        /// </summary>
        public static WarningThread ThreadObj = new WarningThread();

        /// <summary>
        /// Replaced on each run and null until the first run. A manual WarningForm before then
        /// skips mail and uses an empty look-and-feel.
        /// </summary>
        public LocalSet _ls;

        #endregion Members

        /// <summary>
        /// 构造函数
        /// </summary>
        public WarningThread()
        {
            this.TaskName = "数据采集提醒线程";
            this.Interval = 60 * 60 * 2;//2小时
        }
        public event ShowWarningForm ShowWarningFormEvent;
        public void SetTimeSpan(string ts)
        {
            try
            {
                // Takes minutes and stores seconds. Null or empty means 10000 minutes, which is
                // 600000; "30" gives 1800. Values that Convert.ToInt16 rejects, such as
                // non-numbers or anything above 32767, leave Interval unchanged.
                this.Interval = Convert.ToInt16(ts == null || ts == "" ? "10000" : ts) * 60;
            }
            catch { }
        }
        #region 线程工作函数
        /// <summary>
        /// 线程工作任务
        /// </summary>
        protected override void TaskWorkFunc()
        {
            try
            {
                _ls = new LocalSet();
                // This check ignores case, but WarningForm compares against the exact string
                // "true". So "True" starts a run here but sends no mail and shows no popup there.
                if (_ls._ISWARNING.ToLower() == "true" || this._ls._ISWARNINGMAIL.ToLower() == "true") WarningForm(false);
            }
            catch (Exception error)
            {
                TxtLogBuffer.BufferObj.Write(this.TaskName + "运行时出现错误", error.ToString());
            }
        }
        #endregion

        public void WarningForm(bool bolFlag) //是否手动调用
        {
            //1.更新检查数据
            CollectDataUnitCheckor.BufferObj.CheckCollectInfo();

            //2.得到表格数据
            DataTable dtData = CollectDataUnitCheckor.BufferObj.GetLogTable();
            if (dtData.Rows.Count > 0)
            {
                string lookandfeel = "";
                if (this._ls != null && this._ls._LOOKANDFEEL != null && this._ls._LOOKANDFEEL.Length > 0)
                {
                    lookandfeel = this._ls._LOOKANDFEEL;
                }
                //2.发送邮件
                if (_ls != null && _ls._ISWARNINGMAIL == "true" && !bolFlag)
                {
                    // Mail is sent only when the receiver, sender, user and password settings are
                    // all non-empty.
                    if (
                         !string.IsNullOrEmpty(_ls._RMAIL) &&
                         !string.IsNullOrEmpty(_ls._SMAIL) &&
                         !string.IsNullOrEmpty(_ls._SMAILUSER) &&
                         !string.IsNullOrEmpty(_ls._SMAILPASSWORD)
                         ) Other.sendMail(_ls, dtData);
                }
                //3.显示提示窗口
                if ((_ls != null && _ls._ISWARNING == "true") | bolFlag)//判断是否自动弹出窗体，或者是否手动调用方法则直接弹出
                {
                    if (ShowWarningFormEvent != null)
                    {
                        this.ShowWarningFormEvent(dtData, lookandfeel);
                    }
                }
            }
            else if (bolFlag) MessageBox.Show("采集情况正常，没有发现应采集而未采集的数据！");
        }

    }
}
