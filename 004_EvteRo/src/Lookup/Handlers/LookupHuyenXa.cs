/*
 * Each class here fills in a LookupDefinition with a data source: literal SQL, a FetchTable
 * delegate, or only a ConfigureCombo callback that sets the combo up when it is used. The district
 * and ward lookups reuse grid setups from LookupTinhThanh. They add a start action that reads the
 * current row's province code, and for wards also its district code, and passes them as query
 * parameters. Several selection handlers write the chosen row's Code into the grid editor text.
 * The default-cost lookups share one base class that varies only the code and name columns handed
 * to LookupChiPhiVC.Configure.
 */
using TalriRo;
using TalriRo.Sync;
using PrineVo;
using PrineVo.Core;
using Adaline.Lookups;
using EvteRo;
using C1.Win.C1FlexGrid;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupQuanHuyenTheoTinh : LookupDefinition
    {
        public LookupQuanHuyenTheoTinh()
        {
            ConfigureCombo = cbo =>
            {
                LookupTinhThanh.ComboGrid_QuanHuyen(cbo);
                AdaGrid grid = cbo.CurrentGrid;
                // The MaTinh lookup sits inside the start-action lambda, so it is read from the
                // grid's current row each time the action runs, not once at configure time. Each
                // row therefore gets districts for its own province.
                grid.WithStartAction("MaHuyen", e => e.AddParams("@MaTinh", SqlDbType.NVarChar, CoreCols.GetString("MaTinh", grid)));
            };
        }
    }

    // ============================================================
    // HANG HÓA (MISC)
    // ============================================================

    public sealed class LookupHangHoaCoMaVo : LookupDefinition
    {
        public LookupHangHoaCoMaVo()
        {
            // The columns are aliased to Code and Name, the pair the other handlers in this file
            // read from a selected row; only items with CheckMaVo = 1 are listed.
            SQL = "select Code=MaHang, [Name] = TenHang_V FROM dbo.S00T_HangHoa where CheckMaVo = 1";
            ConfigureCombo = cbo => cbo.aaInsertRowNull = true;
        }
    }

    public sealed class LookupHangHoaLoaiVo : LookupDefinition
    {
        public LookupHangHoaLoaiVo()
        {
            // This is the same query shape as LookupHangHoaCoMaVo, but it filters on LoaiHH = 4
            // instead of the CheckMaVo flag.
            SQL = "select Code=MaHang, [Name] = TenHang_V FROM dbo.S00T_HangHoa where LoaiHH = 4";
            ConfigureCombo = cbo => cbo.aaInsertRowNull = true;
        }
    }

    // ============================================================
    // MISC
    // ============================================================

    public sealed class LookupLoaiPalletLoader : LookupDefinition
    {
        public LookupLoaiPalletLoader()
        {
            // The rows come from the shared system-list call instead of a SQL string.
            FetchTable = () => DataFuncs.SysList.cboLoaiPallet();
            LocalFilterOnly = true;
        }
    }

    public sealed class LookupApprovalRuleLoader : LookupDefinition
    {
        public LookupApprovalRuleLoader()
        {
            FetchTable = () => DataFuncs.SysList.GetListAppRule();
            // On selection the row's Code, not its display name, becomes the editor text of the
            // grid cell being edited.
            ConfigureCombo = cbo =>
                cbo.OnSelectedItem = row => cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", row);
        }
    }

    public sealed class LookupApproverUserLoader : LookupDefinition
    {
        public LookupApproverUserLoader()
        {
            SQL = "SELECT Code = UserID,Name= isnull(UserName,UserID) FROM dbo.sys_User";
            ConfigureCombo = cbo =>
                cbo.OnSelectedItem = row => cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", row);
        }
    }

    public sealed class LookupPhanLoaiPhuongTien : LookupDefinition
    {
        public LookupPhanLoaiPhuongTien()
        {
            FetchTable = () => DataFuncs.SysList.GetListPhanLoaiPT();
            ColumnHeaders = "Phân loại|Tên phân loại";
            ColumnWidths = "200|450";
            // EditorText is assigned first because the next step reads it back to copy the same
            // code into the Loai column of the current row.
            ConfigureCombo = cbo => cbo.OnSelectedItem = row =>
            {
                AdaGrid grid = cbo.CurrentGrid;
                grid.EditorText = CoreCols.GetString("Code", row);
                grid[grid.Row, "Loai"] = grid.EditorText;
            };
        }
    }

    public sealed class LookupLoaiGiaoNhan : LookupDefinition
    {
        public LookupLoaiGiaoNhan()
        {
            // The list is just the two fixed code/name pairs passed in, D and C with their
            // captions.
            FetchTable = () => DbFuncs.DtCodeName("D", "Đường bộ", "C", "Bến cảng");
        }
    }

    public sealed class LookupXaPhuongTheoHuyen : LookupDefinition
    {
        public LookupXaPhuongTheoHuyen()
        {
            ConfigureCombo = cbo =>
            {
                LookupTinhThanh.ComboGrid_XaPhuong(cbo);
                // Wards need both keys. Both values are read through e.CurrentGrid when the action
                // fires, so each edited row supplies its own province and district.
                cbo.CurrentGrid.WithStartAction("MaXaPhuong", e =>
                {
                    AdaGrid g = e.CurrentGrid;
                    e.AddParams("@MaTinh", SqlDbType.NVarChar, CoreCols.GetString("MaTinh", g));
                    e.AddParams("@MaHuyen", SqlDbType.NVarChar, CoreCols.GetString("MaHuyen", g));
                });
            };
        }
    }
}

namespace EvteRo.Lookup.Handlers
{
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
            // The null row flag is set before the customs-department grid configuration from
            // VanChuyen.DmChungLGLoader is applied.
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                VanChuyen.DmChungLGLoader.ComboGrid_CucHQ(cbo);
            };
        }
    }

    public sealed class LookupQuanHuyenLoader : LookupDefinition
    {
        public LookupQuanHuyenLoader()
        {
            // The shared district setup is assigned directly as a method group. Unlike
            // LookupQuanHuyenTheoTinh, no @MaTinh start action is added.
            ConfigureCombo = LookupTinhThanh.ComboGrid_QuanHuyen;
        }
    }

    public sealed class LookupLoaiHangTau : LookupDefinition
    {
        public LookupLoaiHangTau()
        {
            FetchTable = () => DbFuncs.DtCodeName("QT", "Quốc tế", "ND", "Nội địa");
        }
    }

    public abstract class LookupChiPhiMacDinhBase : LookupDefinition
    {
        /// <summary>
        /// The codeColumn and nameColumn values are captured by the lambda. Every subclass passes
        /// the same fixed first argument and an empty fourth argument, so the four default-cost
        /// lookups differ only in which grid columns receive code and name.
        /// </summary>
        protected LookupChiPhiMacDinhBase(string codeColumn, string nameColumn)
        {
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                LookupChiPhiVC.Configure(cbo, "0000000000", codeColumn, nameColumn, string.Empty);
            };
        }
    }

    public sealed class LookupChiPhiVanChuyenMacDinh : LookupChiPhiMacDinhBase
    {
        public LookupChiPhiVanChuyenMacDinh() : base("DFMaCPVC", "TenCPVC")
        {
        }
    }

    public sealed class LookupChiPhiTaiXeMacDinh : LookupChiPhiMacDinhBase
    {
        public LookupChiPhiTaiXeMacDinh() : base("DFMaCPTX", "TenCPTX")
        {
        }
    }

    public sealed class LookupChiPhiPhuXeMacDinh : LookupChiPhiMacDinhBase
    {
        public LookupChiPhiPhuXeMacDinh() : base("DFMaCPPX", "TenCPPX")
        {
        }
    }

    public sealed class LookupChiPhiXepNhanMacDinh : LookupChiPhiMacDinhBase
    {
        public LookupChiPhiXepNhanMacDinh() : base("DFMaCPXN", "TenCPXN")
        {
        }
    }

    public sealed class LookupChiPhiTuyenGiaoHang : LookupDefinition
    {
        public LookupChiPhiTuyenGiaoHang()
        {
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                // This differs from the default-cost base in three ways: a different fixed first
                // argument, the MaPhi and GhiChu columns, and a TienPhi fourth argument.
                LookupChiPhiVC.Configure(cbo, "0000000010", "MaPhi", "GhiChu", "TienPhi");
            };
        }
    }

    public sealed class LookupTrangThaiLenhDieuXe : LookupDefinition
    {
        public LookupTrangThaiLenhDieuXe()
        {
            // The null row flag is set on the combo after the list comes from the system-list
            // call.
            FetchTable = () => DataFuncs.SysList.GetListTinhTrangLDX();
            ConfigureCombo = cbo => cbo.aaInsertRowNull = true;
        }
    }
}
