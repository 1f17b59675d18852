/*
 * Imports recipe quantities from a chosen sheet of an .xls workbook and saves them to
 * S06T_DinhLuong. Browse fills the sheet list from the picked file, then runs the import at once.
 * The import reads from the start row down to the sheet's last row, shows the raw rows in the
 * grid, and copies them into dtItem2. The F4 handler later writes dtItem2 in a transaction, so an
 * import must come before saving.
 */
using PrineVo;
using static PrineVo.Views;
using DorvoTix;

using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


namespace EvteRo.Pos_Kho
{
    public class S06F_ImportDinhLuong : SydaraForm
    {
        private SydaraComboBox cboSheet;
        private Button btnImportDuLieu;
        private Button btnBrowse;
        private SydaraNumber txtDocTuViTri;
        private SydaraNumber txtDuongDan;
        private FlatGrid g;
        private System.ComponentModel.IContainer components;
        private Button btnLayMauIp;
        /// <summary>
        /// Empty table shown at load so the grid has the stored query's columns before any file is
        /// chosen.
        /// </summary>
        DataTable dtItem;
        /// <summary>
        /// Rows mapped from the last import; only this table is saved by F4.
        /// </summary>
        DataTable dtItem2;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S06F_ImportDinhLuong));
            cboSheet = new PrineVo.SydaraComboBox();
            btnImportDuLieu = new System.Windows.Forms.Button();
            btnBrowse = new System.Windows.Forms.Button();
            txtDocTuViTri = new PrineVo.SydaraNumber();
            txtDuongDan = new PrineVo.SydaraNumber();
            g = new PrineVo.FlatGrid();
            btnLayMauIp = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // cboSheet
            // 
            cboSheet.aaCodeWidth = 100;
            cboSheet.aaLabel = "Chọn Sheet import";
            cboSheet.aaLabelWidth = 130;
            cboSheet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboSheet.DisableEdit = false;
            cboSheet.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            cboSheet.Label = "Chọn Sheet import";
            cboSheet.Location = new System.Drawing.Point(14, 76);
            cboSheet.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            cboSheet.Name = "cboSheet";
            cboSheet.Size = new System.Drawing.Size(475, 25);
            cboSheet.TabIndex = 72;
            // 
            // btnImportDuLieu
            // 
            btnImportDuLieu.Location = new System.Drawing.Point(487, 97);
            btnImportDuLieu.Name = "btnImportDuLieu";
            btnImportDuLieu.Size = new System.Drawing.Size(97, 27);
            btnImportDuLieu.TabIndex = 75;
            btnImportDuLieu.Text = "Import dữ liệu";
            btnImportDuLieu.UseVisualStyleBackColor = true;
            btnImportDuLieu.Click += new System.EventHandler(btnImportDuLieu_Click);
            // 
            // btnBrowse
            // 
            btnBrowse.Location = new System.Drawing.Point(487, 52);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(59, 25);
            btnBrowse.TabIndex = 71;
            btnBrowse.Text = "Browse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
            // 
            // txtDocTuViTri
            // 
            txtDocTuViTri.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtDocTuViTri.aaLabelWidth = 130;
            txtDocTuViTri.AllowEdit = true;
            txtDocTuViTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtDocTuViTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtDocTuViTri.BackColor = System.Drawing.Color.White;
            txtDocTuViTri.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            txtDocTuViTri.Label = "Đọc từ vị trí";
            txtDocTuViTri.Location = new System.Drawing.Point(15, 99);
            txtDocTuViTri.Name = "txtDocTuViTri";
            txtDocTuViTri.AllowEdit = true;
            txtDocTuViTri.Size = new System.Drawing.Size(473, 24);
            txtDocTuViTri.TabIndex = 73;
            // 
            // txtDuongDan
            // 
            txtDuongDan.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtDuongDan.aaLabelWidth = 130;
            txtDuongDan.AllowEdit = false;
            txtDuongDan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtDuongDan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtDuongDan.BackColor = System.Drawing.Color.White;
            txtDuongDan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            txtDuongDan.Label = "Đường dẫn file Excel";
            txtDuongDan.Location = new System.Drawing.Point(15, 53);
            txtDuongDan.Name = "txtDuongDan";
            txtDuongDan.AllowEdit = true;
            txtDuongDan.Size = new System.Drawing.Size(473, 24);
            txtDuongDan.TabIndex = 70;
            // 
            // g
            // 
            g.AllowEditing = false;
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.Location = new System.Drawing.Point(3, 128);
            g.Name = "g";
            g.Size = new System.Drawing.Size(812, 346);
            g.TabIndex = 76;
            // 
            // btnLayMauIp
            // 
            btnLayMauIp.Location = new System.Drawing.Point(577, 52);
            btnLayMauIp.Name = "btnLayMauIp";
            btnLayMauIp.Size = new System.Drawing.Size(203, 25);
            btnLayMauIp.TabIndex = 71;
            btnLayMauIp.Text = "Xem file excel mẫu";
            btnLayMauIp.UseVisualStyleBackColor = true;
            btnLayMauIp.Click += new System.EventHandler(btnLayMauIp_Click);
            // 
            // S06F_ImportDinhLuong
            // 
            ClientSize = new System.Drawing.Size(818, 476);
            Controls.Add(g);
            Controls.Add(cboSheet);
            Controls.Add(btnImportDuLieu);
            Controls.Add(btnLayMauIp);
            Controls.Add(btnBrowse);
            Controls.Add(txtDocTuViTri);
            Controls.Add(txtDuongDan);
            Name = "S06F_ImportDinhLuong";
            Text = "IMPORT ĐỊNH LƯỢNG";
            Load += new System.EventHandler(S06F_ImportDinhLuong_Load);
            Controls.SetChildIndex(txtDuongDan, 0);
            Controls.SetChildIndex(txtDocTuViTri, 0);
            Controls.SetChildIndex(btnBrowse, 0);
            Controls.SetChildIndex(btnLayMauIp, 0);
            Controls.SetChildIndex(btnImportDuLieu, 0);
            Controls.SetChildIndex(cboSheet, 0);
            Controls.SetChildIndex(g, 0);
            ResumeLayout(false);

        }

        public S06F_ImportDinhLuong()
        {
            InitializeComponent();
            dtItem = new DataTable();
        }


        void GetData()
        {
            // The query is used only for its column layout; clearing the rows leaves an empty but
            // correctly shaped grid.
            dtItem = Db.FetchTable("S06S_GetListDinhLuongImport");
            dtItem.Rows.Clear();
            g.Redraw = false;
            try
            {
                g.DataSource = dtItem;
            }
            finally
            {
                // Restored in finally so the grid repaints even if binding throws.
                g.Redraw = true;
            }
        }


        private void S06F_ImportDinhLuong_Load(object sender, EventArgs e)
        {
            // Default first Excel row to read; the import appends the sheet's last row to it.
            txtDocTuViTri.Text = "14";
            GetData();
            cboSheet.SelectedValue = "DINHLUONG$";

        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var openfile = new OpenFileDialog();
            openfile.Filter = "File Excel Excel|*.xls";
            openfile.DefaultExt = "xls";
            openfile.RestoreDirectory = true;
            if (openfile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtDuongDan.Text = openfile.FileName;
            }
            // If the dialog is cancelled but an earlier path is still set, the sheet list is
            // reloaded from that path.
            if (txtDuongDan.Text.Trim().Length == 0)
            {

            }
            else
            {
                cboSheet.DataSource = ExcelParser.GetDSSheetExcel(txtDuongDan.Text).Tables[0];
                cboSheet.SelectFirstItem();
                // The handler ignores its arguments, so nulls are passed.
                btnImportDuLieu_Click(null, null);
            }
        }



        private void btnImportDuLieu_Click(object sender, EventArgs e)
        {
            if (cboSheet.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn sheet Excel cần import.");
                return;
            }
            if (txtDocTuViTri.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn vùng excel cần import.");
                return;
            }
            var fileName = txtDuongDan.Text;
            var sheetName = cboSheet.SelectedValue;
            var lastRow = ExcelParser.GetLastRow(fileName, sheetName);
            // A start of 14 and a last row of 120 give the range "14:120".
            var rngStr = txtDocTuViTri.Text + ":" + lastRow.ToString();
            var ds = ExcelParser.GetSheetData(fileName, sheetName, rngStr);

            var dt = ds.Tables[0];
            dt.TableName = "TableImport";
            g.Redraw = false;
            try
            {
                g.DataSource = dt;
            }
            finally
            {
                g.Redraw = true;
            }

            // Fetched anew on each import, so rows from earlier imports are not carried into the
            // save.
            dtItem2 = Db.FetchTable("S06S_GetListDinhLuongImport");
            foreach (DataRow r in dt.Rows)
            {
                DataRow newRow = dtItem2.NewRow();
                // Excel headers map onto database columns by name; a missing header makes the
                // DataRow indexer throw.
                newRow["MaMon"] = r["MaHang"];
                newRow["DVTMon"] = r["DVTHH"];
                newRow["MaNVL"] = r["MaNVL"];
                newRow["DVTNVL"] = r["DVTNVL"];
                newRow["NgayBD"] = r["NgayBatDau"];
                newRow["NgayKT"] = r["NgayKetThuc"];
                newRow["MaKho"] = r["MaKho"];
                newRow["DinhLuong"] = r["DinhLuong"];
                dtItem2.Rows.Add(newRow);
            }
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            // Errors go to the save-error message, success to the save-OK message.
            Db.ExecTran(db =>
            {
                db.UpdateTable("Select * from S06T_DinhLuong", dtItem2);
            }, ex => Msg.SaveError(ex), () => Msg.SaveOk());
        }

        private void btnLayMauIp_Click(object sender, EventArgs e)
        {
            try
            {
                var path = Path.Combine(TypeLoader.AppPath, "MauImportExcel", "TemplateImportDinhLuong.xls");
                // Opens the template with the program associated with .xls files; any failure
                // shows the warning instead.
                Process.Start(path);
            }
            catch
            {
                Msg.Warning("Không mở được file mẫu có thể bạn chưa cài excel");
            }
        }
    }
}
