/*
 * Creates contracts from employee profiles through the UI. Each path asks the user to confirm,
 * then runs HopDongRepository.TaoTuHoSo inside Db.ExecTran, once per employee, and reports the
 * outcome through Msg dialogs. The single-employee path returns the new contract ID, or 0. The
 * bulk path collects per-employee failures so that one error does not stop the rest.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using NLog;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>Tạo hợp đồng từ hồ sơ nhân viên - dùng chung form Hợp đồng &amp; Báo cáo Nhân sự.</summary>
    internal static class HopDongThaoTac
    {
        static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns 0 when the user declines or creation throws; otherwise it returns the ID
        /// produced by the repository call.
        /// </summary>
        public static long TaoTuHoSo(string maNV)
        {
            if (Msg.Question("Tạo hợp đồng từ thông tin hợp đồng / lương đang có trên hồ sơ " + maNV + "?"
                + Environment.NewLine + "Phụ cấp nhập tay còn hiệu lực sẽ chuyển vào hợp đồng.") != DialogResult.Yes) return 0;
            try
            {
                // The ID is set inside the lambda and read after ExecTran returns, so it stays 0
                // if the call throws.
                long newID = 0;
                Db.ExecTran(db => { newID = HopDongRepository.TaoTuHoSo(db, maNV, CurrentUser.User); });
                return newID;
            }
            catch (InvalidOperationException ex) { Msg.Warning("Không tạo được hợp đồng: " + ex.Message + ". Mở form Hợp đồng để lập thủ công."); }
            catch (Exception ex) { log.Error("Tao HD tu ho so {0}: {1}", maNV, ex.Message); Msg.Warning("Không tạo được hợp đồng: " + ex.Message); }
            return 0;
        }

        /// <summary>Tạo hợp đồng từ hồ sơ cho mọi NV chưa có HĐ. Trả true nếu tạo được ≥1.</summary>
        public static bool TaoTuHoSoHangLoat()
        {
            // Holds the employee codes returned by the repository, not contract types.
            System.Collections.Generic.List<string> loai;
            try { loai = HopDongRepository.NhanVienChuaCoHopDong(); }
            catch (Exception ex) { Msg.Warning(ex.Message); return false; }
            if (loai.Count == 0) { Msg.Info("Không có nhân viên nào (đã chọn loại hợp đồng trên hồ sơ) còn chưa có hợp đồng."); return false; }
            if (Msg.Question("Tạo hợp đồng từ hồ sơ cho " + loai.Count + " nhân viên chưa có hợp đồng?")
                != DialogResult.Yes) return false;

            var ok = 0;
            var loi = new System.Collections.Generic.List<string>();
            // Each employee runs in a separate ExecTran call, so a failure only adds "code:
            // message" to loi and the loop moves on.
            foreach (var ma in loai)
            {
                try
                {
                    Db.ExecTran(db => HopDongRepository.TaoTuHoSo(db, ma, CurrentUser.User));
                    ok++;
                }
                catch (Exception ex) { loi.Add(ma + ": " + ex.Message); }
            }
            var tb = "Đã tạo " + ok + " hợp đồng.";
            if (loi.Count > 0)
            {
                // At most 30 failures are listed: with 45 failures, 30 lines are shown and then
                // "...".
                tb += Environment.NewLine + loi.Count + " nhân viên chưa tạo được (lập thủ công):" + Environment.NewLine
                    + string.Join(Environment.NewLine, loi.Take(30)) + (loi.Count > 30 ? Environment.NewLine + "..." : "");
                Msg.Warning(tb);
            }
            else Msg.Info(tb);
            // True when at least one contract was created, even if others failed.
            return ok > 0;
        }
    }
}
