/*
 * Shows customer receivables per document in a report grid and lets the user offset deposit
 * receipts against a selected invoice. F6 fills the grid by calling stored procedure
 * S10S_BC_CongNoPhaiThu_TheoChungTu with the filter values; F8 exports the grid to xlsx and F9
 * prints it together with the filter table. The constructor adds two buttons to the top panel: one
 * opens an offset dialog built from the customer's open deposit receipts, the other opens a menu
 * for creating cash or bank receipts. Double-clicking a row opens the source document found by its
 * number.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using ValvaTix;
using EvteRo.Pos_ThuChi;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo.Dynamics;
using static FontAwesome.Sharp.IconChar;

namespace EvteRo.Pos_BaoCao
{
    /// <summary>
    /// Grid g, pnTop, pnlFilter, the date pickers and lg are not declared here, so they come from
    /// the base report form, along with the F6, F8 and F9 hooks overridden below.
    /// </summary>
    public class S10F_BC_CongNoPhaiThuTheoChungTu : SydaraFormBaoCao
    {
        private SydaraTextBox txtSoPhieu;
        private SydaraTextBox txtSoHoaDon;
        private SydaraComboBox cboMaKH;
        private MetroFramework.Controls.MetroRadioButton radHienThiAll;
        private MetroFramework.Controls.MetroRadioButton radHienThiDaThanhToanXong;
        private ContextMenuStrip ctmTaoPhieuThu;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        /// <summary>
        /// Container that owns the receipt context menu, so Dispose releases the menu with it.
        /// </summary>
        private IContainer components = null;

        public S10F_BC_CongNoPhaiThuTheoChungTu()
        {
            InitializeComponent();

            // Runs after the designer setup, so the two runtime buttons go into a top panel that
            // already holds its designer controls.
            addbtnCanTru();
        }

        private void S10F_BC_CongNoPhaiThuTheoChungTu_Load(object sender, EventArgs e)
        {
            // Merged cells and subtotal columns are set before any data is bound; the three money
            // columns get subtotal rows.
            g.Options.MergeAllCell = true;
            g.WithSubTotalCols(new[] { "SoTienHD"
                , "DaThanhToan" // Số tiền đã thanh toán
                , "ConLai" // Còn lại
            });
            // Only prepares the customer lookup; the grid stays empty until F6 is pressed.
            LoadData();

        }

        void addbtnCanTru()
        {
            var btnCanTru = new FontAwesome.Sharp.NormalButton
            {
                IconChar = Download,
                Kind = FontAwesome.Sharp.ButtonKind.Custom,
                Location = new System.Drawing.Point(200, 5),
                Name = "btnCanTru",
                Size = new System.Drawing.Size(150, 34),
                Text = "Cấn trừ phiếu thu",
            };
            btnCanTru.Click += new EventHandler(this.btnCanTru_Click);
            this.pnTop.Controls.Add(btnCanTru);

            #region Tạo phiếu thu
            var btnTaoPhieuThu = new FontAwesome.Sharp.NormalButton
            {
                IconChar = FontAwesome.Sharp.IconChar.Plus,
                Kind = FontAwesome.Sharp.ButtonKind.Custom,
                Location = new System.Drawing.Point(150, 5),
                Size = new System.Drawing.Size(150, 34),
                Name = "btnTaoPhieuThu",
                Text = "Tạo phiếu thu",

            };
            // The menu is shown anchored at the button, and its two items go to the PosThuChis
            // handlers below.
            btnTaoPhieuThu.Click += (ss, ee) =>
            {
                UIForms.ShowContextMenu(btnTaoPhieuThu, ctmTaoPhieuThu);
            };
            this.pnTop.Controls.Add(btnTaoPhieuThu);
            #endregion
        }

        /// <summary>
        /// Cấn trừ phiếu thu vào hóa đơn
        /// </summary>
        private void btnCanTru_Click(object sender, EventArgs e)
        {
            // All values are read from the grid's current row, so the offset always applies to the
            // highlighted invoice.
            var id1 = CoreCols.GetString("ID1", g); // ID hóa đơn
            var makh = CoreCols.GetString("MaKH", g);
            var ngayHD = CoreCols.GetString("NgayLap", g);
            var id2 = CoreCols.GetString("SoPhieuNhap", g);
            var tienCL = CoreCols.GetDouble("ConLaiPhaiThu", g);
            if (id1.IsNullOrEmpty())
            {
                Msg.Warning("Bạn chưa chọn hóa đơn để cấn trừ", null);
                return;
            }

            // The automatic offset (type 0) runs first, so the receipt balances listed next
            // already reflect it. With no customer code it is skipped.
            if (!makh.IsNullOrEmpty())
            {
                // thực hiện hàm cấn trừ tự động
                Db.ProcNonQuery("S05S_CanTruCongNo_Auto",
                    "@MaKH", SqlDbType.NVarChar, makh,
                    "@lang", SqlDbType.NVarChar, this.lg,
                    "@type", SqlDbType.SmallInt, 0);
            }

            // Lists the customer's deposit receipts (LoaiCT 'TTH', LaThuCoc = 1) that are dated up
            // to now, not closed and still have a positive balance, oldest first. Chon and
            // TienCanTruPT start as false and 0 so the user can fill them in.
            var dtPhieuThu = Db.QueryReturnTable(@"
                SELECT a.ID2 AS ID2PT, a.NgayLap AS NgayLapPT, a.TongThanhToan AS TongThanhToanPT
                    , a.ID1Ref AS ID1RefPT, a.ID2Ref AS ID2RefPT,a.ID1 AS ID1PT
                    , a.TienDaTra TienDaCanTruPT, a.TienConNo TienConLaiPT, CONVERT(BIT, 0) Chon,CONVERT(float, 0) as TienCanTruPT
                FROM dbo.S10T_CongNoCT_PhaiThu a
                WHERE a.NgayLap <= GETDATE()
                AND(a.MaKH = @MaKH) AND a.LoaiCT in ('TTH') AND HetNo = 0 AND a.TienConNo > 0 and LaThuCoc = 1
                ORDER BY NgayLapPT ASC

                ", "@MaKH", SqlDbType.NVarChar, makh);
            // The message shows SoPhieuNhap (id2), which is also shown as the invoice number in
            // the dialog.
            if (dtPhieuThu.Rows.Count <= 0)
            {
                Msg.Info("Không tìm thấy phiếu thu nào để cấn trừ cho hóa đơn " + id2, "");
                return;
            }
            DynamicViewDefinition dynamicViewDefinition = DynamicViewDefinition.New("S10F_BC_CongNoPhaiThuTheoChungTu.gCanTruCN", "Cấn trừ công nợ")
                             .WithData(dtPhieuThu)
                             .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar, id2)
                             .AddTextbox("ConLaiPhaiThu", "Còn lại phải thu", SqlDbType.Float, tienCL.ToString("#,###"))
                             .AddCustomDate("NgayHoaDon", "Ngày hóa đơn", ngayHD)
                            .WithOnSave((definition, dt) =>
                            {
                                // Sums amounts only over checked rows. For example, checked rows
                                // of 300 and 500 give 800; if the invoice balance is 700, the save
                                // is refused and nothing is written.
                                var tongCanTruCacPhieuThu = dt.Sum_Col("TienCanTruPT", "Chon='True'");
                                if (tongCanTruCacPhieuThu > tienCL)
                                {
                                    Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn nợ của hóa đơn", "");
                                    return;
                                }
                                // This pass checks every row, checked or not, before any write, so
                                // a bad row stops the save before any receipt has been posted.
                                foreach (DataRow row in dt.Rows)
                                {
                                    if (CoreCols.GetDouble("TienCanTruPT", row) > CoreCols.GetDouble("TienConLaiPT", row))
                                    {
                                        Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn lại của phiếu thu", "");
                                        return;
                                    }
                                }
                                // Posts one S05S_CanTruCongNo call (type 1) per checked row with a
                                // positive amount, passing empty order and contract codes.
                                // Unchecked rows and zero amounts are skipped.
                                foreach (DataRow row in dt.Rows)
                                {
                                    double tienCT = CoreCols.GetDouble("TienCanTruPT", row);
                                    double tienConLaiPT = CoreCols.GetDouble("TienConLaiPT", row);
                                    if (tienCT > tienConLaiPT)
                                    {
                                        Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn lại của phiếu thu", "");
                                        return;
                                    }
                                    if (CoreCols.GetBool("Chon", row, false) && tienCT > 0)
                                    {
                                        Db.ProcNonQuery("S05S_CanTruCongNo",
                                                            "@MaKH", SqlDbType.NVarChar, makh, "@ID1PTCoc", SqlDbType.NVarChar, CoreCols.GetString("ID1PT", row), // yêu cầu ID1 của phiếu thu cọc
                                                            "@ID1DonHang", SqlDbType.NVarChar, "", // yêu cầu ID1 đơn hàng null
                                                            "@ID1HoaDon", SqlDbType.NVarChar, id1, // ID1 hóa đơn
                                                            "@MaHopDong", SqlDbType.NVarChar, "", // mahopdong null
                                                            "@TienCanTru", SqlDbType.Float, tienCT, // tiền cấn trừ
                                                            "@type", SqlDbType.Float, 1);
                                    }
                                }
                                // Reloads the grid so the invoice's new paid and remaining amounts
                                // show.
                                btnF6_Click(null, null);
                            });
            dynamicViewDefinition.BulkMode = true;
            DynamicView.ShowView(this, dynamicViewDefinition);
            // Recalculates the receivable for invoice id1. It runs as soon as ShowView returns.
            Pos_BanHang.PosBanHangs.UpdateCongNoPhaiThu_HDS(id1); // cập nhật công nợ phải thu

        }

        protected override void OnBtnF8Click()
        {
            // An empty grid has nothing to export, so the method returns without creating a file.
            if (g.IsEmpty)
                return;
            XlsxExporter
                .WithFile("S10F_BC_CongNoPhaiThuTheoChungTu.xlsx")
                .ExportBaoCao(this, null);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // F6 is the refresh path. The offset save also calls it directly, with null arguments.
            DoDLVaoLuoi();
        }

        #region method
        void LoadData()
        {
            this.cboMaKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKhachHang);
            this.cboMaKH.aaInsertRowNull = true;
        }

        DataTable GetList()
        {
            // The date pickers' SqlValue is passed as NVarChar. The checked "paid" radio sends 0,
            // which shows only fully paid invoices; otherwise 1 shows all invoices. TypeBC is
            // always 0 here.
            return Db.FetchTable("S10S_BC_CongNoPhaiThu_TheoChungTu",
             "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
            "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
            "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue,

            "@SoPhieuNhap", SqlDbType.NVarChar, this.txtSoPhieu.Text,
            "@SoHoaDon", SqlDbType.NVarChar, this.txtSoHoaDon.Text,
            "@HienthiHDdaTT", SqlDbType.Int, (radHienThiDaThanhToanXong.Checked) ? 0 : 1,//Hiển thị hóa đơn đã thanh toán xong 0. Toàn bộ hóa đơn 1
            "@TypeBC", SqlDbType.Int, 0,
            "@lang", SqlDbType.NVarChar, this.lg);
        }

        void DoDLVaoLuoi()
        {
            // Redraw is turned off while the data source and format change, then turned back on so
            // the grid repaints once.
            g.Redraw = false;
            g.DataSource = GetList();
            g.SetFormatGrid("", 0);
            g.Redraw = true;
        }

        private void PrintBC()
        {
            if (g.IsEmpty)
                return;
            // The report gets the filter values from GetDtFind and the rows currently bound to the
            // grid.
            frmReport.ShowReport(this, GetDtFind(), g.Table, "S10F_BC_CongNoPhaiThuTheoChungTu");
        }
        #endregion

        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (g.IsEmpty)
            {
                return;
            }

            // xem chi tiết chứng từ
            var id2 = CoreCols.GetString("SoPhieuNhap", g);

            //get LoaiCT from db by id2
            var dtCT = Db.QueryReturnTable("select top 1 * from S10T_CongNoCT_PhaiThu where ID2=@ID2",
                "@ID2", SqlDbType.NVarChar, id2);
            // If no detail record matches, the double-click does nothing.
            if (dtCT.Rows.Count == 0)
                return;
            var row = dtCT.Rows[0];
            string loaiCT = row.ToRowText("LoaiCT", "");
            string ID1 = row.ToRowText("ID1", "");
            ShowChungTu(loaiCT, ID1);
        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            // Hands the grid and customer combo to the shared receipt routine, which reads its
            // inputs from them.
            PosThuChis.TaoPTTienMat_Click(g, cboMaKH);
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            PosThuChis.TaoPTNganHang_Click(g, cboMaKH);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the components container only on explicit disposal, and before the base
            // form disposes its own controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: builds the filter controls and the receipt menu, and wires the grid
        /// double-click and form Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_CongNoPhaiThuTheoChungTu));
            this.txtSoPhieu = new PrineVo.SydaraTextBox();
            this.txtSoHoaDon = new PrineVo.SydaraTextBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.radHienThiDaThanhToanXong = new MetroFramework.Controls.MetroRadioButton();
            this.radHienThiAll = new MetroFramework.Controls.MetroRadioButton();
            this.ctmTaoPhieuThu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.ctmTaoPhieuThu.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 20;
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.radHienThiAll);
            this.pnlFilter.Controls.Add(this.radHienThiDaThanhToanXong);
            this.pnlFilter.Controls.Add(this.txtSoPhieu);
            this.pnlFilter.Controls.Add(this.txtSoHoaDon);
            this.pnlFilter.Controls.Add(this.cboMaKH);
            this.pnlFilter.Location = new System.Drawing.Point(0, 101);
            this.pnlFilter.ShowBorderBottom = true;
            this.pnlFilter.ShowBorderLeft = true;
            this.pnlFilter.ShowBorderRight = true;
            this.pnlFilter.ShowBorderTop = true;
            // 
            // txtSoPhieu
            // 
            this.txtSoPhieu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoPhieu.AllowEdit = true;
            this.txtSoPhieu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoPhieu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoPhieu.BackColor = System.Drawing.Color.White;
            this.txtSoPhieu.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtSoPhieu.Label = "Số chứng từ";
            this.txtSoPhieu.Location = new System.Drawing.Point(49, 68);
            this.txtSoPhieu.Name = "txtSoPhieu";
            this.txtSoPhieu.Size = new System.Drawing.Size(517, 25);
            this.txtSoPhieu.TabIndex = 114;
            // 
            // txtSoHoaDon
            // 
            this.txtSoHoaDon.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoHoaDon.AllowEdit = true;
            this.txtSoHoaDon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoHoaDon.BackColor = System.Drawing.Color.White;
            this.txtSoHoaDon.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtSoHoaDon.Label = "Số hóa đơn";
            this.txtSoHoaDon.Location = new System.Drawing.Point(49, 44);
            this.txtSoHoaDon.Name = "txtSoHoaDon";
            this.txtSoHoaDon.Size = new System.Drawing.Size(517, 25);
            this.txtSoHoaDon.TabIndex = 115;
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 140;
            this.cboMaKH.aaLabel = "Khách hàng";
            this.cboMaKH.aaLabelWidth = 100;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(48, 20);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(517, 25);
            this.cboMaKH.TabIndex = 113;
            // 
            // radHienThiDaThanhToanXong
            // 
            this.radHienThiDaThanhToanXong.AutoSize = true;
            this.radHienThiDaThanhToanXong.Location = new System.Drawing.Point(149, 104);
            this.radHienThiDaThanhToanXong.Name = "radHienThiDaThanhToanXong";
            this.radHienThiDaThanhToanXong.Size = new System.Drawing.Size(147, 15);
            this.radHienThiDaThanhToanXong.Style = MetroFramework.MetroColorStyle.Orange;
            this.radHienThiDaThanhToanXong.TabIndex = 117;
            this.radHienThiDaThanhToanXong.Text = "HĐ đã thanh toán xong";
            this.radHienThiDaThanhToanXong.UseSelectable = true;
            this.radHienThiDaThanhToanXong.UseStyleColors = true;
            // 
            // radHienThiAll
            // 
            this.radHienThiAll.AutoSize = true;
            this.radHienThiAll.Checked = true;
            this.radHienThiAll.Location = new System.Drawing.Point(314, 104);
            this.radHienThiAll.Name = "radHienThiAll";
            this.radHienThiAll.Size = new System.Drawing.Size(112, 15);
            this.radHienThiAll.Style = MetroFramework.MetroColorStyle.Orange;
            this.radHienThiAll.TabIndex = 118;
            this.radHienThiAll.TabStop = true;
            this.radHienThiAll.Text = "Toàn bộ hóa đơn";
            this.radHienThiAll.UseSelectable = true;
            this.radHienThiAll.UseStyleColors = true;
            // 
            // ctmTaoPhieuThu
            // 
            this.ctmTaoPhieuThu.BackColor = System.Drawing.Color.White;
            this.ctmTaoPhieuThu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmTaoPhieuThu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmTaoPhieuThu.Name = "ctmMenuBottom";
            this.ctmTaoPhieuThu.Size = new System.Drawing.Size(224, 80);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Image = ((System.Drawing.Image)(resources.GetObject("tlsTaoPTTienMat.Image")));
            this.tlsTaoPTTienMat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTaoPTTienMat.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(223, 38);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(223, 38);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // S10F_BC_CongNoPhaiThuTheoChungTu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Name = "S10F_BC_CongNoPhaiThuTheoChungTu";
            this.Text = "S10F_BC_CongNoPhaiThuTheoChungTu";
            this.Load += new System.EventHandler(this.S10F_BC_CongNoPhaiThuTheoChungTu_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.ctmTaoPhieuThu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
