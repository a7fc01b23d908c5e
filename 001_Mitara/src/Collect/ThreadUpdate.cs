/*
 * Periodic version check. After a 3-second pause, it asks the current company's server for its
 * version and compares it with the version given to the constructor. When the server version is
 * newer, it shows a message box that a Windows Forms timer closes after 10 seconds. The box is
 * closed by posting WM_CLOSE to the window found by its caption, or, where user32 is not
 * available, by closing the open form with that caption. CurCompany must be set, or each run
 * returns without checking.
 */
using Comm;
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Thread = System.Threading.Thread;

namespace Mitara.Collect
{
    /// <summary>
    /// 线程-自动检查升级
    /// </summary>
    public class ThreadUpdate : ThreadTaskBase
    {
        #region 变量定义
        /// <summary>
        /// 定义自动检查升级线程
        /// </summary>
        public static ThreadUpdate ThreadObj;

        /// <summary>
        /// Guards _company, which the CurCompany setter writes and TaskWorkFunc reads.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// While this is null, TaskWorkFunc returns without contacting any server.
        /// </summary>
        private Comm.Tables.Company _company = null;

        /// <summary>
        /// 当前版本
        /// </summary>
        private string _currentVersion = "0.0.0.0";

        /// <summary>
        /// Replaced by a new timer each time StartKiller runs.
        /// </summary>
        private Timer _timer; //关闭提示窗口的计时器
        public const int WM_CLOSE = 0x0010; //关闭消息代码
        /// <summary>
        /// FindWindow and PostMessage come from user32 and are used only to close the prompt by its
        /// caption.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region 公开属性
        /// <summary>
        /// 服务器信息
        /// </summary>
        public Comm.Tables.Company CurCompany
        {
            set { lock (this._lock) { this._company = value; } }
        }
        #endregion

        #region 公开方法
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentVersion"></param>
        public ThreadUpdate(string currentVersion)
        {
            this.TaskName = "版本自动检查线程";
            this.Interval = 60 * 60 * 24;
            this._currentVersion = currentVersion;
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Takes hours and stores seconds, in the same units as the constructor's 60 * 60 * 24.
        /// Null or empty means 24 hours, which is 86400; "6" gives 21600; an unparsable value
        /// leaves Interval unchanged.
        /// </summary>
        public void SetUpdateHour(string parUpdateHour)
        {
            try
            {
                this.Interval = Int32.Parse(parUpdateHour == null || parUpdateHour == "" ? "24" : parUpdateHour) * 60 * 60;
            }
            catch { }
        }
        #endregion

        #region 线程工作函数
        /// <summary>
        /// 线程工作任务
        /// </summary>
        protected override void TaskWorkFunc()
        {
            Thread.Sleep(3000);

            try
            {
                string serverVer = "0.0.0.0"; bool isnewver = false;
                //1.检查是否有新版本，并显示出来
                lock (this._lock)
                {
                    // Returning inside the lock still releases it.
                    if (this._company == null) return;
                    serverVer = this._company.DataDealProxy.GetServerVersion();
                    // Argument order matters: the local version comes first and the server version
                    // second, and the result alone decides whether the prompt appears.
                    isnewver = Comm.PubFunc.CompareVersion(this._currentVersion, serverVer);
                }
                //2.如果有新版本，则提示更新
                if (isnewver)
                {
                    // The timer must start before MessageBox.Show, because Show blocks this thread
                    // until the box closes. The modal loop it runs on this thread dispatches the
                    // timer's Tick.
                    StartKiller();//开启关闭提示窗口的计时器

                    // Both branches stop the timer, so the result is the same whether the user
                    // closes the box or the timer does.
                    if (MessageBox.Show("浪潮数据采集客户端发现新版本，建议立即更新客户端版本 \r\n 注：本提示10秒后自动关闭！", "升级提示", MessageBoxButtons.OK).ToString().ToUpper() == "OK")
                    {
                        _timer.Stop();
                    }
                    else
                    {
                        _timer.Stop();
                    }
                }
            }
            catch (Exception error)
            {
                TxtLogBuffer.BufferObj.Write(this.TaskName + "从" + _company + " 服务器上检查新版本时出现错误", error.ToString());
            }

        }
        #endregion

        #region 进行自动升级
        private void update()
        {
            ProgressForm pf = null;
            foreach (Form f in System.Windows.Forms.Application.OpenForms)
            {
                if (f.Name == "ProgressForm")
                {
                    pf = f as ProgressForm;
                    break;
                }
            }
            try
            {
                if (_company.CompanyURL != null && _company.CompanyURL != "")
                {

                    UpdateHelp updateHelp = new UpdateHelp();

                    Comm.DataDeal.DSCSClientDataDeal ap = new Comm.DataDeal.DSCSClientDataDeal();
                    ap.Timeout = 15000;//15秒
                    ap.Url = _company.CompanyURL;

                    byte[] arrayData = null;

                    FileStream fs = File.Open(Application.StartupPath + "\\update_new.xml", FileMode.Create, FileAccess.Write);
                    fs.Write(arrayData, 0, arrayData.Length);
                    fs.Close();

                    pf.strInfor = "更新包下载完成，准备更新本地数据...";
                    Thread.Sleep(500);
                    updateHelp.updateProjectForm("ProjectUpdate.exe", _company.CompanyURL);
                    Thread.Sleep(1000);
                    pf.strInfor = "程序将马上重启...";
                    Thread.Sleep(500);
                    Process.Start(Application.StartupPath + "\\ProjectUpdate.exe");

                    Process[] pross = Process.GetProcesses();
                    foreach (Process p in pross)
                    {
                        if (p.ProcessName.ToUpper() == "浪潮ERP数据采集客户端")
                        {
                            p.Kill();
                            break;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                TxtLogBuffer.BufferObj.Write(this.TaskName, error.ToString());
                pf.Close();
                MessageBox.Show(this.TaskName + "更新时出错，详情请查看日志。");
            }
            finally
            {
                Thread.Sleep(300);
            }
        }
        #endregion

        #region 自动升级提示框
        //关闭MessageBox对话框函数
        private void KillMessageBox()
        {
            IntPtr ptr;
            // Looks up the window by the same caption that TaskWorkFunc passes to MessageBox.Show.
            try { ptr = FindWindow(null, "升级提示"); }
            catch (EntryPointNotFoundException)
            {
                // Mono没有user32：提示框是本程序的窗体，按标题关闭
                foreach (Form f in Application.OpenForms)
                    if (f.Text == "升级提示") { f.Close(); break; }
                return;
            }
            // A zero handle means no window with that caption was found, so nothing is posted.
            if (ptr != IntPtr.Zero)
            {
                PostMessage(ptr, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private void StartKiller()
        {
            _timer = new Timer();
            // 10000 ms is the delay before the prompt is closed automatically.
            _timer.Interval = 10000;//10秒
            _timer.Tick += new EventHandler(timer1_Tick);
            _timer.Start();
        }

        /// <summary>
        /// Closes the prompt and stops the timer, so each timer closes the prompt at most once.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            KillMessageBox();
            ((Timer)sender).Stop();
        }
        #endregion
    }
}
