/*
 * Configures an exchange-rate combo from S00S_GetCodeName_TyGia with @LoaiTyGia 'TyGiaBan', with
 * no blank row. The initial selection depends on PosThietLap.QLDaTienTe.
 */
using System.Data;
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupTyGia : LookupDefinition
    {
        public LookupTyGia()
        {
            Label = "Tỷ giá";
            ValueField = "Code";
            DisplayField = "Name";
            MenuFormList = "lblS009_TyGia";
            ConfigureCombo = Configure;
        }

        private static void Configure(SydaraComboBox cbo)
        {
            cbo.AllowEdit = PosThietLap.QLDaTienTe;
            cbo.aaInsertRowNull = false;
            cbo.AddStore("S00S_GetCodeName_TyGia");
            cbo.AddParams("@LoaiTyGia", SqlDbType.NVarChar, "TyGiaBan");

            // With multi-currency management off, the combo is fixed to the system's base
            // currency. With it on, the first item is selected.
            if (!PosThietLap.QLDaTienTe)
            {
                cbo.SelectedValue = ThamSoHeThong.DongTienNguyenTe;
            }
            else
            {
                cbo.SelectFirstItem();
            }
        }
    }
}
