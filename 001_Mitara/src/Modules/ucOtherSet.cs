/*
 * Shows and saves the application's settings on two tabs: background options (auto-start,
 * auto-update, auto-collect, history retention, update interval, skin) and reminder options (local
 * and mail reminders, mail server login). On Load the skin list is filled from SkinManager, then
 * bindData copies values from the parent form's _ls object into the controls. Each tab's save
 * button puts its values into a key/value dictionary, passes it to Comm.MSet.saveLocalSet, then
 * calls the parent's FormLoad with the company's local guid. wtgs_BH is read from a per-company
 * settings XML by getWTGSBH, and it names the auto-start entry, so it must be read before that
 * state is read or written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using System.Collections;

namespace Mitara.Modules
{
    public class ucOtherSet : DevExpress.XtraEditors.XtraUserControl
    {
        private DevExpress.XtraEditors.SimpleButton btnRefreshInfor;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit txtUpdateTime;
        private DevExpress.XtraEditors.CheckEdit chkAutoUpdate;
        private DevExpress.XtraEditors.CheckEdit chkAutoRun;
        private DevExpress.XtraEditors.CheckEdit chkAutoCollect;
        /// <summary>
        /// Parent form. Its _ls supplies the values bindData shows, and its FormLoad is called
        /// after each save.
        /// </summary>
        private frmMain mfParent;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        /// <summary>
        /// Selected company, possibly null. When null, refresh only shows a prompt, and save skips
        /// both the wtgs_BH lookup and the parent reload.
        /// </summary>
        private Comm.Tables.Company company;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit txtHistoryTime;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.ComboBoxEdit cmbLookandFeel;
        /// <summary>
        /// Look-and-feel object passed in by the caller. Changing its SkinName in
        /// cmbLookandFeel_SelectedIndexChanged restyles more than this control.
        /// </summary>
        private DevExpress.LookAndFeel.DefaultLookAndFeel thisLook;
        private System.Windows.Forms.ImageList ImageList;
        private ArrayList UploadFiles;

        /// <summary>
        /// Empty until getWTGSBH runs. If save runs with no company and nothing read earlier, the
        /// auto-start entry name is just the bare prefix.
        /// </summary>
        public string wtgs_BH=""; 
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Only stores the three references. Reading and binding data waits until the Load event.
        /// </summary>
        public ucOtherSet(frmMain parParent,Comm.Tables.Company  parCompany, DefaultLookAndFeel mainLook)
        {   
            InitializeComponent();
            this.mfParent = parParent;
            company = parCompany;
            thisLook = mainLook;
           
        }
        /// <summary>
        /// Skins must be added before bindData sets SelectedItem, so the stored skin name can match
        /// an item. Any failure is logged, and the controls keep their designer defaults.
        /// </summary>
        private void ucOtherSet_Load(object sender, EventArgs e)
        {
            try
            {
                InitSkins();
                bindData();

            }
            catch (Exception ee)
            {
                Comm.TxtLogBuffer.BufferObj.Write("系统设定功能加载：",ee.ToString());
                MessageBox.Show("加载过程中出现异常，详情查看日志！");
            }

        }
        /// <summary>
        /// Flags count as checked only when the stored string is exactly "true". An empty update
        /// time becomes 24 (hours) and an empty history time becomes 30 (days), the same as the
        /// designer defaults. This method needs company to be non-null because getWTGSBH reads it.
        /// </summary>
        private void bindData()
        {
            string exeFileName = Comm.LocalPath.CurrentExeFileName;
            getWTGSBH();
            
            // The auto-start state is looked up by wtgs_BH, which is why getWTGSBH runs just
            // before this.
            string autoRun=Comm.Mconfig.setAotuStateBar(wtgs_BH);
            this.chkAutoRun.Checked = autoRun == "true" ? true : false;
            this.chkAutoCollect.Checked = this.mfParent._ls._ISAUTOCOLLECT == "true" ? true : false;
            this.chkAutoUpdate.Checked = this.mfParent._ls._ISREFRESH == "true" ? true : false;
            this.txtUpdateTime.Text = this.mfParent._ls._REFRESHTIME == "" ? "24" : this.mfParent._ls._REFRESHTIME;
            this.txtHistoryTime.Text = this.mfParent._ls._HISTORYDATAKEEP == "" ? "30" : this.mfParent._ls._HISTORYDATAKEEP;
            // Selects a skin only if the stored name equals one of the items that InitSkins added.
            cmbLookandFeel.SelectedItem = this.mfParent._ls._LOOKANDFEEL;
            chkWarning.Checked = this.mfParent._ls._ISWARNING == "true" ? true : false;
            chkWarningMail.Checked = this.mfParent._ls._ISWARNINGMAIL == "true" ? true : false;
            this.txtMail.Text=this.mfParent._ls._RMAIL;
            this.txtWarningTime.Text = this.mfParent._ls._WARNINGTIME;
            this.txtSendMailServer.Text=this.mfParent._ls._SMAIL;
            this.txtMailUser.Text = this.mfParent._ls._SMAILUSER;
            // Shows the stored value as it is. btnSaveWarningSet_Click writes this key encrypted
            // with LocalAES.
            this.txtMailPassword.Text =this.mfParent._ls._SMAILPASSWORD;
        }
        /// <summary>
        /// Adds one item per skin registered in SkinManager.Default, using the skin name as the
        /// item text.
        /// </summary>
        private void InitSkins()
        {
            foreach (DevExpress.Skins.SkinContainer res in DevExpress.Skins.SkinManager.Default.Skins)
            {
                DevExpress.XtraEditors.Controls.ImageComboBoxItem cb = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(res.SkinName);
                cmbLookandFeel.Properties.Items.Add(cb);
            }
        }
        /// <summary>
        /// Needs a company. DealBeforeVersionData runs only after CheckIsOnLine(true) succeeds.
        /// Otherwise the message names the company's URL.
        /// </summary>
        private void btnRefreshInfor_Click(object sender, EventArgs e)
        {
            if (this.company == null)
            {
                MessageBox.Show("请选择委托单位！");
                return;
            }
            else
            {
                bool isOnline = company.CheckIsOnLine(true);
                if (isOnline)
                {
                    company.DealBeforeVersionData();
                    MessageBox.Show("更新信息完成！");
                }
                else
                {
                    MessageBox.Show(company.CompanyURL + "地址无法连接！更新失败！具体信息请查看日志。");
                }
            }
        }
        /// <summary>
        /// Applies the chosen skin at once without saving. It persists only when Save writes this
        /// combo's text under LOOKANDFEEL.
        /// </summary>
        private void cmbLookandFeel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string skinname = this.cmbLookandFeel.Text.ToString();
            this.thisLook.LookAndFeel.SkinName = skinname;
        }

        /// <summary>
        /// Builds the path from "Setting", the company's local guid and "SDCDDWWTGS", loads that
        /// XML into a DataSet, and takes column SDCDDWWTGS_WTID of the first row of the first
        /// table. It throws if company is null or if no table or row exists. Both callers run it
        /// inside a try block that logs the error.
        /// </summary>
        public void getWTGSBH()
        {
            string companyGuid = this.company.CompanyLocalGuid;
            DataSet ds = Comm.XMLController.XmlToDataTableByFile(Comm.LocalPath.GetPath("Setting", companyGuid, "SDCDDWWTGS"));
            wtgs_BH = ds.Tables[0].Rows[0]["SDCDDWWTGS_WTID"].ToString();
           
        }
        /// <summary>
        /// Updates the auto-start entry first, then stores five keys. The check boxes are saved
        /// through bool.ToString, and the text boxes are trimmed but not validated.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> dicLocalSet = new Dictionary<string, string>();

                String exeFileName = Comm.LocalPath.CurrentExeFileName;
                // With no company, wtgs_BH keeps whatever value it already had.
                if (this.company != null) getWTGSBH();
                if (this.chkAutoRun.Checked)
                {
                    // The entry name is the fixed prefix plus wtgs_BH, so each company gets its
                    // own start entry pointing to the current executable.
                    Comm.Mconfig.SetAutoRun("RaltafenGSSDCD"+wtgs_BH,exeFileName);
                }
                else
                {
                    Comm.Mconfig.DeleteAutoRun("RaltafenGSSDCD"+wtgs_BH);
                }
                dicLocalSet.Add("ISREFRESH",this.chkAutoUpdate.Checked.ToString());
                dicLocalSet.Add("ISAUTOCOLLECT", this.chkAutoCollect.Checked.ToString());
                dicLocalSet.Add("HISTORYDATAKEEP", this.txtHistoryTime.Text.Trim());
                dicLocalSet.Add("REFRESHTIME", this.txtUpdateTime.Text.Trim());
                dicLocalSet.Add("LOOKANDFEEL", this.cmbLookandFeel.Text.Trim());

                // Writes only this tab's keys. The reminder keys are saved separately by
                // btnSaveWarningSet_Click.
                Comm.MSet.saveLocalSet(dicLocalSet);
                // The parent is reloaded only when both the company and its local guid exist.
                if (this.company != null && this.company.CompanyLocalGuid !=null)
                {
                    this.mfParent.FormLoad(this.company.CompanyLocalGuid);
                }
                MessageBox.Show("保存完成！");
            }
            catch (Exception ee)
            {
                Comm.TxtLogBuffer.BufferObj.Write("系统设定保存", ee.ToString());
                MessageBox.Show("保存过程中出现异常，详情查看日志！");
            }
        }

        /// <summary>
        /// Stores the seven reminder and mail keys on their own. The background-tab keys are left
        /// untouched.
        /// </summary>
        private void btnSaveWarningSet_Click(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> dicLocalSet = new Dictionary<string, string>();
                dicLocalSet.Add("ISWARNING", this.chkWarning.Checked.ToString());
                dicLocalSet.Add("ISWARNINGMAIL", this.chkWarningMail.Checked.ToString());
                dicLocalSet.Add("RMAIL", this.txtMail.Text.Trim());
                dicLocalSet.Add("WARNINGTIME", this.txtWarningTime.Text.Trim());
                dicLocalSet.Add("SMAIL", this.txtSendMailServer.Text.Trim());
                dicLocalSet.Add("SMAILUSER", this.txtMailUser.Text.Trim());
                // Only the password is encrypted before storing. Every other value is written as
                // plain trimmed text.
                dicLocalSet.Add("SMAILPASSWORD",Comm.Tables.Company.LocalAES.AESEncrypt(this.txtMailPassword.Text.Trim()));
                Comm.MSet.saveLocalSet(dicLocalSet);
                if (this.company != null && this.company.CompanyLocalGuid != null)
                {
                    this.mfParent.FormLoad(this.company.CompanyLocalGuid);
                }
                MessageBox.Show("保存完成！");
            }
            catch (Exception ee)
            {
                Comm.TxtLogBuffer.BufferObj.Write("系统设定保存", ee.ToString());
                MessageBox.Show("保存过程中出现异常，详情查看日志！");
            }
        }

        /// <summary>
        /// 测试发送邮件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMailTest_Click(object sender, EventArgs e)
        {
            try
            {

                // Builds a fresh LocalSet holding only the four mail fields, taken from the
                // controls, so unsaved edits can be tested. sendMailTest returns "true" on
                // success; any other string is shown as the reason.
                Comm.Tables.LocalSet localSet = new Comm.Tables.LocalSet();
                //不进行验证！所以取原始数据
                localSet._RMAIL = this.txtMail.Text.Trim();
                localSet._SMAIL = this.txtSendMailServer.Text.Trim();
                localSet._SMAILPASSWORD = this.txtMailPassword.Text.Trim();
                localSet._SMAILUSER = this.txtMailUser.Text.Trim();
                string isSed=Comm.Other.sendMailTest(localSet,"邮箱测试！");
                if (isSed!="true")
                {
                    MessageBox.Show("邮箱测试失败！"+isSed);
                }
                else
                    MessageBox.Show("测试邮件已经发出！");
            }
            catch (Exception ex)
            {
                // Logged with an empty category, unlike the save handlers.
                Comm.TxtLogBuffer.BufferObj.Write("", ex.ToString());
                MessageBox.Show("测试失败！" + ex.Message);
            }



        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only when called from Dispose(true), then always lets
            // the base class release the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnRefreshInfor = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtUpdateTime = new DevExpress.XtraEditors.TextEdit();
            this.chkAutoUpdate = new DevExpress.XtraEditors.CheckEdit();
            this.chkAutoRun = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.cmbLookandFeel = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkAutoCollect = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.txtHistoryTime = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.btnSaveWarningSet = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txtMail = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.txtWarningTime = new DevExpress.XtraEditors.TextEdit();
            this.chkWarning = new DevExpress.XtraEditors.CheckEdit();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.txtSendMailServer = new DevExpress.XtraEditors.TextEdit();
            this.txtMailPassword = new DevExpress.XtraEditors.TextEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.txtMailUser = new DevExpress.XtraEditors.TextEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.btnMailTest = new DevExpress.XtraEditors.SimpleButton();
            this.chkWarningMail = new DevExpress.XtraEditors.CheckEdit();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtUpdateTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoUpdate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoRun.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLookandFeel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoCollect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHistoryTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWarningTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWarning.Properties)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSendMailServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWarningMail.Properties)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRefreshInfor
            // 
            this.btnRefreshInfor.Location = new System.Drawing.Point(197, 8);
            this.btnRefreshInfor.Name = "btnRefreshInfor";
            this.btnRefreshInfor.Size = new System.Drawing.Size(123, 29);
            this.btnRefreshInfor.TabIndex = 8;
            this.btnRefreshInfor.Text = "更新采集信息";
            this.btnRefreshInfor.Click += new System.EventHandler(this.btnRefreshInfor_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(15, 137);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(104, 14);
            this.labelControl1.TabIndex = 12;
            this.labelControl1.Text = "检查版本间隔：  每";
            // 
            // txtUpdateTime
            // 
            this.txtUpdateTime.EditValue = "24";
            this.txtUpdateTime.Location = new System.Drawing.Point(125, 134);
            this.txtUpdateTime.Name = "txtUpdateTime";
            this.txtUpdateTime.Size = new System.Drawing.Size(80, 21);
            this.txtUpdateTime.TabIndex = 4;
            // 
            // chkAutoUpdate
            // 
            this.chkAutoUpdate.EditValue = true;
            this.chkAutoUpdate.Location = new System.Drawing.Point(13, 48);
            this.chkAutoUpdate.Name = "chkAutoUpdate";
            this.chkAutoUpdate.Properties.Caption = "允许系统自动检查版本";
            this.chkAutoUpdate.Size = new System.Drawing.Size(181, 19);
            this.chkAutoUpdate.TabIndex = 1;
            // 
            // chkAutoRun
            // 
            this.chkAutoRun.EditValue = true;
            this.chkAutoRun.Location = new System.Drawing.Point(13, 23);
            this.chkAutoRun.Name = "chkAutoRun";
            this.chkAutoRun.Properties.Caption = "开机自动启动";
            this.chkAutoRun.Size = new System.Drawing.Size(116, 19);
            this.chkAutoRun.TabIndex = 0;
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(15, 189);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(84, 14);
            this.labelControl8.TabIndex = 18;
            this.labelControl8.Text = "更换皮肤主题：";
            // 
            // cmbLookandFeel
            // 
            this.cmbLookandFeel.Location = new System.Drawing.Point(105, 186);
            this.cmbLookandFeel.Name = "cmbLookandFeel";
            this.cmbLookandFeel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLookandFeel.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbLookandFeel.Size = new System.Drawing.Size(172, 21);
            this.cmbLookandFeel.TabIndex = 6;
            this.cmbLookandFeel.SelectedIndexChanged += new System.EventHandler(this.cmbLookandFeel_SelectedIndexChanged);
            // 
            // chkAutoCollect
            // 
            this.chkAutoCollect.EditValue = true;
            this.chkAutoCollect.Location = new System.Drawing.Point(13, 73);
            this.chkAutoCollect.Name = "chkAutoCollect";
            this.chkAutoCollect.Properties.Caption = "启动自动采集";
            this.chkAutoCollect.Size = new System.Drawing.Size(116, 19);
            this.chkAutoCollect.TabIndex = 2;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(219, 109);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(12, 14);
            this.labelControl6.TabIndex = 22;
            this.labelControl6.Text = "天";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(219, 137);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(24, 14);
            this.labelControl2.TabIndex = 23;
            this.labelControl2.Text = "小时";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(15, 109);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(84, 14);
            this.labelControl7.TabIndex = 21;
            this.labelControl7.Text = "历史数据保留：";
            // 
            // txtHistoryTime
            // 
            this.txtHistoryTime.EditValue = "30";
            this.txtHistoryTime.Location = new System.Drawing.Point(105, 106);
            this.txtHistoryTime.Name = "txtHistoryTime";
            this.txtHistoryTime.Size = new System.Drawing.Size(100, 21);
            this.txtHistoryTime.TabIndex = 3;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(162, 241);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(69, 28);
            this.simpleButton1.TabIndex = 7;
            this.simpleButton1.Text = "保存";
            this.simpleButton1.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Location = new System.Drawing.Point(3, 43);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.Size = new System.Drawing.Size(514, 325);
            this.xtraTabControl1.TabIndex = 24;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.labelControl8);
            this.xtraTabPage1.Controls.Add(this.chkAutoRun);
            this.xtraTabPage1.Controls.Add(this.labelControl6);
            this.xtraTabPage1.Controls.Add(this.simpleButton1);
            this.xtraTabPage1.Controls.Add(this.cmbLookandFeel);
            this.xtraTabPage1.Controls.Add(this.chkAutoCollect);
            this.xtraTabPage1.Controls.Add(this.chkAutoUpdate);
            this.xtraTabPage1.Controls.Add(this.labelControl2);
            this.xtraTabPage1.Controls.Add(this.txtUpdateTime);
            this.xtraTabPage1.Controls.Add(this.labelControl7);
            this.xtraTabPage1.Controls.Add(this.txtHistoryTime);
            this.xtraTabPage1.Controls.Add(this.labelControl1);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(509, 299);
            this.xtraTabPage1.Text = "后台设定";
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.groupBox3);
            this.xtraTabPage2.Controls.Add(this.groupBox2);
            this.xtraTabPage2.Controls.Add(this.groupBox1);
            this.xtraTabPage2.Controls.Add(this.btnMailTest);
            this.xtraTabPage2.Controls.Add(this.btnSaveWarningSet);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Size = new System.Drawing.Size(509, 299);
            this.xtraTabPage2.Text = "采集提醒设定";
            // 
            // btnSaveWarningSet
            // 
            this.btnSaveWarningSet.Location = new System.Drawing.Point(171, 268);
            this.btnSaveWarningSet.Name = "btnSaveWarningSet";
            this.btnSaveWarningSet.Size = new System.Drawing.Size(69, 28);
            this.btnSaveWarningSet.TabIndex = 23;
            this.btnSaveWarningSet.Text = "保存";
            this.btnSaveWarningSet.Click += new System.EventHandler(this.btnSaveWarningSet_Click);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(22, 21);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(96, 14);
            this.labelControl3.TabIndex = 24;
            this.labelControl3.Text = "接收采集提醒邮箱";
            // 
            // txtMail
            // 
            this.txtMail.EditValue = "";
            this.txtMail.Location = new System.Drawing.Point(124, 18);
            this.txtMail.Name = "txtMail";
            this.txtMail.Properties.Mask.EditMask = "([a-zA-Z0-9_-])+@([a-zA-Z0-9_-])+(\\.[a-zA-Z0-9_-]+)+";
            this.txtMail.Size = new System.Drawing.Size(202, 21);
            this.txtMail.TabIndex = 22;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(256, 26);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(106, 14);
            this.labelControl4.TabIndex = 27;
            this.labelControl4.Text = "提醒时间间隔(分钟)";
            // 
            // txtWarningTime
            // 
            this.txtWarningTime.EditValue = "720";
            this.txtWarningTime.Location = new System.Drawing.Point(368, 23);
            this.txtWarningTime.Name = "txtWarningTime";
            this.txtWarningTime.Properties.Mask.EditMask = "d3";
            this.txtWarningTime.Size = new System.Drawing.Size(73, 21);
            this.txtWarningTime.TabIndex = 26;
            // 
            // chkWarning
            // 
            this.chkWarning.EditValue = true;
            this.chkWarning.Location = new System.Drawing.Point(12, 25);
            this.chkWarning.Name = "chkWarning";
            this.chkWarning.Properties.Caption = "本地窗口提醒";
            this.chkWarning.Size = new System.Drawing.Size(116, 19);
            this.chkWarning.TabIndex = 25;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtMail);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Location = new System.Drawing.Point(14, 72);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(455, 55);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "接收提醒邮箱";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelControl11);
            this.groupBox2.Controls.Add(this.labelControl9);
            this.groupBox2.Controls.Add(this.labelControl12);
            this.groupBox2.Controls.Add(this.labelControl10);
            this.groupBox2.Controls.Add(this.labelControl5);
            this.groupBox2.Controls.Add(this.txtMailUser);
            this.groupBox2.Controls.Add(this.txtSendMailServer);
            this.groupBox2.Controls.Add(this.txtMailPassword);
            this.groupBox2.Location = new System.Drawing.Point(14, 133);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(455, 119);
            this.groupBox2.TabIndex = 29;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "发送提醒邮箱";
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(22, 86);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(48, 14);
            this.labelControl9.TabIndex = 27;
            this.labelControl9.Text = "登陆密码";
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(22, 27);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(48, 14);
            this.labelControl5.TabIndex = 24;
            this.labelControl5.Text = "邮箱服务";
            // 
            // txtSendMailServer
            // 
            this.txtSendMailServer.EditValue = "";
            this.txtSendMailServer.Location = new System.Drawing.Point(76, 24);
            this.txtSendMailServer.Name = "txtSendMailServer";
            this.txtSendMailServer.Properties.Mask.EditMask = "([a-zA-Z0-9_-])+@([a-zA-Z0-9_-])+(\\.[a-zA-Z0-9_-]+)+";
            this.txtSendMailServer.Size = new System.Drawing.Size(151, 21);
            this.txtSendMailServer.TabIndex = 22;
            // 
            // txtMailPassword
            // 
            this.txtMailPassword.EditValue = "";
            this.txtMailPassword.Location = new System.Drawing.Point(76, 83);
            this.txtMailPassword.Name = "txtMailPassword";
            this.txtMailPassword.Properties.Mask.EditMask = "d3";
            this.txtMailPassword.Properties.PasswordChar = '*';
            this.txtMailPassword.Size = new System.Drawing.Size(151, 21);
            this.txtMailPassword.TabIndex = 26;
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(22, 57);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(48, 14);
            this.labelControl11.TabIndex = 27;
            this.labelControl11.Text = "邮箱名称";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(243, 27);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(107, 14);
            this.labelControl10.TabIndex = 24;
            this.labelControl10.Text = "如：SMTP.163.com";
            // 
            // txtMailUser
            // 
            this.txtMailUser.EditValue = "";
            this.txtMailUser.Location = new System.Drawing.Point(76, 54);
            this.txtMailUser.Name = "txtMailUser";
            this.txtMailUser.Properties.Mask.EditMask = "d3";
            this.txtMailUser.Size = new System.Drawing.Size(151, 21);
            this.txtMailUser.TabIndex = 26;
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(243, 57);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(84, 14);
            this.labelControl12.TabIndex = 24;
            this.labelControl12.Text = "完整的邮箱名称";
            // 
            // btnMailTest
            // 
            this.btnMailTest.Location = new System.Drawing.Point(81, 268);
            this.btnMailTest.Name = "btnMailTest";
            this.btnMailTest.Size = new System.Drawing.Size(69, 28);
            this.btnMailTest.TabIndex = 23;
            this.btnMailTest.Text = "测试邮箱";
            this.btnMailTest.Click += new System.EventHandler(this.btnMailTest_Click);
            // 
            // chkWarningMail
            // 
            this.chkWarningMail.Location = new System.Drawing.Point(134, 24);
            this.chkWarningMail.Name = "chkWarningMail";
            this.chkWarningMail.Properties.Caption = "发送邮件提醒";
            this.chkWarningMail.Size = new System.Drawing.Size(116, 19);
            this.chkWarningMail.TabIndex = 25;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkWarning);
            this.groupBox3.Controls.Add(this.labelControl4);
            this.groupBox3.Controls.Add(this.txtWarningTime);
            this.groupBox3.Controls.Add(this.chkWarningMail);
            this.groupBox3.Location = new System.Drawing.Point(14, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(470, 63);
            this.groupBox3.TabIndex = 30;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "基本设定";
            // 
            // ucOtherSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.btnRefreshInfor);
            this.Name = "ucOtherSet";
            this.Size = new System.Drawing.Size(520, 372);
            this.Load += new System.EventHandler(this.ucOtherSet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtUpdateTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoUpdate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoRun.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLookandFeel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoCollect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHistoryTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            this.xtraTabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtMail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWarningTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWarning.Properties)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSendMailServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMailUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWarningMail.Properties)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Controls for the reminder tab and the tab container. They are created and placed inside
        /// InitializeComponent.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraEditors.SimpleButton btnSaveWarningSet;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit txtMail;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit txtWarningTime;
        private DevExpress.XtraEditors.CheckEdit chkWarning;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit txtSendMailServer;
        private DevExpress.XtraEditors.TextEdit txtMailPassword;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.TextEdit txtMailUser;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.SimpleButton btnMailTest;
        private DevExpress.XtraEditors.CheckEdit chkWarningMail;
        private System.Windows.Forms.GroupBox groupBox3;

        #endregion

        #endregion
    }
}
