/*
 * Picker for partners flagged as banks, from S00S_GetCodeName_KHISNganHang with @lang. In a grid
 * it allows a blank row and, on selection, writes the code to the cell and the name into both
 * DienGiai and TenKH. Outside a grid there is no blank row. New partners are created through
 * S00F_KhachHang.NewKhachHang.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using EvteRo.Pos_DanhMuc;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;

namespace EvteRo.Lookup
{
    [Lookup]
    public class KhachHangIsNganHangLookup : SydaraLookup
    {
        protected override Form FormAddNew() { return S00F_KhachHang.NewKhachHang(""); }
        protected override string MenuFormList { get { return "lblS010_DSDoiTac"; } }

        [LookupColumn("Mã", 200)]
        public string Code { get; set; }

        [LookupColumn("Tên", 450)]
        public string Name { get; set; }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    // Default for every case; the branch below turns the blank row back on for
                    // grid editors.
                    cbo.aaInsertRowNull = false;
                    
                    cbo.AddStore("S00S_GetCodeName_KHISNganHang");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
                    if(cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        cbo.OnSelectedItem = dr=>{
                            
                            AdaGrid grd = cbo.CurrentGrid;
                            // A null row returns before anything is written, so DienGiai and TenKH
                            // keep their old values.
                            if(dr==null) return;

                            grd.EditorText = CoreCols.GetString("Code", dr);
                            CoreCols.SetValue("DienGiai", grd, CoreCols.GetString("Name", dr));
                            CoreCols.SetValue("TenKH", grd, CoreCols.GetString("Name", dr));
                        };
                    }
                    else
                    {
                        cbo.aaInsertRowNull = false;
                    }
                    cbo.OnAddNewField = TalriRo.Cols.MaKH;
                };
            }
        }
    }
}
