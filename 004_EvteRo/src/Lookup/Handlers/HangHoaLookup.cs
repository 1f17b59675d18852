using System;
using System.Data;

using System.Linq;
using System.Text;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls;
using TalriRo; using EvteRo.DataSync;

namespace EvteRo.Lookup.Handlers
{
    class HangHoaLookup : SydaraLookup

    {
        /// <summary>
        /// Reads the in-memory product cache first and queries the server only when it yields no
        /// active row.
        /// </summary>
        public static DataTable GetCodeName_HangHoa()
        {

            // 👉 Check trên RAM trước
            var list = SyncHangHoa.Self.Collection.FindAll()
                .Where(q => q.SuDung == 1)
                .Select(x => new
                {
                    Code = x.MaHang,
                    Name = x.TenHang_V,
                    MaDVT = x.DVT,
                    x.MaDVTCW,
                    x.HSQDCW
                })
                .ToList();

            //// 👉 Nếu có bulk load thì sinh bảng luôn từ cache
            if (list.Count > 0)
            {
                // Rows built from the cache carry MaDVT, MaDVTCW and HSQDCW as the server rows do,
                // since a pick reads them.
                return DataUtil.ToDataTable(list);
            }


            // 👉 Nếu đến đây nghĩa là bulk chưa có → lấy từ server
            var result = Db.QueryReturnTable(
                $"S00S_GetCodeName_HangHoa '{lg?.Replace("'", "''")}'");

           

            return result;
        }

        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {
            cbo.WithFetchTable(new Func<DataTable>(HangHoaLookup.GetCodeName_HangHoa));


            if (cbo.CurrentGrid is not null)
            {
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = (dr) =>
                {

                    var grid = cbo.CurrentGrid;

                    if (dr is null)
                    {
                        return;
                    }

                    grid.EditorText = CoreCols.GetString("Code", dr);
                    CoreCols.SetValue("MaHang", grid, CoreCols.GetString("Code", dr));
                    CoreCols.SetValue("TenHang", grid, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue("MaDVT", grid, CoreCols.GetString("MaDVT", dr));
                    CoreCols.SetValue("MaDVTCW", grid, CoreCols.GetString("MaDVTCW", dr));
                    // Base unit factor is always 1 for a freshly picked product.
                    CoreCols.SetValue("HSDVTCB", grid, 1);
                    CoreCols.SetValue("HSQDCW", grid, CoreCols.GetDouble("HSQDCW", dr));
                };
            }
            else
            {
                // form master
                cbo.aaInsertRowNull = true;
            }
        };
    }

}
