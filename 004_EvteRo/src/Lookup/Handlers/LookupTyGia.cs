#region

using TalriRo;
using PrineVo;
using System.Data;

#endregion

namespace EvteRo.Lookup.Handlers;

/// <summary>
/// Lookup tỷ giá (tiền tệ).
/// Có logic đặc biệt: khi QLDaTienTe=false, mặc định MaTien = đồng nguyên tệ, TyGia = 1.
/// </summary>
public sealed class LookupTyGia : Sydara.Lookups.LookupDefinition
{
    public LookupTyGia()
    {
        Label = "Tỷ giá";
        ValueField = "Code";
        DisplayField = "Name";
        MenuFormList = "lblS009_TyGia";
        StoreName = "S00S_GetCodeName_TyGia";
        ConfigureForm = Configure;
        ConfigureFlatGridCombo = Configure;
        OnNewItem = NewItem;
    }
    /// <summary>
    /// With multi-currency on, a new record with no currency chosen takes the home currency, not the
    /// list's first (the list runs by code). Otherwise a new record is forced to the home currency with rate "1".
    /// </summary>
    private void NewItem(PrineVo.SydaraComboBox cbo, PrineVo.FormEntityEventArgs e)
    {
        if (PosThietLap.QLDaTienTe)
        {
            if (cbo.IsEmpty) cbo.SelectedValue = ThamSoHeThong.DongTienNguyenTe;
            return;
        }
        CoreCols.SetValue("MaTien", e.drInfo, ThamSoHeThong.DongTienNguyenTe);
        cbo.SelectedValue = ThamSoHeThong.DongTienNguyenTe;
        CoreCols.SetValue("TyGia", e.drInfo, "1");
    }

    private static void Configure(PrineVo.SydaraComboBox cbo)
    {
        // The currency can be changed only when multi-currency is managed.
        cbo.AllowEdit = PosThietLap.QLDaTienTe;
        // There is no empty row, so a currency is always selected.
        cbo.aaInsertRowNull = false;
        // Only selling rates are requested.
        cbo.AddParams("@LoaiTyGia", SqlDbType.NVarChar, "TyGiaBan");

        cbo.OnSelectedItem = dr =>
        {
        };
    }

    private static void Configure(FlatGridComboEditor cbo)
    {
        cbo.AllowEdit = PosThietLap.QLDaTienTe;
        cbo.aaInsertRowNull = false;
        cbo.AddParams("@LoaiTyGia", SqlDbType.NVarChar, "TyGiaBan");
    }
}
