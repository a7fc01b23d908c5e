/*
 * Shows a fixed-size dialog with a single line of text. The text is set when the form is built and
 * can be changed later through strInfor from any thread, because the setter moves the update onto
 * the UI thread when needed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Mitara
{
    /// <summary>
    /// 进度提示窗口
    /// </summary>
    public class ProgressForm : XtraForm
    {
        private LabelControl lblInfor;

        public ProgressForm(string message)
        {
            InitializeComponent();
            this.lblInfor.Text = message;
        }

        /// <summary>
        /// 显示的提示信息（可在其他线程中设置）
        /// </summary>
        public string strInfor
        {
            get { return this.lblInfor.Text; }
            set
            {
                // When the property is set from a worker thread, BeginInvoke queues the label
                // change and returns at once, so the caller does not wait for the repaint.
                if (this.InvokeRequired)
                    this.BeginInvoke(new Action(() => this.lblInfor.Text = value));
                else
                    this.lblInfor.Text = value;
            }
        }

        private void InitializeComponent()
        {
            this.lblInfor = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // lblInfor
            // 
            this.lblInfor.Location = new System.Drawing.Point(20, 30);
            this.lblInfor.Name = "lblInfor";
            this.lblInfor.Size = new System.Drawing.Size(300, 14);
            this.lblInfor.TabIndex = 0;
            // 
            // ProgressForm
            // 
            this.ClientSize = new System.Drawing.Size(360, 80);
            this.Controls.Add(this.lblInfor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "请稍候";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
