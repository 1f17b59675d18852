/*
 * Loads HR parameters from the system parameter store into numeric inputs, a checkbox and a combo
 * box, then validates them and writes them back to dbo.S00T_HeThong. SoTheoMa maps each numeric
 * parameter code to its input, and loading, validation and saving all go through that map.
 * NapThamSo runs on the form's Load event. OnSaveData runs KiemTra first and stops on any message;
 * otherwise it writes every code through GhiThamSo inside a single Db.ExecTran call and then
 * clears the SyncConfig cache.
 */
using System;
using System.Collections.Generic;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Sync;
using static PrineVo.Views;
using NLog;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Tham số nhân sự: tỷ lệ bảo hiểm, giảm trừ gia cảnh, ngày chi lương và phép năm. Lưu tham số hệ thống trong S00T_HeThong.
    /// </summary>
    [MenuForm("S13F_ThamSoNhanSu", "S13F_ThamSoNhanSu")]
    public partial class S13F_ThamSoNhanSu : SydaraForm
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public S13F_ThamSoNhanSu()
        {
            InitializeComponent();
            cboKyKhaiTNCN.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNsLoaiKyKhai);
            // Loading waits for the Load event, so values are written into controls that
            // InitializeComponent has already built.
            Load += (s, e) => NapThamSo();
            // Keeps the card stack and the note as wide as the scrollable panel each time the
            // panel is resized.
            pnlTrang.Resize += (s, e) => CanhNoiDung();
        }

        /// <summary>
        /// Ánh xạ mã tham số với ô nhập tương ứng.
        /// </summary>
        /// <returns>Từ điển mã tham số đến ô nhập số.</returns>
        private Dictionary<string, SydaraNumber> SoTheoMa()
        {
            // Builds a new map on every call. A code added here is loaded, checked for negatives
            // and saved without any other change, because all three steps iterate this map.
            return new Dictionary<string, SydaraNumber>
            {
                { "NS_TyLeBHXH", txtTyLeBHXH },
                { "NS_TyLeBHYT", txtTyLeBHYT },
                { "NS_TyLeBHTN", txtTyLeBHTN },
                { "NS_TyLeCtyBHXH", txtTyLeCtyBHXH },
                { "NS_TyLeCtyBHYT", txtTyLeCtyBHYT },
                { "NS_TyLeCtyBHTN", txtTyLeCtyBHTN },
                { "NS_TranLuongBH", txtTranLuongBH },
                { "NS_GiamTruBanThan", txtGiamTruBanThan },
                { "NS_GiamTruPhuThuoc", txtGiamTruPhuThuoc },
                { "NS_AnCaMienThue", txtAnCaMienThue },
                { "NS_PhepNam", txtPhepNam },
                { "NS_ThamNienMoi", txtThamNienMoi },
                { "NS_ThangHetHanPhepCu", txtThangHetHanPhepCu },
                { "NS_PhepChuyenToiDa", txtPhepChuyenToiDa },
                { "NS_NgayChiLuong", txtNgayChiLuong },
                { "NS_NguongKhauTru10", txtNguongKhauTru10 },
                { "NS_ThueSuatKhauTru10", txtThueSuatKhauTru10 },
                { "NS_ThueSuatKhongCuTru", txtThueSuatKhongCuTru }
            };
        }

        /// <summary>
        /// Căn lại chiều rộng nội dung theo cửa sổ.
        /// </summary>
        private void CanhNoiDung()
        {
            // The Max call keeps the width from going negative. For example, a client width of
            // 1180 with 8 px padding on each side gives 1180 - 16 = 1164 for the stack, and 1160
            // for the note.
            int rong = Math.Max(0, pnlTrang.ClientSize.Width - pnlTrang.Padding.Horizontal);
            if (stkTrang.Width != rong)
            {
                stkTrang.Width = rong;
            }

            if (lblGhiChu.Width != rong - 4)
            {
                lblGhiChu.Width = Math.Max(0, rong - 4);
            }
        }

        /// <summary>
        /// Nạp tham số từ hệ thống lên form.
        /// </summary>
        private void NapThamSo()
        {
            try
            {
                foreach (KeyValuePair<string, SydaraNumber> cap in SoTheoMa())
                {
                    // The same fallback is used twice: it becomes the default text for the
                    // database read and the value kept when the stored text cannot be parsed.
                    double macDinh = NhanSuThamSo.GetDouble(cap.Key, 0d);
                    string chuoi = ThamSoHeThong.GetValueDb(cap.Key, NhanSuThamSo.ToText(macDinh));
                    cap.Value.NumValue = NhanSuThamSo.ParseDouble(chuoi, macDinh);
                }

                string canhBao = ThamSoHeThong.GetValueDb("NS_CanhBaoVuotPhep", "1");
                // The box is checked only for "1" or for "true" in any letter case; null, empty or
                // any other text leaves it unchecked.
                chkCanhBaoVuotPhep.Checked = "1".Equals(canhBao) || "true".Equals((canhBao ?? "").ToLower());
                // The value is trimmed and upper-cased, and anything except "T" falls back to "Q".
                // For example, " t " becomes "T" and "M" becomes "Q".
                string kyKhai = (ThamSoHeThong.GetValueDb("NS_KyKhaiTNCN", "Q") ?? "").Trim().ToUpperInvariant();
                cboKyKhaiTNCN.SetValue(kyKhai == "T" ? "T" : "Q");
            }
            catch (Exception ex)
            {
                // An exception from any read stops the remaining assignments, so later fields keep
                // whatever they held before.
                log.Error("Error load NS params: {0}", ex.Message);
                Msg.Warning(ex.Message);
            }
        }

        /// <summary>
        /// Kiểm tra dữ liệu trước khi ghi.
        /// </summary>
        /// <returns>Thông báo lỗi hoặc chuỗi rỗng nếu hợp lệ.</returns>
        private string KiemTra()
        {
            // All errors are collected instead of stopping at the first one. An empty joined
            // string means the input is valid.
            List<string> loi = new List<string>();
            foreach (KeyValuePair<string, SydaraNumber> cap in SoTheoMa())
            {
                if (cap.Value.NumValue < 0d)
                {
                    loi.Add(cap.Value.Label + " không được âm.");
                }
            }

            // The valid range is 1 to 28 inclusive. A value of 0 gives only this message, while -1
            // also gives the negative-value message.
            if (txtNgayChiLuong.NumValue < 1d || txtNgayChiLuong.NumValue > 28d)
            {
                loi.Add("Ngày chi lương phải từ 1 đến 28.");
            }

            // Only the upper bound of 100 is checked here, because negatives are already reported
            // by the loop above.
            foreach (SydaraNumber o in new SydaraNumber[]
            {
                txtTyLeBHXH, txtTyLeBHYT, txtTyLeBHTN, txtTyLeCtyBHXH, txtTyLeCtyBHYT, txtTyLeCtyBHTN,
                txtThueSuatKhauTru10, txtThueSuatKhongCuTru
            })
            {
                if (o.NumValue > 100d)
                {
                    loi.Add(o.Label + " phải từ 0 đến 100%.");
                }
            }

            if (txtThangHetHanPhepCu.NumValue > 12d)
            {
                loi.Add("Tháng hết hạn phép cũ phải từ 0 đến 12.");
            }

            if (txtThamNienMoi.NumValue < 1d)
            {
                loi.Add("Số năm thâm niên để cộng phép phải từ 1 trở lên.");
            }

            return string.Join(Environment.NewLine, loi);
        }

        /// <summary>
        /// Ghi tham số.
        /// </summary>
        public override void OnSaveData()
        {
            // Validation runs before any database write, so input that fails it changes nothing.
            string loi = KiemTra();
            if (!string.IsNullOrEmpty(loi))
            {
                Msg.Warning(loi);
                return;
            }

            try
            {
                Db.ExecTran(db =>
                {
                    foreach (KeyValuePair<string, SydaraNumber> cap in SoTheoMa())
                    {
                        // Every value is stored as NVarChar text produced by NhanSuThamSo.ToText.
                        GhiThamSo(db, cap.Key, NhanSuThamSo.ToText(cap.Value.NumValue));
                    }

                    GhiThamSo(db, "NS_CanhBaoVuotPhep", chkCanhBaoVuotPhep.Checked ? "1" : "0");
                    // Any selection other than "T", including none, is saved as "Q", which matches
                    // the fallback used when loading.
                    GhiThamSo(db, "NS_KyKhaiTNCN", cboKyKhaiTNCN.SelectedValue == "T" ? "T" : "Q");
                });
                // Runs only after ExecTran returns without throwing, so a failed save leaves the
                // cache as it was.
                SyncConfig.Self.ClearCache();
                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.SaveError(ex);
            }
        }

        /// <summary>
        /// Ghi một tham số hệ thống.
        /// </summary>
        /// <param name="db">Kết nối cơ sở dữ liệu.</param>
        /// <param name="ma">Mã tham số.</param>
        /// <param name="giaTri">Giá trị.</param>
        private static void GhiThamSo(DbExecutor db, string ma, string giaTri)
        {
            // Updates the row when the code already exists and inserts it otherwise. A new row
            // uses the code as both MaTS and TenTS.
            db.ExecNonQuery("IF EXISTS (SELECT 1 FROM dbo.S00T_HeThong WHERE MaTS = @MaTS)\r\n"
                + "    UPDATE dbo.S00T_HeThong SET GiaTri = @GiaTri WHERE MaTS = @MaTS\r\n"
                + "ELSE\r\n"
                + "    INSERT INTO dbo.S00T_HeThong (MaTS, TenTS, GiaTri) VALUES (@MaTS, @MaTS, @GiaTri)",
                "@MaTS", System.Data.SqlDbType.NVarChar, ma,
                "@GiaTri", System.Data.SqlDbType.NVarChar, giaTri);
        }
    }
}
