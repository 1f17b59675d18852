/*
 * Connects the POS home dashboard to this assembly. RegisterAll installs the per-template default
 * bookmark and widget providers on HomeDashboardService, then finds widget classes by reflection
 * and passes them to WidgetRegistry. Type discovery goes through GetLoadableTypes, which copes
 * with partial type-load failures. The two GetDefault methods map a HomeTemplateType to fixed menu
 * keys and widget ids, with a fallback list for any other template value. A static flag guards
 * RegisterAll, so only its first call does anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrineVo;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using NLog;

namespace EvteRo.PosHome.Services
{
    public static class PosWidgetDefinitions
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set on the first RegisterAll call before any registration work runs, and never cleared.
        /// </summary>
        private static bool _registered;

        public static void RegisterAll()
        {
            if (_registered) return;
            _registered = true;

            // The providers are lambdas over the static methods below, so each request gets a
            // newly built list that it can change without affecting later requests.
            HomeDashboardService.DefaultBookmarksProvider = type => GetDefaultBookmarks(type);
            HomeDashboardService.DefaultWidgetsProvider = type => GetDefaultWidgets(type);

            // A type qualifies only if it is concrete, implements IWidgetDefinition and carries
            // HomeWidgetAttribute. Sorting by full name keeps the registration order fixed,
            // whatever order reflection returns the types in.
            var widgetTypes = GetLoadableTypes(typeof(PosWidgetDefinitions).Assembly)
                .Where(type => type != null
                    && !type.IsAbstract
                    && typeof(IWidgetDefinition).IsAssignableFrom(type)
                    && Attribute.IsDefined(type, typeof(HomeWidgetAttribute)))
                .OrderBy(type => type.FullName)
                .ToArray();

            WidgetRegistry.Register(widgetTypes);
        }

        /// <summary>
        /// Returns every type in the assembly. If some types fail to load, it logs a warning and
        /// returns only those that did load, so one broken type does not stop the others from
        /// registering.
        /// </summary>
        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                log.Warn("Không thể load đầy đủ widget types: {0}", ex.Message);
                return ex.Types.Where(type => type != null);
            }
        }

        /// <summary>
        /// Each branch builds a new list of menu keys. Any template value not listed, including
        /// ones added to the enum later, gets the default set.
        /// </summary>
        public static List<string> GetDefaultBookmarks(HomeTemplateType type)
        {
            switch (type)
            {
                case HomeTemplateType.Admin:
                    return new List<string> { "lblS202_HoaDonBanSi", "lblS01Activity", "lblS206_BKHoaDonSi", "lblS205_1BangGiaSi", "lblS702_BKKetQuaKD" };
                case HomeTemplateType.Sales:
                    return new List<string> { "lblS201_DonDatHangBan", "lblS202_HoaDonBanSi", "lblS002_DoiTac", "lblS001_HangHoa", "lblS205_BKDonDatHang", "lblS206_BKHoaDonSi" };
                case HomeTemplateType.Warehouse:
                    return new List<string> { "lblS401_PhieuNhapKho", "lblS402_PhieuXuatKho", "lblS403_PhieuChuyenKho", "S01F_PhieuKiemKe", "lblS408_BCTonKho" };
                case HomeTemplateType.Accounting:
                    return new List<string> { "lblS00_3DKCongNo", "lblS002_DoiTac", "lblS220_BCCongNoPhaiThuKH", "lblS225_RPNoPT_DenHanQuaHan", "lblS101_PhieuThuTien", "lblS102_PhieuChiTien_CTK", "lblS109_NganQuy", "lblS002_2NhaCungCap", "lblS110_SoQuyTienMat", "lblS105_BKPhieuThuTien" };
                default:
                    return new List<string> { "lblS202_HoaDonBanSi", "lblS201_DonDatHangBan", "lblS205_1BangGiaSi", "lblS402_PhieuXuatKho", "lblS101_PhieuThuTien", "lblS002_DoiTac" };
            }
        }

        /// <summary>
        /// C# default widgets cho PosHome.
        /// </summary>
        public static List<string> GetDefaultWidgets(HomeTemplateType type)
        {
            // The default branch returns the same widget ids as the Sales branch.
            switch (type)
            {
                case HomeTemplateType.Admin:
                    return new List<string> { "widget_tong_quan_admin", "widget_ket_qua_kinh_doanh", "widget_cong_viec", "widget_nhat_ky_he_thong" };
                case HomeTemplateType.Sales:
                    return new List<string> { "widget_cong_viec", "widget_don_hang", "widget_khach_hang" };
                case HomeTemplateType.Warehouse:
                    return new List<string> { "widget_phieu_kho", "widget_tinh_trang_kho" };
                case HomeTemplateType.Accounting:
                    return new List<string> { "widget_cong_no", "widget_phieu_thu_chi", "widget_quy_tien_mat" };
                default:
                    return new List<string> { "widget_cong_viec", "widget_don_hang", "widget_khach_hang" };
            }
        }
    }
}
