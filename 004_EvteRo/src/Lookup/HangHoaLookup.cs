/*
 * Builds the item list for a combo, using the synced collection held by SyncHangHoa.Self and
 * falling back to the S00S_GetCodeName_HangHoa procedure when that collection yields nothing. The
 * combo calls GetCodeName_HangHoa as its fetch function and always has a blank row. In a grid, a
 * pick fills the row's code, name, units and conversion factors.
 */
using TalriRo;
using PrineVo;
using Sydara;
using Sydara.Lookup;
using EvteRo.DataSync;
using System;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace EvteRo.Lookup
{
    class HangHoaLookup : SydaraLookup
    {      
        public static DataTable GetCodeName_HangHoa()
        {
            // Only items with SuDung == 1 are taken from the synced list, keeping the code, the
            // Vietnamese name and the unit columns that a pick reads.
            var dvt = SyncHangHoa.Self.Collection.FindAll().Where(q=>q.SuDung == 1).Select(x=> new { Code = x.MaHang, Name = x.TenHang_V, MaDVT = x.DVT, x.MaDVTCW, x.HSQDCW });
            // The query is run once into a list, so the count check and the table conversion use
            // the same items.
            var ix = dvt.ToList(); 
            // For example, if the collection is empty or no item has SuDung equal to 1, Count is 0
            // and the procedure is called with the quote-escaped language instead.
            if(ix.Count > 0){
                return DataUtil.ToDataTable(ix);
            }else return Db.QueryReturnTable("S00S_GetCodeName_HangHoa '" + (SydaraLookup.lg ?? "").Replace("'", "''") + "'"); 
        }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (SydaraComboBox cbo)
                {
                    cbo.WithFetchTable(GetCodeName_HangHoa);
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        cbo.OnSelectedItem = delegate(DataRow dr)
                        {
                            AdaGrid grid = cbo.CurrentGrid;
                            if (dr == null )
                                return;
                            // The code is written to both the editor and MaHang, so the two hold
                            // the same value.
                            grid.EditorText  = CoreCols.GetString("Code",dr);
                            CoreCols.SetValue("MaHang", grid, CoreCols.GetString("Code", dr));
                            CoreCols.SetValue("TenHang", grid, CoreCols.GetString("Name", dr));
                            CoreCols.SetValue("MaDVT", grid, CoreCols.GetString("MaDVT", dr));
                            CoreCols.SetValue("MaDVTCW", grid, CoreCols.GetString("MaDVTCW", dr));
                            // HSDVTCB is set to 1 on every non-null pick, whatever it held before,
                            // while HSQDCW is taken from the picked item.
                            CoreCols.SetValue("HSDVTCB", grid, 1);
                            CoreCols.SetValue("HSQDCW", grid, CoreCols.GetDouble("HSQDCW", dr));
                        };
                    }
                    else
                    {
                        cbo.aaInsertRowNull = true;
                    }


                };
            }
        }
    }
}
