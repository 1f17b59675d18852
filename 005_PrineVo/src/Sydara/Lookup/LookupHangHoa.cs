/*
 * Defines the goods lookup, whose rows come from a stored-procedure query run with the current
 * user's language. When the lookup is attached to a grid, choosing a row copies its code, name,
 * units and conversion factor into the grid's current row.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using PrineVo;
using TalriRo;

namespace Sydara.Lookup
{
    [Lookup()]
    public class LookupHangHoa : SydaraComboBox
    {
        public override void Setup()
        {
            var cbo = this;
            cbo.WithFetchTable(FetchData);

            cbo.aaInsertRowNull = true;

            if (cbo.CurrentGrid != null)
            {

                cbo.OnSelectedItem = (dr) =>
                {
                    var cg = cbo.CurrentGrid;
                    if (dr == null) return;
                    cg.EditorText = CoreCols.GetString("Code", dr);

                    CoreCols.SetValue("MaHang", cg, CoreCols.GetString("Code", dr));
                    CoreCols.SetValue("TenHang", cg, CoreCols.GetString("Name", dr));

                    CoreCols.SetValue("MaDVT", cg, CoreCols.GetString("MaDVT", dr));
                    CoreCols.SetValue("MaDVTCW", cg, CoreCols.GetString("MaDVTCW", dr));
                    // The base-unit factor is always set to 1 rather than read from the selected
                    // row.
                    CoreCols.SetValue("HSDVTCB", cg, 1);
                    CoreCols.SetValue("HSQDCW", cg, CoreCols.GetDouble("HSQDCW", dr));


                };

            }


            
        }

        /// <summary>
        /// This is a public static field, so other code can call it directly. Apostrophes in the
        /// language are doubled so the value stays inside the quoted SQL literal.
        /// </summary>
        public static Func<DataTable> FetchData = () => Db.QueryReturnTable("S00S_GetCodeName_HangHoa '" + (CurrentUser.Language ?? "").Replace("'", "''") + "'");

    }
}
