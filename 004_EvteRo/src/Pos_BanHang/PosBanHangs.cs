/*
 * Static helpers for the POS sales screens: checking a sales form before it is saved, looking up
 * prices, payments and linked vouchers, checking customer debt limits, and deleting or posting
 * vouchers in bulk. The bulk operations take a ';'-separated ID1 list plus an ID2 list that is
 * shown once in the delete confirmation. Each ID1 is then checked for blocking references, deleted
 * through DataUtil.DeleteVoucher with its INFO/ITEM table pair, and announced with
 * FormEntity.DispatchDelete. Deleting a customer return recomputes the receivable of the invoices
 * it referenced, inside a transaction, after the delete succeeds. Posting goes through sys_GhiSo
 * and is gated by ThamSoHeThong.GhiSoStore.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.BanHang.BanLeV2;
using EvteRo.Pos_ThuChi;
using NLog;

namespace EvteRo.Pos_BanHang
{
    public sealed class PosBanHangs
    {
        /// <summary>
        /// For each item row of a return voucher, takes ID1Ref, or MaHDBan when ID1Ref is empty;
        /// NULLIF turns '' into NULL so COALESCE can fall back. A row whose result is NULL or ''
        /// fails the WHERE test and is dropped. Both GetHoaDonIDsOfTraHangKH overloads share this
        /// text, so they return the same IDs.
        /// </summary>
        private const string SqlHoaDonIDsOfTraHangKH = "SELECT DISTINCT COALESCE(NULLIF(ID1Ref,''), MaHDBan) FROM dbo.S04T_PhieuTraHangKH_ITEM\r\n              WHERE ID1 = @ID1 AND COALESCE(NULLIF(ID1Ref,''), MaHDBan) <> ''";

        /// <summary>
        /// Read from PrineVo.CurrentUser on every access, so it follows the currently signed-in
        /// user.
        /// </summary>
        private static string lg => PrineVo.CurrentUser.Language;

        private static string user => PrineVo.CurrentUser.User;

        /// <summary>
        /// Returns all problems found as one string, and an empty string means the form may be
        /// saved. Header checks add to the message; the row loop returns at the first bad row.
        /// </summary>
        public static string CheckBeforeSave(Control txtID2, SydaraComboBox cboMaKH,
            SydaraComboBox cboMaKho, DataTable dtItem, DateEditor dtpNgayHT, SydaraComboBox cboMaBG, string LoaiCT = "")
        {
            string status = "";
            // Starts on the customer box. Each failing header check below overwrites it, so the
            // last failing header field gets focus.
            Control control = cboMaKH;
            // Only a TextEditor adds its own save validation; any other Control adds nothing.
            TextEditor logerrorAdd = txtID2 as TextEditor;
            if (logerrorAdd != null)
            {
                status += logerrorAdd.ValidateOnSave();
            }
            else
            {
                TextEditor logerrorEdit = txtID2 as TextEditor;
                if (logerrorEdit != null)
                {
                    status += logerrorEdit.ValidateOnSave();
                }
            }

            // A box with typed text that matches no row has a null SelectedRow, so it counts as
            // not chosen.
            if (cboMaKH.IsEmpty || cboMaKH.SelectedRow == null)
            {
                status += "Chưa chọn người mua (khách hàng).\r\n";
                control = cboMaKH;
            }

            if (cboMaKho.IsEmpty)
            {
                status += "Chưa chọn kho hàng.\r\n";
                control = cboMaKho;
            }

            if (dtItem.Rows.Count <= 0)
            {
                status += "Lưới dữ liệu không có chi tiết.";
            }

            // Callers without a posting-date field pass null and skip this check.
            if (dtpNgayHT != null && dtpNgayHT.IsEmpty)
            {
                status += "Ngày HT không được để trống.";
                control = dtpNgayHT;
            }

            // A price list is required only for the HoaDonSi voucher type.
            if (cboMaBG.IsEmpty && VCTypes.HoaDonSi.Is(LoaiCT))
            {
                status += "Chưa chọn bảng giá bán.\r\n";
                control = cboMaBG;
            }

            foreach (DataRow row in dtItem.Rows)
            {
                // Rows for which CanAccess returns false are not validated.
                if (!row.CanAccess())
                {
                    continue;
                }

                // Sales orders may leave the warehouse empty per row. Every other type stops here,
                // keeping earlier messages and skipping the Focus call.
                if (string.IsNullOrEmpty(Fields.ToText(row["MaKho"], "")) && !VCTypes.DonHangBan.Is(LoaiCT))
                {
                    status += "Lưới dữ liệu chưa nhập kho hàng.";
                    return status;
                }

                if (string.IsNullOrEmpty(Fields.ToText(row["MaDVT"], "")))
                {
                    status = status + "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(row[TalriRo.Cols.MaHang], "");
                    return status;
                }

                // Cost price is required only on customer returns, and only while FIFO costing
                // (PosThietLap.TinhGiaVonFiFo) is on.
                if (VCTypes.KHTraHang.Is(LoaiCT) && string.IsNullOrEmpty(Fields.ToText(row[TalriRo.Cols.GiaVon], "")) && PosThietLap.TinhGiaVonFiFo)
                {
                    status += "Lưới dữ liệu chưa nhập giá vốn.";
                    return status;
                }
            }

            // Reached only when no row check returned early.
            control.Focus();

            return status;
        }

        /// <summary>
        /// Shows item lines from the customer's ten most recent invoices in a search dialog, or a
        /// warning when the customer has none.
        /// </summary>
        public static void Top10GiaoDichBan(Form form, string MaKH)
        {
            if (MaKH.IsNullOrEmpty())
            {
                Msg.Warning("Chưa chọn khách hàng");
                return;
            }
            // The CTE picks the ten newest non-cancelled headers (Huy NULL counts as 0), then
            // joins all their item rows. The dialog can therefore hold more than ten rows, one for
            // each item line. NOLOCK reads can include uncommitted data.
            string sql3 = ";WITH cte_info AS (SELECT TOP(10) ID1,ID2,NgayLap FROM dbo.S04T_HOADONBAN_INFO WITH(NOLOCK)\r\nWHERE MaKH = @MaKH AND ISNULL(Huy,0) = 0\r\nORDER BY NgayLap DESC\r\n)\r\nSELECT b.*,a.MaBienThe,a.TenHang2 AS TenHang, a.SoLuong,a.MaDVT,a.ThanhTien FROM dbo.S04T_HOADONBAN_ITEM a WITH(NOLOCK) INNER JOIN cte_info b ON (a.ID1 = b.ID1)\r\n";
            DataTable dataTable = Db.FetchTable(sql3, new object[]
            {
                "@MaKH",
                SqlDbType.NVarChar,
                MaKH
            });
            if (dataTable.Rows.Count > 0 && dataTable != null)
            {
                FormSearch formSearch = new FormSearch();
                formSearch.WithGrid("V04_LichSuBanHang.g").WithTable(dataTable).WithFilter("");
                TalriRo.MainUI.ShowDialog(formSearch);
                return;
            }
            Msg.Warning("không có dữ liệu đã bán");
        }

        public static double GetTongTienThu_HDS(string ID1)
        {
            double num;
            try
            {
                num = Fields.ToDouble(Db.QueryScalar("SELECT isnull(TienDaTra,0) FROM dbo.S10T_CongNoCT_PhaiThu WITH (NOLOCK) WHERE ID1 = @ID1", new object[]
                {
                    "@ID1",
                    SqlDbType.NVarChar,
                    ID1
                }), 0.0);
            }
            catch
            {
                num = 0.0;
            }

            return num;
        }

        /// <summary>
        /// Passing any column names replaces the default list rather than adding to it. Passing
        /// none totals the usual quantity and amount columns.
        /// </summary>
        public static void FormatSumTotal(IGridData g, params string[] colsum)
        {
            string[] posColsum = colsum;
            if (posColsum.Length == 0)
            {
                posColsum = new string[]
                {
                    "SoLuong",
                    "SoLuongM2",
                    "ThanhTien",
                    "TienVAT",
                    "SoLuongCW",
                    "DoDai",
                    "DoRong",
                    "TienHang",
                    "TienCK",
                    "TienCK2"
                };
            }

            // The totals appear as subtotals on these grid columns.
            g.WithSubTotalCols(posColsum);
        }

        public static DataTable GetDataHangHoaByBarCode(string MaHang, string lang, int Type)
        {
            // The executor is disposed when the table is returned.
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("GetDataHangHoaByBarCode", new object[]
                {
                    "@MaHang",
                    SqlDbType.NVarChar,
                    MaHang,
                    "@lang",
                    SqlDbType.NVarChar,
                    lang,
                    "@Type",
                    SqlDbType.Int,
                    Type
                });
            }
        }

        /// <summary>
        /// Gia1 for one item and unit in one price list. When no row matches it returns 0, so a
        /// missing price and a zero price look the same to callers.
        /// </summary>
        public static double LayDonGia_TheoBG(string MaHang, string MaDVT, string MaBG)
        {
            using (DbExecutor db = new DbExecutor())
            {
                string sql = "SELECT i.Gia1 FROM S00T_DMGiaBan_Item i WHERE i.MaBG=@MaBG AND i.MaHang=@MaHang AND i.MaDVT=@MaDVT";
                DataTable dataTable =
                    db.ExecQuery_ReturnTable(sql, new object[] { "@MaBG", SqlDbType.NVarChar, MaBG, "@MaHang", SqlDbType.NVarChar, MaHang, "@MaDVT", SqlDbType.NVarChar, MaDVT });
                if (dataTable.Rows.Count <= 0) return 0;
                return TalriRo.Fields.ToDouble(dataTable.Rows[0][0], 0d);
            }
        }

        /// <summary>
        /// Print data for a retail invoice from S04S_PrintHoaDonBanLe, with language and type
        /// passed through.
        /// </summary>
        public static DataTable GetDataPrintHoaDonBanLe(string ID1, string lang, int Type)
        {
            using (DbExecutor db = new DbExecutor())
            {
                string sql = "S04S_PrintHoaDonBanLe";
                return db.ExecProc_ReturnTable(sql,
                             new object[] { "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lang, "@Type", SqlDbType.Int, Type });
            }
        }

        /// <summary>
        /// Both VIP-card readers call a parameterless procedure and return its table unchanged.
        /// </summary>
        public static DataTable GetInfoTheVip()
        {
            using (DbExecutor db = new DbExecutor())
            {
                string proc = "S07S_GetInfo_TheVip";
                return db.ExecProc_ReturnTable(proc, new object[] { });
            }
        }

        public static DataTable LayThongTin_TheVip()
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S07S_LayThongTin_TheVip", new object[] { });
            }
        }

        /// <summary>
        /// Confirms once for the whole list. An empty ID1List stops here after the confirmation.
        /// Each invoice is checked on its own, so blocked invoices get their own warning and the
        /// rest are still deleted.
        /// </summary>
        public static void DeleteHDSi(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No)
            {
                return;
            }

            if (ID1List.Length < 1)
            {
                return;
            }

            List<string> ID1List2 = ID1List.Split(';').ToList<string>();
            using (List<string>.Enumerator enumerator = ID1List2.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    string ID1 = enumerator.Current;
                    // First blocker: a receipt recorded in the summary book whose SoPhieu is this
                    // invoice's ID1.
                    string PTRef = GetPTOfHDBS(ID1);
                    if (string.IsNullOrEmpty(PTRef))
                    {
                        // Second blocker: a receipt that offsets this invoice's debt.
                        string PTCanTruHDSRef = PosThuChis.GetPhieuThuCanTruHDS(ID1);
                        if (string.IsNullOrEmpty(PTCanTruHDSRef))
                        {
                            // Nếu khách hàng có chương trình tích điểm KM, phải hoàn điểm cho khách hàng
                            BanLeV2DoiDiem.HoanDiem(ID1, PosThietLap.XoaHDGoDiemTichLuy);
                            // Removes this invoice's entries from the goods book, the receivable
                            // detail, the summary book and the VIP card transactions before its
                            // header and items are deleted.
                            DataUtil.DeleteSoSach(ID1, new string[]
                            {
                                "S10T_SoHangHoa",
                                "S10T_CongNoCT_PhaiThu",
                                "S10T_SoTongHop",
                                "S07T_TheVip_GiaoDich"
                            });
                            // onOk is handed to the DeleteVoucher call of each invoice deleted
                            // here.
                            DataUtil.DeleteVoucher("S04T_HOADONBAN_INFO", "S04T_HOADONBAN_ITEM", ID1, onOk, null);
                            FormEntity.DispatchDelete(EntityTableType.S04T_HOADONBAN_INFO, ID1);
                           
                            // The deleted ID1 is queued on HoaDonSiGhiSoQueue after its delete has
                            // been dispatched.
                            HoaDonSiGhiSoQueue.Enqueue(ID1);
                         
                            continue;
                        }

                        Msg.Warning("Đã cần trừ công nợ vợi phiếu thu. Số phiếu thu: " + PTCanTruHDSRef + ",  không được phép chỉnh sửa ");
                        continue;
                    }

                    Msg.Warning("Đã tạo phiếu thu cho hóa đơn này, không được phép xóa. Số phiếu thu: " + PTRef);
                }
            }
        }

        /// <summary>
        /// Deletes each return voucher, then recomputes the receivable of every invoice that return
        /// pointed at. No reference checks are made before deleting.
        /// </summary>
        public static void DeleteTraHangKH(string ID1List, string ID2List, Action onOK = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var ids = ID1List.Split(';').ToList<string>();
            foreach (string ID1 in ids)
            {
                // Looked up before DeleteVoucher runs, because the lookup reads this return's item
                // rows.
                var hoaDonIDs = GetHoaDonIDsOfTraHangKH(ID1);
                DataUtil.DeleteVoucher("S04T_PhieuTraHangKH_INFO", "S04T_PhieuTraHangKH_ITEM", ID1,
                    () =>
                    {
                        try
                        {
                            // All affected invoices are recomputed in one transaction. A failure
                            // is logged and shown as a warning, and onOK still runs because the
                            // return itself is already deleted.
                            Db.ExecTran(db => UpdateCongNoPhaiThu_HDS(db, hoaDonIDs));
                        }
                        catch (Exception ex)
                        {
                            log.Error("Tính lại công nợ hóa đơn sau khi hủy phiếu trả hàng " + ID1 + ": " + ex);
                            Msg.Warning("Đã hủy phiếu trả hàng nhưng tính lại công nợ hóa đơn bị lỗi: " + ex.Message);
                        }
                        onOK?.Invoke();
                    }, null);

                // Runs outside the callback, so it is dispatched whether or not the recomputation
                // succeeded.
                FormEntity.DispatchDelete(EntityTableType.S04T_PhieuTraHangKH_INFO, ID1);
            }
        }

        /// <summary>
        /// Uses a fresh Db call, outside any caller transaction.
        /// </summary>
        public static List<string> GetHoaDonIDsOfTraHangKH(string id1)
        {
            return Db.FetchTable(SqlHoaDonIDsOfTraHangKH, "@ID1", SqlDbType.NVarChar, id1)
                     .AsEnumerable().Select(r => Fields.ToText(r[0])).ToList();
        }

        /// <summary>
        /// Runs on the caller's executor, so the lookup can take part in an open transaction.
        /// </summary>
        public static List<string> GetHoaDonIDsOfTraHangKH(DbExecutor db, string id1)
        {
            return db.FetchTable(SqlHoaDonIDsOfTraHangKH, "@ID1", SqlDbType.NVarChar, id1)
                     .AsEnumerable().Select(r => Fields.ToText(r[0])).ToList();
        }

        public static void UpdateCongNoPhaiThu_HDS(DbExecutor db, IEnumerable<string> hoaDonIDs)
        {
            foreach (string id1 in hoaDonIDs.Where(x => !string.IsNullOrEmpty(x)).Distinct())
            {
                db.ExecProc_NonQuery("S04S_UpdateCongNo_PhaiThu_HDS",
                    "@ID1", SqlDbType.NVarChar, id1, "@CapNhatKhiBang0", SqlDbType.Bit, true);
            }
        }

        /// <summary>
        /// ID2 of every summary-book row of type HDBH that references this order, joined with ", ".
        /// It gives "" when there are none, which DeleteDonHangBan treats as not referenced.
        /// Repeated ID2 values are not merged.
        /// </summary>
        public static string GetHDSiOfDonHang(string ID1)
        {
            DataTable dataTable = Db.QueryReturnTable("SELECT ID2 FROM dbo.S10T_SoTongHop\r\n  where ID1Ref = @ID1 and LoaiCT = 'HDBH'", new object[]
            {
               "@ID1",
                SqlDbType.NVarChar,
                ID1,
            });
            List<string> list = new List<string>();
            foreach (object obj in dataTable.Rows)
            {
                DataRow dataRow = (DataRow)obj;
                list.Add(((dataRow != null) ? dataRow["ID2"] : null) + "");
            }

            return string.Join(", ", list);
        }

        /// <summary>
        /// Document kinds of S00S_CapNhat_TongTienInfo's @type, as the listings pass them (1 sales
        /// invoices, 2 purchase invoices, 3 sales orders, 4 purchase orders).
        /// </summary>
        public static class PosWhichMaster
        {
            public const int HoaDonMua = 2;
            public const int DonDatHangMua = 4;
        }

        /// <summary>
        /// Posts one voucher through sys_GhiSo (LoaiGS 0 posts, 1 takes the posting back). Does
        /// nothing and shows no message when store-based posting is off.
        /// </summary>
        public static void GhiSo(string ID1, string MaNVu, string LoaiCT, int LoaiGS = 0)
        {
            if (!ThamSoHeThong.GhiSoStore) return;
            GhiSoMot(ID1, MaNVu, LoaiCT, LoaiGS);
            Msg.Info("Ghi sổ thành công");
        }

        /// <summary>
        /// GhiSo for every voucher of a listing's ';'-separated ID1 list, with one message at the
        /// end.
        /// </summary>
        public static void GhiSoBangKe(string ID1List, string MaNVu, string LoaiCT, int LoaiGS = 0)
        {
            if (!ThamSoHeThong.GhiSoStore) return;
            // A null list counts as empty and blank entries are skipped. The final message is
            // still shown once even if no ID was posted.
            foreach (string ID1 in DataUtil.StringtoArray(ID1List ?? "", ";"))
            {
                if (string.IsNullOrEmpty(ID1)) continue;
                GhiSoMot(ID1, MaNVu, LoaiCT, LoaiGS);
            }
            Msg.Info(LoaiGS == 0 ? "Ghi sổ thành công" : "Khôi phục sổ thành công");
        }

        /// <summary>
        /// Shared by both posting entry points; the table returned by sys_GhiSo is discarded.
        /// </summary>
        private static void GhiSoMot(string ID1, string MaNVu, string LoaiCT, int LoaiGS)
        {
            Db.ProcReturnTable("sys_GhiSo",
                "@sID1", SqlDbType.NVarChar, ID1,
                "@MaNVu", SqlDbType.NVarChar, MaNVu,
                "@LoaiCT", SqlDbType.NVarChar, LoaiCT,
                "@User", SqlDbType.NVarChar, user,
                "@LoaiGS", SqlDbType.NVarChar, LoaiGS);
        }

        /// <summary>
        /// Runs S00S_CapNhat_TongTienInfo with the given type and ID1 (the defaults 0 and "" are
        /// sent as they are). It discards the result and reports success once the call returns
        /// without throwing.
        /// </summary>
        public static void UpdateTongTien_Info(int type = 0, string ID1 = "")
        {
            Db.FetchTable("S00S_CapNhat_TongTienInfo", new object[]
            {
                "@ID1", SqlDbType.NVarChar, ID1,
                "@type", SqlDbType.NVarChar, type
            });
            Msg.Info("Kiểm tra tổng tiền chưng từ thành công");
        }

        /// <summary>
        /// Runs AR_CloseOrder with the current user and reports success once the call returns
        /// without throwing.
        /// </summary>
        public static void AR_CloseOrder(string ID1 = "")
        {
            Db.FetchTable("AR_CloseOrder", new object[]
            {
                "@ID1", SqlDbType.NVarChar, ID1,
                "@User", SqlDbType.NVarChar, user
            });
            Msg.Info("Đóng đơn hàng thành công");
        }

        /// <summary>
        /// Single-order form of the overload below.
        /// </summary>
        public static void CapNhatTrangThaiMH_DonHangBan(DbExecutor db, string dhbID1) => CapNhatTrangThaiMH_DonHangBan(db, new[] { dhbID1 });

        public static void CapNhatTrangThaiMH_DonHangBan(DbExecutor db, IEnumerable<string> dhbID1s)
        {
            // Trims, drops blanks and removes case-insensitive repeats, keeping the first form
            // met. Example: [" DH01", "dh01", "", "DH02"] gives "DH01;DH02" for @ID1List.
            List<string> cleanIDs = (dhbID1s ?? Enumerable.Empty<string>())
      .Where(x => !string.IsNullOrWhiteSpace(x))
      .Select(x => x.Trim())
      .Distinct(StringComparer.OrdinalIgnoreCase)
      .ToList();

            if (cleanIDs.Count == 0)
                return; // tránh gọi proc vô nghĩa

            db.ExecProc_NonQuery(
                "S04U_CapNhatTrangThaiMH_DonHangBan",
                "@ID1List", SqlDbType.NVarChar, string.Join(";", cleanIDs)
            );

        }

        /// <summary>
        /// Reads the GhiSo flag of a voucher-status code from sys_List under list type
        /// cboTrangThaiCT. No row or a NULL flag gives false.
        /// </summary>
        public static bool getTypeGhiSo(string tinhtrangct, string listnhom = "HDBanSi", string listtype = "cboTrangThaiCT")
        {
            return Fields.ToBool(Db.QueryScalar("SELECT TOP(1) GhiSo FROM dbo.sys_List WITH(NOLOCK) WHERE ListType = 'cboTrangThaiCT' AND ListCode = @listcode ", new object[]
            {
                "@listcode",
                SqlDbType.NVarChar,
                tinhtrangct
            }), false);
        }

        /// <summary>
        /// An order is skipped with a warning when it has a deposit receipt or a downstream voucher
        /// in the summary book. Otherwise it is deleted and dispatched. Each blocked order gets its
        /// own warning.
        /// </summary>
        public static void DeleteDonHangBan(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            List<string> list = ID1List.Split(';').ToList<string>();
            foreach (string ID in list)
            {
                PairID PTRef = PosThuChis.GetPhieuThuOfDonHang(ID);
                if (!string.IsNullOrEmpty(PTRef.ID1))
                {
                    Msg.Warning("Đã tạo phiếu thu tiền cọc cho đơn hàng này, không được phép xóa." +
                        "\r\nPhiếu thu: " + PTRef.ID2);
                    continue;
                }
                string HDSRef = GetHDSiOfDonHang(ID);
                if (!string.IsNullOrEmpty(HDSRef))
                {
                    Msg.Warning("Đã tạo chứng từ cho đơn hàng này, không được phép xóa."
                        + "\r\nChứng từ: " + HDSRef);
                    continue;
                }
                DataUtil.DeleteVoucher("S04T_DonDatHangBan_Info", "S04T_DonDatHangBan_ITEM", ID, onOk);

                FormEntity.DispatchDelete(EntityTableType.S04T_DonDatHangBan_Info, ID);
            }
        }

        /// <summary>
        /// This and the following production deletes confirm once and then delete each ID with no
        /// reference checks and no dispatch.
        /// </summary>
        public static void DeleteLPTD(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            List<string> list = ID1List.Split(';').ToList<string>();
            foreach (string ID in list)
            {
                DataUtil.DeleteVoucher("S06T_LapRapTD_INFO", "S06T_LapRapTD_Item", ID, onOk);
            }
        }

        public static void DeleteDMSX(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            List<string> list = ID1List.Split(';').ToList<string>();
            foreach (string ID in list)
            {
                DataUtil.DeleteVoucher("S06T_DinhMuc_INFO", "S06T_DinhMuc_Item", ID, onOk);
            }
        }

        public static void DeleteLSX(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            List<string> list = ID1List.Split(';').ToList<string>();
            foreach (string ID in list)
            {
                DataUtil.DeleteVoucher("S06T_LenhSX_INFO", "S06T_LenhSX_Item", ID, onOk);
            }
        }

        public static void DeleteQTSX(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            List<string> list = ID1List.Split(';').ToList<string>();
            foreach (string ID in list)
            {
                DataUtil.DeleteVoucher("S06T_QuyTrinhSX_INFO", "S06T_QuyTrinhSX_Item", ID, onOk);
            }
        }

        public static void DeleteDNSX(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            List<string> list = ID1List.Split(';').ToList<string>();
            foreach (string ID in list)
            {
                DataUtil.DeleteVoucher("S06T_DeNghiSX_INFO", "S06T_DeNghiSX_Item", ID, onOk);
            }
        }

        /// <summary>
        /// Targets the same header table as DeleteLSX but passes null instead of an item table
        /// name.
        /// </summary>
        public static void DeleteLenhSX(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            List<string> list = ID1List.Split(';').ToList<string>();
            foreach (string ID in list)
            {
                DataUtil.DeleteVoucher("S06T_LenhSX_INFO", null, ID, onOk);
            }
        }

        /// <summary>
        /// Returns true when the save must stop. The customer's own limit and check flag take
        /// precedence over the group's through ISNULL. Without a customer row, or with a limit of 0
        /// or less, there is no limit and it returns false.
        /// </summary>
        public static bool CheckHanMucCongNo(string maKH, double tongTien)
        {
            DataTable dt = Db.QueryReturnTable(
               "SELECT DebtLimitAmt=ISNULL(a.DebtLimitAmt,b.DebtLimitAmt)," +
               "CheckDebtLimit = ISNULL(a.CheckDebtLimit,b.CheckDebtLimit)\r\nFROM dbo.S00T_KhachHang a LEFT JOIN dbo.S00T_NhomKH b ON a.NhomKH = b.MaNhom\r\nWHERE MaKH = @MaKH"
               , "@MaKH", SqlDbType.NVarChar, maKH);

            if (dt.Rows.Count <= 0)
            {
                return false;
            }

            double HanMucCongNo = CoreCols.GetDouble("DebtLimitAmt", dt.Rows[0]);
            bool CheckDebtLimit = CoreCols.GetBool("CheckDebtLimit", dt.Rows[0], false);
            if (HanMucCongNo <= 0)
            {
                return false;
            }

            // Example: limit 10,000,000 and total 12,000,000. With CheckDebtLimit on, it warns and
            // returns true. With it off, the user is asked, and answering No returns true. A total
            // equal to the limit passes.
            if (tongTien > HanMucCongNo)
            {
                if (CheckDebtLimit)
                {
                    Msg.Warning("Công nợ của khách hàng " + maKH + " vượt quá hạn mức cho phép.");
                    return true;
                }

                if (Msg.Question("Công nợ của khách hàng " + maKH +
                        " vượt quá hạn mức cho phép.\r\nBạn có muốn tiếp tục lưu?"
                        ) != DialogResult.Yes)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Customer-return vouchers whose summary-book rows reference this invoice.
        /// </summary>
        public static string GetKHTraHangOfHDBS(string ID1)
        {
            return DataUtil.QueryValueList("SELECT ID2 FROM dbo.S10T_SoTongHop WITH (NOLOCK) WHERE id1ref = @ID1 and loaict = '" + VCTypes.KHTraHang + "' GROUP BY ID2", new object[]
            {
                "@ID1",
                SqlDbType.NVarChar,
                ID1
            });
        }

        /// <summary>
        /// Receipts whose summary-book SoPhieu equals the invoice ID1. A non-empty result blocks
        /// DeleteHDSi.
        /// </summary>
        public static string GetPTOfHDBS(string ID1)
        {
            return DataUtil.QueryValueList(@"
        SELECT ID2 FROM dbo.S10T_SoTongHop WITH (NOLOCK) WHERE SoPhieu = @ID1 GROUP BY ID2

        
        ", new object[]
            {
                "@ID1",
                SqlDbType.NVarChar,
                ID1
            });
        }

        public static void UpdateCongNoPhaiThu_HDS(string ID1)
        {
            Db.ProcNonQuery("S04S_UpdateCongNo_PhaiThu_HDS", new object[]
            {
                "@ID1",
                SqlDbType.NVarChar,
                ID1
            });
        }

        /// <summary>
        /// Same read as GetTongTienThu_HDS but limited to the first row. It has no catch, so
        /// database errors reach the caller.
        /// </summary>
        public static double GetTienDaTraHDS(string ID1)
        {
            return Fields.ToDouble(Db.QueryScalar("SELECT TOP(1) isnull(TienDaTra,0) FROM dbo.S10T_CongNoCT_PhaiThu WITH (NOLOCK) WHERE ID1 = @ID1", new object[]
            {
                "@ID1",
                SqlDbType.NVarChar,
                ID1
            }), 0.0);
        }

        /// <summary>
        /// fieldget is placed into both SELECT and GROUP BY as a column name. Only invoices whose
        /// header and item are both Huy = 0 count; NULL Huy fails that test.
        /// </summary>
        public static string GetHDBSOfDHB(string ID1, string fieldget = "ID2")
        {
            return DataUtil.QrValueList(fieldget, "SELECT " + fieldget +
                @" FROM dbo.S04T_HOADONBAN_ITEM a WITH(NOLOCK) INNER JOIN dbo.S04T_HOADONBAN_INFO b WITH(NOLOCK) ON a.ID1 = b.ID1 
 WHERE a.ID1Ref = @ID1
 and b.Huy = 0 and a.Huy=0 GROUP BY " + fieldget, new object[]
             {
                "@ID1",
                SqlDbType.NVarChar,
                ID1
             });
        }

        /// <summary>
        /// List-returning form of GetHDBSOfDHB over the same query.
        /// </summary>
        public static List<string> GetHDBSOfDHB1(string ID1, string fieldget = "ID2")
        {
            return DataUtil.QrValueList1(fieldget, "SELECT " + fieldget +
                @" FROM dbo.S04T_HOADONBAN_ITEM a WITH(NOLOCK) INNER JOIN dbo.S04T_HOADONBAN_INFO b WITH(NOLOCK) ON a.ID1 = b.ID1 
 WHERE a.ID1Ref = @ID1
 and b.Huy = 0 and a.Huy=0 GROUP BY " + fieldget, new object[]
             {
                "@ID1",
                SqlDbType.NVarChar,
                ID1
             });
        }

        /// <summary>
        /// Used by DeleteTraHangKH's delete callback to record failed receivable recomputation.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
