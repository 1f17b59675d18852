/*
 * Builds a detailed receivables report for one customer over a date range. When the form is built
 * with a customer code and a parent report form, Load copies that form's dates, selects the
 * customer, collapses the filter panel and runs the query at once; otherwise nothing runs until
 * F6. Running needs a customer. It fetches the opening balance and the detail rows, sums the
 * increases and decreases into a closing balance, and enables the receipt button only when that
 * balance is nonzero. F8 exports and F9 prints the grid data with customer details and balances
 * added. The receipt menu passes the grid and customer box to shared receipt routines.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using ValvaTix;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_ThuChi;
using EvteRo.Properties;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;

namespace EvteRo.Pos_BaoCao
{
    public class S10F_BC_CongNoPhaiThuChiTiet : SydaraFormBaoCao
    {
        private DateTime dTuNgay;

        private DateTime dDenNgay;

        private string strMaKH;

        private SydaraComboBox cboMaKH;

        private SydaraNumber txtDK;

        public MetroLink btnTaoPhieuThu;

        private ContextMenuStrip ctmTaoPhieuThu;

        private ToolStripMenuItem tlsTaoPTTienMat;

        private ToolStripMenuItem tlsTaoPTNganHang;

        private System.ComponentModel.IContainer components = null;

        public S10F_BC_CongNoPhaiThuChiTiet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parent's dates are only stored here. Load writes them into this form's date pickers,
        /// after the designer has set up the controls.
        /// </summary>
        public S10F_BC_CongNoPhaiThuChiTiet(string strMaKH_, SydaraFormBaoCao f)
        {
            InitializeComponent();
            strMaKH = strMaKH_;
            dTuNgay = f.dtpTuNgay.Value;
            dDenNgay = f.dtpDenNgay.Value;
        }

        private void S10F_BC_CongNoPhaiThuChiTiet_Load(object sender, EventArgs e)
        {
            tlslbl4.Visible = true;
            tlslbl1.Visible = true;
            tlslbl1.Text = "Mã Khách hàng: ";
            tlslbl2.Text = "Tên khách hàng";
            tlslbl2.Visible = true;
            tlslbl3.Visible = true;
            tlslbl3.Text = "Số tiền còn lại phải thu";
            tlstxt1.Visible = true;
            // The grid subtotals the increase (PSTang) and decrease (PSGiam) columns.
            g.WithSubTotalCols("PSTang", "PSGiam");
            cboMaKH.LookupKey = typeof(LookupKhachHang);
            // An empty code means the form was opened on its own, so the user must pick a customer
            // and press F6.
            if (!string.IsNullOrEmpty(strMaKH))
            {
                cboMaKH.SelectedValue = strMaKH;
                dtpTuNgay.Value = dTuNgay;
                dtpDenNgay.Value = dDenNgay;
                pnlFilter.Toggle();
                BtnF6Click();
            }
        }

        protected override void OnBtnF8Click()
        {
            if (g.IsEmpty)
            {
                return;
            }
            // The callback writes the customer name and opening balance into the first row of the
            // exported table, then appends the customer detail table.
            XlsxExporter.WithFile("S10F_BC_CongNoPhaiThuChiTiet.xlsx").ExportBaoCao((SydaraFormBaoCao)this, delegate(DataTable dt)
            {
                DataUtil.AddColumn(dt, "TenKH");
                DataUtil.AddColumn(dt, "TienDK", typeof(double));
                TalriRo.CoreCols.SetValue("TenKH", dt.Rows[0], cboMaKH.aaValueName);
                TalriRo.CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());
                DataTable dataInfo_KhachHang = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue);
                DataUtil.AppendTable(dt, dataInfo_KhachHang);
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
            }
            else
            {
                DoDLVaoLuoi();
            }
        }

        private DataTable GetList()
        {
            // Both dates are sent as NVarChar, using the pickers' SqlValue.
            return Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet", "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue, "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue, "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue, "@lang", SqlDbType.NVarChar, lg);
        }

        private double LayTienDK()
        {
            // The opening balance is taken as of the start date for the selected customer.
            return PosCongNo.GetValueNoDK_PhaiThu(dtpTuNgay.SqlValue, cboMaKH.SelectedValue);
        }

        private void DoDLVaoLuoi()
        {
            double num = LayTienDK();
            txtDK.Text = num.FormatCurrency("#,##0");
            // These stay 0 when the query returns no rows, so the closing balance then equals the
            // opening balance.
            double num2 = 0.0;
            double num3 = 0.0;
            DataTable list = GetList();
            if (list.Rows.Count > 0)
            {
                num2 = DataUtil.Sum_Col(list, "PSTang");
                num3 = DataUtil.Sum_Col(list, "PSGiam");
            }
            // Example: an opening balance of 1,000,000, plus 500,000 in increases, minus 300,000
            // in decreases, gives 1,200,000.
            double v = num + num2 - num3;
            tlstxt1.Text = v.FormatCurrency("#,##0");
            // A negative balance also enables the button; only exactly zero disables it.
            btnTaoPhieuThu.Enabled = v != 0.0;
            // Drawing stays off while the grid is bound, merged and formatted, so it repaints
            // once.
            g.Redraw = false;
            g.DataSource = list;
            g.Options.MergeAllCell = true;
            g.SetFormatGrid();
            g.Redraw = true;
            tlslbl1.Text = "Mã khách hàng: " + cboMaKH.SelectedValue;
            tlslbl2.Text = "Tên khách hàng: " + cboMaKH.SelectedName;
        }

        private void PrintBC()
        {
            if (g.IsEmpty)
            {
                return;
            }
            DataSet dataSet = new DataSet();
            // The grid table is copied so the report dataset does not own the grid's live table.
            DataTable dataTable = g.Table.Copy();
            dataTable.TableName = "dtInfo";
            DataTable dtFind = GetDtFind();
            DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
            DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
            DataRow dataRow = dtFind.Rows[0];
            // The balances are parsed back from the displayed "#,##0" text, so that text must
            // parse under the current culture.
            dataRow["TienDK"] = Convert.ToDecimal(txtDK.Text);
            dataRow["TienCK"] = Convert.ToDecimal(tlstxt1.Text);
            DataTable dataInfo_KhachHang = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue);
            DataUtil.AppendTable(dtFind, dataInfo_KhachHang);
            dataSet.Tables.Add(dataTable);
            dataSet.Tables.Add(dtFind);
            frmReport.ShowReport(this, dataSet, "S10F_BC_CongNoPhaiThuChiTiet");
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
        }

        private void btnF2_Click(object sender, EventArgs e)
        {
        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            // The grid rows and the selected customer go to the shared cash-receipt routine.
            PosThuChis.TaoPTTienMat_Click(g, cboMaKH);
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            PosThuChis.TaoPTNganHang_Click(g, cboMaKH);
        }

        private void BtnMenuBottom_Click(object sender, EventArgs e)
        {
            // Clicking the button opens the receipt menu, where the user picks cash or bank.
            UIForms.ShowContextMenu(btnTaoPhieuThu, ctmTaoPhieuThu);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The customer box sits inside the filter panel, while the opening-balance box sits
        /// directly on the form; SetChildIndex fixes their stacking order against the grid.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_CongNoPhaiThuChiTiet));
            cboMaKH = new PrineVo.SydaraComboBox();
            txtDK = new PrineVo.SydaraNumber();
            btnTaoPhieuThu = new MetroFramework.Controls.MetroLink();
            ctmTaoPhieuThu = new System.Windows.Forms.ContextMenuStrip(components);
            tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)g).BeginInit();
            pnlFilter.SuspendLayout();
            ctmTaoPhieuThu.SuspendLayout();
            SuspendLayout();
            g.Rows.Count = 2;
            g.Rows.DefaultSize = 20;
            g.DoubleClick += new System.EventHandler(g_DoubleClick);
            pnlFilter.Controls.Add(cboMaKH);
            pnlFilter.Location = new System.Drawing.Point(3, 84);
            pnlFilter.ShowBorderBottom = true;
            pnlFilter.ShowBorderLeft = true;
            pnlFilter.ShowBorderRight = true;
            pnlFilter.ShowBorderTop = true;
            txtTimKiem.CustomButton.Image = (System.Drawing.Image)resources.GetObject("resource.Image");
            txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            txtTimKiem.CustomButton.Name = "";
            txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtTimKiem.CustomButton.TabIndex = 1;
            txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtTimKiem.CustomButton.UseSelectable = true;
            txtTimKiem.Lines = new string[0];
            cboMaKH.aaCodeWidth = 140;
            cboMaKH.aaLabel = "Khách hàng";
            cboMaKH.aaLabelWidth = 100;
            cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboMaKH.DisableEdit = false;
            cboMaKH.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            cboMaKH.Label = "Khách hàng";
            cboMaKH.Location = new System.Drawing.Point(60, 27);
            cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            cboMaKH.Name = "cboMaKH";
            cboMaKH.Size = new System.Drawing.Size(500, 25);
            cboMaKH.TabIndex = 126;
            txtDK.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtDK.aaLabelWidth = 80;
            txtDK.AllowEdit = false;
            txtDK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtDK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtDK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtDK.BackColor = System.Drawing.Color.White;
            txtDK.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 163);
            txtDK.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            txtDK.Label = "Đầu kỳ";
            txtDK.Location = new System.Drawing.Point(436, 15);
            txtDK.Name = "txtDK";
            txtDK.Size = new System.Drawing.Size(257, 24);
            txtDK.TabIndex = 102;
            btnTaoPhieuThu.AutoSize = true;
            btnTaoPhieuThu.Image = EvteRo.Properties.Resources.btnAttachment;
            btnTaoPhieuThu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnTaoPhieuThu.ImageSize = 24;
            btnTaoPhieuThu.Location = new System.Drawing.Point(1059, 2);
            btnTaoPhieuThu.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            btnTaoPhieuThu.Name = "btnTaoPhieuThu";
            btnTaoPhieuThu.NoFocusImage = EvteRo.Properties.Resources.btnAttachment_NoFocus;
            btnTaoPhieuThu.Size = new System.Drawing.Size(109, 25);
            btnTaoPhieuThu.TabIndex = 88;
            btnTaoPhieuThu.Tag = "S";
            btnTaoPhieuThu.Text = "Tạo phiếu thu";
            btnTaoPhieuThu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnTaoPhieuThu.UseSelectable = true;
            btnTaoPhieuThu.UseStyleColors = true;
            btnTaoPhieuThu.Click += new System.EventHandler(BtnMenuBottom_Click);
            ctmTaoPhieuThu.BackColor = System.Drawing.Color.White;
            ctmTaoPhieuThu.ImageScalingSize = new System.Drawing.Size(20, 20);
            ctmTaoPhieuThu.Items.AddRange(new System.Windows.Forms.ToolStripItem[2] { tlsTaoPTTienMat, tlsTaoPTNganHang });
            ctmTaoPhieuThu.Name = "ctmMenuBottom";
            ctmTaoPhieuThu.Size = new System.Drawing.Size(224, 80);
            tlsTaoPTTienMat.Image = (System.Drawing.Image)resources.GetObject("tlsTaoPTTienMat.Image");
            tlsTaoPTTienMat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tlsTaoPTTienMat.ImageTransparentColor = System.Drawing.Color.Transparent;
            tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            tlsTaoPTTienMat.Size = new System.Drawing.Size(223, 38);
            tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            tlsTaoPTTienMat.Click += new System.EventHandler(tlsTaoPTTienMat_Click);
            tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            tlsTaoPTNganHang.Size = new System.Drawing.Size(223, 38);
            tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            tlsTaoPTNganHang.Click += new System.EventHandler(tlsTaoPTNganHang_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(1216, 486);
            base.Controls.Add(txtDK);
            base.Name = "S10F_BC_CongNoPhaiThuChiTiet";
            Text = "Chi tiết Công nợ phải thu";
            base.Load += new System.EventHandler(S10F_BC_CongNoPhaiThuChiTiet_Load);
            base.Controls.SetChildIndex(g, 0);
            base.Controls.SetChildIndex(txtDK, 0);
            base.Controls.SetChildIndex(pnlFilter, 0);
            ((System.ComponentModel.ISupportInitialize)g).EndInit();
            pnlFilter.ResumeLayout(false);
            ctmTaoPhieuThu.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
