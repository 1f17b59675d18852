/*
 * Contract picker listing contracts (LoaiCT "PHD") for the customer held in the form's cboMaKH
 * combo; the combo is shown only when PosThietLap.QLHopDong is set.
 */
using System;
using System.Data;
using System.Windows.Forms;
using PrineVo;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    class HopDongLookup : SydaraLookup
    {
        public bool aaInsertRowNull { get; set; }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.AddStore("S00S_GetCodeName_HopDong");
                    // The customer combo found on the form is passed as the @MaKH source.
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, FindCombo(cbo.FindForm(), "cboMaKH"));
                    cbo.AddParams("@LoaiCT", SqlDbType.NVarChar,"PHD");
                    cbo.Visible = PosThietLap.QLHopDong;
                };
            }
        }
    }
}
