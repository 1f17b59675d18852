/*
 * Configures a pallet combo over S00T_DMChung rows with PhanLoai Pallet that are not cancelled
 * (huy null or 0). The query picks Ten_E when @lang is e and Ten_V otherwise. ConfigureCombo sets
 * @lang to v, and OnStartEdit replaces it with the current user's language each time editing
 * starts, so the names follow the user's language from the first edit on. Inside a grid, selecting
 * a row writes its Code into the editor and its Name into TenPallet.
 */
using Sydara.Lookup;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
	class PalletLookup : SydaraLookup
	{
		public bool aaInsertRowNull { get; set; }

		public override Action<SydaraComboBox> OnStartEdit
        {
            get
            {
                return cbo =>
                {
					// Overwrites the v placed by ConfigureCombo.
					cbo.UpdateParam("@lang", CurrentUser.Language);
                };
            }
        }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.AddSQL("SELECT Ma as Code,'Name' = case when @lang = 'e' then  Ten_E else Ten_V end, Loai, Nhom, GhiChu FROM dbo.S00T_DMChung WHERE PhanLoai = @phanloai and isnull(huy,0) = 0 ");
                    cbo.AddParams("@phanloai", SqlDbType.NVarChar, "Pallet");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, "v");

                    cbo.OnFormNewModeAction  =  (e) =>
                    {
                    };

                    cbo.OnFormViewModeAction = (e) =>
                    {
                    };
					cbo.aaInsertRowNull = aaInsertRowNull;
					if (cbo.CurrentGrid != null)
                    {

                        cbo.OnSelectedItem = (dr) =>
                        {
							var grid = cbo.CurrentGrid;
                            // Nothing is written when the grid does not allow editing, when no row
                            // was chosen, or when the current grid row is 0 or less.
                            if (!grid.AllowEditing) return;

                            if (dr != null && grid.Row > 0)
                            {
								// Any exception while writing is logged through Msg.LogError and
								// not rethrown, so the selection callback returns normally.
								try
                                {
									grid.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
									CoreCols.SetValue("TenPallet", grid, CoreCols.GetString("Name", dr));
								}
								catch (Exception e)
								{
									Msg.LogError(e);
								}
								
                            }
                        };
                        
                    }
                };
            }
        }
    }
}
