/*
 * Shows stock per warehouse location for one item, from stored procedure S10S_BCTK_TheoViTriKho,
 * with ViTriKho as both the stored and the shown value. Before each edit, OnStartEdit passes the
 * current row's MaBienThe as @MaHang, a warehouse code as @MaKho and today's date as @DenNgay. In
 * a grid, a pick writes the location into the editor and the ViTriKho column and then resets the
 * combo's selection.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;
using PrineVo;
using TalriRo;

namespace EvteRo.Lookup
{
    [Lookup]
    class ViTriKhoTonLookup : SydaraLookup
    {
        [LookupColumn("Mã hàng", 120)]
        public string MaHang { get; set; }
        [LookupColumn("Tên hàng", 250)]
        public string TenHang { get; set; }
        [LookupColumn("ĐVT", 80)]
        public string DVT { get; set; }
        [LookupColumn("Vị trí kho", 100)]
        public string ViTriKho { get; set; }
        [LookupColumn("Tên vị trí", 100)]
        public string TenViTri { get; set; }
        [LookupColumn("S.Lượng Tồn", 120)]
        public string SLDK { get; set; }
        [LookupColumn("Tiền tồn", 100)]
        public string TienDK { get; set; }
        [LookupColumn("ĐVT CW", 100)]
        public string MaDVTCW { get; set; }
        [LookupColumn("SLCW tồn", 100)]
        public string SoLuongCW { get; set; }
        [LookupColumn("Kho", 100)]
        public string MaKho  { get; set; }
        [LookupColumn("Dãy", 100)]
        public string MaDay { get; set; }
        [LookupColumn("Tầng", 100)]
        public string MaTang { get; set; }
        [LookupColumn("Kệ", 100)]
        public string MaKe { get; set; }
        protected override string MenuFormList
        {
            get { return "lblS009_DMViTriKho"; }
        }

        public override Action<SydaraComboBox> OnStartEdit => delegate (SydaraComboBox cbo)
        {
            AdaGrid grid = cbo.CurrentGrid;
            cbo.AddParams("@MaHang", System.Data.SqlDbType.NVarChar, CoreCols.GetString(Cols.MaBienThe, grid));

            // The warehouse is taken from the row's MaKho first; a combo on the form is consulted
            // only when that value is null or empty.
            string maKho = CoreCols.GetString("MaKho", grid);
            
            if( string.IsNullOrEmpty(maKho) == true)
            {
                var textName = "cboMaKho";
                
                // On an S01F_PhieuXuatKho form the combo named cboKhoXuat is used; every other
                // form is searched for cboMaKho.
                if(grid.FindForm() is EvteRo.Pos_Kho.S01F_PhieuXuatKho) textName = "cboKhoXuat";
                
                var khoCombo = cbo.CurrentGrid.FindFormCombo(textName);
                // If no such combo exists, @MaKho is passed as an empty string.
                maKho = khoCombo == null ? "" : khoCombo.SelectedValue;
            }

            cbo.AddParams("@MaKho", SqlDbType.NVarChar, maKho);
            // The date parameter is always today, converted by DateUtils.SqlValue for the NVarChar
            // parameter, so stock is read as of the current day.
            cbo.AddParams("@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Today));
        };
        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            cbo.AddStore("S10S_BCTK_TheoViTriKho");
            cbo.ValueColumnName = "ViTriKho";
            cbo.DisplayColumnName = "ViTriKho";
            cbo.aaInsertRowNull = true;
            if (cbo.CurrentGrid == null)
            {

            }
            else
                cbo.OnSelectedItem = new Action<System.Data.DataRow>(delegate (System.Data.DataRow dr)
                {
                    var grid = cbo.CurrentGrid;
                    if (dr == null)
                    {
                        // A null pick clears only the editor text; ViTriKho keeps its previous
                        // value.
                        grid.EditorText = "";
                    }
                    else
                    {
                        grid.EditorText = CoreCols.GetString(Cols.ViTriKho, dr);
                        CoreCols.SetValue(Cols.ViTriKho, grid, CoreCols.GetString(Cols.ViTriKho, dr));
                        // The selection is reset only after both the editor and ViTriKho have been
                        // written from dr.
                        cbo.ResetSelected();
                    }
                });
        };
    }
}
