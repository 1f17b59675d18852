/*
 * Dialog for editing the fixed-holiday list. A DataTable bound to the grid holds the rows while
 * the user edits. On opening, the stored config (or the defaults) is copied into the table. Add,
 * delete and reset change only the table. Save validates every remaining row, turns it back into
 * NgayLeCoDinhItem objects, stores the list through NgayLeCoDinhConfig.SaveConfig and closes with
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using PrineVo;
using static PrineVo.Views;
using MetroFramework.Forms;

namespace EvteRo.Crm.NhanSu
{
    public partial class S13F_ConfigNgayLeCoDinh : MetroForm
    {
        /// <summary>
        /// Working copy of the list, with column names equal to the NgayLeCoDinhItem property
        /// names. Nothing is stored until btnLuu_Click runs.
        /// </summary>
        private DataTable dtConfig;

        public S13F_ConfigNgayLeCoDinh()
        {
            InitializeComponent();
            // The table must exist and be bound before NapDuLieu fills it.
            InitTable();
            NapDuLieu();
        }

        private void InitTable()
        {
            dtConfig = new DataTable();
            dtConfig.Columns.Add("Ngay", typeof(int));
            dtConfig.Columns.Add("Thang", typeof(int));
            dtConfig.Columns.Add("LaAmLich", typeof(bool));
            dtConfig.Columns.Add("TenNgayLe", typeof(string));
            dtConfig.Columns.Add("GhiChu", typeof(string));
            dtConfig.Columns.Add("SuDung", typeof(bool));

            g.DataSource = dtConfig;
            ConfigureGrid();
        }

        /// <summary>
        /// Sets headers and widths only for columns present on the grid; the Contains checks let it
        /// run safely whatever columns the binding produced.
        /// </summary>
        private void ConfigureGrid()
        {
            if (g.Columns.Contains("Ngay"))
            {
                g.Columns["Ngay"].HeaderText = "Ngày";
                g.Columns["Ngay"].Width = 65;
            }
            if (g.Columns.Contains("Thang"))
            {
                g.Columns["Thang"].HeaderText = "Tháng";
                g.Columns["Thang"].Width = 65;
            }
            if (g.Columns.Contains("LaAmLich"))
            {
                g.Columns["LaAmLich"].HeaderText = "Âm lịch";
                g.Columns["LaAmLich"].Width = 75;
            }
            if (g.Columns.Contains("TenNgayLe"))
            {
                g.Columns["TenNgayLe"].HeaderText = "Tên ngày lễ";
                g.Columns["TenNgayLe"].Width = 220;
            }
            if (g.Columns.Contains("GhiChu"))
            {
                g.Columns["GhiChu"].HeaderText = "Ghi chú";
                g.Columns["GhiChu"].Width = 180;
            }
            if (g.Columns.Contains("SuDung"))
            {
                g.Columns["SuDung"].HeaderText = "Sử dụng";
                g.Columns["SuDung"].Width = 75;
            }
        }

        private void NapDuLieu()
        {
            var items = NgayLeCoDinhConfig.GetConfig();
            NapTuDanhSach(items);
        }

        private void NapTuDanhSach(List<NgayLeCoDinhItem> list)
        {
            // Replaces every row, so a reset or reload never appends to the existing list. Null
            // names and notes become empty strings.
            dtConfig.Rows.Clear();
            foreach (var item in list)
            {
                DataRow dr = dtConfig.NewRow();
                dr["Ngay"] = item.Ngay;
                dr["Thang"] = item.Thang;
                dr["LaAmLich"] = item.LaAmLich;
                dr["TenNgayLe"] = item.TenNgayLe ?? "";
                dr["GhiChu"] = item.GhiChu ?? "";
                dr["SuDung"] = item.SuDung;
                dtConfig.Rows.Add(dr);
            }
            // Header and width settings are applied again after reloading the rows.
            ConfigureGrid();
        }

        private void btnThem_Click(object sender, EventArgs e)
        {
            // New rows start as 1/1 solar, enabled and unnamed, so Save rejects them until a name
            // is typed.
            DataRow dr = dtConfig.NewRow();
            dr["Ngay"] = 1;
            dr["Thang"] = 1;
            dr["LaAmLich"] = false;
            dr["TenNgayLe"] = "";
            dr["GhiChu"] = "";
            dr["SuDung"] = true;
            dtConfig.Rows.Add(dr);

            // Auto scroll xuống dòng mới thêm và focus
            if (g.RowCount > 0)
            {
                g.CurrentCell = g.Rows[g.RowCount - 1].Cells["TenNgayLe"];
            }
        }

        private void btnXoa_Click(object sender, EventArgs e)
        {
            if (g.CurrentRow != null && g.CurrentRow.Index >= 0 && g.CurrentRow.Index < dtConfig.Rows.Count)
            {
                // Rows added in this session are removed outright by Delete; loaded rows stay in
                // Rows marked Deleted, which btnLuu_Click skips.
                DataRow dr = (g.CurrentRow.DataBoundItem as DataRowView)?.Row;
                if (dr != null)
                {
                    dr.Delete();
                }
            }
        }

        private void btnMacDinh_Click(object sender, EventArgs e)
        {
            var result = Msg.Question("Bạn có chắc chắn muốn đặt lại danh sách ngày nghỉ lễ cố định về mặc định?");
            if (result == DialogResult.Yes)
            {
                // Resets only the table after confirmation; the stored value changes only when the
                // user saves.
                NapTuDanhSach(NgayLeCoDinhConfig.GetDefaultConfig());
            }
        }

        private void btnLuu_Click(object sender, EventArgs e)
        {
            // Commits any cell still being edited so its value is included in the check.
            g.EndEdit();
            var list = new List<NgayLeCoDinhItem>();
            for (int i = 0; i < dtConfig.Rows.Count; i++)
            {
                DataRow dr = dtConfig.Rows[i];
                if (dr.RowState == DataRowState.Deleted) continue;

                // An empty cell becomes 0, which the range check below rejects.
                int ngay = dr.IsNull("Ngay") ? 0 : Convert.ToInt32(dr["Ngay"]);
                int thang = dr.IsNull("Thang") ? 0 : Convert.ToInt32(dr["Thang"]);
                // A DBNull cell turns into "" through ToString, so the name check catches it.
                string ten = (dr["TenNgayLe"] ?? "").ToString().Trim();

                // The first invalid row shows a warning and aborts the whole save; nothing is
                // written. The day range is 1–31 whatever the month, so 31/2 passes.
                if (ngay < 1 || ngay > 31)
                {
                    Msg.Warning($"Dòng {i + 1}: Ngày '{ngay}' không hợp lệ (phải từ 1 đến 31).");
                    return;
                }
                if (thang < 1 || thang > 12)
                {
                    Msg.Warning($"Dòng {i + 1}: Tháng '{thang}' không hợp lệ (phải từ 1 đến 12).");
                    return;
                }
                if (string.IsNullOrWhiteSpace(ten))
                {
                    Msg.Warning($"Dòng {i + 1}: Vui lòng nhập tên ngày lễ.");
                    return;
                }

                // An empty LaAmLich cell counts as solar, and an empty SuDung cell counts as
                // enabled.
                var item = new NgayLeCoDinhItem
                {
                    Ngay = ngay,
                    Thang = thang,
                    LaAmLich = !dr.IsNull("LaAmLich") && Convert.ToBoolean(dr["LaAmLich"]),
                    TenNgayLe = ten,
                    GhiChu = (dr["GhiChu"] ?? "").ToString().Trim(),
                    SuDung = dr.IsNull("SuDung") || Convert.ToBoolean(dr["SuDung"])
                };
                list.Add(item);
            }

            // If every row was deleted, an empty list is stored, and GetConfig will then return
            // the defaults.
            NgayLeCoDinhConfig.SaveConfig(list);
            Msg.SaveOk();
            // Closing with OK tells the caller that the list was saved.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnDong_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
