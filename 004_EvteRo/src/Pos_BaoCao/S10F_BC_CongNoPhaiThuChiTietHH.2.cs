/*
 * Shows one customer's receivable ledger for a date range and lets the user print it, export it or
 * create receipts from it. F6 requires a chosen customer, then DoDLVaoLuoi fetches the rows, gets
 * the opening balance, works out the closing balance and binds the grid. The two balances are kept
 * in txtDK and tlstxt1, and PrintBC reads them back from there, so printing reflects the last F6
 * load. F8 exports the grid to an .xlsx file, and the receipt menu hands the grid and the customer
 * box to PosThuChis.
 */
using System;
using System.Data;
using TalriRo;
using ValvaTix;
using PrineVo;
using Reports = PrineVo.Reports;
using static PrineVo.Views;
using MetroFramework.Controls;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_ThuChi;

namespace EvteRo.Pos_BaoCao
{
    public class S10F_BC_CongNoPhaiThuChiTietHH : SydaraFormBaoCao
    {
        SydaraComboBox cboMaKH;
        SydaraNumber txtDK;
        public MetroLink btnTaoPhieuThu;
        private System.Windows.Forms.ContextMenuStrip ctmTaoPhieuThu;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTTienMat;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTNganHang;
        private System.ComponentModel.IContainer components = null;
        public S10F_BC_CongNoPhaiThuChiTietHH() { InitializeComponent(); }
        // ● Event methods

        #region Event methods

        private void S10F_BC_CongNoPhaiThuChiTiet_Load(object sender, EventArgs e)
        {
            //set label, textbox text
            tlslbl4.Visible = true;
            tlslbl1.Visible = true;
            tlslbl1.Text = "Mã Khách hàng: ";
            tlslbl2.Text = "Tên khách hàng";
            tlslbl2.Visible = true;
            tlslbl3.Visible = true;
            tlslbl3.Text = "Số tiền còn lại phải thu";
            tlstxt1.Visible = true;

            // Gives the grid subtotals on the increase and decrease columns.
            g.WithSubTotalCols("PSTang", "PSGiam");
            cboMaKH.LookupKey = typeof(LookupKhachHang);
        }

        protected override void OnBtnF8Click()
        {
            if (g.IsEmpty) return;

            // The callback writes the customer name and opening balance into the first exported
            // row, then appends the customer's info table.
            XlsxExporter.WithFile(Name + ".xlsx").ExportBaoCao(this, dt =>
            {
                DataUtil.AddColumn(dt, "TenKH");
                DataUtil.AddColumn(dt, "TienDK", typeof(double));

                CoreCols.SetValue("TenKH", dt.Rows[0], cboMaKH.aaValueName);
                // Gets the opening balance again from the database instead of reading txtDK.
                CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());

                //Add table KH
                DataTable table_info = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue);
                DataUtil.AppendTable(dt, table_info);
            });
        }
        
        protected override void btnF9_Click(object sender, EventArgs e) { PrintBC(); }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // Without a customer, nothing is loaded and focus moves to the customer box.
            if (cboMaKH.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn khách hàng");
                cboMaKH.Focus();
                return;
            }
            DoDLVaoLuoi();
        }

        #endregion


        // ● Form's methods

        #region Form's methods

        void LoadData()
        {
        }

        DataTable GetList()
        {
            // Dates, customer code and language all go to the stored procedure as NVarChar
            // parameters.
            return Db.FetchTable("S10S_BC_CongNoPhaiThuChiTietHH",
              "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
              "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
              "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue,
              "@lang", SqlDbType.NVarChar, lg);
        }

        double LayTienDK()
        {
            // Gets the opening balance at the From date for the selected customer.
            return PosCongNo.GetValueNoDK_PhaiThu(dtpTuNgay.SqlValue, cboMaKH.SelectedValue, 0);
        }

        void DoDLVaoLuoi()
        {
            DataTable dt = GetList();

            double TienDK = LayTienDK();
            txtDK.Text = StringUtils.FormatCurrency(TienDK, "#,##0");

            double TienPS_Nguoc = 0;
            double TienPS_Xuoi = 0;
            // With no rows, both sums stay 0 and the closing balance equals the opening one.
            if(dt.Rows.Count > 0)
            {
                TienPS_Nguoc = DataUtil.Sum_Col(dt, "PSTang");
                TienPS_Xuoi = DataUtil.Sum_Col(dt, "PSGiam");
            }

            // Closing balance is opening + increases − decreases, e.g. 1,000 + 500 − 200 = 1,300.
            double TienCK = TienDK + TienPS_Nguoc - TienPS_Xuoi;
            tlstxt1.Text = StringUtils.FormatCurrency(TienCK, "#,##0");

            // Turns off redraw while rebinding and formatting, then turns it back on so the grid
            // paints once.
            g.Redraw = false;
            g.DataSource = dt;
            g.Options.MergeAllCell = true;
            g.SetFormatGrid();
            g.Redraw = true;
            // The labels are set only after a load, so they name the customer whose rows are
            // shown.
            tlslbl1.Text = "Mã khách hàng: " + cboMaKH.SelectedValue;
            tlslbl2.Text = "Tên khách hàng: " + cboMaKH.SelectedName;
        }

        void PrintBC()
        {
            if(g.IsEmpty) return;
            
            DataSet ds = new DataSet();
            // The report receives a copy of the grid's rows as table dtInfo, beside the filter
            // table.
            DataTable dt = g.Table.Copy();
            dt.TableName = "dtInfo";

            DataTable dtFind = GetDtFind();
            DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
            DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
            DataUtil.AddColumn(dtFind, "MaKH");
            DataUtil.AddColumn(dtFind, "TenKH");
            // Takes the first row of the filter table and adds the balances and customer to it.
            DataRow dr = dtFind.Rows[0];
            dr["TienDK"] = txtDK.NumValue;
            // Reads the closing balance from the displayed label text, as formatted by
            // DoDLVaoLuoi.
            dr["TienCK"] = tlstxt1.Text.ToDouble();
            dr["MaKH"]   = cboMaKH.SelectedValue;
            dr["TenKH"]  = cboMaKH.SelectedName;

            ds.Tables.Add(dt);
            ds.Tables.Add(dtFind);
            
            Reports.frmReport.ShowReport(this, ds, this.Name);
        }
        #endregion

        private void g_DoubleClick(object sender, EventArgs e)
        {
        }

        private void btnF2_Click(object sender, EventArgs e)
        {

        }

        private void BtnTaoPhieuThu_Click(object sender, EventArgs e)
        {
            // Opens the cash/bank choice menu at the button.
            UIForms.ShowContextMenu(btnTaoPhieuThu, ctmTaoPhieuThu);
        }
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            // Receipt creation works from the current grid and the selected customer.
            PosThuChis.TaoPTTienMat_Click(this.g, this.cboMaKH);
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            PosThuChis.TaoPTNganHang_Click(this.g, this.cboMaKH);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components such as the context menu before the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the filter box, balance field, receipt button and its menu, and wires their
        /// events and the form's Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_CongNoPhaiThuChiTietHH));
            this.cboMaKH = new SydaraComboBox();
            this.txtDK = new SydaraNumber();
            this.btnTaoPhieuThu = new MetroLink();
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
            this.pnlFilter.Controls.Add(this.cboMaKH);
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
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 140;
            this.cboMaKH.aaLabel = "Khách hàng";
            this.cboMaKH.aaLabelWidth = 100;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.DisableEdit = false;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(49, 28);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(518, 25);
            this.cboMaKH.TabIndex = 126;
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
            this.btnTaoPhieuThu.Image = Properties.Resources.btnAttachment;
            this.btnTaoPhieuThu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTaoPhieuThu.ImageSize = 24;
            this.btnTaoPhieuThu.Location = new System.Drawing.Point(343, 15);
            this.btnTaoPhieuThu.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnTaoPhieuThu.Name = "btnTaoPhieuThu";
            this.btnTaoPhieuThu.NoFocusImage = Properties.Resources.btnAttachment_NoFocus;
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
            this.Controls.Add(this.txtDK);
            this.Controls.Add(this.btnTaoPhieuThu);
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
    }
}
