/*
 * Static helpers for stock vouchers. They check an outgoing item list against a stored procedure
 * and ask the user to confirm, build item rows from chosen product rows, and open receipt, issue
 * and request forms pre-filled from a table. They also save and read voucher data, work out
 * material issue rows from a product recipe, and delete vouchers after confirmation. Behaviour
 * depends on the shared PosThietLap flags: IsCanhBao controls the export check, and
 * IsQLCatchWeight and IsQLM2 control how item quantities are built. Deletes run per ID1 in order:
 * ledger rows first where applicable, then the voucher tables, then a delete notification through
 * EntityTableType.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using EvteRo.Core;
using PrineVo.Enums;
using EvteRo.LotDate;
using C1.Win.C1FlexGrid;
using FastReport;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;


namespace EvteRo.Pos_Kho
{
    public static class PosKhos
    {
        #region Hàm dùng chung   

        /// <summary>
        /// Returns true when the export may go ahead: when IsCanhBao is off, when the check
        /// procedure returns null, or when the user answers Yes in the warning dialog. Only a
        /// non-Yes answer in that dialog returns false.
        /// </summary>
        public static bool CanhBaoXuatKho(DataTable dtItem)
        {
            if (PosThietLap.IsCanhBao)
            {
                // Copies only these nine columns, in this order, into the table sent as the
                // structured @TVP parameter. SQL Server maps table-valued parameter columns by
                // position, so reordering this list changes what the procedure receives.
                var dtbKiemTraXuat = DataUtil.CopyDataCol(dtItem, new[] { "MaHang", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID" });
                var dtb = Db.FetchTable(
                    "S01S_KiemTra_XuatKho",
                    "@TVP", SqlDbType.Structured, dtbKiemTraXuat,
                    "@type", SqlDbType.Int, 0);

                // Only a null result skips the dialog. Any returned table, even one with no rows,
                // is shown in CanhBaoXuatHang.
                if (dtb != null)
                {
                    var canhbao = new CanhBaoXuatHang(dtb);
                    if (canhbao.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Appends one new row to dtItem for each row in rows. Each new row gets quantity 1, the
        /// voucher id strID1, and the warehouse code and name currently selected in cbokho.
        /// </summary>
        public static void ChonMaHang_MuiltilKho(DataTable dtItem, DataRow[] rows, string strID1, SydaraComboBox cbokho)
        {
            foreach (var dr in rows)
            {
                DataRow drItem = dtItem.NewRow();
                // The lookup row's Code becomes the variant code, and its Name fills both TenHang
                // and TenHang2.
                var code = Convert.ToString(Cols.GetString("Code", dr));

                drItem.SetValue(Cols.MaBienThe, code);
                drItem.SetValue(Cols.TenHang, dr.GetString("Name"));
                drItem.SetValue(Cols.TenHang2, dr.GetString("Name"));
                drItem.SetValue(Cols.MaHang, dr.GetString(Cols.MaHang));
                drItem.SetValue(Cols.MaBarCode, dr.GetString(Cols.MaBarCode));                
                drItem.SetValue(Cols.TenSize, dr.GetString(Cols.TenSize));
                drItem.SetValue(Cols.TenMau, dr.GetString(Cols.TenMau));
                PosUIHelper.SetDvt(dr, drItem, "DVT");
                drItem.SetValue(Cols.ID1, strID1);
                // Every added row starts with a count of 1. The quantity fields and ThanhTien
                // below are all derived from this value.
                var sl = 1;
                drItem.SetValue(Cols.MaKho, cbokho.SelectedValue);
                drItem.SetValue(Cols.TenKho, cbokho.SelectedName);
                //bind theo dvt, m2 ,kg
                if (PosThietLap.IsQLCatchWeight)
                {
                    // In catch-weight mode the conversion factor HSQDCW is read once here. It is
                    // used for the final SoLuong further down, after any default formula has been
                    // bound.
                    var HSQD = dr.GetDouble(Cols.HSQDCW);
                    drItem.SetValue(Cols.MaDVTCW, dr.GetString(Cols.MaDVTCW));
                    drItem.SetValue(Cols.HSQDCW, HSQD);
                    drItem.SetValue(Cols.DoDai, dr.GetDouble(Cols.DoDai));
                    drItem.SetValue(Cols.DoRong, dr.GetDouble(Cols.DoRong));
                    drItem.SetValue(Cols.MoHinhGia, dr.GetString(Cols.MoHinhGia));

                    //Thêm vào để lấy công thức tự động bắn vào
                    if (PosThietLap.IsQLM2)
                    {
                        // The default formula is bound only when all three hold: M2 management is
                        // on, the factor is zero or negative, and a catch-weight unit code is
                        // present. With a positive factor no formula is applied.
                        if (dr.GetDouble("HSQDCW") <= 0)
                        {
                            if (!string.IsNullOrEmpty(dr.GetString("MaDVTCW")))
                            {
                                var CongThuc = dr["CongThuc"].ToText("");
                                drItem.SetValue(Cols.CongThuc, dr.GetString(Cols.CongThuc));

                                PosCongThuc.BindCongThucMacDinh(drItem, CongThuc);
                            }
                        }
                    }
                    // SoLuongCW holds the count and SoLuong holds count times factor. For example,
                    // HSQDCW 2.5 gives SoLuongCW 1 and SoLuong 2.5.
                    drItem.SetValue(Cols.SoLuongCW, sl);
                    drItem.SetValue(Cols.SoLuong, sl * HSQD);
                }
                else
                {
                    // Without catch weight only SoLuong is set, to 1.
                    drItem["SoLuong"] = sl;
                }

                // GiaBanSi from the lookup row becomes GiaVon. ThanhTien uses the count sl, not
                // the converted SoLuong, so a price of 50000 gives ThanhTien 50000 whatever the
                // factor.
                double dongia = dr["GiaBanSi"].ToDouble();
                drItem["GiaVon"] = dongia;
                drItem["ThanhTien"] = sl * dongia;
                dtItem.Rows.Add(drItem);
            }
        }
        #endregion


        #region Yêu cầu nhập

        /// <summary>
        /// With at least one row, creates the receipt form and sets its OnLoadPNK callback to fill
        /// it from dtb through FromPXK, then shows it. With an empty table it only shows an info
        /// message and opens no form.
        /// </summary>
        public static void Create_PNK(DataTable dtb, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtb.Rows.Count < 1)
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
            else
            {
                var frm = new S01F_PhieuNhapKho();
                // The callback is assigned before MainUI.ShowChungTu, so it is in place when the
                // form is displayed.
                frm.OnLoadPNK = f => f.FromPXK(dtb, VcTypeReft, GhiChu);
                MainUI.ShowChungTu(frm);
            }
        }
        /// <summary>
        /// Same pattern for the receipt request form, which is filled through FromReftVoucher with
        /// the reference type and note.
        /// </summary>
        public static void Create_DNNK(DataTable dtb, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtb.Rows.Count < 1)
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
            else
            {
                var frm = new S01F_PhieuDeNghiNK();
                frm.OnLoadPNK= f => f.FromReftVoucher(dtb, VcTypeReft, GhiChu);
                MainUI.ShowChungTu(frm);
            }
        }
        /// <summary>
        /// Same pattern for the issue form, which uses its OnLoadPXK callback.
        /// </summary>
        public static void Create_PXK(DataTable dtb, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtb.Rows.Count < 1)
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
            else
            {
                var frm = new S01F_PhieuXuatKho();
                frm.OnLoadPXK = f => f.FromReftVoucher(dtb, VcTypeReft, GhiChu);
                MainUI.ShowChungTu(frm);
            }
        }

        /// <summary>
        /// Same pattern for the issue request form, which is filled through FromReftVoucher.
        /// </summary>
        public static void Create_DNXK(DataTable dtb, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtb.Rows.Count < 1)
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
            else
            {
                var frm = new S01F_PhieuDeNghiXK();
                frm.OnLoadPXK = f => f.FromReftVoucher(dtb, VcTypeReft, GhiChu);
                MainUI.ShowChungTu(frm);
            }
        }
        #endregion

        #region kho

        /// <summary>
        /// Writes the header table keyed on ID1, then the item table keyed on ID, through the
        /// caller's executor. Nothing is committed or disposed here, so any transaction scope
        /// belongs to the caller.
        /// </summary>
        public static void Save(DataTable dtInfo, DataTable dtItem, DbExecutor db)
        {
            db.ExecUpdate("S01T_PhieuNXCKho_INFO", "ID1", dtInfo);
            db.ExecUpdate("S01T_PhieuNXCKho_ITEM", "ID", dtItem);
        }
        public static DataTable GetDtb_TonKhoDauKy(string DenNgay, string MaKho = "", string MaHang = "", int Type = 0, string MaBP = "")
        {

            return Db.FetchTable("S10S_LayTonKhoDauKy",
                                                  "@DenNgay", SqlDbType.NVarChar, DenNgay,
                                                  "@MaHang", SqlDbType.NVarChar, MaHang,
                                                  "@MaKho", SqlDbType.NVarChar, MaKho,
                                                  "@Type", SqlDbType.NVarChar, Type,
                                                  "@MaBP", SqlDbType.NVarChar, MaBP,
                                                  "@User", SqlDbType.NVarChar, CurrentUser.User);
        }

        public static void BindGridFromCboBarcode(DataRow dr, DataTable dtb)
        {
        }

        /// <summary>
        /// Returns SLDK from the first returned row, or 0 when there are no rows. Any exception is
        /// caught and also returns 0, so callers see the same value for a failure and for zero
        /// stock.
        /// </summary>
        public static double GetValue_TonKhoDauKy(string DenNgay, string MaKho = "", string MaHang = "", int Type = 0, string MaBP = "")
        {
            try
            {
                using (var db = new DbExecutor())
                {
                    var dtb = GetDtb_TonKhoDauKy(DenNgay, MaKho, MaHang, Type, MaBP);
                    if (dtb.Rows.Count > 0)
                        return dtb.Rows[0]["SLDK"].ToDouble();
                    else return 0;
                }
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Extension on the warehouse combo box that copies its selected code and name onto every
        /// accessible row of the grid's table. It returns at once when the table is null or empty.
        /// </summary>
        public static void ProcessChangeKho(this SydaraComboBox cboMaKho, AdaGrid g, bool IsNewForm)
        {
            var tb = g.Table;
            if (tb == null || tb.Rows.Count < 1) return;

            string maKho = cboMaKho.SelectedValue;
            string tenKho = cboMaKho.aaValueName;

            // The user is asked only when the MaKho column is visible. With the column hidden, the
            // change is applied without a prompt.
            bool canDo = false;
            if (g.Column("MaKho").IsVisible)
            {
                var mes = "Bạn có muốn thay đổi kho cho các mã hàng ?";
                canDo = Msg.Question(mes) == DialogResult.Yes;
            }
            else
                canDo = true;
            if (canDo)
            {
                try
                {
                    // Redraw stays off during the row loop, and the finally block turns it back on
                    // even if a SetValue throws.
                    g.Redraw = false;

                    foreach (DataRow row in tb.Rows)
                    {
                        // Rows for which CanAccess returns false keep their old warehouse.
                        if (row.CanAccess())
                        {
                            row.SetValue(Cols.MaKho, maKho);
                            row.SetValue(Cols.TenKho, tenKho);
                        }
                    }
                }
                finally { g.Redraw = true; }
            }
        }
        #endregion

        #region Reports


        /// <summary>
        /// Report data for an issue voucher. The executor is disposed once the table has been
        /// returned.
        /// </summary>
        public static DataTable GetReport_PhieuXuatKho(string ID1, string lg, int Type)
        {
            using (var db = new DbExecutor()) {
                return db.ExecProc_ReturnTable("S01S_GetReport_PhieuXuatKho",
                                                                     "ID1", ID1,
                                                                     "@lang", lg,
                                                                     "@Type", Type); }
        }
        /// <summary>
        /// Report data for a transfer voucher, read through Db.ProcDataReader with the same three
        /// parameters.
        /// </summary>
        public static DataTable GetReport_PhieuChuyenKho(string ID1, string lg, int Type)
        {
            return Db.ProcDataReader("S01S_GetReport_PhieuChuyenKho",
                                                                 "ID1", ID1,
                                                                 "@lang", lg,
                                                                 "@Type", Type);
        }

        /// <summary>
        /// Product data for the code given in MaHang, in the requested language.
        /// </summary>
        public static DataTable GetDataHangHoaByBarCode(string MaHang, string lang)
        {
            using(var db=new DbExecutor())
            return db.ExecProc_ReturnTable("GetDataHangHoaByBarCode",
                                                                  "@MaHang", MaHang,
                                                                  "@lang", lang);
        }

        /// <summary>
        /// The inner join on MaTP drops finished-product rows with no matching goods row. The left
        /// join keeps rows whose MaNVL has no match, leaving TenNVL null.
        /// </summary>
        public static DataTable GetNhapThanhPham()
        {
            string strSql = "SELECT a.*,b.TenHang_V AS TenTP,c.TenHang_V AS TenNVL FROM dbo.S06T_ThanhPham a INNER JOIN dbo.S00T_HangHoa b ON a.MaTP = b.MaHang LEFT JOIN dbo.S00T_HangHoa c  ON  a.MaNVL = c.MaHang";
            using (var db = new DbExecutor()) { return db.ExecQuery_ReturnTable(strSql); }
        }


        public static DataTable GetCodeName_HangHoaByBarcode()
        {
            // Passes an empty filter to the procedure.
            return Db.ProcDataReader("S00S_GetCodeName_HangHoaByBarcode", "@strFilter", string.Empty);
        }

        /// <summary>
        /// Looks up the ID1 of a non-cancelled header (Huy = 0) whose Field2 equals the given ID.
        /// Any exception returns an empty string.
        /// </summary>
        public static string GetIDPhieuXuatNVLTP(string maPhieuChaID2)
        {
            try
            {
                string strSql = "select ID1 from S01T_PhieuNXCKho_INFO where Field2 = @Field2 and Huy = 0";
                return (string)Db.QueryScalar(strSql, "@Field2", SqlDbType.NVarChar, maPhieuChaID2);
            }
            catch
            {
                return "";
            }
        }
        #endregion


        #region For thanh pham

        public static DataTable GetData_DinhLuong(string MaTP, string lang = "v")
        {
            return Db.FetchTable("S06S_GetData_DinhLuong",
                "@MaMon", SqlDbType.NVarChar, MaTP,
                "@lang", SqlDbType.NVarChar, lang);
        }
        /// <summary>
        /// TinhXuatNVL calls this with the defaults and uses the returned table as the target for
        /// new issue rows.
        /// </summary>
        public static DataTable GetData_PXK(string sid1 = "Nothing1234", string lang = "v")
        {
            return Db.FetchTable("S01S_GetDataItem_PhieuXuatKho",
                "@ID1", SqlDbType.NVarChar, sid1,
                "@lang", SqlDbType.NVarChar, lang);
        }
        /// <summary>
        /// Both dates are converted with SqlValue and sent as NVarChar, while idlot is sent as a
        /// uniqueidentifier.
        /// </summary>
        public static DataTable S10S_BCChiTietNhapXuatTheoLot(DateTime TuNgay, DateTime DenNgay, string MaKho, string MaHang, string NhomHang, string MaKh, string NhomKh, Guid idlot, string Type = "0", string Lang = "v")
        {
            return Db.FetchTable("S10S_BCChiTietNhapXuatTheoLot",
                "@TuNgay", SqlDbType.NVarChar, TuNgay.SqlValue(),
                "@DenNgay", SqlDbType.NVarChar, DenNgay.SqlValue(),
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
        /// Builds issue rows for raw materials: one row per recipe line of each item, with SoLuong
        /// equal to the item quantity times DinhLuong. For example, 3 units with DinhLuong 0.25
        /// gives 0.75. Rows for the same material coming from different items are not merged.
        /// </summary>
        public static DataTable TinhXuatNVL(DataTable dtItem)
        {
            var dtPhieuXuat = GetData_PXK();
            DataTable dtbSub;
            // The loop reads a copy of dtItem, so the caller's table is left unchanged.
            var dtTam = dtItem.Copy();
            foreach (DataRow dr in dtTam.Rows)
            {
                // One recipe query runs for every item row.
                dtbSub = GetData_DinhLuong(dr["MaHang"].ToString());
                foreach (DataRow drSub in dtbSub.Rows)
                {
                    DataRow drItem = dtPhieuXuat.NewRow();
                    drItem["MaHang"] = drSub["MaNVL"];
                    drItem["MaBienThe"] = drSub["MaNVL"];
                    drItem["TenHang"] = drSub["TenNVL"];
                    drItem["DVT"] = drSub["TenDVT"];
                    drItem["MaDVT"] = drSub["MaDVT"];
                    drItem["TenDVT"] = drSub["TenDVT"];
                    drItem["MaKho"] = drSub["MaKho"];
                    drItem["TenKho"] = drSub["TenKho"];
                    //Tính số lượng Định Lượng x SLThành Phẩm                        
                    drItem["SoLuong"] = dr["SoLuong"].ToDecimal() * drSub["DinhLuong"].ToDecimal();
                    // Generated rows carry zero cost and amount, LoaiNX 0 and Huy 0.
                    drItem["GiaVon"] = 0;
                    drItem["ThanhTien"] = 0;
                    drItem["GhiChu"] = "";
                    drItem["LoaiNX"] = 0;
                    drItem["STTien"] = 0;
                    drItem["Huy"] = 0;
                    dtPhieuXuat.Rows.Add(drItem);
                }
            }
            return dtPhieuXuat;
        }
        #endregion

        #region Phiếu kiem cho ma và phieu kiem
        /// <summary>
        /// Any answer other than Yes stops here. After the delete, a Voucher delete notification is
        /// dispatched for ID1, and onOk is handed to DeleteVoucher.
        /// </summary>
        public static void DeletePCK(string ID1, string ID2, Action onOk = null)
        {

            if (Msg.ConfirmDelete(ID2) != DialogResult.Yes) return;
            DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", ID1, onOk);
            EntityTableType.Voucher.DispatchDelete(ID1);

        }
        /// <summary>
        /// Deletes a transfer voucher and the two stock vouchers linked to it. All of this runs
        /// inside the callback given to ExecTranError.
        /// </summary>
        public static void DeletePhieuCKCMa(string ID1)
        {
            PrineVo.Db.ExecTranError(db =>
            {
                //xoa phiếu kiem
                var dtb = db.ExecQuery_ReturnTable("select ID1PN,ID1PX from S01T_PhieuCKhoCMa_INFO where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);

                // The linked ids were read just before this delete, because the header row holding
                // ID1PN and ID1PX is removed here.
                DataUtil.DeleteVoucher("S01T_PhieuCKhoCMa_INFO", "S01T_PhieuCKhoCMa_ITEM", ID1);
                // The linked vouchers are deleted and the notification for ID1 is dispatched only
                // when the header row was found.
                if (dtb.Rows.Count > 0)
                {
                    //xoa phiếu nhap và phiéu xuat
                    string strIDPX = dtb.Rows[0].GetString("ID1PN");
                    string strIDPN = dtb.Rows[0].GetString("ID1PX");

                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", strIDPX);
                    DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", strIDPN);

                    EntityTableType.Voucher.DispatchDelete(ID1);

                }
            });
        }


        /// <summary>
        /// Collects the distinct ID2Ref values of non-cancelled headers for ID1. A non-empty result
        /// makes DeletePNK refuse the delete.
        /// </summary>
        public static string GetIDRefOfPNK(string ID1)
        {
            return DataUtil.QueryValueList(@"SELECT ID2=ID2Ref FROM dbo.S01T_PhieuNXCKho_INFO 
WHERE ID1 = @ID1 AND Huy=0 GROUP BY ID2Ref", "@ID1",SqlDbType.NVarChar, ID1);
        }

        /// <summary>
        /// Runs the same query as GetIDRefOfPNK. DeletePXK uses its result to block deletes.
        /// </summary>
        public static string GetIDRefOfPXK(string ID1)
        {
            return DataUtil.QueryValueList(@"SELECT ID2=ID2Ref FROM dbo.S01T_PhieuNXCKho_INFO 
WHERE ID1 = @ID1 AND Huy=0 GROUP BY ID2Ref", "@ID1",SqlDbType.NVarChar, ID1);
        }


        /// <summary>
        /// Only an explicit No cancels here, unlike DeletePCK, which needs Yes to proceed. Each id
        /// from the semicolon list is handled on its own, and an exception is reported and the loop
        /// moves on.
        /// </summary>
        public static void DeletePKK(string ID1List, string ID2List, Action action = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            // String.Split keeps empty entries, so "A;B;" yields "A", "B" and "", and the empty id
            // is processed as well.
            var list = ID1List.Split(';').ToList();
            foreach (var id in list)
            {
                try
                {
                    // Ledger rows are deleted before the voucher itself, and a ParentVoucher
                    // notification follows the voucher delete.
                    DataUtil.DeleteSoSach(id, new[] { "S10T_SoHangHoa", "S10T_SoTongHop" });
                    DataUtil.DeleteVoucher("S01T_PhieuKiemKe_INFO", "S01T_PhieuKiemKe_Item", id, action);
                    EntityTableType.ParentVoucher.DispatchDelete(id);
                }
                catch (Exception ex) { Msg.DeleteError(ex); }
            }
        }

        /// <summary>
        /// Each id is refused with a warning listing its references when GetIDRefOfPNK returns any.
        /// Otherwise its ledger rows, voucher and notification are removed, and failures are
        /// reported per id.
        /// </summary>
        public static void DeletePNK(string ID1List, string ID2List, Action action = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var list = ID1List.Split(';').ToList();
            foreach (var id in list)
            {
                string ID2 = PosKhos.GetIDRefOfPNK(id);
                if (!string.IsNullOrEmpty(ID2))
                {
                    Msg.Warning("Đã phát sinh chứng từ cho phiếu nhập kho này, không được phép xóa.\r\nChứng từ: " + ID2);
                }
                else
                {
                    try
                    {
                        DataUtil.DeleteSoSach(id, new[] { "S10T_SoHangHoa", "S10T_SoTongHop" });
                        DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_ITEM", id, action);
                        EntityTableType.Voucher.DispatchDelete(id);
                    }
                    catch (Exception ex) { Msg.DeleteError(ex); }
                }
            }
        }
        /// <summary>
        /// For request vouchers, the reference check and the delete both use the S09T_HopDong
        /// tables. No ledger rows are removed and no notification is dispatched.
        /// </summary>
        public static void DeleteDNNK(string ID1List, string ID2List, Action action = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var list = ID1List.Split(';').ToList();
            foreach (var id in list)
            {
                string ID2 = DataUtil.QueryValueList("SELECT ID2=ID2Ref FROM dbo.S09T_HopDong_INFO \r\nWHERE ID1 = @ID1 AND Huy=0 GROUP BY ID2Ref", "@ID1", SqlDbType.NVarChar, id);
                if (!string.IsNullOrEmpty(ID2))
                {
                    Msg.Warning("Đã phát sinh chứng từ cho phiếu này, không được phép xóa.\r\nChứng từ: " + ID2);
                }
                else
                {
                    try
                    {
                        DataUtil.DeleteVoucher("S09T_HopDong_INFO", "S09T_HopDong_ITEM", id, action);
                    }
                    catch (Exception ex) { Msg.DeleteError(ex); }
                }
            }
        }


        /// <summary>
        /// Same flow as DeletePNK, with the reference check done through GetIDRefOfPXK.
        /// </summary>
        public static void DeletePXK(string ID1List, string ID2List, Action action = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;

            var list = ID1List.Split(';').ToList();
            foreach (var id in list)
            {
                string ID2 = PosKhos.GetIDRefOfPXK(id);
                if (!string.IsNullOrEmpty(ID2))
                {
                    Msg.Warning("Đã phát sinh chứng từ cho phiếu xuất kho này, không được phép xóa.\r\nChứng từ: " + ID2);
                }
                else
                {
                    try
                    {
                        DataUtil.DeleteSoSach(id, new[] { "S10T_SoHangHoa", "S10T_SoTongHop" });
                        DataUtil.DeleteVoucher("S01T_PhieuNXCKho_INFO", "S01T_PhieuNXCKho_Item", id, action);
                        EntityTableType.Voucher.DispatchDelete(id);
                    }
                    catch (Exception ex) { Msg.DeleteError(ex); }
                }
            }
        }
        #endregion
    }
}
