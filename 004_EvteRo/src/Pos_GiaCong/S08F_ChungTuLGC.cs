// "Truy vấn chứng từ" window of a processing order (lệnh gia công), opened from the
// processing-order lists (BkGiaCong, S08R_BangKe): it lists the stock vouchers made from the order
// (their lines carry the order's ID1 in ID1Ref) and the vouchers linked to it in S00T_LinkChungTu.
// Double-clicking a row opens that voucher.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using EvteRo.Pos_BaoCao;

namespace EvteRo.Pos_GiaCong
{
    public class S08F_ChungTuLGC : Form
    {
        private readonly string id1;
        private readonly string id2;
        private readonly string maDA;
        private readonly Label lblTitle;
        private readonly DataGridView g;

        public S08F_ChungTuLGC(string ID1, string ID2, string MaDA)
        {
            id1 = ID1 ?? "";
            id2 = ID2 ?? "";
            maDA = MaDA ?? "";

            Text = "Truy vấn chứng từ lệnh gia công";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(1000, 520);
            KeyPreview = true;

            lblTitle = new Label
            {
                Dock = DockStyle.Top,
                Height = 32,
                Font = new Font("Arial", 10F, FontStyle.Bold),
                ForeColor = Color.Blue,
                TextAlign = ContentAlignment.MiddleLeft,
                Text = "Lệnh gia công: " + id2 + (string.IsNullOrEmpty(maDA) ? "" : "   -   Công trình: " + maDA),
            };
            g = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.White,
            };
            Controls.Add(g);
            Controls.Add(lblTitle);

            g.CellDoubleClick += g_CellDoubleClick;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            Load += (s, e) => LoadData();
        }

        /// <summary>
        /// Vouchers whose lines point at this order, then vouchers linked to it; a voucher found
        /// both ways is listed once. Cancelled ones are left out.
        /// </summary>
        public static DataTable GetChungTu(string ID1)
        {
            return Db.QueryReturnTable(@"SELECT a.LoaiCT, a.ID1, a.ID2, a.NgayLap, a.GhiChu
FROM dbo.S08T_PhieuNXCFLGC_INFO a WITH(NOLOCK)
WHERE ISNULL(a.Huy, 0) = 0
    AND EXISTS (SELECT 1 FROM dbo.S08T_PhieuNXCFLGC_ITEM i WITH(NOLOCK) WHERE i.ID1 = a.ID1 AND i.ID1Ref = @ID1)
UNION
SELECT l.FLoai, l.FID1, l.FID2, l.NgayHT, l.GhiChu
FROM dbo.S00T_LinkChungTu l WITH(NOLOCK)
WHERE l.TID1 = @ID1 AND ISNULL(l.Huy, 0) = 0
ORDER BY 4",
                "@ID1", SqlDbType.NVarChar, ID1);
        }

        private void LoadData()
        {
            try
            {
                g.DataSource = GetChungTu(id1);
                SetCaption("LoaiCT", "Loại CT");
                SetCaption("ID2", "Số chứng từ");
                SetCaption("NgayLap", "Ngày lập");
                SetCaption("GhiChu", "Diễn giải");
                if (g.Columns.Contains("ID1")) g.Columns["ID1"].Visible = false;
            }
            catch (Exception ex)
            {
                Views.Msg.Warning("Không tải được chứng từ: " + ex.Message);
            }
        }

        private void SetCaption(string col, string caption)
        {
            if (g.Columns.Contains(col)) g.Columns[col].HeaderText = caption;
        }

        private void g_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var row = (g.Rows[e.RowIndex].DataBoundItem as DataRowView)?.Row;
            if (row == null) return;
            PosDrilldown.LoadChungTu(Convert.ToString(row["LoaiCT"]), Convert.ToString(row["ID1"]));
        }
    }
}
