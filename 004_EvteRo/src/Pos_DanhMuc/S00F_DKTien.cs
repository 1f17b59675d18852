/*
 * A form for keeping yearly money balances, one per payment form. It loads all records through a
 * stored procedure into dtInfo and shows them in grid g. drInfo is the row the input controls read
 * from and write to: either a blank row added to dtInfo for a new entry, or the existing row
 * picked from the grid for an edit. Saving copies the control values into drInfo, drops any other
 * pending added rows, and pushes dtInfo's changes to S00T_DKTien inside Db.ExecTran. It then
 * reloads the data and appends a fresh blank row. Deleting runs a direct delete by ID and then
 * returns the form to new-entry mode.
 */
using PrineVo;
using WelteRex;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using EvteRo.Lookup.Handlers;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_DKTien : SydaraForm
    {
        #region ---- Khai báo các biến chung ----
        private Label Label2;
        private SydaraComboBox cboMaHTTToan;
        private SydaraTextBox txtMota;
        private SydaraNumber txtGiaTri;
        private DateEditor dtpNgayNhap;
        private AdaGrid g;
        private SydaraNumber txtID;
        private SydaraNumber txtDKL_Nam;
        private SydaraNumber txtNam;
        protected FontAwesome.Sharp.NormalButton btnF5;
        protected FontAwesome.Sharp.NormalButton btnF2;
        protected FontAwesome.Sharp.NormalButton btnF3;

        DataTable dtInfo;       // dữ liệu đọc từ các store load tất cả danh mục
        DataRow drInfo;         // dữ liệu chi tiết 1 record trong dtInfo
        /// <summary>
        /// Grid row last chosen for edit or delete, or -1 before any choice; FormatGrid uses it to
        /// restore the selection after each reload.
        /// </summary>
        private int rowIndex;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Dùng dể clean up những code của VS designer
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_DKTien));
            this.Label2 = new System.Windows.Forms.Label();
            this.txtID = new PrineVo.SydaraNumber();
            this.cboMaHTTToan = new PrineVo.SydaraComboBox();
            this.txtMota = new PrineVo.SydaraTextBox();
            this.txtGiaTri = new PrineVo.SydaraNumber();
            this.dtpNgayNhap = new PrineVo.DateEditor();
            this.g = new PrineVo.AdaGrid();
            this.txtDKL_Nam = new PrineVo.SydaraNumber();
            this.txtNam = new PrineVo.SydaraNumber();
            this.btnF5 = new FontAwesome.Sharp.NormalButton();
            this.btnF2 = new FontAwesome.Sharp.NormalButton();
            this.btnF3 = new FontAwesome.Sharp.NormalButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            //
            // Label2
            //
            this.Label2.AutoSize = true;
            this.Label2.ForeColor = System.Drawing.Color.Red;
            this.Label2.Location = new System.Drawing.Point(493, 144);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(23, 13);
            this.Label2.TabIndex = 16;
            this.Label2.Tag = "s,l";
            this.Label2.Text = "( * )";
            //
            // txtID
            //
            this.txtID.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtID.AllowEdit = true;
            this.txtID.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID.BackColor = System.Drawing.Color.White;
            this.txtID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID.Label = "ID";
            this.txtID.Location = new System.Drawing.Point(163, 19);
            this.txtID.Name = "txtID";
            this.txtID.NumValue = ((double)(0));
            this.txtID.Size = new System.Drawing.Size(163, 24);
            this.txtID.TabIndex = 9;
            this.txtID.TabStop = false;
            this.txtID.Tag = "";
            this.txtID.Visible = false;
            //
            // cboMaHTTToan
            //
            this.cboMaHTTToan.aaCodeWidth = 150;
            this.cboMaHTTToan.aaLabel = "Hình thức";
            this.cboMaHTTToan.aaLabelWidth = 100;
            this.cboMaHTTToan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHTTToan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHTTToan.Label = "Hình thức";
            this.cboMaHTTToan.Location = new System.Drawing.Point(9, 139);
            this.cboMaHTTToan.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHTTToan.Name = "cboMaHTTToan";
            this.cboMaHTTToan.Size = new System.Drawing.Size(480, 25);
            this.cboMaHTTToan.TabIndex = 0;
            //
            // txtMota
            //
            this.txtMota.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMota.AllowEdit = true;
            this.txtMota.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMota.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMota.BackColor = System.Drawing.Color.White;
            this.txtMota.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMota.Label = "Mô tả";
            this.txtMota.Location = new System.Drawing.Point(10, 111);
            this.txtMota.Name = "txtMota";
            this.txtMota.Size = new System.Drawing.Size(479, 26);
            this.txtMota.TabIndex = 3;
            this.txtMota.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtMota_aaKeyDown);
            //
            // txtGiaTri
            //
            this.txtGiaTri.aaAllowNull = false;
            this.txtGiaTri.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGiaTri.AllowEdit = true;
            this.txtGiaTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGiaTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGiaTri.BackColor = System.Drawing.Color.White;
            this.txtGiaTri.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtGiaTri.Label = "Số tiền";
            this.txtGiaTri.Location = new System.Drawing.Point(10, 85);
            this.txtGiaTri.Name = "txtGiaTri";
            this.txtGiaTri.NumValue = ((double)(0));
            this.txtGiaTri.Size = new System.Drawing.Size(479, 24);
            this.txtGiaTri.TabIndex = 1;
            //
            // dtpNgayNhap
            //
            this.dtpNgayNhap.aaLabelWidth = 80;
            this.dtpNgayNhap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayNhap.BackColor = System.Drawing.Color.White;
            this.dtpNgayNhap.Label = "Ngày nhập";
            this.dtpNgayNhap.Location = new System.Drawing.Point(191, 59);
            this.dtpNgayNhap.Name = "dtpNgayNhap";
            this.dtpNgayNhap.AllowEdit = true;
            this.dtpNgayNhap.Size = new System.Drawing.Size(222, 24);
            this.dtpNgayNhap.TabIndex = 2;
            this.dtpNgayNhap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            //
            // g
            //
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(3, 172);
            this.g.Name = "g";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.KeepInView;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.g.ShowCellLabels = true;
            this.g.Size = new System.Drawing.Size(800, 302);
            this.g.TabIndex = 12;
            this.g.TabStop = false;
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            //
            // txtDKL_Nam
            //
            this.txtDKL_Nam.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDKL_Nam.aaLabelWidth = 90;
            this.txtDKL_Nam.AllowEdit = true;
            this.txtDKL_Nam.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDKL_Nam.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDKL_Nam.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDKL_Nam.BackColor = System.Drawing.Color.White;
            this.txtDKL_Nam.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDKL_Nam.Label = "Tìm kiếm năm";
            this.txtDKL_Nam.Location = new System.Drawing.Point(601, 140);
            this.txtDKL_Nam.Name = "txtDKL_Nam";
            this.txtDKL_Nam.NumValue = ((double)(0));
            this.txtDKL_Nam.Size = new System.Drawing.Size(193, 24);
            this.txtDKL_Nam.TabIndex = 54;
            this.txtDKL_Nam.TabStop = false;
            this.txtDKL_Nam.Tag = "N";
            this.txtDKL_Nam.Visible = false;
            this.txtDKL_Nam.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtDKL_Nam_aaTextChanged);
            //
            // txtNam
            //
            this.txtNam.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNam.AllowEdit = false;
            this.txtNam.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNam.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNam.BackColor = System.Drawing.Color.White;
            this.txtNam.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtNam.Label = "Năm";
            this.txtNam.Location = new System.Drawing.Point(10, 59);
            this.txtNam.Name = "txtNam";
            this.txtNam.NumValue = ((double)(0));
            this.txtNam.Size = new System.Drawing.Size(175, 24);
            this.txtNam.TabIndex = 103;
            //
            // btnF5
            //
            this.btnF5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF5.Kind = FontAwesome.Sharp.ButtonKind.Delete;
            this.btnF5.Location = new System.Drawing.Point(533, 7);
            this.btnF5.Name = "btnF5";
            this.btnF5.Size = new System.Drawing.Size(59, 36);
            this.btnF5.TabIndex = 1503;
            this.btnF5.Text = "Xóa";
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            //
            // btnF2
            //
            this.btnF2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF2.Kind = FontAwesome.Sharp.ButtonKind.Edit;
            this.btnF2.Location = new System.Drawing.Point(429, 7);
            this.btnF2.Name = "btnF2";
            this.btnF2.Size = new System.Drawing.Size(58, 36);
            this.btnF2.TabIndex = 1502;
            this.btnF2.Text = "Sửa";
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            //
            // btnF3
            //
            this.btnF3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF3.Kind = FontAwesome.Sharp.ButtonKind.Add;
            this.btnF3.Location = new System.Drawing.Point(313, 7);
            this.btnF3.Name = "btnF3";
            this.btnF3.Size = new System.Drawing.Size(69, 36);
            this.btnF3.TabIndex = 1501;
            this.btnF3.Text = "Thêm";
            this.btnF3.Click += new System.EventHandler(this.btnF3_Click);
            //
            // S00F_DKTien
            //
            this.ClientSize = new System.Drawing.Size(807, 476);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.btnF2);
            this.Controls.Add(this.btnF3);
            this.Controls.Add(this.txtNam);
            this.Controls.Add(this.txtDKL_Nam);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.cboMaHTTToan);
            this.Controls.Add(this.txtMota);
            this.Controls.Add(this.txtGiaTri);
            this.Controls.Add(this.dtpNgayNhap);
            this.Controls.Add(this.g);
            this.Name = "S00F_DKTien";
            this.Text = "SỐ DƯ TIỀN";
            this.Load += new System.EventHandler(this.S00F_DKTien_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.dtpNgayNhap, 0);
            this.Controls.SetChildIndex(this.txtGiaTri, 0);
            this.Controls.SetChildIndex(this.txtMota, 0);
            this.Controls.SetChildIndex(this.cboMaHTTToan, 0);
            this.Controls.SetChildIndex(this.Label2, 0);
            this.Controls.SetChildIndex(this.txtID, 0);
            this.Controls.SetChildIndex(this.txtDKL_Nam, 0);
            this.Controls.SetChildIndex(this.txtNam, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region ---- Constructor/Destructor ----
        public S00F_DKTien()
        {
            rowIndex = -1;
            InitializeComponent();
        }
        private void S00F_DKTien_Load(object sender, EventArgs e)
        {
            // LoadData(0) sets Mode to inNew, so on a normal load the check below adds the blank
            // row.
            LoadData(0);
            dtInfo.DefaultView.RowFilter = "1=1";
            if (Mode == Status_Form.inNew)
            {
                // The blank row is kept in dtInfo so the save can fill it; SaveData pushes the
                // changed rows of dtInfo.
                drInfo = dtInfo.NewRow();
                dtInfo.Rows.Add(drInfo);
            }
        }
        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Each shortcut checks Enabled and Visible, so the keyboard cannot trigger a button
            // the user cannot click.
            if (e.KeyCode == Keys.F2 && this.btnF2.Enabled && this.btnF2.Visible)
            {
                this.btnF2.PerformClick();
            }
            if (e.KeyCode == Keys.F5 && this.btnF5.Enabled && this.btnF5.Visible)
            {
                this.btnF5.PerformClick();
            }
            if (e.KeyCode == Keys.F3 && this.btnF3.Enabled && this.btnF3.Visible)
            {
                this.btnF3.PerformClick();
            }
        }

        #endregion

        #region ---- Button Event + Form Menu Event ----
        private void btnF2_Click(object sender, EventArgs e)
        {
            if (g.Row <= 0) return;
            rowIndex = g.Row;
            Mode = Status_Form.Edit;
            // The row is matched by ID instead of grid index because the grid may show a
            // year-filtered view; if nothing matches, drInfo keeps its previous row.
            string id = CoreCols.GetString("ID", g);
            foreach (DataRow _dr in dtInfo.Rows)
                if (id.Equals(CoreCols.GetString("ID", _dr)))
                { drInfo = _dr; break; }

            SetControlText();
        }
        private void btnF3_Click(object sender, EventArgs e)
        {
            // GetData_CongNoKH replaces dtInfo, so the old blank row is dropped and a new one is
            // added; Mode is inNew here, so the condition below is always true.
            Mode = Status_Form.inNew;
            ClearData();
            GetData_CongNoKH();
            dtInfo.DefaultView.RowFilter = "1=1";
            if (Mode == Status_Form.inNew)
            {
                drInfo = dtInfo.NewRow();
                dtInfo.Rows.Add(drInfo);
            }
        }
        private void btnF5_Click(object sender, EventArgs e)
        {
            if (g.Row <= 0) return;
            dtInfo.DefaultView.RowFilter = "1=1";
            rowIndex = g.Row;
            // Any answer other than Yes cancels the delete.
            if (Msg.Question("Bạn có chắc muốn xoá: " + g[g.Row, "MaHTTToan"]?.ToString() + " ?", "") != DialogResult.Yes)
                return;
            Delete(Convert.ToInt32(g[g.Row, "ID"]));
            Msg.DeleteOk(null);
            // Reuses the new-entry routine so the grid reloads without the deleted row.
            btnF3_Click(null, null);
        }
        #endregion



        #region ---- LoadData ----
        /// <summary>
        /// Type =0 :Load tất cả; =1: Load 1.
        /// </summary>
        private void LoadData(int Type)
        {
            LookupHinhThucTT.ComboMaster_HTTT(cboMaHTTToan);
            // Any Type other than 0 only refreshes the combo.
            if (Type != 0) return;  // Type=1: chỉ load comboBox

            GetData_CongNoKH();
            dtpNgayNhap.Value = DateTime.Now;
            // The year field defaults to the year before the current one.
            txtNam.Text = Convert.ToString(Convert.ToInt32(DateTime.Now.Year) - 1);
            
            Mode = Status_Form.inNew;
        }
        #endregion

        #region ---- Database: Nhấn vào sửa hiển thị Control ----
        private void GetData_CongNoKH()
        {
            // Each call builds a new dtInfo, so drInfo from the previous table no longer belongs
            // to it; callers append a fresh blank row afterwards.
            dtInfo = Db.FetchTable("S00S_GetData_DKTien",
                "@lang", SqlDbType.NVarChar, lg);
            g.Redraw = false;
            g.DataSource = dtInfo;
            FormatGrid();
            g.Redraw = true;
        }
        private void FormatGrid()
        {
            // Clamps the saved row to the grid: rowIndex 7 with 5 rows gives g.Row 4; rowIndex -1
            // passes through unchanged.
            if ((rowIndex) <= (g.Rows.Count - 1))
                g.Row = rowIndex;
            else
                g.Row = g.Rows.Count - 1;
            g.SetFormatGrid("S00F_DKTien.g");
        }
        private void GetDataControl() // Hứng dữ liệu từ Control
        {
            // The helper fills drInfo from the controls; the display name of the chosen form is
            // stored separately.
            UIForms.GetDataFromControl(this, drInfo);
            drInfo["TenHTTToan"] = cboMaHTTToan.aaValueName;
        }
        private void SaveData()
        {
            // Only the row being saved is kept among the added rows.
            foreach (DataRow _dr in dtInfo.Select("", "", DataViewRowState.Added))
                if (_dr != drInfo) dtInfo.Rows.Remove(_dr);
            Db.ExecTran(db =>
            {
                db.UpdateTable("SELECT * FROM S00T_DKTien", dtInfo);
            }, null, null);
        }
        private void SetControlText()
        {
            UIForms.SetRowToControl(this, drInfo);
        }
        private void ClearData()
        {
            // Only the amount, ID and date are reset; the form, description and year keep their
            // values.
            txtGiaTri.Text = "0";
            txtID.Text = "0";
            dtpNgayNhap.Value = DateTime.Now;
        }
        private void Delete(int ID)
        {
            Db.ExecTran(db =>
            {
                // Issues a single delete statement for the given ID.
                db.ExecNonQuery("delete S00T_DKTien where id=" + Convert.ToString(ID));
            }, null, null);
        }
        #endregion

        #region ---- Check dữ liệu + trả lại focus ----
        private string CheckDataBeforeSave()
        {
            string errorMessage = "";
            int focusCtrl = 0; // Nhảy đến control:  0) Ko làm gì, 1) cboMaHTTToan, 2) txtGiaTri
            if (cboMaHTTToan.IsEmpty)
            {
                errorMessage += "Chưa chọn hình thức\r\n";
                // The first error found decides where focus goes.
                if (focusCtrl == 0) focusCtrl = 1;
            }
            if (txtGiaTri.NumValue <= 0)
            {
                errorMessage += "Số tiền phải lớn hơn 0.\r\n";
                if (focusCtrl == 0) focusCtrl = 2;
            }
            // Flags another row with the same form and year but a different ID. Editing ID 5 does
            // not match itself, while a new entry with ID 0 matches any existing row for that form
            // and year. The view's RowFilter does not limit Select.
            if (dtInfo.Select("MaHTTToan='" + cboMaHTTToan.SelectedValue + "' and ID<>'"
                + Convert.ToInt64(txtID.NumValue) + "' and Nam=" + Convert.ToInt64(txtNam.NumValue)).Length > 0)
            {
                errorMessage += "Đã tồn tại hình thức này trên lưới.\r\n";
                // A duplicate always moves focus to the combo, overriding an earlier choice.
                focusCtrl = 1;
            }

            #region Trả lại focus
            switch (focusCtrl)
            {
                case 1:
                    cboMaHTTToan.Focus();
                    break;
                case 2:
                    txtGiaTri.Focus();
                    break;
            }
            #endregion
            return errorMessage;
        }
        #endregion

        private void txtMota_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts a new entry; it does not save.
            if (e.KeyCode == Keys.Return)
                btnF3_Click(null, null);
            else return;
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            // Double-click opens the row for editing only while the edit button is enabled.
            if (btnF2.Enabled)
            {
                btnF2.PerformClick();
            }
        }

        private void txtDKL_Nam_aaTextChanged(object sender, EventArgs e)
        {
            // A value of 0 leaves the current filter in place.
            if (Fields.ToDouble(txtDKL_Nam.Text) == 0) return;
            // For example, typing 3 gives the filter "Nam = 3", so only rows for that year are
            // shown.
            dtInfo.DefaultView.RowFilter = "Nam = " + Convert.ToString(Convert.ToDecimal(txtDKL_Nam.Text));
            g.DataSource = dtInfo;
            FormatGrid();
        }

        private void Label1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The save order matters. GetDataControl must copy the controls into drInfo before
        /// ClearData resets them, and the reload must come after SaveData so the grid shows the
        /// stored rows.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            string errorMessage = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(errorMessage))
            {
                Msg.Warning(errorMessage);
                return;
            }
            GetDataControl();
            ClearData();
            SaveData();
            Mode = Status_Form.inNew;
            GetData_CongNoKH();
            // Appends a fresh blank row to the reloaded table so the next save has a row to write
            // into.
            drInfo = dtInfo.NewRow();
            dtInfo.Rows.Add(drInfo);
        }
    }
}
