/*
 * Builds and manages warehouse voucher data (receipts, issues, transfers) for the POS screens. The
 * code works on DataTables: it turns selected product rows into voucher item rows, opens receipt
 * or issue forms seeded from a table, and writes the info and item tables back through a
 * DbExecutor. Other methods fetch opening stock, reports, barcode data and material norms from
 * stored procedures or queries. TinhXuatNVL expands finished-product rows into material issue
 * rows. The delete helpers confirm with the user once, skip any voucher that another document
 * already references, and report per-voucher failures without stopping the loop.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
   public  static class PosKho
    {
        /// <summary>
        /// Adds one row to dtItem for each selected source row, all with quantity 1 and the
        /// warehouse chosen in cbokho. With catch-weight enabled, SoLuongCW is 1 and SoLuong is 1 ×
        /// HSQDCW; for example, a factor of 2.5 gives SoLuong 2.5, and a factor of 0 gives 0. No
        /// duplicate check is made, so selecting the same product twice adds two rows.
        /// </summary>
        public static void ChonMaHang_MuiltilKho(DataTable dtItem, System.Data.DataRow[] rows, string strID1, SydaraComboBox cbokho)
        {
            foreach (DataRow dr in rows)
            {
                var newrow = dtItem.NewRow();
                // The source's Code column fills MaBienThe, while MaHang is copied from its own
                // column, so the two can differ.
                string maHang = Convert.ToString(CoreCols.GetString("Code", dr));
                CoreCols.SetValue(Cols.MaBienThe, newrow, maHang);    
                CoreCols.SetValue(Cols.TenHang, newrow, CoreCols.GetString("Name", dr));
                // Both name columns take the same source Name value.
                CoreCols.SetValue(Cols.TenHang2, newrow, CoreCols.GetString("Name", dr));
                CoreCols.SetValue(Cols.MaHang, newrow, CoreCols.GetString(Cols.MaHang, dr));
                CoreCols.SetValue(Cols.MaBarCode, newrow, CoreCols.GetString(Cols.MaBarCode, dr));
                CoreCols.SetValue(Cols.TenSize, newrow, CoreCols.GetString(Cols.TenSize, dr));
                CoreCols.SetValue(Cols.TenMau, newrow, CoreCols.GetString(Cols.TenMau, dr));
                PosUIHelper.SetDvt(dr, newrow, "DVT");
                CoreCols.SetValue(Cols.ID1, newrow, strID1);
                int soluong = 1;
                // Every added row gets the same warehouse code and name, taken from the combo's
                // current selection.
                CoreCols.SetValue(Cols.MaKho, newrow, cbokho.SelectedValue);
                CoreCols.SetValue(Cols.TenKho, newrow, cbokho.SelectedName);
                if (PosThietLap.IsQLCatchWeight)
                {
                    var heso = CoreCols.GetDouble(Cols.HSQDCW, dr);

                    CoreCols.SetValue(Cols.MaDVTCW, newrow, CoreCols.GetString(Cols.MaDVTCW, dr));
                    CoreCols.SetValue(Cols.HSQDCW, newrow, heso);
                    CoreCols.SetValue(Cols.DoDai, newrow, CoreCols.GetDouble(Cols.DoDai, dr));
                    CoreCols.SetValue(Cols.DoRong, newrow, CoreCols.GetDouble(Cols.DoRong, dr));
                    CoreCols.SetValue(Cols.MoHinhGia, newrow, CoreCols.GetString(Cols.MoHinhGia, dr));


                    // A default formula is bound only when the conversion factor is zero or
                    // negative and a catch-weight unit code exists; a positive factor skips
                    // formula binding entirely.
                    if (PosThietLap.IsQLM2)
                    {
                        if (CoreCols.GetDouble("HSQDCW", dr) <= 0)
                        {
                            if (!string.IsNullOrEmpty(CoreCols.GetString("MaDVTCW", dr)))
                            {
                                // This reads dr by column name directly, so the source rows must
                                // carry a CongThuc column or the DataRow indexer throws.
                                string CongThuc = TalriRo.Fields.ToText(dr["CongThuc"], "");
                                CoreCols.SetValue(Cols.CongThuc, newrow, CoreCols.GetString(Cols.CongThuc, dr));
                                PosCongThuc.BindCongThucMacDinh(newrow, CongThuc);
                            }
                        }
                    }
                    // Quantity is derived from the factor read at the start of this branch, not
                    // from any formula bound just above.
                    CoreCols.SetValue(Cols.SoLuongCW, newrow, soluong);
                    CoreCols.SetValue(Cols.SoLuong, newrow, soluong * heso);
                }
                else
                {
                    newrow["SoLuong"] = soluong;
                }
                // The source GiaBanSi becomes GiaVon, falling back to 0 when it can't be
                // converted, and ThanhTien is quantity × that price, e.g. 1 × 120000 = 120000.
                double giaVon = TalriRo.Fields.ToDouble(dr["GiaBanSi"], 0);
                newrow["GiaVon"] = giaVon;
                newrow["ThanhTien"] = soluong * giaVon;
                
                dtItem.Rows.Add(newrow);
            }
        }

        public static void Create_PNK(DataTable dtb)
        {
            // An empty table only shows a message, and no form is opened.
            if (dtb.Rows.Count < 1)
            {
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại", "");
            }
            else
            {
                S01F_PhieuNhapKho pPhieuNhap = new S01F_PhieuNhapKho("", null, "PNK", IsNewForm: false);
                // The callback is attached before the form is shown, so the form can fill itself
                // from dtb through FromPXK when it loads.
                pPhieuNhap.OnLoadPNK = f => f.FromPXK(dtb);
                MainUI.ShowChungTu(pPhieuNhap, null);
            }
        }

        public static void Create_PXK(DataTable dtb)
        {
            if (dtb.Rows.Count < 1)
            {
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại", "");
            }
            else
            {
                S01F_PhieuXuatKho _phieuxuat = new S01F_PhieuXuatKho("", null, copy: false);
                // As with receipts, the issue form receives dtb through a callback set before
                // ShowChungTu.
                _phieuxuat.OnLoadPXK = f => f.FromPNK(dtb);
                MainUI.ShowChungTu(_phieuxuat, null);
            }
        }
        /// <summary>
        /// When NewMode is true, both tables are saved against a select of every column; otherwise
        /// only computed column lists are used, so display-only item columns are never written.
        /// </summary>
        public static void Save(DataTable dtInfo, DataTable dtItem, bool IsNewMode, DbExecutor db, bool NewMode = false)
        {
            // Setting ID1 as the primary key requires unique, non-null ID1 values in dtInfo,
            // otherwise this assignment throws.
            dtInfo.PrimaryKey = new DataColumn[] { dtInfo.Columns["ID1"] };
            if (NewMode)
            {
                db.UpdateTable("select * from S01T_PhieuNXCKho_INFO ", dtInfo);
                db.UpdateTable("Select * from S01T_PhieuNXCKho_ITEM", dtItem);
            }
            else
            {
                string colInfos = DataUtil.GetColsInfo(dtInfo, "", "ID1");
                // The comma-wrapped list names item columns to leave out of the update, with ID as
                // the key column.
                string colItems = DataUtil.GetColChanges(dtItem, ",TenKho,TenHang,TenDVT,DVT,MaHang2,TenMau,TenSize,", "ID");
                db.UpdateTable("select " + colInfos + " from S01T_PhieuNXCKho_INFO ", dtInfo);
                db.UpdateTable("Select " + colItems + " from S01T_PhieuNXCKho_ITEM", dtItem);
            }
        }

        public static DataTable GetDtb_TonKhoDauKy(string DenNgay, string MaKho = "", string MaHang = "", int Type = 0, string MaBP = "")
        {
            return PrineVo.Db.ProcReturnTable("S10S_LayTonKhoDauKy"
                , "@DenNgay", SqlDbType.NVarChar, DenNgay
                 , "@MaHang", SqlDbType.NVarChar, MaHang
                 , "@MaKho", SqlDbType.NVarChar, MaKho
                  , "@Type", SqlDbType.NVarChar, Type
                   , "@MaBP", SqlDbType.NVarChar, MaBP
                  , "@User", SqlDbType.NVarChar, GlobalRequest.Request.User);
        }
        public static void BindGridFromCboBarcode(DataRow dr, DataTable dtb)
        {
        }
        /// <summary>
        /// Returns SLDK from the first result row, or 0 when the procedure returns no rows or when
        /// anything throws.
        /// </summary>
        public static double GetValue_TonKhoDauKy(string DenNgay, string MaKho = "", string MaHang = "", int Type = 0, string MaBP = "")
        {
            try
            {
                using (DbExecutor db = new DbExecutor())
                {
                    DataTable dtb = GetDtb_TonKhoDauKy(DenNgay, MaKho, MaHang, Type, MaBP);
                    if (dtb.Rows.Count > 0)
                    {
                        return TalriRo.Fields.ToDouble(dtb.Rows[0]["SLDK"], 0.0);
                    }
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Extension on the warehouse combo that copies its selected code and name into the grid's
        /// rows. It returns early if the grid has no table, the table has no rows, or the combo has
        /// no entries.
        /// </summary>
        public static void ProcessChangeKho(this SydaraComboBox cboMaKho, AdaGrid g, bool IsNewForm)
        {
            var dtba = g.Table;
            if (dtba == null || dtba.Rows.Count < 1 || cboMaKho.DataSource.Rows.Count<1)
            {
                return;
            }
            var MaKho = cboMaKho.SelectedValue;
            var tenKho = cboMaKho.aaValueName;

            var IsHandle = false;
            // The user is asked to confirm only when the grid shows the MaKho column; when that
            // column is hidden, the change is applied without asking.
            if (g.Column("MaKho").IsVisible)
            {
                var s = "Bạn có muốn thay đổi kho cho các mã hàng ?";
                IsHandle = Msg.Question(s, "") == DialogResult.Yes;
            }
            else
            {
                IsHandle = true;
            }
            if (IsHandle)
            {
                // Redraw is suspended during the loop and restored in finally, so the grid
                // repaints again even if a row update throws.
                g.Redraw = false;
                try
                {
                    foreach (DataRow dr in dtba.Rows)
                    {
                        // Rows that DataUtil.CanAccess rejects keep their current warehouse.
                        if (DataUtil.CanAccess(dr))
                        {
                            CoreCols.SetValue(Cols.MaKho, dr, MaKho);
                            CoreCols.SetValue(Cols.TenKho, dr, tenKho);
                        }
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
            }
        }
        public static DataTable GetReport_PhieuXuatKho(string ID1, string lg, int Type)
        {

            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S01S_GetReport_PhieuXuatKho",
                    "ID1", ID1,
                    "@lang", lg,
                    "@Type", Type);

            }
        }
        public static DataTable GetReport_PhieuChuyenKho(string ID1, string lg, int Type)
        {

            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S01S_GetReport_PhieuChuyenKho",
                    "ID1", ID1,
                    "@lang", lg,
                    "@Type", Type);

            }
        }
        public static System.Data.DataTable GetDataHangHoaByBarCode(string MaHang,string lang) {
            using (DbExecutor db = new DbExecutor()) {
                return db.ExecProc_ReturnTable("GetDataHangHoaByBarCode",
                    "@MaHang", MaHang,"@lang",lang);
			}
		}
        /// <summary>
        /// The inner join drops finished-product rows whose MaTP has no goods record, while the
        /// left join keeps rows whose material is missing, leaving TenNVL null.
        /// </summary>
        public static System.Data.DataTable GetNhapThanhPham() {
            using (DbExecutor db = new DbExecutor()) {
                return db.ExecQuery_ReturnTable($"SELECT a.*,b.TenHang_V AS TenTP,c.TenHang_V AS TenNVL FROM dbo.S06T_ThanhPham a INNER JOIN dbo.S00T_HangHoa b ON a.MaTP = b.MaHang LEFT JOIN dbo.S00T_HangHoa c  ON  a.MaNVL = c.MaHang");
            }
        }

        /// <summary>
        /// get all barcode,hanghoa,hanghoa2
        /// </summary>
        /// <returns></returns>
        public static System.Data.DataTable GetCodeName_HangHoaByBarcode() {
            using (DbExecutor db = new DbExecutor()) {
                return db.ExecProc_ReturnTable("S00S_GetCodeName_HangHoaByBarcode", "@strFilter", string.Empty);
            }
        }
        /// <summary>
        /// Returns the ID1 of a non-cancelled voucher whose Field2 matches; a null argument is sent
        /// as an empty string, and any failure, including a result that can't be cast to string,
        /// yields an empty string.
        /// </summary>
        public static string GetIDPhieuXuatNVLTP(string maPhieuChaID2) {
            try {
                string sql = "select ID1 from S01T_PhieuNXCKho_INFO where Field2 = @Field2 and Huy = 0";
                return (string)PrineVo.Db.QueryScalar(sql, "@Field2", SqlDbType.NVarChar, maPhieuChaID2 ?? "");
			} catch {
                return "";
			}
		}

        public static DataTable GetData_DinhLuong(string MaTP, string lang = "v")
        {
            return PrineVo.Db.ProcReturnTable("S06S_GetData_DinhLuong", "@MaMon", SqlDbType.NVarChar, MaTP, "@lang", SqlDbType.NVarChar, lang);
        }

        /// <summary>
        /// TinhXuatNVL calls this with the defaults and adds new rows to the returned table, so the
        /// procedure's result columns define the output schema of the material issue.
        /// </summary>
        public static DataTable GetData_PXK(string sid1 = "Nothing1234", string lang = "v")
        {
            return PrineVo.Db.ProcReturnTable("S01S_GetDataItem_PhieuXuatKho", "@ID1", SqlDbType.NVarChar, sid1, "@lang", SqlDbType.NVarChar, lang);
        }

        public static DataTable S10S_BCChiTietNhapXuatTheoLot(DateTime TuNgay, DateTime DenNgay, string MaKho
    , string MaHang, string NhomHang,
    string MaKh, string NhomKh,Guid idlot
    , string Type = "0", string Lang = "v")
        {
            // Both dates are converted with DateUtils.SqlValue and passed as NVarChar, while the
            // lot identifier goes as a UniqueIdentifier.
            return PrineVo.Db.ProcReturnTable("S10S_BCChiTietNhapXuatTheoLot", "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(TuNgay), "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay),
"@MaKho", SqlDbType.NVarChar, MaKho,
 "@MaHang", SqlDbType.NVarChar, MaHang,
"@NhomHang", SqlDbType.NVarChar, NhomHang,
"@MaKH", SqlDbType.NVarChar, MaKh,
"@NhomKH", SqlDbType.NVarChar, NhomKh,
"@Idlot", SqlDbType.UniqueIdentifier, idlot,
"@Type", SqlDbType.NVarChar, Type,
"@Lang", SqlDbType.NVarChar, Lang);
        }

        /// <summary>
        /// For each item row, loads that product's material norms and adds one issue row per
        /// material, with quantity = item SoLuong × DinhLuong. For example, 3 units with a norm of
        /// 0.25 gives 0.75. A material used by several products produces separate rows, not a
        /// merged one, and cost fields are set to 0.
        /// </summary>
        public static DataTable TinhXuatNVL(DataTable dtItem)
        {
            var dtXuatNVL = GetData_PXK();
            DataTable dtDinhLuong;
            var dttam = dtItem.Copy();
            foreach (DataRow dr in dttam.Rows)
            {
                dtDinhLuong = GetData_DinhLuong(dr["MaHang"].ToString());
                foreach(DataRow dr1 in dtDinhLuong.Rows)
                {
                    DataRow _dr = dtXuatNVL.NewRow();
                    _dr["MaHang"] = dr1["MaNVL"];
                    _dr["MaBienThe"] = dr1["MaNVL"];
                    _dr["TenHang"] = dr1["TenNVL"];
                    _dr["DVT"] = dr1["TenDVT"];
                    _dr["MaDVT"] = dr1["MaDVT"];
                    _dr["TenDVT"] = dr1["TenDVT"];
                    _dr["MaKho"] = dr1["MaKho"];
                    _dr["TenKho"] = dr1["TenKho"];
                    // Decimal conversion falls back to 0, so a missing quantity or norm yields a
                    // zero-quantity row instead of an exception.
                    _dr["SoLuong"] = TalriRo.Fields.ToDecimal(dr["SoLuong"],0) * TalriRo.Fields.ToDecimal(dr1["DinhLuong"],0)  ;
                    _dr["GiaVon"] = 0;
                    _dr["ThanhTien"] = 0;
                    _dr["GhiChu"] = "";
                    _dr["LoaiNX"] = 0;
                    _dr["STTien"] = 0;
                    _dr["Huy"] = 0;
                    dtXuatNVL.Rows.Add(_dr);
                }
                
            }
            return dtXuatNVL;
        }

        #region xoa phieu chuyen kho cha

        public static void DeletePCK(string ID1, string ID2, Action onOk = null)
        {
            // The voucher is deleted only when the user answers Yes; onOk is passed through to
            // DataUtil.DeleteVoucher.
            if (Msg.ConfirmDelete(ID2) == DialogResult.Yes)
                DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", ID1, onOk);
        }

        /// <summary>
        /// xoa phieu chuyen kho
        /// </summary>
        /// <param name="ID1"></param>
        public static void DeletePhieuCKCMa(string ID1)
        {
            // Inside one transactional call, the linked receipt and issue IDs are read before the
            // transfer voucher is deleted, so they are captured whatever the delete does to that
            // info row. Both linked vouchers are then deleted as well.
            Db.ExecTranError(db =>
            {
                //start transaction
                DataTable dt = db.ExecQuery_ReturnTable("select ID1PN,ID1PX from S01T_PhieuCKhoCMa_INFO where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                DataUtil.DeleteVoucher("S01T_PhieuCKhoCMa_INFO", "S01T_PhieuCKhoCMa_ITEM", ID1);
                // When no transfer info row exists, only the transfer delete runs and no linked
                // vouchers are touched.
                if (dt.Rows.Count > 0)
                {
                    string ID1PN = CoreCols.GetString("ID1PN", dt.Rows[0]);
                    string ID1PX = CoreCols.GetString("ID1PX", dt.Rows[0]);
                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", ID1PN);
                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", ID1PX);
                }

            });
        }

        #endregion

        #region xoa phieu nhap xuat kho

        /// <summary>
        /// Returns the distinct ID2Ref values of the non-cancelled voucher as a list string; a
        /// non-empty result marks the receipt as referenced by another document.
        /// </summary>
        public static string GetIDRefOfPNK(string ID1)
        {
            return DataUtil.QueryValueList("SELECT ID2=ID2Ref FROM dbo.S01T_PhieuNXCKho_INFO \r\nWHERE ID1 = @ID1 AND Huy=0 GROUP BY ID2Ref", "@ID1", SqlDbType.NVarChar, ID1);
        }

        /// <summary>
        /// Uses the same lookup as GetIDRefOfPNK against the shared info table, for issue vouchers.
        /// </summary>
        public static string GetIDRefOfPXK(string ID1)
        {
            return DataUtil.QueryValueList("SELECT ID2=ID2Ref FROM dbo.S01T_PhieuNXCKho_INFO \r\nWHERE ID1 = @ID1 AND Huy=0 GROUP BY ID2Ref", "@ID1", SqlDbType.NVarChar, ID1);
        }

       
        /// <summary>
        /// Deletes receipts listed as semicolon-separated ID1 values after a single confirmation;
        /// any answer other than No proceeds. An empty ID1List still yields one empty ID. The
        /// action is handed to each delete call, so it may run once per deleted voucher.
        /// </summary>
        public static void DeletePNK(string ID1List, string ID2List, Action action = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var ls = ID1List.Split(new char[] { ';' }).ToList();
            foreach (var id1 in ls)
            {
                var pckID2Ref = GetIDRefOfPNK(id1);
                // A referenced receipt is skipped with a warning naming the referencing document,
                // and the loop continues with the next ID.
                if (!string.IsNullOrEmpty(pckID2Ref))
                {
                    Msg.Warning("Đã phát sinh chứng từ cho phiếu nhập kho này, không được phép xóa.\nChứng từ: " + pckID2Ref);
                    continue;
                }

                try
                {
                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", id1, action);
                }
                catch (Exception e)
                {
                    // A failed delete is reported and does not stop the remaining IDs.
                    Msg.DeleteError(e);
                }
            }
        }
        /// <summary>
        /// Follows the same confirm, check and delete pattern as DeletePNK, but against the
        /// S09T_HopDong tables, with the reference check read from S09T_HopDong_INFO.
        /// </summary>
        public static void DeleteDNNK(string ID1List, string ID2List, Action action = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var ls = ID1List.Split(new char[] { ';' }).ToList();
            foreach (var id1 in ls)
            {
                var pckID2Ref = DataUtil.QueryValueList("SELECT ID2=ID2Ref FROM dbo.S09T_HopDong_INFO \r\nWHERE ID1 = @ID1 AND Huy=0 GROUP BY ID2Ref", "@ID1", SqlDbType.NVarChar, id1);
                if (!string.IsNullOrEmpty(pckID2Ref))
                {
                    Msg.Warning("Đã phát sinh chứng từ cho phiếu này, không được phép xóa.\nChứng từ: " + pckID2Ref);
                    continue;
                }

                try
                {
                    DataUtil.DeleteVoucher("S09T_HopDong_INFO", "S09T_HopDong_ITEM", id1, action);
                }
                catch (Exception e)
                {
                    Msg.DeleteError(e);
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as DeletePNK for issue vouchers, checking references through
        /// GetIDRefOfPXK before each delete.
        /// </summary>
        public static void DeletePXK(string ID1List, string ID2List, Action action = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var ls = ID1List.Split(new char[] { ';' }).ToList();
            foreach (var id1 in ls)
            {
                var pckID2Ref = GetIDRefOfPXK(id1);
                if (!string.IsNullOrEmpty(pckID2Ref))
                {
                    Msg.Warning("Đã phát sinh chứng từ cho phiếu xuất kho này, không được phép xóa.\nChứng từ: " + pckID2Ref);
                    continue;
                }

                try
                {
                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_Item", id1, action);
                }
                catch (Exception e)
                {
                    Msg.DeleteError(e);
                }
            }
        }
        #endregion
    }

}
