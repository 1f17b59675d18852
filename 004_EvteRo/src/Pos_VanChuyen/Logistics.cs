/*
 * Soft-deletes transport records (routes, vehicles, price tables, shipping orders, dispatch
 * orders, settlements, repair slips) by setting Huy = 1 on their header and detail rows rather
 * than removing them. Each delete method first asks the user to confirm. It then runs its updates
 * as one Db.ExecTran unit of work, whose third callback shows the success message and invokes the
 * optional onOk. The remaining static methods pass the current user's language and other
 * parameters to stored procedures for fuel norms, costs, posting and lookups, and two overloads
 * check voucher form input.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.Pos_VanChuyen
{


    public class Logistics
    {

        /// <summary>
        /// Shared by every method; only DeleteTuyenGH's error handler and GhiSo_QTVC write to it.
        /// </summary>
        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        #region Quản lý tuyến vận chuyển
        /// <summary>
        /// Cancels a delivery route by flagging both its header and its item rows. A failure here
        /// is only logged and nothing is shown to the user, unlike the other delete methods, which
        /// report through Msg.DeleteError.
        /// </summary>
        public static void DeleteTuyenGH(string MaTuyenGH, Action onOk = null)
        {

            // Only an explicit Yes continues; No or closing the dialog returns before any database
            // work.
            if (Msg.Question("Bạn có chắc muốn xoá: "+MaTuyenGH+" ?") != DialogResult.Yes) return;

            Db.ExecTran(
                db =>
                {
                    // Both updates run inside the same ExecTran body, so the header and its items
                    // are flagged together.
                    db.ExecNonQuery("Update LG_TuyenGH_INFO set Huy = 1 where MaTuyenGH=@MaTuyenGH", "@MaTuyenGH", SqlDbType.NVarChar, MaTuyenGH);
                    db.ExecNonQuery("Update LG_TuyenGH_ITEM set Huy = 1 where MaTuyenGH=@MaTuyenGH", "@MaTuyenGH", SqlDbType.NVarChar, MaTuyenGH);
                },
               ex => log.Error("DeleteTuyenGH error {0}", ex.Message, ex),
               () =>
               {
                   Msg.DeleteOk();
                   onOk?.Invoke();
               }
           );

        }
        #endregion


        #region Quản lý xe và tài xế

        /// <summary>
        /// Cancels a vehicle together with its fuel-norm rows and its document rows, all matched on
        /// the same MaXe.
        /// </summary>
        public static void DeleteDauXe(string MaXe, Action onOk = null)
        {

            if (Msg.Question("Bạn có chắc muốn xoá: " + MaXe + " ?") != DialogResult.Yes) return;

            Db.ExecTran(
                db =>
                {
                    db.ExecNonQuery("Update S00T_DauXe set Huy = 1 where MaXe=@MaXe", "@MaXe", SqlDbType.NVarChar, MaXe);
                    db.ExecNonQuery("Update S00T_DauXe_DMDau set Huy = 1 where MaXe=@MaXe", "@MaXe", SqlDbType.NVarChar, MaXe);
                    db.ExecNonQuery("Update S00T_DauXe_GiayTo set Huy = 1 where MaXe=@MaXe", "@MaXe", SqlDbType.NVarChar, MaXe);
                },
               ex => Msg.DeleteError(ex),
               () =>
               {
                   Msg.DeleteOk();
                   onOk?.Invoke();
               }
           );

        }

        #endregion

        #region Nhập giá vận chuyển
        /// <summary>
        /// A transport price table is stored as a row of S00T_SalesPolicies whose PolicyID equals
        /// MaBG, so only that one table is flagged.
        /// </summary>
        public static void DeleteBangGiaVC(string MaBG, Action onOk = null)
        {

            if (Msg.Question("Bạn có chắc muốn xoá: " + MaBG + " ?") != DialogResult.Yes) return;

            Db.ExecTran(
                db =>
                {
                    db.ExecNonQuery("Update S00T_SalesPolicies set Huy = 1 where PolicyID=@PolicyID", "@PolicyID", SqlDbType.NVarChar, MaBG);
                },
               ex => Msg.DeleteError(ex),
               () =>
               {
                   Msg.DeleteOk();
                   onOk?.Invoke();
               }
           );
        }
        #endregion

        #region Đơn hàng vận chuyển

        public static void DeleteDonHangVC(string ID1, string ID2, Action onOk = null)
        {
            // The test is == No rather than != Yes, so any other dialog result, such as Cancel,
            // still proceeds to the dispatch-order check.
            if (Msg.ConfirmDelete(ID2) == DialogResult.No) return;

            // Reads the ID2 column from the joined dispatch-order item and header tables for ID1;
            // a non-empty result blocks the delete and is shown to the user.
            string so = DataUtil.getDataColFrmID1("LG_LenhDieuXe_ITEM a INNER JOIN dbo.LG_LenhDieuXe_INFO b ON a.ID1 = b.ID1", "ID2", ID1);

            // A null or empty lookup result means no dispatch order was found, so the order's
            // header and items are flagged.
            if (!string.IsNullOrEmpty(so))
            {
                Msg.Warning($"Đã tạo lệnh điều xe cho đơn hàng này, không được phép xóa. Số lệnh đx: {so}");
            }
            else
                Db.ExecTran(
                   db =>
                   {
                       db.ExecNonQuery("Update LG_DonHangVC_INFO set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                       db.ExecNonQuery("Update LG_DonHangVC_ITEM set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                   },
                    ex => Msg.DeleteError(ex),
                    () =>
                    {
                        Msg.DeleteOk();
                        onOk?.Invoke();
                    }
                );
        }
        #endregion

        #region Lệnh điều xe

        /// <summary>
        /// Cancels the dispatch order's header and items. Nothing checks for settlements built on
        /// it first, unlike the shipping-order delete.
        /// </summary>
        public static void DeleteLenhDieuXe(string ID1, string ID2, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2) == DialogResult.No) return;

            Db.ExecTran(
               db =>
               {
                   db.ExecNonQuery("Update LG_LenhDieuXe_INFO set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                   db.ExecNonQuery("Update LG_LenhDieuXe_ITEM set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
               },
                ex => Msg.DeleteError(ex),
                () =>
                {
                    Msg.DeleteOk();
                    onOk?.Invoke();
                }
            );


        }
        #endregion

        #region Quyết toán vận chuyển

        /// <summary>
        /// A settlement has three flagged tables: header, items and the cost lines in
        /// LG_QuyetToanVC_CPHI.
        /// </summary>
        public static void DeleteQuyetToanVC(string ID1, string ID2, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2) == DialogResult.No) return;

            Db.ExecTran(
               db =>
               {
                   db.ExecNonQuery("Update LG_QuyetToanVC_INFO set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                   db.ExecNonQuery("Update LG_QuyetToanVC_ITEM set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                   db.ExecNonQuery("Update LG_QuyetToanVC_CPHI set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
               },
                ex => Msg.DeleteError(ex),
                () =>
                {
                    Msg.DeleteOk();
                    onOk?.Invoke();
                }
            );
        }


        /// <summary>
        /// Repair slips live in the purchase-invoice tables S03T_HoaDonMua_INFO and _ITEM.
        /// </summary>
        public static void DeletePhieuSuaChua(string ID1, string ID2, Action onOk = null)
        {


            // This one proceeds only on Yes, whereas the sibling methods that use ConfirmDelete
            // proceed on anything but No.
            if (Msg.ConfirmDelete(ID2) == DialogResult.Yes)
                Db.ExecTran(
                   db =>
                   {
                       db.ExecNonQuery("Update S03T_HoaDonMua_INFO set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                       db.ExecNonQuery("Update S03T_HoaDonMua_ITEM set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                   },
                    ex => Msg.DeleteError(ex),
                    () =>
                    {
                        Msg.DeleteOk();
                        onOk?.Invoke();
                    }
                );
        }
        #endregion


        #region Chung


        /// <summary>
        /// Runs LG_TinhDinhMucDau in a transaction with the current user and language. Errors
        /// surface through the delete-error message, and success shows a generic info message.
        /// </summary>
        public static void TinhDinhMucDau(string ID1, string DoiTuong)
        {

            // IsNullOrWhiteSpace also covers null and "", so a value like "   " counts as missing
            // and the method returns without calling the procedure.
            bool notHaveID1 = string.IsNullOrEmpty(ID1) || string.IsNullOrWhiteSpace(ID1);
            bool notDoiTuong = string.IsNullOrEmpty(DoiTuong) || string.IsNullOrWhiteSpace(DoiTuong);

            if (notHaveID1 || notDoiTuong) return;

            Db.ExecTran(
                   db =>
                   {
                       db.ExecProc_NonQuery("LG_TinhDinhMucDau",
                       "@ID1", SqlDbType.NVarChar, ID1,
                       "@DoiTuongTinh",  SqlDbType.NVarChar, DoiTuong,
                       "@UserID",  SqlDbType.NVarChar, CurrentUser.User,
                       "@lang",  SqlDbType.NVarChar, CurrentUser.Language
                       );
                   },
                    ex => Msg.DeleteError(ex),
                    () =>
                    {
                        Msg.Info("Xử lý thành công");
                    }
                );

        }

        public static DataTable GetChiPhi_MDTuyenGiaoHang(string MaTuyenGiao, double TienDau = 0)
        {
            return Db.FetchTable("LG_GetChiPhi_QTVC",
                "@MaTuyenGH", SqlDbType.NVarChar,  MaTuyenGiao,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                "@TienDau", SqlDbType.Float, TienDau,
                 "@type", SqlDbType.NVarChar, "0"

                );
        }

        public static void UpdateSoKMLuyKe()
        {

            // Totals are recomputed from every non-cancelled dispatch order in LG_LenhDieuXe_INFO on each run,
            // so running it twice gives the same result; vehicles with no dispatch orders are not
            // touched by the inner join and keep their previous values.
            string sql = @";WITH cte_SoKM AS 
                    (
                    SELECT SoXe,SUM(TongKM) AS TongKM, COUNT(ID1) AS SoChuyen FROM dbo.LG_LenhDieuXe_INFO with(nolock)
                    WHERE ISNULL(Huy, 0) = 0
                    GROUP BY SoXe
                    )
                    UPDATE a
                    SET a.SoKMLuyKe = b.TongKM,a.SoChuyenLuyKe = b.SoChuyen
                    FROM S00T_DauXe a INNER JOIN cte_SoKM b ON a.MaXe = b.SoXe
                ";
            // Runs outside ExecTran and without a confirmation prompt; if it throws, the success
            // message below is not shown.
            Db.ExecNonQuery(sql);

            Msg.Info("Cập nhật thành công");
        }
        /// <summary>
        /// Calls sys_GhiSo_QTVC and discards the returned table. Judging by the log texts, LoaiGS 0
        /// posts the settlement and any other value restores it. The int is sent as an NVarChar
        /// parameter.
        /// </summary>
        public static void GhiSo_QTVC(string ID1, int LoaiGS = 0)
        {

            Db.FetchTable("sys_GhiSo_QTVC",
                "@ID1", SqlDbType.NVarChar, ID1,
                "@LoaiGS", SqlDbType.NVarChar, LoaiGS
                );

            // The success log line is written whenever the procedure call returns without
            // throwing.
            if (LoaiGS == 0)
            {
               log.Info( "[{0}] Ghi sổ thành công", ID1);
            }
            else
            {
                log.Info("[{0}] Khôi phục sổ thành công", ID1);
            }

        }

        /// <summary>
        /// Converts dtb into name/value pairs with DataUtil.BuildParams, then forwards the route,
        /// the customer and the four amounts together with the vehicle and crew to
        /// LG_GetChiPhi_QTVC.
        /// </summary>
        public static DataTable GetDSChiPhi_QTVC(DataTable dtb, string ID1, string ID1LDX, string SoXe, bool XeNgoai, string NhaXe, string TaiXe, string PhuXe)
        {
            Dictionary<string, string> bld = DataUtil.BuildParams(dtb);

            // Each of these six keys must be present, since the Dictionary indexer throws
            // KeyNotFoundException for a missing key. The amounts stay strings and are sent as
            // NVarChar.
            string MaKH = bld["MaKH"];
            string MaTuyenGH = bld["MaTuyenGH"];
            string TienVC = bld["ThanhTien"];
            string TienXN = bld["ThanhTienXN"];
            string TienTX = bld["ThanhTienTX"];
            string TienPX = bld["ThanhTienPX"];

            return Db.FetchTable("LG_GetChiPhi_QTVC",
                    "@MaKH", SqlDbType.NVarChar, MaKH,
                    "@MaTuyenGH", SqlDbType.NVarChar, MaTuyenGH,
                    "@TienVC", SqlDbType.NVarChar, TienVC,
                    "@TienXN", SqlDbType.NVarChar, TienXN,
                    "@TienTX", SqlDbType.NVarChar, TienTX,
                    "@TienPX", SqlDbType.NVarChar, TienPX,
                    "@TaiXe", SqlDbType.NVarChar, TaiXe,
                    "@PhuXe", SqlDbType.NVarChar, PhuXe,
                    "@NhaXe", SqlDbType.NVarChar, NhaXe,
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@IDLDX", SqlDbType.NVarChar, ID1LDX,
                    "@SoXe", SqlDbType.NVarChar, SoXe,
                    "@XeNgoai", SqlDbType.Bit, XeNgoai,
                    "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                     "@type", SqlDbType.NVarChar, "0"

                    );
        }

        /// <summary>
        /// Both dates are converted with DateUtils.SqlValue and sent as NVarChar rather than as
        /// date parameters.
        /// </summary>
        public static DataTable LG_GetLDX_FDHVC(DateTime TuNgay, DateTime DenNgay, string MaKH, string NVKD, string ID1, string Type)
        {
            return Db.FetchTable("LG_GetLDX_FDHVC",
                "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(TuNgay),
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay),
                "@MaKH", SqlDbType.NVarChar, MaKH,
                "@NVKD", SqlDbType.NVarChar, NVKD,
                "@ID1", SqlDbType.NVarChar, ID1,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                "@Type", SqlDbType.NVarChar, Type
                );
        }

        /// <summary>
        /// TOP(1) with no ORDER BY returns at most one row; if LG_Param holds several, which one
        /// comes back is not fixed.
        /// </summary>
        public static DataTable LG_GetParam()
        {
            return Db.FetchTable("SELECT TOP(1) * FROM dbo.LG_Param");
        }


        /// <summary>
        /// Takes the same parameter set as LG_GetLDX_FDHVC, but queries LG_GetQTVC_FLDX.
        /// </summary>
        public static DataTable LG_GetQTVC_FLDX(DateTime TuNgay, DateTime DenNgay, string MaKH, string NVKD, string ID1, string Type)
        {
            return Db.FetchTable("LG_GetQTVC_FLDX",
                "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(TuNgay),
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay),
                "@MaKH", SqlDbType.NVarChar, MaKH,
                "@NVKD", SqlDbType.NVarChar, NVKD,
                "@ID1", SqlDbType.NVarChar, ID1,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                "@Type", SqlDbType.NVarChar, Type
                );
        }



        /// <summary>
        /// Collects every failed check into one message string; an empty return means the form
        /// passed. Only the code box, item grid and posting date are examined.
        /// </summary>
        public static string CheckBeforeSave(SydaraTextBox txtID2, SydaraComboBox cboMaKH, 
            SydaraComboBox cboMaKho, DataTable dtItem, DateEditor dtpNgayHT, SydaraComboBox cboMaBG, string LoaiCT ="")
        {

            string notify = "";
            // Focus goes to the customer combo by default and moves to the date editor only when
            // the date is empty. Focus() is called whether or not any check failed.
            Control ctr = cboMaKH;

            // kiểm tra mã phiếu
            if (txtID2.IsEmpty)
            {
                notify += "Chưa nhập mã phiếu.\r\n";
            }
            string mail = "";

            // IsValidNhapMa fills mail with the reason text, which is appended after "Mã phiếu ".
            // An empty code can therefore add both this message and the one above.
            if (!txtID2.IsValidNhapMa(ref mail))
            {
                notify += "Mã phiếu " + mail + "\r\n";
            }


            if (dtItem.Rows.Count <= 0)
            {
                // No line break is appended, so when both apply this text runs directly into the
                // posting-date message.
                notify += "Lưới dữ liệu không có chi tiết.";
            }

            if (dtpNgayHT.IsEmpty)
            {
                notify += "Ngày HT không được để trống.";
                ctr = dtpNgayHT;
            }

            ctr.Focus();

            return notify;

        }

        /// <summary>
        /// The same checks for a voucher whose code box is a TextEditor.
        /// </summary>
        public static string CheckBeforeSave(TextEditor txtID2, SydaraComboBox cboMaKH,
            SydaraComboBox cboMaKho, DataTable dtItem, DateEditor dtpNgayHT, SydaraComboBox cboMaBG, string LoaiCT = "")
        {
            string notify = "";
            Control ctr = cboMaKH;
            // The only difference from the first overload is that emptiness is tested with
            // IsMissingID2 instead of IsEmpty.
            if (txtID2.IsMissingID2)
                notify += "Chưa nhập mã phiếu.\r\n";
            string mail = "";
            if (!txtID2.IsValidNhapMa(ref mail))
                notify += "Mã phiếu " + mail + "\r\n";
            if (dtItem.Rows.Count <= 0)
                notify += "Lưới dữ liệu không có chi tiết.";
            if (dtpNgayHT.IsEmpty)
            {
                notify += "Ngày HT không được để trống.";
                ctr = dtpNgayHT;
            }
            ctr.Focus();
            return notify;
        }



        /// <summary>
        /// Opens its own DbExecutor, which the using block disposes after the table from
        /// LG_GetCodeName_LDX is returned.
        /// </summary>
        public static DataTable GetCodeName_LenhDieuXe() {
		
		   using (DbExecutor db = new DbExecutor()){
		
			   return db.ExecQuery_ReturnTable("LG_GetCodeName_LDX");
		   }
	    }




        #endregion




    }
}
