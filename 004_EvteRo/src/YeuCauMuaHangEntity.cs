/*
 * Configures the YeuCauMuaHang voucher entity. The header comes from an inline query by ID1 with
 * HasLangParam off, and the lines come from LoadItemAction, which calls the item procedure with
 * ID1, the inherited lg value and a fixed @type of 0. No Mode is set here.
 */
using System.Data.Common;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using TalriRo;
using PrineVo.FormExtensions;
using PrineVo;
using System.Data;

namespace EvteRo
{
    public class YeuCauMuaHangEntity : FormChungTuEntity
    {
        public YeuCauMuaHangEntity(string id1, bool copy)
        {
            ID1 = id1;
            IsCopy = copy;
            Counter = ModCounter.YeuCauMuaHang;
            ID2ByCreateDate = true;
            HasLangParam = false;
            SqlGetInfo = "SELECT * FROM dbo.S03T_YCMuaHang_INFO where ID1 = @ID1";
            LoadItemAction = () =>
            {
                dtItem = Db.FetchTable("S03S_GetDataItem_YCMuaHang", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 0);
            };
        }
    }
}
