/*
 * PosViewProvider plugs the point-of-sale modules into the base view-provider framework. Its
 * constructor installs the lookup and plugin providers and the default translations. Load then
 * initializes combos, adds sync adapters, registers the module list, sets the import-template
 * factory and starts the notification runner. Grid, combo and voucher requests from the framework
 * are handed to three helper providers created with the instance. PosLookupProvider maps lookup
 * kinds and combo names to handler types and returns null for anything unmapped, while
 * PosPluginProvider builds the menu plugin lists.
 */
using C1.Win.C1FlexGrid;
using Sydara.Modules;
using TalriRo;
using EvteRo.BanHang;
using EvteRo.BaoCao;
using EvteRo.CongNo;
using EvteRo.DataSync;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_VanChuyen;
using EvteRo.PosBanHang;
using EvteRo.PosKho;
using EvteRo.PosThuChi;
using EvteRo.Setting;
using EvteRo.VanChuyen;
using PrineVo;
using PrineVo.Controls.Grid;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Menus;
using PrineVo.Notify;
using PrineVo.Reports;
using PrineVo.Sync;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using I18nProvider = PrineVo.I18nProvider;
namespace EvteRo.Modules;

public class PosViewProvider : BaseViewProvider
{
    /// <summary>
    /// The three helpers live as long as this provider, and the overrides below only forward to
    /// them, so whatever state they hold is shared across all grid, combo and voucher calls.
    /// </summary>
    private PosGridProvider gridProvider = new PosGridProvider();
    private PosComboProvider comboProvider = new PosComboProvider();
    private PosChungTuProvider chungTuProvider = new PosChungTuProvider();
    public PosViewProvider()
    {
        Lookup = new PosLookupProvider();
        Plugin = new PosPluginProvider();
        // Runs at construction, so the POS default strings are in place before Load registers any
        // module.
        I18nProvider.WithDefault(Pos18n.Props());
    }
    public override void Load()
    {
        // Combos are initialized and sync adapters added before the modules are registered.
        comboProvider.Init();
        // After this, Load registers thirteen modules in one call; the system module receives
        // RegisterTop as a callback that adds its extra menu items.
        InitSync();
        //Pos
        ModuleRegistry.Register(new ModuleCustom(),
            new Sydara.Modules.ModuleHeThong(RegisterTop),
            new ModuleDanhMuc(),
            new ModuleBanHang(),
            new ModuleMuaHang(),
            new ModuleCongNo(),
            new ModuleKho(),
            new ModuleThuChi(),
            new ModuleKhuyenMai(),
            new ModuleBaoCao(),
            new ModuleTaiChinh(),
            new ModuleSanXuat(),
            new ModuleVanTai());

        //Init module
        FormChungTuEntity.NewImportTemplate = (entity) => new EvteRo.Forms.ImportChungTuTemplate(entity.ID1);

        // Started only after the modules are registered and the import-template factory is set;
        // that factory builds each template from the entity's ID1.
        NotifyRunner.Instance.Start();
    }

    /// <summary>
    /// Adds nineteen sync adapters in a single AddAdapters call, one call per Load.
    /// </summary>
    private void InitSync()
    {
        SyncManager.AddAdapters(new SyncDvt(),
            new SyncNhomHang(),
            new SyncKhachHang(),
            new SyncNhomKhachHang(),
            new SyncGiaInfo(),
            new SyncKho(),
            new SyncMaBo(),
            new SyncLoaiGiaCong(),
            new SyncSysList(),
            new SyncHangHoa(),
            new SyncGia(),
            new SyncNhapXuatKho(),
            new SyncHoaDonSi(),
            new SyncDonHangBan(),
            new SyncHoaDonMua(),
            new SyncDonHangMua(),
            new SyncPhieuTraKH(),
            new SyncPhieuTraNCC()
            ,new SyncThuChiTien()
            );
    }

    /// <summary>
    /// Callback handed to ModuleHeThong in Load; the calls chain because each one returns the
    /// module, adding two bottom items and one top item.
    /// </summary>
    private void RegisterTop(Sydara.Modules.ModuleHeThong module)
    {
        module
            .BottomItem(typeof(DmDkCongNoLoader))
            .BottomItem(typeof(DmDkTienLoader))
            .TopItem(typeof(S02F_ImportData));
    }
    /// <summary>
    /// Builds a new list each call with six report toolbar entries, each pairing a loader or form
    /// type with a fixed caption.
    /// </summary>
    protected List<MenuActionItem> RegisterToolbarBaoCao()
    {
        var items = new List<MenuActionItem>();
        items.Add(new MenuActionItem(typeof(BcDsNvLapLoader)) { Text = "Doanh số" });

        items.Add(new MenuActionItem(typeof(BcChiPhiCuaDNLoader)) { Text = "Chi phí" });

        items.Add(new MenuActionItem(typeof(BcTonKhoLoader)) { Text = "Tồn kho" });

        items.Add(new MenuActionItem(typeof(BcKetQuaKinhDoanLoader)) { Text = "Kết quả kinh doanh" });

        items.Add(new MenuActionItem(typeof(FrmBCTongHop)) { Text = "Báo cáo tổng hợp" });

        items.Add(new MenuActionItem(typeof(FrmBCDSTH)) { Text = "Tổng hợp doanh thu" });

        return items;
    }

    /// <summary>
    /// Starts with three fixed entries, adds retail sale when PosThietLap.QuanLyBanLe is set, and
    /// adds five logistics entries when AppTypes.IsLogis is set. For example, both flags true gives
    /// 9 items, and both false gives 3.
    /// </summary>
    protected List<MenuActionItem> RegisterToolbarNghiepVu()
    {
        var items = new List<MenuActionItem>();
        items.Add(new MenuActionItem(typeof(S04F_HoaDonBanSi)) { Text = "Bán sỉ" });

        items.Add(new MenuActionItem(typeof(PhieuNhapKhoLoader)) { Text = "Nhập kho" });

        items.Add(new MenuActionItem(typeof(PhieuChiTien_TMLoader)) { Text = "Chi tiền" });
        if (PosThietLap.QuanLyBanLe)
            items.Add(new MenuActionItem(typeof(S04F_HoaDonBanLe)) { Text = "Bán lẻ" });
        // logis refers to the same list as items, not a copy, so the logistics entries end up in
        // the returned list.
        var logis = items;
        if (AppTypes.IsLogis)
        {
            logis.Add(new MenuActionItem(typeof(BkDinhMucDauXeLoader)) { Text = "Đầu xe" });

            logis.Add(new MenuActionItem(typeof(BkTuyenGhLoader)) { Text = "Tuyến GH" });

            logis.Add(new MenuActionItem(typeof(BkDmBangGiaVcLoader)) { Text = "Bảng giá VC" });

            logis.Add(new MenuActionItem(typeof(LG_LenhDieuXe)) { Text = "Lệnh điều xe" });

            logis.Add(new MenuActionItem(typeof(DmChungLGLoader)) { Text = "Danh mục" });
        }
        return items;

    }

    public override void ShowSystemSetting()
    {
        MainUI.OpenForm(new FrmPosSetting(), true);
    }

    public override List<PrineVo.ColView> GetComboCol(string gridName)
    {
        return comboProvider.GetComboCol(gridName);
    }

    /// <summary>
    /// Returns null for list forms (SydaraFormBangKe) and report forms (SydaraFormBaoCao), so no
    /// grid expressions come from here for them; every other form gets gridProvider's expressions
    /// for the grid name.
    /// </summary>
    public override Dictionary<string, ColExpression> GetExprs(Form form, string gridName)
    {
        if (form is SydaraFormBangKe || form is SydaraFormBaoCao)
            return null;
        return gridProvider.GetExprs(gridName);
    }

    public override void SetupGrid(AdaGrid g)
    {
        gridProvider.SetupGrid(g);
    }

    /// <summary>
    /// The result from chungTuProvider.Show is returned unchanged.
    /// </summary>
    public override bool ShowChungTu(string loaiCT, string id1)
    {
        return chungTuProvider.Show(loaiCT, id1);
    }
}

#region Lookup Provider

/// <summary>
/// GetLookupKey and GetLookupType map the same ten lookup kinds to the same handler types; any
/// other kind yields null.
/// </summary>
public class PosLookupProvider : LookupProvider
{
    public override Type GetLookupKey(LookupType lkType) => lkType switch
    {
        LookupType.NhanVien => typeof(Lookup.Handlers.LookupNhanVien),
        LookupType.NhaCungCap => typeof(Lookup.Handlers.LookupNhaCungCap),
        LookupType.DoiTuong => typeof(Lookup.Handlers.LookupDoiTuong),
        LookupType.BoPhan => typeof(Lookup.Handlers.LookupBoPhan),
        LookupType.KhachHang => typeof(Lookup.Handlers.LookupKhachHang),
        LookupType.Kho => typeof(Lookup.Handlers.LookupKho),
        LookupType.NhomHang => typeof(Lookup.Handlers.LookupNhomHang),
        LookupType.HangHoa => typeof(Lookup.Handlers.LookupHangHoa),
        LookupType.DuAn => typeof(Lookup.Handlers.LookupDuAn),
        LookupType.HopDong => typeof(Lookup.Handlers.LookupHopDong),
        _ => null,
    };

    /// <summary>
    /// Also maps "cboNhanVien" to LookupNhanVien. GetLookupByComboName below has no entry for it
    /// and returns null for that name.
    /// </summary>
    public override Type GetLookupKeyByComboName(string cboName) => cboName switch
    {
        "cboMaNVLap" => typeof(Lookup.Handlers.LookupMaNVLap),
        "cboMaNVKD" or "cboNhanVien" => typeof(Lookup.Handlers.LookupNhanVien),
        "cboThueSuat" => typeof(Lookup.Handlers.LookupThueSuat),
        "cboMaTien" => typeof(Lookup.Handlers.LookupTyGia),
        _ => null,
    };
    public override Type GetLookupType(LookupType lkType) => lkType switch
    {
        LookupType.NhanVien => typeof(Lookup.Handlers.LookupNhanVien),
        LookupType.NhaCungCap => typeof(Lookup.Handlers.LookupNhaCungCap),
        LookupType.DoiTuong => typeof(Lookup.Handlers.LookupDoiTuong),
        LookupType.BoPhan => typeof(Lookup.Handlers.LookupBoPhan),
        LookupType.KhachHang => typeof(Lookup.Handlers.LookupKhachHang),
        LookupType.Kho => typeof(Lookup.Handlers.LookupKho),
        LookupType.NhomHang => typeof(Lookup.Handlers.LookupNhomHang),
        LookupType.HangHoa => typeof(Lookup.Handlers.LookupHangHoa),
        LookupType.DuAn => typeof(Lookup.Handlers.LookupDuAn),
        LookupType.HopDong => typeof(Lookup.Handlers.LookupHopDong),
        _ => null,
    };

    public override Type GetLookupByComboName(string cboName) => cboName switch
    {
        "cboMaNVLap" => typeof(Lookup.Handlers.LookupMaNVLap),
        "cboMaNVKD" => typeof(Lookup.Handlers.LookupNhanVien),
        "cboThueSuat" => typeof(Lookup.Handlers.LookupThueSuat),
        "cboMaTien" => typeof(Lookup.Handlers.LookupTyGia),
        _ => null,
    };
}

#endregion


#region Plugin Provider

/// <summary>
/// Each method builds new plugin instances on every call, so TonKhoTucThoiPlugin appears as
/// separate objects in the list-form and voucher plugin lists.
/// </summary>
public class PosPluginProvider : PluginProvider
{
    public override List<IFBCMenuPlugin> LoadBaoCaoPlugins()
    {
        // Returns an empty list rather than null.
        return new List<IFBCMenuPlugin>()
        {
        };
    }

    public override List<IBKeMenuPlugin> LoadBangKePlugins()
    {
        var plugins = new List<IBKeMenuPlugin>
        {
            new PosPlugin.TonKhoTucThoiPlugin(),
            new PosPlugin.ReportConfig(),
            new PosPlugin.ChungTuLQPlugin()
        };
        return plugins;
    }

    public override List<IFChungTuMenuMorePlugin> LoadChungTuPlugins()
    {
        var plugins = new List<IFChungTuMenuMorePlugin>
        {
            new PosPlugin.TonKhoTucThoiPlugin(),
            new PosPlugin.DsHoaDonConNoPlugin()
        };
        return plugins;
    }
}
#endregion
