/*
 * Registers the sales-side catalog lists for the attribute's menu entry, calling Of once per table
 * inside WithItems.
 */
using System.Windows.Forms;
using PrineVo;
using EvteRo.DanhMuc.UserControls;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS009_DMSaleChung", "SydaraDMChung_AR")]
    public class DmChungARLoader : DmChungLoader
    {
        protected override void WithItems()
        {
            // Each Ma-keyed list pairs its own Loai code (pmt, Origin, Channel, Segment) with the
            // current user's EmpID as MaNVLap.
            Of("S00T_PaymentMethods", "S00T_PaymentMethods", "Phương thức thanh toán").WithColID("Ma").WithDfValue("Loai", "pmt", "MaNVLap", CurrentUser.EmpID);
            Of("S00T_LoaiGC", "S00T_LoaiGC", "Loại gia công").WithColID("MaGC").WithComboEditor("CongThuc", nameof(LookupCongThuc));
			Of("S00T_SalesOrigins", "S00T_SalesOrigins", "Nguồn gốc bán hàng").WithColID("Ma").WithDfValue("Loai", "Origin", "MaNVLap", CurrentUser.EmpID);
			Of("S00T_SalesChannels", "S00T_SalesChannels", "Kênh bán hàng").WithColID("Ma").WithDfValue("Loai", "Channel", "MaNVLap", CurrentUser.EmpID);
			Of("S00T_SalesSegments", "S00T_SalesSegments", "Phân khúc bán hàng").WithColID("Ma").WithDfValue("Loai", "Segment", "MaNVLap", CurrentUser.EmpID);
            // Like the processing-type list, the branch list passes no column–value pairs; its key
            // column is BranchID.
            Of("S00F_ChiNhanh", "S00T_ChiNhanh", "Danh mục chi nhánh").WithColID("BranchID");
        }
    }
}
