/*
 * Builds a detailed receivables report for a single customer chosen in the MaKH filter. F6 fills
 * the grid from a stored procedure, fetches the opening balance and computes the closing balance.
 * F8 exports the grid to Excel, and F9 prints it together with a one-row summary. A context menu
 * on the "Tạo phiếu thu" link passes the grid and the customer code on to create a cash or bank
 * receipt. PrintBC reads the balances back from txtDK and tlstxt1, so printing always reflects the
 * last F6 load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using TalriRo;
using ValvaTix;
using PrineVo;
using static PrineVo.Views;
using PrineVo.Reports;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_BaoCao
{
    /// <summary>
    /// Công nợ phải thu chi tiết 
    /// </summary>
    public class S10F_BC_CongNoPhaiThuChiTietHH : SydaraFormBaoCao
    {
        /// <summary>
        /// Read-only (AllowEdit is false); DoDLVaoLuoi fills it with the formatted opening balance.
        /// </summary>
        PrineVo.SydaraNumber txtDK;
        public MetroFramework.Controls.MetroLink btnTaoPhieuThu;
        private ContextMenuStrip ctmTaoPhieuThu;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        private System.ComponentModel.IContainer components = null;
        public S10F_BC_CongNoPhaiThuChiTietHH() : base()
        {
            InitializeComponent();

        }
        
        /// <summary>
        /// Every query, export and receipt action reads the selected customer back through the key
        /// "MaKH".
        /// </summary>
        protected override void BuildFilterDefinition(ReportDef report)
        {
            report.AddCombo("MaKH", "Khách hàng",
                cbo => { cbo.LookupKey = typeof(Lookup.Handlers.LookupKhachHang); });
        }

        private void S10F_BC_CongNoPhaiThuChiTiet_Load(object sender, EventArgs e)
        {
            this.tlslbl4.Visible = true;
            this.tlslbl1.Visible = true;
            this.tlslbl1.Text = "Mã Khách hàng: ";
            this.tlslbl2.Text = "Tên khách hàng";
            this.tlslbl2.Visible = true;
            this.tlslbl3.Visible = true;
            this.tlslbl3.Text = "Số tiền còn lại phải thu";
            this.tlstxt1.Visible = true;
            // Registers PSTang and PSGiam, the same two columns DoDLVaoLuoi sums, as subtotal
            // columns.
            this.g.WithSubTotalCols("PSTang", "PSGiam");
        }

        protected override void OnBtnF8Click()
        {
            if (this.g.IsEmpty) return;
            // Only the exported table's first row receives the customer name and opening balance,
            // then the customer's info table is appended.
            XlsxExporter.WithFile(Name + ".xlsx").ExportBaoCao(this, dt =>
            {
                DataUtil.AddColumn(dt, "TenKH");
                DataUtil.AddColumn(dt, "TienDK", typeof(double));
                CoreCols.SetValue("TenKH", dt.Rows[0], GetFilterText("MaKH"));
                // Re-queries the opening balance instead of reading txtDK.
                CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());
                DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(GetFilterString("MaKH"));
                DataUtil.AppendTable(dt, dtKH);
            });
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // Without a customer nothing is loaded and the focus moves to the customer filter.
            if (String.IsNullOrEmpty(GetFilterString("MaKH")))
            {
                Msg.Warning("Bạn chưa chọn khách hàng");
                GetFilterControl("MaKH")?.Focus();
                return;
            }
            DoDLVaoLuoi();
        }

        private void LoadData()
        {
        }
        private DataTable GetList()
        {
            // The dates are passed as their SqlValue in NVarChar parameters, and the language code
            // lg is passed alongside them.
            return Db.FetchTable("S10S_BC_CongNoPhaiThuChiTietHH",
                "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@MaKH", SqlDbType.NVarChar, GetFilterString("MaKH"),
                "@lang", SqlDbType.NVarChar, lg);
        }

        private double LayTienDK()
        {
            // The balance is taken as of the start date; the trailing 0 and "" are passed
            // unchanged.
            return PosCongNo.GetValueNoDK_PhaiThu(
                dtpTuNgay.SqlValue,
                GetFilterString("MaKH"), 0, "");
        }
        private void DoDLVaoLuoi()
        {
            DataTable dt = GetList();
            double tienDK = LayTienDK();
            txtDK.Text = tienDK.FormatCurrency("#,##0");

            double tongPSTang = 0, tongPSGiam = 0;

            // An empty result leaves both totals at zero, so the closing balance equals the
            // opening balance.
            if (dt.Rows.Count > 0)
            {
                tongPSTang = DataUtil.Sum_Col(dt, "PSTang");
                tongPSGiam = DataUtil.Sum_Col(dt, "PSGiam");
            }

            // For example, an opening balance of 1,000,000 plus 500,000 in increases minus 300,000
            // in decreases gives 1,200,000.
            double tienCuoiKy = tienDK + tongPSTang - tongPSGiam;
            tlstxt1.Text = tienCuoiKy.FormatCurrency("#,##0");

            // Redraw stays off while rebinding and formatting, so the grid repaints once.
            this.g.Redraw = false;
            this.g.DataSource = dt;
            this.g.Options.MergeAllCell = true;
            this.g.SetFormatGrid("");
            this.g.Redraw = true;
            // The labels are set after binding so they name the customer whose data is shown.
            tlslbl1.Text = "Mã khách hàng: " + GetFilterString("MaKH");
            tlslbl2.Text = "Tên khách hàng: " + GetFilterText("MaKH");
        }

        private void PrintBC()
        {
            // The grid table is copied so that adding the report's tables does not touch the bound
            // table.
            if (g.IsEmpty) return;
            DataSet ds = new DataSet();

            DataTable dtInfo = g.Table.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtKQ = GetDtFind();

            DataUtil.AddColumn(dtKQ, "TienDK", typeof(double));
            DataUtil.AddColumn(dtKQ, "TienCK", typeof(double));
            DataUtil.AddColumn(dtKQ, "MaKH");
            DataUtil.AddColumn(dtKQ, "TenKH");

            DataRow dr = dtKQ.Rows[0];
            // The summary values go on the first row of the table that GetDtFind returns.
            dr["TienDK"] = txtDK.NumValue;
            // The value is parsed back from text formatted as "#,##0", so any fractional part is
            // lost.
            dr["TienCK"] = tlstxt1.Text.ToDouble();
            dr["MaKH"] = GetFilterString("MaKH");
            dr["TenKH"] = GetFilterText("MaKH");
            
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtKQ);
            
            // The report is looked up by the form's Name, and its tables are named dtInfo and the
            // one GetDtFind returns.
            frmReport.ShowReport(this, ds, this.Name);
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {

        }

        private void btnF2_Click(object sender, EventArgs e)
        {
            
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_CongNoPhaiThuChiTietHH));
            this.txtDK = new PrineVo.SydaraNumber();
            this.btnTaoPhieuThu = new MetroFramework.Controls.MetroLink();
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
            this.pnlFilter.Location = new System.Drawing.Point(0, 102);
            this.pnlFilter.ShowBorderBottom = true;
            this.pnlFilter.ShowBorderLeft = true;
            this.pnlFilter.ShowBorderRight = true;
            this.pnlFilter.ShowBorderTop = true;
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Lines = new string[0];
            // 
            // txtDK
            // 
            this.txtDK.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDK.aaLabelWidth = 70;
            this.txtDK.AllowEdit = false;
            this.txtDK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDK.BackColor = System.Drawing.Color.White;
            this.txtDK.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDK.Label = "Đầu kỳ";
            this.txtDK.Location = new System.Drawing.Point(463, 15);
            this.txtDK.Name = "txtDK";
            this.txtDK.Size = new System.Drawing.Size(235, 24);
            this.txtDK.TabIndex = 101;
            // 
            // btnTaoPhieuThu
            // 
            this.btnTaoPhieuThu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTaoPhieuThu.AutoSize = true;
            this.btnTaoPhieuThu.Image = global::EvteRo.Properties.Resources.btnAttachment;
            this.btnTaoPhieuThu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTaoPhieuThu.ImageSize = 24;
            this.btnTaoPhieuThu.Location = new System.Drawing.Point(343, 15);
            this.btnTaoPhieuThu.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnTaoPhieuThu.Name = "btnTaoPhieuThu";
            this.btnTaoPhieuThu.NoFocusImage = global::EvteRo.Properties.Resources.btnAttachment_NoFocus;
            this.btnTaoPhieuThu.Size = new System.Drawing.Size(109, 25);
            this.btnTaoPhieuThu.TabIndex = 90;
            this.btnTaoPhieuThu.Tag = "S";
            this.btnTaoPhieuThu.Text = "Tạo phiếu thu";
            this.btnTaoPhieuThu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTaoPhieuThu.UseSelectable = true;
            this.btnTaoPhieuThu.UseStyleColors = true;
            this.btnTaoPhieuThu.Click += new System.EventHandler(this.BtnTaoPhieuThu_Click);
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
            // S10F_BC_CongNoPhaiThuChiTietHH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.btnTaoPhieuThu);
            this.Controls.Add(this.txtDK);
            this.Name = "S10F_BC_CongNoPhaiThuChiTietHH";
            this.Text = "S10F_BC_CongNoPhaiThuChiTietHH";
            this.Load += new System.EventHandler(this.S10F_BC_CongNoPhaiThuChiTiet_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.txtDK, 0);
            this.Controls.SetChildIndex(this.btnTaoPhieuThu, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ctmTaoPhieuThu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns the context menu created in InitializeComponent.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void BtnTaoPhieuThu_Click(object sender, EventArgs e)
        {
            // Shows the receipt menu anchored to the link, where the user chooses cash or bank.
            UIForms.ShowContextMenu(this.btnTaoPhieuThu, this.ctmTaoPhieuThu);
        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            // Receives the grid and the customer code, which is empty if no customer has been
            // selected.
            Pos_ThuChi.PosThuChis.TaoPTTienMat_Click(this.g, GetFilterString("MaKH"));
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            Pos_ThuChi.PosThuChis.TaoPTNganHang_Click(this.g, GetFilterString("MaKH"));
        }
    }
}
