/*
 * Imports quantity rows from an Excel sheet and saves them to the S06T_DinhLuong table. On load,
 * the grid is bound to the empty shape that S06S_GetListDinhLuongImport returns. Picking a .xls
 * file fills the sheet list and runs the import at once. Importing reads the chosen sheet from the
 * start row to its last row, shows the raw rows in the grid and copies them, column by column,
 * into dtItem2. F4 then saves dtItem2 in one transaction, so an import must run before saving.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using DorvoTix;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_Kho
{
    public class S06F_ImportDinhLuong : SydaraForm
    {
        private SydaraComboBox cboSheet;
        private Button btnImportDuLieu;
        private Button btnBrowse;
        private SydaraNumber txtDocTuViTri;
        private SydaraNumber txtDuongDan;
        private AdaGrid g;
        private IContainer components;
        private Button btnLayMauIp;
        /// <summary>
        /// Grid source shown on load; it keeps only the column layout, because GetData clears its
        /// rows.
        /// </summary>
        private DataTable dtItem;
        /// <summary>
        /// Staged rows that F4 saves; only btnImportDuLieu_Click sets this, and each import
        /// replaces it.
        /// </summary>
        private DataTable dtItem2;

        public S06F_ImportDinhLuong()
        {
            this.InitializeComponent();
            this.dtItem = new DataTable();
        }

        private void GetData()
        {
            this.dtItem = Db.FetchTable("S06S_GetListDinhLuongImport", Array.Empty<object>());
            // Rows are dropped so the grid starts with just the columns of the stored procedure's
            // result.
            this.dtItem.Rows.Clear();
            this.g.Redraw = false;
            this.g.DataSource = this.dtItem;
            this.g.Redraw = true;
        }

        private void S06F_ImportDinhLuong_Load(object sender, EventArgs e)
        {
            // Default first row to read; it becomes the left side of the range built in the
            // import.
            this.txtDocTuViTri.Text = "14";
            this.GetData();
            this.cboSheet.SelectedValue = "DINHLUONG$";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "File Excel Excel|*.xls",
                DefaultExt = "xls",
                RestoreDirectory = true
            };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.txtDuongDan.Text = openFileDialog.FileName;
            }
            // This check runs even when the dialog is cancelled, so a path kept from an earlier
            // pick still reloads the sheet list and imports again.
            bool flag = this.txtDuongDan.Text.Trim().Length == 0;
            if (!flag)
            {
                this.cboSheet.DataSource =
                    ExcelParser.GetDSSheetExcel(this.txtDuongDan.Text).Tables[0];
                this.cboSheet.SelectFirstItem();
                // The handler does not use sender or e, so null is passed for both.
                this.btnImportDuLieu_Click(null, null);
            }
        }

        private void btnImportDuLieu_Click(object sender, EventArgs e)
        {
            bool isEmpty = this.cboSheet.IsEmpty;
            if (isEmpty)
            {
                Msg.Warning("Bạn chưa chọn sheet Excel cần import.");
            }
            else
            {
                bool isEmpty2 = this.txtDocTuViTri.IsEmpty;
                if (isEmpty2)
                {
                    Msg.Warning("Bạn chưa chọn vùng excel cần import.");
                }
                else
                {
                    string text = this.txtDuongDan.Text;
                    string selectedValue = this.cboSheet.SelectedValue;
                    int lastRow = ExcelParser.GetLastRow(text, selectedValue);
                    // The range is "start:last"; for example, start 14 and last row 50 give
                    // "14:50".
                    string txtRange = this.txtDocTuViTri.Text + ":" + lastRow;
                    DataSet sheetData = ExcelParser.GetSheetData(text, selectedValue, txtRange);
                    DataTable dataTable = sheetData.Tables[0];
                    dataTable.TableName = "TableImport";
                    this.g.Redraw = false;
                    // The grid shows the raw Excel columns (MaHang, DVTHH and so on), not the
                    // renamed columns staged below.
                    this.g.DataSource = dataTable;
                    this.g.Redraw = true;
                    this.dtItem2 = Db.FetchTable("S06S_GetListDinhLuongImport", Array.Empty<object>());
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        // Each Excel column is copied into a differently named table column; a
                        // sheet lacking any listed column makes the DataRow indexer throw.
                        DataRow dataRow2 = this.dtItem2.NewRow();
                        dataRow2["MaMon"] = dataRow["MaHang"];
                        dataRow2["DVTMon"] = dataRow["DVTHH"];
                        dataRow2["MaNVL"] = dataRow["MaNVL"];
                        dataRow2["DVTNVL"] = dataRow["DVTNVL"];
                        dataRow2["NgayBD"] = dataRow["NgayBatDau"];
                        dataRow2["NgayKT"] = dataRow["NgayKetThuc"];
                        dataRow2["MaKho"] = dataRow["MaKho"];
                        dataRow2["DinhLuong"] = dataRow["DinhLuong"];
                        this.dtItem2.Rows.Add(dataRow2);
                    }
                }
            }
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            Db.ExecTran(delegate (DbExecutor db)
            {
                // Saves dtItem2 against S06T_DinhLuong inside the transaction; if this throws, the
                // error goes to SaveError, otherwise SaveOk runs.
                db.UpdateTable("Select * from S06T_DinhLuong", this.dtItem2, Array.Empty<object>());
            }, delegate (Exception ex)
            {
                Msg.SaveError(ex);
            }, delegate ()
            {
                Msg.SaveOk();
            });
        }

        private void btnLayMauIp_Click(object sender, EventArgs e)
        {
            try
            {
                var path =
                    System.IO.Path.Combine(
                        PrineVo.TypeLoader.AppPath,
                        "MauImportExcel",
                        "TemplateImportDinhLuong.xls");

                // Opens the template with whatever program the shell links to .xls; any failure,
                // such as a missing file, shows the warning.
                System.Diagnostics.Process.Start(path);
            }
            catch
            {
                Msg.Warning("Không mở được file mẫu có thể bạn chưa cài excel");
            }
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S06F_ImportDinhLuong));
            this.cboSheet = new SydaraComboBox();
            this.btnImportDuLieu = new Button();
            this.btnBrowse = new Button();
            this.txtDocTuViTri = new SydaraNumber();
            this.txtDuongDan = new SydaraNumber();
            this.g = new AdaGrid();
            this.btnLayMauIp = new Button();
            ((ISupportInitialize)this.g).BeginInit();
            this.SuspendLayout();
            // 
            // cboSheet
            // 
            this.cboSheet.aaCodeWidth = 100;
            this.cboSheet.aaLabel = "Chọn Sheet import";
            this.cboSheet.aaLabelWidth = 130;
            this.cboSheet.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboSheet.DisableEdit = false;
            this.cboSheet.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.cboSheet.Label = "Chọn Sheet import";
            this.cboSheet.Location = new Point(14, 76);
            this.cboSheet.Margin = new Padding(5, 5, 7, 5);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new Size(475, 25);
            this.cboSheet.TabIndex = 72;
            // 
            // btnImportDuLieu
            // 
            this.btnImportDuLieu.Location = new Point(487, 97);
            this.btnImportDuLieu.Name = "btnImportDuLieu";
            this.btnImportDuLieu.Size = new Size(97, 27);
            this.btnImportDuLieu.TabIndex = 75;
            this.btnImportDuLieu.Text = "Import dữ liệu";
            this.btnImportDuLieu.UseVisualStyleBackColor = true;
            this.btnImportDuLieu.Click += new EventHandler(this.btnImportDuLieu_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(487, 52);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(59, 25);
            this.btnBrowse.TabIndex = 71;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // txtDocTuViTri
            // 
            this.txtDocTuViTri.aaForeColor = SystemColors.WindowText;
            this.txtDocTuViTri.aaLabelWidth = 130;
            this.txtDocTuViTri.AllowEdit = true;
            this.txtDocTuViTri.aaTextAlign = HorizontalAlignment.Left;
            this.txtDocTuViTri.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDocTuViTri.BackColor = Color.White;
            this.txtDocTuViTri.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtDocTuViTri.Label = "Đọc từ vị trí";
            this.txtDocTuViTri.Location = new Point(15, 99);
            this.txtDocTuViTri.Name = "txtDocTuViTri";
            this.txtDocTuViTri.AllowEdit = true;
            this.txtDocTuViTri.Size = new Size(473, 24);
            this.txtDocTuViTri.TabIndex = 73;
            // 
            // txtDuongDan
            // 
            this.txtDuongDan.aaForeColor = SystemColors.WindowText;
            this.txtDuongDan.aaLabelWidth = 130;
            this.txtDuongDan.AllowEdit = false;
            this.txtDuongDan.aaTextAlign = HorizontalAlignment.Left;
            this.txtDuongDan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDuongDan.BackColor = Color.White;
            this.txtDuongDan.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtDuongDan.Label = "Đường dẫn file Excel";
            this.txtDuongDan.Location = new Point(15, 53);
            this.txtDuongDan.Name = "txtDuongDan";
            this.txtDuongDan.AllowEdit = true;
            this.txtDuongDan.Size = new Size(473, 24);
            this.txtDuongDan.TabIndex = 70;
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang,MaKho";
            this.g.AllowDelete = true;
            this.g.AllowEditing = false;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = AllowSortingEnum.None;
            this.g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.g.AutoClipboard = true;
            this.g.BackColor = Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = (DragModeEnum)2;
            this.g.DrawMode = DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new Font("Arial", 10f);
            this.g.ForeColor = Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
            this.g.KeyActionTab = KeyActionEnum.MoveAcross;
            this.g.Location = new Point(3, 128);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = (ScrollFlags)10;
            this.g.SelectionMode = SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = (FilterIconVisibility)1;
            this.g.ShowSortPosition = (ShowSortPositionEnum)2;
            this.g.Size = new Size(812, 346);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 76;
            // 
            // btnLayMauIp
            // 
            this.btnLayMauIp.Location = new Point(577, 52);
            this.btnLayMauIp.Name = "btnLayMauIp";
            this.btnLayMauIp.Size = new Size(203, 25);
            this.btnLayMauIp.TabIndex = 71;
            this.btnLayMauIp.Text = "Xem file excel mẫu";
            this.btnLayMauIp.UseVisualStyleBackColor = true;
            this.btnLayMauIp.Click += new EventHandler(this.btnLayMauIp_Click);
            // 
            // S06F_ImportDinhLuong
            // 
            this.ClientSize = new Size(818, 476);
            this.Controls.Add(this.g);
            this.Controls.Add(this.cboSheet);
            this.Controls.Add(this.btnImportDuLieu);
            this.Controls.Add(this.btnLayMauIp);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtDocTuViTri);
            this.Controls.Add(this.txtDuongDan);
            this.Name = "S06F_ImportDinhLuong";
            this.Text = "IMPORT ĐỊNH LƯỢNG";
            this.Load += new EventHandler(this.S06F_ImportDinhLuong_Load);
            this.Controls.SetChildIndex(this.txtDuongDan, 0);
            this.Controls.SetChildIndex(this.txtDocTuViTri, 0);
            this.Controls.SetChildIndex(this.btnBrowse, 0);
            this.Controls.SetChildIndex(this.btnLayMauIp, 0);
            this.Controls.SetChildIndex(this.btnImportDuLieu, 0);
            this.Controls.SetChildIndex(this.cboSheet, 0);
            this.Controls.SetChildIndex(this.g, 0);
            ((ISupportInitialize)this.g).EndInit();
            this.ResumeLayout(false);
        }
    }
}
