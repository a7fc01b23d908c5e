/*
 * Lets the user compare the client's version from update.xml with the selected company's server
 * version and hand off to an external updater. Load shows the current version and keeps the update
 * button disabled. The check button asks the company's proxy for the server version and enables
 * updating only when PubFunc.CompareVersion returns true. The update button confirms, shows a
 * ProgressForm and starts update on a new thread, which saves the server's version XML, prepares
 * and launches ProjectUpdate.exe with the company URL, then quick-closes the main form.
 */
#region
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Comm;
using Comm.DataDeal;
using Comm.Tables;
using DevExpress.XtraEditors;
#endregion

namespace Mitara
{
    public class frmUpdate : XtraForm
    {
        /// <summary>
        /// Main form, used to close the client after the updater starts and to marshal error
        /// handling onto the UI thread.
        /// </summary>
        private frmMain mfParent;
        /// <summary>
        /// May be null when no company is selected; the check button guards against that.
        /// </summary>
        private Company company;
        private Thread _myThread;
        private IContainer components = null;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private SimpleButton btnCheckVersion;
        private DevExpress.XtraEditors.LabelControl lblCurrent;
        private DevExpress.XtraEditors.LabelControl lblNewInfor;
        private DevExpress.XtraEditors.LabelControl lblnew;
        private SimpleButton btnUpdate;

        /// <summary>
        /// Keeps the parent and company for later handlers; nothing touches the server until a
        /// button is clicked.
        /// </summary>
        public frmUpdate(frmMain parParent, Company parCompany)
        {
            this.InitializeComponent();

            this.mfParent = parParent;

            this.company = parCompany;
        }

        private void frmUpdate_Load(object sender, EventArgs e)
        {
            try
            {
                // Turns off WinForms cross-thread checks for the process, so update can assign the
                // progress text from its worker thread without an exception.
                Control.CheckForIllegalCrossThreadCalls = false;
                this.Location = Mconfig.LoacalCenter(this);
                this.lblCurrent.Text = frmMain.VersionInfo;
                this.lblnew.Text = "";
                this.lblnew.Visible = false;
                this.btnUpdate.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作异常，详情查看日志！");
                TxtLogBuffer.BufferObj.Write("更新页面", ex.ToString());
            }
        }

        private void btnCheckVersion_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.company == null)
                {
                    MessageBox.Show("请先选择委托单位！");
                }
                else
                {
                    // With no company URL the click returns without any message.
                    if (this.company == null || this.company.CompanyURL.Length <= 0)
                        return;
                    string serverVersion = this.company.DataDealProxy.GetServerVersion();
                    string path = LocalPath.RootPath + "update.xml";
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(path);
                    // Takes the inner text of the "version" child of update.xml's root element as
                    // the local version.
                    string localVersion = xmlDocument.DocumentElement.SelectSingleNode("version").InnerText;
                    // A true result shows the server version and enables update; otherwise both
                    // labels are hidden and the button disabled again, so a stale result from an
                    // earlier check is cleared.
                    if (PubFunc.CompareVersion(localVersion, serverVersion))
                    {
                        this.lblNewInfor.Visible = true;
                        this.lblnew.Visible = true;
                        this.lblnew.Text = serverVersion;
                        this.btnUpdate.Enabled = true;
                    }
                    else
                    {
                        this.lblNewInfor.Visible = false;
                        this.lblnew.Visible = false;
                        this.btnUpdate.Enabled = false;
                        MessageBox.Show("没有发现更新的版本！");
                    }
                }
            }
            catch (Exception ex)
            {
                TxtLogBuffer.BufferObj.Write("获取最新版本出现异常", ex.ToString());
                MessageBox.Show("获取最新版本出现异常，详情请查看日志！");
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // DialogResult.Yes.ToString() is "Yes", so any other answer returns.
                if (MessageBox.Show("确定更新？点击确定按钮会退出客户端打开更新工具。", "MessageBox", MessageBoxButtons.YesNo).ToString() != "Yes")
                    return;
                // The worker thread gets this form from Application.OpenForms by name, not by
                // reference.
                ProgressForm progressForm = new ProgressForm("正在准备更新客户端信息，请稍候...");
                progressForm.Show();

                // The download and launch run off the UI thread so the progress form stays visible
                // while they block.
                this._myThread = new Thread(new ThreadStart(this.update));
                this._myThread.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作异常，详情查看日志！");
                TxtLogBuffer.BufferObj.Write("更新过程中：", ex.ToString());
            }
        }

        private void update()
        {
            ProgressForm progressForm = null;
            // If no open form is named "ProgressForm", progressForm stays null.
            foreach (Form openForm in Application.OpenForms)
            {
                if (openForm.Name == "ProgressForm")
                {
                    progressForm = (ProgressForm)openForm;
                    break;
                }
            }
            try
            {
                try
                {
                    if (this.company.CompanyURL != null && this.company.CompanyURL != "")
                    {
                        UpdateHelp updateHelp = new UpdateHelp();
                        DSCSClientDataDeal dscsClientDataDeal = new DSCSClientDataDeal();
                        dscsClientDataDeal.Timeout = 15000;
                        dscsClientDataDeal.Url = PubFunc.DealUrl(this.company.CompanyURL);
                        // The read-only flag is cleared first so FileMode.Create can truncate and
                        // overwrite the existing file.
                        PubFunc.ClearFileReadOnlyStatus(Application.StartupPath + "\\update_new.xml");
                        byte[] versionXmlData = dscsClientDataDeal.GetServerVersionXMLData();
                        FileStream fileStream = System.IO.File.Open(Application.StartupPath + "\\update_new.xml", FileMode.Create, FileAccess.Write);
                        fileStream.Write(versionXmlData, 0, versionXmlData.Length);
                        fileStream.Close();
                        progressForm.strInfor = "正在更新升级工具...";
                        Thread.Sleep(1000);
                        // Runs before the launch, so the process started below is whatever
                        // ProjectUpdate.exe this call leaves on disk.
                        updateHelp.updateProjectForm("ProjectUpdate.exe", PubFunc.DealUrl(this.company.CompanyURL));
                        progressForm.strInfor = "正在打开升级工具...";
                        Thread.Sleep(100);
                        ProcessStartInfo processStartInfo = new ProcessStartInfo();
                        processStartInfo.FileName = "ProjectUpdate.exe";
                        // The normalised company URL reaches the updater as its only command-line
                        // argument.
                        processStartInfo.Arguments = PubFunc.DealUrl(this.company.CompanyURL);
                        Process.Start(processStartInfo);
                        // Matches the prompt the user accepted: the client exits once the updater
                        // has started.
                        this.mfParent.UserQuickClose();
                    }
                }
                catch (Exception ex)
                {
                    // Logged with an empty title, unlike the other handlers.
                    TxtLogBuffer.BufferObj.Write("", ex.ToString());
                    // 窗体只在界面线程中关闭、提示
                    this.mfParent.Invoke(new Action(() =>
                    {
                        progressForm.Close();
                        MessageBox.Show("更新时出错，详情请查看日志。");
                    }));
                }
            }
            finally
            {
                // Runs on both the success and the error path before the thread ends.
                Thread.Sleep(300);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The value labels start with placeholder text; lblnew and lblNewInfor stay hidden until a
        /// check finds a newer version.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmUpdate));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btnCheckVersion = new SimpleButton();
            this.lblCurrent = new DevExpress.XtraEditors.LabelControl();
            this.lblNewInfor = new DevExpress.XtraEditors.LabelControl();
            this.lblnew = new DevExpress.XtraEditors.LabelControl();
            this.btnUpdate = new SimpleButton();
            this.SuspendLayout();
            this.labelControl1.Location = new Point(30, 52);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(70, 14);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "当前版本： v";
            this.btnCheckVersion.Location = new Point(168, 37);
            this.btnCheckVersion.Name = "btnCheckVersion";
            this.btnCheckVersion.Size = new Size(122, 40);
            this.btnCheckVersion.TabIndex = 1;
            this.btnCheckVersion.Text = "检查版本信息";
            this.btnCheckVersion.Click += new EventHandler(this.btnCheckVersion_Click);
            this.lblCurrent.Location = new Point(106, 52);
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.Size = new Size(40, 14);
            this.lblCurrent.TabIndex = 2;
            this.lblCurrent.Text = "2.0.0.0";
            this.lblNewInfor.Location = new Point(6, 113);
            this.lblNewInfor.Name = "lblNewInfor";
            this.lblNewInfor.Size = new Size(94, 14);
            this.lblNewInfor.TabIndex = 3;
            this.lblNewInfor.Text = "发现最新版本： v";
            this.lblNewInfor.Visible = false;
            this.lblnew.Location = new Point(106, 113);
            this.lblnew.Name = "lblnew";
            this.lblnew.Size = new Size(40, 14);
            this.lblnew.TabIndex = 4;
            this.lblnew.Text = "2.0.0.0";
            this.lblnew.Visible = false;
            this.btnUpdate.Location = new Point(168, 97);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(122, 40);
            this.btnUpdate.TabIndex = 5;
            this.btnUpdate.Text = "执行更新";
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            this.AutoScaleDimensions = new SizeF(7f, 14f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(426, 236);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.lblnew);
            this.Controls.Add(this.lblNewInfor);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.btnCheckVersion);
            this.Controls.Add(this.labelControl1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "frmUpdate";
            this.Text = "系统版本更新";
            this.Load += new EventHandler(this.frmUpdate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
