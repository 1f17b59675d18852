/*
 * Connects the point-of-sale application to the shared view framework. The constructor of
 * PosViewProvider installs the lookup and plugin providers, default translations, home widgets,
 * preview profiles and a default home control. Load then initialises combos and sync adapters,
 * registers the functional modules, sets the status-bar stock delegates, and registers the
 * e-invoice job and the shared catalogs; a successful login starts the notification runner. Grid,
 * combo and document requests are forwarded to three provider instances held in fields.
 * PosLookupProvider maps lookup types and combo names to handler types, and PosPluginProvider
 * supplies menu plugins for listings and documents.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using PrineVo.ImportExport;
using PrineVo.Menus;
using PrineVo.Reports;
using PrineVo.Sync;
using PrineVo.Home;
using PrineVo.Notify;
using EvteRo;
using EvteRo.Crm.QuanLyFile;
using EvteRo.DataSync;
using EvteRo.Forms;
using EvteRo.Modules;
using EvteRo.PosPlugin;
using Sydara.Modules;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_DanhMuc.KhachHangOverview;
using EvteRo.BaoCao;
using EvteRo.PosBanHang;
using EvteRo.CongNo;
using EvteRo.PosKho;
using EvteRo.PosSanXuat.ExportGiaCong;
using EvteRo.PosThuChi;
using EvteRo.EInvoice;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CongNoLoader = EvteRo.CongNo.DmDkCongNoLoader;
using ThuChiLoader = EvteRo.PosThuChi.DmDkTienLoader;
using ImportExcel = EvteRo.Pos_DanhMuc.S02F_ImportExcelStepper;


namespace EvteRo.Modules  {
  public class PosViewProvider : Sydara.Modules.BaseViewProvider  {
  /// <summary>
  /// Created with the view provider and used by every grid, combo and document call below.
  /// </summary>
  PosGridProvider gridProvider = new PosGridProvider();
  PosComboProvider comboProvider = new PosComboProvider();
  PosChungTuProvider chungTuProvider = new PosChungTuProvider();

  public PosViewProvider()  {
    this.Lookup = new PosLookupProvider();
    this.Plugin = new PosPluginProvider();
    I18nProvider.WithDefault(Pos18n.Props());
    PosHome.Services.PosWidgetDefinitions.RegisterAll();
    PosPreviewProfiles.RegisterAll();
    // Pos là "tầng app": PrineVo giữ vai trung lập, nên UI Home chỉ
    // là hint — cấp ở đây để một dual-UI boot vẫn có nền mặc định.
    Sydara.Modules.BaseViewProvider.DefaultHomeControlCreator =
      () => new UcHomeDashboard();
  }

  public override void ShowHome()  {
    // Registers widget definitions, as the constructor also does, then shows the Home box with a
    // factory for the dashboard control.
    PosHome.Services.PosWidgetDefinitions.RegisterAll();
    MainHandler.Instance.ShowBox("Home", () => new UcHomeDashboard());
  }

  public override void Load()  {
    // Combo initialisation is the first step of Load, ahead of sync and module registration.
    this.comboProvider.Init();
    InitSync();
    // ModuleHeThong receives RegisterTop as a callback that adds the extra system menu items.
    ModuleRegistry.Register(
      new ModuleCustom(),
      new ModuleHeThong(RegisterTop),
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
      new ModuleGiaCong(),
      new ModuleVanTai()
    );

    // Cộng tác: không gắn vào module chức năng — menu cấp 1 riêng.
    ModuleRegistry.RegisterPublicMenu(typeof(S12F_QuanLyFile));
    // Each document entity gets an import template built from its ID1.
    FormChungTuEntity.NewImportTemplate = (entity) => new ImportChungTuTemplate(entity.ID1);

    // Stock badge on the status bar.
    StatusLabel.DefaultFetchStock = EvteRo.Pos_Kho.TonKhoHienTai.Shared.FetchStockFromDb;
    // The lambda reads PosThietLap.ViewTonKhoHDS on every call, so the current setting is used
    // each time.
    StatusLabel.DefaultViewStock = () => PosThietLap.ViewTonKhoHDS;

    EInvoiceSyncJob.Register();
    // The shared catalogs that lists and events ask for by name (DMChung.GetSingle / Show).
    BKDanhMuc.Load();
    GLBK_DanhMuc.Load();
    // The material-issue calculation's list (the request lists of BKKho have their adapters).
    BKKho.LoadTinhDinhLuong();
  }

  public override void OnLoginSuccess()  {
    // Notifications start only after login, not during Load.
    NotifyRunner.Instance.Start();
  }

  void InitSync()  {
    SyncManager.AddAdapters(
      new SyncDvt(),
      new SyncNhomHang(),
      new SyncNhomKhachHang(),
      new SyncGiaInfo(),
      new SyncKho(),
      new SyncMaBo()
    );
  }

  void RegisterTop(ModuleHeThong module)  {
    // The aliases at the top resolve these to the debt and cash catalog loaders and the Excel
    // import stepper.
    module
      .BottomItem(typeof(CongNoLoader))
      .BottomItem(typeof(ThuChiLoader))
      .TopItem(typeof(ImportExcel));
  }

  /// <summary>
  /// Builds a new list on each call: four report loaders, then two classic summary report forms.
  /// </summary>
  protected List<MenuActionItem> RegisterToolbarBaoCao()  {
    List<MenuActionItem> list = new List<MenuActionItem>();
    list.Add(new MenuActionItem(typeof(BcDsNvLapLoader)) { Text = "Doanh số" });
    list.Add(new MenuActionItem(typeof(BcChiPhiCuaDNLoader)) { Text = "Chi phí" });
    list.Add(new MenuActionItem(typeof(BcTonKhoLoader)) { Text = "Tồn kho" });
    list.Add(new MenuActionItem(typeof(BcKetQuaKinhDoanLoader)) { Text = "Kết quả kinh doanh" });

    // theo truyen thong
    list.Add(new MenuActionItem(typeof(FrmBCTongHop)) { Text = "Báo cáo tổng hợp" });
    list.Add(new MenuActionItem(typeof(FrmBCDSTH)) { Text = "Tổng hợp doanh thu" });

    return list;
  }

    public override void ShowSystemSetting()
    {
      MainUI.OpenForm(new FrmPosSetting(), true);
    }

    public override List<ColView> GetComboCol(string gridName)
    {
      return this.comboProvider.GetComboCol(gridName);
    }
    public override Dictionary<string, PrineVo.Controls.Grid.ColExpression> GetExprs(Form form, string gridName)
    {
      // Listing and report forms get no expressions from the grid provider; every other form is
      // looked up by grid name.
      if (form is IBangKeForm || form is IBaoCaoForm)
        return null;

      return this.gridProvider.GetExprs(gridName);
    }
    public override void SetupGrid(AdaGrid g)
    {
      this.gridProvider.SetupGrid(g);
    }
    public override void SetupGrid(FlatGrid g)
    {
      this.gridProvider.SetupGrid(g);
    }

    public override bool ShowChungTu(string loaiCT, string id1)
    {
      return chungTuProvider.Show(loaiCT, id1);
    }

    /// <summary>
    /// Keys match ignoring case; a false result means this provider did not open the entity.
    /// </summary>
    public override bool ShowGlobalEntity(string entityKey, string primaryKey)
    {
      if (string.Equals(entityKey, "HangHoa", StringComparison.OrdinalIgnoreCase))
      {
        // Products open as a document form and customers as an overview form.
        MainUI.ShowChungTu(new S00F_HangHoa(primaryKey), null);
        return true;
      }
      if (string.Equals(entityKey, "KhachHang", StringComparison.OrdinalIgnoreCase))
      {
        MainUI.Show(new FrmKhachHangOverview(primaryKey), false);
        return true;
      }
      return false;
    }

  }//End ViewProvider


  public class PosLookupProvider: LookupProvider  {
    /// <summary>
    /// GetLookupKey and GetLookupType map the same ten lookup types; any other value gives null.
    /// </summary>
    public override Type GetLookupKey(LookupType lkType)  {
      switch (lkType)  {
        case LookupType.NhanVien: return typeof(Lookup.Handlers.LookupNhanVien);
        case LookupType.NhaCungCap: return typeof(Lookup.Handlers.LookupNhaCungCap);
        case LookupType.DoiTuong: return typeof(Lookup.Handlers.LookupDoiTuong);
        case LookupType.BoPhan: return typeof(Lookup.Handlers.LookupBoPhan);
        case LookupType.KhachHang: return typeof(Lookup.Handlers.LookupKhachHang);
        case LookupType.Kho: return typeof(Lookup.Handlers.LookupKho);
        case LookupType.NhomHang: return typeof(Lookup.Handlers.LookupNhomHang);
        case LookupType.HangHoa: return typeof(Lookup.Handlers.LookupHangHoa);
        case LookupType.DuAn: return typeof(Lookup.Handlers.LookupDuAn);
        case LookupType.HopDong: return typeof(Lookup.Handlers.LookupHopDong);
      }
      return null;
    }

    /// <summary>
    /// cboMaNVKD and cboNhanVien both resolve to the staff lookup; any unknown name gives null.
    /// </summary>
    public override Type GetLookupKeyByComboName(string cboName)
    {
      switch (cboName)
      {
        case "cboMaNVLap": return typeof(Lookup.Handlers.LookupMaNVLap);
        case "cboMaNVKD":
        case "cboNhanVien":
          return typeof(Lookup.Handlers.LookupNhanVien);
        case "cboThueSuat": return typeof(Lookup.Handlers.LookupThueSuat);
        case "cboMaTien": return typeof(Lookup.Handlers.LookupTyGia);
      }
      return null;
    }
		public override Type GetLookupType(LookupType lkType)
		{
			switch (lkType)
			{
				case LookupType.NhanVien: return typeof(Lookup.Handlers.LookupNhanVien);
				case LookupType.NhaCungCap: return typeof(Lookup.Handlers.LookupNhaCungCap);
				case LookupType.DoiTuong: return typeof(Lookup.Handlers.LookupDoiTuong);
				case LookupType.BoPhan: return typeof(Lookup.Handlers.LookupBoPhan);
				case LookupType.KhachHang: return typeof(Lookup.Handlers.LookupKhachHang);
				case LookupType.Kho: return typeof(Lookup.Handlers.LookupKho);
				case LookupType.NhomHang: return typeof(Lookup.Handlers.LookupNhomHang);
				case LookupType.HangHoa: return typeof(Lookup.Handlers.LookupHangHoa);
				case LookupType.DuAn: return typeof(Lookup.Handlers.LookupDuAn);
				case LookupType.HopDong: return typeof(Lookup.Handlers.LookupHopDong);
			}
			return null;
		}
		/// <summary>
		/// Unlike GetLookupKeyByComboName, this mapping has no cboNhanVien case, so that name
		/// returns null here.
		/// </summary>
		public override Type GetLookupByComboName(string cboName)
		{
			switch (cboName)
			{
				case "cboMaNVLap": return typeof(Lookup.Handlers.LookupMaNVLap);
				case "cboMaNVKD": return typeof(Lookup.Handlers.LookupNhanVien);
				case "cboThueSuat": return typeof(Lookup.Handlers.LookupThueSuat);
				case "cboMaTien": return typeof(Lookup.Handlers.LookupTyGia);
			}
			return null;
		}
	}//End LookupProvider



  public class PosPluginProvider : PluginProvider  {
    /// <summary>
    /// No report-menu plugins are supplied.
    /// </summary>
    public override List<IFBCMenuPlugin> LoadBaoCaoPlugins()
    {
      return new List<IFBCMenuPlugin>();
    }

    /// <summary>
    /// Each call creates new plugin instances; the current-stock plugin is also created separately
    /// for documents below.
    /// </summary>
    public override List<IBKeMenuPlugin> LoadBangKePlugins()
    {
      List<IBKeMenuPlugin> list = new List<IBKeMenuPlugin>
      {
        new TonKhoTucThoiPlugin(),
        new ReportConfig(),
        new ChungTuLQPlugin()
      };

      return list;
    }

    public override List<IFChungTuMenuMorePlugin> LoadChungTuPlugins()
    {
      List<IFChungTuMenuMorePlugin> list = new List<IFChungTuMenuMorePlugin>
      {
        new TonKhoTucThoiPlugin(),
        new DsHoaDonConNoPlugin()
      };

      return list;
    }
  }//End PosPlugin

}//End namespace
