/*
 * Lists rows of collection data that should have been collected but were not, in a read-only grid.
 * Ignoring the selected rows deletes each one from the checker buffer as a DLog and removes it
 * from the bound table. Ignoring all clears both.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Comm.Tables;
using DevExpress.XtraEditors;
using Mitara.Collect;

namespace Mitara
{
    /// <summary>
    /// 数据采集提醒窗口：列出应采集而未采集的数据，可忽略所选或全部
    /// </summary>
    public class frmWarning : XtraForm
    {
        private DataGridView dgvWarning;
        private SimpleButton btnDelete;
        private SimpleButton btnDeleteAll;
        private DataTable _dtData;

        public frmWarning(DataTable dtData)
        {
            InitializeComponent();
            _dtData = dtData;
            this.dgvWarning.DataSource = _dtData;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.dgvWarning.SelectedRows)
            {
                // The DataRow is taken from the grid item first, so the same row can be passed to
                // the buffer and then removed from _dtData, which updates the bound grid.
                DataRow dr = ((DataRowView)row.DataBoundItem).Row;
                CollectDataUnitCheckor.BufferObj.DeleteLog(new DLog(dr));
                _dtData.Rows.Remove(dr);
            }
        }

        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            // The buffer is cleared before the table, so the window then shows no rows.
            CollectDataUnitCheckor.BufferObj.DeleteAll();
            _dtData.Rows.Clear();
        }

        private void InitializeComponent()
        {
            this.dgvWarning = new System.Windows.Forms.DataGridView();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btnDeleteAll = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvWarning
            // 
            this.dgvWarning.AllowUserToAddRows = false;
            this.dgvWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvWarning.Location = new System.Drawing.Point(12, 12);
            this.dgvWarning.Name = "dgvWarning";
            this.dgvWarning.ReadOnly = true;
            this.dgvWarning.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvWarning.Size = new System.Drawing.Size(660, 300);
            this.dgvWarning.TabIndex = 0;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(470, 322);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(96, 28);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "忽略所选";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteAll.Location = new System.Drawing.Point(576, 322);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(96, 28);
            this.btnDeleteAll.TabIndex = 2;
            this.btnDeleteAll.Text = "全部忽略";
            this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // frmWarning
            // 
            this.ClientSize = new System.Drawing.Size(684, 362);
            this.Controls.Add(this.dgvWarning);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnDeleteAll);
            this.Name = "frmWarning";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "数据采集提醒：应采集而未采集的数据";
            ((System.ComponentModel.ISupportInitialize)(this.dgvWarning)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
