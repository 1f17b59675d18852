/*
 * Configures several small lookups: payment plan, vehicle type, price model, payment method and
 * created-by user. Each one gives its combo either a fetch function or a stored procedure with
 * @lang. Where the combo sits in a grid, most also attach a selection callback that writes the
 * chosen Code into the grid editor and copies extra values into other columns of the current row.
 * MoHinhGiaLookup does the most: it sets the row's price from the matching variant and then
 * re-evaluates the dependent totals.
 */
using Sydara.Lookup;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using EvteRo.BanHang;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    class KHTTLookup : SydaraLookup
	{

        /// <summary>
        /// Puts lg inline between quotes, with any quote doubled. When lg is v, the name comes from
        /// TenKHTT_V; any other value, including null, picks TenKHTT_E. Only rows with LoaiKHTT DM
        /// are returned, together with SoNgayTT.
        /// </summary>
        static DataTable GetCodeName_KeHoachTT()
        {
            var s = @"select Code=MaKHTT,[Name]=case when '" + (lg ?? "").Replace("'", "''") + @"' = 'v' then TenKHTT_V else TenKHTT_E end,SoNgayTT
from dbo.S00T_KeHoacTT where LoaiKHTT = 'DM'";

            return Db.QueryReturnTable(s);
        }

		public override Action<SydaraComboBox> ConfigureCombo
		{
			get
			{
				return cbo =>
				{
					cbo.aaInsertRowNull = true;
                    cbo.WithFetchTable(GetCodeName_KeHoachTT);

                    if (cbo.CurrentGrid != null)
                    {
                        // Writes Code to the editor, then, for a non-null row, copies SoNgayTT as
                        // an int into DebtLimitDay.
                        cbo.OnSelectedItem = (DataRow dr) =>
                        {
                            var cg = cbo.CurrentGrid;
                            cg.EditorText = TalriRo.CoreCols.GetString("Code", dr);


                            if (dr != null)
                            {
                                CoreCols.SetValue("DebtLimitDay", cg, TalriRo.CoreCols.GetInt("SoNgayTT", dr));
                            }
                        };
                    }

				};
			}
		}
	}


	class LoaiXeLookup : SydaraLookup
	{
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.aaInsertRowNull = false;
                    cbo.AddStore("S00S_GetCodeName_LoaiXe");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, SydaraLookup.lg);

					// TruyVanDMClick gets the combo and the DmChungLGLoader type before the grid
					// check, so it applies to standalone combos as well.
					PrineVo.PosLookups.TruyVanDMClick(cbo, typeof(EvteRo.VanChuyen.DmChungLGLoader));
                    if (cbo.CurrentGrid == null)
                        return;
					cbo.OnSelectedItem = (dr) =>
					{
						var grid = cbo.CurrentGrid;
						if (dr == null)
							return;
						grid.EditorText = CoreCols.GetString("Code", dr);
						// The chosen type's Name is stored in the generic Field3 column of the
						// current row.
						CoreCols.SetValue("Field3", grid, CoreCols.GetString("Name", dr));
					};
				};
            }
        }
	}


	/// <summary>
	/// The price list comes from SysList.GetListMoHinhGia. Outside a grid no selection callback is
	/// attached.
	/// </summary>
	class MoHinhGiaLookup : SydaraLookup
	{
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.WithFetchTable(() => PrineVo.Core.DataFuncs.SysList.GetListMoHinhGia());
                    if (cbo.CurrentGrid == null)
                        return;
                    cbo.OnSelectedItem = (dr) =>
                    {
                        if (dr == null)
                            return;
                        var grid = cbo.CurrentGrid;
                        var fCol = "MoHinhGia";
						// Grids without a MoHinhGia column are left untouched.
						if (!grid.Cols.Contains(fCol)) return;

                        var fPriceCol = "DonGia";
                        // On S04F_HoaDonBanSi forms the price goes to GiaBan; every other form
                        // uses DonGia.
                        if (grid.FindForm() is S04F_HoaDonBanSi)
						{
                            fPriceCol = "GiaBan";
                        }
						try
						{
							// Redraw stays off while several cells change and is turned back on in
							// finally, even after a logged error.
							grid.Redraw = false;
							grid.EditorText = CoreCols.GetString("Code", dr);

							grid[grid.Row, fCol] = CoreCols.GetString("Code", dr);
							var cboMaBienThe = grid.FindCombo("MaBienThe");
							if (cboMaBienThe != null)
							{
								// Loads the variant combo's data only when it has none yet, so the
								// current row's MaBienThe can be looked up in it.
								if (cboMaBienThe.DataSource == null)
									cboMaBienThe.LoadData(false);

								// Picks the variant row whose Code equals the current row's
								// MaBienThe, which is put between quotes in a DataTable filter
								// expression.
								var drBienThe = DataUtil.SelectOne(cboMaBienThe.DataSource, string.Format("Code='{0}'", grid[grid.Row, "MaBienThe"]));
								if (!string.IsNullOrEmpty(fPriceCol) || !string.IsNullOrWhiteSpace(fPriceCol))
								{
									// A missing Code reads as 0. Codes below CWType.NhapTaySL take
									// GiaDVTCB from the variant row; the others take GiaDVTCW.
									int code = CoreCols.GetInt("Code", dr, 0);
									grid[grid.Row, fPriceCol] = code < (int)CWType.NhapTaySL ? CoreCols.GetDouble("GiaDVTCB", drBienThe) : CoreCols.GetDouble("GiaDVTCW", drBienThe);
								}
							}
						}
						catch (Exception ex)
						{
							Msg.LogError(ex);
						}
						finally
						{
							// Recomputes TienCK2, TienVAT, TienHang and ThanhTien for the current
							// row in this order, whether or not the price update succeeded.
							grid.Eval(grid.Rows[grid.Row], "TienCK2");
							grid.Eval(grid.Rows[grid.Row], "TienVAT");
							grid.Eval(grid.Rows[grid.Row], "TienHang");
							grid.Eval(grid.Rows[grid.Row], "ThanhTien");
							grid.Redraw = true;
						}
					};
                };
            }
        }
	}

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
		/// The filter is upper-cased and quote-escaped, and a null or empty value becomes an empty
		/// string. For example, lg v with hinhThuc tm gives S00S_GetCodeName_HinhThucTT 'v','TM'.
		/// GetSourceTM and GetSourceNH simply pass TM and NH.
		/// </summary>
		public static DataTable GetSource(string hinhThuc = "")
		{
			var hinhThucToUpper = string.IsNullOrEmpty(hinhThuc) ? "" : hinhThuc.ToUpper().Replace("'", "''");
			return Db.FetchTable("S00S_GetCodeName_HinhThucTT '" + (SydaraLookup.lg ?? "").Replace("'", "''") + "','" + hinhThucToUpper + "'");
		}

		public string HinhThuc { get; set; }

		protected override string MenuFormList
		{
			get { return "lblS009_HinhThucTT"; }
		}
		public override Action<SydaraComboBox> ConfigureCombo
		{
			get
			{
				return cbo =>
				{

                    // HinhThuc is read when the fetch runs, not when the combo is configured, so a
                    // later change affects fetches made after it.
                    cbo.WithFetchTable(() => GetSource(this.HinhThuc));
					if (cbo.CurrentGrid != null)
					{
						cbo.OnSelectedItem = (dr) =>
						{
							// Only Code is copied; no other grid column changes.
							cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", dr);
						};
					}
					else
					{
						cbo.aaInsertRowNull = false;
					};
				};
			}
		}
	}

	/// <summary>
	/// An employee combo the user cannot edit, since AllowEdit is false. Its value comes from the
	/// form mode: the current user's EmpID for a new record, and the MaNVLap field of e.drInfo when
	/// viewing.
	/// </summary>
	public class CreatedUserLookup : SydaraLookup
	{
		protected override string MenuFormList
		{
			get { return "lblS010_1DSNhanVien"; }
		}
		public override Action<SydaraComboBox> ConfigureCombo
		{
			get
			{
				return cbo =>
				{
					cbo.aaInsertRowNull = true;
					cbo.AllowEdit = false;

					// When sync adapters are allowed, only @IsNV is true, the same as in
					// NhanVienLookup.
					if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
					{
						cbo.BindAdapter(EvteRo.DataSync.SyncKhachHang.Self);
						cbo.WithFetchTable(() =>
						{
							Dictionary<string, object> pars = new Dictionary<string, object>();
							pars["@IsKH"] = false;
							pars["@IsNCC"] = false;
							pars["@IsNV"] = true;
							return EvteRo.DataSync.SyncKhachHang.Self.LoadComboData("", pars);
						});
					}
					cbo.AddStore("S00S_GetCodeNhame_NhanVien");
					cbo.AddParams("@lang", SqlDbType.NVarChar, SydaraLookup.lg);

					cbo.OnFormNewModeAction = (e) =>
					{
						cbo.SelectedValue = PrineVo.CurrentUser.EmpID;
					};
					cbo.OnFormViewModeAction = (e) =>
					{
						cbo.SelectedValue = CoreCols.GetString("MaNVLap", e.drInfo);
					};
				};
			}
		}
	}
}
