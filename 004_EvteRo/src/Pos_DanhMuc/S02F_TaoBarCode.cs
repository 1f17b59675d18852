/*
 * Builds a list of goods in dtItem, shows it in grid g with an editable SoDong count per row, and
 * turns that list into the data behind a FastReport barcode template for preview and printing.
 * Rows come from the stored procedure S02S_GetListHangHoaInBarCode through FetchData and BindData,
 * from the goods combo through btnF3_Click, or from a spreadsheet import. Adding a row, editing
 * SoDong, double-clicking the grid and finishing an import all refresh the preview. PrepareData
 * repeats each row SoDong times into a table named "InBarCode", which both the preview and the
 * print path register with the report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Forms;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Module.Reports;
using PrineVo.Reports;
using static PrineVo.Views;
using ValvaTix;
using Sydara.PosDanhMuc;
using OfficeOpenXml;
using FontAwesome.Sharp;



namespace EvteRo.Pos_DanhMuc
{
    [MenuForm("lblS011_2InBarCode")]
    public partial class S02F_TaoBarCode : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Table bound to g. BindData swaps in a new table, while clear, import and add change this
        /// one in place. Handlers that call Select or Clone on it rely on the FilterData call in
        /// Load having set it.
        /// </summary>
        private DataTable dtItem;


        public S02F_TaoBarCode()
        {
            InitializeComponent();
            // Hooked here instead of in the designer so that a committed SoDong edit refreshes the
            // preview through g_AfterEdit.
            g.AfterEdit += g_AfterEdit;
        }
        private void S02F_TaoBarCode_Load(object sender, EventArgs e)
        {
            txtSearch.Visible = true;
            cboHangHoa.AddStore("S02S_GetListHangHoaInBarCode");
            cboHangHoa.AddParams("MaHang", SqlDbType.NVarChar, "");
            cboHangHoa.AddParams("NhomHang", SqlDbType.NVarChar, "");
            // Given the combo itself, the list follows the price list chosen later in cboMaBG.
            cboHangHoa.AddParams("MaBG", SqlDbType.NVarChar, cboMaBG);
            // The combo calls the procedure with Type 0, while FetchData calls it with Type 1, so
            // the same procedure serves both the combo list and the grid list.
            cboHangHoa.AddParams("Type", SqlDbType.Int, 0);
            cboHangHoa.aaInsertRowNull = true;
            cboNhomHang.aaInsertRowNull = true;
            cboNhomHang.LookupKey = typeof(LookupNhomHang);
            cboMaBG.aaInsertRowNull = true;
            cboMaBG.LookupKey = typeof(LookupBangGiaImport);
            // The first load passes the literal "na" as the goods code, while select-all passes
            // empty strings for every filter.
            FilterData("na", cboNhomHang.SelectedValue, cboMaBG.SelectedValue);
        }

        /// <summary>
        /// Adds the combo's selected item to dtItem unless a row with the same MaHang exists. It
        /// then opens the SoDong cell of the last grid row for editing and refreshes the preview.
        /// Doubling single quotes keeps the Select filter valid for codes that contain an
        /// apostrophe. A null selection gives the filter MaHang=''.
        /// </summary>
        private void btnF3_Click(object sender, EventArgs e)
        {
            // them vao g
            // kiem tra xem co ton tai trong dtItem chua, neu chua co thi them vao
            string filter = "MaHang='" + cboHangHoa.SelectedValue?.Replace("'", "''") + "'";
            // No match means the code is not in the list yet, so a row is added. A duplicate pick
            // adds nothing, but editing still starts on the last row.
            if (dtItem.Select(filter).Length <= 0)
            {
                // chua co => them
                DataRow dr = dtItem.NewRow();
                if (cboHangHoa.SelectedRow is not null)
                {
                    // ItemArray copies values by position, so the combo row's columns must line up
                    // with dtItem's columns.
                    dr.ItemArray = cboHangHoa.SelectedRow.ItemArray;
                };
                dtItem.Rows.Add(dr);
            }
            // nhap so dong 
            int ccol = g.Cols["SoDong"].Index >= 0 ? g.Cols["SoDong"].Index : 0;
            // A row added to dtItem appears last in the grid, so Count - 1 points at it. ccol
            // falls back to column 0 when the SoDong index is negative.
            g.StartEdittingGrid(g.Rows.Count - 1, ccol);
            this.btnPreview.PerformClick();
        }

        private void btnInAn_Click(object sender, EventArgs e)
        {
            // Printing uses the same PrepareData output and report name as the preview, so printed
            // and previewed labels match.
            frmReport.ShowReport(this, PrepareData(), "S02F_TaoBarCode");
        }

        private void btnF6_Click(object sender, EventArgs e)
        {
            FilterData(cboHangHoa.SelectedValue, cboNhomHang.SelectedValue, cboMaBG.SelectedValue);
        }

        /// <summary>
        /// Runs FetchData with every filter empty on a thread-pool thread so the form stays
        /// responsive. The continuation after await runs on the UI thread, where BindData touches
        /// the grid.
        /// </summary>
        private async void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Prevent double-clicks on the button.
            this.btnSelectAll.Enabled = false;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // Move the long-running task to a background thread.
                DataTable resultTable = await Task.Run(() =>
                {
                    // The FetchData method performs the database call.
                    return FetchData("", "", "");
                });

                // Since we are back on the UI thread (after await),
                // we can now safely call the method that updates the UI.
                BindData(resultTable);
            }
            finally
            {
                // Always re-enable controls.
                this.Cursor = Cursors.Default;
                this.btnSelectAll.Enabled = true;
            }
        }

        private void cboHangHoa_aaItemSelected(object sender, EventArgs e)
        {
            // The designer sets this toggle to checked, so picking an item adds it by default.
            if (this.togAutoAddRow.Checked)
            {
                this.btnF3_Click(sender, e);
            }
        }

        // gan cac su kien
        private void g_DoubleClick(object sender, EventArgs e)
        {
            btnPreview.PerformClick();
        }

        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            // Only SoDong edits refresh the preview, because formatgrid leaves every other column
            // read-only.
            if (StringUtils.IsEqual("SoDong", e.ColName))
            {
                btnPreview.PerformClick();
            }
        }

        private void btnF7_Click(object sender, EventArgs e)
        {
            // Import dialog keyed on MaHang. Its callback empties dtItem and refills it with the
            // imported rows that have a non-empty MaHang, keeping dtItem's own schema.
            DorvoTixStepper f = new DorvoTixStepper(g, dtItem)
            {
                FormName = this.Name,
                PreferredPrimaryColumns = ["MaHang"],
                OnSingleTableDone = (tblImport) =>
                {
                    try
                    {
                        g.Redraw = false;
                        dtItem.Clear();
                        foreach (var dr in tblImport.Rows.Cast<DataRow>())
                        {
                            var MaHang = CoreCols.GetString("MaHang", dr);
                            if (String.IsNullOrEmpty(MaHang))
                                continue;
                            // import
                            dtItem.ImportRow(dr);
                        }

                        g.DataSource = dtItem;
                    }
                    finally
                    {
                        // formatgrid turns Redraw back on, so the grid repaints and the preview
                        // refreshes even if the import loop throws.
                        formatgrid();
                        btnPreview.PerformClick();
                    }
                    return true;
                }
            };
            MainUI.ShowDialog(f);
        }

        /// <summary>
        /// Reads a sheet from the reader's first cell row. It renames header columns from the
        /// template's display text to field names so that "MaHang" can be read, then refills dtItem
        /// the same way the import dialog does.
        /// </summary>
        private void OnReader(XlsxSheetReader sheetReader)
        {
            try
            {
                ExcelCellAddress a1 = sheetReader.BeginCell();
                DataTable tblSheet = sheetReader.ToDataTable(a1.Row);

                ImportHangHoaTemplate import = new ImportHangHoaTemplate();
                var colDict = import.GetTextColumns();
                foreach (var colName in colDict)
                {
                    // Only headers found in the sheet are renamed. A column without a matching
                    // template entry keeps its header text.
                    if (tblSheet.Columns.Contains(colName.Key))
                    {
                        tblSheet.Columns[colName.Key].ColumnName = colName.Value;
                    }
                }

                g.Redraw = false;
                dtItem.Clear();


                foreach (var dr in tblSheet.Rows.Cast<DataRow>())
                {
                    var MaHang = CoreCols.GetString("MaHang", dr);
                    if (String.IsNullOrEmpty(MaHang))
                        continue;
                    // import
                    dtItem.ImportRow(dr);
                }
                g.DataSource = dtItem;
            }
            finally
            {
                formatgrid();
                btnPreview.PerformClick();
            }

        }

        private void btnF8_Click(object sender, EventArgs e)
        {
            XlsxExporter exporter = new XlsxExporter("DanhSachBarCode.xlsx");
            // The lambda's dtItem is the table the exporter passes in, which hides the field of
            // the same name. The template rows are cloned by that table's row count before the
            // values are written.
            exporter.ExportItems(g, (dtItem, beginRow) =>
            {
                int rows = dtItem.Rows.Count;
                exporter.CloneRows(dtItem, rows, beginRow + 3, beginRow + 1);
            });
            exporter.Save(XlsxPageSize.A4);
        }

        private void FilterData(string mahang = "", string nhomhang = "", string mabg = "")
        {
            // Fetches and binds on the calling thread, so the UI waits for the database call.
            // Select-all instead moves the fetch off the UI thread.
            DataTable tbl = FetchData(mahang, nhomhang, mabg);
            BindData(tbl);
        }

        private DataTable FetchData(string mahang = "", string nhomhang = "", string mabg = "")
        {
            return Db.FetchTable("S02S_GetListHangHoaInBarCode", "@MaHang", SqlDbType.NVarChar, mahang
                            , "@NhomHang", SqlDbType.NVarChar, nhomhang
                            , "@MaBG", SqlDbType.NVarChar, mabg
                            , "@Type", SqlDbType.Int, 1);
        }

        private void BindData(DataTable table)
        {
            g.Redraw = false;
            try
            {
                // Replaces the reference rather than the contents. The previous table is dropped,
                // and later edits go to the new one.
                dtItem = table;
                g.DataSource = dtItem!;
                formatgrid();
            }
            finally
            {
                g.Redraw = true;
            }
        }

        // format grid
        private void formatgrid()
        {
            g.AllowEditing = true;
            // Applies the layout saved under this key, then locks every column except SoDong. The
            // loop starts at Cols.Fixed to skip the fixed header columns.
            g.SetFormatGrid("S02F_TaoBarCode.g");
            // chỉ cho phép sửa số dòng
            for (var i = g.Cols.Fixed; i < g.Cols.Count; i++)
            {
                if (StringUtils.IsEqual("SoDong", g.Cols[i].Name))
                {
                    g.Cols[i].AllowEditing = true;
                    continue;
                }
                g.Cols[i].AllowEditing = false;
            }

            // Callers such as import and clear depend on this line to turn redraw back on after
            // they set it off.
            g.Redraw = true;
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            var report = prvPreviewReport.Report;
            // The template is loaded only when the preview control has no report. Otherwise the
            // existing report is reused, and only the data is registered again.
            if (report is null)
            {
                report = new FastReport.Report();
                prvPreviewReport.Clear();

                var reportItem = ReportUtils.GetReportItem("S02F_TaoBarCode");
                if (reportItem is null)
                {
                    // If the template is missing, the preview is left cleared and nothing is
                    // shown.
                    Msg.Warning("Không tìm thấy mẫu in, vui lòng kiểm tra lại");
                    return;
                }
                // load report template
                report.Load(reportItem.GetReportFile());
            }
            report.Preview = prvPreviewReport;
            report.RegisterData(PrepareData());
            report.Show();
        }

        private DataSet PrepareData()
        {
            // Clone copies dtItem's schema without rows. Each source row is copied SoDong times.
            // For example, SoDong 3 gives rowCount 2 and copies for i = 0, 1, 2, which is three
            // copies. SoDong 0, an empty value or a value ToInt cannot read gives rowCount -1 and
            // no copies.
            DataSet ds = new DataSet();

            // 1. Create the table structure ONCE.
            // Clone an empty version of the source table which has the correct schema.
            DataTable resultTable = dtItem.Clone();
            resultTable.TableName = "InBarCode";
            ds.Tables.Add(resultTable);

            // Case 1: Use the grid's filter
            if (!String.IsNullOrEmpty((g as IGridData).FilterDefinition))
            {
                // With a grid filter active, only visible data rows are taken, in grid order.
                for (int row = (g as IGridData).FirstDataRow; row < g.Rows.Count; row++)
                {
                    if (!(g as IGridData).IsDataRow(row) || g.Rows[row].Visible == false)
                        continue;

                    DataRow? grdRow = g.GetDataRow(row);

                    // Rows the grid cannot map to a DataRow, and rows DataUtil.CanAccess rejects,
                    // are left out.
                    if (grdRow is null || !DataUtil.CanAccess(grdRow))
                        continue;

                    // 3. USE ItemArray for a direct and fast copy of the data values.
                    var rowCount = Fields.ToInt(grdRow["SoDong"], 0) - 1;
                    for (int i = 0; i <= rowCount; i++)
                    {
                        DataRow newRow = resultTable.NewRow();
                        newRow.ItemArray = grdRow.ItemArray; // This is correct and very fast.
                        resultTable.Rows.Add(newRow);
                    }
                }
                return ds;
            }

            // Case 2: Use the grid's entire data source
            else
            {
                DataTable sourceTable = g.Table;

                if (!String.IsNullOrEmpty(txtSearch.Text))
                {
                    // When search text is present, the default view's rows, with its current
                    // filter and sort, replace the full table.
                    sourceTable = sourceTable.DefaultView.ToTable();
                }

                foreach (DataRow dr in sourceTable.Rows)
                {
                    if (!DataUtil.CanAccess(dr))
                        continue;

                    var rowCount = Fields.ToInt(dr["SoDong"], 0) - 1;
                    for (int i = 0; i <= rowCount; i++)
                    {
                        DataRow newRow = resultTable.NewRow();
                        newRow.ItemArray = dr.ItemArray;
                        resultTable.Rows.Add(newRow);
                    }
                }
                return ds;
            }
        }

        private void CboHangHoa_Load(object sender, EventArgs e)
        {

        }

        private void btnDeleteDS_Click(object sender, EventArgs e)
        {
            g.Redraw = false;
            try
            {
                // Clears in place so the schema survives for later additions, Select and Clone.
                dtItem.Clear();
                // Refresh the grid.
                g.DataSource = dtItem;
                formatgrid();
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void btnaddhang_Click(object sender, EventArgs e)
        {
            btnF3_Click(sender, e);
        }

        private void togAutoAddRow_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Removes every row whose MaHang contains '|'. Rows are collected first and removed
        /// afterwards, because removing from Rows during the foreach would break the enumeration.
        /// </summary>
        private void btnXoaMauSize_Click(object sender, EventArgs e)
        {
            g.Redraw = false;
            try
            {
                DataTable tblView = g.Table;
                List<DataRow> drRemove = [];
                foreach (DataRow dr in tblView.Rows)
                {
                    string mhang = CoreCols.GetString("MaHang", dr);
                    // ma hang da vao dtGoc da co dau |
                    if (mhang.Contains("|"))
                    {
                        drRemove.Add(dr);
                    }
                }
                foreach (DataRow dr in drRemove)
                {
                    tblView.Rows.Remove(dr);
                }
                // Rebinds the same table so the grid reflects the removed rows.
                g.DataSource = tblView;
            }
            finally
            {
                g.Redraw = true;
            }
        }
    }
}
