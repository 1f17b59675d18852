/*
 * Employee picker with a blank row, from S00S_GetCodeNhame_NhanVien with @lang. When the sync
 * adapter is on, it is also bound to SyncKhachHang, filtered to employees. Inside a grid, a chosen
 * employee's code goes into the cell and the name into DienGiai, TenNV and TenNVPhuTrach. New
 * employees are added through S00F_NhanVien.NewNhanVien.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Sync;
using static PrineVo.Views;
using EvteRo.DataSync;
using EvteRo.Pos_DanhMuc;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    public class NhanVienLookup : SydaraLookup
    {
        protected override Form FormAddNew() { return S00F_NhanVien.NewNhanVien(""); }
        protected override string MenuFormList { get { return "lblS010_1DSNhanVien"; } }

        /// <summary>
        /// Calls the same store as the combo, for callers that need the table without a combo.
        /// </summary>
        public static DataTable GetCodeName_NhanVien()
        {
            return Db.FetchTable("S00S_GetCodeNhame_NhanVien", "@lang", SqlDbType.NVarChar, lg);
        }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.aaInsertRowNull = true;
                    if (SyncManager.AllowSyncAdapter)
                    {
                        cbo.BindAdapter(SyncKhachHang.Self);
                        // Flags select employees only (@IsNV), excluding customers and suppliers.
                        cbo.WithFetchTable(()=>
                        {
                            var par = new System.Collections.Generic.Dictionary<string,object>();
                            par["@IsKH"] = false;
                            par["@IsNCC"] = false;
                            par["@IsNV"] = true;
                            return SyncKhachHang.Self.LoadComboData("", par);
                        });
                    }

                    cbo.AddStore("S00S_GetCodeNhame_NhanVien");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
                    if(cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        cbo.OnSelectedItem = dr=>{
                                
                            AdaGrid grd = cbo.CurrentGrid;
                                // A null row writes nothing, so the cell and name columns keep
                                // their old values.
                                if(dr==null) return;
                                grd.EditorText = CoreCols.GetString("Code", dr);
                                // The same name fills three columns so that whichever of them the
                                // host grid defines is populated.
                                CoreCols.SetValue("DienGiai", grd, CoreCols.GetString("Name", dr));
                                CoreCols.SetValue("TenNV", grd, CoreCols.GetString("Name", dr));
                                CoreCols.SetValue("TenNVPhuTrach", grd, CoreCols.GetString("Name", dr));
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
