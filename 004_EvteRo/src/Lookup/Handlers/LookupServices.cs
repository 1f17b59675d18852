/*
 * Declares lookup definitions, each of which configures in its constructor how one combo or
 * grid-cell lookup gets its rows and what happens when a row is picked. Rows come from an SQL
 * string, a FetchTable delegate or a fixed code/name list, and optional ColumnHeaders and
 * ColumnWidths strings give '|'-separated labels and widths in column order. Hooks are delegates
 * that run later: ConfigureFlatGridCombo prepares the combo, OnFlatGridStartEdit pushes query
 * parameters from the edited row, and OnFlatGridSelect copies the chosen row back. The
 * staff-related lookups at the end wrap their FetchTable with NhanSuLookupHelper.TheoMa, so
 * FetchTable must be assigned before FetchByValue.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using EvteRo.VanChuyen;
using System;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    //-------------------------------------------------------------------------

    public sealed class LookupNhomPhiLoader : LookupDefinition
    {
        public LookupNhomPhiLoader()
        {
            Label = "Chi phí";
            // The query aliases MaPhi to Code and TenPhi_V to Name, and the select handler below
            // reads those alias names. LoaiPhi is also returned, although only two headers and
            // widths are listed.
            SQL = "select Code=MaPhi,[Name]=TenPhi_V,LoaiPhi from dbo.S00T_ChiPhi";
            ColumnHeaders = "Mã phí|Tên phí";
            ColumnWidths = "150|250";
            MenuFormList = "lblS006_DMPhi";
            
            
            ConfigureFlatGridCombo = cbo => { cbo.aaInsertRowNull = true; };
            // Writes the chosen Code into the cell editor and copies Name into the edited row's
            // TenNhomPhi column. If no grid row is current, the pick changes nothing.
            OnFlatGridSelect = (cbo, row) => 
            {
                if (cbo.CurrentGridData != null)
                {
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
                    CoreCols.SetValue("TenNhomPhi", cbo.CurrentGridData, CoreCols.GetString("Name", row));
                }
            };
        }
    }

    //-------------------------------------------------------------------------

    public sealed class LookupLoaiPhiLoader : LookupDefinition
    {
        public LookupLoaiPhiLoader()
        {
            // Assigned as a method group, so the list is built each time the lookup asks for it,
            // not when this definition is constructed.
            FetchTable = PrineVo.Core.DataFuncs.SysList.cboPhanLoaiPhi;
            ColumnHeaders = "Loại|Phân loại";
            ColumnWidths = "150|250";
            OnFlatGridSelect = (cbo, row) => 
            {
                if (cbo.CurrentGridData != null)
                {
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
                    // Mirrors the fee-group handler, but the name goes to TenLoaiPhi.
                    CoreCols.SetValue("TenLoaiPhi", cbo.CurrentGridData, CoreCols.GetString("Name", row));
                }
            };
        }
    }

    //-------------------------------------------------------------------------

    public sealed class LookupVungMienLoader : LookupDefinition
    {
        public LookupVungMienLoader()
        {
            FetchTable = SysList.GetListVungMien;             
            ConfigureFlatGridCombo = LookupTinhThanh.ComboGrid_VungMien;
        }
    }

    public sealed class LookupQuanHuyenTheoTinh : LookupDefinition
    {
        public LookupQuanHuyenTheoTinh()
        {           
            ConfigureFlatGridCombo = cbo => LookupTinhThanh.ComboGrid_QuanHuyen(cbo);
            // Before editing starts, the current row's MaTinh is passed as the @MaTinh parameter.
            // With no current row the parameter keeps whatever value it already had.
            OnFlatGridStartEdit = editor =>
            {
                IGridData row = editor.CurrentGridData;
                if (row != null)
                    editor.UpdateParam("@MaTinh", CoreCols.GetString("MaTinh", row));

            };

        }
    }

    public sealed class LookupHangHoaCoMaVo : LookupDefinition
    {
        public LookupHangHoaCoMaVo()
        {
            // Only goods with CheckMaVo = 1 are offered; the next lookup filters on LoaiHH = 4
            // instead.
            SQL = "select Code=MaHang, [Name] = TenHang_V FROM dbo.S00T_HangHoa where CheckMaVo = 1";
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
        }

    }

    public sealed class LookupHangHoaLoaiVo : LookupDefinition
    {
        public LookupHangHoaLoaiVo()
        {
            SQL = "select Code=MaHang, [Name] = TenHang_V FROM dbo.S00T_HangHoa where LoaiHH = 4";
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
        }
    }
    //-------------------------------------------------------------------------

    public sealed class LookupLoaiPalletLoader : LookupDefinition
    {
        public LookupLoaiPalletLoader()
        {
            FetchTable = SysList.cboLoaiPallet;
            LocalFilterOnly = true;
        }
    }

    public sealed class LookupApprovalRuleLoader : LookupDefinition
    {
        public LookupApprovalRuleLoader()
        {
            FetchTable = SysList.GetListAppRule;
            // Only the code is written back; no name column is filled for approval rules or for
            // the approver lookup below.
            OnFlatGridSelect = (cbo, row) =>
            {
                if (cbo.CurrentGridData != null)
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
            };
        }
    }

    public sealed class LookupApproverUserLoader : LookupDefinition
    {
        public LookupApproverUserLoader()
        {
            // isnull makes Name fall back to UserID, so a user with a null UserName still shows a
            // label.
            SQL = "SELECT Code = UserID,Name= isnull(UserName,UserID) FROM dbo.sys_User";
            OnFlatGridSelect = (cbo, row) =>
            {
                if (cbo.CurrentGridData != null)
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
            };
        }
    }

    public sealed class LookupPhanLoaiPhuongTien : LookupDefinition
    {
        public LookupPhanLoaiPhuongTien()
        {
            FetchTable = SysList.GetListPhanLoaiPT;
            ColumnHeaders = "Phân loại|Tên phân loại";
            ColumnWidths = "200|450";
            // Checks both the editor and the row before reading. Loai receives the EditorText just
            // set, so picking a row with Code "X" leaves both the editor text and Loai equal to
            // "X".
            OnFlatGridSelect = (cbo, row) =>
            {
                IGridData editor = cbo.CurrentGridData;
                if (editor == null || row == null) return;
                editor.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("Loai", editor, editor.EditorText);
            };
        }
    }

    public sealed class LookupLoaiGiaoNhan : LookupDefinition
    {
        public LookupLoaiGiaoNhan()
        {
            // A fixed two-entry list built in code rather than queried; the arguments pair each
            // code with its label.
            FetchTable = () => DbFuncs.DtCodeName("D", "Đường bộ", "C", "Bến cảng");
        }
    }

    public sealed class LookupXaPhuongTheoHuyen : LookupDefinition
    {
        public LookupXaPhuongTheoHuyen()
        {
            ConfigureFlatGridCombo = cbo => LookupTinhThanh.ComboGrid_XaPhuong(cbo);
            // Both the province and district codes of the current row are pushed, in that order,
            // before editing begins.
            OnFlatGridStartEdit = editor =>
            {
                IGridData row = editor.CurrentGridData;
                if (row != null)
                {
                    editor.UpdateParam("@MaTinh", CoreCols.GetString("MaTinh", row));
                    editor.UpdateParam("@MaHuyen", CoreCols.GetString("MaHuyen", row));
                }
            };
        }
    }

    public sealed class LookupLoaiHaiQuan : LookupDefinition
    {
        public LookupLoaiHaiQuan()
        {
            FetchTable = () => DbFuncs.DtCodeName("HQ", "Cục hải quan", "CHQ", "Chi cục hải quan");
        }
    }

    public sealed class LookupNhomHaiQuan : LookupDefinition
    {
        public LookupNhomHaiQuan()
        {
            // aaInsertRowNull is set first; the rest of the combo setup is delegated to
            // DmChungLGLoader.ComboGrid_CucHQ.
            ConfigureFlatGridCombo = cbo =>
             {
                 cbo.aaInsertRowNull = true;
                 DmChungLGLoader.ComboGrid_CucHQ(cbo);
             };
        }
    }

    public sealed class LookupQuanHuyenLoader : LookupDefinition
    {
        public LookupQuanHuyenLoader()
        {
            ConfigureFlatGridCombo = LookupTinhThanh.ComboGrid_QuanHuyen;
        }
    }

    public sealed class LookupLoaiHangTau : LookupDefinition
    {
        public LookupLoaiHangTau()
        {
            FetchTable = () => DbFuncs.DtCodeName("QT", "Quốc tế", "ND", "Nội địa");
        }
    }
    //-------------------------------------------------------------------------

    public abstract class LookupChiPhiMacDinhBase : LookupDefinition
    {
        /// <summary>
        /// Subclasses differ only in the code and name columns passed here. The lambda captures
        /// them, so each instance configures its combo with its own pair, together with the shared
        /// "0000000000" argument and an empty fifth argument.
        /// </summary>
        protected LookupChiPhiMacDinhBase(string codeColumn, string nameColumn)
        {
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                LookupChiPhiVC.Configure(
                    cbo,
                    "0000000000",
                    codeColumn,
                    nameColumn,
                    "");
            };
        }
    }

    public sealed class LookupChiPhiVanChuyenMacDinh : LookupChiPhiMacDinhBase
    {
        /// <summary>
        /// Each default-fee subclass names one DF code column and its matching Ten name column, for
        /// example DFMaCPVC with TenCPVC.
        /// </summary>
        public LookupChiPhiVanChuyenMacDinh()
            : base("DFMaCPVC", "TenCPVC")
        {
        }
    }

    public sealed class LookupChiPhiTaiXeMacDinh : LookupChiPhiMacDinhBase
    {
        public LookupChiPhiTaiXeMacDinh()
            : base("DFMaCPTX", "TenCPTX")
        {
        }
    }

    public sealed class LookupChiPhiPhuXeMacDinh : LookupChiPhiMacDinhBase
    {
        public LookupChiPhiPhuXeMacDinh()
            : base("DFMaCPPX", "TenCPPX")
        {
        }
    }

    public sealed class LookupChiPhiXepNhanMacDinh : LookupChiPhiMacDinhBase
    {
        public LookupChiPhiXepNhanMacDinh()
            : base("DFMaCPXN", "TenCPXN")
        {
        }
    }

    public sealed class LookupChiPhiTuyenGiaoHang : LookupDefinition
    {
        public LookupChiPhiTuyenGiaoHang()
        {
            // Same configuration path as the default-fee base, but with argument "0000000010",
            // columns MaPhi and GhiChu, and TienPhi supplied as the fifth argument.
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                LookupChiPhiVC.Configure(
                    cbo,
                    "0000000010",
                    "MaPhi",
                    "GhiChu",
                    "TienPhi");
            };
        }
    }
    //-------------------------------------------------------------------------
    public sealed class LookupTrangThaiLenhDieuXe : LookupDefinition
    {
        public LookupTrangThaiLenhDieuXe()
        {
            FetchTable = SysList.GetListTinhTrangLDX;
            // aaInsertRowNull is set for both the form host and the grid combo host, so the two
            // configure alike.
            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
        }
    }

    //-------------------------------------------------------------------------

    // Helper chung: FetchByValue theo Code (tra mã-tên cho combo)
    internal static class NhanSuLookupHelper
    {
        /// <summary>
        /// Builds a FetchByValue delegate. Each call runs fetch again, clones the table's schema
        /// and imports only rows whose Code equals the value, ignoring case; a null value is
        /// compared as "". With value "hd01", a row coded "HD01" matches. All matching rows are
        /// kept, and no match gives an empty table with the same columns. A null table, or one
        /// without a Code column, is returned unfiltered.
        /// </summary>
        public static Func<SydaraComboBox, string, FormEntityEventArgs, DataTable>
            TheoMa(Func<DataTable> fetch)
        {
            return (cbo, value, e) =>
            {
                var dt = fetch();
                if (dt == null || !dt.Columns.Contains("Code")) return dt;
                var f = dt.Clone();
                foreach (DataRow r in dt.Rows)
                    if (string.Equals(CoreCols.GetString("Code", r), value ?? "",
                                      StringComparison.OrdinalIgnoreCase))
                        f.ImportRow(r);
                return f;
            };
        }
    }
    // --- Trạng thái lao động: danh mục 'NS_TrangThaiNV' ---
    public sealed class LookupNsTrangThaiNV : LookupDefinition
    {
        public LookupNsTrangThaiNV()
        {
            FetchTable = () =>
            {
                var dt = SysList.GetValueList("NS_TrangThaiNV");
                // Select returns an array first, so rows can be removed while looping; removing
                // while enumerating dt.Rows directly would throw.
                foreach (System.Data.DataRow r in dt.Select("Code = 'CHS'"))
                    dt.Rows.Remove(r); // loại mã CHS khỏi danh sách
                return dt;
            };
            // Wraps the filtered FetchTable, so a stored CHS value finds no row here; use
            // LookupNsTrangThaiNVLoc when CHS must still resolve.
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Trạng thái";
            ColumnWidths = "80|200";
        }
    }
    public sealed class LookupNsTrangThaiNVLoc : LookupDefinition
    {
        public LookupNsTrangThaiNVLoc()
        {
            // Same value list without removing CHS, so every status can be looked up.
            FetchTable = () => SysList.GetValueList("NS_TrangThaiNV");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Trạng thái";
            ColumnWidths = "80|200";
        }
    }

    // --- Loại hợp đồng: từ dbo.S13T_LoaiHopDong ---
    public sealed class LookupNsLoaiHopDong : LookupDefinition
    {
        public LookupNsLoaiHopDong()
        {
            // SuDung DESC lists higher SuDung values first. Within that, a null STT is sorted as
            // 9999, placing it after numbered rows below 9999, and MaLoai breaks ties.
            FetchTable = () => PrineVo.Db.QueryReturnTable(
                "SELECT Code = MaLoai, Name = TenLoai\r\nFROM dbo.S13T_LoaiHopDong WITH (NOLOCK)\r\nORDER BY SuDung DESC, ISNULL(STT, 9999), MaLoai");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Loại hợp đồng";
            ColumnWidths = "80|240";
        }
    }

    // --- Loại quyết định: từ dbo.S13T_LoaiQuyetDinh ---
    public sealed class LookupNsLoaiQuyetDinh : LookupDefinition
    {
        public LookupNsLoaiQuyetDinh()
        {
            // Same column aliases and ordering as the contract-type lookup, applied to the
            // decision-type table.
            FetchTable = () => PrineVo.Db.QueryReturnTable(
                "SELECT Code = MaLoai, Name = TenLoai\r\nFROM dbo.S13T_LoaiQuyetDinh WITH (NOLOCK)\r\nORDER BY SuDung DESC, ISNULL(STT, 9999), MaLoai");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Loại quyết định";
            ColumnWidths = "70|240";
        }
    }

    // --- Hình thức kỷ luật: danh mục 'NS_HinhThucKyLuat' ---
    public sealed class LookupNsHinhThucKyLuat : LookupDefinition
    {
        public LookupNsHinhThucKyLuat()
        {
            // Categories come from the 'NS_HinhThucKyLuat' value list, and code matching goes
            // through the same TheoMa wrapper.
            FetchTable = () => SysList.GetValueList("NS_HinhThucKyLuat");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Hình thức";
            ColumnWidths = "70|280";
        }
    }
}
