/*
 * Builds a detailed payables report for one supplier or party over a date range, optionally
 * narrowed to a project. Pressing F6 checks that a party is chosen, then DoDLVaoLuoi fetches the
 * opening balance and the period's movements, binds them to the grid and shows the closing balance
 * in the status strip. F8 (Excel) and F9 (print) reuse what F6 produced, adding the party name and
 * balances to the first row of the header table. The party, project, dates and lookups all come
 * from the filter controls, so F6 must run before printing makes sense.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using TalriRo;
using PrineVo;
using C1.Win.C1FlexGrid;
using PrineVo.Controls;
using PrineVo.Reports;
using PrineVo.Security;
using static PrineVo.Views;
using PrineVo.Controls.Searching;
using PrineVo.Lookup;
using EvteRo;
using EvteRo.Lookup.Handlers;

using TalriRoAPI.BUS.SearchPol;
using PrineVo.Data;

namespace EvteRo.Pos_BaoCao
{
    public class S10F_BC_CongNoPhaiTraChiTiet : SydaraFormBaoCao
    {
        /// <summary>
        /// Party code and date range handed over by a calling report form; they are held until
        /// Load, when the filter controls exist and have their lookups.
        /// </summary>
        private DateTime dTuNgay;
        private DateTime dDenNgay;
        private string strMaKH;
        private SydaraComboBox cboMaKH;
        private SydaraNumber txtDK;
        private SydaraComboBox cboMaDa;
        private IContainer components = null;

        #region Khởi tạo form/dispose form
        public S10F_BC_CongNoPhaiTraChiTiet()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Opens the report already aimed at one party, copying the caller's date range so both
        /// forms show the same period.
        /// </summary>
        public S10F_BC_CongNoPhaiTraChiTiet(string strMaKH_, SydaraFormBaoCao f)
        {
            InitializeComponent();
            strMaKH = strMaKH_;
            dTuNgay = f.dtpTuNgay.Value;
            dDenNgay = f.dtpDenNgay.Value;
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
            // Subtotals are kept for the increase and decrease columns, the same two columns
            // DoDLVaoLuoi adds up for the closing balance.
            g.WithSubTotalCols("PSTang", "PSGiam");

            // LoadData sets the party lookup before the preset value below is assigned to the
            // combo.
            LoadData();

            // Only a form opened through the two-argument constructor has a party code, so the
            // plain constructor leaves the filters empty.
            if (!string.IsNullOrEmpty(strMaKH))
            {
                cboMaKH.SelectedValue = strMaKH;
                dtpTuNgay.aaValue = dTuNgay;
                dtpDenNgay.aaValue = dDenNgay;
            }
        }
        protected override void OnBtnF8Click()
        {
            if (g.IsEmpty) return;
            // Nothing is exported when the grid is empty; otherwise the callback adds the party
            // name and opening balance to the first header row.
            ValvaTix.XlsxExporter
                .WithFile(Name + ".xlsx")
                .ExportBaoCao(this, dt =>
                {
                    dt.AddColumn("TenKH");
                    dt.AddColumn("TienDK", typeof(double));

                    CoreCols.SetValue("TenKH", dt.Rows[0], cboMaKH.aaValueName);
                    // The opening balance is queried again from the current start date and party,
                    // not read from txtDK.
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
        void LoadData()
        {
            // The party lookup depends on a system setting: with transport management on it lists
            // general parties, otherwise only suppliers.
            if (ThamSoHeThong.IsQLVanChuyen)
            {
                cboMaKH.LookupKey = typeof(LookupDoiTuong);
            }
            else
            {
                cboMaKH.LookupKey = typeof(LookupNhaCungCap);
            }
            cboMaDa.LookupKey = typeof(LookupDuAn);

        }
        #region Function procedure

        private DataTable GetList()
        {
            // Every filter value, including the project, goes to the stored procedure as an
            // NVarChar parameter, together with the current language.
            return Db.FetchTable("S10S_BC_CongNoPhaiTraChiTiet"
                , "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue
                 , "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue
                 , "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue
                 , "@MaDa", SqlDbType.NVarChar, cboMaDa.SelectedValue
                 , "@lang", SqlDbType.NVarChar,lg);
          
        }

        private double LayTienDK()
        {
            // The opening balance is taken as of the start date, for the selected party only.
            return PosCongNo.GetValueNoDK_PhaiTra(dtpTuNgay.SqlValue, cboMaKH.SelectedValue, 0, "");
        }
        private void DoDLVaoLuoi()
        {
            double DKy = LayTienDK();
            txtDK.Text = DKy.FormatCurrency();

            double TangTrongKy = 0;
            double GiamTrongKy = 0;
            DataTable dtKetQua = GetList();
            // With no rows both period totals stay 0, so the closing balance equals the opening
            // balance.
            if (dtKetQua.Rows.Count > 0)
            {
                TangTrongKy = dtKetQua.Sum_Col("PSTang");
                GiamTrongKy = dtKetQua.Sum_Col("PSGiam");
            }

            // Closing balance = opening + increases − decreases; for example 1000 + 500 − 200
            // gives 1300.
            double CKy = DKy + TangTrongKy - GiamTrongKy;
            tlstxt1.Text = CKy.FormatCurrency();

            // Redraw is off while the grid is rebound and formatted, and is turned back on once
            // the formatting is done.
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
            var ds = new DataSet();

            // A copy of the grid table becomes the report's detail table, named dtInfo.
            DataTable dt = g.Table.Copy();
            dt.TableName = "dtInfo";

            // The filter table from the base form gets four extra columns, and its first row
            // carries the balances and party shown on screen.
            DataTable _dataInfo = base.GetDtFind();
            
            _dataInfo.AddColumn("TienDK", typeof(double));
            _dataInfo.AddColumn("TienCK", typeof(double));
            _dataInfo.AddColumn("MaKH");
            _dataInfo.AddColumn("TenKH");
            var _dr=_dataInfo.Rows[0];
            // These are the values from the last F6 run, not a fresh query.
            _dr["TienDK"]=txtDK.NumValue;
            _dr["TienCK"]=tlstxt1.Text.ToDouble();
            _dr["MaKH"]=cboMaKH.SelectedValue;
            _dr["TenKH"]=cboMaKH.SelectedName;

            ds.Tables.Add(dt);
            ds.Tables.Add(_dataInfo);

            ShowReport(ds);
        }
        #endregion
        #region Event Grid

        /// <summary>
        /// Opens the source voucher of the clicked row, using the row ID and its LoaiCT column to
        /// choose the voucher type.
        /// </summary>
        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (g.IsEmpty) return;
            string strMaCT = g.ID1;
            string strLoaiCT = CoreCols.GetString("LoaiCT", g);
            ShowChungTu(strLoaiCT, strMaCT);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_CongNoPhaiTraChiTiet));
            this.cboMaKH = new SydaraComboBox();
            this.txtDK = new SydaraNumber();
            this.cboMaDa = new SydaraComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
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
            this.pnlFilter.Controls.Add(this.cboMaDa);
            this.pnlFilter.Controls.Add(this.cboMaKH);
            this.pnlFilter.Location = new System.Drawing.Point(0, 92);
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
            this.cboMaKH.Location = new System.Drawing.Point(44, 26);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(500, 25);
            this.cboMaKH.TabIndex = 114;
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
            this.txtDK.Location = new System.Drawing.Point(450, 14);
            this.txtDK.Name = "txtDK";
            this.txtDK.Size = new System.Drawing.Size(246, 24);
            this.txtDK.TabIndex = 102;
            // 
            // cboMaDa
            // 
            this.cboMaDa.aaCodeWidth = 140;
            this.cboMaDa.aaLabel = "Dự án";
            this.cboMaDa.aaLabelWidth = 100;
            this.cboMaDa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDa.DisableEdit = false;
            this.cboMaDa.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaDa.Label = "Dự án";
            this.cboMaDa.Location = new System.Drawing.Point(44, 56);
            this.cboMaDa.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaDa.Name = "cboMaDa";
            this.cboMaDa.Size = new System.Drawing.Size(500, 25);
            this.cboMaDa.TabIndex = 114;
            // 
            // S10F_BC_CongNoPhaiTraChiTiet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.txtDK);
            this.Name = "S10F_BC_CongNoPhaiTraChiTiet";
            this.Text = "S10F_BC_CongNoPhaiTraChiTiet";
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
