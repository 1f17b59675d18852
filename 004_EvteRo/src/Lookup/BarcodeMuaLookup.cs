/*
 * Configures a combo to list rows from the stored procedure S00S_GetDataHangHoaGia, with
 * S00F_HangHoa opened to add a new entry and HangHoaMuaLookup as its lookup. The @MaBG parameter
 * comes from a form combo named cboMaBG when one is found; otherwise it is PosLookup's default for
 * LoaiBangGia.MuaHang.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EvteRo.Pos_DanhMuc;
using PrineVo;
using Sydara.Lookup;
using System.Data;
using TalriRo;

namespace EvteRo.Lookup
{
    public class BarcodeMuaLookup : SydaraLookup
    {
        protected override Form FormAddNew() => new S00F_HangHoa();

        protected override string MenuFormList => "lblS009_DSHangHoa";

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get => cbo =>
            {
                cbo.WithLookup(typeof(HangHoaMuaLookup));

                cbo.AddStore("S00S_GetDataHangHoaGia");
                // The grid's form is searched first and then the combo's own form; without a grid,
                // only the combo's form is searched.
                var cboMaBG = cbo.CurrentGrid != null ?
                    FindCombo(cbo.CurrentGrid.FindForm(), "cboMaBG") ?? FindCombo(cbo.FindForm(), "cboMaBG") :
                    FindCombo(cbo.FindForm(), "cboMaBG");

                // If no cboMaBG is found, @MaBG gets a fixed default value; otherwise the combo
                // object itself is passed as the parameter source.
                if (cboMaBG == null)
                    cbo.AddParams("@MaBG", SqlDbType.NVarChar, PosLookup.GetBangGiaMacDinh(LoaiBangGia.MuaHang));
                else
                    cbo.AddParams("@MaBG", SqlDbType.NVarChar, cboMaBG);

                cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.MuaHang)
                      .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language)
                      .AddParams("@strFilter", SqlDbType.NVarChar, "");
                cbo.OnAddNewField = Cols.MaHang;
            };
        }


    }
}
