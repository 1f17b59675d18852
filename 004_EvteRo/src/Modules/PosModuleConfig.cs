/*
 * Sets up the application when constructed: it installs the import-template factory, default
 * translations and data-sync definitions, registers thirteen modules and replaces the view
 * provider. OnLoad starts the notification runner, and the system settings form is FrmPosSetting.
 * The system module receives RegisterTop, which adds its bottom and top items and builds the
 * report and task toolbar lists. The task list gains a retail entry or logistics entries depending
 * on two flags.
 */
using Sydara.Modules;
using TalriRo;
using TalriRo.Modules;
using EvteRo.BanHang;
using EvteRo.BaoCao;
using EvteRo.CongNo;
using EvteRo.DataSync;
using EvteRo.Forms;
using EvteRo.PosBanHang;
using EvteRo.PosKho;
using EvteRo.PosThuChi;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_VanChuyen;
using EvteRo.VanChuyen;
using PrineVo;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Menus;
using PrineVo.Notify;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvteRo.Modules;
public class PosModuleConfig : BaseModuleConfig, IModuleConfig
{
	public PosModuleConfig()
	{
		// Each new import template is given the entity's ID1, which is reached through the
		// FormEntity cast.
		FormChungTuEntity.NewImportTemplate = ((FormChungTuEntity entity) => new ImportChungTuTemplate(((FormEntity)entity).ID1));
		I18nProvider.WithDefault(Pos18n.Props());
		global::EvteRo.DataSync.Defines.Register();
		// Modules are registered in this order, and only ModuleHeThong receives a callback,
		// RegisterTop.
		ModuleRegistry.Register(new ModuleItem[13]
		{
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
			new ModuleVanTai()
		});
		ViewProvider.Instance = (ViewProvider)new PosViewProvider();
	}

	protected override void OnLoad()
	{
		NotifyRunner.Instance.Start();
	}

	protected override Form GetSystemSettingForm()
	{
		return new FrmPosSetting();
	}

	/// <summary>
	/// Chains two bottom items and then a top item for the import form onto the system module, then
	/// builds both toolbar lists.
	/// </summary>
	protected void RegisterTop(ModuleHeThong module)
	{
		((ModuleItem)module).BottomItem(typeof(DmDkCongNoLoader)).BottomItem(typeof(DmDkTienLoader))
			.TopItem(typeof(S02F_ImportData));
		RegisterToolbarBaoCao();
		RegisterToolbarNghiepVu();
	}

	/// <summary>
	/// Returns six report entries, each pairing a loader or form type with its toolbar text.
	/// </summary>
	protected List<MenuActionItem> RegisterToolbarBaoCao()
	{
		List<MenuActionItem> obj = new List<MenuActionItem>
		{
			new MenuActionItem(typeof(BcDsNvLapLoader))
			{
				Text = "Doanh số"
			},
			new MenuActionItem(typeof(BcChiPhiCuaDNLoader))
			{
				Text = "Chi phí"
			},
			new MenuActionItem(typeof(BcTonKhoLoader))
			{
				Text = "Tồn kho"
			},
			new MenuActionItem(typeof(BcKetQuaKinhDoanLoader))
			{
				Text = "Kết quả kinh doanh"
			},
			new MenuActionItem(typeof(FrmBCTongHop))
			{
				Text = "Báo cáo tổng hợp"
			},
			new MenuActionItem(typeof(FrmBCDSTH))
			{
				Text = "Tổng hợp doanh thu"
			}
		};
		return obj;
	}

	protected List<MenuActionItem> RegisterToolbarNghiepVu()
	{
		List<MenuActionItem> list3;
		// list and list3 refer to the same list object, so items added through list3 also appear
		// in the returned list.
		List<MenuActionItem> list = (list3 = new List<MenuActionItem>
		{
			new MenuActionItem(typeof(S04F_HoaDonBanSi))
			{
				Text = "Bán sỉ"
			},
			new MenuActionItem(typeof(PhieuNhapKhoLoader))
			{
				Text = "Nhập kho"
			},
			new MenuActionItem(typeof(PhieuChiTien_TMLoader))
			{
				Text = "Chi tiền"
			}
		});
		// The retail-sale entry is added only when QuanLyBanLe is set, after the three fixed
		// entries.
		if (PosThietLap.QuanLyBanLe)
		{
			list3.Add(new MenuActionItem(typeof(S04F_HoaDonBanLe))
			{
				Text = "Bán lẻ"
			});
		}
		// With IsLogis, five transport entries follow, so the list holds nine items when both
		// flags are set (3 + 1 + 5).
		if (AppTypes.IsLogis)
		{
			list3.AddRange(new MenuActionItem[5]
			{
				new MenuActionItem(typeof(BkDinhMucDauXeLoader))
				{
					Text = "Đầu xe"
				},
				new MenuActionItem(typeof(BkTuyenGhLoader))
				{
					Text = "Tuyến GH"
				},
				new MenuActionItem(typeof(BkDmBangGiaVcLoader))
				{
					Text = "Bảng giá VC"
				},
				new MenuActionItem(typeof(LG_LenhDieuXe))
				{
					Text = "Lệnh điều xe"
				},
				new MenuActionItem(typeof(DmChungLGLoader))
				{
					Text = "Danh mục"
				}
			});
		}
		return list;
	}
}
