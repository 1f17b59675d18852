/*
 * Supplies the column headers and widths for the drop-down grids of lookup combos, and wires a
 * combo's lookup click to open the matching list screen. Each pair of properties reads a system
 * parameter by key through ThamSoHeThong.GetString, passing a pipe-separated default, and an
 * entry's Nth header goes with the Nth width of its partner. The TruyVanDMClick overloads only
 * subscribe a handler. The screen opens later, when the combo raises its event, through
 * MainUtil.Load on the combo's form.
 */
using TalriRo;
using TalriRo.Forms;

namespace PrineVo
{
    public class ComboSetting
    {
        /// <summary>
        /// Header và width của ViTriKho
        /// </summary>
        public static string GridCboViTriKhoHeaders
        {
            // Values are pipe-separated. This default gives five headers, matched by position to
            // the five widths of GridCboViTriKhoWidths, so an override of one key should keep the
            // same count in the other.
            get => ThamSoHeThong.GetString("GridCboViTriKhoHeaders", "Mã VT|Tên VT|Dãy|Tầng|Kệ");
        }

        public static string GridCboViTriKhoWidths
        {
            get => ThamSoHeThong.GetString("GridCboViTriKhoWidths", "150|200|100|100|100");
        }

        /// <summary>
        /// Header và width của DauXe
        /// </summary>
        public static string GridCboDauXeHeaders
        {
            get => ThamSoHeThong.GetString("GridCboDauXeHeaders", "Số Xe|Tên Xe|Trọng tải");
        }

        public static string GridCboDauXeWidths
        {
            get => ThamSoHeThong.GetString("GridCboDauXeWidths", "150|200|100");
        }

        /// <summary>
        /// Header và width của LoaiXe
        /// </summary>
        public static string GridCboLoaiXeHeaders
        {
            get => ThamSoHeThong.GetString("GridCboLoaiXeHeaders", "Loại Xe|Tên Loại Xe");
        }

        public static string GridCboLoaiXeWidths
        {
            get => ThamSoHeThong.GetString("GridCboLoaiXeWidths", "150|200");
        }

        /// <summary>
        /// Header và width của Tinh Thanh
        /// </summary>
        public static string GridCboTinhThanhHeaders
        {
            get => ThamSoHeThong.GetString("GridCboTinhThanhHeaders", "Mã Tỉnh|Tên Tỉnh");
        }

        public static string GridCboTinhThanhWidths
        {
            // An override of these widths must be stored under GridCboMaTinhThanhWidths, the key
            // actually read here.
            get => ThamSoHeThong.GetString("GridCboMaTinhThanhWidths", "150|200");
        }

        /// <summary>
        /// Header và width của CucHQ
        /// </summary>
        public static string GridCboCucHQHeaders
        {
            get => ThamSoHeThong.GetString("GridCboCucHQHeaders", "Mã Cục HQ|Tên Cục HQ");
        }

        public static string GridCboCucHQWidths
        {
            get => ThamSoHeThong.GetString("GridCboCucHQWidths", "150|200");
        }

        /// <summary>
        /// Header và width của ChiCucHQ
        /// </summary>
        public static string GridCboChiCucHQHeaders
        {
            get => ThamSoHeThong.GetString("GridCboChiCucHQHeaders", "Mã chi cục HQ|Tên chi cục HQ");
        }

        public static string GridCboChiCucHQWidths
        {
            get => ThamSoHeThong.GetString("GridCboChiCucHQWidths", "150|200");
        }

        /// <summary>
        /// Header và width của Khu vực
        /// </summary>
        public static string GridCboKhuVucHeaders
        {
            get => ThamSoHeThong.GetString("GridCboKhuVucHeaders", "Mã Tỉnh|Tên Tỉnh");
        }

        public static string GridCboKhuVucWidths
        {
            get => ThamSoHeThong.GetString("GridCboKhuVucWidths", "150|200");
        }

        /// <summary>
        /// Header và width của Quan Huyen
        /// </summary>
        public static string GridCboQuanHuyenHeaders
        {
            get => ThamSoHeThong.GetString("GridCboQuanHuyenHeaders", "Mã Huyện|Tên Huyện");
        }

        public static string GridCboQuanHuyenWidths
        {
            get => ThamSoHeThong.GetString("GridCboQuanHuyenWidths", "150|200");
        }

        /// <summary>
        /// Header và Width của Ma hang
        /// </summary>
        public static string GridCboMaHangHeaders
        {
            // These eight headers pair with the eight widths of GridCboMaHangWidths. The Mã hàng
            // header appears twice, and each occurrence gets its own width, 150 for the first and
            // 100 for the third column.
            get => ThamSoHeThong.GetString("GridCboMaHangHeaders", "Mã hàng|Tên|Mã hàng|Mã phụ|ĐVT|Màu sắc|Size|Giá");
        }

        public static string GridCboMaHangWidths
        {
            get => ThamSoHeThong.GetString("GridCboMaHangWidths", "150|400|100|100|60|100|50|100");
        }

        /// <summary>
        /// Header và Width của Lot Date
        /// </summary>
        public static string GridCboLotDateHeaders
        {
            get => ThamSoHeThong.GetString("GridCboLotDateHeaders", "Mã hàng|Số lot|Hạn dùng|SLN|SLX|SLCLai|Đơn giá");
        }

        public static string GridCboLotDateWidths
        {
            get => ThamSoHeThong.GetString("GridCboLotDateWidths", "200|250|120|100|100|100|130");
        }

        /// <summary>
        /// Header và Width của ViTriKhoTon
        /// </summary>
        public static string GridCboViTriKhoTonHeaders
        {
            // Nine headers, matched one for one with the nine widths of GridCboViTriKhoTonWidths.
            get => ThamSoHeThong.GetString("GridCboViTriKhoTonHeaders", "Mã hàng|ĐVT|Vị trí kho|S.Lượng Tồn|Tiền tồn|ĐVT CW|SLCW tồn|Kho|Tên hàng");
        }

        public static string GridCboViTriKhoTonWidths
        {
            get => ThamSoHeThong.GetString("GridCboViTriKhoTonWidths", "200|150|100|100|100|100|100|100|200");
        }

        /// <summary>
        /// Header và Width của GiaTuyenGH
        /// </summary>
        public static string GridCboGiaTuyenGHHeaders
        {
            get => ThamSoHeThong.GetString("GridCboGiaTuyenGHHeaders", "Mã tuyến GH|Tên tuyến GH|Loại xe|Loại ĐHVC|Giá");
        }

        public static string GridCboGiaTuyenGHWidths
        {
            get => ThamSoHeThong.GetString("GridCboGiaTuyenGHWidths", "150|400|100|100|100");
        }

        /// <summary>
        /// Every call adds one more handler to the combo's TruyVanDMClick event, so wiring the same
        /// combo twice opens the screen twice per click. The mode is captured at wiring time: 0
        /// shows DMChung.ShowTree(name), 1 DMChung.Show(name), 2 BangKe.Get(name), and any other
        /// value makes the click do nothing. Under C# overload rules, a call with only a combo and
        /// a string binds to the other overload, because that one needs no default filled in. Mode
        /// 0 must therefore be passed explicitly.
        /// </summary>
        public static void TruyVanDMClick(SydaraComboBox cbo, string name, int mode = 0)
        {
            cbo.TruyVanDMClick += (s, e) =>
            {
                if (mode == 0)
                    MainUtil.Load(cbo.FindForm(), () => DMChung.ShowTree(name), false);
                else if (mode == 1)
                    MainUtil.Load(cbo.FindForm(), () => DMChung.Show(name), false);
                else if (mode == 2)
                    MainUtil.Load(cbo.FindForm(), () => BangKe.Get(name), false);
            };
        }

        /// <summary>
        /// On a lookup click, opens a SydaraDMChung built from DMChung.Group of the given mode,
        /// which defaults to IV. Like the other overload, it adds a new handler on every call.
        /// </summary>
        public static void TruyVanDMClick(SydaraComboBox cbo, string ModeDMChung = "IV")
        {
            cbo.TruyVanDMClick += (s, e) =>
            {
                MainUtil.Load(cbo.FindForm(), () => new SydaraDMChung(DMChung.Group(ModeDMChung)), false);
            };
        }
    }
}
