/*
 * Defines the preparer lookup on a combo that cannot be edited. The list holds only the current
 * user's record, and a new item defaults to the current user. A lookup by value fetches the single
 * row whose MaKH equals that value.
 */
using System.Windows.Forms;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupMaNVLap : LookupDefinition
    {
        public LookupMaNVLap()
        {
            Label = "NV lập phiếu";
            MenuFormList = "lblS010_1DSNhanVien";

            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = false;
                cbo.AllowEdit = false;
            };

            FetchTable = () => Fetch(CurrentUser.EmpID);

            OnNewItem = (cbo, e) => cbo.SelectedValue = CurrentUser.EmpID;

            FetchByValue = (cbo, value, e) => Fetch(value);
        }

        /// <summary>
        /// Returns zero or one rows, since it matches MaKH exactly.
        /// </summary>
        private static System.Data.DataTable Fetch(string value) =>
            Db.ReadTable(@"select Code=MaKH,[Name]=TenKH_V from S00T_KhachHang WITH(NOLOCK) where MaKH=@MaKH",
                         new { MaKH = value });
    }
}
