/*
 * Defines four sales-attribute lookups: channel, segment, origin and salesperson. Each queries an
 * S00T_ table that returns Code and Name and allows a blank row in form and flat-grid combos. The
 * ComboMaster helpers show their combo only when PosThietLap.YTPTBanHang is on, and bind a lookup
 * only in that case. Channel builds its own lookup instance so its blank row can be switched,
 * while segment and origin bind by type through LookupKey.
 */
#region

using TalriRo;
using PrineVo;
using System.Data;

#endregion

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// SalesChannel - Lookup: Kenh ban hang
    /// SQL: select Code=Ma,[Name]=Ten_V from dbo.S00T_SalesChannels
    /// </summary>
    public sealed class LookupSalesChannel : Sydara.Lookups.LookupDefinition
    {
        public LookupSalesChannel()
        {
            Label = "Kênh bán hàng";
            SQL = "select Code=Ma,[Name]=Ten_V from dbo.S00T_SalesChannels";
            // The constructor always allows a blank row; ComboMaster overrides this for the form
            // combo.
            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
        }

        public static void ComboMaster(PrineVo.SydaraComboBox cbo, bool allowInsertNull = false)
        {
            cbo.Visible = PosThietLap.YTPTBanHang;
            // A hidden combo is left with no lookup at all.
            if (!cbo.Visible) return;
            // The initializer runs after the constructor, so it replaces ConfigureForm. The form's
            // blank row then follows allowInsertNull, which defaults to false, while the flat-grid
            // setup stays as the constructor set it.
            var def = new LookupSalesChannel
            {
                ConfigureForm = combo => combo.aaInsertRowNull = allowInsertNull
            };
            cbo.Lookup = new PrineVo.SydaraLookup(def);
        }
    }

    /// <summary>
    /// SalesSegment - Lookup: Phan khuc ban hang
    /// </summary>
    public sealed class LookupSalesSegment : Sydara.Lookups.LookupDefinition
    {
        public LookupSalesSegment()
        {
            Label = "Phân khúc bán hàng";
            SQL = "select Code=Ma,[Name]=Ten_V,Nhom from dbo.S00T_SalesSegments";
            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
        }

        public static void ComboMaster(PrineVo.SydaraComboBox cbo)
        {
            cbo.Visible = PosThietLap.YTPTBanHang;
            // This binds by type through LookupKey, unlike the channel helper, which assigns a
            // configured lookup instance.
            if (cbo.Visible) cbo.LookupKey = typeof(LookupSalesSegment);
        }
        public static void ComboGrid(PrineVo.SydaraComboBox cbo)
        {
            // Unlike ComboMaster, this binds whatever the YTPTBanHang setting and never changes
            // Visible.
            cbo.LookupKey = typeof(LookupSalesSegment);
            cbo.OnSelectedItem = (row) =>
            {
                // The selected code is written into the grid editor only when the combo is bound
                // to grid data.
                if (cbo.CurrentGridData != null)
                {
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
                }
            };
        }
    }

    /// <summary>
    /// SalesOrigin - Lookup: Nguon ban hang
    /// </summary>
    public sealed class LookupSalesOrigin : Sydara.Lookups.LookupDefinition
    {
        public LookupSalesOrigin()
        {
            Label = "Nguồn bán hàng";
            SQL = "select Code=Ma,[Name]=Ten_V,Nhom from dbo.S00T_SalesOrigins";
            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
        }
        public static void ComboMaster(PrineVo.SydaraComboBox cbo)
        {
            cbo.Visible = PosThietLap.YTPTBanHang;
            if (cbo.Visible) cbo.LookupKey = typeof(LookupSalesOrigin);
        }
    }
    /// <summary>
    /// SalesPerson - Lookup: Nhan vien ban hang (thuoc tinh khach hang = 'NV')
    /// </summary>
    public sealed class LookupSalesPerson : Sydara.Lookups.LookupDefinition
    {
        public LookupSalesPerson()
        {
            Label = "Nhân viên bán hàng";
            // The query keeps only customers with SuDung=1 that pass the f_ktThuocTinh check on
            // LoaiKH, and returns SalespersonID under the alias SalesSupervisorID.
            SQL = @"select Code=MaKH, [Name]=TenKH_V,SalespersonID as SalesSupervisorID
from dbo.S00T_KhachHang where dbo.f_ktThuocTinh(LoaiKH,1)=1 and SuDung=1";
            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
        }
    }
}
