/*
 * Defines lookup pickers for warehouse and production data. Each class sets a label, a data source
 * (a fetch delegate, SQL text or a stored procedure) and hooks: a combo-configuration delegate
 * that adds query parameters and a selection handler, and a start-edit delegate that refreshes
 * parameter values from the current grid row. Selection handlers copy the chosen row back into the
 * grid's editor text and related columns. WarehouseLocationHelpers holds the stock and lot setup
 * shared by the location lookups, and SanXuatLookupDefinitions holds the code/name write-back
 * shared by the production masters. Most location behaviour is gated by PosThietLap.QLViTriKho.
 */
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using Sydara.Lookups;
using EvteRo.PosCaption;
using EvteRo.Pos_Kho;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupTrangThaiKK : LookupDefinition
    {
        /// <summary>
        /// Reads the configured value list "cboTrangThaiKK" and falls back to two fixed code/name
        /// pairs when the list is null or has no rows, so the combo is never left without choices.
        /// </summary>
        public static DataTable CboTrangThaiCT_KiemKho()
        {
            DataTable table=null;
            table=SysList.GetValueList("cboTrangThaiKK");
            if (table==null || table.Rows.Count==0)
            {
                table=DbFuncs.DtCodeName("DeNghi","Đề nghị kiểm kê","HoanThanh","Hoàn tất kiểm kê");
            }
            return table;
        }
        public LookupTrangThaiKK()
        {
            Label="Trạng thái kiểm kho";
            FetchTable=CboTrangThaiCT_KiemKho;
            ConfigureCombo=KhoLookupDefinitions.ConfigureGridOrNull;
            // A new item starts with the default value that SysList stores for the same list key.
            OnNewItem=(cbo,e)=>cbo.SelectedValue=SysList.GetMacDinh("cboTrangThaiKK");
        }
    }

    public sealed class LookupLoaiCTXuatKho : LookupDefinition
    {
        public LookupLoaiCTXuatKho()
        {
            Label="Loại chứng từ xuất kho";
            FetchTable=SysList.CboLoaiCT_XuatKho;
            ConfigureCombo=KhoLookupDefinitions.ConfigureGridOrNull;
        }
    }

    public sealed class LookupDayKho : LookupDefinition
    {
        public LookupDayKho()
        {
            Label="Dãy kho";
            SQL="select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMDayKho where Huy=0";
            ConfigureCombo=KhoLookupDefinitions.ConfigureGridOrNull;
        }
    }

    public sealed class LookupKeKho : LookupDefinition
    {
        public LookupKeKho()
        {
            Label="Kệ kho";
            SQL="select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMKeKho where Huy=0";
            ConfigureCombo=KhoLookupDefinitions.ConfigureGridOrNull;
        }
    }

    public sealed class LookupTangKho : LookupDefinition
    {
        public LookupTangKho()
        {
            Label="Tầng kho";
            SQL="select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMTangKho where Huy=0";
            ConfigureCombo=KhoLookupDefinitions.ConfigureGridOrNull;
        }
    }

    public sealed class LookupGridViTriKho : LookupDefinition
    {
        public LookupGridViTriKho()
        {
            Label="Vị trí kho";
            MenuFormList="lblS009_DMViTriKho";
            // An empty @MaKho makes the second condition true, so every location across all
            // warehouses is listed; otherwise only locations of that warehouse are returned.
            SQL="SELECT Code=MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE MaKho=@MaKho OR @MaKho=''";
            ConfigureCombo=cbo=>cbo.AddParams("@MaKho",SqlDbType.NVarChar,"");
            // Before each edit, @MaKho is refreshed from the MaKho column of the current grid row.
            OnStartEdit=cbo=>cbo.UpdateParam("@MaKho",CoreCols.GetString("MaKho",cbo.CurrentGrid));
            // The first delegate is captured before ConfigureCombo is reassigned. If the new
            // lambda read ConfigureCombo itself, it would call itself forever and the @MaKho
            // parameter would never be added.
            Action<SydaraComboBox> prior=ConfigureCombo;
            ConfigureCombo=cbo=>
            {
                prior(cbo);
                ConfigureViTriKho(cbo);
            };
        }

        /// <summary>
        /// Only combos hosted in a grid get a handler. A null row clears the editor text, and a
        /// real row writes its Code to both the editor and the ViTriKho column. LookupViTriKhoNhap
        /// reuses this handler.
        /// </summary>
        internal static void ConfigureViTriKho(SydaraComboBox cbo)
        {
            if(cbo.CurrentGrid==null)return;
            cbo.OnSelectedItem=row=>
            {
                var grid=cbo.CurrentGrid;
                if(row==null)grid.EditorText="";
                else{grid.EditorText=CoreCols.GetString("Code",row);CoreCols.SetValue(Cols.ViTriKho,grid,CoreCols.GetString("Code",row));}
            };
        }

        /// <summary>
        /// The location editor is attached to the ViTriKho column only when warehouse-location
        /// management is enabled.
        /// </summary>
        public static void ComboGrid_ViTriKho(AdaGrid g)
        {
            if(PosThietLap.QLViTriKho)
            {
                g.RegisterComboEditor(Cols.ViTriKho,"LookupGridViTriKho");
            }
        }
    }

    public sealed class LookupGridPallet : LookupDefinition
    {
        public LookupGridPallet()
        {
            Label="Pallet";
            // When @lang is 'e' the English name is returned, otherwise the Vietnamese one. Only
            // active rows of category @phanloai are listed.
            SQL="SELECT Ma as Code,Name=case when @lang='e' then Ten_E else Ten_V end,Loai,Nhom,GhiChu FROM dbo.S00T_DMChung WHERE PhanLoai=@phanloai and isnull(huy,0)=0";
            ConfigureCombo=cbo=>
            {
                cbo.AddParams("@phanloai",SqlDbType.NVarChar,"Pallet");
                cbo.AddParams("@lang",SqlDbType.NVarChar,"v");
                if(cbo.CurrentGrid!=null)cbo.OnSelectedItem=row=>
                {
                    var grid=cbo.CurrentGrid;
                    // Writes happen only when the grid is editable, a row was chosen and grid.Row
                    // is above zero. A null selection leaves the cell as it is, unlike the
                    // location lookups, which clear it.
                    if(grid.AllowEditing && row!=null && grid.Row>0)
                    {
                        grid.EditorText=CoreCols.GetString("Code",row);
                        CoreCols.SetValue("TenPallet",grid,CoreCols.GetString("Name",row));
                    }
                };
            };
            // @lang starts as "v" and is replaced with the current user's language at each edit.
            OnStartEdit=cbo=>cbo.UpdateParam("@lang",CurrentUser.Language);
        }
    }

    public sealed class LookupViTriKhoNhap : LookupDefinition
    {
        public LookupViTriKhoNhap()
        {
            Label="Vị trí kho nhập";
            MenuFormList="lblS009_DMViTriKho";
            SQL="SELECT Code=MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE MaKho=@MaKho OR @MaKho=''";
            ConfigureCombo=cbo=>{cbo.AddParams("@MaKho",SqlDbType.NVarChar,"");LookupGridViTriKho.ConfigureViTriKho(cbo);};
            OnStartEdit=cbo=>{
                // The warehouse comes from the MaKhoN column first.
                var maKho=CoreCols.GetString("MaKhoN",cbo.CurrentGrid);
                // If that column is empty, the form's cboKhoNhap combo is searched recursively. If
                // neither yields a value, "" is used and every location is listed.
                if(string.IsNullOrEmpty(maKho))maKho=(cbo.FindForm()?.Controls.Find("cboKhoNhap",true).FirstOrDefault() as SydaraComboBox)?.SelectedValue??"";
                cbo.UpdateParam("@MaKho",maKho);
            };
        }
    }

    public sealed class LookupViTriKhoTon : LookupDefinition
    {
        /// <summary>
        /// Registers the editor on the literal "ViTriKho" column, again only when location
        /// management is on.
        /// </summary>
        public static void ComboGrid_ViTriKhoTon(AdaGrid g)
        {
            if(PosThietLap.QLViTriKho)
            {
                g.RegisterComboEditor("ViTriKho","LookupViTriKhoTon");
            }
        }

        public LookupViTriKhoTon()
        {
            Label="Tồn theo vị trí kho";
            MenuFormList="lblS009_DMViTriKho";
            ValueField="ViTriKho";
            DisplayField="ViTriKho";
            // Columns are pipe-separated. Value and display both use ViTriKho, so the cell shows
            // the location code.
            ColumnNames="MaHang|DVT|ViTriKho|SLDK|TienDK|MaDVTCW|SoLuongCW|MaKho|TenHang|TenViTri|MaDay|MaTang|MaKe";
            ColumnHeaders=ThamSoHeThong.GridCboViTriKhoTonHeaders;
            ColumnWidths=ThamSoHeThong.GridCboViTriKhoTonWidths;
            ConfigureCombo=cbo=>
            {
                // Rows come from a stored procedure rather than SQL text.
                cbo.AddStore("S10S_BCTK_TheoViTriKho");cbo.aaInsertRowNull=true;
                if(cbo.CurrentGrid!=null)cbo.OnSelectedItem=row=>
                {
                    var grid=cbo.CurrentGrid;
                    if(row==null){grid.EditorText="";}
                    else
                    {
                        grid.EditorText=CoreCols.GetString(Cols.ViTriKho,row);
                        CoreCols.SetValue(Cols.ViTriKho,grid,CoreCols.GetString(Cols.ViTriKho,row));
                        // After the location is written back, the combo selection is reset.
                        cbo.ResetSelected();
                    }
                };
            };
            // Without lots, the parameters are item, warehouse and today's date.
            OnStartEdit=cbo=>WarehouseLocationHelpers.AddStockParameters(cbo,false);
        }
    }

    public sealed class LookupViTriKhoXuat : LookupDefinition
    {
        public LookupViTriKhoXuat()
        {
            Label="Vị trí kho xuất";
            MenuFormList="lblS009_DMViTriKho";
            // This issue variant shares the lot layout. It writes into ViTriKhoX and reads its
            // warehouse from MaKhoX.
            WarehouseLocationHelpers.ConfigureLotDefinition(this);
            ConfigureCombo=cbo=>WarehouseLocationHelpers.ConfigureLotCombo(cbo,true);
            OnStartEdit=cbo=>WarehouseLocationHelpers.AddStockParameters(cbo,true,"MaKhoX");
        }
    }

    public sealed class LookupViTriKhoLotTon : LookupDefinition
    {
        public LookupViTriKhoLotTon()
        {
            Label="Lô tồn theo vị trí";
            MenuFormList="lblS009_DMViTriKho";
            WarehouseLocationHelpers.ConfigureLotDefinition(this);
            ConfigureCombo=cbo=>WarehouseLocationHelpers.ConfigureLotCombo(cbo,false);
            OnStartEdit=cbo=>WarehouseLocationHelpers.AddStockParameters(cbo,true);
        }
    }

    internal static class WarehouseLocationHelpers
    {
        /// <summary>
        /// Same layout as LookupViTriKhoTon with SoLot inserted after SLDK.
        /// </summary>
        internal static void ConfigureLotDefinition(LookupDefinition definition)
        {
            definition.ValueField="ViTriKho";
            definition.DisplayField="ViTriKho";
            definition.ColumnNames="MaHang|DVT|ViTriKho|SLDK|SoLot|TienDK|MaDVTCW|SoLuongCW|MaKho|TenHang|TenViTri|MaDay|MaTang|MaKe";
            definition.ColumnHeaders=ThamSoHeThong.GridCboViTriKhoTonHeaders;
            definition.ColumnWidths=ThamSoHeThong.GridCboViTriKhoTonWidths;
        }

        internal static void ConfigureLotCombo(SydaraComboBox cbo,bool outputColumn)
        {
            // With location management off, neither the stored procedure nor the selection handler
            // is set up.
            if(!PosThietLap.QLViTriKho)return;
            cbo.AddStore("S10S_LayTonKhoDauKy_New");cbo.aaInsertRowNull=true;
            if(cbo.CurrentGrid==null)return;
            cbo.OnSelectedItem=row=>
            {
                var grid=cbo.CurrentGrid;
                if(row==null){grid.EditorText="";return;}
                grid.EditorText=CoreCols.GetString(Cols.ViTriKho,row);
                // outputColumn chooses whether the location goes to ViTriKhoX or ViTriKho. Lot id,
                // lot number and expiry date are copied in both cases.
                if(outputColumn)CoreCols.SetValue("ViTriKhoX",grid,CoreCols.GetString(Cols.ViTriKho,row));else CoreCols.SetValue(Cols.ViTriKho,grid,CoreCols.GetString(Cols.ViTriKho,row));
                CoreCols.SetValue(Cols.IdLot,grid,CoreCols.GetString(Cols.IdLot,row));CoreCols.SetValue(Cols.SoLot,grid,CoreCols.GetString(Cols.SoLot,row));CoreCols.SetValue(Cols.HanDung,grid,CoreCols.GetDateTime(Cols.HanDung,row));cbo.ResetSelected();
            };
        }

        internal static void AddStockParameters(SydaraComboBox cbo,bool lot,string warehouseColumn="MaKho")
        {
            if(lot && !PosThietLap.QLViTriKho)return;
            var grid=cbo.CurrentGrid;
            cbo.AddParams("@MaHang",SqlDbType.NVarChar,CoreCols.GetString(Cols.MaBienThe,grid));
            var warehouse=CoreCols.GetString(warehouseColumn,grid);
            // An empty warehouse column falls back to a header combo: cboKhoXuat on the issue and
            // transfer forms, cboMaKho on any other form, and "" if the combo is not found.
            if(string.IsNullOrEmpty(warehouse))
            {
                var name=grid.FindForm() is S01F_PhieuXuatKho || grid.FindForm() is S01F_PhieuChuyenKho?"cboKhoXuat":"cboMaKho";
                warehouse=grid.FindFormCombo(name)?.SelectedValue??"";
            }
            cbo.AddParams("@MaKho",SqlDbType.NVarChar,warehouse);
            // Lot queries use tomorrow as the end date, for example the 11th when today is the
            // 10th, while plain stock queries use today.
            cbo.AddParams("@DenNgay",SqlDbType.NVarChar,DateUtils.SqlValue(lot?DateTime.Today.AddDays(1):DateTime.Today));
            // Lot queries also pass @Type 0 and the row's current SoLot.
            if(lot){cbo.AddParams("@Type",SqlDbType.Int,0);cbo.AddParams("@SoLot",SqlDbType.NVarChar,CoreCols.GetString("SoLot",grid));}
        }
    }

    internal static class SanXuatLookupDefinitions
    {
        /// <summary>
        /// Skipped for combos outside a grid. A null selection is ignored. Otherwise Code goes to
        /// the editor text and Name goes to the column passed as nameColumn.
        /// </summary>
        internal static void ConfigureMaster(SydaraComboBox cbo,string nameColumn)
        {
            if(cbo.CurrentGrid==null)return;
            cbo.aaInsertRowNull=true;
            cbo.OnSelectedItem=row=>
            {
                if(row==null)return;
                var grid=cbo.CurrentGrid;
                grid.EditorText=CoreCols.GetString("Code",row);
                CoreCols.SetValue(nameColumn,grid,CoreCols.GetString("Name",row));
            };
        }
    }

    public sealed class LookupLoaiSX : LookupDefinition
    {
        public LookupLoaiSX()
        {
            Label="Loại sản xuất";
            // A fixed list of four code/name pairs with no database call.
            FetchTable=()=>DbFuncs.DtCodeName("SX","Sản xuất","KH","Kế hoạch","BG","Báo giá","SO","Đơn hàng bán");
        }
    }

    public sealed class XuongSXLookup : LookupDefinition
    {
        public XuongSXLookup()
        {
            Label="Xưởng sản xuất";VisibleAddNew=true;
            // Lists workshops whose huy flag is null or 0. VisibleAddNew is set as it is for the
            // other production masters.
            FetchTable=()=>Db.QueryReturnTable("SELECT Code=MaXuong,Name=TenXuong_V FROM S06T_XuongSX WHERE isnull(huy,0)=0");
            ConfigureCombo=cbo=>SanXuatLookupDefinitions.ConfigureMaster(cbo,"TenXuong");
        }
    }

    public sealed class ChuyenSXLookup : LookupDefinition
    {
        public ChuyenSXLookup()
        {
            Label="Chuyền sản xuất";VisibleAddNew=true;
            FetchTable=()=>Db.QueryReturnTable("SELECT Code=MaChuyen,Name=TenChuyen_V FROM S06T_ChuyenSX WHERE isnull(huy,0)=0");
            ConfigureCombo=cbo=>SanXuatLookupDefinitions.ConfigureMaster(cbo,"TenChuyen");
        }
    }

    public sealed class LookupCongDoanSX : LookupDefinition
    {
        public LookupCongDoanSX()
        {
            Label="Công đoạn sản xuất";VisibleAddNew=true;
            FetchTable=()=>Db.QueryReturnTable("SELECT Code=MaCD,Name=TenCD_V FROM S06T_CongDoanSX WHERE isnull(huy,0)=0");
            ConfigureCombo=cbo=>SanXuatLookupDefinitions.ConfigureMaster(cbo,"TenCD");
        }
    }
}
