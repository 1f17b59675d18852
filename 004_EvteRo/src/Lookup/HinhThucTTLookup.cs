/*
 * Payment-method picker backed by the S00S_GetCodeName_HinhThucTT procedure, optionally restricted
 * by a method code such as "TM" or "NH". GetSource builds the call as one SQL text, and the combo
 * calls it with the HinhThuc property each time it fetches. In a grid the chosen Code is written
 * to the cell; outside a grid the list has no blank row.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    class HinhThucTTLookup : SydaraLookup
    {
        public static DataTable GetSourceTM()
        {
            return GetSource("TM");
        }

        public static DataTable GetSourceNH()
        {
            return GetSource("NH");
        }

        /// <summary>
        /// null or empty becomes "", any other value is upper-cased ("tm" → "TM"); single quotes in
        /// both arguments are doubled so each value stays inside its quoted literal.
        /// </summary>
        public static DataTable GetSource(string hinhThuc = "")
        {
            var hinhThucLower = string.IsNullOrEmpty(hinhThuc) ? "" : hinhThuc.ToUpper();
            return PrineVo.Db.FetchTable("S00S_GetCodeName_HinhThucTT '" + (lg ?? "").Replace("'", "''") + "','" + hinhThucLower.Replace("'", "''") + "'");
        }

        protected override string MenuFormList
        {
            get { return "lblS009_HinhThucTT"; }
        }

        public string HinhThuc { get; set; }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo => {
                    // HinhThuc is read when the data is fetched, not when the combo is configured.
                    cbo.WithFetchTable(() => GetSource(HinhThuc));
                    if(cbo.CurrentGrid != null)
                    {
                        cbo.OnSelectedItem = dr => {
                            cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", dr);
                        };
                    }
                    else
                    {
                        cbo.aaInsertRowNull = false;
                    }
                };
            }
        }
    }
}
