// Dialog offering to issue out the small remainders of lots (opened by
// S08F_PXKTuLGC.Check): it lists the lots this voucher draws from whose projected remainder
// (SLConLaiNew) would be no more than the minimum stock (SLTonToiThieu or the group's MinQty),
// all ticked; Yes hands the ticked lots back in Table.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace EvteRo.LotDate
{
    public class ChonXuatHetLot : MetroForm
    {
        public const string ColChon = "Chon";
        /// <summary>
        /// DataTable.Select expression: a lot is listed only when this voucher issues from it and a
        /// positive remainder is at or below either minimum. Example: SLXuatNew 10, SLConLaiNew 3
        /// and SLTonToiThieu 5 is listed, while SLConLaiNew 0 is not, since nothing would remain.
        /// The table handed in must hold every column named here.
        /// </summary>
        private const string Filter = "SLXuatNew > 0 and SLConLaiNew > 0 and (SLConLaiNew <= SLTonToiThieu or SLConLaiNew <= MinQty)";

        /// <summary>
        /// Only this table's schema and its filtered rows are read, and its schema becomes the
        /// schema of Table.
        /// </summary>
        private readonly DataTable source;
        private readonly DataTable view;
        private readonly DataGridView g;

        /// <summary>The ticked lots after Yes, with the columns of the table given; null otherwise.</summary>
        public DataTable Table { get; private set; }

        public ChonXuatHetLot(DataTable dtConLai)
        {
            source = dtConLai;
            // Clone copies the columns without any rows, so the grid shows only the rows added
            // below; a null input gives an empty view that holds only Chon.
            view = dtConLai == null ? new DataTable() : dtConLai.Clone();
            // Chon is added as the first column so the tick box shows leftmost; if the input
            // already has a Chon column, that column is reused.
            if (!view.Columns.Contains(ColChon))
                view.Columns.Add(ColChon, typeof(bool)).SetOrdinal(0);
            if (dtConLai != null)
            {
                foreach (DataRow dr in dtConLai.Select(Filter))
                {
                    DataRow r = view.NewRow();
                    // Values are copied column by column by name, because the source rows belong
                    // to a different table.
                    foreach (DataColumn c in dtConLai.Columns)
                        r[c.ColumnName] = dr[c];
                    // Every listed lot starts ticked, so pressing Yes straight away issues out all
                    // of them.
                    r[ColChon] = true;
                    view.Rows.Add(r);
                }
            }

            Text = "Xuất hết lô còn lại";
            Size = new Size(900, 460);
            StartPosition = FormStartPosition.CenterParent;
            // KeyPreview lets the form see Escape even while the grid has focus.
            KeyPreview = true;

            var lbl = new Label
            {
                Dock = DockStyle.Top,
                Height = 40,
                Text = "Các lô sau chỉ còn lại số lượng nhỏ hơn tồn tối thiểu sau khi xuất. Chọn các lô muốn xuất hết (Yes) hoặc bỏ qua (No).",
            };
            g = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.White,
                DataSource = view,
            };
            var pnl = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            var btnNo = new Button { Text = "No", Width = 90 };
            var btnYes = new Button { Text = "Yes", Width = 90 };
            pnl.Controls.Add(btnNo);
            pnl.Controls.Add(btnYes);
            // The Fill grid is added before the Bottom panel and the Top label, so it is laid out
            // last and takes only the space they leave.
            Controls.Add(g);
            Controls.Add(pnl);
            Controls.Add(lbl);

            btnYes.Click += (s, e) => Accept();
            btnNo.Click += (s, e) => { DialogResult = DialogResult.No; Close(); };
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) { DialogResult = DialogResult.No; Close(); }
            };
            // Captions and read-only flags wait for binding, because the grid generates its
            // columns from view only at that point.
            g.DataBindingComplete += (s, e) => FormatGrid();
        }

        private void FormatGrid()
        {
            // Only the tick column is editable; the quantities are shown for reading.
            foreach (DataGridViewColumn c in g.Columns)
                c.ReadOnly = c.Name != ColChon;
            Caption(ColChon, "Chọn");
            Caption("MaBienThe", "Mã hàng");
            Caption("SoLot", "Số lot");
            Caption("HanDung", "Hạn dùng");
            Caption("SLXuatNew", "SL xuất");
            Caption("SLConLaiNew", "SL còn lại");
            Caption("SLTonToiThieu", "Tồn tối thiểu");
            Caption("MinQty", "Tồn tối thiểu nhóm");
            foreach (string hidden in new[] { "IdLot", "SLCLai", "CheckTonKho" })
                if (g.Columns.Contains(hidden)) g.Columns[hidden].Visible = false;
        }

        private void Caption(string col, string text)
        {
            if (g.Columns.Contains(col)) g.Columns[col].HeaderText = text;
        }

        private void Accept()
        {
            // EndEdit commits a tick still being edited in the current cell, so the user's last
            // click counts.
            g.EndEdit();
            DataTable chosen = source == null ? new DataTable() : source.Clone();
            foreach (DataRow r in view.Rows)
            {
                // Rows whose Chon is unticked or is not a bool, such as DBNull, are skipped.
                if (!(r[ColChon] is bool chon) || !chon) continue;
                DataRow n = chosen.NewRow();
                // Copying only chosen's columns drops Chon, unless the caller's table already had
                // that column.
                foreach (DataColumn c in chosen.Columns)
                    n[c.ColumnName] = r[c.ColumnName];
                chosen.Rows.Add(n);
            }
            Table = chosen;
            DialogResult = DialogResult.Yes;
            Close();
        }
    }
}
