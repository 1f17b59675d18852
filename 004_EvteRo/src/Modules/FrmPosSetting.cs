/*
 * Shows every POS switch from a fixed list as a three-column grid, one row per switch in list
 * order. OnLoadData clears the parameter cache, reads each key with its default and keeps the
 * value in loaded. OnSaveData writes only the rows whose tick differs from loaded, then updates
 * loaded and clears the cache again. IsHasChange compares the same ticks with loaded, so row i,
 * switches[i] and loaded[i] must stay aligned.
 */
using PrineVo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static PrineVo.Views;

namespace EvteRo.Modules
{
    /// <summary>
    /// Thiết lập hệ thống POS: bật / tắt các tham số mà PosThietLap đọc (bảng S00T_HeThong).
    /// Mỗi dòng là một khóa tham số; F4 ghi các dòng đã đổi rồi xóa cache để PosThietLap đọc lại.
    /// </summary>
    public class FrmPosSetting : SydaraForm
    {
        /// <summary>
        /// One switch: its group caption, the parameter key that is stored, the caption shown and
        /// written with the key, and the fallback passed to GetBool.
        /// </summary>
        private sealed class Switch
        {
            public string Nhom;
            public string Key;
            public string Text;
            public bool Default;
            public Switch(string nhom, string key, string text, bool def) { Nhom = nhom; Key = key; Text = text; Default = def; }
        }

        // Khóa và giá trị mặc định như PosThietLap đọc chúng.
        private static readonly List<Switch> switches = new List<Switch>
        {
            new Switch("Phân hệ", "QuanLyBanLe", "Quản lý bán lẻ", true),
            new Switch("Phân hệ", "QLDonHang", "Quản lý đơn hàng bán", true),
            new Switch("Phân hệ", "QLTraHang", "Quản lý chứng từ trả hàng", true),
            new Switch("Phân hệ", "QuanLyCTKM", "Quản lý chương trình khuyến mãi", true),
            new Switch("Phân hệ", "QuanLyTheVip", "Quản lý thẻ VIP", true),
            new Switch("Phân hệ", "QuanLySuaChua", "Quản lý sửa chữa", false),
            new Switch("Phân hệ", "QuanLyNhanGiaCong", "Quản lý gia công (dịch vụ)", false),
            new Switch("Phân hệ", "QuanLySanXuat", "Quản lý sản xuất", false),
            new Switch("Phân hệ", "QLCamDo", "Quản lý cầm đồ", false),
            new Switch("Phân hệ", "QuanLyCRM", "Quản lý CRM", false),
            new Switch("Phân hệ", "HRM", "Quản lý nhân sự", false),
            new Switch("Phân hệ", "IsQLHDDT", "Quản lý hóa đơn điện tử", false),
            new Switch("Phân hệ", "QLHopDong", "Quản lý hợp đồng", false),
            new Switch("Phân hệ", "QLDuAn", "Quản lý dự án", false),
            new Switch("Mã hàng", "LotDate", "Quản lý lot date", false),
            new Switch("Mã hàng", "QLSerial", "Quản lý số Serial", false),
            new Switch("Mã hàng", "ColorItem", "Quản lý màu mã hàng", false),
            new Switch("Mã hàng", "SizeItem", "Quản lý size mã hàng", false),
            new Switch("Mã hàng", "CatchWeightItem", "Quản lý mã hàng theo Catch Weight", false),
            new Switch("Mã hàng", "DMQuanLyMultiDVT", "Quản lý nhập xuất theo đơn vị tính", true),
            new Switch("Mã hàng", "DMQuanLyMaBo", "Quản lý theo mã bộ", true),
            new Switch("Mã hàng", "QuanLyNhieuGia", "Quản lý nhiều giá", false),
            new Switch("Bán hàng", "BanLeInHoaDonKhiLuu", "Tự động in hóa đơn khi lưu", true),
            new Switch("Bán hàng", "BanLePrintPreview", "Xem trước khi in", false),
            new Switch("Bán hàng", "CongNoHDS", "Quản lý công nợ trên hóa đơn bán", true),
            new Switch("Bán hàng", "QLCongNoTheoDHB", "Quản lý công nợ theo đơn hàng bán", false),
            new Switch("Bán hàng", "TonKhoSanSang", "Bán lúc tồn kho sẵn sàng", true),
            new Switch("Bán hàng", "AR_GiaBanSauVAT", "Áp dụng giá bán chưa VAT", false),
            new Switch("Bán hàng", "VATTruocCK", "Tính thuế trước chiết khấu", false),
            new Switch("Bán hàng", "KiemTraChungTuTrung", "Kiểm tra chứng từ trùng", false),
            new Switch("Mua hàng", "AP_YeuCauMuaHang", "Yêu cầu mua hàng", false),
            new Switch("Mua hàng", "AP_DonHangMua", "Lập đơn hàng mua", false),
            new Switch("Mua hàng", "QLChiPhiMuaHang", "Quản lý chi phí mua hàng", false),
            new Switch("Kho", "QLViTriKho", "Quản lý vị trí kho", false),
            new Switch("Kho", "QLTonToiThieuToiDa", "Quản lý tồn min max", false),
            new Switch("Kho", "AnGiaVon", "Ẩn giá vốn ở phiếu nhập, xuất kho", true),
            new Switch("Cảnh báo", "CanhBaoXuatDuoiMin", "Cảnh báo xuất dưới tồn min", false),
            new Switch("Cảnh báo", "CanhBaoXuatVuotDonHang", "Cảnh báo xuất vượt đơn hàng bán", false),
            new Switch("Cảnh báo", "CanhBaoTonTheoDVTCoBan", "Cảnh báo xuất vượt tồn (ĐVT cơ bản)", false),
            new Switch("Cảnh báo", "LotDateCanhBaoXuatHetHanDung", "Cảnh báo xuất lot hết hạn dùng", false),
        };

        private DataGridView grid;
        // Giá trị đọc được lúc mở form, theo thứ tự của switches.
        private readonly bool[] loaded = new bool[switches.Count];

        /// <summary>
        /// The constructor builds only the empty grid; its rows come from OnLoadData.
        /// </summary>
        public FrmPosSetting()
        {
            Text = "Thiết lập hệ thống";
            Size = new Size(720, 600);
            grid = new DataGridView
            {
                Location = new Point(20, 70),
                Size = new Size(ClientSize.Width - 40, ClientSize.Height - 130),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.White,
            };
            // Rows hold their values in this column order: group, caption, tick; only the tick
            // column is editable.
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Nhom", HeaderText = "Nhóm", ReadOnly = true, FillWeight = 25 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "TenTS", HeaderText = "Tham số", ReadOnly = true, FillWeight = 65 });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "GiaTri", HeaderText = "Sử dụng", FillWeight = 10 });
            Controls.Add(grid);
        }

        public override void OnLoadData()
        {
            // The cache is cleared first, so the grid shows values read fresh rather than cached
            // earlier.
            ThamSoHeThong.ClearCache();
            // Rows are rebuilt from scratch, so reloading never duplicates them and row i always
            // matches switches[i].
            grid.Rows.Clear();
            for (int i = 0; i < switches.Count; i++)
            {
                // The value read becomes the baseline for both change detection and saving.
                loaded[i] = ThamSoHeThong.GetBool(switches[i].Key, switches[i].Default);
                grid.Rows.Add(switches[i].Nhom, switches[i].Text, loaded[i]);
            }
        }

        public override void OnSaveData()
        {
            // EndEdit commits a tick that is still in edit, so the loop below reads it.
            grid.EndEdit();
            for (int i = 0; i < switches.Count; i++)
            {
                // Row i matches switches[i] because rows were added in that order and users cannot
                // add or delete rows; a null cell converts to false.
                bool val = Convert.ToBoolean(grid.Rows[i].Cells["GiaTri"].Value);
                // Unchanged keys are skipped, so only the switches the user flipped are written.
                if (val == loaded[i])
                    continue;
                // The caption is sent together with the key and the new value.
                ThamSoHeThong.Update(switches[i].Key, switches[i].Text, val);
                // The baseline moves to the saved value, so IsHasChange reports no change after a
                // save.
                loaded[i] = val;
            }
            ThamSoHeThong.ClearCache();
            Msg.SaveOk();
        }

        /// <summary>
        /// Reports a change when any tick differs from its baseline; the row-count bound makes it
        /// return false before the rows are loaded.
        /// </summary>
        public override bool IsHasChange()
        {
            grid.EndEdit();
            for (int i = 0; i < switches.Count && i < grid.Rows.Count; i++)
                if (Convert.ToBoolean(grid.Rows[i].Cells["GiaTri"].Value) != loaded[i])
                    return true;
            return false;
        }
    }
}
