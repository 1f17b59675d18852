/*
 * Configures the sale-item combo with prices. The column layout is registered once under the
 * HangHoaBanLookup key. Each configuration finds the host form and picks the price-list type:
 * BanLe for S04F_HoaDonBanLe, otherwise the enum default. It then feeds S00S_GetDataHangHoaGia a
 * price-list code, that type, the language and an empty filter. When the sync adapter is allowed,
 * a SyncGia fetch using the same type and price list is attached as well. GetDataHangHoaGia runs
 * the same store directly for callers outside the combo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls;
using TalriRo;
using EvteRo.DataSync;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.Lookup.Handlers
{
    public class HangHoaBanLookup : SydaraLookup

    {
        /// <summary>
        /// The static constructor runs once before the class is first used, so the four-column
        /// layout exists before any combo asks for that key.
        /// </summary>
        static HangHoaBanLookup()
        {
            ComboGridProvider.Names("HangHoaBanLookup", "Code|Name|TenDVT|GiaBanSi", "Mã hàng|Tên hàng|ĐVT|Giá", "150|400|70|80");
        }

        public static DataTable GetDataHangHoaGia(LoaiBangGia lbg, string maBG = "")
        {
            var result = Db.FetchTable("S00S_GetDataHangHoaGia"
                , "@MaBG", SqlDbType.NVarChar, maBG
                , "@LoaiBG", SqlDbType.Int, (int)lbg
                , "@lang", SqlDbType.NVarChar, CurrentUser.Language
                , "@strFilter", SqlDbType.NVarChar,  ""
                );

            return result;
        }


        public override bool VisibleAddNew => true;

        protected override Form? FormAddNew() => new S00F_HangHoa();

        protected override string MenuFormList => "lblS009_DSHangHoa";
        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {
            cbo.WithComboKey("HangHoaBanLookup");
            Form? form = null;
            var loaiBg = default(LoaiBangGia);
            // The form comes from the grid when the combo sits in one, otherwise from the combo
            // itself; its type and its cboMaBG drive every parameter below.
            if (cbo.CurrentGrid is not null)
            {
                form = cbo.CurrentGrid.FindForm().FindForm();
            }
            else
            {
                form = cbo.FindForm();
            }



            // Only the retail invoice form switches to BanLe; any other form keeps
            // default(LoaiBangGia), the enum's zero value.
            if (form is S04F_HoaDonBanLe)
            {
                loaiBg = LoaiBangGia.BanLe;
            }



            if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
            {
                cbo.BindAdapter(SyncGia.Self);
                cbo.WithFetchTable(() =>
                {
                    var p = new Dictionary<string, object>();
                    p["@LoaiBG"] = loaiBg;
                    var cboBG = FindCombo(form, "cboMaBG");
                    // This runs when the fetch happens, not at setup, so it reads cboMaBG's
                    // selection at that moment. The retail form, or a form without cboMaBG, falls
                    // back to the default price list for loaiBg.
                    p["@MaBG"] = !(form is S04F_HoaDonBanLe) && cboBG is not null ? cboBG.SelectedValue : PosLookup.GetBangGiaMacDinh(loaiBg);

                    return SyncGia.Self.LoadComboData(string.Empty, p);
                });
            }

            

            cbo.AddStore("S00S_GetDataHangHoaGia");

            if (form is S04F_HoaDonBanLe)
            {
                cbo.AddParams("@MaBG", SqlDbType.NVarChar, PosLookup.GetBangGiaMacDinh(LoaiBangGia.BanLe));

            }
            else
            {
                var cboMaBG = FindCombo(form, "cboMaBG");
                if (cboMaBG is not null)
                {
                    // The cboMaBG control itself is passed as the parameter value here, not its
                    // SelectedValue.
                    cbo.AddParams("@MaBG", SqlDbType.NVarChar, cboMaBG);
                }
                else
                {
                    cbo.AddParams("@MaBG", SqlDbType.NVarChar, PosLookup.GetBangGiaMacDinh(loaiBg));
                }
            }

            // These three parameters are added for every form after @MaBG, giving the same
            // parameter set that GetDataHangHoaGia sends.
            cbo
            .AddParams("@LoaiBG", SqlDbType.Int, (int)loaiBg)
            .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language)
            .AddParams("@strFilter", SqlDbType.NVarChar, "");

            // Pairs with FormAddNew, which opens S00F_HangHoa, by naming Cols.MaHang as the
            // OnAddNewField.
            cbo.OnAddNewField = Cols.MaHang;
        };

    }

}
