using System;
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Trường ngày « tùy chọn »: rỗng là MinDate.
    /// </summary>
    internal static class NgayTuyChon
    {
        private const string DinhDang = "dd/MM/yyyy";

        /// <summary>
        /// Gắn vào một ô ngày: cập nhật hiển thị khi giá trị đổi, Delete/Backspace xóa ô.
        /// </summary>
        public static void Gan(DateEditor dtp)
        {
            dtp.Picker.ValueChanged += (s, e) => CapNhatHienThi(dtp);

            dtp.Picker.KeyDown += (s, e) =>
            {
                if ((e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back) && dtp.Picker.Enabled)
                {
                    DatTrong(dtp);
                    e.Handled = true;
                    // Suppressing the key press stops the picker from also editing the selected
                    // date part.
                    e.SuppressKeyPress = true;
                }
            };
        }

        /// <summary>
        /// Giá trị có phải là ô rỗng không? Không sau MinDate hoặc không sau năm 1900 là rỗng.
        /// </summary>
        public static bool LaTrong(DateEditor dtp)
        {
            // A value in or before the year 1900 also counts as empty, even if MinDate is earlier.
            return dtp.Picker.Value <= dtp.MinDate || dtp.Picker.Value.Year <= 1900;
        }

        /// <summary>
        /// Đặt ô về « trống »: giá trị về MinDate rồi chữ hiển thị về rỗng.
        /// </summary>
        public static void DatTrong(DateEditor dtp)
        {
            // Setting Value fires ValueChanged, which refreshes the display. The explicit call
            // below covers a value that is already MinDate, where no event fires.
            if (dtp.Picker.Value != dtp.MinDate)
                dtp.Picker.Value = dtp.MinDate;
            CapNhatHienThi(dtp);
        }

        private static void CapNhatHienThi(DateEditor dtp)
        {
            // A single-space custom format makes the picker show blank text for an empty value.
            string dinh = LaTrong(dtp) ? " " : DinhDang;

            // CustomFormat only takes effect while Format is Custom.
            if (dtp.Picker.Format != DateTimePickerFormat.Custom)
                dtp.Picker.Format = DateTimePickerFormat.Custom;
            if (dtp.Picker.CustomFormat != dinh)
                dtp.Picker.CustomFormat = dinh;
        }

        /// <summary>Đưa một giá trị từ cơ sở dữ liệu lên ô: null là rỗng thật.</summary>
        public static void DongBo(DateEditor dtp, DateTime? giaTri)
        {
            if (giaTri == null)
                DatTrong(dtp);
            else
                CapNhatHienThi(dtp);
        }
    }
}
