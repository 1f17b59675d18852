/*
 * Registers the lookup definitions found in this assembly and supplies the display columns for
 * named combo boxes. Init scans the executing assembly for concrete classes that derive from
 * LookupDefinition. It registers them in order of full type name, then logs how many there were
 * and how long the scan took. GetComboCol is a separate lookup keyed by combo name. It returns the
 * field names, captions and widths for that combo, or null for names it does not list.
 */
using System.Collections.Generic;
using System.Linq;
using Sydara.Lookups;
using TalriRo;
using NLog;
using System.Reflection;
using System.Diagnostics;
using PrineVo;

namespace EvteRo.Modules
{
    public class PosComboProvider
    {
        /// <summary>
        /// One logger per class, named after this type by NLog.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public void Init()
        {
            // Delegates to the static scan, so calling Init more than once registers every
            // definition again.
            LoadAndRegisterLookupDefinitionsLazy();
        }

        private static void LoadAndRegisterLookupDefinitionsLazy()
        {
            var sw = Stopwatch.StartNew();
            var definitionType = typeof(LookupDefinition);
            var assembly = Assembly.GetExecutingAssembly();
            // Only concrete classes pass the filter, so interfaces and abstract bases that
            // implement LookupDefinition are skipped. Sorting by FullName makes the registration
            // order the same on every run.
            var types = assembly.GetTypes()
                                .Where(type => definitionType.IsAssignableFrom(type) && type.IsClass && !type.IsAbstract)
                                .OrderBy(type => type.FullName)
                                .ToArray();
            foreach (var type in types)
            {
                // Every type found is registered with the same true flag.
                LookupRegistry.Register(type, true);
            }
            sw.Stop();
            // The count logged is the number of types found and registered, and the time covers
            // reflection plus registration.
            log.Info("Registered {0} lookup definitions lazily in {1} ms.", types.Length, sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// gridName is matched case-sensitively against fixed names, so a name that differs only in
        /// case falls through to null. Each string is pipe-separated, and its pieces line up by
        /// position across the field, caption and width arguments.
        /// </summary>
        public List<ColView> GetComboCol(string gridName)
        {
            switch (gridName)
            {
                case "Cbo_Nhom":
                    // The Cbo_ entries pass only captions and widths, leaving the field names to
                    // WithColsDefault.
                    return SydaraLookup.WithColsDefault("Mã nhóm|Tên nhóm", "150|250");
                case "Cbo_DVT":
                    return SydaraLookup.WithColsDefault("Mã ĐVT|Tên ĐVT", "150|150");
                case "Cbo_Tinh":
                    return SydaraLookup.WithColsDefault("Mã tỉnh|Tên tỉnh", "200|450");
                case "Cbo_Kho":
                    return SydaraLookup.WithColsDefault("Mã kho|Tên kho", "160|400");
                case "Cbo_KH":
                    return SydaraLookup.WithColsDefault("Mã khách hàng|Tên khách hàng", "200|450");

                case "cboChiNhanh":
                    // Beginning with this entry, the field names are given explicitly as the first
                    // argument, followed by captions and then widths.
                    return SydaraLookup.WithCols("Code|CompanyName|CompanyAddress|Tel|MST|SoTKNH|TenNganHang", "Mã|Tên CN|Địa chỉ|SĐT|MST|Số TKNH| Tên ngân hàng", "80|120|150|50|50|50|100");
                case "cboLichSuGiaBan":
                    return SydaraLookup.WithCols("MaHang|Name|GiaBan|MaHoaDon|MaPhieu|NgayCT|ID", "Mã hàng|Tên hàng hóa|Giá bán|Hóa đơn|Mã phiếu|Ngày lập|ID", "100|180|80|0|110|90|20");
                case "cboLichSuGiaMua":
                    return SydaraLookup.WithCols("MaHang|TenHang|DonGia|MaPhieu|SoPhieu|NgayLap|ID", "Mã hàng|Tên hàng hóa|Đơn giá|Số phiếu|Mã phiếu|Ngày Lập|ID", "100|180|80|0|110|90|20");
                case "cboDataHangHoa":
                    return SydaraLookup.WithCols("Code|Name|DVT", "Mã hàng|Tên hàng|DVT", "160|300|40");
                case "cboGridMaBo":
                    return SydaraLookup.WithCols("Code|Barcode|Name|DVT", "Mã hàng|BarCode|Tên hàng|ĐVT", "150|150|350|50");
                case "cboDSHoaDon":
                    // The caption "Mã phiếu" appears twice here, once for MaPhieu2 and once for
                    // MaPhieu. Only the field name tells them apart.
                    return SydaraLookup.WithCols("MaPhieu2|LoaiCT|SoSeri|SoHoaDon|NgayHoaDon|TienHD|TienCL|MaPhieu", "Mã phiếu|Loại CT|Số seri|Số hoá đơn|Ngày hoá đơn|Tiền hoá đơn|Tiền nợ|Mã phiếu", "100|90|90|100|100|100|100|0");
                case "cboHDSi":
                    return SydaraLookup.WithCols("Code|Name|MaNVLap|MaNVKD|TongTien|SoSeri|SoHoaDon", "Mã phiếu|Ngày lập|N.Viên lập|N.Viên K.Doanh|Tổng tiền|Số Seri|Số HD", "150|50|100|100|100|100|100");
                case "cboGridLotDateFromLenh":
                    return SydaraLookup.WithCols("SoLot|SLN|SLX|LSCLai|DonGia|DoDai|DoRong|DoDay|IdLot", "Số lot|SLN|SLX|SLCLai|Đơn giá|Dài|Rộng|Cao", "180|80|80|80|80|120|70|70|70");
                case "cboMaKHTT":
                    return SydaraLookup.WithCols("Code|Name|TyLeTT|SoTienTT|NgayTT|GhiChu|SoTien|MaKHTT|DotTT", "Mã|Tên|Tỷ lệ TT|Số tiền TT|Ngày TT|Ghi chú", "100|180|50|100|80|200");
                case "cboLotDate":
                    return SydaraLookup.WithCols("IdLot|SoLot|DoDay|DoRong|DoDai", "Mã|Tên|Dày|Rộng|Dài", "200|200|140|140|140");
            }

            // Unknown combo names return null rather than an empty list, so callers must check
            // before using the result.
            return null;
        }
    }
}
