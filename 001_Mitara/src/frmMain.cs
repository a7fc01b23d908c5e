/*
 * Main window of the client. On load it creates the local settings, wires the log, checker and
 * warning events to UI handlers, and fills the company list. It then applies the first company's
 * settings and starts the background workers. Picking another company re-runs FormLoad, which
 * starts or stops the optional update and auto-collect workers and rebuilds the settings tab.
 * Worker events reach the controls only through BeginInvoke. Closing, whether by the window or by
 * UserQuickClose, stops every worker once through StopWorkers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Comm;
using Comm.Tables;
using DevExpress.XtraEditors;
using Mitara.Collect;
using Mitara.Modules;

namespace Mitara
{
    /// <summary>
    /// 主窗口：选择委托单位，启动各工作线程，显示采集日志与运行日志
    /// </summary>
    public class frmMain : XtraForm
    {
        /// <summary>
        /// 程序版本（与程序目录中update.xml的version一致）
        /// </summary>
        public static string VersionInfo = "1.0.0.0";

        /// <summary>
        /// FormLoad replaces this on each call, and btnWarning_Click hands the current instance to
        /// the warning worker.
        /// </summary>
        public LocalSet _ls;
        private Company _company;
        private CollectDateTimeJudge _collectJudge;
        /// <summary>
        /// Set by the first StopWorkers call. It makes later calls no-ops, stops the event handlers
        /// from posting UI work, and tells btnUpdate_Click to close the form after its dialog
        /// returns.
        /// </summary>
        private bool _stopped = false;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private LabelControl lblCompany;
        private ComboBox cmbCompany;
        private SimpleButton btnUpdate;
        private SimpleButton btnWarning;
        private TabControl tabMain;
        private TabPage tabTableLog;
        private TabPage tabTxtLog;
        private TabPage tabSet;
        private DataGridView dgvLog;
        private SimpleButton btnDeleteLog;
        private SimpleButton btnDeleteAllLog;
        private TextBox txtLog;
        private SimpleButton btnDeleteTxtLog;

        public frmMain()
        {
            InitializeComponent();
        }

        #region 启动与设置
        private void frmMain_Load(object sender, EventArgs e)
        {
            MSet.createLocalSet();
            _ls = new LocalSet();

            // All handlers are attached before the Start calls below, so events raised as soon as
            // a worker runs already have listeners.
            TableLogBuffer.BufferObj.AddLogEventToDUCheck += CollectDataUnitCheckor.BufferObj.WriteLog;
            WarningThread.ThreadObj.ShowWarningFormEvent += WarningThread_ShowWarningForm;
            TxtLogBuffer.BufferObj.AddLogEvent += TxtLogBuffer_AddLog;
            TableLogBuffer.BufferObj.AddLogEvent += TableLogBuffer_AddLog;

            foreach (Company c in Company.getCompanyList(false))
                this.cmbCompany.Items.Add(c);
            // With an empty company list, FormLoad is not called and _company stays null, but the
            // workers below are still started.
            if (this.cmbCompany.Items.Count > 0)
            {
                this.cmbCompany.SelectedIndex = 0;
                FormLoad(((Company)this.cmbCompany.SelectedItem).CompanyLocalGuid);
            }
            // The change handler is attached only after the initial selection. Setting
            // SelectedIndex above therefore does not fire it, and FormLoad runs once for the first
            // company.
            this.cmbCompany.SelectedIndexChanged += new EventHandler(this.cmbCompany_SelectedIndexChanged);

            TxtLogBuffer.BufferObj.Start();
            TableLogBuffer.BufferObj.Start();
            CollectDataUnitCheckor.BufferObj.Start();
            Collection.CollectionThread.Start();
            SendData.SendDataThread.Start();
            CollectionImmediateTask.ThreadObj.Start();
            // Assigned before Start, so the worker has the version from its first run.
            CollectionDownAndUploadInfo.ThreadObj.VersionInfo = VersionInfo;
            CollectionDownAndUploadInfo.ThreadObj.Start();
            TheadBackRun.ThreadObj.Start();
            WarningThread.ThreadObj.Start();

            RefreshTableLog();
            this.txtLog.Text = TxtLogBuffer.BufferObj.GetLog();
        }

        /// <summary>
        /// 载入委托单位并应用本地设置
        /// </summary>
        public void FormLoad(string companyLocalGuid)
        {
            _ls = new LocalSet();
            _company = new Company(companyLocalGuid);

            TheadBackRun.ThreadObj.SetBackupDay(_ls._HISTORYDATAKEEP);
            // The flags are compared with the exact string "true". Any other value, "True"
            // included, counts as off.
            if (_ls._ISREFRESH == "true")
            {
                // The update worker is created lazily the first time it is enabled and kept
                // afterwards. Disabling only stops it, so re-enabling calls Start on the same
                // object.
                if (ThreadUpdate.ThreadObj == null)
                    ThreadUpdate.ThreadObj = new ThreadUpdate(VersionInfo);
                ThreadUpdate.ThreadObj.SetUpdateHour(_ls._REFRESHTIME);
                ThreadUpdate.ThreadObj.CurCompany = _company;
                ThreadUpdate.ThreadObj.Start();
            }
            else if (ThreadUpdate.ThreadObj != null)
                ThreadUpdate.ThreadObj.Stop();

            if (_ls._ISAUTOCOLLECT == "true")
            {
                // Follows the same pattern as the update worker: created once, then started or
                // stopped on each company load.
                if (_collectJudge == null)
                    _collectJudge = new CollectDateTimeJudge();
                _collectJudge.Start();
            }
            else if (_collectJudge != null)
                _collectJudge.Stop();

            WarningThread.ThreadObj.SetTimeSpan(_ls._WARNINGTIME);
            this.defaultLookAndFeel.LookAndFeel.SkinName = _ls._LOOKANDFEEL;

            // The settings tab is rebuilt for each company. The new ucOtherSet receives this form,
            // the current company and the look-and-feel component.
            this.tabSet.Controls.Clear();
            ucOtherSet set = new ucOtherSet(this, _company, this.defaultLookAndFeel);
            set.Dock = DockStyle.Fill;
            this.tabSet.Controls.Add(set);
        }

        private void cmbCompany_SelectedIndexChanged(object sender, EventArgs e)
        {
            Company c = this.cmbCompany.SelectedItem as Company;
            if (c != null)
                FormLoad(c.CompanyLocalGuid);
        }
        #endregion

        #region 日志与提醒
        /// <summary>
        /// Runs on the logging worker's thread. The text is appended on the UI thread, and nothing
        /// is posted before the handle exists or after shutdown has begun.
        /// </summary>
        private void TxtLogBuffer_AddLog(string logString)
        {
            if (this.IsHandleCreated && !_stopped)
                this.BeginInvoke(new Action(() => this.txtLog.AppendText(logString)));
        }

        /// <summary>
        /// The entry and flag are not read here. Every new entry triggers a full reload of the grid
        /// from the buffer.
        /// </summary>
        private void TableLogBuffer_AddLog(DLog dLog, string flag)
        {
            if (this.IsHandleCreated && !_stopped)
                this.BeginInvoke(new Action(RefreshTableLog));
        }

        private void RefreshTableLog()
        {
            this.dgvLog.DataSource = TableLogBuffer.BufferObj.GetLogTable();
        }

        /// <summary>
        /// Each event opens a separate non-modal warning window owned by this form.
        /// </summary>
        private void WarningThread_ShowWarningForm(DataTable dtData, string strLookAndFeeling)
        {
            if (this.IsHandleCreated && !_stopped)
                this.BeginInvoke(new Action(() => new frmWarning(dtData).Show(this)));
        }

        private void btnDeleteLog_Click(object sender, EventArgs e)
        {
            // Each selected row's underlying DataRow is wrapped in a DLog for deletion. The grid
            // is then rebound once after the loop.
            foreach (DataGridViewRow row in this.dgvLog.SelectedRows)
                TableLogBuffer.BufferObj.DeleteLog(new DLog(((DataRowView)row.DataBoundItem).Row));
            RefreshTableLog();
        }

        private void btnDeleteAllLog_Click(object sender, EventArgs e)
        {
            TableLogBuffer.BufferObj.DeleteAll();
            RefreshTableLog();
        }

        private void btnDeleteTxtLog_Click(object sender, EventArgs e)
        {
            TxtLogBuffer.BufferObj.DeleteCurrentLog();
            this.txtLog.Clear();
        }

        private void btnWarning_Click(object sender, EventArgs e)
        {
            // The worker receives the current settings before the check is requested.
            WarningThread.ThreadObj._ls = _ls;
            WarningThread.ThreadObj.WarningForm(true);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            new frmUpdate(this, _company).ShowDialog(this);
            // The update dialog is modal. If it led to UserQuickClose, the main form is closed
            // here, after ShowDialog has returned.
            if (_stopped)
                this.Close();
        }
        #endregion

        #region 关闭
        /// <summary>
        /// 停止所有工作线程（写出日志）并关闭程序
        /// </summary>
        public void UserQuickClose()
        {
            // Workers are stopped synchronously. Closing the windows is posted, so it runs only
            // after the current event handler returns.
            StopWorkers();
            this.BeginInvoke(new Action(() =>
            {
                // 先关闭其他窗口；有模式对话框时，由打开它的地方在其关闭后关闭主窗口
                Form[] others = Application.OpenForms.Cast<Form>().Where(f => f != this).ToArray();
                // When a modal dialog was open, the code that showed it checks _stopped after
                // ShowDialog returns, as btnUpdate_Click does.
                bool modal = others.Any(f => f.Modal);
                foreach (Form f in others)
                    f.Close();
                if (!modal)
                    this.Close();
            }));
        }

        private void StopWorkers()
        {
            // This guard makes stopping happen once, even though UserQuickClose and the
            // FormClosing it leads to both call this method.
            if (_stopped)
                return;
            _stopped = true;
            // Company-specific workers stop first, then the shared ones in exactly the reverse of
            // their start order. The log buffers, started first, are stopped last.
            if (_collectJudge != null) _collectJudge.Stop();
            if (ThreadUpdate.ThreadObj != null) ThreadUpdate.ThreadObj.Stop();
            WarningThread.ThreadObj.Stop();
            TheadBackRun.ThreadObj.Stop();
            CollectionDownAndUploadInfo.ThreadObj.Stop();
            CollectionImmediateTask.ThreadObj.Stop();
            SendData.SendDataThread.Stop();
            Collection.CollectionThread.Stop();
            CollectDataUnitCheckor.BufferObj.Stop();
            TableLogBuffer.BufferObj.Stop();
            TxtLogBuffer.BufferObj.Stop();
        }

        /// <summary>
        /// Also covers the user closing the window directly. After an earlier UserQuickClose this
        /// call does nothing.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopWorkers();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.lblCompany = new DevExpress.XtraEditors.LabelControl();
            this.cmbCompany = new System.Windows.Forms.ComboBox();
            this.btnUpdate = new DevExpress.XtraEditors.SimpleButton();
            this.btnWarning = new DevExpress.XtraEditors.SimpleButton();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabTableLog = new System.Windows.Forms.TabPage();
            this.tabTxtLog = new System.Windows.Forms.TabPage();
            this.tabSet = new System.Windows.Forms.TabPage();
            this.dgvLog = new System.Windows.Forms.DataGridView();
            this.btnDeleteLog = new DevExpress.XtraEditors.SimpleButton();
            this.btnDeleteAllLog = new DevExpress.XtraEditors.SimpleButton();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.btnDeleteTxtLog = new DevExpress.XtraEditors.SimpleButton();
            this.tabMain.SuspendLayout();
            this.tabTableLog.SuspendLayout();
            this.tabTxtLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLog)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCompany
            // 
            this.lblCompany.Location = new System.Drawing.Point(12, 15);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.TabIndex = 0;
            this.lblCompany.Text = "委托单位：";
            // 
            // cmbCompany
            // 
            this.cmbCompany.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCompany.Location = new System.Drawing.Point(90, 11);
            this.cmbCompany.Name = "cmbCompany";
            this.cmbCompany.Size = new System.Drawing.Size(380, 22);
            this.cmbCompany.TabIndex = 1;
            // 
            // btnWarning
            // 
            this.btnWarning.Location = new System.Drawing.Point(490, 8);
            this.btnWarning.Name = "btnWarning";
            this.btnWarning.Size = new System.Drawing.Size(130, 28);
            this.btnWarning.TabIndex = 2;
            this.btnWarning.Text = "检查漏采数据";
            this.btnWarning.Click += new System.EventHandler(this.btnWarning_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(630, 8);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(110, 28);
            this.btnUpdate.TabIndex = 3;
            this.btnUpdate.Text = "版本更新";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tabTableLog);
            this.tabMain.Controls.Add(this.tabTxtLog);
            this.tabMain.Controls.Add(this.tabSet);
            this.tabMain.Location = new System.Drawing.Point(12, 46);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(760, 500);
            this.tabMain.TabIndex = 4;
            // 
            // tabTableLog
            // 
            this.tabTableLog.Controls.Add(this.dgvLog);
            this.tabTableLog.Controls.Add(this.btnDeleteLog);
            this.tabTableLog.Controls.Add(this.btnDeleteAllLog);
            this.tabTableLog.Location = new System.Drawing.Point(4, 23);
            this.tabTableLog.Name = "tabTableLog";
            this.tabTableLog.Size = new System.Drawing.Size(752, 473);
            this.tabTableLog.Text = "采集与上传日志";
            // 
            // dgvLog
            // 
            this.dgvLog.AllowUserToAddRows = false;
            this.dgvLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvLog.Location = new System.Drawing.Point(6, 6);
            this.dgvLog.Name = "dgvLog";
            this.dgvLog.ReadOnly = true;
            this.dgvLog.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLog.Size = new System.Drawing.Size(740, 420);
            this.dgvLog.TabIndex = 0;
            // 
            // btnDeleteLog
            // 
            this.btnDeleteLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteLog.Location = new System.Drawing.Point(540, 434);
            this.btnDeleteLog.Name = "btnDeleteLog";
            this.btnDeleteLog.Size = new System.Drawing.Size(100, 28);
            this.btnDeleteLog.TabIndex = 1;
            this.btnDeleteLog.Text = "删除所选";
            this.btnDeleteLog.Click += new System.EventHandler(this.btnDeleteLog_Click);
            // 
            // btnDeleteAllLog
            // 
            this.btnDeleteAllLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteAllLog.Location = new System.Drawing.Point(646, 434);
            this.btnDeleteAllLog.Name = "btnDeleteAllLog";
            this.btnDeleteAllLog.Size = new System.Drawing.Size(100, 28);
            this.btnDeleteAllLog.TabIndex = 2;
            this.btnDeleteAllLog.Text = "全部删除";
            this.btnDeleteAllLog.Click += new System.EventHandler(this.btnDeleteAllLog_Click);
            // 
            // tabTxtLog
            // 
            this.tabTxtLog.Controls.Add(this.txtLog);
            this.tabTxtLog.Controls.Add(this.btnDeleteTxtLog);
            this.tabTxtLog.Location = new System.Drawing.Point(4, 23);
            this.tabTxtLog.Name = "tabTxtLog";
            this.tabTxtLog.Size = new System.Drawing.Size(752, 473);
            this.tabTxtLog.Text = "今日运行日志";
            // 
            // txtLog
            // 
            this.txtLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLog.Location = new System.Drawing.Point(6, 6);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(740, 420);
            this.txtLog.TabIndex = 0;
            // 
            // btnDeleteTxtLog
            // 
            this.btnDeleteTxtLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteTxtLog.Location = new System.Drawing.Point(626, 434);
            this.btnDeleteTxtLog.Name = "btnDeleteTxtLog";
            this.btnDeleteTxtLog.Size = new System.Drawing.Size(120, 28);
            this.btnDeleteTxtLog.TabIndex = 1;
            this.btnDeleteTxtLog.Text = "清除今日日志";
            this.btnDeleteTxtLog.Click += new System.EventHandler(this.btnDeleteTxtLog_Click);
            // 
            // tabSet
            // 
            this.tabSet.Location = new System.Drawing.Point(4, 23);
            this.tabSet.Name = "tabSet";
            this.tabSet.Size = new System.Drawing.Size(752, 473);
            this.tabSet.Text = "系统设置";
            // 
            // frmMain
            // 
            this.ClientSize = new System.Drawing.Size(784, 558);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.cmbCompany);
            this.Controls.Add(this.btnWarning);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.tabMain);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "数据采集客户端";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.tabMain.ResumeLayout(false);
            this.tabTableLog.ResumeLayout(false);
            this.tabTxtLog.ResumeLayout(false);
            this.tabTxtLog.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLog)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
