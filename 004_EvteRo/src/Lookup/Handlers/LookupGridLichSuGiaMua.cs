/*
 * Builds lookups over stored procedure S03S_GetDonGiaNhap. Each subclass picks the column copied
 * into the grid editor, whether KhongApLaiGiaVon is set on the row, and whether @MaKH follows a
 * customer combo. Parameters are declared in ConfigureFlatGridCombo. Start edit refreshes @DenNgay
 * and @MaKH, and pressing G refreshes those two plus @MaHang from the current row.
 * LookupLichSuGiaMuaHoaDon reads S03S_GetDonGiaFormHoaDonMua with fixed columns and reuses the
 * same key handler with the customer option on.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using EvteRo.Lookup.Handlers;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lịch sử giá mua, kèm mã KH từ cboMaKH trên form.

    /// </summary>
    public abstract class LookupLichSuGiaMuaBase : LookupDefinition
    {
        /// <summary>
        /// The owner form is found through the flat grid first, then the AdaGrid, then the editor
        /// itself. A null cbo leaves no owner, so the current time is returned.
        /// </summary>
        protected static DateTime GetDocumentDate(PrineVo.FlatGridComboEditor cbo)
        {
            Form owner = cbo?.CurrentFlatGrid?.FindForm()
                ?? cbo?.CurrentAdaGrid?.FindForm()
                ?? cbo?.FindForm();

            // Controls.Find with true also searches nested controls, and only its first match is
            // checked. A missing control, one that is not a DateEditor, or a date in 1999 or
            // earlier all fall back to DateTime.Now.
            if (owner?.Controls.Find("dtpNgayLap", true).FirstOrDefault() is PrineVo.DateEditor ngay
                && ngay.Value.Year >= 2000)
            {
                return ngay.Value;
            }

            return DateTime.Now;
        }

        protected LookupLichSuGiaMuaBase(string valueColumn, bool khongApLaiGiaVon, bool useFormCustomer)
        {
            Label = "Lịch sử giá mua";
            StoreName = "S03S_GetDonGiaNhap";

            ConfigureFlatGridCombo = cbo =>
            {
                cbo.ValueColumnName = "MaHang";
                cbo.DisplayColumnName = "TenHang";

                // @DenNgay is computed once here, so start edit and the G key compute it again to
                // follow later changes to dtpNgayLap.
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, "")
                    .AddParams("@MaHang", SqlDbType.NVarChar, "")
                    .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language)
                    .AddParams("@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(GetDocumentDate(cbo)));

                if (useFormCustomer)
                {
                    // Lưu ý: editor chạy trong SydaraGrid -> nên tìm control theo Parent chain
                    PrineVo.SydaraComboBox cboMaKH = cbo.FindCombo("cboMaKH") ?? cbo.FindCombo("MaKH");
                    if (cboMaKH != null)
                        cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
                }

                cbo.WithComboKey("cboLichSuGiaMua");
            };

            // Khi start edit: update @DenNgay và @MaKH
            OnFlatGridStartEdit = (cbo) =>
            {
                cbo.UpdateParam("@DenNgay", DateUtils.SqlValue(GetDocumentDate(cbo)));

                if (useFormCustomer)
                {
                    PrineVo.SydaraComboBox cboMaKH = cbo.FindCombo("cboMaKH") ?? cbo.FindCombo("MaKH");
                    // With no combo or no selection, @MaKH is sent as an empty string.
                    cbo.UpdateParam("@MaKH", cboMaKH?.SelectedValue ?? "");
                }
            };

            // G: cập nhật params theo dòng hiện tại
            OnFlatGridKeyDown = (cbo, e) => HandleFlatKeyDown(cbo, e, useFormCustomer);

            OnFlatGridSelect = (cbo, row) =>
            {
                // 1) Set giá trị cho grid editor
                if (cbo.CurrentFlatGrid != null)
                {
                    // The history row's valueColumn becomes the editor text; for example,
                    // LookupLichSuGiaMuaGiaVon copies GiaVon.
                    cbo.CurrentFlatGrid.EditorText = CoreCols.GetString(valueColumn, row);
                    if (khongApLaiGiaVon) cbo.CurrentFlatGrid.SetValue("KhongApLaiGiaVon", true);
                }
                else if (cbo.CurrentAdaGrid != null)
                {
                    cbo.CurrentAdaGrid.EditorText = CoreCols.GetString(valueColumn, row);
                    // The AdaGrid flag is written to the grid's current Row.
                    if (khongApLaiGiaVon) cbo.CurrentAdaGrid[cbo.CurrentAdaGrid.Row, "KhongApLaiGiaVon"] = true;
                }

                // Chỉ đóng lookup + Select editor, giữ nguyên dòng grid.

                cbo.ResetSelected();
            };
        }

        internal static bool HandleFlatKeyDown(PrineVo.FlatGridComboEditor cbo, System.Windows.Forms.KeyEventArgs e, bool useCustomer)
        {
            // Any other key, or a null editor, returns false and leaves the parameters unchanged.
            if (e.KeyCode != Keys.G || cbo == null) return false;

            // MaBienThe is used only when the row has no MaHang.
            string maHang = cbo.GetGridValueString("MaHang");
            if (string.IsNullOrEmpty(maHang))
            {
                maHang = cbo.GetGridValueString("MaBienThe");
            }

            cbo.UpdateParam("@DenNgay", DateUtils.SqlValue(GetDocumentDate(cbo)));
            cbo.UpdateParam("@MaHang", maHang);

            if (useCustomer)
            {
                // Only "cboMaKH" is searched here, not "MaKH".
                cbo.UpdateParam("@MaKH", cbo.FindCombo("cboMaKH")?.SelectedValue ?? "");
            }

            return true;
        }
    }

    public sealed class LookupLichSuGiaMuaDonGia : LookupLichSuGiaMuaBase
    {
        public LookupLichSuGiaMuaDonGia() : base("DonGia", khongApLaiGiaVon: false, useFormCustomer: true) { }
    }

    public sealed class LookupLichSuGiaMuaGiaVon : LookupLichSuGiaMuaBase
    {
        public LookupLichSuGiaMuaGiaVon() : base("GiaVon", khongApLaiGiaVon: false, useFormCustomer: true) { }
    }

    public sealed class LookupLichSuGiaMuaDonGiaKhongApLaiGiaVon : LookupLichSuGiaMuaBase
    {
        public LookupLichSuGiaMuaDonGiaKhongApLaiGiaVon() : base("DonGia", khongApLaiGiaVon: true, useFormCustomer: false) { }
    }

    /// <summary>
    /// Lịch sử giá mua từ chứng từ GỐC - hóa đơn mua.

    /// </summary>
    public sealed class LookupLichSuGiaMuaHoaDon : LookupDefinition
    {
        public LookupLichSuGiaMuaHoaDon()
        {
            Label = "Lịch sử giá mua hóa đơn";
            ValueField = "MaHang";
            DisplayField = "TenHang";
            // The column names, headers and widths are matched by position across the three pipe
            // lists; ID2 gets width 0.
            ColumnNames = "MaHang|TenHang|GiaBan|ID2|ID1|NgayLap|ID";
            ColumnHeaders = "Mã hàng|Tên hàng hóa|Giá bán|Hóa đơn|Mã phiếu|Ngày lập|ID";
            ColumnWidths = "100|180|80|0|110|90|20";
            StoreName = "S03S_GetDonGiaFormHoaDonMua";

            ConfigureFlatGridCombo = cbo =>
            {
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                // Lưu ý: editor chạy trong SydaraGrid -> nên tìm control theo Parent chain
                PrineVo.SydaraComboBox cboMaKH = cbo.FindCombo("cboMaKH");
                if (cboMaKH != null)
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
            };

            // Only @MaKH is refreshed at start edit; @MaHang changes only through the G key.
            OnFlatGridStartEdit = (cbo) =>
            {
                PrineVo.SydaraComboBox cboMaKH = cbo.FindCombo("cboMaKH");
                cbo.UpdateParam("@MaKH", cboMaKH?.SelectedValue ?? "");
            };

            OnFlatGridKeyDown = (cbo, e) => LookupLichSuGiaMuaBase.HandleFlatKeyDown(cbo, e, true);
        }
    }
}
