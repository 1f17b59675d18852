/*
 * Static helpers for a point-of-sale warehouse module. They warn before stock is issued, build
 * item rows, open voucher forms, save vouchers, run stock and report queries, and delete vouchers.
 * Most methods are thin wrappers that call stored procedures or SQL through Db or DbExecutor and
 * return a DataTable. Behaviour depends on the shared PosThietLap flags IsCanhBao,
 * IsQLCatchWeight, IsQLM2 and IsQLLotDate. The list-delete methods share one shape: one
 * confirmation for the whole list, a ';'-split loop over ID1 values, and an error handler per ID
 * so one failure does not stop the rest.
 */
using System;
using System.Data;
using TalriRo;
using WelteRex;
using PrineVo;
using FormExtensions = PrineVo.FormExtensions;
using System.Windows.Forms;
using System.Linq;
using static PrineVo.Views;
using EvteRo.LotDate;
using EvteRo.Pos_Kho;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_Kho
{
    //Pos Kho
    public static class PosKhos
    {

        /// <summary>
        /// Returns true when warnings are switched off, or when the check procedure returns null.
        /// Otherwise the warning dialog is shown, and only a Yes answer returns true.
        /// </summary>
        public static bool CanhBaoXuatKho(DataTable dtItem)
        {
            if (PosThietLap.IsCanhBao)
            {
                // Only these nine columns are copied, in this order. SQL Server maps a structured
                // table-valued parameter's columns by position, so the set and order must match
                // the procedure's table type.
                var dt = DataUtil.CopyDataCol(dtItem, "MaHang", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID");
                var dtCanhBao = Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured, dt, "@type", SqlDbType.Int, 0);
                // Any non-null result opens the dialog, even a table with no rows.
                if (dtCanhBao != null)
                {
                    var frm = new CanhBaoXuatHang(dtCanhBao);
                    if (frm.ShowDialog() != DialogResult.Yes)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Appends one new row to dtItem for each selected lookup row. Every new row gets a
        /// quantity of 1, the warehouse currently selected in cbokho, and the given strID1. Rows
        /// are not merged, so picking the same item twice adds two rows. The source rows must carry
        /// Code, Name, GiaBanSi and the Cols columns read below.
        /// </summary>
        public static void ChonMaHang_MuiltilKho(DataTable dtItem, DataRow[] rows, string strID1, SydaraComboBox cbokho)
        {
            foreach (DataRow dr in rows)
            {
                DataRow nrow = dtItem.NewRow();
                string MaBarcode = Convert.ToString(dr.GetString("Code"));
                nrow.SetValue(Cols.MaBienThe, MaBarcode);
                nrow.SetValue(Cols.TenHang, dr.GetString("Name"));
                // TenHang and TenHang2 are both filled from the source Name column.
                nrow.SetValue(Cols.TenHang2, dr.GetString("Name"));
                nrow.SetValue(Cols.MaHang, dr.GetString(Cols.MaHang));
                nrow.SetValue(Cols.MaBarCode, dr.GetString(Cols.MaBarCode));
                nrow.SetValue(Cols.TenSize, dr.GetString(Cols.TenSize));
                nrow.SetValue(Cols.TenMau, dr.GetString(Cols.TenMau));
                PosUIHelper.SetDvt(dr, nrow, "DVT");

                nrow.SetValue(Cols.ID1, strID1);


                // Every quantity and amount set below is derived from this fixed starting
                // quantity.
                int quantity = 1;

                //Kho
                nrow.SetValue(Cols.MaKho, cbokho.SelectedValue);
                nrow.SetValue(Cols.TenKho, cbokho.SelectedName);

                // In catch-weight mode SoLuongCW holds the piece count and SoLuong holds pieces
                // times the HSQDCW factor. For example, HSQDCW 2.5 gives SoLuongCW 1 and SoLuong
                // 2.5.
                if (PosThietLap.IsQLCatchWeight)
                {
                    double SoLuong = dr.GetDouble(Cols.HSQDCW);
                    nrow.SetValue(Cols.MaDVTCW, dr.GetString(Cols.MaDVTCW));
                    nrow.SetValue(Cols.HSQDCW, SoLuong);
                    nrow.SetValue(Cols.DoDai, dr.GetDouble(Cols.DoDai));
                    nrow.SetValue(Cols.DoRong, dr.GetDouble(Cols.DoRong));
                    nrow.SetValue(Cols.MoHinhGia, dr.GetString(Cols.MoHinhGia));
                    if (PosThietLap.IsQLM2)
                    {
                        // The default M2 formula is bound only when the factor is zero or negative
                        // and a catch-weight unit code is present. The source row's CongThuc text
                        // is passed to the binder.
                        if (dr.GetDouble("HSQDCW") <= 0)
                        {
                            if (!String.IsNullOrEmpty(dr.GetString("MaDVTCW")))
                            {
                                string strDoDai = dr["CongThuc"].ToText("");
                                nrow.SetValue(Cols.CongThuc, dr.GetString(Cols.CongThuc));
                                PosCongThuc.BindCongThucMacDinh(nrow, strDoDai);
                            }
                        }
                    }
                    // These two values are written after the formula binding step.
                    nrow.SetValue(Cols.SoLuongCW, quantity);
                    nrow.SetValue(Cols.SoLuong, quantity * SoLuong);
                }
                else
                {
                    nrow["SoLuong"] = quantity; //Default=1
                }

                // A missing or null GiaBanSi becomes 0. ThanhTien uses the piece quantity, not
                // SoLuong: with GiaBanSi 12000 and HSQDCW 2.5, ThanhTien is 12000.
                double Gia = dr["GiaBanSi"].ToDouble(0);
                nrow["GiaVon"] = Gia;
                double ThanhTien = quantity * Gia;
                nrow["ThanhTien"] = ThanhTien;

                dtItem.Rows.Add(nrow);
            }
        }
        /// <summary>
        /// With no rows, an info message is shown and no form opens. Otherwise the lambda captures
        /// dtb itself, so the form fills from the table's contents at the moment it invokes
        /// OnLoadPNK.
        /// </summary>
        public static void Create_PNK(DataTable dtb, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtb.Rows.Count < 1)
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
            else
            {
                var frm = new S01F_PhieuNhapKho { OnLoadPNK = f => f.FromPXK(dtb, VcTypeReft, GhiChu) };
                TalriRo.MainUI.ShowChungTu(frm, null);
            }
        }
        /// <summary>
        /// Same guard and pattern as Create_PNK, but for the request form, which is filled through
        /// FromReftVoucher.
        /// </summary>
        public static void Create_DNNK(DataTable dtb, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtb.Rows.Count < 1)
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
            else
            {
                var frm = new S01F_PhieuDeNghiNK { OnLoadPNK = f => f.FromReftVoucher(dtb, VcTypeReft, GhiChu) };
                TalriRo.MainUI.ShowChungTu(frm, null);
            }

        }
        /// <summary>
        /// Same guard and pattern, opening the issue voucher through its OnLoadPXK callback.
        /// </summary>
        public static void Create_PXK(DataTable dtb, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtb.Rows.Count < 1)
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
            else
            {

                var frm = new S01F_PhieuXuatKho { OnLoadPXK = f => f.FromReftVoucher(dtb, VcTypeReft, GhiChu) };
                TalriRo.MainUI.ShowChungTu(frm, null);
            }
        }
        /// <summary>
        /// Same guard and pattern, opening the issue request form through OnLoadPXK.
        /// </summary>
        public static void Create_DNXK(DataTable dtb, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtb.Rows.Count < 1)
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
            else
            {
                var frm = new S01F_PhieuDeNghiXK { OnLoadPXK = f => f.FromReftVoucher(dtb, VcTypeReft, GhiChu) };
                TalriRo.MainUI.ShowChungTu(frm, null);
            }

        }

        /// <summary>
        /// Both updates run on the executor the caller passes in. The header is written first,
        /// keyed by ID1, and then the items, keyed by ID.
        /// </summary>
        public static void Save(DataTable dtInfo, DataTable dtItem, DbExecutor db)
        {
            //Nhap vao Phieu xuat kho
            db.ExecUpdate("S01T_PhieuNXCKho_INFO", "ID1", dtInfo);
            db.ExecUpdate("S01T_PhieuNXCKho_ITEM", "ID", dtItem);
        }

        #region Tồn 1.02
        /// <summary>
        /// Every parameter is sent as NVarChar, including the integer Type. The current user is
        /// always appended. Empty MaKho, MaHang and MaBP are passed as empty strings.
        /// </summary>
        public static DataTable GetDtb_TonKhoDauKy(string DenNgay, string MaKho = "", string MaHang = "", int Type = 0, string MaBP = "")
        {

            DataTable dt = Db.FetchTable("S10S_LayTonKhoDauKy",
                                            "@DenNgay", System.Data.SqlDbType.NVarChar, DenNgay,
                                            "@MaHang", System.Data.SqlDbType.NVarChar, MaHang,
                                            "@MaKho", System.Data.SqlDbType.NVarChar, MaKho,
                                            "@Type", System.Data.SqlDbType.NVarChar, Type,
                                            "@MaBP", System.Data.SqlDbType.NVarChar, MaBP,
                                            "@User", System.Data.SqlDbType.NVarChar, CurrentUser.User);
            return dt;
        }
        #endregion Tồn 1.02


        #region Binding Grid from Barcode

        /// <summary>
        /// Not implemented: Binding own data
        /// </summary>
        public static void BindGridFromCboBarcode(DataRow dr, DataTable dtb)
        {
        }

        #endregion Binding Grid from Barcode

        /// <summary>
        /// Returns SLDK from the first row, or 0 when there are no rows or anything throws. A null
        /// table also yields 0, because reading its Rows throws and the catch handles it.
        /// </summary>
        public static double GetValue_TonKhoDauKy(string DenNgay, string MaKho = "", string MaHang = "", int Type = 0, string MaBP = "")
        {
            try
            {
                using (var db = new DbExecutor())
                {
                    var dt = GetDtb_TonKhoDauKy(DenNgay, MaKho: MaKho, MaHang: MaHang, Type: Type, MaBP);
                    if (dt.Rows.Count > 0)
                    {
                        return dt.Rows[0]["SLDK"].ToDouble(0);
                    }
                    else return 0;
                }

            }
            catch { return 0; }
        }


        /// <summary>
        /// Thay đổi giá trị mã kho
        /// </summary>
        public static void ProcessChangeKho(this SydaraComboBox cboMaKho, IGridData g, bool IsNewForm)
        {
            // Extension on the warehouse combo. It does nothing for a null or empty grid table.
            // Otherwise it copies the selected code and display name into every accessible row.
            var dt = g.Table;
            if (dt == null || dt.Rows.Count < 1)
                return;

            string vc = cboMaKho.SelectedValue;
            string vcName = cboMaKho.aaValueName;
            bool IsChange = false;
            // The user is asked only when the MaKho column is visible. With the column hidden, the
            // change is applied without a prompt.
            if (g.IsColVisible("MaKho"))
            {
                string msg = "Bạn có muốn thay đổi kho cho các mã hàng ?";
                IsChange = Msg.Question(msg) == DialogResult.Yes;
            }
            else IsChange = true;

            if (IsChange)
            {
                // Redraw is turned off during the bulk update, and the finally block turns it back
                // on even if a SetValue throws.
                g.Redraw = false;
                try
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Rows for which DataUtil.CanAccess returns false keep their old
                        // warehouse.
                        if (DataUtil.CanAccess(row))
                        {
                            row.SetValue(Cols.MaKho, vc);
                            row.SetValue(Cols.TenKho, vcName);
                        }
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
            }
        }

        /// <summary>
        /// Report rows are fetched through a DbExecutor that is disposed once the call returns.
        /// </summary>
        public static DataTable GetReport_PhieuXuatKho(string ID1, string lg, int Type)
        {
            using (var db = new DbExecutor())
                return db.ExecProc_ReturnTable("S01S_GetReport_PhieuXuatKho", "ID1", ID1, "@lang", lg, "@Type", Type);
        }

        /// <summary>
        /// Same parameters as the issue-voucher report, but fetched through Db.ProcDataReader.
        /// </summary>
        public static DataTable GetReport_PhieuChuyenKho(string ID1, string lg, int Type)
        {
            return Db.ProcDataReader("S01S_GetReport_PhieuChuyenKho", "ID1", ID1, "@lang", lg, "@Type", Type);
        }

        /// <summary>
        /// Lay thien hang hoa theo barcode scan
        /// </summary>
        public static DataTable GetDataHangHoaByBarCode(string MaHang,string lang)
        {
            // Looks up item data for a scanned code through the procedure of the same name.
            using (var db = new DbExecutor())
                return db.ExecProc_ReturnTable("GetDataHangHoaByBarCode", "@MaHang", MaHang, "@lang", lang);
        }

        public static DataTable GetNhapThanhPham()
        {
            // The inner join drops rows whose MaTP has no item record. The left join keeps rows
            // whose MaNVL is missing, leaving TenNVL null.
            using (var db = new DbExecutor())
                return db.ExecQuery_ReturnTable("SELECT a.*,b.TenHang_V AS TenTP,c.TenHang_V AS TenNVL FROM dbo.S06T_ThanhPham a INNER JOIN dbo.S00T_HangHoa b ON a.MaTP = b.MaHang LEFT JOIN dbo.S00T_HangHoa c  ON  a.MaNVL = c.MaHang");
        }

        public static DataTable GetCodeName_HangHoaByBarcode()
        {
            // An empty filter is passed to the procedure.
            return Db.ProcDataReader("S00S_GetCodeName_HangHoaByBarcode", "@strFilter", string.Empty);
        }

        #region Pos tp chế biến(7001)
        /// <summary>
        /// Looks up the ID1 of a non-cancelled voucher whose Field2 equals the given parent ID2.
        /// Any exception returns an empty string.
        /// </summary>
        public static string GetIDPhieuXuatNVLTP(string maPhieuChaID2)
        {
            try
            {
                string query = "select ID1 from S01T_PhieuNXCKho_INFO where Field2 = @Field2 and Huy = 0";
                return (string)Db.QueryScalar(query, "@Field2", SqlDbType.NVarChar, maPhieuChaID2);
            }
            catch { return ""; }
        }
        #endregion Pos tp chế biến(7001)




        /// <summary>
        /// Fetches recipe lines for one finished product; TinhXuatNVL reads MaNVL, TenNVL,
        /// DinhLuong and the unit and warehouse columns from them.
        /// </summary>
        public static DataTable GetData_DinhLuong(string MaTP, string lang = "v")
        {
            return Db.FetchTable("S06S_GetData_DinhLuong", "@MaMon", System.Data.SqlDbType.NVarChar, MaTP, "@lang", System.Data.SqlDbType.NVarChar, lang);
        }

        /// <summary>
        /// When called without arguments, the fixed ID1 "Nothing1234" is sent. TinhXuatNVL uses the
        /// returned table as the container for its new rows.
        /// </summary>
        public static DataTable GetData_PXK(string sid1="Nothing1234", string lang="v")
        {
            return Db.FetchTable("S01S_GetDataItem_PhieuXuatKho", "@ID1", System.Data.SqlDbType.NVarChar, sid1, "@lang", System.Data.SqlDbType.NVarChar,lang);
        }


        /// <summary>
        /// Both dates are formatted with DateUtils.SqlValue and sent as NVarChar. The lot id is
        /// sent as a uniqueidentifier.
        /// </summary>
        public static DataTable S10S_BCChiTietNhapXuatTheoLot(DateTime TuNgay, DateTime DenNgay, string MaKho, string MaHang, string NhomHang, string MaKh, string NhomKh, Guid idlot,string Type="0",string Lang="v")
        {
            var dt = Db.FetchTable("S10S_BCChiTietNhapXuatTheoLot", "@TuNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(TuNgay), "@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay),
                "@MaKho", System.Data.SqlDbType.NVarChar, MaKho, "@MaHang", System.Data.SqlDbType.NVarChar, MaHang, "@NhomHang", System.Data.SqlDbType.NVarChar, NhomHang,
                                                    "@MaKH", System.Data.SqlDbType.NVarChar, MaKh, "@NhomKH", System.Data.SqlDbType.NVarChar, NhomKh,
                                                    "@Idlot", System.Data.SqlDbType.UniqueIdentifier, idlot,
                                                    "@Type", System.Data.SqlDbType.NVarChar, Type,
                                                    "@Lang", System.Data.SqlDbType.NVarChar, Lang);
            return dt;
        }

        /// <summary>
        /// Expands each sold item into its raw-material lines. Each material's quantity is the item
        /// quantity times DinhLuong, computed in decimal: 3 × 0.25 gives 0.75. dtItem itself is not
        /// changed, because the loop walks a copy. The recipe is fetched once per item row. Prices
        /// and amounts are set to 0. A material used by two items appears as two separate rows.
        /// </summary>
        public static DataTable TinhXuatNVL(DataTable dtItem)
        {
            DataTable dt;
            DataTable dtb = GetData_PXK();
            DataTable dtTemp = dtItem.Copy();
            foreach (DataRow dr in dtTemp.Rows)
            {
                dt = GetData_DinhLuong(dr["MaHang"].ToString());
                foreach (DataRow dr1 in dt.Rows)
                {
                    DataRow dr2 = dtb.NewRow();
                    dr2["MaHang"] = dr1["MaNVL"];
                    dr2["MaBienThe"] = dr1["MaNVL"];
                    dr2["TenHang"] = dr1["TenNVL"];
                    dr2["DVT"] = dr1["TenDVT"];
                    dr2["MaDVT"] = dr1["MaDVT"];
                    dr2["TenDVT"] = dr1["TenDVT"];
                    dr2["MaKho"] = dr1["MaKho"];
                    dr2["TenKho"] = dr1["TenKho"];
                    // Null or non-numeric values become 0 through ToDecimal(0), which makes the
                    // line quantity 0.
                    dr2["SoLuong"] = dr["SoLuong"].ToDecimal(0) * dr1["DinhLuong"].ToDecimal(0);
                    dr2["GiaVon"] = 0;
                    dr2["ThanhTien"] = 0;
                    dr2["GhiChu"] = "";
                    dr2["LoaiNX"] = 0;
                    dr2["STTien"] = 0;
                    dr2["Huy"] = 0;
                    dtb.Rows.Add(dr2);
                }

            }
            return dtb;
        }

        #region Phieu Chuyển kho

        /// <summary>
        /// Only an explicit Yes proceeds. After the header and items are deleted by ID1, a delete
        /// notification for that ID1 is dispatched. No ledger rows are removed here.
        /// </summary>
        public static void DeletePCK(string ID1, string ID2, Action onOk = null)
        {
            var msgResult = Msg.ConfirmDelete(ID2);
            if (msgResult != DialogResult.Yes) return;

            DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", ID1, onOk);
            FormExtensions.FormEntity.DispatchDelete(EntityTableType.S01T_PhieuNXCKho_INFO, ID1);
        }

        /// <summary>
        /// Runs inside Db.ExecTranError. The linked receipt and issue IDs are read before the
        /// transfer header is deleted, because they cannot be looked up once the header is gone.
        /// </summary>
        public static void DeletePhieuCKCMa(string ID1)
        {
            Db.ExecTranError(db =>
            {
                //trả lại NXK
                DataTable dtb = db.ExecQuery_ReturnTable("select ID1PN,ID1PX from S01T_PhieuCKhoCMa_INFO where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);

                //Chuyển kho cmã
                DataUtil.DeleteVoucher("S01T_PhieuCKhoCMa_INFO", "S01T_PhieuCKhoCMa_ITEM", ID1);

                // Only the first linked row is used. The two linked vouchers are deleted, and the
                // notification is dispatched with the transfer's own ID1.
                if(dtb.Rows.Count>0)
                {
                    string ID1PN = dtb.Rows[0].GetString("ID1PN");
                    string ID1PX = dtb.Rows[0].GetString("ID1PX");

                    //trả lại NXK
                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", ID1PN);
                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", ID1PX);

                    FormExtensions.FormEntity.DispatchDelete(EntityTableType.S01T_PhieuNXCKho_INFO, ID1);

                }
            });
        }

        #endregion Phieu Chuyển kho
        public static string GetIDRefOfPNK(string ID1)
        {
            // A non-empty result means other vouchers already reference this one. DeletePNK and
            // DeletePXK then skip this ID.
            return DataUtil.QueryValueList("SELECT ID2=ID2Ref FROM dbo.S01T_PhieuNXCKho_INFO \r\n" +
                                 "WHERE ID1 = @ID1 AND Huy=0 GROUP BY ID2Ref",
                                     "@ID1", SqlDbType.NVarChar, ID1);
        }
        public static string GetIDRefOfPXK(string ID1)
        {
            return DataUtil.QueryValueList("SELECT ID2=ID2Ref FROM dbo.S01T_PhieuNXCKho_INFO \r\n" +
                                 "WHERE ID1 = @ID1 AND Huy=0 GROUP BY ID2Ref",
                                     "@ID1", SqlDbType.NVarChar, ID1);
        }


        /// <summary>
        /// Any answer other than No proceeds. Splitting on ';' keeps empty entries, so a trailing
        /// ';' sends an empty ID through the loop.
        /// </summary>
        public static void DeletePKK(string ID1List, string ID2List, Action action = null)
        {
            var msgResult = Msg.ConfirmDelete(ID2List);
            if (msgResult == DialogResult.No) return;

            var lsID1 = ID1List.Split(';').ToList();
            foreach (var ID1 in lsID1)
            {
                try
                {
                    // For each ID, the ledger rows in S10T_SoHangHoa and S10T_SoTongHop are
                    // deleted first, then the voucher, and then the notification is dispatched.
                    DataUtil.DeleteSoSach(ID1, "S10T_SoHangHoa", "S10T_SoTongHop");
                    DataUtil.DeleteVoucher("S01T_PhieuKiemKe_INFO", "S01T_PhieuKiemKe_Item", ID1, action);
                    FormExtensions.FormEntity.DispatchDelete(EntityTableType.S02T_PhieuDongGoi_INFO, ID1);
                }
                catch (Exception ex)
                {
                    Msg.DeleteError(ex);
                }
            }
        }
        /// <summary>
        /// Like DeletePKK, but a receipt that is already referenced is skipped with a warning that
        /// lists the referencing vouchers.
        /// </summary>
        public static void DeletePNK(string ID1List, string ID2List, Action action = null)
        {
            var msgResult = Msg.ConfirmDelete(ID2List);
            if (msgResult == DialogResult.No) return;

            var lsID1 = ID1List.Split(';').ToList();
            foreach (var ID1 in lsID1)
            {
                // This lookup runs outside the per-ID try, so an exception here is not reported
                // through Msg.DeleteError and leaves the loop.
                var ID2Ref = GetIDRefOfPNK(ID1);
                if (!string.IsNullOrEmpty(ID2Ref))
                {
                    Msg.Warning("Đã phát sinh chứng từ cho phiếu nhập kho này, không được phép xóa.\r\nChứng từ: " + ID2Ref);
                    continue;
                }
                try
                {
                    DataUtil.DeleteSoSach(ID1, "S10T_SoHangHoa", "S10T_SoTongHop");
                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", ID1, action);
                    FormExtensions.FormEntity.DispatchDelete(EntityTableType.S01T_PhieuNXCKho_INFO, ID1);
                }
                catch (Exception ex)
                {
                    Msg.DeleteError(ex);
                }
            }
        }

        /// <summary>
        /// Checks references in S09T_HopDong_INFO and deletes only the S09T_HopDong header and
        /// items; no ledger rows are touched.
        /// </summary>
        public static void DeleteDNNK(string ID1List, string ID2List, Action action = null)
        {
            var msgResult = Msg.ConfirmDelete(ID2List);
            if (msgResult == DialogResult.No) return;

            var lsID1 = ID1List.Split(';').ToList();
            foreach (var ID1 in lsID1)
            {
                var ID2Ref = DataUtil.QueryValueList("SELECT ID2=ID2Ref FROM dbo.S09T_HopDong_INFO \r\n" +
                                 "WHERE ID1 = @ID1 AND Huy=0 GROUP BY ID2Ref",
                                     "@ID1", SqlDbType.NVarChar, ID1);
                if (!string.IsNullOrEmpty(ID2Ref))
                {
                    Msg.Warning("Đã phát sinh chứng từ cho phiếu này, không được phép xóa.\r\nChứng từ: " + ID2Ref);
                    continue;
                }
                try
                {
                    DataUtil.DeleteVoucher("S09T_HopDong_INFO", "S09T_HopDong_ITEM", ID1, action);
                }
                catch (Exception ex)
                {
                    Msg.DeleteError(ex);
                }
            }
        }

        /// <summary>
        /// Same flow as DeletePNK, applied to issue vouchers: reference check, ledger delete,
        /// voucher delete, then notification.
        /// </summary>
        public static void DeletePXK(string ID1List, string ID2List, Action action = null)
        {
            var msgResult = Msg.ConfirmDelete(ID2List);
            if (msgResult == DialogResult.No) return;

            var lsID1 = ID1List.Split(';').ToList();
            foreach (var ID1 in lsID1)
            {
                var ID2Ref = GetIDRefOfPXK(ID1);
                if (!string.IsNullOrEmpty(ID2Ref))
                {
                    Msg.Warning("Đã phát sinh chứng từ cho phiếu xuất kho này, không được phép xóa.\r\nChứng từ: " + ID2Ref);
                    continue;
                }
                try
                {
                    DataUtil.DeleteSoSach(ID1, "S10T_SoHangHoa", "S10T_SoTongHop");
                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_Item", ID1, action);
                    FormExtensions.FormEntity.DispatchDelete(EntityTableType.S01T_PhieuNXCKho_INFO, ID1); 
                }
                catch (Exception ex)
                {
                    Msg.DeleteError(ex);
                }
            }
        }
    }

    internal static class KiemKeKhoData
    {
        /// <summary>
        /// Chooses the count procedure from the settings. Catch-weight takes precedence over
        /// lot-date when both are on, and the base procedure is used when neither is. Null filters
        /// are sent as empty strings; lang is passed as given.
        /// </summary>
        public static DataTable GetTonKiemKe(
             DateTime denNgay,
             string maKho,
             string maHang,
             string nhomHang,
             string lang)
        {
            string prodName = "S01S_PhieuKiemKe";

            if (PosThietLap.IsQLCatchWeight)
                prodName = "S01S_PhieuKiemKeCW";
            else if (PosThietLap.IsQLLotDate)
                prodName = "S01S_PhieuKiemKeLotDate";

            return Db.FetchTable(prodName,
                "@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(denNgay),
                "@MaKho", System.Data.SqlDbType.NVarChar, maKho ?? "",
                "@MaHang", System.Data.SqlDbType.NVarChar, maHang ?? "",
                "@NhomHang", System.Data.SqlDbType.NVarChar, nhomHang ?? "",
                "@lang", System.Data.SqlDbType.NVarChar, lang);
        }

        /// <summary>
        /// Sends the same fixed ID1 "Nothing1234" that GetData_PXK uses by default, here to the
        /// receipt item procedure.
        /// </summary>
        public static DataTable GetEmptyPhieuNhapItems(string lang)
        {
            return Db.FetchTable("S01S_GetDataItem_PhieuNhapKho",
                "@ID1", System.Data.SqlDbType.NVarChar, "Nothing1234",
                "@lang", System.Data.SqlDbType.NVarChar, lang);
        }

        /// <summary>
        /// Same fixed ID1, sent to the issue item procedure; with a Vietnamese lang this matches
        /// GetData_PXK's default call.
        /// </summary>
        public static DataTable GetEmptyPhieuXuatItems(string lang)
        {
            return Db.FetchTable("S01S_GetDataItem_PhieuXuatKho",
                "@ID1", System.Data.SqlDbType.NVarChar, "Nothing1234",
                "@lang", System.Data.SqlDbType.NVarChar, lang);
        }
    }
}
