/*
 * Configures the employee and supplier combos. Both call a stored procedure with the current
 * language as @lang. When sync adapters are allowed, both also bind SyncKhachHang.Self with a
 * fetch that sets exactly one of @IsKH, @IsNCC and @IsNV. Inside a grid, selecting a row copies
 * its Code into the editor and its Name into several name columns. The static GetCodeName_NhanVien
 * runs the employee procedure directly as a text command.
 */
using Sydara.Lookup;
using TalriRo;
using PrineVo;
using EvteRo.Pos_DanhMuc;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    public class NhanVienLookup : SydaraLookup
    {
        /// <summary>
        /// Builds the call text by putting lg between single quotes, with any quote inside it
        /// doubled; a null lg becomes an empty string. For example, lg v yields
        /// S00S_GetCodeNhame_NhanVien 'v'.
        /// </summary>
        public static DataTable GetCodeName_NhanVien()
        {
            return Db.FetchTable("S00S_GetCodeNhame_NhanVien '" + (SydaraLookup.lg ?? "").Replace("'", "''") + "'");
        }

        public override bool VisibleAddNew
        {
            get { return true; }
        }

        protected override Form FormAddNew()
        {
            return S00F_NhanVien.NewNhanVien();
        }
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

                    // Only @IsNV is true here, so the sync fetch asks for employees. The store
                    // below is added whether or not the adapter is bound.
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

                    // aaInsertRowNull is set true on both branches, the same as the value set at
                    // the top.
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        // A null row returns early. Otherwise Name is written to DienGiai, TenNV
                        // and TenNVPhuTrach, while Code goes to the grid editor.
                        cbo.OnSelectedItem = (dr) =>
                        {
                            var grid = cbo.CurrentGrid;
                            if (dr == null)
                                return;

                            grid.EditorText = CoreCols.GetString("Code", dr);
                            CoreCols.SetValue("DienGiai", grid, CoreCols.GetString("Name", dr));

                            CoreCols.SetValue("TenNV", grid, CoreCols.GetString("Name", dr));
                            CoreCols.SetValue("TenNVPhuTrach", grid, CoreCols.GetString("Name", dr));
                            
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

    /// <summary>
    /// Supplier lookup that creates new entries through S00F_KhachHang.NewNhaCC. aaInsertRowNull
    /// follows the public property outside a grid and is forced true inside one.
    /// </summary>
    public class NhaCungCapLookup : SydaraLookup
    {

        public bool aaInsertRowNull { get; set; }
        public override bool VisibleAddNew
        {
            get { return true; }
        }

        protected override Form FormAddNew()
        {
            return EvteRo.Pos_DanhMuc.S00F_KhachHang.NewNhaCC();
        }
        protected override string MenuFormList
        {
            get { return "lblS010_2DSNhaCungCap"; }
        }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    // Set from the property first; the grid branch below may override it with
                    // true.
                    cbo.aaInsertRowNull = this.aaInsertRowNull;

					// @IsNCC is the only flag set, so the sync fetch through SyncKhachHang.Self
					// asks for suppliers.
					if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
					{
						cbo.BindAdapter(EvteRo.DataSync.SyncKhachHang.Self);
						cbo.WithFetchTable(() =>
						{
							Dictionary<string, object> pars = new Dictionary<string, object>();
							pars["@IsKH"] = false;
							pars["@IsNCC"] = true;
							pars["@IsNV"] = false;
							return EvteRo.DataSync.SyncKhachHang.Self.LoadComboData("", pars);
						});
					}
					cbo.AddStore("S00S_GetCodeNhame_NhaCungCap");
					cbo.AddParams("@lang", SqlDbType.NVarChar, SydaraLookup.lg);

					// The add-new field is MaKH, which matches the S00F_KhachHang form that
					// creates suppliers.
					cbo.OnAddNewField = "MaKH";
                    if (cbo.CurrentGrid != null)
                    {
						cbo.aaInsertRowNull = true;
						// Code goes to the editor and Name to DienGiai and TenKH; a null row
						// changes nothing.
						cbo.OnSelectedItem = (dr) =>
						{
							var grid = cbo.CurrentGrid;
							if (dr == null)
								return;

							grid.EditorText = CoreCols.GetString("Code", dr);
							CoreCols.SetValue("DienGiai", grid, CoreCols.GetString("Name", dr));

							CoreCols.SetValue("TenKH", grid, CoreCols.GetString("Name", dr));
						};
					}
                    else
                    {
						cbo.aaInsertRowNull = this.aaInsertRowNull;
					}
                };
            }
        }
    }
}
