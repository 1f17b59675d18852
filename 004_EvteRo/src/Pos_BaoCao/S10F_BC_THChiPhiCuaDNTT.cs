/*
 * Loads rows from the stored procedure S10S_BC_THChiPhiCuaDNTT into grid g on F6, using the start
 * and end dates, the optional "MaPhi" lookup filter and lg.
 */
using PrineVo;
using Reports = PrineVo.Reports;
using System;
using System.ComponentModel;
using MetroFramework;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_BaoCao {
    [MenuForm("lblS704_THChiPhiDoanhNghiepTT")]
    public class S10F_BC_THChiPhiCuaDNTT : SydaraFormBaoCao {
        public S10F_BC_THChiPhiCuaDNTT() {
            InitializeComponent();
        }

        protected override void BuildFilterDefinition(Reports.ReportDef report) {
            // The "MaPhi" key here must match the key GetList reads.
            report.AddLookupKey("MaPhi", "Mã phí", typeof(EvteRo.Lookup.Handlers.LookupChiPhi));
        }

        protected override void btnF9_Click(object sender, EventArgs e) {

        }

        protected override void btnF6_Click(object sender, EventArgs e) {
            DoDLVaoLuoi();
        }

        DataTable GetList() {
            return Db.FetchTable("S10S_BC_THChiPhiCuaDNTT",
                "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@MaPhi", SqlDbType.NVarChar, GetFilterString("MaPhi"),
                "@lang", SqlDbType.NVarChar, lg);
        }

        void DoDLVaoLuoi() {
            g.Redraw = false;
            g.DataSource = GetList();
            // These options are set on every load, after binding and before SetFormatGrid formats
            // the new table: cache off, and month and number columns auto-formatted.
            g.Options.DisableCache = true;
            g.Options.AutoFormatMonthCol = true;
            g.Options.AutoFormatNumCol = true;
            g.SetFormatGrid();
            g.Redraw = true;
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S10F_BC_THChiPhiCuaDNTT));
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.DefaultSize = 20;
            // 
            // pnlFilter
            // 
            this.pnlFilter.Location = new System.Drawing.Point(0, 98);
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
            // S10F_BC_THChiPhiCuaDNTT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "S10F_BC_THChiPhiCuaDNTT";
            this.Text = "S10F_BC_THChiPhiCuaDNTT";
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
