/*
 * Status lookup backed by the system value list named cboTrangThaiCT. FetchTable reads that list,
 * and when a new entity is created the combo is set to the list's default value. Editing in both
 * combo types depends on the AR_QuanLyTinhTrang_HDS setting.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using System;
using System.Data;
using System.Linq;
namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupTrangThaiCT : LookupDefinition
    {
        /// <summary>
        /// This key is shared by GetValues and SetDefault, so both read the same list.
        /// </summary>
        private readonly string TYPE;
        public LookupTrangThaiCT() {
            TYPE = "cboTrangThaiCT";
            Label = "Tình trạng";
            FetchTable = new Func<DataTable>(GetValues);
            OnNewItem = new Action<SydaraComboBox, FormEntityEventArgs>(SetDefault);
            ConfigureForm = delegate(SydaraComboBox cbo)
            {
                ((BaseEditor)cbo).AllowEdit = PosThietLap.AR_QuanLyTinhTrang_HDS;
                BanHangLookupDefinitions.ConfigureGridOrNull(cbo);
            };
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                cbo.AllowEdit = PosThietLap.AR_QuanLyTinhTrang_HDS;
                BanHangLookupDefinitions.ConfigureGridOrNull(cbo);
            };
        }
        /// <summary>
        /// Static helper for other editors: it fetches statuses for the given document type,
        /// without the default value or the edit-permission setup.
        /// </summary>
        public static void ComboTrangThaiCT(DropdownEditor cbo, string loaict)
        {
            cbo.WithFetchTable(() => PrineVo.Core.DataFuncs.SysList.TrangThaiCT(loaict));
        }
        private DataTable GetValues() {
            return PrineVo.Core.DataFuncs.SysList.GetValueList(TYPE);
        }
        private void SetDefault(SydaraComboBox cbo, FormEntityEventArgs e) {
            cbo.SelectedValue = PrineVo.Core.DataFuncs.SysList.GetMacDinh(TYPE);
        }
    }
}
