// History window of one processing-export line (opened by S06F_ExportGiaCong's
// "Lịch sử" button): shows the table of ExportGiaCongRepository.LichSu (grid edits and each
// export), newest first, under a title naming the line.
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.PosSanXuat.ExportGiaCong
{
    public class S06F_ExportGiaCongLichSu : Form
    {
        public S06F_ExportGiaCongLichSu(string title, DataTable lichSu)
        {
            Text = "Lịch sử sửa / export";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(900, 450);
            // KeyPreview lets the form's KeyDown see Escape even while the grid holds focus, so
            // the Escape handler below closes the window from anywhere.
            KeyPreview = true;

            var lbl = new Label
            {
                Dock = DockStyle.Top,
                Height = 30,
                Font = new Font("Arial", 10F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleLeft,
                Text = title,
            };
            var g = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.White,
                DataSource = lichSu,
            };
            // The grid is added before the label so the label docks to the top first and the grid
            // fills only the space left below it; reversing the order would let the grid run under
            // the label.
            Controls.Add(g);
            Controls.Add(lbl);

            // Column captions, hiding and format are applied here because the grid generates its
            // columns only when the binding completes, so setting them in the constructor would
            // find no columns; each Contains check skips any column the table lacks.
            g.DataBindingComplete += (s, e) =>
            {
                string[,] captions =
                {
                    { "ThoiGian", "Thời gian" }, { "ThaoTac", "Thao tác" }, { "TenTruong", "Trường" },
                    { "GiaTriCu", "Giá trị cũ" }, { "GiaTriMoi", "Giá trị mới" }, { "UserName", "Người dùng" },
                    { "MayTinh", "Máy tính / NV" },
                };
                for (int i = 0; i < captions.GetLength(0); i++)
                    if (g.Columns.Contains(captions[i, 0])) g.Columns[captions[i, 0]].HeaderText = captions[i, 1];
                foreach (string hidden in new[] { "SortID", "Nguon" })
                    if (g.Columns.Contains(hidden)) g.Columns[hidden].Visible = false;
                // The format pattern takes effect only when ThoiGian holds date values; text
                // values are shown unchanged.
                if (g.Columns.Contains("ThoiGian")) g.Columns["ThoiGian"].DefaultCellStyle.Format = "dd/MM/yyyy HH:mm:ss";
            };
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }
    }
}
