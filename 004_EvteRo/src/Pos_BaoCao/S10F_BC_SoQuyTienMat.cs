/*
 * Builds a running-balance report for one chosen "HinhThuc". F6 refuses to load until a value is
 * chosen. Loading reads an opening balance from dbo.S10F_TonTien_SoQuy at the start date and the
 * movement rows from PosBaoCao.S10F_BC_SoQuyTienMat. The closing balance is the opening plus the
 * PSNo sum minus the PSCo sum, and loading writes it to txtDK, tlstxt1, duCuoiKy and the grid.
 * Printing reuses these stored values, while export queries the opening balance again.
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

    public class S10F_BC_SoQuyTienMat : SydaraFormBaoCao {

        public S10F_BC_SoQuyTienMat() {
            InitializeComponent();
        }

        protected override void BuildFilterDefinition(Reports.ReportDef report) {
            // InsertRowNull is false, so the combo adds no empty row; F6 still checks for an empty
            // value.
            report.AddCombo("HinhThuc", "Hình thức", cbo => {
                cbo.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupHinhThucTT);
                cbo.InsertRowNull = false;
            });
        }

        private void S10F_BC_SoQuyTienMat_Load(object sender, EventArgs e) {
            // PSNo and PSCo get subtotals, and the toolbar field that shows the closing balance is
            // made visible.
            g.WithSubTotalCols("PSNo", "PSCo");
            this.tlstxt1.Visible = true;
            this.tlslbl3.Visible = true;
            this.tlslbl3.Text = "Tổng tiền cuối kỳ";
        }

        /// <summary>
        /// Closing balance from the last DoDLVaoLuoi, 0 before any load; PrintBC reads it.
        /// </summary>
        double duCuoiKy = 0;

        protected override void OnBtnF8Click() {
            if(g.IsEmpty) {
                return;
            }
            // The callback adds a TienDK column to the exported table and fills it only in the
            // first row. The value comes from a fresh LayTienDK call with the current filter and
            // start date.
            XlsxExporter.WithFile("S10F_BC_SoQuyTienMat.xlsx").ExportBaoCao(this, (DataTable dt) => {
                DataUtil.AddColumn(dt, "TienDK", typeof(double));
                CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());
            });
        }

        protected override void btnF9_Click(object sender, EventArgs e) {
            PrintBC();
        }

        protected override void btnF6_Click(object sender, EventArgs e) {
            string hinhThuc = GetFilterString("HinhThuc");
            if(string.IsNullOrEmpty(hinhThuc)) {
                Msg.Warning("Bạn chưa chọn hình thức thanh toán.");
                return;
            }
            DoDLVaoLuoi();
        }

        DataTable GetList() {
            return PosBaoCao.S10F_BC_SoQuyTienMat(GetFilterString("HinhThuc"), dtpTuNgay.Value, dtpDenNgay.Value);
        }

        double LayTienDK() {
            string sql = @"select dbo.S10F_TonTien_SoQuy(@TuNgay, @HinhThuc)";
            DataTable dt = Db.QueryReturnTable(sql,
                "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                "@HinhThuc", SqlDbType.NVarChar, GetFilterString("HinhThuc"));
            if(dt.Rows.Count > 0) return Fields.ToDouble(dt.Rows[0][0], 0);
            return 0;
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
            // Example: opening 1,000,000, PSNo total 300,000, PSCo total 450,000 gives 850,000.
            // With no rows both sums stay 0, so the closing balance equals the opening.
            duCuoiKy = tienUu + psNo - psCo;
            tlstxt1.Text = StringUtils.FormatCurrency(duCuoiKy, "#,##0");
            g.Redraw = false;
            g.DataSource = dt;
            g.SetFormatGrid();
            g.Redraw = true;
        }

        void PrintBC() {
            if(g.IsEmpty) return;
            // The copy lets the table be renamed "dtInfo" without touching the grid's own table.
            // The report gets this table plus the filter table, whose first row carries TienDK and
            // TienCK.
            DataTable dt = g.Table.Copy();
            dt.TableName = "dtInfo";
            DataTable dtFind = GetDtFind();
            DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
            DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
            DataRow r = dtFind.Rows[0];
            r["TienDK"] = txtDK.NumValue;
            r["TienCK"] = duCuoiKy;
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            ds.Tables.Add(dtFind);
            Reports.frmReport.ShowReport(this, ds, "S10F_BC_SoQuyTienMat");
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
            this.pnlFilter.Location = new System.Drawing.Point(0, 93);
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
            this.txtDK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.txtDK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDK.BackColor = System.Drawing.Color.White;
            this.txtDK.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDK.FormatType = PrineVo.AdaTxtFormat.Integer;
            this.txtDK.Label = "Đầu kỳ";
            this.txtDK.Location = new System.Drawing.Point(423, 15);
            this.txtDK.Name = "txtDK";
            this.txtDK.Size = new System.Drawing.Size(255, 25);
            this.txtDK.TabIndex = 102;
            // 
            // S10F_BC_SoQuyTienMat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.txtDK);
            this.Name = "S10F_BC_SoQuyTienMat";
            this.Text = "S10F_BC_SoQuyTienMat";
            this.Load += new System.EventHandler(this.S10F_BC_SoQuyTienMat_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.txtDK, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
