/*
 * Unit-of-measure pickers, each drawing its list from a different source. DVTMaHangLookup lists
 * only the units of the grid row's item and, on selection inside a grid, copies the unit code and
 * HSDVTCB into the row. When the form has a cboMaBG price-list combo, it also looks up the unit
 * price for item, unit and price list, writes it to the price column that fits the form, and
 * recalculates the line amounts. DVTLookup lists every unit. DVTMaHangLookupInfo and DVTMaTPLookup
 * filter by the item held in a form combo, cboMaHang or cboMaTP.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using EvteRo.BanHang;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Kho;
using EvteRo.Pos_MuaHang;
using EvteRo.Pos_VanChuyen;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;

namespace EvteRo.Lookup
{
    [Lookup]
    internal class DVTMaHangLookup : SydaraLookup
    {
        protected override string MenuFormList { get { return "lblS010_DVT"; } }
        
        [LookupColumn("Mã ĐVT", 150)]
        public string Code { get; set; }

        [LookupColumn("Tên ĐVT", 250)]
        public string Name { get; set; }

        public override Action<SydaraComboBox> OnStartEdit
        {
            get
            {
                return cbo =>
                {
                    cbo.UpdateParam("@MaHang", CoreCols.GetString("MaHang", cbo.CurrentGrid));
                };
            }
        }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
                    cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
                    // Row-copy logic is attached only when the combo edits a grid cell; a
                    // stand-alone combo just keeps its selected value.
                    if (cbo.CurrentGrid != null) //Voi combo trong grid
                    {
                        cbo.OnSelectedItem = dr=>{
                                
                                AdaGrid grd = cbo.CurrentGrid;
                                var form = grd.FindForm();
                                // Whether a cboMaBG combo exists on the form decides between a
                                // plain unit copy and a copy followed by repricing.
                                var cboMaBG = FindCombo(form, "cboMaBG");
                                if(cboMaBG==null) //map ko theo bang gia
                                {
                                    cbo.CurrentGrid.EditorText = CoreCols.GetString("Name", dr);
                                    CoreCols.SetValue("MaDVT", cbo.CurrentGrid, CoreCols.GetString("Code", dr));
                                    CoreCols.SetValue("HSDVTCB", grd, CoreCols.GetDouble("HSDVTCB", dr));
                                    // ResetSelected runs after the row has been updated in both
                                    // branches.
                                    cbo.ResetSelected();
                                }
                                else //Co bang gia
                                {
                                    grd.EditorText = CoreCols.GetString("Name", dr);
                                    var maDVT = CoreCols.GetString("Code", dr);
                                    CoreCols.SetValue("MaDVT", grd, maDVT);
                                    CoreCols.SetValue("HSDVTCB", grd, CoreCols.GetDouble("HSDVTCB", dr));
                                    // The price comes from the chosen price list
                                    // (cboMaBG.SelectedValue) for this row's item and the newly
                                    // chosen unit.
                                    var donGiaBG = PosBanHangs.LayDonGia_TheoBG(CoreCols.GetString(TalriRo.Cols.MaHang, grd), maDVT, cboMaBG.SelectedValue);
                                    // Purchase invoices, sales and purchase orders, purchase
                                    // requests and repair slips store it as DonGia, stock receipts
                                    // as GiaVon, and every other form as GiaBan.
                                    if (form is S03F_HoaDonMuaHang || form is S04F_DonDatHangBan || form is S03F_DonDatHangMua || form is S03F_YeuCauMuaHang || form is LG_PhieuSuaChua)
                                        CoreCols.SetValue("DonGia", grd, donGiaBG);
                                    else if (form is S01F_PhieuNhapKho)
                                        CoreCols.SetValue("GiaVon", grd, donGiaBG);
                                    else
                                        CoreCols.SetValue("GiaBan", grd, donGiaBG);
                                    
                                    //Tinh toan lai
                                    var soLuong = CoreCols.GetDouble("SoLuong", grd);
                                    var ckPT = CoreCols.GetDouble("CK", grd);
                                    // Discount is quantity × price × CK percent, rounded with
                                    // RoundSoTien; e.g. SoLuong 2, price 50000, CK 10 gives
                                    // RoundSoTien(10000).
                                    CoreCols.SetValue("TienCK", grd, NumUtils.RoundSoTien(soLuong*donGiaBG*ckPT/100));
                                    // ThanhTien is the unrounded gross minus the same rounded
                                    // discount; with the numbers above, 100000 − 10000 = 90000.
                                    CoreCols.SetValue("ThanhTien", grd, soLuong * donGiaBG - NumUtils.RoundSoTien(soLuong*donGiaBG*ckPT/100));
                                    // TienHang is the rounded gross before discount, 100000 in the
                                    // example.
                                    CoreCols.SetValue("TienHang", grd, NumUtils.RoundSoTien(soLuong * donGiaBG));

                                    cbo.ResetSelected();
                                }
                            };
                    }
                };
            }
        }
    }

    [Lookup]
    class DVTLookup : SydaraLookup
    {
        protected override string MenuFormList { get { return "lblS010_DVT"; } }

        [LookupColumn("Mã ĐVT", 150)]
        public string Code { get; set; }

        [LookupColumn("Tên ĐVT", 250)]
        public string Name { get; set; }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    // Every unit from DanhMucs.GetCodeName_DVT, with no item filter.
                    cbo.WithFetchTable(()=>DanhMucs.GetCodeName_DVT());
                };
            }
        }
    }

    [Lookup]
    internal class DVTMaHangLookupInfo : SydaraLookup
    {
        protected override string MenuFormList { get { return "lblS010_DVT"; } }

        [LookupColumn("Mã ĐVT", 150)]
        public string Code { get; set; }

        [LookupColumn("Tên ĐVT", 250)]
        public string Name { get; set; }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
                    var form = cbo.FindForm();
                    // The form's cboMaHang combo is passed as the @MaHang source, tying this list
                    // to whichever item that combo holds.
                    cbo.AddParams("@MaHang", SqlDbType.NVarChar, FindCombo(form, "cboMaHang"));
                    // SelectFirstItem runs after the store and parameter are registered.
                    cbo.SelectFirstItem();
                };
            }
        }
    }

    [Lookup]
    internal class DVTMaTPLookup : SydaraLookup
    {
        protected override string MenuFormList { get { return "lblS010_DVT"; } }

        [LookupColumn("Mã ĐVT", 150)]
        public string Code { get; set; }

        [LookupColumn("Tên ĐVT", 250)]
        public string Name { get; set; }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
                    var form = cbo.FindForm();
                    // Same as DVTMaHangLookupInfo, but the item comes from the cboMaTP combo.
                    cbo.AddParams("@MaHang", SqlDbType.NVarChar, FindCombo(form, "cboMaTP"));
                    cbo.SelectFirstItem();
                };
            }
        }
    }
}
