using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;

namespace EvteRo.Pos_DanhMuc
{
    // Dòng mã con trong grid mã bó ở màn Hàng hóa: mã, tên mặt hàng, ĐVT và SỐ LƯỢNG cho từng mã
    // trong bó. Số lượng lưu thẳng vào row["SoLuong"] của dòng DataSource.
    public partial class HangHoaMaConRow : UserControl
    {
        // true trong lúc gán dòng cho các control — để việc gán này không bị coi là người dùng sửa
        // số lượng, tránh ghi lại dòng DataSource.
        private bool binding;

        public HangHoaMaConRow()
        {
            InitializeComponent();
            // Redraw on resize so the bottom separator line spans the new width.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public DataRow Row { get; private set; }

        public string MaHang => Row == null ? "" : CoreCols.GetString("MaHang", Row);

        public event EventHandler SoLuongChanged;
        public event EventHandler RemoveClicked;

        public void Bind(DataRow row)
        {
            Row = row;
            binding = true;
            try
            {
                lblMaCon.Text = CoreCols.GetString("MaHang", row);
                // TenHang and MaDVT are optional and show blank when the column is absent, while
                // SoLuong must exist.
                lblTenCon.Text = row.Table.Columns.Contains("TenHang") ? CoreCols.GetString("TenHang", row) : "";
                lblDvtCon.Text = row.Table.Columns.Contains("MaDVT") ? CoreCols.GetString("MaDVT", row) : "";
                mcNumSoLuong.NumValue = Fields.ToDouble(row["SoLuong"], 0d);
            }
            finally
            {
                // Reset in finally so a failed read, such as a missing SoLuong column, does not
                // leave later edits ignored.
                binding = false;
            }
        }

        public void SetEditable(bool editable)
        {
            mcNumSoLuong.AllowEdit = editable;
            mcBtnGiam.Enabled = editable;
            mcBtnTang.Enabled = editable;
            mcBtnXoa.Visible = editable;
        }

        // Ghi số lượng hiện tại của ô vào row["SoLuong"].
        public void GhiVaoDong()
        {
            // Stops while Bind fills the controls, when no row is bound, and for Deleted or
            // Detached rows, since reading a Deleted row's value throws.
            if (binding || Row == null || Row.RowState == DataRowState.Deleted || Row.RowState == DataRowState.Detached) return;
            var v = mcNumSoLuong.NumValue;
            // Assign only on a real change, so an equal value leaves the row and its change events
            // untouched.
            if (Math.Abs(Fields.ToDouble(Row["SoLuong"], 0d) - v) > 1e-9)
                Row["SoLuong"] = v;
        }

        public void DatSoLuong(double soLuong)
        {
            mcNumSoLuong.NumValue = soLuong;
            GhiVaoDong();
            SoLuongChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Steps down to a whole number, never below 1: 2.5 gives 1.5 then 1, and 1 stays at 1.
        /// </summary>
        private void mcBtnGiam_Click(object sender, EventArgs e) => DatSoLuong(Math.Max(1, Math.Floor(mcNumSoLuong.NumValue - 1)));
        /// <summary>
        /// Steps up to a whole number: 2.5 gives 3.
        /// </summary>
        private void mcBtnTang_Click(object sender, EventArgs e) => DatSoLuong(Math.Floor(mcNumSoLuong.NumValue + 1));

        private void mcNumSoLuong_aaTextChanged(object sender, EventArgs e)
        {
            if (binding) return;
            GhiVaoDong();
            SoLuongChanged?.Invoke(this, EventArgs.Empty);
        }

        private void mcBtnXoa_Click(object sender, EventArgs e) => RemoveClicked?.Invoke(this, EventArgs.Empty);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(Color.FromArgb(238, 241, 245)))
                e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
        }
    }
}
