/*
 * Defines a set of lookup editors, each a LookupEditor subclass whose Setup gives its combo a data
 * source: a stored procedure with parameters, inline SQL, or a fetch delegate. Setup also decides
 * whether a blank row is offered and which grid columns take values from the picked row. When a
 * lookup is used inside a grid, GridStartEdit copies values from the current row or form combos
 * into query parameters, and GridSelectedRow copies the chosen DataRow back into the grid row and
 * recomputes amounts. Form hooks such as OnNewItem, OnViewItem and OnFormEvent set the default
 * selection for a new or viewed record. Several lookups are enabled only when a PosThietLap
 * setting is on.
 */
using Sydara.Lookup;
using TalriRo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Lookup
{
    /// <summary>
    /// Partner list from S00S_GetCodeName_KHISNganHang in the user's language; adding a new entry
    /// opens the customer form with an empty code.
    /// </summary>
    [LookupAttribute(MenuList = "lblS010_DSDoiTac")]
    [LookupColumnCode("Mã", 200)]
    [LookupColumnName("Tên", 450)]
    public class LookupKhachHangIsNganHang : LookupEditor
    {
        protected override Form OnFormAddNew()
        {
            return Pos_DanhMuc.S00F_KhachHang.NewKhachHang("");
        }

        public override void Setup()
        {

            // Starts with no blank row; the branch below sets the final value depending on whether
            // the combo sits in a grid.
            cbo.aaInsertRowNull = false;
            cbo.AddStore("S00S_GetCodeName_KHISNganHang");
            cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);

            if (cbo.CurrentGrid != null)
            {
                // In a grid a blank row lets the cell be cleared, and the picked Name is written
                // to both DienGiai and TenKH.
                cbo.aaInsertRowNull = true;
                cbo.WithBindColToGrid("DienGiai", "Name");
                cbo.WithBindColToGrid("TenKH", "Name");
            }
            else
            {
                cbo.aaInsertRowNull = false;
            }
            // OnAddNewField is set to Cols.MaKH, the same field LookupKhachHang sets by the
            // literal "MaKH".
            this.cbo.OnAddNewField = TalriRo.Cols.MaKH;

        }
    }


	/// <summary>
	/// Payment-plan lookup; in a grid, the plan's SoNgayTT is copied into DebtLimitDay.
	/// </summary>
	[LookupAttribute("MaKHTT", "Đ.Khoản TT")]
    public class LookupKeHoachTT : LookupEditor
    {
        private DataTable GetCodeName_KeHoachTT()
        {
            // Only plans with LoaiKHTT = 'DM' are listed, and SoNgayTT is returned alongside Code
            // and Name so the grid binding below can use it.
            return PrineVo.Db.QueryReturnTable(@"select Code=MaKHTT,[Name]=TenKHTT_V,SoNgayTT
from dbo.S00T_KeHoacTT where LoaiKHTT = 'DM'");
        }

        public override void Setup()
        {

            cbo.aaInsertRowNull = true;
            cbo.WithFetchTable(this.GetCodeName_KeHoachTT);
            if (cbo.CurrentGrid != null)
            {

                cbo.WithBindColToGrid("DebtLimitDay", "SoNgayTT"); //Hạn thanh toán dự kiến

            }
        }

    }



	/// <summary>
	/// Processing-type lookup, available only when PosThietLap.IsQLM2 is on; it lists types with
	/// Huy = 0 together with their unit price, formula and note.
	/// </summary>
	[LookupAttribute]
    [LookupColumnCode("Mã", 100)]
    [LookupColumnName("Tên", 150)]
    [LookupColumn("DonGiaGC", "Giá", 100)]
    [LookupColumn("CongThuc", "Công thức", 100)]
    [LookupColumn("GhiChu", "Ghi chú", 150)]
    class LoaiGiaCongLookup : LookupEditor
    {
        public override bool AllowUse => PosThietLap.IsQLM2;
        public override void Setup()
        {
            string sql = @"SELECT Code=MaGC,Name=TenGC_V,DonGiaGC,CongThuc,GhiChu 
FROM dbo.S00T_LoaiGC
WHERE Huy = 0";
            cbo.AddSQL(sql);


            if (cbo.CurrentGrid != null)
            {


                // LoaiGC takes the Code and DonGiaGC the price of the picked type.
                cbo.WithBindColToGrid("LoaiGC", "Code");

                cbo.WithBindColToGrid("DonGiaGC", "DonGiaGC");
            }
        }



        /// <summary>
        /// The picked DataRow is not read here; the row's amounts are recomputed by
        /// PosUIHelper.CapNhatThanhTienGC on the grid.
        /// </summary>
        public override void GridSelectedRow(DataRow dr)
        {
            PosUIHelper.CapNhatThanhTienGC(this.g);
        }
    }


/// <summary>
/// Currency-type lookup whose rows come from DanhMucs.GetData_LoaiTienTe.
/// </summary>
[LookupAttribute(MenuList = "lblS00T_LoaiTienTe")]
    class LoaiTienTeLookup : LookupEditor
    {

        public override void Setup()
        {
            cbo.WithFetchTable(DanhMucs.GetData_LoaiTienTe);
        }

    }

    /// <summary>
    /// Vehicle-type lookup backed by S00S_GetCodeName_LoaiXe in the user's language, with no blank
    /// row.
    /// </summary>
    [LookupAttribute]
    [LookupColumnCode("Mã loại xe", 200)]
    [LookupColumnName("Tên loại xe", 450)]
    public class LookupLoaiXe : LookupEditor
    {

        public override void Setup()
        {
            cbo.aaInsertRowNull = false;
            cbo.AddStore("S00S_GetCodeName_LoaiXe");
            cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);

            // Passes the combo and the DmChungLGLoader type to PosEditor.TruyVanDMClick.
            PosEditor.TruyVanDMClick(this.cbo, typeof(EvteRo.VanChuyen.DmChungLGLoader));
            // This binding has no CurrentGrid check, unlike most lookups here: the picked Name
            // always goes to Field3.
            cbo.WithBindColToGrid("Field3", "Name");
        }

    }


    /// <summary>
    /// Vehicle-type lookup that also carries transport, loading and handling prices from
    /// LG_GetLoaiXe_GiaVC.
    /// </summary>
    [LookupAttribute]
    [LookupColumnCode("Mã loại xe", 200)]
    [LookupColumnName("Tên loại xe", 450)]
    public class LookupLoaiXeGiaVanChuyen : LookupEditor
    {

        public override void Setup()
        {
            cbo.AddStore("LG_GetLoaiXe_GiaVC");
            // All filters start as empty strings or false, and nothing in this class updates them
            // after Setup.
            cbo.AddParams("@MaBG", SqlDbType.NVarChar, "");
            cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
            cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            cbo.AddParams("@ApGiaDHVC", SqlDbType.NVarChar, false);
            cbo.AddParams("@LoaiDHVC", SqlDbType.NVarChar, "");
            cbo.AddParams("@TuyenGH", SqlDbType.NVarChar, "");
            PosEditor.TruyVanDMClick(this.cbo, typeof(EvteRo.VanChuyen.DmChungLGLoader));
        }

        /// <summary>
        /// Writes the picked Code as the cell text and the Name into Field2, then fills prices and
        /// amounts only when the row has a positive DonGiaVC.
        /// </summary>
        public override void GridSelectedRow(DataRow dr)
        {
            g.EditorText = CoreCols.GetString("Code", dr);

			CoreCols.SetValue("Field2", g, CoreCols.GetString("Name", dr));

			if (CoreCols.GetDouble("DonGiaVC", dr) > 0)
			{
				CoreCols.SetValue("DonGiaVC", g, CoreCols.GetDouble("DonGiaVC", dr));
				
                var donGiaVC = CoreCols.GetDouble("DonGiaVC", dr);
                var donGiaXN = CoreCols.GetDouble("DonGiaXN", dr);
                var donGiaTX = CoreCols.GetDouble("DonGiaTX", dr);
                // The grid's current quantity drives every amount below; a quantity of 0 becomes
                // 1, so a fresh row is priced for one vehicle.
                double q = CoreCols.GetDouble(Cols.SoLuong, g);

				if (q == 0)
				{
					q = 1;
				}
				// Example: SoLuong 3, DonGiaVC 200000, DonGiaXN 50000, DonGiaTX 0 gives
				// ThanhTienVC = RoundSoTien(600000), ThanhTienXN = RoundSoTien(150000) and
				// ThanhTienTX 0.
				CoreCols.SetValue("SoLuong", g, q);
				CoreCols.SetValue("DonGiaVC", g, donGiaVC);
                CoreCols.SetValue("DonGiaTX", g, donGiaTX);
                CoreCols.SetValue("ThanhTienTX", g, NumUtils.RoundSoTien(q * donGiaTX));
                CoreCols.SetValue("DonGiaXN", g, donGiaXN);
                CoreCols.SetValue("ThanhTienXN", g, NumUtils.RoundSoTien(q * donGiaXN));
                CoreCols.SetValue("ThanhTienVC", g, NumUtils.RoundSoTien(q * donGiaVC));
                
            }
            else
			{
				// With no positive transport price, only the quantity is reset to 1; existing
				// prices and amounts in the row are left as they were.
				CoreCols.SetValue("SoLuong", g, 1);
			}
            

        }

    }




    /// <summary>
    /// Lot/expiry lookup, available only when PosThietLap.IsQLLotDate is on; it lists lots of the
    /// row's item with quantities in, out and remaining, plus unit cost.
    /// </summary>
    [LookupAttribute]
    [LookupColumn("MaBienThe", "Mã hàng", 120)]
    [LookupColumn("SoLot", "Số lot", 250)]
    [LookupColumn("HanDung", "Hạn dùng", 140)]
    [LookupColumn("SLN", "SLN", 100)]
    [LookupColumn("SLX", "SLX", 100)]
    [LookupColumn("SLCLai", "SL còn lại", 100)]
    [LookupColumn("DonGia", "Đơn giá", 130)]
    public class LotDateLookup : LookupEditor
    {
        public override bool AllowUse => PosThietLap.IsQLLotDate;
        /// <summary>
        /// Refreshes the procedure parameters from the current row and form each time a grid cell
        /// starts editing, so the lot list matches that row's item and warehouse.
        /// </summary>
        public override void GridStartEdit()
        {
            this.cbo.UpdateParam("@MaHang", g.GetValueString("MaBienThe", ""));

            string maKho = "";

            // Warehouse order: a transfer form always uses cboKhoXuat; otherwise the row's MaKho,
            // then the form's cboMaKho, then, for an SoLotN or SoLotX column, cboKhoNhap or
            // cboKhoXuat.
            var form = g.FindForm();
            if (form is Pos_Kho.S01F_PhieuChuyenKho)
            {
                maKho = cbo.FindCombo("cboKhoXuat")?.SelectedValue;
            }
            else
            {
                maKho = g.GetValueString("MaKho", "");
                if (string.IsNullOrEmpty(maKho))
                {
                    maKho = cbo.FindCombo("cboMaKho")?.SelectedValue;
                    if (string.IsNullOrEmpty(maKho))
                    {
                        // Example: no MaKho in the row, cboMaKho empty, and editing SoLotN, so the
                        // warehouse comes from cboKhoNhap; any other column leaves maKho empty.
                        var colname = g.Cols[g.Col].Name;
                        if (TalriRo.CoreCols.Is("SoLotN", colname))
                        {
                            maKho = g.FindFormCombo("cboKhoNhap")?.SelectedValue;
                        }
                        else if (TalriRo.CoreCols.Is("SoLotX", colname))
                        {
                            maKho = g.FindFormCombo("cboKhoXuat")?.SelectedValue;
                        }
                    }
                }
            }
            
            this.cbo.UpdateParam("@MaKho", maKho);
            // The quantity sent as @SoLuongXuat is read from SoLuongNhap and falls back to 1.
            this.cbo.UpdateParam("@SoLuongXuat", g.GetValueInt("SoLuongNhap", 1));
            this.cbo.UpdateParam("@DonViTinhXuat ", g.GetValueString("MaDonViT", ""));
        }
        /// <summary>
        /// Declares the four parameters that GridStartEdit updates by name; names here and there
        /// must match character for character.
        /// </summary>
        public override void Setup()
        {
            this.cbo.AddStore("S00S_GetLot_TheoMaHang");
            this.cbo.AddParams("@MaKho", SqlDbType.NVarChar, "");
            this.cbo.AddParams("@SoLuongXuat", SqlDbType.Int, 1);
            this.cbo.AddParams("@DonViTinhXuat ", SqlDbType.NVarChar, "");
            this.cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");

            // The combo value is the lot's IdLot, while the cell shows SoLot.
            this.cbo.ValueColumnName = "IdLot";
            this.cbo.DisplayColumnName = "SoLot";
            this.cbo.aaInsertRowNull = true;
        }

        /// <summary>
        /// Copies lot number, lot id and expiry into the row, then writes the lot's DonGia into
        /// GiaVonN or GiaVonX when that is the current column, and into GiaVon otherwise.
        /// </summary>
        public override void GridSelectedRow(DataRow dr)
        {
            g.EditorText = CoreCols.GetString(Cols.SoLot, dr);
            CoreCols.SetValue(Cols.SoLot, g, dr[Cols.SoLot]);
            CoreCols.SetValue(Cols.IdLot, g, dr[Cols.IdLot]);
            CoreCols.SetValue(Cols.HanDung, g, dr[Cols.HanDung]);
            var sExpr = "GiaVon";
            var colname = g.Cols[g.Col].Name;
            if (CoreCols.Is("GiaVonN", colname))
                sExpr = "GiaVonN";
            else if (CoreCols.Is("GiaVonX", colname))
                sExpr = "GiaVonX";
            CoreCols.SetValue(sExpr, g, CoreCols.GetDouble("DonGia", dr));
        }
    }

    /// <summary>
    /// Price-model lookup, available only when PosThietLap.IsQLCatchWeight is on.
    /// </summary>
    [LookupAttribute]
    public class LookupMoHinhGia : LookupEditor
    {
        public override bool AllowUse => PosThietLap.IsQLCatchWeight;
        public override void Setup()
        {

            cbo.WithFetchTable(() => PrineVo.Core.DataFuncs.SysList.GetListMoHinhGia());
        }

        /// <summary>
        /// Stores the picked model code in MoHinhGia and sets the row's selling price from the
        /// item-variant data, using GiaBan on the wholesale invoice form and DonGia elsewhere.
        /// </summary>
        public override void GridSelectedRow(DataRow dr)
        {

            string sttGiaDVT = "MoHinhGia";
            string colGiaBan = "DonGia";

            var frmCheck = this.g.FindForm();
            if (frmCheck is BanHang.S04F_HoaDonBanSi)
            {
                colGiaBan = "GiaBan";
            }
            try
            {

                // Drawing is suspended during the writes; the finally block turns it back on even
                // when an exception is logged.
                g.Redraw = false;
                g.EditorText = CoreCols.GetString("Code", dr);
                g[g.Row, sttGiaDVT] = CoreCols.GetString("Code", dr);

                var comboMaBT = g.FindComboMaBienTheData();
                if (comboMaBT != null)
                {
                    // Finds the variant row whose Code equals the row's MaBienThe in the combo
                    // data of the variant column.
                    DataRow dr2 = PrineVo.DataUtil.SelectOne(comboMaBT, "Code='" + g[g.Row, "MaBienThe"] + "'");
                    if (!string.IsNullOrEmpty(colGiaBan) || !string.IsNullOrWhiteSpace(colGiaBan))
                    {
                        var mohinh = CoreCols.GetInt("Code", dr, 0);
                        // Model codes below 2 take GiaDVTCB and others GiaDVTCW; a code of 1 gives
                        // GiaDVTCB, 2 gives GiaDVTCW, and a non-numeric code reads as 0, giving
                        // GiaDVTCB.
                        g[g.Row, colGiaBan] = mohinh < 2 ? CoreCols.GetDouble("GiaDVTCB", dr2) : CoreCols.GetDouble("GiaDVTCW", dr2);
                       
                        
                    }


                }
            }
            catch (Exception ex)
            {
                PrineVo.Views.Msg.LogError(ex);
            }
            finally
            {
                // Re-evaluates discount, VAT, goods amount and total in that order, whether or not
                // the price update succeeded.
                this.g.Eval(this.g.Rows[this.g.Row], "TienCK2");
                this.g.Eval(this.g.Rows[this.g.Row], "TienVAT");
                this.g.Eval(this.g.Rows[this.g.Row], "TienHang");
                this.g.Eval(this.g.Rows[this.g.Row], "ThanhTien");
                g.Redraw = true;
            }

        }
    }

    /// <summary>
    /// Payment-method lookup whose list can be narrowed by the HinhThuc property.
    /// </summary>
    [LookupAttribute("HinhThuc", "Hình thức", MenuList = "lblS009_HinhThucTT")]
    public class LookupHinhThucTT : LookupEditor
    {

        public string HinhThuc
        {
            get;
            set;
        }
        public static DataTable GetSourceTM()
        {
            return GetSource("TM");
        }
        public static DataTable GetSourceNH()
        {
            return GetSource("NH");
        }
        /// <summary>
        /// The filter is upper-cased, so "tm" and "TM" give the same list; null or empty becomes
        /// "".
        /// </summary>
        public static DataTable GetSource(string hinhThuc = "")
        {
            string sht = string.IsNullOrEmpty(hinhThuc) ? "" : hinhThuc.ToUpper();
            return PrineVo.Db.FetchTable("S00S_GetCodeName_HinhThucTT @lang, @HinhThuc",
                "@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language,
                "@HinhThuc", SqlDbType.NVarChar, sht);
        }

        public override void Setup()
        {
            // The lambda reads HinhThuc each time it runs, not once during Setup.
            cbo.WithFetchTable(() => GetSource(HinhThuc));

            if (cbo.CurrentGrid == null)
            {
                // Outside a grid there is no blank row, so SelectFirstItem below picks a real
                // method.
                cbo.aaInsertRowNull = false;
            }

            cbo.SelectFirstItem();
        }
    }



    #region Lookup_DM nhân viên+ NCC + Khách hàng
    /// <summary>
    /// Creator-employee lookup: read-only, not fetched on start, and filled with a single item on
    /// new and view.
    /// </summary>
    [LookupAttribute("MaNVLap", "NV lập phiếu", MenuList = "lblS010_1DSNhanVien")]
    public class LookupNVLap : LookupEditor
    {
        public override bool SkipFetchOnStart => true;
        public override void Setup()
        {
            this.cbo.AllowEdit = false;
            if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
            {
                // With the sync adapter on, rows come from SyncKhachHang filtered to employees
                // only; the procedure below is still configured as well.
                cbo.WithFetchTable(() =>
                {
                    var keys = new Dictionary<string, object>();
                    keys["@IsKH"] = false;
                    keys["@IsNCC"] = false;
                    keys["@IsNV"] = true;
                    return DataSync.SyncKhachHang.Self.LoadComboData("", keys);
                });
            }

            this.cbo.AddStore("S00S_GetCodeNhame_NhanVien");
            this.cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
        }

        /// <summary>
        /// Looks up one code/name pair by MaKH in S00T_KhachHang, read without locks; it returns
        /// null when nothing matches.
        /// </summary>
        public override PrineVo.CodeNameItem FindById(string id)
        {
            var sql = "select Code=MaKH, [Name]=TenKH_V from S00T_KhachHang WITH(NOLOCK) where MaKH=@MaKH";
            return PrineVo.Db.QueryFirstOrDefault<PrineVo.CodeNameItem>(sql, "@MaKH", SqlDbType.NVarChar, id);
        }

        /// <summary>
        /// A new record shows the current user's EmpID; when the lookup finds no match, the raw id
        /// is set as the value instead of a bound item.
        /// </summary>
        public override bool OnNewItem(PrineVo.FormEntityEventArgs e)
        {
            this.cbo.AllowEdit = false;
            var item = this.FindById(PrineVo.CurrentUser.EmpID);
            if (item != null)
            {
                cbo.BindSingleItem(item);
            }
            else
            {
                cbo.SelectedValue = PrineVo.CurrentUser.EmpID;
            }
            return true;
        }

        /// <summary>
        /// A viewed record shows the MaNVLap stored in e.drInfo, with the same fallback to the raw
        /// id.
        /// </summary>
        public override bool OnViewItem(PrineVo.FormEntityEventArgs e)
        {
            this.cbo.AllowEdit = false;
            var id = TalriRo.CoreCols.GetString("MaNVLap", e.drInfo);
            var item = this.FindById(id);
            if (item != null)
            {
                this.cbo.BindSingleItem(item);
            }
            else
            {
                cbo.SelectedValue = id;
            }
            return true;
        }
    }
    #endregion

    /// <summary>
    /// Customer or supplier lookup depending on ModeNcc, which switches the add-new form, the sync
    /// filter and the data source together.
    /// </summary>
    [LookupAttribute(MenuList = "lblS010_DSDoiTac")]
    [LookupColumnCode("Mã", 140)]
    [LookupColumnName("Tên", 280)]
    [LookupColumn("DiaChi", "Địa chỉ", 140)]
    [LookupColumn("DienThoai", "Điện thoại", 90)]
    public class LookupKhachHang : LookupEditor
    {
        protected override Form OnFormAddNew()
        {
            return this.ModeNcc ? Pos_DanhMuc.S00F_KhachHang.NewNhaCC("") : Pos_DanhMuc.S00F_KhachHang.NewKhachHang("");
        }


        public override bool AutoStart => true;
        public bool ModeNcc
        {
            get;
            set;
        }

        public override void Setup()
        {
            // New entries return their key through the MaKH field; inside a grid the picked Name
            // also fills DienGiai and TenKH.
            this.cbo.OnAddNewField = "MaKH";
            cbo.aaInsertRowNull = true;
            if (cbo.CurrentGrid != null)
            {
                cbo.WithBindColToGrid("DienGiai", "Name");
                cbo.WithBindColToGrid("TenKH", "Name");
            }
            if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
            {
                cbo.WithFetchTable(() =>
                {
                    var keys = new Dictionary<string, object>();
                    keys["@IsNV"] = false;

                    // Supplier mode asks the sync adapter for suppliers only; customer mode asks
                    // for customers only, and employees are always excluded.
                    if (this.ModeNcc)
                    {
                        keys["@IsKH"] = false;
                        keys["@IsNCC"] = this.ModeNcc;
                    }
                    else
                    {
                        keys["@IsKH"] = true;
                        keys["@IsNCC"] = false;
                    }
                    // The text filter is read from the parameter named by aaParaNameFilter, or
                    // from "@strFilter" when that is null.
                    return DataSync.SyncKhachHang.Self.LoadComboData(Convert.ToString(this.cbo.sqlParams.ParamValue(this.cbo.aaParaNameFilter ?? "@strFilter")), keys);
                });
            }

            if (this.ModeNcc)
            {
                this.cbo.AddStore("S00S_GetCodeNhame_NhaCungCap");
                this.cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            }
            else
            {
                // Customer mode lists in-use partners with LoaiKH = 4 or IsKH = 1, with address
                // and phone shown as extra columns.
                string sql = @"SELECT Code=MaKH,Name=TenKH_V,DiaChi,DienThoai
FROM dbo.S00T_KhachHang where SuDung = 1 and (LoaiKH=4 or IsKH = 1)";
                cbo.AddSQL(sql);
            }
        }
    }

    [LookupAttribute]
    class LookupPallet : LookupEditor
    {
        public override void Setup()
        {
            
            // Pallets are S00T_DMChung rows with PhanLoai 'Pallet' that are not cancelled; Name is
            // Ten_E when @lang is 'e' and Ten_V otherwise.
            cbo.AddSQL("SELECT Ma as Code,'Name' = case when @lang = 'e' then  Ten_E else Ten_V end, Loai, Nhom, GhiChu FROM dbo.S00T_DMChung WHERE PhanLoai = @phanloai and isnull(huy,0) = 0 ");
            cbo.AddParams("@phanloai", SqlDbType.NVarChar, "Pallet");
            cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);

            if (this.g != null)
            {
                cbo.WithBindColToGrid("TenPallet", "Name");
            }
        }
    }


    /// <summary>
    /// Carrier lookup: in-use partners flagged isNhaXe, with a blank row allowed.
    /// </summary>
    [LookupAttribute]
    public class LookupNhaXe : LookupEditor
    {
        private DataTable GetCodeName_NhaXe()
        {
            return PrineVo.Db.QueryReturnTable("SELECT Code = MaKH,Name= TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0) = 1 and isnull(isNhaXe,0) = 1");
        }
        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            base.cbo.WithFetchTable(() => GetCodeName_NhaXe());
        }
    }

	#region Lookup_Xe vận chuyển

	[LookupAttribute]
    public class LookupSoXe : LookupEditor
    {
        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            // The same procedure serves trailers; @isMooc false limits it to vehicle plates.
            cbo.AddStore("S00S_GetCodeName_SoXe");
            cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            cbo.AddParams("@isMooc", SqlDbType.Bit, false);
        }
    }

	#endregion

	#region Lookup_Tai xe

	[LookupAttribute]
    class LookupTaiXe : LookupEditor
    {
        private DataTable GetCodeName_TaiXe()
        {
            // Drivers are in-use partners with isTaiXe = 1; a NULL isTaiXe does not match.
            return PrineVo.Db.QueryReturnTable("SELECT Code = MaKH,Name= TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0) = 1 and isTaiXe = 1");
        }
        public override void Setup()
        {
            base.cbo.WithFetchTable(() => GetCodeName_TaiXe());
            cbo.aaInsertRowNull = true;
        }
    }
    #endregion

    [LookupAttribute]
    public class LookupMooc : LookupEditor
    {
        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            cbo.AddStore("S00S_GetCodeName_SoXe");
            cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            // Same procedure as LookupSoXe with @isMooc true, listing trailers.
            cbo.AddParams("@isMooc", SqlDbType.Bit, true);
        }
    }

    #region Lookup_Thuế - giảm trừ

    /// <summary>
    /// Tax-rate lookup; in a grid the Code goes to ThueSuat and the Name to both TyleThue and
    /// TyLeVAT.
    /// </summary>
    [LookupAttribute("ThueSuat", "Thuế", MenuList = "lblS008_DMThueSuat")]
    [LookupColumnCode("Mã thuế", 200)]
    [LookupColumnName("Tỷ lệ", 450)]
    public class LookupThueSuat : LookupEditor
    {
        public static DataTable GetCodeName_ThueSuat()
        {
            return PrineVo.Db.FetchTable("S00S_GetCodeNhame_ThueSuat @lang",
                "@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
        }

        public override void Setup()
        {
            cbo.WithFetchTable(() => GetCodeName_ThueSuat());
            
            if (this.g != null)
            {
                cbo.WithBindColToGrid("ThueSuat", "Code");
                cbo.WithBindColToGrid("TyleThue", "Name");
                cbo.WithBindColToGrid("TyLeVAT", "Name");
            }

        }

        /// <summary>
        /// Tax is ThanhTienVC multiplied by the picked Code read as a number, without rounding;
        /// ThanhTienVC 1000000 and Code 0.1 give 100000 in TienThue and TienVAT.
        /// </summary>
        public override void GridSelectedRow(DataRow dr)
        {
            double thanhTienVC = CoreCols.GetDouble(Cols.ThanhTienVC, g);
            
            double thueVAT = thanhTienVC * CoreCols.GetDouble("Code", dr);
            CoreCols.SetValue("TienThue", g, thueVAT);
            CoreCols.SetValue("TienVAT", g, thueVAT);
        }
    }
    #endregion

    #region Lookup_Tuyến giao hàng
    /// <summary>
    /// Delivery-route lookup over routes that are not cancelled, returning pickup and drop-off
    /// places.
    /// </summary>
    [LookupAttribute(MenuList = "lblGL_TuyenGH")]
    [LookupColumnCode("Mã tuyến GH", 200)]
    [LookupColumnName("Tên tuyến GH", 450)]
    class TuyenGiaoHangLookup : LookupEditor
    {
        private DataTable GetCodeName_TuyenGH()
        {
            return PrineVo.Db.QueryReturnTable("SELECT Code = MaTuyenGH,Name=TenTuyenGH_V,NoiNhan,NoiGiao  FROM dbo.LG_TuyenGH_INFO WHERE ISNULL(Huy,0) = 0");
        }
        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            cbo.WithFetchTable(() => GetCodeName_TuyenGH());
          
        }

        /// <summary>
        /// Copies the route name, pickup place and drop-off place into TenTuyenGH, NoiNhan and
        /// NoiGiao of the current row.
        /// </summary>
        public override void GridSelectedRow(DataRow dr)
        {
            var SET_GH = "TenTuyenGH";
            if (!string.IsNullOrEmpty(SET_GH) || !string.IsNullOrWhiteSpace(SET_GH))
            {
                CoreCols.SetValue(SET_GH, g, CoreCols.GetString("Name", dr));
            }
            var SET_Noinhan = "NoiNhan";
            if (!string.IsNullOrEmpty(SET_Noinhan) || !string.IsNullOrWhiteSpace(SET_Noinhan))
            {
                CoreCols.SetValue(SET_Noinhan, g, CoreCols.GetString("NoiNhan", dr));
            }
            var SET_Noigiao = "NoiGiao";
            CoreCols.SetValue(SET_Noigiao, g, CoreCols.GetString("NoiGiao", dr));
        }
    }
    #endregion

    #region Lookup_Tỷ giá
    /// <summary>
    /// Exchange-rate lookup using selling rates, available only when PosThietLap.QLDaTienTe is on.
    /// </summary>
    [LookupAttribute("MaTien", "Tiền tệ", MenuList = "lblS009_TyGia")]
    public class LookupTyGia : LookupEditor
    {
        public override bool AllowUse => PosThietLap.QLDaTienTe;
        
        public override void Setup()
        {
            cbo.aaInsertRowNull = false;
            cbo.AddStore("S00S_GetCodeName_TyGia");
            cbo.AddParams("@LoaiTyGia", SqlDbType.NVarChar, "TyGiaBan");
        }

        /// <summary>
        /// Base handling runs first; only an empty combo on a new record gets a default, so a value
        /// already set is kept.
        /// </summary>
        public override void OnFormEvent(PrineVo.FormEntityEventArgs e)
        {
            base.OnFormEvent(e);
            if (e.Mode == PrineVo.FormEntityMode.NewItem && cbo.IsEmpty)
            {
                if (PosThietLap.QLDaTienTe)
                {
                    // With multi-currency on, the default is the system's base currency; otherwise
                    // it is the first listed item.
                    cbo.SelectedValue = PrineVo.ThamSoHeThong.DongTienNguyenTe;
                }
                else
                {
                    cbo.SelectFirstItem();
                }
            }
        }
    }

    #endregion
    
	#region Lookup_Vị trí kho

	/// <summary>
	/// Warehouse-location lookup, available only when PosThietLap.QLViTriKho is on.
	/// </summary>
	[LookupAttribute(MenuList = "lblS009_DMViTriKho")]
    public class LookupViTriKho : LookupEditor
    {
        /// <summary>
        /// Limits the locations to the current row's MaKho when a cell starts editing.
        /// </summary>
        public override void GridStartEdit()
        {
            this.cbo.UpdateParam("@MaKho", TalriRo.CoreCols.GetString("MaKho", g));
        }


        public override bool AllowUse => PosThietLap.QLViTriKho;
        public override void Setup()
        {
            // An empty @MaKho matches every location, so with no warehouse in the row all
            // locations are listed.
            cbo.AddSQL("SELECT Code = MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE MaKho = @MaKho OR @MaKho = ''");
            cbo.AddParams("@MaKho", SqlDbType.NVarChar, "");
            cbo.WithBindColToGrid(Cols.ViTriKho, "Code");
        }
    }

    #endregion
}
