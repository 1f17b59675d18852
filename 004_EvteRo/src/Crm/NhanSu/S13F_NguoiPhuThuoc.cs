/*
 * Shows and edits the dependents of employees in a grid, optionally filtered to one employee code
 * picked in the combo box. Nap loads the table from NguoiPhuThuocRepository and sets up the grid
 * columns. Edits and deletes set the shared coThayDoi flag and refresh the summary label.
 * OnSaveData drops blank new rows, saves the table inside Db.ExecTran and reloads. The flag makes
 * a reload or a user close ask for confirmation first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.ImportExport;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Người phụ thuộc của nhân viên.
    /// Lọc theo mã NV (để trống = tất cả). Từ tháng/Đến tháng = tháng đầu tiên/cuối cùng
    /// người này được giảm trừ (Đến tháng trống = đang giảm trừ).
    /// </summary>
    [MenuForm("S13F_NguoiPhuThuoc", "S13F_NguoiPhuThuoc")]
    public class S13F_NguoiPhuThuoc : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Used only to log load failures in Nap.
        /// </summary>
        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Table bound to the grid and replaced on every load. CapNhatThongKe and OnSaveData work
        /// from the RowState of its rows.
        /// </summary>
        DataTable bang;
        /// <summary>
        /// Unsaved-changes flag. It is set by cell edits and row deletes, and cleared after a
        /// successful load or save.
        /// </summary>
        bool coThayDoi;
        /// <summary>
        /// Employee preselected in the filter when the form is opened through TheoNhanVien. It is
        /// null from the public constructor.
        /// </summary>
        readonly string maNVMacDinh;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlNen;
        private System.Windows.Forms.Panel pnlLoc;
        private PrineVo.Controls.CustomFlowLayoutPanel flpLoc;
        private SydaraComboBox cboMaNV;
        private FontAwesome.Sharp.NormalButton btnNap;
        private FontAwesome.Sharp.NormalButton btnXoaDong;
        private FontAwesome.Sharp.NormalButton btnExcel;
        private System.Windows.Forms.Label lblThongKe;
        private FlatGrid gNPT;
        private System.Windows.Forms.Label lblChuThich;

        public S13F_NguoiPhuThuoc() : this(null) { }

        S13F_NguoiPhuThuoc(string maNV)
        {
            InitializeComponent();
            maNVMacDinh = maNV;
            cboMaNV.LookupKey = typeof(LookupNhanVien);

            // The filter is set before the first Nap so that the first load is already limited to
            // that employee. Design mode skips loading entirely.
            Load += (s, e) =>
            {
                if (DesignMode) return;
                if (!string.IsNullOrEmpty(maNVMacDinh))
                    cboMaNV.SetValue(maNVMacDinh);
                Nap(false);
            };
            gNPT.AfterEdit += GNPT_AfterEdit;
            // Only user-initiated closes are confirmed. Any other CloseReason closes the form and
            // discards pending edits without asking.
            FormClosing += (s, e) =>
            {
                if (coThayDoi && e.CloseReason == System.Windows.Forms.CloseReason.UserClosing
                    && Msg.Question("Danh sách người phụ thuộc chưa lưu. Đóng và bỏ thay đổi?") != System.Windows.Forms.DialogResult.Yes)
                    e.Cancel = true;
            };
        }

        /// <summary>Mở sẵn theo 1 nhân viên.</summary>
        public static S13F_NguoiPhuThuoc TheoNhanVien(string maNV)
        {
            return new S13F_NguoiPhuThuoc(maNV);
        }

        /// <summary>Mã NV đang lọc (rỗng = tất cả).</summary>
        string MaNV { get { return cboMaNV.SelectedValue ?? ""; } }

        /// <summary>
        /// hoi=true asks before discarding edits. If the repository throws, bang and the flag keep
        /// their previous values and the error is logged and shown.
        /// </summary>
        void Nap(bool hoi)
        {
            if (hoi && coThayDoi && Msg.Question("Danh sách chưa lưu. Nạp lại và bỏ thay đổi?")
                    != System.Windows.Forms.DialogResult.Yes)
                return;
            try
            {
                bang = NguoiPhuThuocRepository.Load(MaNV);
                gNPT.DataSource = bang;
                gNPT.SetFormatGrid();
                gNPT.RegisterComboEditor("MaNV", "LookupNsNhanVienLuoi");
                gNPT.RegisterComboEditor("QuanHe", "LookupNsQuanHeNPTLuoi");
                gNPT.Column("ID").Visible(false);

                // Cột hiển thị; TenNV chỉ đọc.
                object[][] colDef =
                {
                    new object[]{ "MaNV",     "Mã NV",               100, null },
                    new object[]{ "TenNV",    "Nhân viên",           170, null },
                    new object[]{ "HoTen",    "Họ tên người phụ thuộc", 190, null },
                    new object[]{ "NgaySinh", "Ngày sinh",           105, "dd/MM/yyyy" },
                    new object[]{ "QuanHe",   "Quan hệ",             100, null },
                    new object[]{ "MaSoThue", "MST",                 115, null },
                    new object[]{ "SoCCCD",   "CCCD / hộ chiếu",     125, null },
                    new object[]{ "QuocTich", "Quốc tịch",            95, null },
                    new object[]{ "TuThang",  "Từ tháng",             95, "MM/yyyy" },
                    new object[]{ "DenThang", "Đến tháng",            95, "MM/yyyy" },
                    new object[]{ "GhiChu",   "Ghi chú",             180, null },
                };
                // Each column is moved to its position in colDef, so MaNV and TenNV end up at 0
                // and 1. TenNV is the only listed column made read-only, and a non-null fourth
                // entry becomes the display format.
                int thuTu = 0;
                foreach (object[] d in colDef)
                {
                    string tenCot = (string)d[0];
                    FlatColumnChain c = gNPT.Column(tenCot)
                        .Caption((string)d[1]).Width((int)d[2])
                        .AllowEdit(tenCot != "TenNV").Move(thuTu++);
                    if (d[3] != null) c.Format((string)d[3]);
                }
                // Freezes the first two columns, MaNV and TenNV, as placed by the loop above.
                gNPT.FixedCols = 2;
                gNPT.ApplyFixedCols();

                coThayDoi = false;
                CapNhatThongKe();
            }
            catch (Exception ex)
            {
                log.Error("Load nguoi phu thuoc: {0}", ex.Message);
                Msg.Error("Không nạp được danh sách người phụ thuộc: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Số người phụ thuộc, số nhân viên và số người đang giảm trừ của tháng hiện tại.
        /// </summary>
        void CapNhatThongKe()
        {
            if (bang == null) return;
            // Deleted rows are skipped because reading their field values throws. Example: a row
            // with TuThang at or before DauThang(today) counts when DenThang is empty or at or
            // after it. A row with an empty TuThang, or one starting later, does not count.
            List<DataRow> rows = bang.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
            DateTime dau = NguoiPhuThuocRepository.DauThang(DateTime.Today);
            int dangGiamTru = rows.Count(r => r["TuThang"] != DBNull.Value && Convert.ToDateTime(r["TuThang"]) <= dau
                && (r["DenThang"] == DBNull.Value || Convert.ToDateTime(r["DenThang"]) >= dau));
            lblThongKe.Text = rows.Count + " người phụ thuộc · "
                + rows.Select(r => CoreCols.GetString("MaNV", r)).Distinct().Count() + " nhân viên · "
                + dangGiamTru + " người đang giảm trừ tháng " + DateTime.Today.ToString("MM/yyyy")
                + (coThayDoi ? " · (chưa lưu)" : "");
        }

        /// <summary>Dòng còn trống: gán sẵn mã NV đang lọc + Từ tháng đầu tháng này.</summary>
        void GNPT_AfterEdit(object sender, FlatEditEventArgs e)
        {
            DataRow dr = gNPT.GetDataRow(e.Row);
            if (dr == null) return;
            // MaNV is filled only when a filter employee is selected. TuThang is filled only once
            // HoTen has text, so editing other cells first leaves it empty.
            if (string.IsNullOrEmpty(CoreCols.GetString("MaNV", dr)) && !string.IsNullOrEmpty(MaNV))
                dr["MaNV"] = MaNV;
            if (dr["TuThang"] == DBNull.Value && !string.IsNullOrEmpty(CoreCols.GetString("HoTen", dr)))
                dr["TuThang"] = NguoiPhuThuocRepository.DauThang(DateTime.Today);
            coThayDoi = true;
            CapNhatThongKe();
        }

        public override void OnSaveData()
        {
            if (bang == null) return;
            // Commits the cell still being edited so its value is in bang before rows are checked.
            gNPT.FinishEditing(true);
            // Dòng thêm mới mà không nhập gì → bỏ qua.
            foreach (DataRow dr in bang.Rows.Cast<DataRow>().Where(x => x.RowState == DataRowState.Added).ToList())
            {
                // The Added rows are copied to a list first, because removing from bang.Rows while
                // enumerating it would throw. A new row with neither MaNV nor HoTen is removed
                // without being sent to Luu.
                if (string.IsNullOrWhiteSpace(CoreCols.GetString("MaNV", dr))
                    && string.IsNullOrWhiteSpace(CoreCols.GetString("HoTen", dr)))
                    bang.Rows.Remove(dr);
            }
            try
            {
                int soDong = 0;
                // soDong is the count Luu returns. An InvalidOperationException is shown as a
                // warning with its message, and any other exception is logged and reported as a
                // save error.
                Db.ExecTran(db =>
                {
                    soDong = NguoiPhuThuocRepository.Luu(db, bang, CurrentUser.User);
                });
                coThayDoi = false;
                Msg.SaveOk(soDong > 0 ? "Đã lưu " + soDong + " dòng." : "Không có thay đổi.");
                // Reloads without asking, since the flag was just cleared.
                Nap(false);
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.SaveError(ex);
            }
        }

        void btnNap_Click(object sender, EventArgs e)
        {
            Nap(true);
        }

        void btnXoaDong_Click(object sender, EventArgs e)
        {
            // Nothing happens without a current cell or when the current cell is outside the data
            // rows.
            if (gNPT.CurrentCell == null || gNPT.CurrentCell.RowIndex < 0) return;
            DataRow dr = gNPT.GetDataRow(gNPT.CurrentCell.RowIndex);
            if (dr == null) return;
            if (Msg.Question("Xóa người phụ thuộc " + CoreCols.GetString("HoTen", dr) + "? (Lưu để ghi)")
                    != System.Windows.Forms.DialogResult.Yes) return;
            // This only marks the row as deleted, or drops it if it was never saved. The database
            // changes on the next save. The grid has AllowDelete off, so this confirmed path is
            // the only way to delete.
            dr.Delete();
            coThayDoi = true;
            CapNhatThongKe();
        }

        void btnExcel_Click(object sender, EventArgs e)
        {
            // Exports whatever the grid currently shows, including unsaved edits.
            ExportUtils.ExportXlsx(gNPT);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container along with the form.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The SetChildIndex calls bring the filter panel, labels and grid in
        /// front of pnlNen, which is added last and sits behind them as the background.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlNen = new System.Windows.Forms.Panel();
            this.pnlLoc = new System.Windows.Forms.Panel();
            this.flpLoc = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.cboMaNV = new SydaraComboBox();
            this.btnNap = new FontAwesome.Sharp.NormalButton();
            this.btnXoaDong = new FontAwesome.Sharp.NormalButton();
            this.btnExcel = new FontAwesome.Sharp.NormalButton();
            this.lblThongKe = new System.Windows.Forms.Label();
            this.gNPT = new FlatGrid();
            this.lblChuThich = new System.Windows.Forms.Label();
            this.pnlLoc.SuspendLayout();
            this.flpLoc.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlNen
            // 
            this.pnlNen.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlNen.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlNen.Location = new System.Drawing.Point(0, 48);
            this.pnlNen.Name = "pnlNen";
            this.pnlNen.Size = new System.Drawing.Size(1200, 552);
            this.pnlNen.TabIndex = 0;
            // 
            // pnlLoc
            // 
            this.pnlLoc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            this.pnlLoc.BackColor = System.Drawing.Color.White;
            this.pnlLoc.Controls.Add(this.flpLoc);
            this.pnlLoc.Location = new System.Drawing.Point(0, 48);
            this.pnlLoc.Name = "pnlLoc";
            this.pnlLoc.Padding = new System.Windows.Forms.Padding(10, 4, 10, 0);
            this.pnlLoc.Size = new System.Drawing.Size(1200, 62);
            this.pnlLoc.TabIndex = 10;
            // 
            // flpLoc
            // 
            this.flpLoc.BackColor = System.Drawing.Color.White;
            this.flpLoc.Controls.Add(this.cboMaNV);
            this.flpLoc.Controls.Add(this.btnNap);
            this.flpLoc.Controls.Add(this.btnXoaDong);
            this.flpLoc.Controls.Add(this.btnExcel);
            this.flpLoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpLoc.Location = new System.Drawing.Point(10, 4);
            this.flpLoc.Name = "flpLoc";
            this.flpLoc.Size = new System.Drawing.Size(1180, 58);
            this.flpLoc.TabIndex = 0;
            this.flpLoc.WrapContents = false;
            // 
            // cboMaNV
            // 
            this.cboMaNV.aaCodeWidth = 90;
            this.cboMaNV.aaLabel = "Nhân viên (trống = tất cả)";
            this.cboMaNV.aaLabelWidth = 200;
            this.cboMaNV.aaParaNameFilter = null;
            this.cboMaNV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNV.BackColor = System.Drawing.Color.White;
            this.cboMaNV.FetchOnCascade = true;
            this.cboMaNV.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboMaNV.Label = "Nhân viên (trống = tất cả)";
            this.cboMaNV.LabelHorizontal = true;
            this.cboMaNV.Location = new System.Drawing.Point(0, 3);
            this.cboMaNV.Margin = new System.Windows.Forms.Padding(0, 3, 8, 0);
            this.cboMaNV.Name = "cboMaNV";
            this.cboMaNV.Size = new System.Drawing.Size(320, 50);
            this.cboMaNV.TabIndex = 0;
            // 
            // btnNap
            // 
            this.btnNap.BackColor = System.Drawing.Color.White;
            this.btnNap.BorderRadius = 6;
            this.btnNap.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnNap.FlatAppearance.BorderSize = 0;
            this.btnNap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNap.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnNap.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            this.btnNap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnNap.IconSize = 15;
            this.btnNap.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnNap.Location = new System.Drawing.Point(328, 22);
            this.btnNap.Margin = new System.Windows.Forms.Padding(0, 22, 6, 0);
            this.btnNap.Name = "btnNap";
            this.btnNap.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            this.btnNap.Size = new System.Drawing.Size(78, 30);
            this.btnNap.TabIndex = 1;
            this.btnNap.Text = "Nạp";
            this.btnNap.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnNap.UseVisualStyleBackColor = false;
            this.btnNap.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            this.btnNap.Click += new System.EventHandler(this.btnNap_Click);
            // 
            // btnXoaDong
            // 
            this.btnXoaDong.BackColor = System.Drawing.Color.White;
            this.btnXoaDong.BorderRadius = 6;
            this.btnXoaDong.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnXoaDong.FlatAppearance.BorderSize = 0;
            this.btnXoaDong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXoaDong.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnXoaDong.IconChar = FontAwesome.Sharp.IconChar.UserMinus;
            this.btnXoaDong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXoaDong.IconSize = 15;
            this.btnXoaDong.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnXoaDong.Location = new System.Drawing.Point(412, 22);
            this.btnXoaDong.Margin = new System.Windows.Forms.Padding(0, 22, 6, 0);
            this.btnXoaDong.Name = "btnXoaDong";
            this.btnXoaDong.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            this.btnXoaDong.Size = new System.Drawing.Size(110, 30);
            this.btnXoaDong.TabIndex = 2;
            this.btnXoaDong.Text = "Xóa dòng";
            this.btnXoaDong.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnXoaDong.UseVisualStyleBackColor = false;
            this.btnXoaDong.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnXoaDong.Click += new System.EventHandler(this.btnXoaDong_Click);
            // 
            // btnExcel
            // 
            this.btnExcel.BackColor = System.Drawing.Color.White;
            this.btnExcel.BorderRadius = 6;
            this.btnExcel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExcel.FlatAppearance.BorderSize = 0;
            this.btnExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExcel.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnExcel.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExcel.IconSize = 15;
            this.btnExcel.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnExcel.Location = new System.Drawing.Point(528, 22);
            this.btnExcel.Margin = new System.Windows.Forms.Padding(0, 22, 6, 0);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            this.btnExcel.Size = new System.Drawing.Size(82, 30);
            this.btnExcel.TabIndex = 3;
            this.btnExcel.Text = "Excel";
            this.btnExcel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExcel.UseVisualStyleBackColor = false;
            this.btnExcel.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // lblThongKe
            // 
            this.lblThongKe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            this.lblThongKe.AutoEllipsis = true;
            this.lblThongKe.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.lblThongKe.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblThongKe.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblThongKe.Location = new System.Drawing.Point(10, 114);
            this.lblThongKe.Name = "lblThongKe";
            this.lblThongKe.Size = new System.Drawing.Size(1180, 22);
            this.lblThongKe.TabIndex = 20;
            this.lblThongKe.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gNPT
            // 
            this.gNPT.AllowAddNew = true;
            this.gNPT.AllowDelete = false;
            this.gNPT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gNPT.Location = new System.Drawing.Point(10, 140);
            this.gNPT.Name = "gNPT";
            this.gNPT.Size = new System.Drawing.Size(1180, 428);
            this.gNPT.TabIndex = 21;
            // 
            // lblChuThich
            // 
            this.lblChuThich.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            this.lblChuThich.AutoEllipsis = true;
            this.lblChuThich.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.lblChuThich.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblChuThich.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblChuThich.Location = new System.Drawing.Point(10, 572);
            this.lblChuThich.Name = "lblChuThich";
            this.lblChuThich.Size = new System.Drawing.Size(1180, 22);
            this.lblChuThich.TabIndex = 22;
            this.lblChuThich.Text = "Nhân viên đã có danh sách: số người phụ thuộc mỗi tháng (lương, đợt chi, quyết toán) đếm từ đây theo Từ tháng / Đến tháng (trống = đang giảm trừ). Lưu (F4) để ghi.";
            this.lblChuThich.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // S13F_NguoiPhuThuoc
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.ClientSize = new System.Drawing.Size(1200, 600);
            this.Controls.Add(this.pnlLoc);
            this.Controls.Add(this.lblThongKe);
            this.Controls.Add(this.gNPT);
            this.Controls.Add(this.lblChuThich);
            this.ShowHeaderLine = false;
            this.Controls.Add(this.pnlNen);
            this.Name = "S13F_NguoiPhuThuoc";
            this.Text = "Người phụ thuộc";
            this.Controls.SetChildIndex(this.lblChuThich, 0);
            this.Controls.SetChildIndex(this.gNPT, 0);
            this.Controls.SetChildIndex(this.lblThongKe, 0);
            this.Controls.SetChildIndex(this.pnlLoc, 0);
            this.flpLoc.ResumeLayout(false);
            this.pnlLoc.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
