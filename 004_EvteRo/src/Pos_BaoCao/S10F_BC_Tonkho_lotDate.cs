/*
 * Shows stock by lot as of the end date, with lot, warehouse and item filters. F6 loads the grid
 * from S10S_BCTK_Theolotdate. F9 calls the F8 click handler, and OnBtnF8Click exports the grid to
 * an A4 workbook. The expand and price-check buttons each run a stored procedure on the end date
 * inside a transaction, then reload the grid through the F6 handler. The detail button, or a
 * double-click, opens the in/out history of the selected row's lot for the same date range.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Runtime;
using ValvaTix;
using Sydara.Analytics;
using LiteDB;
using System.Diagnostics.Eventing.Reader;

namespace EvteRo.Pos_BaoCao
{
    public class S10F_BC_TonKho_lotDate : PrineVo.SydaraFormBaoCao
    {


        public S10F_BC_TonKho_lotDate()
        {
            InitializeComponent();

        }

        protected override void BuildFilterDefinition(PrineVo.Reports.ReportDef report)
        {
            // Unlike the combos in S10F_BC_NTP_XNVL, none of these inserts a null row; GetList
            // reads all three keys back.
            report.AddCombo("IDLot", "Số Lot", cbo => cbo.LookupKey = typeof(EvteRo.Lookup.Handlers.LotDateLookup))
                .AddCombo("MaKho", "Kho hàng", cbo => cbo.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho))
                .AddCombo("MaHang", "Mã hàng", cbo => cbo.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupHangHoa));
        }
        private void S10F_BC_TonKho_Load(object sender, EventArgs e)
        {
            // Subtotals are kept for the SLDK and TienDK columns.
            this.g.WithSubTotalCols("SLDK", "TienDK");
            // The expand button, whose handler runs S10S_TinhLotDate_HDL, shows only when
            // PosThietLap.QuanLyBanLe is set.
            BtnMoRongVisible = PosThietLap.QuanLyBanLe;
        }

        protected override void OnBtnF8Click()
        {
            // An empty grid exports nothing.
            if (this.g.IsEmpty)
                return;

            XlsxExporter exporter = new XlsxExporter("S10F_BC_TonKho_lotDate.xlsx");

            if (exporter == null)
            {
                // đay là export theo cách cũ
                this.btnXuatDataGrid_Click(null, null);
                return;
            }

            // The header carries both dates with HasNgayThangNam set, even though the data query
            // itself uses only the end date.
            exporter.Export(new ExportRequest()
            {
                dTuNgay = this.dtpTuNgay.Value,
                dDenNgay = this.dtpDenNgay.Value,
                HasNgayThangNam = true,
            });



            // The exporter gets a copy of the grid's table rather than the bound table itself.
            DataTable table = this.g.Table.Copy();

            exporter.ExportItems(table);

            // The workbook is laid out on A4 and opened once saved.
            exporter.Save(XlsxPageSize.A4, autoOpenFile: true);

        }


        protected override void btnF9_Click(object sender, EventArgs e)
        {
            btnF8_Click(null, null);
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            this.g.Redraw = false;
            g.DataSource = GetList();
            g.SetFormatGrid("");
            this.g.Redraw = true;
        }
        private DataTable GetList()
        {
            // Only the end date is sent, so stock is read as of dtpDenNgay; dtpTuNgay reaches only
            // the export header and the detail form.
            return Db.FetchTable("S10S_BCTK_Theolotdate",
              "@DenNgay", System.Data.SqlDbType.NVarChar, this.dtpDenNgay.SqlValue,
              "@MaKho", System.Data.SqlDbType.NVarChar, this.GetFilterString("MaKho"),
              "@MaHang", System.Data.SqlDbType.NVarChar, this.GetFilterString("MaHang"),
              "@IDLot", System.Data.SqlDbType.NVarChar, this.GetFilterString("IDLot"),
              "@lang", System.Data.SqlDbType.NVarChar, this.lg);
        }

        protected override void btnMoRong_Click(object sender, EventArgs e)
        {
            // The procedure runs in a transaction with failures handed to LogError; the F6 handler
            // then reads the report again for the same end date before the message is shown.
            Db.ExecTranError(db =>
            {
                db.ExecProc_NonQuery("S10S_TinhLotDate_HDL",
                    "@DenNgay", SqlDbType.NVarChar, this.dtpDenNgay.SqlValue,
                    "@lang", SqlDbType.NVarChar, this.lg);

            }, ex => LogError(ex));
            btnF6_Click(sender, e);
            Msg.Info("Đã xử lý thành công! vui lòng kiểm tra lại");
        }

        private void btnViewDetail_Click(object sender, EventArgs e)
        {
            // On an empty grid nothing opens. Otherwise the current row's MaHang, TenHang, SoLot,
            // IdLot and NgayHetHan values plus both dates go to the detail form, which this form
            // owns and shows modeless.
            if (g.IsEmpty) return;

            TruyVanNhapXuatLotDate form = new TruyVanNhapXuatLotDate();
            form.MaHH = g.GetValueString("MaHang");
            form.TenHH = g.GetValueString("TenHang");
            form.SoLot = g.GetValueString("SoLot");
            form.IdLot = g.GetValueString("IdLot");
            form.HanDung = g.GetValueString("NgayHetHan");
            form.TuNgay = this.dtpTuNgay.aaValue;
            form.DenNgay = this.dtpDenNgay.aaValue;
            form.Owner = this;
            form.Show();
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            // A double-click takes the same path as the detail button, including its empty-grid
            // check.
            btnViewDetail_Click(sender, e);
        }

        private void btnCheckGiaXuat_Click(object sender, EventArgs e)
        {
            // Same sequence as the expand button, but with S10S_KTGiaXuatLot: transaction, errors
            // to LogError, grid reload, then the message.
            Db.ExecTranError(db =>
            {
                db.ExecProc_NonQuery("S10S_KTGiaXuatLot",
                    "@DenNgay", SqlDbType.NVarChar, this.dtpDenNgay.SqlValue,
                    "@lang", SqlDbType.NVarChar, this.lg);

            }, ex => LogError(ex));
            btnF6_Click(sender, e);
            Msg.Info("Đã xử lý thành công! vui lòng kiểm tra lại");
        }

        public FontAwesome.Sharp.NormalButton btnViewDetail;
        public FontAwesome.Sharp.NormalButton btnCheckGiaXuat;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid's DoubleClick event is wired here, and both buttons are anchored top-right and
        /// brought in front of the grid and filter panel by SetChildIndex.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnViewDetail = new FontAwesome.Sharp.NormalButton();
            this.btnCheckGiaXuat = new FontAwesome.Sharp.NormalButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1606, 432);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Location = new System.Drawing.Point(0, 100);
            this.pnlFilter.ShowBorderBottom = true;
            this.pnlFilter.ShowBorderLeft = true;
            this.pnlFilter.ShowBorderRight = true;
            this.pnlFilter.ShowBorderTop = true;
            this.pnlFilter.Size = new System.Drawing.Size(1194, 213);
            // 
            // btnViewDetail
            // 
            this.btnViewDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewDetail.BackColor = System.Drawing.Color.White;
            this.btnViewDetail.BorderRadius = 5;
            this.btnViewDetail.BorderSize = 1;
            this.btnViewDetail.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnViewDetail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnViewDetail.ForeColor = System.Drawing.Color.Gray;
            this.btnViewDetail.IconChar = FontAwesome.Sharp.IconChar.ArrowTurnDown;
            this.btnViewDetail.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnViewDetail.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnViewDetail.IconSize = 22;
            this.btnViewDetail.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnViewDetail.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnViewDetail.Location = new System.Drawing.Point(227, 7);
            this.btnViewDetail.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnViewDetail.Name = "btnViewDetail";
            this.btnViewDetail.Padding = new System.Windows.Forms.Padding(1);
            this.btnViewDetail.Size = new System.Drawing.Size(146, 34);
            this.btnViewDetail.TabIndex = 102;
            this.btnViewDetail.Text = "Xem chi tiết N/X";
            this.btnViewDetail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnViewDetail.UseVisualStyleBackColor = false;
            this.btnViewDetail.Click += new System.EventHandler(this.btnViewDetail_Click);
            // 
            // btnCheckGiaXuat
            // 
            this.btnCheckGiaXuat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckGiaXuat.AutoSize = true;
            this.btnCheckGiaXuat.BackColor = System.Drawing.Color.White;
            this.btnCheckGiaXuat.BorderRadius = 5;
            this.btnCheckGiaXuat.BorderSize = 1;
            this.btnCheckGiaXuat.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnCheckGiaXuat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckGiaXuat.ForeColor = System.Drawing.Color.Gray;
            this.btnCheckGiaXuat.IconChar = FontAwesome.Sharp.IconChar.SquareCheck;
            this.btnCheckGiaXuat.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnCheckGiaXuat.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCheckGiaXuat.IconSize = 22;
            this.btnCheckGiaXuat.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCheckGiaXuat.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnCheckGiaXuat.Location = new System.Drawing.Point(382, 6);
            this.btnCheckGiaXuat.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnCheckGiaXuat.Name = "btnCheckGiaXuat";
            this.btnCheckGiaXuat.Padding = new System.Windows.Forms.Padding(1);
            this.btnCheckGiaXuat.Size = new System.Drawing.Size(148, 34);
            this.btnCheckGiaXuat.TabIndex = 103;
            this.btnCheckGiaXuat.Text = "Kiểm tra giá xuất";
            this.btnCheckGiaXuat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCheckGiaXuat.UseVisualStyleBackColor = false;
            this.btnCheckGiaXuat.Click += new System.EventHandler(this.btnCheckGiaXuat_Click);
            // 
            // S10F_BC_TonKho_lotDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1606, 542);
            this.Controls.Add(this.btnCheckGiaXuat);
            this.Controls.Add(this.btnViewDetail);
            this.Name = "S10F_BC_TonKho_lotDate";
            this.Text = "S10F_BC_TonKho";
            this.Load += new System.EventHandler(this.S10F_BC_TonKho_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.btnViewDetail, 0);
            this.Controls.SetChildIndex(this.btnCheckGiaXuat, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
