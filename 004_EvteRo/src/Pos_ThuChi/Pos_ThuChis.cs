/*
 * Cancels cash payment and receipt vouchers, answers the lookups that decide whether a receipt may
 * be deleted, and opens receipt forms from a report grid row. A delete flags the voucher header
 * and its three child tables as cancelled, deletes its S10T_SoTongHop rows, flags its link rows,
 * works out the debts of the invoices it touched again, and dispatches the delete, all inside one
 * Db.ExecTran call whose callbacks report the outcome. A receipt delete is gated first by the
 * deposit-order check, then by the offset check, and only then by the user's confirmation. PairID
 * carries the two identifiers each lookup returns.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_ThuChi
{
    public sealed class PosThuChis
    {
        #region Phiếu thu chi tiền

        /// <summary>
        /// Xóa phiếu chi
        /// </summary>
        public static void DeletePhieuChi(string ID1, string ID2, System.Action onOk = null)
        {
            // hỏi trước khi xóa
            if (Msg.Question("Bạn có chác muốn xoá: " + ID1 + " ?") != DialogResult.Yes)
            {
                return;
            }
            // The first lambda holds every write; the second shows Msg.DeleteError when it throws;
            // the third runs when the work completes without error, showing the confirmation and
            // only then invoking onOk, so a caller's refresh sees the finished delete.
            Db.ExecTran(db =>
            {
                // Child rows are flagged with Huy = 1 rather than removed, and the ThuChi = 'Chi'
                // filter leaves receipt rows with the same ID1 untouched.
                db.ExecNonQuery("Update S05T_ThuChiTien_CN set Huy = 1 where ID1=@ID1 and ThuChi = 'Chi'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_TM set Huy = 1 where ID1=@ID1 and ThuChi = 'Chi'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_KH set Huy = 1 where ID1=@ID1 and ThuChi = 'Chi'", "@ID1", SqlDbType.NVarChar, ID1);
                // Only the header records when and by whom it was cancelled; the time is passed as
                // text produced by DateUtils.SqlValueTime.
                db.ExecNonQuery(@"Update S05T_ThuChiTien set Huy = 1,NgayHuy = @NgayHuy,UserHuy = @UserHuy where ID1=@ID1 and ThuChi = 'Chi'", "@ID1", SqlDbType.NVarChar, ID1, "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(System.DateTime.Now), "@UserHuy", SqlDbType.NVarChar, CurrentUser.User);
                db.ExecNonQuery("DELETE dbo.S10T_SoTongHop WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery(" UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                // The invoices it paid have their payable worked out again without it, as after a save.
                Pos_MuaHang.PosMuaHangs.UpdateCongNoPhaiTra_HDM(db, db.FetchTable("SELECT MaHD FROM S05T_ThuChiTien_CN where ID1=@ID1 and ThuChi = 'Chi'", "@ID1", SqlDbType.NVarChar, ID1).AsEnumerable().Select(r => Fields.ToText(r[0])));
                // Dispatch comes last in the work lambda, after every table write and the debt
                // recalculation have run.
                FormEntity.DispatchDelete(EntityTableType.S05T_ThuChiTien, ID1);
            }, ex => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                onOk?.Invoke();
            });
        }
        /// <summary>
        /// Deletes a receipt only when three checks pass in order: a deposit receipt tied to an
        /// order must still have unpaid debt, the receipt must not be offset against an invoice,
        /// and the user must confirm with ID2 shown.
        /// </summary>
        public static void DeletePhieuThu(string ID1, string ID2, System.Action onOk = null)
        {
            // An empty ID2Ref means the receipt is not tied to an order, so the deposit check is
            // skipped entirely.
            PairID soPhieuVaHD = GetDonHangOfPhieuThu(ID1);
            // bắt buộc còn mã phiếu + mã đơn hàng thăm tiền cọc
            if (!string.IsNullOrEmpty(soPhieuVaHD.ID2))
            {
                // mã phiếu tiền cọc
                bool choSua = ChoSuaPTTienCocDonHang(ID1, soPhieuVaHD.ID1);
                if (!choSua)
                {
                    Msg.Warning("Đã thanh toán hết nợ cho đơn hàng này, không được phép xóa phiếu thu");
                    return;
                }
            }
            // Runs before the confirmation so the user is never asked about a delete that would
            // then be refused.
            PairID cotrTh = CheckPhieuThuCanTru(ID1);
            if (!string.IsNullOrEmpty(cotrTh.ID2))
            {
                Msg.Warning("Phiếu thu đã được cấn trừ cho mã hóa đơn " + cotrTh.ID2 + " bạn vui lòng nhấn hủy cần trừ trước rồi mới xóa được ");
                return;
            }
            DialogResult option = Msg.ConfirmDelete(ID2);
            if (option != DialogResult.Yes)
            {
                return;
            }
            Db.ExecTran(db =>
            {
                // Same sequence as the payment delete, but filtered to ThuChi = 'Thu' so payment
                // rows sharing the ID1 stay untouched.
                db.ExecNonQuery("Update S05T_ThuChiTien_CN set Huy = 1 where ID1=@ID1 and ThuChi = 'Thu'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_TM set Huy = 1 where ID1=@ID1 and ThuChi = 'Thu'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S05T_ThuChiTien_KH set Huy = 1 where ID1=@ID1 and ThuChi = 'Thu'", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery(@"Update S05T_ThuChiTien set Huy = 1,NgayHuy = @NgayHuy,UserHuy = @UserHuy where ID1=@ID1 and ThuChi = 'Thu'", "@ID1", SqlDbType.NVarChar, ID1, "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(System.DateTime.Now), "@UserHuy", SqlDbType.NVarChar, CurrentUser.User);
                db.ExecNonQuery("DELETE dbo.S10T_SoTongHop WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery(" UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                // The invoices it settled have their receivable worked out again without it (reset when
                // nothing is left paid), as after a return's delete.
                Pos_BanHang.PosBanHangs.UpdateCongNoPhaiThu_HDS(db, db.FetchTable("SELECT MaHD FROM S05T_ThuChiTien_CN where ID1=@ID1 and ThuChi = 'Thu'", "@ID1", SqlDbType.NVarChar, ID1).AsEnumerable().Select(r => Fields.ToText(r[0])));
                // As with payments, dispatch follows the receivable recalculation so it is the
                // final step of the work.
                FormEntity.DispatchDelete(EntityTableType.S05T_ThuChiTien, ID1);
            }, ex => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                onOk?.Invoke();
            });
        }
        /// <summary>
        /// Looks only at live vouchers (Huy 0 or null); when none matches, both fields stay null,
        /// which callers test with IsNullOrEmpty.
        /// </summary>
        public static PairID GetDonHangOfPhieuThu(string ID1)
        {
            DataTable dt = Db.QueryReturnTable("SELECT top 1 ID1Ref,ID2Ref FROM S05T_ThuChiTien where ID1 = @ID1 and ISNULL(Huy,0) = 0", "@ID1", SqlDbType.NVarChar, ID1);
            PairID r = new PairID();
            if (dt.Rows.Count > 0)
            {
                r.ID1 = CoreCols.GetString(Cols.ID1Ref, dt.Rows[0]);
                r.ID2 = CoreCols.GetString(Cols.ID2Ref, dt.Rows[0]);
            }
            return r;
        }
        /// <summary>
        ///  Kiểm tra xem phiếu thu phải không nếu ID2 có thì là đã đưc cấn trừ
        /// </summary>
        public static PairID CheckPhieuThuCanTru(string ID1)
        {
            // A receipt counts as offset when a live _CN row names it in Field2; that row's MaHD
            // is the invoice shown in the refusal message.
            DataTable dt = Db.QueryReturnTable("SELECT top 1 ID1,MaHD FROM S05T_ThuChiTien_CN where Field2 = @ID1 and ISNULL(Huy,0) = 0", "@ID1", SqlDbType.NVarChar, ID1);
            PairID r = new PairID();
            if (dt.Rows.Count > 0)
            {
                r.ID1 = CoreCols.GetString("ID1", dt.Rows[0]);
                r.ID2 = CoreCols.GetString("MaHD", dt.Rows[0]);
            }
            return r;
        }
        /// <summary>
        ///  Tìm mã phiếu và mã đơn hang nếu có
        /// </summary>
        public static PairID GetPhieuThuOfDonHang(string ID1)
        {
            // Reverse of GetDonHangOfPhieuThu: finds the live voucher whose ID1Ref points at the
            // given order and returns its own ID1 and ID2.
            DataTable dt = Db.QueryReturnTable("SELECT top 1 ID1,ID2 FROM S05T_ThuChiTien where ID1Ref = @ID1 and ISNULL(Huy,0) = 0", "@ID1", SqlDbType.NVarChar, ID1);
            PairID r = new PairID();
            if (dt.Rows.Count > 0)
            {
                r.ID1 = CoreCols.GetString(Cols.ID1, dt.Rows[0]);
                r.ID2 = CoreCols.GetString(Cols.ID2, dt.Rows[0]);
            }
            return r;
        }

        /// <summary>
        /// Hình thức thanh toán lưu trên phiếu ID1; khi chưa có phiếu (ID1 rỗng hoặc không tìm
        /// thấy) thì trả hinhThuc truyền vào.
        /// </summary>
        public static string GetHTTTForID1(string hinhThuc, string ID1)
        {
            // With no voucher yet, the caller's choice is returned unchanged.
            if (string.IsNullOrEmpty(ID1)) return hinhThuc;
            // This query has no Huy filter, so a cancelled voucher's stored HinhThuc is returned
            // as well.
            DataTable dt = Db.QueryReturnTable("SELECT top 1 HinhThuc FROM S05T_ThuChiTien where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, ID1);
            return dt.Rows.Count > 0 ? CoreCols.GetString("HinhThuc", dt.Rows[0]) : hinhThuc;
        }

        public static bool PhieuThuDaCanTru(string ID1)
        {
            // Rows in _CTDC with TrangThai = 0 are active offsets; a count of one or more makes
            // the receipt offset.
            object val = Db.QueryScalar("SELECT count(*)  FROM dbo.S05T_ThuChiTien_CTDC WHERE TrangThai = 0 AND ID1PT = @ID1", "@ID1", SqlDbType.NVarChar, ID1);
            return (Fields.ToLong(val) >= 1);
        }

        public static string GetPhieuThuCanTruHDS(string ID1)
        {
            // Gives the receipt offset against invoice ID1, preferring its ID2PT and falling back
            // to ID1PT when ID2PT is null; "" is the fallback text when no row comes back.
            return Fields.ToText(Db.QueryScalar("SELECT TOP(1) ISNULL(ID2PT,ID1PT) AS SoPhieu FROM dbo.S05T_ThuChiTien_CTDC WHERE TrangThai = 0 AND ID1HD = @ID1  ", "@ID1", SqlDbType.NVarChar, ID1), "");
        }

        public static bool HuyCanTru(string ID1)
        {
            try
            {
                // The stored procedure does the undo work; this method shows the success or
                // failure message itself and returns the outcome for the caller to branch on.
                Db.ProcNonQuery("S05S_HuyCanTruCongNo", "@ID1PT", SqlDbType.NVarChar, ID1, "@User", SqlDbType.NVarChar, CurrentUser.EmpID, "@lang", SqlDbType.NVarChar, CurrentUser.Language);
                Msg.Info("Hủy cấn trừ thành công.");
                return true;
            }
            catch (System.Exception ex)
            {
                Msg.Error("Hủy cấn trừ không thành công." + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Counts debt rows that link this receipt to the order and are marked HetNo = 1; a count
        /// of 0 returns true (editing allowed), while a count of 1 or more returns false.
        /// </summary>
        public static bool ChoSuaPTTienCocDonHang(string id1PhieuTu, string id1DonHang)
        {
            //nếu đã trả hết tiền thì không cho sửa nữa
            string sql = "SELECT count(*) FROM dbo.S10T_CongNoCT_PhaiThu where ID1 = @ID1PT and ID1Ref = @ID1DH and HetNo = 1";
            object val = Db.QueryScalar(sql, "@ID1PT", SqlDbType.NVarChar, id1PhieuTu, "@ID1DH", SqlDbType.NVarChar, id1DonHang);
            return (Fields.ToLong(val) <= 0);
        }

        public static string getHDSDaCanTru(string id1PhieuTu)
        {
            // Reverse of GetPhieuThuCanTruHDS: gives the invoice a receipt is offset against,
            // preferring ID2HD over ID1HD, or "" when none.
            string sql = "SELECT TOP(1) ISNULL(ID2HD,ID1HD) AS ID2 FROM dbo.S05T_ThuChiTien_CTDC WHERE TrangThai = 0 AND ID1PT = @ID1PT";
            return Fields.ToText(Db.QueryScalar(sql, "@ID1PT", SqlDbType.NVarChar, id1PhieuTu), "");
        }

        #endregion

        #region Hàng hóa se agrid


        /// <summary>
        /// Overload that takes the customer from the combo box's SelectedValue.
        /// </summary>
        public static void TaoPTTienMat_Click(IGridData g, SydaraComboBox cboMaKH) => TaoPTTienMat_Click(g, cboMaKH.SelectedValue);

        /// <summary>maKH: khách hàng của hóa đơn HDBH (bộ lọc MaKH của báo cáo).</summary>
        public static void TaoPTTienMat_Click(IGridData g, string maKH)
        {
            string SoPhieuNhap = CoreCols.GetString("SoPhieuNhap", g);
            string loaiCT = CoreCols.GetString("LoaiCT", g);
            // HDBH rows take the customer from the report filter and the document number from
            // SoCT; any other row needs SoPhieuNhap and uses the row's own MaKH, warning and
            // opening nothing when SoPhieuNhap is empty.
            if (CoreCols.Is("HDBH", loaiCT))
            {
                string MaKH = maKH;
                string SoCT = CoreCols.GetString("SoCT", g);
                var f = S05F_PhieuThuTien_TCN.FromHDSiThuTM(MaKH, SoCT);
                TalriRo.MainUI.OpenForm(f);
            }
            else
            {
                if (string.IsNullOrEmpty(SoPhieuNhap))
                {
                    Msg.Warning("Vui lòng chọn chứng từ để thu tiền");
                }
                else
                {
                    string MaKH = CoreCols.GetString("MaKH", g);
                    var f = S05F_PhieuThuTien_TCN.FromHDSiThuTM(MaKH, SoPhieuNhap);
                    TalriRo.MainUI.OpenForm(f);
                }
            }
        }
        /// <summary>
        /// Bank-transfer counterpart of TaoPTTienMat_Click, with the same branching but built
        /// through FromHDSiThuNH.
        /// </summary>
        public static void TaoPTNganHang_Click(IGridData g, SydaraComboBox cboMaKH) => TaoPTNganHang_Click(g, cboMaKH.SelectedValue);

        /// <summary>maKH: khách hàng của hóa đơn HDBH (bộ lọc MaKH của báo cáo).</summary>
        public static void TaoPTNganHang_Click(IGridData g, string maKH)
        {
            string SoPhieuNhap = CoreCols.GetString("SoPhieuNhap", g);
            string loaiCT = CoreCols.GetString("LoaiCT", g);
            // Same HDBH split as the cash version: filter customer plus SoCT here, row customer
            // plus SoPhieuNhap otherwise.
            if (CoreCols.Is("HDBH", loaiCT))
            {
                string MaKH = maKH;
                string SoCT = CoreCols.GetString("SoCT", g);
                var f = S05F_PhieuThuTien_TCN.FromHDSiThuNH(MaKH, SoCT);
                TalriRo.MainUI.OpenForm(f);
            }
            else
            {
                if (string.IsNullOrEmpty(SoPhieuNhap))
                {
                    Msg.Warning("Vui lòng chọn chứng từ để thu tiền");
                }
                else
                {
                    string MaKH = CoreCols.GetString("MaKH", g);
                    var f = S05F_PhieuThuTien_TCN.FromHDSiThuNH(MaKH, SoPhieuNhap);
                    TalriRo.MainUI.OpenForm(f);
                }
            }
        }

        #endregion
    }
    /// <summary>
    /// Holds the two identifiers a lookup returns; both stay null when the lookup finds no row.
    /// </summary>
    public class PairID
    {
        public string ID1 { get; set; }
        public string ID2 { get; set; }
    }



}
