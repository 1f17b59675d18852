/*
 * A dialog that picks an Excel file and sheet and appends the sheet's rows to a grid's table after
 * matching each row to an item. On load it either opens a freshly cloned template or triggers
 * Browse. Browse fills the sheet list and starts the import on its own when the workbook has one
 * sheet. The import reads the chosen sheet and hands the reader to OnReader when a handler is
 * attached. Otherwise it matches rows against dtItemHangHoa by code and unit, fills prices, units,
 * warehouse, quantity and totals, and adds the rows to dtItem. Both paths end with OnAfterClose
 * and Close.
 */
using PrineVo;
using PrineVo.Common.ImportExports;
using ValvaTix;
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using static PrineVo.Views;
using System.Diagnostics;
using C1.Win.C1FlexGrid;
using TalriRo;
using System.Collections.Generic;
using EvteRo.DataSync;
using EvteRo.PosAll;

namespace EvteRo.Pos_Common
{
    /// <summary>
    /// Handlers receive the reader after the selected sheet has already been read.
    /// </summary>
    public delegate void ReadXlsxEventHandler(XlsxReader reader);
    public partial class FormImport : SydaraForm
    {
        public string ID1 { get; set; }

        /// <summary>
        /// When empty, Load goes straight to Browse and the template button does nothing.
        /// </summary>
        public string TemplateName;

        /// <summary>
        /// Searched by code and unit. When it is null at import time it is loaded from SyncHangHoa
        /// and kept for later imports.
        /// </summary>
        public DataTable dtItemHangHoa { get; set; }

        /// <summary>
        /// Receives the imported rows; its columns decide which sheet columns are copied and which
        /// price column is read.
        /// </summary>
        public DataTable dtItem { get; set; }

        /// <summary>
        /// Drawing is turned off during the built-in import and restored in the finally block.
        /// </summary>
        public AdaGrid g;

        /// <summary>
        /// When a handler is attached it replaces the built-in import entirely, and the form only
        /// reads the sheet, calls the handler and closes.
        /// </summary>
        public event ReadXlsxEventHandler OnReader;

        /// <summary>
        /// Leaves dtItem and g unset, so the built-in import needs dtItem assigned first unless
        /// OnReader is used.
        /// </summary>
        public FormImport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// g must not be null, because its Table is read here.
        /// </summary>
        public FormImport(string ID1, AdaGrid g, DataTable dtItemHangHoa = null)
        {
            InitializeComponent();
            this.ID1 = ID1;
            this.dtItem = g.Table;
            this.g = g;
            this.dtItemHangHoa = dtItemHangHoa;
        }

        private void FormImport_Load(object sender, EventArgs e)
        {
            try
            {
                // A template that is not yet cloned is copied out, shown in the path box and
                // opened, and loading stops without browsing.
                if (!string.IsNullOrEmpty(TemplateName) && !ExportUtils.IsCloned(TemplateName))
                {
                    string file = ExportUtils.CloneTemplate(TemplateName);

                    txtDuongDan.Text = file;

                    Process.Start(file);

                    return;
                }

                btnBrowse.PerformClick();
            }
            catch (Exception ex)
            {
                Msg.Warning("Lỗi khi import", ex);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var path = Views.OpenExcelFileDialog(true);

            // A cancelled dialog leaves the previous path in the box.
            if (!string.IsNullOrEmpty(path))
            {
                txtDuongDan.Text = path;
            }           

            // File.Exists is false for a null or empty path, so a cancelled dialog only returns
            // focus to Browse.
            if (File.Exists(path))
            {
                XlsxReader excel = new XlsxReader(path);
                cboSheet.DataSource = excel.GetTableSheet();
                cboSheet.SelectFirstItem();

                // With a single sheet there is nothing to choose, so the import runs at once.
                if (cboSheet.DataSource.Rows.Count == 1)
                {
                    btnThucHien.PerformClick();
                }
                else
                {
                    btnThucHien.Focus();
                }
            }
            else
            {
                btnBrowse.Focus();
            }
        }

        private void btnThucHien_Click(object sender, EventArgs e)
        {
            if (cboSheet.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn sheet Excel cần import.");
                return;
            }

            string path = txtDuongDan.Text;
            string sheetName = cboSheet.SelectedValue;

            XlsxReader reader = new XlsxReader(path);
            // The combo index is shifted by one, so the first listed sheet is read as sheet 1.
            reader.Read(cboSheet.SelectedIndex + 1);

            if (OnReader != null)
            {
                OnReader(reader);
            }
            else
            {
                try
                {
                    if (g != null)
                        g.Redraw = false;

                    DataTable table = reader.Sheet.ToDataTable(0);

                    // The unit list (Code, Name) used below to turn a unit code into its display
                    // name.
                    DataTable table2 = DanhMucs.GetCodeName_DVT();

                    string dsMaHangKhongTL = "";

                    // The target table's columns. They are passed to CopyRow and checked below to
                    // decide which price column to read.
                    var columns = DataUtil.GetColumns(dtItem);

                    if (this.dtItemHangHoa == null)
                    {
                        this.dtItemHangHoa = SyncHangHoa.Self.LoadAll();
                    }

                    // Rows with neither code are collected first and removed afterwards, because
                    // removing from table.Rows inside the foreach would break the enumeration.
                    List<DataRow> removeRows = new List<DataRow>();

                    foreach (DataRow r in table.Rows)
                    {
                        if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaHang, r)) && string.IsNullOrEmpty(CoreCols.GetString(Cols.MaBienThe, r)))
                        {
                            removeRows.Add(r);
                        }
                    }

                    foreach (DataRow r in removeRows)
                    {
                        table.Rows.Remove(r);
                    }

                    foreach (DataRow dr in table.Rows)
                    {
                        // Codes are trimmed and upper-cased, so " ab1 " becomes "AB1", and that
                        // form is what gets written back into the row.
                        string maHang = CoreCols.GetString(Cols.MaHang, dr).Trim().ToUpper();

                        if (string.IsNullOrEmpty(maHang))
                        {
                            maHang = CoreCols.GetString(Cols.MaBienThe, dr).Trim().ToUpper();
                        }

                        string dvt = CoreCols.GetString(Cols.MaDVT, dr).Trim().ToUpper();

                        if (string.IsNullOrEmpty(dvt))
                        {
                            dvt = CoreCols.GetString(Cols.TenDVT, dr).Trim().ToUpper();
                        }

                        DataRow row = null;

                        // Single quotes are doubled so that a code like A'B stays one string
                        // literal inside the DataTable.Select filter.
                        string maHangFilter = maHang.Replace("'", "''");

                        // Without a unit, the first item whose MaHang or MaHang2 equals the code
                        // is used, and its DVT becomes the unit. With a unit, the item must also
                        // match on DVT or TenDVT.
                        if (string.IsNullOrEmpty(dvt))
                        {
                            DataRow[] rows = dtItemHangHoa.Select("MaHang = '" + maHangFilter + "' or MaHang2 = '" + maHangFilter + "'");
                            row = rows.Length > 0 ? rows[0] : null;

                            if (string.IsNullOrEmpty(dvt) && row != null)
                            {
                                dvt = CoreCols.GetString(Cols.DVT, row);
                            }
                        }
                        else
                        {
                            string dvtFilter = dvt.Replace("'", "''");
                            DataRow[] rows = dtItemHangHoa.Select("(MaHang = '" + maHangFilter + "' or MaHang2 = '" + maHangFilter + "' ) and (DVT = '" + dvtFilter + "' or TenDVT = '" + dvtFilter + "')");
                            row = rows.Length > 0 ? rows[0] : null;
                        }

                        // Unmatched codes are gathered, for example "X1 , X2 , ", and reported
                        // once after the loop. The row itself is skipped.
                        if (row == null)
                        {
                            dsMaHangKhongTL += (maHang + " , ");

                            continue;
                        }

                        DataRow newRow = dtItem.NewRow();

                        DataUtil.CopyRow(dr, newRow, columns);

                        CoreCols.SetValue(Cols.ID1, newRow, this.ID1);

                        string maHang2 = CoreCols.GetString(Cols.MaHang2, row);

                        CoreCols.SetValue(Cols.MaHang, newRow, maHang);
                        CoreCols.SetValue(Cols.MaHang2, newRow, maHang2);
                        // MaBienThe is set to the same code as MaHang, even when the sheet gave it
                        // a different value.
                        CoreCols.SetValue(Cols.MaBienThe, newRow, maHang);

                        if (string.IsNullOrEmpty(CoreCols.GetString(Cols.TenHang, dr)))
                        {
                            CoreCols.SetValue(Cols.TenHang, newRow, CoreCols.GetString("TenHang_V", row));
                        }

                        double price = 0;

                        // Which price is read depends on the target table's columns, but the value
                        // comes from the sheet row. It is then copied into all three price
                        // columns.
                        if (columns.Contains(Cols.DonGia))
                        {
                            price = CoreCols.GetDouble(Cols.DonGia, dr);
                        }
                        else if (columns.Contains(Cols.GiaBan))
                        {
                            price = CoreCols.GetDouble(Cols.GiaBan, dr);
                        }
                        else if (columns.Contains(Cols.GiaVon))
                        {
                            price = CoreCols.GetDouble(Cols.GiaVon, dr);
                        }

                        CoreCols.SetValue(Cols.DonGia, newRow, price);
                        CoreCols.SetValue(Cols.GiaBan, newRow, price);
                        CoreCols.SetValue(Cols.GiaVon, newRow, price);

                        CoreCols.SetValue(Cols.MaDVT, newRow, dvt);

                        string dvt_v = dvt;
                        // Looks up the unit code in the unit list. For example, a code U1 with no
                        // matching entry is stored unchanged in DVT and TenDVT.
                        DataRow rowDM = DataUtil.SelectOne(table2, "Code='" + dvt.Replace("'", "''") + "'");

                        if (rowDM != null)
                        {
                            dvt_v = CoreCols.GetString("Name", rowDM);
                        }

                        CoreCols.SetValue(Cols.DVT, newRow, dvt_v);
                        CoreCols.SetValue(Cols.TenDVT, newRow, dvt_v);

                        CoreCols.SetValue("STTien", newRow, 0);

                        CoreCols.SetValue(Cols.Huy, newRow, 0);

                        // Sheet values take precedence; an empty or zero field here falls back to
                        // the matched item's value.
                        if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, newRow)))
                        {
                            CoreCols.SetValue(Cols.MaKho, newRow, CoreCols.GetString("WarehouseID", row));
                        }

                        if (StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaDVTCW, newRow)))
                        {
                            CoreCols.SetValue( Cols.MaDVTCW, newRow, CoreCols.GetString("MaDVTCW", row));
                        }

                        if (CoreCols.GetDouble(Cols.HSQDCW, newRow) == 0)
                        {
                            CoreCols.SetValue(Cols.HSQDCW, newRow, CoreCols.GetDouble("HSQDCW", row));
                        }

                        // The formula is evaluated only after the fields above are filled, so any
                        // of them it reads already hold their final values.
                        string congThuc = CoreCols.GetString(Cols.CongThuc, newRow);
                        if (string.IsNullOrEmpty(congThuc))
                        {
                            congThuc = CoreCols.GetString(Cols.CongThuc, row);
                            CoreCols.SetValue(Cols.CongThuc, newRow, congThuc);
                        }

                        if (!string.IsNullOrEmpty(congThuc))
                        {
                            CoreCols.SetValue(Cols.SoLuong, newRow, PosExp.Evaluate(congThuc, newRow));
                        }

                        double tienHang = CoreCols.GetDouble("TienHang", newRow);
                        double thanhTien = CoreCols.GetDouble("ThanhTien", newRow);

                        // The totals are computed after SoLuong and the prices are set, because
                        // the expressions read newRow. A nonzero value from the sheet is kept.
                        if (tienHang == 0)
                        {
                            tienHang = (double)PosExp.Evaluate(PosExp.ExpTienHangAp(false), newRow);

                            CoreCols.SetValue("TienHang", newRow, tienHang);
                        }

                        if (thanhTien == 0)
                        {
                            thanhTien = (double)PosExp.Evaluate(PosExp.ExpThanhTien, newRow);

                            CoreCols.SetValue("ThanhTien", newRow, thanhTien);
                        }

                        dtItem.Rows.Add(newRow);
                    }

                    // The question dialog only shows the list; its answer is not checked, and the
                    // matched rows stay added.
                    if (!string.IsNullOrEmpty(dsMaHangKhongTL))
                    {
                        Msg.Question("Vui lòng kiểm tra lại Mã hàng & DVT & MaKho cho những Mã hàng sau: " + dsMaHangKhongTL);
                    }
                }
                finally
                {
                    // Drawing is restored even when matching throws. The exception still
                    // propagates, so OnAfterClose and Close are then skipped.
                    if (g != null)
                        g.Redraw = true;
                }
            }

            // Reached on both the OnReader path and the built-in path.
            OnAfterClose();

            Close();
        }

        /// <summary>
        /// Choosing a sheet moves focus to the import button, so Enter starts the import.
        /// </summary>
        private void cboSheet_aaItemSelected(object sender, EventArgs e)
        {
            btnThucHien.Focus(); 
        }

        private void btnViewTemplateFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(TemplateName))
                {
                    return;
                }

                // Clones the template again on every click before opening it. Any failure here
                // shows one warning without details.
                string file = ExportUtils.CloneTemplate(TemplateName);

                Process.Start(file);
            }
            catch
            {
                Msg.Warning("Không mở được file excel mẫu");
            }
        }
    }
}
