/*
 * Lets the user pick a data purge mode with radio buttons and runs it on F4 after a confirmation.
 * For MDF or local databases a backup is taken first. ThanhLyDuLieu then pauses the sync processor
 * and calls S00S_ThanhLyDuLieu and a log procedure inside one transaction; only after a commit
 * does it clear the sync cache. The Load handler fills the hour and minute lists, and the checkbox
 * and radio handlers enable the time and date inputs only while their option is chosen.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using static PrineVo.Views;
using WelteRex;
using PrineVo.Sync;
using TalriRo;
using RalnoDex.AutoBackup;

namespace HeThong
{
    [MenuForm("lblS505_ThanhLy")]
    public partial class ThanhLyDL : SydaraForm
    {
        private RadioButton radThanhLyCT_DK;
        private RadioButton radThanhLyALL;
        private RadioButton radTLCT;
        private RadioButton radNhatKy;
        private RadioButton radThanhLyDLDenNgay;
        private DateEditor dtpNgay;
        private CheckBox chkTimKiemTheoGio;
        private ComboBox cboPhutDen;
        private ComboBox cboGioDen;
        private GroupBox GroupBox1;

        private System.ComponentModel.IContainer components = null;

        public ThanhLyDL()
        {
            // The handler is attached before InitializeComponent, but it only runs once the form
            // loads, after every control exists.
            this.Load += new EventHandler(ThanhLyDL_Load);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container that InitializeComponent creates.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.radThanhLyCT_DK = new System.Windows.Forms.RadioButton();
            this.radThanhLyALL = new System.Windows.Forms.RadioButton();
            this.radTLCT = new System.Windows.Forms.RadioButton();
            this.radNhatKy = new System.Windows.Forms.RadioButton();
            this.radThanhLyDLDenNgay = new System.Windows.Forms.RadioButton();
            this.dtpNgay = new PrineVo.DateEditor();
            this.chkTimKiemTheoGio = new System.Windows.Forms.CheckBox();
            this.cboPhutDen = new System.Windows.Forms.ComboBox();
            this.cboGioDen = new System.Windows.Forms.ComboBox();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.GroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radThanhLyCT_DK
            // 
            this.radThanhLyCT_DK.AutoSize = true;
            this.radThanhLyCT_DK.Checked = true;
            this.radThanhLyCT_DK.Location = new System.Drawing.Point(88, 107);
            this.radThanhLyCT_DK.Name = "radThanhLyCT_DK";
            this.radThanhLyCT_DK.Size = new System.Drawing.Size(265, 20);
            this.radThanhLyCT_DK.TabIndex = 69;
            this.radThanhLyCT_DK.TabStop = true;
            this.radThanhLyCT_DK.Text = "Thanh lý các chứng từ phát sinh + đầu kỳ";
            this.radThanhLyCT_DK.UseVisualStyleBackColor = true;
            // 
            // radThanhLyALL
            // 
            this.radThanhLyALL.AutoSize = true;
            this.radThanhLyALL.Location = new System.Drawing.Point(88, 142);
            this.radThanhLyALL.Name = "radThanhLyALL";
            this.radThanhLyALL.Size = new System.Drawing.Size(114, 20);
            this.radThanhLyALL.TabIndex = 70;
            this.radThanhLyALL.Text = "Thanh lý tất cả";
            this.radThanhLyALL.UseVisualStyleBackColor = true;
            // 
            // radTLCT
            // 
            this.radTLCT.AutoSize = true;
            this.radTLCT.Location = new System.Drawing.Point(88, 72);
            this.radTLCT.Name = "radTLCT";
            this.radTLCT.Size = new System.Drawing.Size(272, 20);
            this.radTLCT.TabIndex = 72;
            this.radTLCT.Text = "Thanh lý các chứng từ phát sinh trừ đầu kỳ";
            this.radTLCT.UseVisualStyleBackColor = true;
            // 
            // radNhatKy
            // 
            this.radNhatKy.AutoSize = true;
            this.radNhatKy.Location = new System.Drawing.Point(88, 177);
            this.radNhatKy.Name = "radNhatKy";
            this.radNhatKy.Size = new System.Drawing.Size(244, 20);
            this.radNhatKy.TabIndex = 73;
            this.radNhatKy.Text = "Thanh lý nhật ký các chứng từ đã hủy";
            this.radNhatKy.UseVisualStyleBackColor = true;
            this.radNhatKy.Visible = false;
            // 
            // radThanhLyDLDenNgay
            // 
            this.radThanhLyDLDenNgay.AutoSize = true;
            this.radThanhLyDLDenNgay.Location = new System.Drawing.Point(88, 212);
            this.radThanhLyDLDenNgay.Name = "radThanhLyDLDenNgay";
            this.radThanhLyDLDenNgay.Size = new System.Drawing.Size(232, 20);
            this.radThanhLyDLDenNgay.TabIndex = 74;
            this.radThanhLyDLDenNgay.Text = "Thanh lý dữ liệu chứng từ đến ngày";
            this.radThanhLyDLDenNgay.UseVisualStyleBackColor = true;
            this.radThanhLyDLDenNgay.Visible = false;
            this.radThanhLyDLDenNgay.CheckedChanged += new System.EventHandler(this.radThanhLyDLDenNgay_CheckedChanged);
            // 
            // dtpNgay
            // 
            this.dtpNgay.BackColor = System.Drawing.Color.White;
            this.dtpNgay.aaLabelWidth = 80;
            this.dtpNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgay.Label = "Đến Ngày";
            this.dtpNgay.Location = new System.Drawing.Point(28, 14);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.AllowEdit = true;
            this.dtpNgay.Size = new System.Drawing.Size(191, 24);
            this.dtpNgay.TabIndex = 76;
            // 
            // chkTimKiemTheoGio
            // 
            this.chkTimKiemTheoGio.AutoSize = true;
            this.chkTimKiemTheoGio.Location = new System.Drawing.Point(52, 47);
            this.chkTimKiemTheoGio.Name = "chkTimKiemTheoGio";
            this.chkTimKiemTheoGio.Size = new System.Drawing.Size(135, 20);
            this.chkTimKiemTheoGio.TabIndex = 81;
            this.chkTimKiemTheoGio.Text = "Tìm kiếm theo giờ";
            this.chkTimKiemTheoGio.UseVisualStyleBackColor = true;
            this.chkTimKiemTheoGio.CheckedChanged += new System.EventHandler(this.chkTimKiemTheoGio_CheckedChanged);
            // 
            // cboPhutDen
            // 
            this.cboPhutDen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPhutDen.FormattingEnabled = true;
            this.cboPhutDen.Location = new System.Drawing.Point(132, 73);
            this.cboPhutDen.Name = "cboPhutDen";
            this.cboPhutDen.Size = new System.Drawing.Size(83, 24);
            this.cboPhutDen.TabIndex = 80;
            // 
            // cboGioDen
            // 
            this.cboGioDen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGioDen.FormattingEnabled = true;
            this.cboGioDen.Location = new System.Drawing.Point(47, 73);
            this.cboGioDen.Name = "cboGioDen";
            this.cboGioDen.Size = new System.Drawing.Size(79, 24);
            this.cboGioDen.TabIndex = 79;
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.dtpNgay);
            this.GroupBox1.Controls.Add(this.chkTimKiemTheoGio);
            this.GroupBox1.Controls.Add(this.cboPhutDen);
            this.GroupBox1.Controls.Add(this.cboGioDen);
            this.GroupBox1.Location = new System.Drawing.Point(88, 237);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(254, 103);
            this.GroupBox1.TabIndex = 82;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Visible = false;
            // 
            // ThanhLyDL
            // 
            this.ClientSize = new System.Drawing.Size(425, 371);
            this.Controls.Add(this.GroupBox1);
            this.Controls.Add(this.radThanhLyDLDenNgay);
            this.Controls.Add(this.radNhatKy);
            this.Controls.Add(this.radTLCT);
            this.Controls.Add(this.radThanhLyCT_DK);
            this.Controls.Add(this.radThanhLyALL);
            this.MaximizeBox = false;
            this.Name = "ThanhLyDL";
            this.Text = "THANH LÝ DỮ LIỆU";
            this.Controls.SetChildIndex((System.Windows.Forms.Control)(this.radThanhLyALL), 0);
            this.Controls.SetChildIndex((System.Windows.Forms.Control)(this.radThanhLyCT_DK), 0);
            this.Controls.SetChildIndex((System.Windows.Forms.Control)(this.radTLCT), 0);
            this.Controls.SetChildIndex((System.Windows.Forms.Control)(this.radNhatKy), 0);
            this.Controls.SetChildIndex((System.Windows.Forms.Control)(this.radThanhLyDLDenNgay), 0);
            this.Controls.SetChildIndex((System.Windows.Forms.Control)(this.GroupBox1), 0);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ThanhLyDuLieu()
        {
            using (var dba = new DbExecutor())
            {
                try
                {
                    // Sync processing stays paused for the whole purge, and the finally resumes it
                    // whether the purge commits or fails.
                    SyncManager.Processor.Pause = true;

                    this.Cursor = Cursors.WaitCursor;

                    // Maps the checked radio button to @Type: 0, 1, 2, 3 or 5 in button order, or
                    // -1 if none is checked.
                    int type = radThanhLyCT_DK.Checked ? 0 : (radThanhLyALL.Checked ? 1 : (radTLCT.Checked ? 2 : (radNhatKy.Checked ? 3 : (radThanhLyDLDenNgay.Checked ? 5 : -1))));
                    dba.BeginTransaction();
                    // The date and time parameters are always sent, even when time search is off;
                    // the hour and minute come from the combo boxes' Code column.
                    dba.ExecProc_NonQuery("S00S_ThanhLyDuLieu"
                        , "@Type", SqlDbType.Int, type
                        , "@Ngay", SqlDbType.NVarChar, dtpNgay.SqlValue
                        , "@TimKiemTheoGio", SqlDbType.BigInt, chkTimKiemTheoGio.Checked
                        , "@GioDen", SqlDbType.Int, cboGioDen.SelectedValue
                        , "@PhutDen", SqlDbType.Int, cboPhutDen.SelectedValue
                    );

                    // The log entry is written in the same transaction, so it is kept only if the
                    // purge commits.
                    dba.ExecProc_NonQuery("S_GhiLog_ThanhLyDL"
                        , "@Type", SqlDbType.NVarChar, 0);

                    dba.Commit();
                    this.Cursor = Cursors.Default;

                    Msg.Info("Thanh lý thành công.");
                    // The cache is cleared only after a successful commit; a failure jumps to the
                    // catch and skips it.
                    SyncManager.Cleanup();
                    Msg.Info("Xóa cache thành công");
                }
                catch (Exception ex)
                {
                    dba.Rollback();
                    this.Cursor = Cursors.Default;

                    Msg.Warning("Thanh lý dữ liệu thất bại", ex);
                }
                finally
                {
                    SyncManager.Processor.Pause = false;
                }
            }
        }


        protected override void btnF4_Click(object sender, EventArgs e)
        {
            if (Msg.Question("Bạn có chắc muốn thanh lý dữ liệu của chương trình không?\r\nBạn vui lòng sao lưu dữ liệu trước khi thanh lý.") == DialogResult.Yes)
            {
                // The backup runs before the purge starts, and only when one of these two settings
                // is true.
                if (DbConfig.IsMdf || DbConfig.IsLocal)
                {
                    BackupService.BackupDatabase(true, "ThanhLy", BackupReport.TriggerManual);
                }

                ThanhLyDuLieu();
            }
        }

        private void ThanhLyDL_Load(object sender, EventArgs e)
        {
            var dtGio = new DataTable();
            DataUtil.AddColumn(dtGio, "Code");
            DataUtil.AddColumn(dtGio, "Name");

            var dtGioSrc = new DataTable();
            DataUtil.AddColumn(dtGioSrc, "Code");
            DataUtil.AddColumn(dtGioSrc, "Name");
            // Builds 24 hour entries, 0 to 23, each using the same text for Code and Name.
            int gio = 0;
            do
            {
                DataRow drGio = dtGioSrc.NewRow();
                drGio["Code"] = gio.ToString();
                drGio["Name"] = gio.ToString();

                dtGioSrc.Rows.Add(drGio);
                gio += 1;
            } while (!(gio > 23));
            cboGioDen.DataSource = dtGioSrc.Copy();
            cboGioDen.DisplayMember = "Name";
            cboGioDen.ValueMember = "Code";

            // Minutes go up in steps of 5: 0, 5, …, 55, twelve entries in all, and the loop stops
            // when phut reaches 60.
            int phut = 0;
            do
            {
                DataRow drPhut = dtGio.NewRow();
                drPhut["Code"] = phut.ToString();
                drPhut["Name"] = phut.ToString();

                dtGio.Rows.Add(drPhut);
                phut += 5;
            } while (!(phut > 55));
            cboPhutDen.DataSource = dtGio.Copy();
            cboPhutDen.ValueMember = "Code";
            cboPhutDen.DisplayMember = "Name";

            // The time combos start disabled and then follow the checkbox through
            // chkTimKiemTheoGio_CheckedChanged.
            chkTimKiemTheoGio.Checked = false;
            cboGioDen.Enabled = chkTimKiemTheoGio.Checked;
            cboPhutDen.Enabled = chkTimKiemTheoGio.Checked;

            dtpNgay.Value = DateTime.Now;
            // The date group stays disabled until radThanhLyDLDenNgay is checked.
            GroupBox1.Enabled = false;
        }

        private void chkTimKiemTheoGio_CheckedChanged(object sender, EventArgs e)
        {
            cboGioDen.Enabled = chkTimKiemTheoGio.Checked;
            cboPhutDen.Enabled = chkTimKiemTheoGio.Checked;
        }

        private void radThanhLyDLDenNgay_CheckedChanged(object sender, EventArgs e)
        {
            if (radThanhLyDLDenNgay.Checked)
                GroupBox1.Enabled = true;
            else
                GroupBox1.Enabled = false;
        }
    }
}
