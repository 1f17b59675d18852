/*
 * Fills a combo from the S00S_GetCodeNhame_ChiNhanh procedure, called with the current language,
 * and attaches LookupChiNhanh as its lookup. In a grid, a pick writes the row's Code into the cell
 * editor, and a null row leaves the editor unchanged.
 */
using PrineVo.Core;
using PrineVo;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Text;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    public class ChiNhanhLookup : SydaraLookup
    {
		public static DataTable GetCodeName_ChiNhanh()
        {
            // The language is quote-escaped before it is spliced into the procedure call; a null
            // value becomes empty.
            string sql = "S00S_GetCodeNhame_ChiNhanh '" + (SydaraLookup.lg ?? "").Replace("'", "''") + " '";
            return Db.QueryReturnTable(sql);
        }

        public override Action<SydaraComboBox>  ConfigureCombo { get { 
return delegate(SydaraComboBox cbo){
                cbo.WithFetchTable(() => GetCodeName_ChiNhanh());
                cbo.WithLookup(typeof(LookupChiNhanh));
                if (cbo.CurrentGrid != null)
                {
                    cbo.OnSelectedItem = (DataRow dr) =>
                    {
                        if(dr != null)
                            cbo.CurrentGrid.Editor.Text = TalriRo.CoreCols.GetString("Code", dr); 
                    }; 
                }
                          
            };
		}}
		public ChiNhanhLookup()
		{
		}
     }
}
