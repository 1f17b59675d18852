using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using FontAwesome.Sharp;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Một dòng ĐVT theo HeSoQD:  [ combo ĐVT ] = [ HeSoQD ] <b>đvtCoBan</b>
    /// + Bán / Mua + nhãn Đã phát sinh + nút Xóa.
    /// Container set <see cref="Locked"/> khi hàng đã phát sinh.
    /// </summary>
    public partial class HangHoaDvtRow : UserControl
    {
        private bool binding;
        private bool locked;

        public HangHoaDvtRow()
        {
            InitializeComponent();
            // Vẽ lại đường kẻ đáy khi đổi kích thước.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>DataRow đang nối (sau khi <see cref="Bind"/>).</summary>
        public DataRow Row { get; private set; }

        /// <summary>User yêu cầu xóa dòng — container remove</summary>
        public event EventHandler RemoveClicked;

        /// <summary>ĐVT hoặc HeSoQD đã đổi do user chọn/gõ (không tính lúc nạp).</summary>
        public event EventHandler ValueEdited;

        /// <summary>
        /// Hàng đã phát sinh: hiện nhãn Đã phát sinh; khi sửa thì khóa ĐVT + HeSoQD và ẩn Xóa.
        /// </summary>
        public bool Locked
        {
            get => locked;
            set
            {
                // Only the label changes here. The edit controls follow the lock on the next
                // SetEditable call.
                locked = value;
                lblKhoaDvt.Visible = value;
            }
        }

        /// <summary>Nối một DataRow + tên ĐVT cơ bản (nhãn phải) + combo dữ liệu.</summary>
        public void Bind(DataRow row, string tenDvtCoBan, Func<DataTable> dvtSource)
        {
            Row = row;
            // Reset in finally, so an exception during the fill does not leave the row ignoring
            // later edits.
            binding = true;
            try
            {
                qdCboDonVi.WithFetchTable(dvtSource);
                qdCboDonVi.SelectedValue = CoreCols.GetString("MaDVT", row);
                qdNumHeSo.NumValue = Fields.ToDouble(row["HeSoQD"]);
                qdChkBan.Checked = CoreCols.GetBool("Ban", row);
                qdChkMua.Checked = CoreCols.GetBool("Mua", row);
                SetDvtCoBan(tenDvtCoBan);
            }
            finally
            {
                binding = false;
            }
        }

        /// <summary>Đặt tên ĐVT cơ bản ở nhãn phải.</summary>
        public void SetDvtCoBan(string tenDvtCoBan)
        {
            lblDvtCoBan.Text = string.IsNullOrEmpty(tenDvtCoBan) ? "(ĐVT cơ bản)" : tenDvtCoBan;
        }

        /// <summary>Bật/tắt sửa: ĐVT, HeSoQD và nút Xóa chỉ khi không khóa; Bán/Mua theo <paramref name="editable"/>.</summary>
        public void SetEditable(bool editable)
        {
            // A locked row never allows unit, factor or delete, whatever editable says; Ban/Mua
            // still follow editable.
            var on = editable && !locked;
            qdCboDonVi.AllowEdit = on;
            qdNumHeSo.AllowEdit = on;
            qdChkBan.Enabled = editable;
            qdChkMua.Enabled = editable;
            qdBtnXoa.Visible = on;
        }

        /// <summary>Focus field ĐVT chính</summary>
        public void FocusDonVi()
        {
            qdCboDonVi.Focus();
        }

        /// <summary>Ghi UI → DataRow, chỉ gán cột có giá trị khác. Bỏ qua khi đang nạp hoặc dòng đã xóa / chưa gắn vào bảng.</summary>
        public void GhiVaoDong()
        {
            // Skipped while Bind fills the controls, since control events fired then would write
            // loaded values back. A deleted row throws when its values are read or set.
            if (binding || Row == null || Row.RowState == DataRowState.Deleted
                || Row.RowState == DataRowState.Detached)
            {
                return;
            }
            var ma = qdCboDonVi.SelectedValue ?? "";
            // An empty unit code is stored as DBNull, not as an empty string. TenDVT is copied
            // only when the code actually changed, and only if the table has that column.
            if (GanNeuKhac("MaDVT", string.IsNullOrEmpty(ma) ? DBNull.Value : (object)ma))
            {
                if (Row.Table.Columns.Contains("TenDVT"))
                {
                    Row["TenDVT"] = qdCboDonVi.SelectedName ?? "";
                }
            }
            GanNeuKhac("HeSoQD", qdNumHeSo.NumValue);
            GanNeuKhac("Ban", qdChkBan.Checked);
            GanNeuKhac("Mua", qdChkMua.Checked);
        }

        /// <summary>
        /// Gán giá trị vào cột chỉ khi khác giá trị cũ, để dòng không bị đánh dấu Modified vô cớ.
        /// </summary>
        private bool GanNeuKhac(string col, object value)
        {
            object cu = Row[col];
            bool giong;
            // Bools compare by value. Doubles compare within 1e-9, so round-off such as 0.1+0.2
            // against 0.3 is not an edit. Anything else compares as ordinal text, with DBNull read
            // as empty.
            if (value is bool gia) giong = Fields.ToBool(cu) == gia;
            else if (value is double gi2) giong = Math.Abs(Fields.ToDouble(cu) - gi2) < 1e-9;
            else
            {
                var chuoimoi = value == DBNull.Value ? "" : Convert.ToString(value);
                var chuocu = cu == DBNull.Value ? "" : Convert.ToString(cu);
                giong = string.Equals(chuoimoi, chuocu, StringComparison.Ordinal);
            }
            if (giong) return false;
            Row[col] = value;
            return true;
        }

        private void qdCboDonVi_aaItemChanged(object sender, EventArgs e)
        {
            if (binding || Row == null) return;
            GhiVaoDong();
            ValueEdited?.Invoke(this, EventArgs.Empty);
        }

        private void qdNumHeSo_aaTextChanged(object sender, EventArgs e)
        {
            if (binding || Row == null) return;
            GhiVaoDong();
            ValueEdited?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Ban/Mua clicks write the row but raise no ValueEdited; that event fires only for unit
        /// and factor edits.
        /// </summary>
        private void qdChk_Click(object sender, EventArgs e) => GhiVaoDong();

        private void qdBtnXoa_Click(object sender, EventArgs e) => RemoveClicked?.Invoke(this, EventArgs.Empty);

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            // The bottom line separates rows, and ResizeRedraw keeps it at the new Height.
            using (var viLe = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0xEE, 0xF1, 0xF5)))
            {
                e.Graphics.DrawLine(viLe, 0, Height - 1, Width, Height - 1);
            }
        }
    }
}
