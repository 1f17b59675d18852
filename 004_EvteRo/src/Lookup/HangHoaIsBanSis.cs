/*
 * Item pickers that show each item with its unit and a price from a price list. HangHoaBanLookup
 * picks the price type from the host form: Gray for retail invoices (S04F_HoaDonBanLe), Black
 * otherwise. It takes the price list from the form's cboMaBG combo when there is one, else the
 * default list for that type, and can also fetch through the SyncGia adapter. HangHoaMuaLookup
 * always uses the White type and searches for cboMaBG in the grid's form before the combo's own.
 * Both can open S00F_HangHoa to add an item and return MaHang.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Sync;
using EvteRo.BanHang;
using EvteRo.DataSync;
using EvteRo.Pos_DanhMuc;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;

namespace EvteRo.Lookup
{
    [Lookup]
    public class HangHoaBanLookup : SydaraLookup
    {
        protected override Form FormAddNew() { return new S00F_HangHoa(); }
        protected override string MenuFormList { get { return "lblS009_DSHangHoa"; } }

        [LookupColumn("Mã hàng", 150)]
        public string Code { get; set; }

        [LookupColumn("Tên hàng", 400)]
        public string Name { get; set; }

        [LookupColumn("ĐVT", 80)]
        public string TenDVT { get; set; }

        [LookupColumn("Giá", 100)]
        public string GiaBanSi { get; set; }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    // Registers this class as the column layout (Code, Name, TenDVT, GiaBanSi) of
                    // the drop-down.
                    cbo.WithLookup(typeof(HangHoaBanLookup));
                    LoaiBangGia loaiBg = LoaiBangGia.Black;
                    Form form = null;
                    if (cbo.CurrentGrid != null)
                        form = cbo.CurrentGrid.FindForm().FindForm();
                    else
                        form = cbo.FindForm(); 

                    if (form is S04F_HoaDonBanLe)
                        loaiBg = LoaiBangGia.Gray;
                    
                    if (SyncManager.AllowSyncAdapter)
                    {
                        cbo.BindAdapter(SyncGia.Self);
                        // The fetch delegate resolves @MaBG when data is loaded, so a price list
                        // chosen after configuration is still picked up; retail invoices or forms
                        // without cboMaBG fall back to the default list for loaiBg.
                        cbo.WithFetchTable(() =>
                        {
                            Dictionary<string, object> par = new Dictionary<string, object>();
                            par["@LoaiBG"] = loaiBg;
                            SydaraComboBox cboBG = FindCombo(form,"cboMaBG");
                            par["@MaBG"] = !(form is S04F_HoaDonBanLe) && cboBG != null ? cboBG.SelectedValue : PosLookup.GetBangGiaMacDinh(loaiBg);
                            return SyncGia.Self.LoadComboData("",par);
                        });
                    }

                    cbo.AddStore("S00S_GetDataHangHoaGia");
                    // Retail invoices ignore any cboMaBG and always use the default Gray list.
                    if (form is S04F_HoaDonBanLe)
                    {
                        cbo.AddParams("@MaBG", SqlDbType.NVarChar, PosLookup.GetBangGiaMacDinh(LoaiBangGia.Gray));
                    }
                    else
                    {
                        SydaraComboBox cboMaBG = FindCombo(form, "cboMaBG");
                        if (cboMaBG != null)
                            cbo.AddParams("@MaBG", SqlDbType.NVarChar, cboMaBG);
                        else
                            cbo.AddParams("@MaBG", SqlDbType.NVarChar,PosLookup.GetBangGiaMacDinh(loaiBg));
                        
                    }

                    cbo.AddParams("@LoaiBG",SqlDbType.Int,(int)loaiBg)
                        .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language)
                        .AddParams("@strFilter", SqlDbType.NVarChar, "");
                    // OnAddNewField is set to MaHang, the column name for items.
                    cbo.OnAddNewField = TalriRo.Cols.MaHang;
                };
            }
        }

        /// <summary>
        /// Runs the same store without a combo; maBG is passed through as given, and the filter is
        /// always the empty string.
        /// </summary>
        public static DataTable GetDataHangHoaGia(LoaiBangGia lbg, string maBG="")
        {
            return Db.FetchTable("S00S_GetDataHangHoaGia",
                "@MaBG",SqlDbType.NVarChar, maBG,
                "@LoaiBG", SqlDbType.Int, (int)lbg,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                "@strFilter", SqlDbType.NVarChar, "");
        }
    }

    [Lookup("HangHoaMuaLookup")]
    public class HangHoaMuaLookup : SydaraLookup
    {
        protected override Form FormAddNew() { return new S00F_HangHoa(); }
        protected override string MenuFormList { get { return "lblS009_DSHangHoa"; } }

        [LookupColumn("Mã hàng", 150)]
        public string Code;

        [LookupColumn("Tên hàng", 400)]
        public string Name;

        [LookupColumn("ĐVT", 70)]
        public string TenDVT;

        [LookupColumn("Giá", 80)]
        public string GiaBanSi;

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.WithLookup(typeof(HangHoaMuaLookup));
                    cbo.AddStore("S00S_GetDataHangHoaGia");
                    SydaraComboBox cboMaBG;
                    
                    // Searches the grid's own form first and falls back to the combo's form, so a
                    // price-list combo on either one is used.
                    if (cbo.CurrentGrid != null)
                    {
                        cboMaBG = FindCombo(cbo.CurrentGrid.FindForm(), "cboMaBG");
                        if (cboMaBG == null)
                            cboMaBG = FindCombo(cbo.FindForm(), "cboMaBG");
                    }
                    else
                    {
                        cboMaBG = FindCombo(cbo.FindForm(), "cboMaBG");
                    }
                    
                    if (cboMaBG == null)
                    {
                        // Without a cboMaBG the default White price list is used.
                        cbo.AddParams("@MaBG", SqlDbType.NVarChar, PosLookup.GetBangGiaMacDinh(LoaiBangGia.White));
                    }
                    else
                    {
                        cbo.AddParams("@MaBG", SqlDbType.NVarChar, cboMaBG);
                    }
                    cbo.AddParams("@LoaiBG", SqlDbType.Int, (int) LoaiBangGia.White)
                        .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language)
                        .AddParams("@strFilter", SqlDbType.NVarChar, "");
                    cbo.OnAddNewField = TalriRo.Cols.MaHang;
                };
            }
        }
    }
}
