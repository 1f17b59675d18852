/*
 * Static operations for thu/chi documents stored in S05T_ThuChiTien and its _CN, _TM and _KH
 * tables. They cover marking a document as cancelled, lookups that tie a receipt to an order or to
 * an offset entry, checks on and cancellation of offsets, and grid handlers that open a receipt
 * form. A delete sets Huy = 1 in all four tables and in S00T_LinkChungTu within one Db.ExecTran
 * call, which takes an error callback and a success callback. DeletePhieuThu first runs
 * GetDonHangOfPhieuThu, ChoSuaPTTienCocDonHang and CheckPhieuThuCanTru, and stops with a warning
 * when a guard refuses, all before asking for confirmation.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace EvteRo.Pos_ThuChi
{
    public sealed class PosThuChi
    {
        /// <summary>
        /// The user confirms first, showing ID1. Only rows whose ThuChi is 'Chi' are flagged, so a
        /// 'Thu' row with the same ID1 stays untouched.
        /// </summary>
        public static void DeletePhieuChi(string ID1, string ID2, Action onOk = null) {
            if (Msg.Question("Bạn có chác muốn xoá: " + ID1 + " ?") != System.Windows.Forms.DialogResult.Yes) return;
            // All five updates go through one ExecTran. On failure the error callback shows a
            // delete error; on success the OK message is shown first and then onOk runs, if it was
            // given.
            Db.ExecTran(db => {
                db.ExecNonQuery("Update S05T_ThuChiTien_CN set Huy = 1 where ID1=@ID1 and ThuChi = 'Chi'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_TM set Huy = 1 where ID1=@ID1 and ThuChi = 'Chi'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_KH set Huy = 1 where ID1=@ID1 and ThuChi = 'Chi'", "@ID1", SqlDbType.NVarChar, ID1);
                // Only the header table also stores NgayHuy and UserHuy. The time is sent as a
                // string built by DateUtils.SqlValueTime.
                db.ExecNonQuery("Update S05T_ThuChiTien set Huy = 1,NgayHuy = @NgayHuy,UserHuy = @UserHuy where ID1=@ID1 and ThuChi = 'Chi'",
                    "@ID1", SqlDbType.NVarChar, ID1, "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now), "@UserHuy", SqlDbType.NVarChar, GlobalRequest.Request.User);
                // Link rows are matched on TID1 alone, with no ThuChi filter.
                db.ExecNonQuery(" UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            }, ex => Msg.DeleteError(ex), () => {
                Msg.DeleteOk();
                onOk?.Invoke();
            });
        }
        public static void DeletePhieuThu(string ID1, string ID2, Action onOk = null) {
            // When the receipt's live row carries an ID2Ref, the delete is refused if
            // ChoSuaPTTienCocDonHang finds a HetNo = 1 debt row for this receipt and the order ID1
            // held in f.ID1.
            PairID f = GetDonHangOfPhieuThu(ID1);
            if (!string.IsNullOrEmpty(f.ID2)) // check coc cho don hang
            {
                if (!ChoSuaPTTienCocDonHang(ID1, f.ID1))
                {
                    Msg.Warning("Đã thanh toán hết nợ cho đơn hàng này, không được phép xóa phiếu thu");
                    return;
                }
            }
            // A live _CN row whose Field2 holds this receipt's ID1 blocks the delete. r.ID2 is
            // that row's MaHD, which the warning shows.
            PairID r = CheckPhieuThuCanTru(ID1);
            if (!string.IsNullOrEmpty(r.ID2))
            {
                Msg.Warning("Phiếu thu đã được cấn trừ cho mã hóa đơn " + r.ID2 + " bạn vui lòng nhấn hủy cần trừ trước rồi mới xóa được ");
                return;
            }
            // Confirmation is asked only after both guards pass, and the prompt shows ID2.
            if (Msg.ConfirmDelete(ID2) != System.Windows.Forms.DialogResult.Yes) return;
            Db.ExecTran(db => {
                db.ExecNonQuery("Update S05T_ThuChiTien_CN set Huy = 1 where ID1=@ID1 and ThuChi = 'Thu'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_TM set Huy = 1 where ID1=@ID1 and ThuChi = 'Thu'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_KH set Huy = 1 where ID1=@ID1 and ThuChi = 'Thu'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien set Huy = 1,NgayHuy = @NgayHuy,UserHuy = @UserHuy where ID1=@ID1 and ThuChi = 'Thu'",
                    "@ID1", SqlDbType.NVarChar, ID1, "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now), "@UserHuy", SqlDbType.NVarChar, GlobalRequest.Request.User);
                db.ExecNonQuery(" UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            }, ex => Msg.DeleteError(ex), () => {
                Msg.DeleteOk();
                onOk?.Invoke();
            });
        }
        /// <summary>
        /// When no live row matches, the PairID is returned as constructed, and callers then test
        /// ID2 with IsNullOrEmpty.
        /// </summary>
        public static PairID GetDonHangOfPhieuThu(string ID1)
        {
            DataTable t = Db.QueryReturnTable("SELECT top 1 ID1Ref,ID2Ref FROM S05T_ThuChiTien where ID1 = @ID1 and ISNULL(Huy,0) = 0", "@ID1", SqlDbType.NVarChar, ID1);
            PairID pair = new PairID();
            if (t.Rows.Count > 0)
            {
                pair.ID1 = CoreCols.GetString(Cols.ID1Ref, t.Rows[0]);
                pair.ID2 = CoreCols.GetString(Cols.ID2Ref, t.Rows[0]);
            }
            return pair;
        }
        /// <summary>
        /// Searches _CN for a non-cancelled row whose Field2 equals the given ID1, and returns that
        /// row's ID1 and MaHD.
        /// </summary>
        public static PairID CheckPhieuThuCanTru(string ID1)
        {
            DataTable t = Db.QueryReturnTable("SELECT top 1 ID1,MaHD FROM S05T_ThuChiTien_CN where Field2 = @ID1 and ISNULL(Huy,0) = 0", "@ID1", SqlDbType.NVarChar, ID1);
            PairID pair = new PairID();
            if (t.Rows.Count > 0)
            {
                pair.ID1 = CoreCols.GetString("ID1", t.Rows[0]);
                pair.ID2 = CoreCols.GetString("MaHD", t.Rows[0]);
            }
            return pair;
        }
        /// <summary>
        /// The reverse of GetDonHangOfPhieuThu: it finds a live S05T_ThuChiTien row whose ID1Ref is
        /// the given ID1 and returns that row's ID1 and ID2.
        /// </summary>
        public static PairID GetPhieuThuOfDonHang(string ID1)
        {
            DataTable t = Db.QueryReturnTable("SELECT top 1 ID1,ID2 FROM S05T_ThuChiTien where ID1Ref = @ID1 and ISNULL(Huy,0) = 0", "@ID1", SqlDbType.NVarChar, ID1);
            PairID pair = new PairID();
            if (t.Rows.Count > 0)
            {
                pair.ID1 = CoreCols.GetString(Cols.ID1, t.Rows[0]);
                pair.ID2 = CoreCols.GetString(Cols.ID2, t.Rows[0]);
            }
            return pair;
        }
        /// <summary>
        /// kiểm tra phiếu thu có bị cấn trừ không, nếu có không được phép sửa và warning lên. Nếu muốn sửa thi hủy cấn trừ trước
        /// </summary>
        public static bool PhieuThuDaCanTru(string ID1)
        {
            // Counts CTDC rows with TrangThai = 0 for this receipt, with 0 given to ToLong as the
            // fallback. Any count of 1 or more returns true.
            object t = Db.QueryScalar("SELECT count(*)  FROM dbo.S05T_ThuChiTien_CTDC WHERE TrangThai = 0 AND ID1PT = @ID1", "@ID1", SqlDbType.NVarChar, ID1);
            return Fields.ToLong(t, 0) >= 1;
        }
        /// <summary>
        /// Nếu hủy thì báo cáo tương ứng cũng không có
        /// </summary>
        public static bool HuyCanTru(string ID1)
        {
            try
            {
                // EmpID is preferred; the login User is sent only when EmpID is null or empty.
                string User = string.IsNullOrEmpty(GlobalRequest.Request.EmpID) ? GlobalRequest.Request.User : GlobalRequest.Request.EmpID;
                // The stored procedure does the cancelling. Any exception is caught below, shown
                // with its message, and turned into false.
                Db.ProcNonQuery("S05S_HuyCanTruCongNo", "@ID1PT", SqlDbType.NVarChar, ID1, "@User", SqlDbType.NVarChar, User, "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language);
                Msg.Info("Hủy cấn trừ thành công.");
                return true;
            }
            catch (Exception ex)
            {
                Msg.Error("Hủy cấn trừ không thành công." + ex.Message);
                return false;
            }

        }
        /// <summary>
        /// Nếu đã sử dụng (thanh toán hết nợ )không được phép sửa, (trừ trường hợp nợ phiếu xuất)
        /// </summary>
        public static bool ChoSuaPTTienCocDonHang(string id1PhieuTu, string id1DonHang)
        {
            // Counts debt rows for this receipt and order that are marked HetNo = 1. Editing is
            // allowed only when the count is 0 or less; for example, a count of 1 returns false.
            string cmd = "SELECT count(*) FROM dbo.S10T_CongNoCT_PhaiThu where ID1 = @ID1PT and ID1Ref = @ID1DH and HetNo = 1";
            object t = Db.QueryScalar(cmd, "@ID1PT", SqlDbType.NVarChar, id1PhieuTu, "@ID1DH", SqlDbType.NVarChar, id1DonHang);
            return Fields.ToLong(t, 0) <= 0;
        }
        public static void TaoPTTienMat_Click(AdaGrid g, SydaraComboBox cboMaKH)
        {
            // LoaiCT selects the source. For HDBH the customer comes from cboMaKH and the number
            // from SoCT. Otherwise a non-empty SoPhieuNhap is used with the row's own MaKH, and if
            // it is empty the user is warned.
            string sophieu = CoreCols.GetString("SoPhieuNhap", g);
            string typedoc = CoreCols.GetString("LoaiCT", g);
            if (CoreCols.Is("HDBH", typedoc))
            {
                string mkh = cboMaKH.SelectedValue;
                string sohd = CoreCols.GetString("SoCT", g);
                var f = S05F_PhieuThuTien_TCN.FromHDSiThuTM(mkh, sohd);
                MainUI.OpenForm(f, false);
            }
            else if (!string.IsNullOrEmpty(sophieu))
            {
                string mkh = CoreCols.GetString("MaKH", g);
                var f = S05F_PhieuThuTien_TCN.FromHDSiThuTM(mkh, sophieu);
                MainUI.OpenForm(f, false);
            }
            else
            {
                Msg.Warning("Vui lòng chọn chứng từ để thu tiền");
            }
        }

        /// <summary>
        /// Uses the same branching as TaoPTTienMat_Click but builds the form with FromHDSiThuNH.
        /// </summary>
        public static void TaoPTNganHang_Click(AdaGrid g, SydaraComboBox cboMaKH)
        {
            string sophieu = CoreCols.GetString("SoPhieuNhap", g);
            string typedoc = CoreCols.GetString("LoaiCT", g);
            if (CoreCols.Is("HDBH", typedoc))
            {
                string mkh = cboMaKH.SelectedValue;
                string sohd = CoreCols.GetString("SoCT", g);
                var f = S05F_PhieuThuTien_TCN.FromHDSiThuNH(mkh, sohd);
                MainUI.OpenForm(f, false);
            }
            else if (!string.IsNullOrEmpty(sophieu))
            {
                string mkh = CoreCols.GetString("MaKH", g);
                var f = S05F_PhieuThuTien_TCN.FromHDSiThuNH(mkh, sophieu);
                MainUI.OpenForm(f, false);
            }
            else
            {
                Msg.Warning("Vui lòng chọn chứng từ để thu tiền");
            }
        }
        public static void DelRow(AdaGrid g, string field)
        {
            // Nothing happens when the given field is empty on the current row. Otherwise the
            // current row, g.Row, is removed only after the user answers Yes.
            string ma = CoreCols.GetString(field, g);
            if (string.IsNullOrEmpty(ma)) return;
            // Không điều kiện xóa nên chỉ cần hỏi xác nhận
            if (Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + ma + "]") == System.Windows.Forms.DialogResult.Yes)
                g.Rows.Remove(g.Row);
        }
    }
}
