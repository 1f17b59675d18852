/*
 * Provides status values for the "cboTrangThaiCT" list. New records get that list's default
 * status. Editing is gated by PosThietLap.AR_QuanLyTinhTrang_HDS. ComboTrangThaiCT instead fills a
 * DropdownEditor with the statuses for a given document type.
 */
using System.Linq;
using System.Windows.Forms;
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;
using PrineVo;
using DataFuncs = PrineVo.Core.DataFuncs;
using Core = TalriRo.Core;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupTrangThaiCT : LookupDefinition
    {
        /// <summary>
        /// TYPE is set before the closures below are created, and both the list fetch and the
        /// default-value lookup use it, so the default is always looked up in the same list that is
        /// displayed.
        /// </summary>
        private readonly string TYPE;

        public LookupTrangThaiCT()
        {
            TYPE = "cboTrangThaiCT";
            Label = "Tình trạng";
            FetchTable = () => DataFuncs.SysList.GetValueList(TYPE);
            OnNewItem = delegate (SydaraComboBox cbo, FormEntityEventArgs e)
            {
                cbo.SelectedValue = DataFuncs.SysList.GetMacDinh(TYPE);
            };
            ConfigureCombo = cbo =>
            {
                cbo.AllowEdit = PosThietLap.AR_QuanLyTinhTrang_HDS;
                BanHangLookupDefinitions.ConfigureGridOrNull(cbo);
            };
        }

        public static void ComboTrangThaiCT(PrineVo.Controls.DropdownEditor cbo, string loaict)
        {
            // The fetch is deferred, and loaict is captured, so the statuses for that document
            // type are read when the editor loads its data.
            cbo.WithFetchTable(() => DataFuncs.SysList.TrangThaiCT(loaict));
        }
    }
}
