/*
 * Maps document-type codes to factories that build the matching WinForms document form, then opens
 * a document by its code and ID. A case-insensitive table of factories is built once, on first
 * use, and CanHandle, RegisterHandler and Show all read or extend that same table. Several helpers
 * choose between two variants of a form. The choice rests on user settings, a global setting, the
 * debug flag, or a value read from the database for the given ID. Show trims the code, finds the
 * factory, builds the form and hands it to MainUI.ShowChungTu, turning any exception into a log
 * entry and an error message.
 */
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_Kho;
using EvteRo.Pos_MuaHang;
using EvteRo.Pos_ThuChi;
using EvteRo.Pos_VanChuyen;
using EvteRo.PosAll.AutoFill;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    public class PosChungTuProvider
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The table is not built until the first access to Value. The default Lazy mode runs
        /// BuildHandlers only once, even if two threads reach it together, so each ModCounter value
        /// used as a key is read at that moment only.
        /// </summary>
        private static readonly Lazy<Dictionary<string, Func<string, string, Form>>> Handlers = new Lazy<Dictionary<string, Func<string, string, Form>>>(BuildHandlers);

        private static Dictionary<string, Func<string, string, Form>> BuildHandlers()
        {
            // With OrdinalIgnoreCase, "hdm" and "HDM" reach the same factory.
            var dict = new Dictionary<string, Func<string, string, Form>>(StringComparer.OrdinalIgnoreCase);

            // Register assigns through the indexer, so if a key appears in two calls, the later
            // call wins. Each factory receives (id1, loai), but most of them ignore loai.
            Register(dict, (id1, loai) => { return EvteRo.Pos_MuaHang.S03F_HoaDonMuaHang.HDMH(id1, false); }, VCTypes.HoaDonMua, ModCounter.HoaDonMuaHang.MaCounter, "HDM", "HDMH");

            Register(dict, (id1, loai) => { return new EvteRo.Pos_MuaHang.S03F_DonDatHangMua(id1, false); }, VCTypes.DonHangMua, ModCounter.DonDatHangMua.MaCounter, "DHM");

            Register(dict, (id1, loai) => { return new EvteRo.BanHang.S04F_DonDatHangBan(id1, false); }, VCTypes.DonHangBan, ModCounter.DDHBan.MaCounter, "DHB");

            // HDBanSi() is a method call, so its MaCounter is taken once, when the table is built.
            Register(dict, (id1, loai) => { return BanHang_HDBanSi(id1, false); }, VCTypes.HoaDonSi, ModCounter.HDBanSi().MaCounter, "HDBS", "HDBH");

            Register(dict, (id1, loai) => { return BanHang_HDBanLe(id1, false); }, VCTypes.HoaDonLe, ModCounter.HDBanLe.MaCounter, "HDBL", "HDBLe");

            Register(dict, (id1, loai) => { return EvteRo.Pos_Kho.S01F_PhieuNhapKho.NhapKho(id1, false); }, VCTypes.PhieuNhapKho, ModCounter.PhieuNhapKho.MaCounter, "PNK");

            // This constructor takes the literal "NTP" in place of a copy flag, and only that one
            // key is registered.
            Register(dict, (id1, loai) => { return new EvteRo.Pos_Kho.S01F_PhieuNhapKho(id1, "NTP"); }, VCTypes.NhapThanhPham, "NTP");

            Register(dict, (id1, loai) => { return new EvteRo.Pos_Kho.S01F_PhieuXuatKho(id1, (DataTable)null, false); }, VCTypes.PhieuXuatKho, ModCounter.PhieuXuatKho.MaCounter, "PXK", "XTP");

            Register(dict, (id1, loai) => { return new EvteRo.Pos_Kho.S01F_PhieuChuyenKho(id1); }, VCTypes.PhieuChuyenKho, ModCounter.PhieuChuyenKho.MaCounter, "PCK", "CKCM");

            Register(dict, (id1, loai) => { return new EvteRo.BanHang.S04F_PhieuTraHangKH(id1, false); }, VCTypes.KHTraHang, ModCounter.TraHangKH.MaCounter, "PTH");

            Register(dict, (id1, loai) => { return new EvteRo.Pos_MuaHang.S03F_PhieuTraHangNCC(id1, false); }, VCTypes.TraHangNCC, ModCounter.PhieuTraHangMua.MaCounter, "PTM");

            // The HinhThuc read here reaches the form only when id1 is empty. For any other id1,
            // ThuChi_PhieuChi reads the type and payment method from the database itself.
            Register(dict, (id1, loai) => { return ThuChi_PhieuChi(id1, PrineVo.DbFuncs.GetHinhThucTT(id1).Item2); }, "CCN", "CKH", "CTK", "CTH", "CBT", "Chi", VCTypes.ChiCongNo, VCTypes.ChiKhachHang, VCTypes.ChiTienKhac, VCTypes.ChiTienHang, ModCounter.PhieuChiTien.MaCounter, ModCounter.PhieuChiNganHang.MaCounter);

            // Keys here are listed in a different order than the chi entry above, which does not
            // matter because each key simply maps to this factory.
            Register(dict, (id1, loai) => { return ThuChi_PhieuThu(id1); }, "TCN", "TKH", "TTK", "TTH", "TBT", "Thu", ModCounter.PhieuThuTien.MaCounter, ModCounter.PhieuThuNganHang.MaCounter, VCTypes.ThuCongNo, VCTypes.ThuKhachHang, VCTypes.ThuTienKhac, VCTypes.ThuTienHang);

            Register(dict, (id1, loai) => { return new EvteRo.Pos_ThuChi.S05F_TamUng(id1); }, "PTU", ModCounter.PhieuTamUng.MaCounter);

            Register(dict, (id1, loai) => { return new EvteRo.Pos_VanChuyen.LG_QuyetToanVC(id1, false); }, VCTypes.QuyetToanVC);

            Register(dict, (id1, loai) => { return new EvteRo.Pos_VanChuyen.LG_DonHangVC(id1, false); }, VCTypes.DonHangVC, ModCounter.DonHangVC.MaCounter);

            Register(dict, (id1, loai) => { return new EvteRo.BanHang.S06F_DeNghiSX(id1, false); }, VCTypes.DeNghiSX, ModCounter.DNSX.MaCounter);

            Register(dict, (id1, loai) => { return new EvteRo.Pos_MuaHang.S03F_YeuCauMuaHang(id1, false); }, VCTypes.YCMuaHang, ModCounter.YeuCauMuaHang.MaCounter);

            // Both the assembly and the disassembly types open the same form.
            Register(dict, (id1, loai) => { return new EvteRo.BanHang.S06F_LenhLapRapTD(id1, false); }, VCTypes.LenhLapRap, VCTypes.LenhThaoDo, ModCounter.LRTD.MaCounter);

            return dict;
            
        }

        /// <summary>
        /// The conditions here and in NewHoaDonLe are written the opposite way round, but in both
        /// methods the V2 form is chosen when its setting is true.
        /// </summary>
        public static Form NewHoaDonSi()
        {
            if (!UserSetting.Instance.UseHDBanSiV2)
                return new S04F_HoaDonBanSi();
            else
                return new S04F_HoaDonBanSiV2();
        }

        public static Form NewHoaDonLe()
        {
            if (UserSetting.Instance.UseBanLeV2)
                return new S04F_HoaDonBanLeV2();
            else
                return new S04F_HoaDonBanLe();
        }

        public static Form BanHang_HDBanSi(string ID1 = "", bool copy = false)
        {
            if (!UserSetting.Instance.UseHDBanSiV2)
                return new S04F_HoaDonBanSi(ID1, copy);
            else
                return new S04F_HoaDonBanSiV2(ID1, copy);
        }

        /// <summary>
        /// Kiểm tra loại chứng từ có phải hóa đơn lẻ không
        /// </summary>
        public static bool IsHoaDonLe(string loai)
        {
            // Unlike the handler table, these comparisons are case-sensitive, so "hdbl" returns
            // false.
            return VCTypes.HoaDonLe == loai || "HDBanLe" == loai || "HDBL" == loai || "HDBLe" == loai;
        }

        /// <summary>
        /// A database lookup happens only when the auto setting is on and an ID is given. For
        /// example, with the setting on and ID "X", the Field1 stored for X decides the form:
        /// "S04F_HoaDonBanSiAuto" opens the auto form, while any other value, or no row, falls
        /// through to the UseBanLeV2 choice.
        /// </summary>
        public static Form BanHang_HDBanLe(string ID1 = "", bool copy = false)
        {
            bool sAuto = PosThietLap.HoaDonBanHangAuto;

            if (sAuto)
            {
                if (string.IsNullOrEmpty(ID1))
                {
                    // An empty ID means a new invoice, and with the auto setting on, new invoices
                    // always use the auto form.
                    return new S04F_HoaDonBanSiAuto(ID1, copy);
                }
                else
                {
                    var loai = Db.QueryScalar<string>("SELECT Field1 FROM S04T_HOADONBAN_INFO WHERE ID1 = @ID1",
                       "@ID1", SqlDbType.NVarChar, ID1);
                    
                    bool isAutoBill = "S04F_HoaDonBanSiAuto".Equals(loai);

                    if (isAutoBill)
                    {
                        return new S04F_HoaDonBanSiAuto(ID1, copy);
                    }
                }
            }

            if (!UserSetting.Instance.UseBanLeV2)
            {
                return new S04F_HoaDonBanLe(ID1, copy);
            }
            else
            {
                return new S04F_HoaDonBanLeV2(ID1, copy);
            }
        }

        /// <summary>
        /// For an existing ID, the HinhThuc argument and the copy flag are not used, because the
        /// form is chosen from the type stored in the database. The checks run in order CCN, then
        /// CTH or CBT, then PTU, and any other type falls back to the CTK form.
        /// </summary>
        public static Form ThuChi_PhieuChi(string ID1 = "", string HinhThuc = "", bool copy = false)
        {
            if (string.IsNullOrEmpty(ID1))
            {
                // Only a new voucher receives the caller's HinhThuc and the copy flag.
                return new S05F_PhieuChiTien_CTK(ID1, HinhThuc, copy);
            }

            var r = DbFuncs.GetHinhThucTT(ID1);
            string CTthu = r.Item1, HTthu = r.Item2;

            // Chi công nợ
            if (CoreCols.Is("CCN", CTthu))
                return new S05F_PhieuChiTien_CCN(ID1, HTthu);

            // Thanh toán hóa đơn
            if (CoreCols.Is("CTH", CTthu) || CoreCols.Is("CBT", CTthu))
                return new S05F_PhieuChiTien_CTH(ID1, HTthu);

            // Tạm ứng
            if (CoreCols.Is("PTU", CTthu))
                return new Pos_ThuChi.S05F_TamUng(ID1);

            // Chi tiền khác - khách hàng
            return new S05F_PhieuChiTien_CTK(ID1, HTthu);
        }

        public static Form ThuChi_PhieuThu(string ID1 = "", string HinhThuc = "", bool copy = false)
        {
            if (string.IsNullOrEmpty(ID1))
            {
                return new S05F_PhieuThuTien_TTK(ID1, HinhThuc, copy);
            }

            var r = DbFuncs.GetHinhThucTT(ID1);
            string CTthu = r.Item1;
            // Unlike ThuChi_PhieuChi, an empty stored payment method falls back to the HinhThuc
            // the caller passed.
            string HTthu = string.IsNullOrEmpty(r.Item2) ? HinhThuc : r.Item2;

            // Thu công nợ
            if (CoreCols.Is("TCN", CTthu))
                return new S05F_PhieuThuTien_TCN(ID1, HTthu);

            // Thu tiền hàng
            if (CoreCols.Is("TTH", CTthu) || CoreCols.Is("TBT", CTthu))
                return new S05F_PhieuThuTien_TTH(ID1, HTthu);

            // Thu tiền khác - khách hàng
            return new S05F_PhieuThuTien_TTK(ID1, HTthu);
        }

        /// <summary>
        /// Đăng ký một maker form cho các key tương ứng.
        /// </summary>
        private static void Register(Dictionary<string, Func<string, string, Form>> dict, Func<string, string, Form> factory, params string[] keys)
        {
            // Null arguments are ignored without raising an error.
            if (dict == null || factory == null || keys == null) return;
            foreach (var k in keys)
            {
                // Blank keys are skipped, so an empty constant among the keys adds nothing.
                if (string.IsNullOrWhiteSpace(k)) continue;
                // Keys are trimmed here, and CanHandle and Show trim their input too, so " HDM "
                // still matches.
                dict[k.Trim()] = factory;
            }
        }

        /// <summary>
        /// Kiểm tra mã loại chứng từ có được hỗ trợ mở form chứng từ hay không (không mở form).
        /// </summary>
        public static bool CanHandle(string loaiCT)
        {
            if (string.IsNullOrWhiteSpace(loaiCT)) return false;
            // Reading Value builds the table if needed, but no form is created.
            return Handlers.Value.ContainsKey(loaiCT.Trim());
        }

        /// <summary>
        /// Cho phép module bổ sung hoặc ghi đè một handler (factory) cho một hoặc nhiều loại chứng từ.
        /// </summary>
        /// <param name="factory">Hàm nhận (id1, loaiCT) và trả về Form tương ứng.</param>
        /// <param name="keys">Các khóa loaiCT sẽ được map tới factory này.</param>
        public static void RegisterHandler(Func<string, string, Form> factory, params string[] keys)
        {
            // Reading Handlers.Value first builds the default table. A key registered here
            // therefore replaces any built-in factory rather than being replaced by it later.
            Register(Handlers.Value, factory, keys);
        }

        /// <summary>
        /// Show returns true only when a form was built and shown. An empty ID returns false with
        /// no message, and an unknown code also returns false silently. An empty code shows a
        /// warning first. The factory receives the trimmed key as loai.
        /// </summary>
        public bool Show(string LoaiCT, string ID1)
        {
            if (string.IsNullOrEmpty(ID1))
            {
                return false;
            }
            if (string.IsNullOrEmpty(LoaiCT))
            {
                Msg.Warning("Không tìm thấy chứng từ vui lòng kiểm tra lại!");
                return false;
            }

            var key = LoaiCT.Trim();
            if (!Handlers.Value.TryGetValue(key, out var factory))
            {
                return false;
            }

            try
            {
                // If the factory returns null, Show falls through to the final false without
                // showing a message.
                var frm = factory(ID1, key);
                if (frm != null)
                {
                    MainUI.ShowChungTu(frm);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, together with the original untrimmed code
                // and the ID.
                log.Error("Lỗi khi mở chứng từ {0} - ID: {1}: {2}", LoaiCT, ID1, ex.Message);
                Msg.Error("Không thể mở chứng từ: " + ex.Message);
                return false;
            }

            return false;
        }

        /// <summary>
        /// The debug flag picks the V2 price-list editor, and EditBGSi and EditBGMua apply the same
        /// rule for their price-list types. An empty maBG is passed through unchanged to the form.
        /// </summary>
        public static Form EditBGLe(string maBG = "")
        {
            if (CurrentUser.IsDebug)
            {
                return new S00F_BangGiaV2(LoaiBangGia.Le, maBG);
            }
            else
            {
                return new S00F_BangGia(LoaiBangGia.Le, maBG);
            }
        }

        public static Form EditBGSi(string maBG = "")
        {
            if (CurrentUser.IsDebug)
            {
                return new S00F_BangGiaV2(LoaiBangGia.Si, maBG);
            }
            else
            {
                return new S00F_BangGia(LoaiBangGia.Si, maBG);
            }
        }

        public static Form EditBGMua(string maBG = "")
        {
            if (CurrentUser.IsDebug)
            {
                return new S00F_BangGiaV2(LoaiBangGia.Mua, maBG);
            }
            else
            {
                return new S00F_BangGia(LoaiBangGia.Mua, maBG);
            }
        }

    }
}
