using PrineVo.Reports;
using EvteRo.Lookup;
using System;
using System.Data;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Các convenience methods cho report Lookup controls  
    /// </summary>
    public static class AllReportLookups
    {

        /// <summary>
        /// Lookup combo with its data type and preset value (the form the helpers below call).
        /// </summary>
        public static ReportDef AddLookup(this ReportDef report, string paramName, string label, Type lookupKey, object value, SqlDbType dbType)
        {
            return report.Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: lookupKey)
            {
                DbType = dbType,
                LookupKey = lookupKey,
                Value = value,
                InsertRowNull = true
            });
        }

        #region __ Bộ công cụ (Tham số báo cáo) ___

        /// <summary>
        /// Combo loại xem báo cáo
        /// <para>Mặc định param name = "Type"</para>
        /// </summary>
        public static ReportDef ComboLoaiXem(
            this ReportDef report,
            string paramName = "Type",
            string label = "Loại xem",
            string valueType = "")
        {
            // Combo filled from S00S_GetCodeName_cboType with valueType passed as @cboName, so one
            // stored procedure serves several view-type lists.
            return report.AddCombo(paramName, label, "S00S_GetCodeName_cboType", "@cboName", SqlDbType.NVarChar, valueType);
        }
        #endregion

        #region _____ Lưới __________

        /// <summary>
        /// Combo mã kho hàng
        /// <para>Mặc định param name = "MaKho"</para>
        /// </summary>
        public static ReportDef ComboKhoHang(
            this ReportDef report,
            string paramName = "MaKho",
            string label = "Kho hàng",
            string value = "")
        {
            // The value argument is not passed on; the lookup always starts with no preset value.
            return report.AddLookup(paramName, label, typeof(LookupKho), null, SqlDbType.NVarChar);
        }

        public static ReportDef MultiComboKhoHang(
            this ReportDef report,
            string paramName = "MaKho",
            string label = "Kho hàng",
            string value = "")
        {
            // Warehouse list depends on the current user and language, so it is fetched through
            // the lambda each time the control loads rather than once.
            return report.AddMultiCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_KhoHang"
                    , "@lang", SqlDbType.NVarChar, CurrentUser.Language
                    , "@User", SqlDbType.NVarChar, CurrentUser.User
                    , "@Type", SqlDbType.SmallInt, 1));
        }

        /// <summary>
        /// Combo mã hàng hóa
        /// <para>Mặc định param name = "MaHang"</para>
        /// </summary>
        public static ReportDef ComboMaHang(
            this ReportDef report,
            string paramName = "MaHang",
            string label = "Mã hàng",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupHangHoa), null, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã thành phẩm
        /// <para>Mặc định param name = "MaTP"</para>
        /// </summary>
        public static ReportDef ComboMaTP(
            this ReportDef report,
            string paramName = "MaTP",
            string label = "Mã TP",
            string value = "")
        {
            // Language is embedded in the SQL text, so it goes through SqlText to double single
            // quotes; a quote in the value would otherwise end the literal early.
            return report.AddCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_ThanhPham '" + SqlText(CurrentUser.Language) + "'"), SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã nguyên vật liệu
        /// <para>Mặc định param name = "MaNVL"</para>
        /// </summary>
        public static ReportDef ComboMaNVL(
            this ReportDef report,
            string paramName = "MaNVL",
            string label = "Mã NVL",
            string value = "")
        {
            return report.AddCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_NVL '" + SqlText(CurrentUser.Language) + "'"), SqlDbType.NVarChar);
        }
        public static ReportDef MultiComboMaHang(
            this ReportDef report,
            string paramName = "MaHang",
            string label = "Mã hàng",
            string value = "")
        {
            // Procedure name is spelled "GetCodeNhame" here and in other callers; renaming it must
            // match the name in the database.
            return report.AddMultiCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeNhame_HangHoa '" + SqlText(CurrentUser.Language) + "'"));
        }

        /// <summary>
        /// Combo mã vị trí kho
        /// <para>Mặc định param name = "ViTriKho"</para>
        /// </summary>
        public static ReportDef ComboViTriKho(
            this ReportDef report,
            string paramName = "ViTriKho",
            string label = "Vị trí kho",
            params string[] bindSource)
        {
            // Bin location combo reads @MaKho from a bound control; a null or empty warehouse
            // lists bins of every warehouse.
            return report.AddCombo(paramName, label, (cbo) =>
            {
                // Rows flagged Huy are hidden; ISNULL makes a null flag count as not cancelled.
                cbo.StoreName = "SELECT Code = MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE ISNULL(Huy,0) = 0 and (MaKho=@MaKho or @MaKho is null or @MaKho = '')";
                cbo.DbType = SqlDbType.NVarChar;
                // bindSource names the controls whose values feed @MaKho; it must be set before
                // the combo first loads.
                cbo.BindParam(bindSource);
                // Adds an empty row so the user can clear the filter back to all bins.
                cbo.InsertRowNull = true;
            });
        }

        /// <summary>
        /// Combo mã nhóm hàng
        /// <para>Mặc định param name = "NhomHang"</para>
        /// </summary>
        public static ReportDef ComboNhomHang(
            this ReportDef report,
            string paramName = "NhomHang",
            string label = "Nhóm hàng",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupNhomHang), null, SqlDbType.NVarChar);
        }

        public static ReportDef MultiComboMau(
            this ReportDef report,
            string paramName = "MaMau",
            string label = "mã màu",
            string value = "")
        {
            // Returns the report unchanged when color tracking is off, so a chain goes on.
            if (!ThamSoHeThong.QLColorItem)
                return report;

            return report.AddMultiCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_MauSac"));
        }

        public static ReportDef MultiComboSize(
            this ReportDef report,
            string paramName = "MaSize",
            string label = "mã size",
            string value = "")
        {
            return report.AddMultiCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_Size"));
        }

        public static ReportDef MultiComboNhomHang(
            this ReportDef report,
            string paramName = "NhomHang",
            string label = "nhóm hàng",
            string value = "")
        {
            return report.AddMultiCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_NhomHang '" + SqlText(CurrentUser.Language) + "'"));
        }

        public static ReportDef MultiComboNhomKH(
            this ReportDef report,
            string paramName = "NhomKH",
            string label = "Nhóm KH",
            string value = "")
        {
            // Despite the name this adds a single lookup over LookupDoiTuong, not a multi-select
            // combo.
            return report.AddLookup(paramName, label, typeof(LookupDoiTuong), null, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã hàng khách hàng
        /// <para>Mặc định param name = "MaKH"</para>
        /// </summary>
        public static ReportDef ComboMaKH(
            this ReportDef report,
            string paramName = "MaKH",
            string label = "Khách hàng",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupKhachHang), null, SqlDbType.NVarChar);
        }
        public static ReportDef ComboNCC(
            this ReportDef report,
            string paramName = "MaKH",
            string label = "Khách hàng",
            string value = "")
        {
            // With shipping management on, the supplier filter lists all parties (LookupDoiTuong)
            // instead of suppliers only.
            if (ThamSoHeThong.IsQLVanChuyen)
            {
                return report.AddLookup(paramName, label, typeof(LookupDoiTuong), null, SqlDbType.NVarChar);
            }
            else
            {
                return report.AddLookup(paramName, label, typeof(LookupNhaCungCap), null, SqlDbType.NVarChar);
            }

        }

        /// <summary>
        /// Combo mã hàng khách hàng
        /// <para>Mặc định param name = "MaKH"</para>
        /// </summary>
        public static ReportDef ComboDoiTuong(
            this ReportDef report,
            string paramName = "MaKH",
            string label = "Khách hàng",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupDoiTuong), null, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã hàng nhóm khách hàng
        /// <para>Mặc định param name = "NhomKH"</para>
        /// </summary>
        public static ReportDef ComboNhomKH(
            this ReportDef report,
            string paramName = "NhomKH",
            string label = "Nhóm khách hàng",
            string value = "")
        {
            return report.AddCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeNhame_NhomKH '" + SqlText(CurrentUser.Language) + "'"), SqlDbType.NVarChar);
        }

        public static ReportDef ComboLotDate(
            this ReportDef report,
            string paramName = "IdLot",
            string label = "Số Lot",
            string value = "")
        {
            return report.AddCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeNhame_LotDate '" + SqlText(CurrentUser.Language) + "'"), SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo số lot
        /// <para>Mặc định param name = "IdLot"</para>
        /// </summary>
        public static ReportDef ComboIdLot(
            this ReportDef report,
            string paramName = "IdLot",
            string label = "Số Lot",
            params string[] bindSource)
        {
            // Lot combo depends on both @MaKho and @ViTriKho from bound controls; each filter is
            // skipped when its value is null or empty.
            return report.AddCombo(paramName, label, (cbo) =>
            {
                // Only receipt rows (LoaiNX = 'Nhap') are listed, because a lot is created on
                // receipt. NOLOCK allows reading uncommitted rows.
                cbo.StoreName = "SELECT IdLot AS Code, SoLot AS [Name],HanDung,NgayLap,ID2 FROM dbo.S10T_SoHangHoa WITH(NOLOCK) WHERE LoaiNX = 'Nhap' and (MaKho=@MaKho or @MaKho is null or @MaKho = '') and (ViTriKho = @ViTriKho or @ViTriKho is null or @ViTriKho = '') ";
                cbo.DbType = SqlDbType.NVarChar;
                cbo.BindParam(bindSource);
                cbo.InsertRowNull = true;
            });
        }

        /// <summary>
        /// Combo mã & tên màu sắc
        /// <para>Mặc định param name = "MaMau"</para>
        /// </summary>
        public static ReportDef ComboMauSac(
            this ReportDef report,
            string paramName = "MaMau",
            string label = "Màu sắc",
            string value = "")
        {
            // Trailing space in the command text is kept as is; it is harmless to the call.
            return report.AddCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_MauSac "), SqlDbType.NVarChar);
        }
        /// <summary>
        /// Combo mã & tên size
        /// <para>Mặc định param name = "MaSize"</para>
        /// </summary>
        public static ReportDef ComboSize(
            this ReportDef report,
            string paramName = "MaSize",
            string label = "Size",
            string value = "")
        {
            return report.AddCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_Size "), SqlDbType.NVarChar);
        }

        #endregion

        #region ___ Lưới _ Chứng từ ___

        /// <summary>
        /// Combo mã nhân viên
        /// <para>Mặc định param name = "MaNV"</para>
        /// </summary>
        public static ReportDef ComboNhanVien(
            this ReportDef report,
            string paramName = "MaNV",
            string label = "Nhân viên",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupNhanVien), null, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo nhân viên lập phiếu
        /// <para>Mặc định param name = "NVLapPhieu"</para>
        /// </summary>
        public static ReportDef ComboNVLapPhieu(
            this ReportDef report,
            string paramName = "NVLapPhieu",
            string label = "N.Viên lập phiếu",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupNhanVien), null, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo nhân viên kinh doanh
        /// <para>Mặc định param name = "NVKD"</para>
        /// </summary>
        public static ReportDef ComboNVKD(
            this ReportDef report,
            string paramName = "NVKD",
            string label = "N.Viên kinh doanh",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupNhanVien), null, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã đơn vị tính
        /// <para>Mặc định param name = "MaDVT"</para>
        /// </summary>
        public static ReportDef ComboDVT(
            this ReportDef report,
            string paramName = "MaDVT",
            string label = "Đơn vị tính",
            string value = "")
        {
            return report.AddCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_DVT"), SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã mã phí
        /// <para>Mặc định param name = "MaPhi"</para>
        /// </summary>
        public static ReportDef ComboChiPhi(
            this ReportDef report,
            string paramName = "MaPhi",
            string label = "Mã phí",
            string value = "")
        {
            return report.AddCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeNhame_ChiPhi '" + SqlText(CurrentUser.Language) + "'"), SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã hình thức thanh toán
        /// <para>Mặc định param name = "HinhThucTT"</para>
        /// </summary>
        public static ReportDef ComboHinhThucTT(
            this ReportDef report,
            string paramName = "HinhThucTT",
            string label = "Hình thức TT",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupHinhThucTT), null, SqlDbType.NVarChar);
        }

        public static ReportDef MultiComboHinhThucTT(
            this ReportDef report,
            string paramName = "HinhThucTT",
            string label = "Hình thức thanh toán",
            string value = "")
        {
            return report.AddMultiCombo(paramName, label, () => Db.FetchTable("S00S_GetCodeName_HinhThucTT '" + SqlText(CurrentUser.Language) + "',''"));
        }

        /// <summary>
        /// Combo mã dự án
        /// <para>Mặc định param name = "MaDA"</para>
        /// </summary>
        public static ReportDef ComboDuAn(
            this ReportDef report,
            string paramName = "MaDA",
            string label = "Dự án",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupDuAn), null, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã hợp đồng
        /// <para>Mặc định param name = "MaHopDong"</para>
        /// </summary>
        public static ReportDef ComboHopDong(
            this ReportDef report,
            string paramName = "MaHopDong",
            string label = "Hợp đồng",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupHopDong), null, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã bộ phận
        /// <para>Mặc định param name = "MaBP"</para>
        /// </summary>
        public static ReportDef ComboBoPhan(
            this ReportDef report,
            string paramName = "MaBP",
            string label = "Bộ phận",
            string value = "")
        {
            return report.AddLookup(paramName, label, typeof(LookupBoPhan), null, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Combo mã chi nhánh
        /// <para>Mặc định param name = "MaCN"</para>
        /// </summary>
        public static ReportDef ComboChiNhanh(
            this ReportDef report,
            string paramName = "MaCN",
            string label = "Chi nhánh",
            string value = "")
        {
            // Branch filter adds nothing and returns the report unchanged, so reports calling it
            // get no branch parameter.
            return report;
        }

        /// <summary>
        /// Check box hiển thị phiếu đã hủy
        /// <para>Mặc định param name = "Huy"</para>
        /// </summary>
        public static ReportDef CheckboxHuy(
            this ReportDef report,
            string paramName = "Huy",
            string label = "Xem các phiếu đã hủy")
        {
            // Checkbox starts at 0, so cancelled documents are hidden unless the user ticks it.
            return report.AddCheckbox(paramName, label, 0, SqlDbType.Int);
        }

        public static DataTable GetData_ViTriKho()
        {
            // Same bin query as ComboViTriKho but without the warehouse filter, returning bins of
            // every warehouse.
            return Db.QueryReturnTable("SELECT Code = MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe  FROM dbo.S00T_DMViTriKho WHERE ISNULL(Huy,0) = 0");
        }
        public static DataTable GetBoPhan_ByUser()
        {
            // Departments are limited to those the current user may see, in the user's language.
            return Db.FetchTable("GetCodeNameBP_User",
                    "@user", SqlDbType.NVarChar, CurrentUser.User,
                    "@lang", SqlDbType.NVarChar, CurrentUser.Language);
        }

        /// <summary>
        /// Escapes only single quotes for use inside a T-SQL string literal; null becomes an empty
        /// string. Example: O'Hara becomes O''Hara.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Combo mã tuyến giao hàng
        /// <para>Mặc định param name = "MaTuyenGH"</para>
        /// </summary>
        public static ReportDef ComboTuyenGH(
            this ReportDef report,
            string paramName = "MaTuyenGH",
            string label = "Tuyến giao hàng",
            string value = "")
        {
            // true and value are passed through to AddCombo; unlike the lookups above, the preset
            // value is honoured here.
            return report.AddCombo(paramName, label, "S00S_GetCodeName_TuyenGH", true, value);
        }

        /// <summary>
        /// Combo mã nói nhận
        /// <para>Mặc định param name = "NoiNhan"</para>
        /// </summary>
        public static ReportDef ComboNoiNhan(
            this ReportDef report,
            string paramName = "NoiNhan",
            string label = "Nơi Nhận",
            string value = "")
        {
            // Receive and deliver places share the S00S_GetCodeName_NoiGN list; only the parameter
            // name tells them apart.
            return report.AddCombo(paramName, label, "S00S_GetCodeName_NoiGN", true, value);
        }

        /// <summary>
        /// Combo mã nói giao
        /// <para>Mặc định param name = "NoiGiao"</para>
        /// </summary>
        public static ReportDef ComboNoiGiao(
            this ReportDef report,
            string paramName = "NoiGiao",
            string label = "Nơi Giao",
            string value = "")
        {
            return report.AddCombo(paramName, label, "S00S_GetCodeName_NoiGN", true, value);
        }

        /// <summary>
        /// Combo loại xe
        /// <para>Mặc định param name = "LoaiXe"</para>
        /// </summary>
        public static ReportDef ComboLoaiXe(
            this ReportDef report,
            string paramName = "LoaiXe",
            string label = "Loại xe",
            string value = "")
        {
            return report.AddCombo(paramName, label, "S00S_GetCodeName_LoaiXe", true, value);
        }

        /// <summary>
        /// Combo tài xế
        /// <para>Mặc định param name = "TaiXe"</para>
        /// </summary>
        public static ReportDef ComboTaiXe(
            this ReportDef report,
            string paramName = "TaiXe",
            string label = "Tài Xế",
            string value = "")
        {
            return report.AddCombo(paramName, label, "S00S_GetCodeName_TaiXe", true, value);
        }

        public static ReportDef ComboSoXe(
           this ReportDef report,
           string paramName = "SoXe",
           string label = "Số xe",
           string value = "")
        {
            // @isMooc is fixed at "0", so the list never depends on user input.
            return report.AddCombo(paramName, label, "S00S_GetCodeName_SoXe", "@isMooc", SqlDbType.NVarChar, "0");
        }
        #endregion
    }
}
