/*
 * Shows a detailed payables report for one supplier over a date range, with no project filter. F6
 * requires a supplier, then DoDLVaoLuoi works out the opening balance, the period's increases and
 * decreases, and the closing balance, and binds the detail rows to the grid. F8 exports the grid
 * with the supplier name and opening balance. F9 prints through the shared
 * S10F_BC_CongNoPhaiTraChiTiet report layout, passing a detail table and a header table. Printing
 * uses the balances shown on screen, so it reflects the most recent F6 run.
 */
using System.ComponentModel;
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using TalriRo;
using PrineVo;
using C1.Win.C1FlexGrid;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_BaoCao
{
    public class S10F_BC_CongNoPhaiTraChiTietHH : SydaraFormBaoCao
    {
        private SydaraComboBox cboMaKH;
        private SydaraNumber txtDK;
        private IContainer components = null;
        #region Khởi tạo form/dispose form
        public S10F_BC_CongNoPhaiTraChiTietHH()
        {
            InitializeComponent();
        }

        private void S10F_BC_CongNoPhaiTraChiTiet_Load(object sender, EventArgs e)
        {
            tlslbl4.Visible = true;
            tlslbl1.Visible = true;
            tlslbl1.Text = "Mã Khách hàng: ";

            tlslbl2.Text = "Tên khách hàng";
            tlslbl2.Visible = true;
            tlslbl3.Visible = true;
            tlslbl3.Text = "Số tiền còn lại phải trả";
            tlstxt1.Visible = true;
            g.WithSubTotalCols("PSTang", "PSGiam");
            // The lookup is always the supplier list here, set when the form loads; no other code
            // on this form changes it.
            cboMaKH.LookupKey = typeof(LookupNhaCungCap);
        }
        protected override void OnBtnF8Click()
        {
            if (g.IsEmpty) return;
            ValvaTix.XlsxExporter
                .WithFile(Name + ".xlsx")
                .ExportBaoCao(this, dt =>
                {
                    dt.AddColumn("TenKH");
                    dt.AddColumn("TienDK", typeof(double));

                    CoreCols.SetValue("TenKH", dt.Rows[0], cboMaKH.aaValueName);
                    // The opening balance is recomputed from the current start date and supplier
                    // rather than copied from txtDK.
                    CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());
                });
        }


        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            if (cboMaKH.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn khách hàng");
                cboMaKH.Focus();
                return;
            }

            DoDLVaoLuoi();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
      
        #endregion
        #region Function procedure

        private DataTable GetList()
        {
            // A separate stored procedure from the project-aware form, taking only dates, supplier
            // and language.
            return Db.FetchTable("S10S_BC_CongNoPhaiTraChiTietHH"
                , "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue
                 , "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue
                 , "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue
                 , "@lang", SqlDbType.NVarChar,lg);
          
        }

        private double LayTienDK()
        {
            return PosCongNo.GetValueNoDK_PhaiTra(dtpTuNgay.SqlValue, cboMaKH.SelectedValue, 0, "");
        }
        private void DoDLVaoLuoi()
        {
            double DKy = LayTienDK();
            txtDK.Text = DKy.FormatCurrency();

            double TangTrongKy = 0;
            double GiamTrongKy = 0;
            DataTable dtKetQua = GetList();
            // When the procedure returns no rows both totals stay 0, so the closing balance shown
            // equals the opening balance.
            if (dtKetQua.Rows.Count > 0)
            {
                TangTrongKy = dtKetQua.Sum_Col("PSTang");
                GiamTrongKy = dtKetQua.Sum_Col("PSGiam");
            }

            // Closing = opening + increases − decreases; an opening of 2000 with 300 added and 800
            // paid shows 1500.
            double CKy = DKy + TangTrongKy - GiamTrongKy;
            tlstxt1.Text = CKy.FormatCurrency();

            g.Redraw = false;
            g.DataSource = dtKetQua;

            g.Options.MergeAllCell = true;
            g.SetFormatGrid();
            g.Redraw = true;

            tlslbl1.Text = cboMaKH.SelectedValue;
            tlslbl2.Text = cboMaKH.SelectedName;
        }
       
        #endregion
        #region In thử control function
        private void PrintBC()
        {
            if (g.IsEmpty) return;
            // The base filter table provides the header row; row 0 gets the balances plus the
            // supplier code and name.
            DataTable _dataInfo = base.GetDtFind();
            _dataInfo.AddColumn("TienDK", typeof(double));
            _dataInfo.AddColumn("TienCK", typeof(double));
            _dataInfo.AddColumn("MaKH");
            _dataInfo.AddColumn("TenKH");
            DataRow _dr = _dataInfo.Rows[0];
            // Both balances are parsed back from the text of the on-screen controls, so they match
            // what F6 last displayed.
            _dr["TienDK"] = Convert.ToDecimal(txtDK.Text);
            _dr["TienCK"] = Convert.ToDecimal(tlstxt1.Text);
            _dr["MaKH"] = cboMaKH.SelectedValue;
            _dr["TenKH"] = cboMaKH.SelectedName;

            // The grid's table is copied and named dtInfo, which is the name the report reads its
            // detail rows from.
            DataTable _dataDetail = g.Table.Copy();
            _dataDetail.TableName = "dtInfo";
            var ds = new DataSet();
            ds.Tables.Add(_dataDetail);
            ds.Tables.Add(_dataInfo);
            // The report name is given explicitly, so this form shares the layout of the non-HH
            // form.
            frmReport.ShowReport(this, ds, "S10F_BC_CongNoPhaiTraChiTiet");
        }
        #endregion
        #region Event Grid

        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (g.IsEmpty) return;
            // The row ID and its LoaiCT column pick which voucher ShowChungTu opens.
            string strMaCT = g.ID1;
            string strLoaiCT = CoreCols.GetString("LoaiCT", g);
            ShowChungTu(strLoaiCT, strMaCT);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_CongNoPhaiTraChiTietHH));
            this.cboMaKH = new SydaraComboBox();
            this.txtDK = new SydaraNumber();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.DefaultSize = 20;
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.cboMaKH);
            this.pnlFilter.Location = new System.Drawing.Point(0, 97);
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
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(90, 34);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(500, 25);
            this.cboMaKH.TabIndex = 114;
            // 
            // txtDK
            // 
            this.txtDK.aaAllowNull = true;
            this.txtDK.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDK.aaLabelWidth = 70;
            this.txtDK.AllowEdit = false;
            this.txtDK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDK.BackColor = System.Drawing.Color.White;
            this.txtDK.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDK.Label = "Đầu kỳ";
            this.txtDK.Location = new System.Drawing.Point(449, 14);
            this.txtDK.Name = "txtDK";
            this.txtDK.NumValue = 0D;
            this.txtDK.Size = new System.Drawing.Size(246, 24);
            this.txtDK.TabIndex = 102;
            // 
            // S10F_BC_CongNoPhaiTraChiTietHH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.txtDK);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "S10F_BC_CongNoPhaiTraChiTietHH";
            this.Text = "S10F_BC_CongNoPhaiTraChiTietHH";
            this.Load += new System.EventHandler(this.S10F_BC_CongNoPhaiTraChiTiet_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.txtDK, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
