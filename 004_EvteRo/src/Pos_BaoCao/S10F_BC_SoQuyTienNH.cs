/*
 * Builds a running-balance report for the "HinhThuc" filter, with rows from the stored procedure
 * S10S_SoQuyTienNH. The opening balance comes from dbo.S10F_TonTien_SoQuy: for one code when a
 * value is chosen, or summed over every row of LookupHinhThucTT.GetSourceNH when it is empty. F6
 * loads only with a value chosen. Loading sets txtDK, duCuoiKy, the toolbar total and labels, and
 * the grid. Print and export add the opening balance and the filter's code and text to their first
 * row.
 */
using PrineVo;
using Reports = PrineVo.Reports;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TalriRo;
using System.Data;
using ValvaTix;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_BaoCao {

    public class S10F_BC_SoQuyTienNH : SydaraFormBaoCao {

        public S10F_BC_SoQuyTienNH() {
            InitializeComponent();
        }

        protected override void BuildFilterDefinition(Reports.ReportDef report) {
            report.AddCombo("HinhThuc", "Ngân hàng", cbo => {
                cbo.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupHinhThucTT);
                // InsertRowNull is true, so the combo offers an empty choice; F6 rejects it, but
                // LayTienDK still handles it.
                cbo.InsertRowNull = true;
            });
        }

        private void S10F_BC_SoQuyTienNH_Load(object sender, EventArgs e) {
            g.WithSubTotalCols("PSNo", "PSCo");
            this.tlslbl1.Visible = true;
            this.tlslbl2.Visible = true;
            this.tlslbl3.Visible = true;
            this.tlslbl3.Text = "Tổng tiền cuối kỳ";
            this.tlstxt1.Visible = true;

            // Toolbar labels show the filter code and its display text; DoDLVaoLuoi refreshes them
            // after each load.
            tlslbl1.Text = GetFilterString("HinhThuc");
            tlslbl2.Text = GetFilterText("HinhThuc");
        }

        double duCuoiKy = 0;

        protected override void OnBtnF8Click() {
            if(g.IsEmpty) {
                return;
            }
            // The first exported row gets TienDK from a fresh LayTienDK call and TenNganHang as
            // "code - text".
            XlsxExporter.WithFile("S10F_BC_SoQuyTienNH.xlsx").ExportBaoCao(this, (DataTable dt) => {
                DataUtil.AddColumn(dt, "TienDK", typeof(double));
                DataUtil.AddColumn(dt, "TenNganHang", null);
                CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());
                CoreCols.SetValue("TenNganHang", dt.Rows[0], GetFilterString("HinhThuc") + " - " + GetFilterText("HinhThuc"));
            });
        }

        protected override void btnF9_Click(object sender, EventArgs e) {
            PrintBC();
        }

        protected override void btnF6_Click(object sender, EventArgs e) {
            string hinhThuc = GetFilterString("HinhThuc");
            if(string.IsNullOrEmpty(hinhThuc)) {
                Msg.Warning("Chưa chọn hình thức ngân hàng.");
                return;
            }
            DoDLVaoLuoi();
        }

        DataTable GetList() {
            // Dates are passed as SqlValue strings together with the filter code and lg.
            return Db.FetchTable("S10S_SoQuyTienNH",
                "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@HinhThuc", SqlDbType.NVarChar, GetFilterString("HinhThuc"),
                "@lang", SqlDbType.NVarChar, lg);
        }

        /// <summary>
        /// An empty filter loops over GetSourceNH and calls the scalar function once per "Code",
        /// adding up the results. Example: two codes returning 2,000,000 and 500,000 give
        /// 2,500,000. A chosen filter makes a single call. A null or unconvertible scalar counts as
        /// 0.
        /// </summary>
        double LayTienDK() {
            double tienUu = 0;
            string hinhthuc = GetFilterString("HinhThuc");
            if(string.IsNullOrEmpty(hinhthuc)) {
                DataTable dtNH = EvteRo.Lookup.Handlers.LookupHinhThucTT.GetSourceNH();
                foreach(DataRow rNH in dtNH.Rows) {
                    string sql = @"select dbo.S10F_TonTien_SoQuy(@TuNgay, @HinhThuc)";
                    object oValue = Db.QueryScalar(sql,
                        "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                        "@HinhThuc", SqlDbType.NVarChar, rNH["Code"]?.ToString());
                    tienUu += Fields.ToDouble(oValue, 0);
                }
            } else {
                string sql = @"select dbo.S10F_TonTien_SoQuy(@TuNgay, @HinhThuc)";
                object oValue = Db.QueryScalar(sql,
                    "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                    "@HinhThuc", SqlDbType.NVarChar, hinhthuc);
                tienUu = Fields.ToDouble(oValue, 0);
            }
            return tienUu;
        }

        void DoDLVaoLuoi() {
            double tienUu = LayTienDK();
            txtDK.Text = StringUtils.FormatCurrency(tienUu, "#,##0");
            double psNo = 0;
            double psCo = 0;
            DataTable dt = GetList();
            if(dt.Rows.Count > 0) {
                psNo = DataUtil.Sum_Col(dt, "PSNo", "");
                psCo = DataUtil.Sum_Col(dt, "PSCo", "");
            }
            // Opening plus PSNo total minus PSCo total; with no rows it equals the opening
            // balance.
            duCuoiKy = tienUu + psNo - psCo;
            tlstxt1.Text = StringUtils.FormatCurrency(duCuoiKy, "#,##0");
            g.Redraw = false;
            g.DataSource = dt;
            g.SetFormatGrid();
            g.Redraw = true;
            tlslbl1.Text = GetFilterString("HinhThuc");
            tlslbl2.Text = GetFilterText("HinhThuc");
            // LoaiCT and ID1 stay in the bound table but are hidden after formatting.
            g.Cols["LoaiCT"].Visible = false;
            g.Cols["ID1"].Visible = false;
        }

        void PrintBC() {
            if(g.IsEmpty) return;
            DataSet ds = new DataSet();
            // The copy lets the table be renamed "dtInfo" without touching the grid's own table.
            // The filter table's first row gets TienDK and TienCK from the last load, plus MaNH
            // and TenNH from the current filter.
            DataTable dt = g.Table.Copy();
            dt.TableName = "dtInfo";

            DataTable dtFind = GetDtFind();
            DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
            DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
            DataUtil.AddColumn(dtFind, "MaNH", null);
            DataUtil.AddColumn(dtFind, "TenNH", null);
            DataRow r = dtFind.Rows[0];
            r["TienDK"] = txtDK.NumValue;
            r["TienCK"] = duCuoiKy;
            r["MaNH"] = GetFilterString("HinhThuc");
            r["TenNH"] = GetFilterText("HinhThuc");
            ds.Tables.Add(dt);
            ds.Tables.Add(dtFind);
            Reports.frmReport.ShowReport(this, ds, "S10F_BC_SoQuyTienNH");
        }

        private void g_DoubleClick(object sender, EventArgs e) {

        }

        SydaraNumber txtDK;

        private IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.txtDK = new PrineVo.SydaraNumber();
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
            this.pnlFilter.Location = new System.Drawing.Point(0, 100);
            this.pnlFilter.ShowBorderBottom = true;
            this.pnlFilter.ShowBorderLeft = true;
            this.pnlFilter.ShowBorderRight = true;
            this.pnlFilter.ShowBorderTop = true;
            // 
            // txtDK
            // 
            this.txtDK.aaForeColor = System.Drawing.Color.Black;
            this.txtDK.aaLabelWidth = 70;
            this.txtDK.AllowEdit = false;
            this.txtDK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.txtDK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDK.BackColor = System.Drawing.Color.White;
            this.txtDK.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDK.FormatType = PrineVo.AdaTxtFormat.Integer;
            this.txtDK.Label = "Đầu kỳ";
            this.txtDK.Location = new System.Drawing.Point(428, 15);
            this.txtDK.Name = "txtDK";
            this.txtDK.Size = new System.Drawing.Size(270, 25);
            this.txtDK.TabIndex = 102;
            // 
            // S10F_BC_SoQuyTienNH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.txtDK);
            this.Name = "S10F_BC_SoQuyTienNH";
            this.Text = "S10F_BC_SoQuyTienNH";
            this.Load += new System.EventHandler(this.S10F_BC_SoQuyTienNH_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.txtDK, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
