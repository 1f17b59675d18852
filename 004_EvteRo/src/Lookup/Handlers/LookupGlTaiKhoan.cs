using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Tra cứu tài khoản kế toán (GL).
    /// Dùng trong FlatGridComboEditor cho các cột MaTaiKhoan trong grid kế toán.
    /// </summary>
    public sealed class LookupGlTaiKhoan : Sydara.Lookups.LookupDefinition
    {
        public LookupGlTaiKhoan()
        {
            // All setup goes through GLEditor. This definition sets no label, query or columns of
            // its own.
            ConfigureFlatGridCombo = cbo =>
                GLEditor.GLComboG_TaiKhoan(cbo, "MaTaiKhoan", "", 0, 1);
        }
    }

    /// <summary>
    /// Lookup loại đối tượng khách hàng (từ SysList).
    /// </summary>
    public sealed class LookupGlLoaiDoiTuongKhachHang : Sydara.Lookups.LookupDefinition
    {
        public LookupGlLoaiDoiTuongKhachHang()
        {
            FetchTable = PrineVo.Core.DataFuncs.SysList.GL_LoaiDoiTuong_KH;
        }
    }

    /// <summary>
    /// Lookup loại đối tượng hàng hóa (từ SysList).
    /// </summary>
    public sealed class LookupGlLoaiDoiTuongHangHoa : Sydara.Lookups.LookupDefinition
    {
        public LookupGlLoaiDoiTuongHangHoa()
        {
            FetchTable = PrineVo.Core.DataFuncs.SysList.GL_LoaiDoiTuong_HH;
        }
    }

    /// <summary>
    /// Lookup mã đối tượng kế toán.
    /// </summary>
    public sealed class LookupGlMaDoiTuong : Sydara.Lookups.LookupDefinition
    {
        public LookupGlMaDoiTuong()
        {
            ConfigureFlatGridCombo = cbo => GLEditor.GLCombo_MaDoiTuong(cbo);
            // Before each edit, @LoaiDoiTuong is taken from the current row's LoaiDoiTuong, so the
            // codes offered follow the type chosen on that row. With no current row, the parameter
            // keeps its previous value.
            OnFlatGridStartEdit = editor =>
            {
                var g = editor.CurrentGridData;
                if (g != null)
                {
                    editor.UpdateParam("@LoaiDoiTuong",
                        TalriRo.CoreCols.GetInt("LoaiDoiTuong", g));
                }
            };
        }
    }

    /// <summary>
    /// Lookup loại chuyền sản xuất.
    /// </summary>
    public sealed class LookupLoaiChuyenSanXuat : Sydara.Lookups.LookupDefinition
    {
        public LookupLoaiChuyenSanXuat()
        {
            FetchTable = PrineVo.Core.DataFuncs.SysList.GetChuyenSX_Loai;
        }
    }

    /// <summary>
    /// Lookup bảng dữ liệu báo cáo.
    /// </summary>
    public sealed class LookupBangDuLieuBaoCao : Sydara.Lookups.LookupDefinition
    {
        public LookupBangDuLieuBaoCao()
        {
            // Type 'U' limits the list to user tables, leaving out views and procedures.
            // is_ms_shipped = 0 also drops tables that SQL Server itself ships.
            FetchTable = () => PrineVo.Db.QueryReturnTable(
                @"SELECT Code=name,Name FROM sys.objects WHERE type ='U'
                  AND is_ms_shipped = 0 ORDER BY name");
        }
    }

    /// <summary>
    /// Lookup loại công nợ.
    /// </summary>
    public sealed class LookupLoaiCongNo : Sydara.Lookups.LookupDefinition
    {
        public LookupLoaiCongNo()
        {
            FetchTable = PrineVo.Core.DataFuncs.SysList.GetListLoaiCongNo;
            ColumnHeaders = "Loại|Công nợ";
            ColumnWidths = "250|450";
        }
    }

    /// <summary>
    /// Lookup nhân viên phụ trách (SalespersonID / SalesSupervisorID).
    /// </summary>
    public sealed class LookupSalespersonAssignment : Sydara.Lookups.LookupDefinition
    {
        public LookupSalespersonAssignment()
        {
            Label = "Nhân viên bán hàng";
            // SalespersonID is returned under the alias SalesSupervisorID. The select handler
            // copies it by that name, so the chosen person's own SalespersonID becomes the row's
            // SalesSupervisorID.
            SQL = "select Code=MaKH, [Name]=TenKH_V,SalespersonID as SalesSupervisorID\r\n" +
                  "from dbo.S00T_KhachHang where dbo.f_ktThuocTinh(LoaiKH,1)=1 and SuDung=1";
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            OnFlatGridSelect = (cbo, row) =>
            {
                var g = cbo.CurrentGridData;
                // With no current grid row or no chosen row, nothing is written.
                if (g == null || row == null) return;
                g.EditorText = TalriRo.CoreCols.GetString("Code", row);
                TalriRo.CoreCols.SetValue("SalesSupervisorID", g,
                    TalriRo.CoreCols.GetString("SalesSupervisorID", row));
            };
        }
    }

    /// <summary>
    /// Lookup mô hình định giá (MoHinh_Gia).
    /// </summary>
    public sealed class LookupMoHinhGiaLoader : Sydara.Lookups.LookupDefinition
    {
        public LookupMoHinhGiaLoader()
        {
            FetchTable = PrineVo.Core.DataFuncs.SysList.GetListMoHinhGia;
        }
    }
}
