/*
 * A form for editing the rows of table S00T_DKCongNoCT, filtered by the debt type chosen in
 * cboLoaiCN. Loading sets default values and fills the type combo. Changing the type switches the
 * partner lookup and reloads the grid through GetData_CongNoCT, which also fetches the next
 * document code. Saving validates the inputs, copies them into drInfo (a new row in Add mode, the
 * row picked from the grid in Edit mode) and writes the whole dtInfo in one transaction. The
 * methods share dtInfo, drInfo, Mode and sdCT.
 */
using System;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System.Data;
using WelteRex;

namespace EvteRo.Pos_DanhMuc
{
    public class S00F_DKCongNoCT : SydaraForm

    {

        #region  ConTrol

        private SydaraTextBox txtMota;
        private SydaraNumber txtSoTien;
        private SydaraTextBox txtMaCT;
        private PrineVo.DateEditor dtpNgayNhap;
        private SydaraComboBox cboMaKH;
        private PrineVo.AdaGrid g;
        private System.Windows.Forms.Label Label2;
        private SydaraNumber txtID;
        private SydaraComboBox cboLoaiCN;
        private System.Windows.Forms.Label Label4;
        private SydaraNumber txtNam;
        protected FontAwesome.Sharp.NormalButton btnF5;
        protected FontAwesome.Sharp.NormalButton btnF2;
        protected FontAwesome.Sharp.NormalButton btnF3;
        private SydaraSearch txtTImKiem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblChuy;
        private int rowIndex;
        /// <summary>
        /// Set by GetData_CongNoCT when the counter supplies a non-empty code; SaveData then
        /// advances the counter after an add.
        /// </summary>
        private bool sdCT;
        private System.ComponentModel.IContainer components = null;
        #endregion





        #region Constructor
        public S00F_DKCongNoCT()
        {
            this.sdCT = false;
            this.rowIndex = -1;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        void S00F_DKCongNoCT_Load(object sender, EventArgs e)
        {

            LoadData();

            // The debt-type combo has TabIndex 0, so input starts at the first field.
            cboLoaiCN.Focus();

        }

        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {

            // Each key clicks its button only when that button is both enabled and visible.
            if (e.KeyCode == Keys.F2 && btnF2.Enabled && btnF2.Visible)
            {


                btnF2.PerformClick();


            }

            if (e.KeyCode == Keys.F5 && btnF5.Enabled && btnF5.Visible)
            {


                btnF5.PerformClick();


            }

            if (e.KeyCode == Keys.F3 && btnF3.Enabled && btnF3.Visible)
            {


                btnF3.PerformClick();


            }
        }

        /// <summary>
        /// The grid's data source and the table SaveData writes back; every GetData_CongNoCT call
        /// replaces it.
        /// </summary>
        DataTable dtInfo;

        /// <summary>
        /// The row being edited: a fresh row appended in Add mode, or the row matched by ID in
        /// LoadSelectedRow.
        /// </summary>
        DataRow drInfo; 
 

        private void btnF2_Click(object sender, EventArgs e)
        {
            LoadSelectedRow();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            var check = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty (check))
                Msg.Warning(check);
            else
            {
                // A filter of 1=1 matches every row, so any filter left on the default view is
                // replaced before the row is written.
                dtInfo.DefaultView.RowFilter = "1=1";
                if (Mode == Status_Form.Add)
                {
                    // In Edit mode no row is added and drInfo, picked by LoadSelectedRow, is
                    // overwritten in place.
                    drInfo = dtInfo.NewRow();
                    dtInfo.Rows.Add(drInfo);
                }
                GetDataControl();
                SaveData();

                // After saving, the form returns to Add mode and reloads from the database, so the
                // grid shows stored rows and the next code.
                this.Mode = Status_Form.Add;
                ClearData();
                GetData_CongNoCT();
            }
        }

        private void btnF5_Click(object sender, EventArgs e)
        {
            // Row 0 is the grid's fixed header row, so only data rows can be deleted.
            if (g.Row > 0)
            {

                rowIndex = g.Row;
                if (Msg.Question("Bạn có chắc muốn xoá chứng từ: " + g[g.Row, "MaCT"]?.ToString() + " ?") == DialogResult.Yes)
                {


                    int ID = Convert.ToInt32(g[g.Row, "ID"]);
                    Delete(ID);
                    Mode = Status_Form.Add;

                    Msg.DeleteOk();
                    ClearData();
                    GetData_CongNoCT();

                }
            }
        }
        #region Other Function
        private void LoadData()
        {
            Mode = Status_Form.Add;
            dtpNgayNhap.Value = DateTime.Now;
            // Defaults to the previous year: in 2025 this sets "2024".
            txtNam.Text  = Convert.ToString(Convert.ToInt64(DateTime.Now.Year)-1);

            // A null language becomes an empty string, and single quotes are doubled because the
            // value is embedded inside quotes in the command text.
            cboLoaiCN.WithFetchTable(() => Db.FetchTable("S00S_GetCodeName_LoaiCN '" + (PrineVo.CurrentUser.Language ?? "").Replace("'", "''") + "'"));
            cboLoaiCN.SelectFirstItem();
            lblChuy.Text = " *Lưu ý: Khi bắt đầu sử dụng phần mềm năm " + Convert.ToString(DateTime.Now.Year) +" \n thì khai báo giá trị của năm "+ Convert.ToString(Convert.ToInt64(DateTime.Now.Year) - 1) ;



        }

        private void GetData_CongNoCT()
        {
            dtInfo = Db.FetchTable("S00S_GetData_CongNoCT", "@lang", SqlDbType.NVarChar, lg,
                "@LoaiCN", SqlDbType.NVarChar, cboLoaiCN.SelectedValue);
            g.Redraw = false;
            g.DataSource = dtInfo;
            this.FormatGrid();
            g.Redraw = true;
            // A non-empty code from the counter locks the field; an empty one lets the user type
            // the code.
            txtMaCT.Text = TalriRo.ModCounter.CongNoDK.GetID2();
            if (!txtMaCT.IsEmpty)
            {
                txtMaCT.AllowEdit = false;
                sdCT = true;
            }
            else
            {
                txtMaCT.AllowEdit = true;
                sdCT = false;
            }

        }
        private void FormatGrid()
        {
            this.g.SetFormatGrid(this.Name + "." + this.g.Name);
        }

        private void GetDataControl()
        {
            UIForms.GetDataFromControl(this, drInfo);
            // TenKH is not taken from a control, so it is filled from the customer combo's display
            // name.
            drInfo["TenKH"] = cboMaKH.aaValueName;
        }
        private void SaveData()

        {

            // Row changes and the counter increment run in one transaction, and the counter
            // advances only for an add that used the generated code.
            Db.ExecTran((db)=>
            {
                db.UpdateTable("SELECT * FROM S00T_DKCongNoCT", dtInfo);
                if (this.Mode == Status_Form.Add & sdCT)
                {
                    ModCounter.IncreID2("CongNoDK", db);
                }
            });
         
        }
        private void ClearData()
        {
            txtSoTien.Text = "0";
            txtMota.Text = "";
            cboMaKH.SelectedValue = "";
            dtpNgayNhap.Value = DateTime.Now;
            txtID.Text = "0";
        }

       private  void Delete(int ID)
        {
            Db.ExecNonQuery(string.Format("delete S00T_DKCongNoCT where id={0}",ID));
        }

        /// <summary>
        /// Returns all messages joined together, or an empty string when the input is valid; focus
        /// keeps the first failing field: 1 type, 2 code, 3 customer, 4 amount.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            String ss = "";
            int focus = 0;
            string trueData = "";
            if (cboLoaiCN.IsEmpty )
            {

                ss = "Chưa chọn loại công nợ.\r\n";
                if (focus == 0) focus = 1;

            }
            if (txtMaCT.IsEmpty)
            {
                ss = "Chưa nhập mã chứng từ.\r\n";
                if (focus == 0) focus = 2;

            }
            if (!(txtMaCT.IsValidNhapMa(ref trueData)))
            {

                ss += "Mã chứng từ " + trueData + "\r\n";
                if (focus == 0) focus = 2;



            }
            if (!(txtMaCT.IsValidNhapMa(ref trueData))) ss += trueData;
            
            if ((cboMaKH.IsEmpty ))
            {
                ss += "Chưa chọn khách hàng\r\n";
                if (focus == 0) focus = 3;
            }
            // Compares the text literally, so only an amount displayed exactly as "0" is rejected.
            if ("0".Equals(txtSoTien.Text))
            {
                ss += "Số tiền phải lớn hơn 0.\r\n";
                if (focus == 0) focus = 4;
            }

            // Flags another grid row with the same code, partner and year. txtID is 0 in Add mode
            // and the row's own ID in Edit mode, so editing ID 7 ignores row 7 itself but matches
            // any other row with the same three values.
            if (dtInfo.Select("MaCT='" + txtMaCT.Text.Replace("'", "''") + "' and MaKH='" + Convert.ToString(cboMaKH.SelectedValue).Replace("'", "''") + "' and ID<>'" + Convert.ToInt64(txtID.NumValue) + "' and Nam=" + Convert.ToInt64(txtNam.NumValue)).Length > 0)
            {
                ss += "Đã tồn tại chứng từ này trên lưới.\r\n";
                // Unlike the other checks, this sets focus to the type combo whatever field failed
                // earlier.
                focus = 1;

            }
            switch (focus)
            {
                case 1:
                    cboLoaiCN.Focus();
                    break;
                case 2:
                    txtMaCT.Focus();
                    break;
                case 3:
                    cboMaKH.Focus();
                    break;
                case 4:
                    txtSoTien.Focus();
                    break;
                default:
                    break;
                    
            }

            return ss;
        }
        /// <summary>
        /// Load các thông tin trên info khi click vào lưới
        /// </summary>
        private void g_DoubleClick(object sender, EventArgs e)
        {
            LoadSelectedRow();
        }

        private void LoadSelectedRow()
        { 
            // Row 0 is the header, so nothing loads unless a data row is selected.
            if (g.Row > 0)
            {
                rowIndex = g.Row;
                Mode = Status_Form.Edit;
                var ID = CoreCols.GetString("ID", g);
                // Finds the DataRow by comparing ID strings and skips rows that DataUtil.CanAccess
                // rejects; with no match, drInfo keeps its previous row.
                foreach (DataRow row in dtInfo.Rows)
                {
                    if (DataUtil.CanAccess(row) && ID.Equals(CoreCols.GetString("ID", row)))
                    {
                        drInfo = row;
                        break;
                    }
                }
                UIForms.SetRowToControl(this, drInfo);
                txtMaCT.Focus();
               
            }
        }

        private void txtMota_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the description field saves the same way as the add button.
                btnAdd_Click(null, null);
                txtMaCT.Focus();
            }
        }

        private void cboLoaiCN_aaItemChanged(object sender, EventArgs e)
        {
            // The PhaiThu flag of the chosen type picks the customer lookup; any other type uses
            // the supplier lookup.
            bool phaithu = CoreCols.Is("PhaiThu", cboLoaiCN.SelectedValue);
            if (phaithu)
            {
                cboMaKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKhachHang );

            }
            else
            {
                cboMaKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNhaCungCap);
            }
            // The grid is reloaded because its rows are filtered by the selected type.
            GetData_CongNoCT();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls. txtID is hidden, and txtTImKiem is bound to grid g so that searches
        /// act on the grid.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_DKCongNoCT));
            this.txtMota = new PrineVo.SydaraTextBox();
            this.txtSoTien = new PrineVo.SydaraNumber();
            this.txtMaCT = new PrineVo.SydaraTextBox();
            this.dtpNgayNhap = new PrineVo.DateEditor();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.g = new PrineVo.AdaGrid();
            this.Label2 = new System.Windows.Forms.Label();
            this.txtID = new PrineVo.SydaraNumber();
            this.cboLoaiCN = new PrineVo.SydaraComboBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.txtNam = new PrineVo.SydaraNumber();
            this.btnF5 = new FontAwesome.Sharp.NormalButton();
            this.btnF2 = new FontAwesome.Sharp.NormalButton();
            this.btnF3 = new FontAwesome.Sharp.NormalButton();
            this.txtTImKiem = new PrineVo.SydaraSearch();
            this.label1 = new System.Windows.Forms.Label();
            this.lblChuy = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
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
            this.txtMota.Location = new System.Drawing.Point(15, 156);
            this.txtMota.Name = "txtMota";
            this.txtMota.Size = new System.Drawing.Size(445, 25);
            this.txtMota.TabIndex = 5;
            this.txtMota.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtMota_aaKeyDown);
            // 
            // txtSoTien
            // 
            this.txtSoTien.aaAllowNull = false;
            this.txtSoTien.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoTien.AllowEdit = true;
            this.txtSoTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoTien.BackColor = System.Drawing.Color.White;
            this.txtSoTien.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtSoTien.Label = "Số tiền";
            this.txtSoTien.Location = new System.Drawing.Point(15, 133);
            this.txtSoTien.Name = "txtSoTien";
            this.txtSoTien.NumValue = 0D;
            this.txtSoTien.Size = new System.Drawing.Size(249, 24);
            this.txtSoTien.TabIndex = 3;
            // 
            // txtMaCT
            // 
            this.txtMaCT.aaAllowNull = false;
            this.txtMaCT.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaCT.AllowEdit = true;
            this.txtMaCT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCT.BackColor = System.Drawing.Color.White;
            this.txtMaCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaCT.Label = "Mã chứng từ";
            this.txtMaCT.Location = new System.Drawing.Point(200, 59);
            this.txtMaCT.Name = "txtMaCT";
            this.txtMaCT.Size = new System.Drawing.Size(260, 24);
            this.txtMaCT.TabIndex = 1;
            // 
            // dtpNgayNhap
            // 
            this.dtpNgayNhap.aaLabelWidth = 80;
            this.dtpNgayNhap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayNhap.BackColor = System.Drawing.Color.White;
            this.dtpNgayNhap.Label = "Ngày nhập";
            this.dtpNgayNhap.Location = new System.Drawing.Point(272, 133);
            this.dtpNgayNhap.Name = "dtpNgayNhap";
            this.dtpNgayNhap.AllowEdit = true;
            this.dtpNgayNhap.Size = new System.Drawing.Size(188, 24);
            this.dtpNgayNhap.TabIndex = 4;
            this.dtpNgayNhap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 150;
            this.cboMaKH.aaLabelWidth = 100;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(14, 108);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(446, 25);
            this.cboMaKH.TabIndex = 2;
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(3, 193);
            this.g.Name = "g";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.g.ShowCellLabels = true;
            this.g.Size = new System.Drawing.Size(1024, 290);
            this.g.TabIndex = 9;
            this.g.TabStop = false;
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.ForeColor = System.Drawing.Color.Red;
            this.Label2.Location = new System.Drawing.Point(461, 113);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(23, 13);
            this.Label2.TabIndex = 2;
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
            this.txtID.Location = new System.Drawing.Point(560, 134);
            this.txtID.Name = "txtID";
            this.txtID.NumValue = 0D;
            this.txtID.Size = new System.Drawing.Size(212, 24);
            this.txtID.TabIndex = 55;
            this.txtID.Tag = "";
            this.txtID.Visible = false;


            // cboLoaiCN
            // 
            this.cboLoaiCN.aaCodeWidth = 150;
            this.cboLoaiCN.aaLabelWidth = 100;
            this.cboLoaiCN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiCN.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboLoaiCN.Label = "Loại công nợ";
            this.cboLoaiCN.Location = new System.Drawing.Point(14, 82);
            this.cboLoaiCN.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLoaiCN.Name = "cboLoaiCN";
            this.cboLoaiCN.Size = new System.Drawing.Size(446, 25);
            this.cboLoaiCN.TabIndex = 0;
            this.cboLoaiCN.aaItemChanged += new System.EventHandler(this.cboLoaiCN_aaItemChanged);
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.ForeColor = System.Drawing.Color.Red;
            this.Label4.Location = new System.Drawing.Point(461, 84);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(23, 13);
            this.Label4.TabIndex = 58;
            this.Label4.Tag = "s,l";
            this.Label4.Text = "( * )";
            // 
            // txtNam
            // 
            this.txtNam.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNam.AllowEdit = true;
            this.txtNam.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNam.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNam.BackColor = System.Drawing.Color.White;
            this.txtNam.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtNam.Label = "Năm";
            this.txtNam.Location = new System.Drawing.Point(15, 59);
            this.txtNam.Name = "txtNam";
            this.txtNam.NumValue = 0D;
            this.txtNam.Size = new System.Drawing.Size(179, 24);
            this.txtNam.TabIndex = 62;
            // 
            // btnF5
            // 
            this.btnF5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF5.Kind = FontAwesome.Sharp.ButtonKind.Danger;
            this.btnF5.Location = new System.Drawing.Point(773, 7);
            this.btnF5.Name = "btnF5";
            this.btnF5.Size = new System.Drawing.Size(59, 36);
            this.btnF5.TabIndex = 123;
            this.btnF5.Text = "Xóa";
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // btnF2
            // 
            this.btnF2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF2.Kind = FontAwesome.Sharp.ButtonKind.Secondary;
            this.btnF2.Location = new System.Drawing.Point(676, 7);
            this.btnF2.Name = "btnF2";
            this.btnF2.Size = new System.Drawing.Size(58, 36);
            this.btnF2.TabIndex = 122;
            this.btnF2.Text = "Sửa";
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            // 
            // btnF3
            // 
            this.btnF3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF3.Kind = FontAwesome.Sharp.ButtonKind.Primary;
            this.btnF3.Location = new System.Drawing.Point(563, 7);
            this.btnF3.Name = "btnF3";
            this.btnF3.Size = new System.Drawing.Size(69, 36);
            this.btnF3.TabIndex = 121;
            this.btnF3.Text = "Thêm";
            this.btnF3.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // txtTImKiem
            // 
            // 
            // 
            // 
            this.txtTImKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTImKiem.CustomButton.Location = new System.Drawing.Point(324, 1);
            this.txtTImKiem.CustomButton.Name = "";
            this.txtTImKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTImKiem.CustomButton.TabIndex = 1;
            this.txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTImKiem.CustomButton.UseSelectable = true;
            this.txtTImKiem.g = this.g;
            this.txtTImKiem.Label = "Tìm kiếm";
            this.txtTImKiem.Lines = new string[0];
            this.txtTImKiem.Location = new System.Drawing.Point(560, 164);
            this.txtTImKiem.MaxLength = 32767;
            this.txtTImKiem.Name = "txtTImKiem";
            this.txtTImKiem.PasswordChar = '\0';
            this.txtTImKiem.PromptText = "Tìm kiếm";
            this.txtTImKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTImKiem.SelectedText = "";
            this.txtTImKiem.SelectionLength = 0;
            this.txtTImKiem.SelectionStart = 0;
            this.txtTImKiem.ShortcutsEnabled = true;
            this.txtTImKiem.ShowButton = true;
            this.txtTImKiem.Size = new System.Drawing.Size(346, 23);
            this.txtTImKiem.TabIndex = 120;
            this.txtTImKiem.Tag = "N";
            this.txtTImKiem.UseSelectable = true;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTImKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(506, 170);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 119;
            this.label1.Text = "Tìm kiếm";
            // 
            // lblChuy
            // 
            this.lblChuy.AutoSize = true;
            this.lblChuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblChuy.ForeColor = System.Drawing.Color.Red;
            this.lblChuy.Location = new System.Drawing.Point(532, 59);
            this.lblChuy.Name = "lblChuy";
            this.lblChuy.Size = new System.Drawing.Size(50, 16);
            this.lblChuy.TabIndex = 1501;
            this.lblChuy.Tag = "s,l";
            this.lblChuy.Text = "* Lưu ý:";


            // 
            // S00F_DKCongNoCT
            // 
            this.ClientSize = new System.Drawing.Size(1032, 491);
            this.Controls.Add(this.lblChuy);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.btnF2);
            this.Controls.Add(this.btnF3);
            this.Controls.Add(this.txtTImKiem);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtNam);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.cboLoaiCN);

            this.Controls.Add(this.txtID);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.cboMaKH);
            this.Controls.Add(this.txtMota);
            this.Controls.Add(this.txtSoTien);
            this.Controls.Add(this.txtMaCT);
            this.Controls.Add(this.dtpNgayNhap);
            this.Controls.Add(this.g);
            this.Name = "S00F_DKCongNoCT";
            this.Text = "ĐẦU KỲ CÔNG NỢ THEO CHỨNG TỪ";
            this.Load += new System.EventHandler(this.S00F_DKCongNoCT_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.dtpNgayNhap, 0);
            this.Controls.SetChildIndex(this.txtMaCT, 0);
            this.Controls.SetChildIndex(this.txtSoTien, 0);
            this.Controls.SetChildIndex(this.txtMota, 0);
            this.Controls.SetChildIndex(this.cboMaKH, 0);
            this.Controls.SetChildIndex(this.Label2, 0);
            this.Controls.SetChildIndex(this.txtID, 0);
            this.Controls.SetChildIndex(this.cboLoaiCN, 0);
            this.Controls.SetChildIndex(this.Label4, 0);
            this.Controls.SetChildIndex(this.txtNam, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.txtTImKiem, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.lblChuy, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
