/*
 * Shows a report grid of rows from the stored procedure S10S_DiscountSalesPolicies for the chosen
 * date range and the "MaNV" filter. F6 loads the rows into grid g. F9 prints the grid's table. A
 * double-click or btnMoRong opens a detail form for the selected row.
 */
using PrineVo;
using Reports = PrineVo.Reports;
using TalriRo;
using System;
using System.ComponentModel;
using MetroFramework;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_BaoCao {
    [MenuForm("lblS232_BCHHNVKD")]
    public class S10F_BC_HoaHongTheoNVKD : SydaraFormBaoCao {
        public S10F_BC_HoaHongTheoNVKD() {
            InitializeComponent();
        }

        /// <summary>
        /// Registers one filter under the key "MaNV". GetList reads it back by that same key, so
        /// the two strings must stay in step.
        /// </summary>
        protected override void BuildFilterDefinition(Reports.ReportDef report) {
            report.ComboNhanVien("MaNV", "Nhân viên", "", true);
        }

        private void S10F_BC_DoanhSoTheoNVKD_Load(object sender, EventArgs e) {
        }

        protected override void btnF9_Click(object sender, EventArgs e) {
            PrintBC();
        }

        protected override void btnF6_Click(object sender, EventArgs e) {
            DoDLVaoLuoi();
        }

        DataTable GetList() {
            return Db.FetchTable("S10S_DiscountSalesPolicies", new object[]{
                "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dtpNgay.Start),
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dtpNgay.End),
                "@SalespersonID", SqlDbType.NVarChar, GetFilterString("MaNV"),
                "@Type", SqlDbType.NVarChar, "0",
                "@Groupby", SqlDbType.NVarChar, "",
                "@lang", SqlDbType.NVarChar, lg});
        }

        void DoDLVaoLuoi() {
            // Redraw is off while the table is bound and formatted, so the grid repaints once at
            // the end.
            g.Redraw = false;
            g.DataSource = GetList();
            g.SetFormatGrid();
            g.Redraw = true;
        }

        void PrintBC() {
            // With no rows loaded there is nothing to print, so no report is opened.
            if (g.IsEmpty) return;
            Reports.frmReport.ShowReport(this, GetDtFind(), g.Table, "S10F_BC_DoanhSoTheoNVKD");
        }

        /// <summary>
        /// Reads MaNVKD and TenNVKD from the current grid row, defaulting to "". It opens the
        /// detail form modelessly with the same date range, owned by this form.
        /// </summary>
        void ShowDetail() {
            string MaNVKD = g.GetValueString("MaNVKD", "");
            string TenNVKD = g.GetValueString("TenNVKD", "");
            S10F_BC_HoaHongTheoNVKD_Detail f = new S10F_BC_HoaHongTheoNVKD_Detail(MaNVKD, TenNVKD, dtpNgay.Start, dtpNgay.End);
            f.Owner = this;
            f.Show();
        }

        private void g_DoubleClick(object sender, EventArgs e) {
            ShowDetail();
        }

        protected override void btnMoRong_Click(object sender, EventArgs e) {
            ShowDetail();
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S10F_BC_HoaHongTheoNVKD));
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
            this.pnlFilter.Location = new System.Drawing.Point(0, 100);
            // 
            // txtTimKiem
            // 
            // 
            // 
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Teal;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Lines = new string[0];
            // 
            // S10F_BC_DoanhSoTheoNVKD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "S10F_BC_HoaHongTheoNVKD";
            this.Text = "S10F_BC_DoanhSoTheoNVKD";
            this.Load += new System.EventHandler(this.S10F_BC_DoanhSoTheoNVKD_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
