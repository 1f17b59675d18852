/*
 * These classes define product lookups. Each constructor sets labels, column metadata and a
 * ConfigureCombo callback, and the product grids delegate to LookupHangHoaSetup. The
 * purchase-price history lookups bind the combo to a stored procedure whose parameters start empty
 * at configure time. The date, product and customer parameters are refreshed when editing starts
 * or when G is pressed, and the chosen row's value column is written into the grid editor. The
 * document date comes from a dtpNgayLap date editor on the owning form and falls back to the
 * current time.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Core;
using EvteRo.DataSync;
using TalriRo.Sync;
using Adaline.Lookups;
using C1.Win.C1FlexGrid;
using static TalriRo.Logger;

namespace EvteRo.Lookup.Handlers
{
    internal class ProductLookupDefinitions
    {
    }

    public sealed class LookupNhomHang : LookupDefinition
    {
        public LookupNhomHang()
        {
            Label = "Nhóm hàng";
            ValueField = "Code";
            DisplayField = "Name";
            ColumnNames = "Code|Name";
            ColumnHeaders = "Mã nhóm|Tên nhóm";
            ColumnWidths = "200|400";
            MenuFormList = "lblS003_NhomHH";
            // ColumnNames Code|Name match ValueField and DisplayField, so the procedure's result
            // must expose those two columns.
            FetchTable = () => Db.QueryReturnTable("S00S_GetCodeName_NhomHang 'v'");
            ConfigureCombo = Configure;
        }

        private static void Configure(SydaraComboBox cbo)
        {
            cbo.BindAdapter(SyncNhomHang.Self);
            cbo.aaInsertRowNull = true;
            // Outside a grid, configuration stops after binding and the null row flag, and no
            // selection handler is attached.
            if (cbo.CurrentGrid == null)
                return;
            cbo.OnSelectedItem = row =>
            {
                // A null row is ignored, so clearing the selection leaves the cell and the MaNhom
                // and TenNhom values unchanged.
                if (row == null)
                    return;
                AdaGrid grid = cbo.CurrentGrid;
                grid.EditorText = CoreCols.GetString("Code", row);
                // The group code and name are also copied into the MaNhom and TenNhom columns of
                // the current row, besides the editor text.
                CoreCols.SetValue("MaNhom", grid, CoreCols.GetString("Code", row));
                CoreCols.SetValue("TenNhom", grid, CoreCols.GetString("Name", row));
            };
        }
    }

    public sealed class LookupBarcodeMua : LookupDefinition
    {
        public LookupBarcodeMua()
        {
            Label = "Barcode hàng mua";
            LookupHangHoaSetup.ProductMetadata(this, false);
            ConfigureCombo = LookupHangHoaSetup.ConfigurePurchase;
        }
    }

    public sealed class LookupGridHangHoaMua : LookupDefinition
    {
        public LookupGridHangHoaMua()
        {
            Label = "Hàng hóa mua";
            LookupHangHoaSetup.ProductMetadata(this, false);
            ConfigureCombo = LookupHangHoaSetup.ConfigurePurchase;
        }

        public static void ComboGrid_MaHangGiaMua(AdaGrid grid, Action<DataRow> onSelectedRow)
        {
            // The editor is registered on the MaBienThe column and refers to this lookup by the
            // string "LookupGridHangHoaMua", which matches this class's name.
            grid.RegisterComboEditor(
                TalriRo.Cols.MaBienThe,
                "LookupGridHangHoaMua",
                null,
                onSelectedRow);
        }
    }

    public abstract class LookupLichSuGiaMuaBase : LookupDefinition
    {
        protected LookupLichSuGiaMuaBase(string valueColumn, bool khongApLaiGiaVon, bool useFormCustomer)
        {
            Label = "Lịch sử giá mua";
            ConfigureCombo = cbo =>
            {
                cbo.ValueColumnName = "MaHang";
                cbo.DisplayColumnName = "TenHang";
                cbo.AddStore("S03S_GetDonGiaNhap");
                // The parameters start empty; @DenNgay holds the document date at configure time
                // and is refreshed later by OnStartEdit and HandleKeyDown.
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, "")
                    .AddParams("@MaHang", SqlDbType.NVarChar, "")
                    .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language)
                    .AddParams("@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(GetDocumentDate(cbo)));

                if (useFormCustomer)
                {
                    // Here @MaKH is added again, this time with the form's MaKH combo as the value
                    // instead of the empty string.
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, cbo.FindCombo("MaKH"));
                }

                cbo.WithComboKey("cboLichSuGiaMua");
            };

            // Date and customer are refreshed before each edit, so the history reflects the form's
            // current values rather than those at configure time.
            OnStartEdit = cbo =>
            {
                cbo.UpdateParam("@DenNgay", DateUtils.SqlValue(GetDocumentDate(cbo)));
                if (useFormCustomer)
                {
                    cbo.UpdateParam("@MaKH", cbo.FindCombo("MaKH").SelectedValue);
                }
            };

            OnKeyDown = (cbo, e) => HandleKeyDown(cbo, e, useFormCustomer);
            OnSelect = (cbo, row) =>
            {
                cbo.CurrentGrid.EditorText = CoreCols.GetString(valueColumn, row);
                // ResetSelected runs after the value is written into the editor.
                cbo.ResetSelected();
                if (khongApLaiGiaVon)
                {
                    CoreCols.SetValue("KhongApLaiGiaVon", cbo.CurrentGrid, true);
                }
            };
        }

        /// <summary>
        /// If there is no form, no dtpNgayLap DateEditor, or the editor's value is before year
        /// 2000, the result is DateTime.Now.
        /// </summary>
        protected static DateTime GetDocumentDate(SydaraComboBox cbo)
        {
            Form frm = cbo.FindForm();
            var dateEditor = frm?.Controls.Find("dtpNgayLap", true).FirstOrDefault() as DateEditor;
            return dateEditor != null && dateEditor.Value.Year >= 2000 ? dateEditor.Value : DateTime.Now;
        }

        /// <summary>
        /// Only G with an active grid is handled, and the method then returns true; any other key
        /// returns false without touching parameters.
        /// </summary>
        internal static bool HandleKeyDown(SydaraComboBox cbo, KeyEventArgs e, bool useCustomer)
        {
            if (e.KeyCode != Keys.G || cbo.CurrentGrid == null)
                return false;
            AdaGrid grid = cbo.CurrentGrid;
            cbo.UpdateParam("@DenNgay", DateUtils.SqlValue(GetDocumentDate(cbo)));
            string mahang = CoreCols.GetString("MaHang", grid);
            // An empty MaHang falls back to the row's MaBienThe, so variant-only rows still query
            // by code.
            if (string.IsNullOrEmpty(mahang))
            {
                mahang = CoreCols.GetString("MaBienThe", grid);
            }
            cbo.UpdateParam("@MaHang", mahang);
            if (useCustomer)
            {
                // A missing cboMaKH combo or a null value sends an empty string.
                cbo.UpdateParam("@MaKH", cbo.FindCombo("cboMaKH")?.SelectedValue ?? "");
            }
            return true;
        }
    }

    public sealed class LookupLichSuGiaMuaDonGia : LookupLichSuGiaMuaBase
    {
        /// <summary>
        /// This variant writes DonGia into the editor and uses the form customer.
        /// </summary>
        public LookupLichSuGiaMuaDonGia() : base("DonGia", false, true)
        {
        }
    }

    public sealed class LookupLichSuGiaMuaGiaVon : LookupLichSuGiaMuaBase
    {
        /// <summary>
        /// This variant writes GiaVon instead of DonGia and also uses the form customer.
        /// </summary>
        public LookupLichSuGiaMuaGiaVon() : base("GiaVon", false, true)
        {
        }
    }

    public sealed class LookupLichSuGiaMuaDonGiaKhongApLaiGiaVon : LookupLichSuGiaMuaBase
    {
        public LookupLichSuGiaMuaDonGiaKhongApLaiGiaVon() : base("DonGia", true, false)
        {
        }
    }

    public sealed class LookupLichSuGiaMuaHoaDon : LookupDefinition
    {
        public LookupLichSuGiaMuaHoaDon()
        {
            Label = "Lịch sử giá mua hóa đơn";
            ConfigureCombo = cbo =>
            {
                cbo.ValueColumnName = "MaHang";
                cbo.DisplayColumnName = "TenHang";
                cbo.AddStore("S03S_GetDonGiaFormHoaDonMua");
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);

                string headers = "Mã hàng|Tên hàng hóa|Giá bán|Hóa đơn|Mã phiếu|Ngày lập|ID";
                // The Hóa đơn column (ID2) is given zero width.
                string widths = "100|180|80|0|110|90|20";
                cbo.WithColumns("MaHang,TenHang,GiaBan,ID2,ID1,NgayLap,ID", headers, widths);

                // @MaKH is bound to cboMaKH only when that combo exists on the form; otherwise it
                // keeps the empty string added above.
                SydaraComboBox cboKH = cbo.FindCombo("cboMaKH");
                if (cboKH != null)
                {
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboKH);
                }
            };
            // This reuses the base class's G-key handler with the customer refresh on.
            OnKeyDown = (cbo, e) => LookupLichSuGiaMuaBase.HandleKeyDown(cbo, e, true);
        }
    }

    public sealed class LookupGridHangHoaBan : LookupDefinition
    {
        public LookupGridHangHoaBan()
        {
            Label = "Hàng hóa bán";
            LookupHangHoaSetup.ProductMetadata(this, false);
            ConfigureCombo = cbo => LookupHangHoaSetup.ConfigureProduct(cbo, LoaiBangGia.Ban, false);
        }
    }

    public sealed class LookupGridHangHoaBanRutGon : LookupDefinition
    {
        public LookupGridHangHoaBanRutGon()
        {
            Label = "Hàng hóa bán";
            LookupHangHoaSetup.ProductMetadata(this, true);
            // This lookup differs from LookupGridHangHoaBan only in the true flag passed to both
            // ProductMetadata and ConfigureProduct.
            ConfigureCombo = cbo => LookupHangHoaSetup.ConfigureProduct(cbo, LoaiBangGia.Ban, true);
        }
    }
}
