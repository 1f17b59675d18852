/*
 * Shows a report read from the stored procedure S10S_BC_XNVL_NTP for the chosen date range,
 * warehouse and item, and lets the user open vouchers linked to the selected grid row. F6 fills
 * the grid through GetList. The two header buttons both read the row's ID1PNTP value: one opens
 * the finished-goods receipt directly, the other first resolves the material issue tied to that
 * receipt.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Runtime;
using ValvaTix;
using Sydara.Analytics;
using LiteDB;

namespace EvteRo.Pos_BaoCao
{
    [PrineVo.MenuForm("lblS419_BCNTP_XNVL")]
    public class S10F_BC_NTP_XNVL : PrineVo.SydaraFormBaoCao
    {
        public S10F_BC_NTP_XNVL()
        {
            InitializeComponent();
        }

        protected override void BuildFilterDefinition(PrineVo.Reports.ReportDef report)
        {
            // Both combos insert a null row so a filter can be left unset; their keys MaKho and
            // MaHang are the names GetList reads back through GetFilterString.
            report.AddCombo("MaKho", "Kho hàng", cbo =>
            {
                cbo.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho);
                cbo.InsertRowNull = true;
            })
            .AddCombo("MaHang", "Khách hàng", cbo =>
            {
                cbo.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupHangHoa);
                cbo.InsertRowNull = true;
            });
        }

        private void S10F_BC_TonKho_Load(object sender, EventArgs e)
        {

        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            DoDLVaoLuoi();
        }

        private DataTable GetList()
        {
            // Every parameter is sent as NVarChar, the two dates included, taken from their
            // SqlValue; the language code in lg goes along as @lang.
            return Db.FetchTable("S10S_BC_XNVL_NTP",
                "@TuNgay", System.Data.SqlDbType.NVarChar, this.dtpTuNgay.SqlValue,
                "@DenNgay", System.Data.SqlDbType.NVarChar, this.dtpDenNgay.SqlValue,
                "@MaKho", System.Data.SqlDbType.NVarChar, this.GetFilterString("MaKho"),
                "@MaHang", System.Data.SqlDbType.NVarChar, this.GetFilterString("MaHang"),
                "@lang", System.Data.SqlDbType.NVarChar, this.lg);
        }

        private void DoDLVaoLuoi()
        {
            // Redraw stays off while the data source and column format are replaced, so the grid
            // repaints once after SetFormatGrid.
            this.g.Redraw = false;
            g.DataSource = GetList();
            g.SetFormatGrid("");
            this.g.Redraw = true;
        }
        private void PrintBC() { }

        private void btnPNK_Click(object sender, EventArgs e)
        {
            string id = g.GetString("ID1PNTP");

            // With no selected row or an empty ID the handler returns before opening any form.
            if (string.IsNullOrEmpty(id)) return;

            MainUI.Show(EvteRo.Pos_Kho.S01F_PhieuNhapKho.NhapThanhPham(id, false), false);
        }

        /// <summary>
        /// Reads the same ID1PNTP column as the receipt button and opens that receipt's material
        /// issue, the voucher whose Field2 holds the receipt's number. With no row, an empty value
        /// or no such issue nothing opens.
        /// </summary>
        private void btnPXK_Click(object sender, EventArgs e)
        {
            string id = g.GetString("ID1PNTP");

            if (string.IsNullOrEmpty(id)) return;

            // The receipt's ID2 value is read from S01T_PhieuNXCKho_INFO by its ID1, and that
            // value is what GetIDPhieuXuatNVLTP resolves to an issue ID.
            id = EvteRo.Pos_Kho.PosKhos.GetIDPhieuXuatNVLTP(DataUtil.getDataColFrmID1("S01T_PhieuNXCKho_INFO", "ID2", id));
            if (string.IsNullOrEmpty(id)) return;

            MainUI.Show(new EvteRo.Pos_Kho.S01F_PhieuXuatKho(id), false);
        }

        public FontAwesome.Sharp.NormalButton btnPXK;
        public FontAwesome.Sharp.NormalButton btnPNK;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both buttons are anchored top-right and moved to the front of the z-order by
        /// SetChildIndex, so they sit above the inherited grid and filter panel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_NTP_XNVL));
            this.btnPXK = new FontAwesome.Sharp.NormalButton();
            this.btnPNK = new FontAwesome.Sharp.NormalButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.DefaultSize = 20;
            // 
            // pnlFilter
            // 
            this.pnlFilter.Location = new System.Drawing.Point(0, 100);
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
            // btnPXK
            // 
            this.btnPXK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPXK.IconChar = FontAwesome.Sharp.IconChar.CircleArrowDown;
            this.btnPXK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPXK.Location = new System.Drawing.Point(699, 8);
            this.btnPXK.Name = "btnPXK";
            this.btnPXK.Size = new System.Drawing.Size(160, 36);
            this.btnPXK.TabIndex = 106;
            this.btnPXK.Text = "Xem phiếu xuất NVL";
            this.btnPXK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPXK.Click += new System.EventHandler(this.btnPXK_Click);
            // 
            // btnPNK
            // 
            this.btnPNK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPNK.IconChar = FontAwesome.Sharp.IconChar.CircleUp;
            this.btnPNK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPNK.Location = new System.Drawing.Point(533, 8);
            this.btnPNK.Name = "btnPNK";
            this.btnPNK.Size = new System.Drawing.Size(150, 36);
            this.btnPNK.TabIndex = 107;
            this.btnPNK.Text = "Xem phiếu nhập TP";
            this.btnPNK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPNK.Click += new System.EventHandler(this.btnPNK_Click);
            // 
            // S10F_BC_NTP_XNVL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.btnPXK);
            this.Controls.Add(this.btnPNK);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "S10F_BC_NTP_XNVL";
            this.Text = "S10F_BC_NTP_XNVL";
            this.Load += new System.EventHandler(this.S10F_BC_TonKho_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.btnPNK, 0);
            this.Controls.SetChildIndex(this.btnPXK, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
