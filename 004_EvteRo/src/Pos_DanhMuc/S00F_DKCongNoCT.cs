/*
 * Maintains per-document opening debt records for a chosen debt type, showing them in grid g and
 * writing them back to S00T_DKCongNoCT. Picking a debt type switches the partner lookup and calls
 * GetData_CongNoCT, which reloads dtInfo and proposes the next document code. Saving validates the
 * inputs, adds a new row or reuses the row picked for editing (drInfo), copies the controls into
 * it, then writes dtInfo in one transaction. The shared Mode, dtInfo and drInfo fields tie these
 * steps together, so a row must be loaded with LoadSelectedRow before an Update-mode save.
 */
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using Newtonsoft.Json;
using TalriRo;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Form đầu kỳ công nợ theo chứng từ
    /// </summary>
    public class S00F_DKCongNoCT : SydaraForm
    {
        #region Form Designer
        private TextEditor txtMota;
        private SydaraNumber txtSoTien;
        private TextEditor txtMaCT;
        private DateEditor dtpNgayNhap;
        private SydaraComboBox cboMaKH;
        private FlatGrid g;
        private Label Label2;
        private SydaraNumber txtID;
        private SydaraComboBox cboLoaiCN;
        private Label Label4;
        private SydaraNumber txtNam;
        protected NormalButton btnF5;
        protected NormalButton btnF2;
        protected NormalButton btnF3;
        private SydaraSearch txtTImKiem;
        private Label label1;
        private Label lblChuy;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_DKCongNoCT));
            this.txtMota = new PrineVo.TextEditor();
            this.txtSoTien = new PrineVo.SydaraNumber();
            this.txtMaCT = new PrineVo.TextEditor();
            this.dtpNgayNhap = new PrineVo.DateEditor();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.g = new PrineVo.FlatGrid();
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
            this.g.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.g.BackColor = System.Drawing.Color.White;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.Location = new System.Drawing.Point(3, 193);
            this.g.Name = "g";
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
            // 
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
            this.btnF5.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnF5.Kind = FontAwesome.Sharp.ButtonKind.Close;
            this.btnF5.Location = new System.Drawing.Point(773, 7);
            this.btnF5.Name = "btnF5";
            this.btnF5.Size = new System.Drawing.Size(59, 36);
            this.btnF5.TabIndex = 123;
            this.btnF5.Text = "Xóa";
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // btnF2
            // 
            this.btnF2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnF2.Kind = FontAwesome.Sharp.ButtonKind.Edit;
            this.btnF2.Location = new System.Drawing.Point(676, 7);
            this.btnF2.Name = "btnF2";
            this.btnF2.Size = new System.Drawing.Size(58, 36);
            this.btnF2.TabIndex = 122;
            this.btnF2.Text = "Sửa";
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            // 
            // btnF3
            // 
            this.btnF3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnF3.Kind = FontAwesome.Sharp.ButtonKind.Double;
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
            this.txtTImKiem.FlatGrid = this.g;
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
        /// <summary>
        /// Stays null unless components are added, which is why Dispose checks it first.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion
        #region Khai bao bien
        int rowIndex;
        /// <summary>
        /// Table loaded for the current debt type; it is the grid's data source and the table that
        /// SaveData writes back.
        /// </summary>
        DataTable dtInfo;
        /// <summary>
        /// Row being inserted or edited; it must belong to the current dtInfo when GetDataControl
        /// runs.
        /// </summary>
        DataRow drInfo;
        /// <summary>
        /// True when the counter supplied the document code, so a save in Insert mode must advance
        /// that counter.
        /// </summary>
        bool sdCT;
        #endregion
        public S00F_DKCongNoCT()
        {
            sdCT = false;
            rowIndex = -1;
            InitializeComponent();
        }
        #region Load
        private void S00F_DKCongNoCT_Load(object sender, EventArgs e)
        {
            LoadData();
            cboLoaiCN.Focus();
        }


        #endregion
        #region Events
        /// <summary>
        /// F2, F5 and F3 act only while their buttons are enabled and visible; F3 runs btnAdd_Click
        /// through btnF3.
        /// </summary>
        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {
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
        private void btnF2_Click(object sender, EventArgs e)
        {
            LoadSelectedRow();
        }

        /// <summary>
        /// Saves the entered record: the text returned by CheckDataBeforeSave is non-empty when any
        /// check fails, and then nothing is saved.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string szChkData = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(szChkData))
            {
                Msg.Warning(szChkData);
                return;
            }
            // The filter "1=1" matches every row, so the default view again shows the whole table.
            dtInfo.DefaultView.RowFilter = "1=1";
            // In Update mode no row is added, and drInfo stays the row chosen by LoadSelectedRow.
            if (Mode == Status_Form.Insert)
            {
                drInfo = dtInfo.NewRow();
                dtInfo.Rows.Add(drInfo);
            }

            GetDataControl();
            SaveData();
            // After saving, the form returns to Insert and reloads, which also refreshes the
            // proposed document code.
            Mode = Status_Form.Insert;
            ClearData();
            GetData_CongNoCT();
        }

        private void btnF5_Click(object sender, EventArgs e)
        {
            if (g.Row < 0)
                return;
            rowIndex = g.Row;
            DialogResult dr = Msg.Question("Bạn có chắc muốn xoá chứng từ: " + g[g.Row, "MaCT"]?.ToString() + " ?");
            if (dr != DialogResult.Yes)
                return;
            // Deletes straight in the database by ID without touching dtInfo; the grid catches up
            // through GetData_CongNoCT.
            Delete(Convert.ToInt32(g[g.Row, "ID"]));
            Mode = Status_Form.Insert;
            Msg.DeleteOk();
            ClearData();
            GetData_CongNoCT();
        }


        #endregion
        #region Functions
        private void LoadData()
        {
            Mode = Status_Form.Insert;
            dtpNgayNhap.Value = DateTime.Now;
            // The year field defaults to the year before the current one, so a current year N
            // gives N-1.
            txtNam.Text = Convert.ToString(Convert.ToInt64(DateTime.Now.Year) - 1);
            // Single quotes in the language code are doubled because the value is placed inside a
            // SQL string literal.
            cboLoaiCN.WithFetchTable(() => Db.FetchTable("S00S_GetCodeName_LoaiCN '" + (CurrentUser.Language ?? "").Replace("'", "''") + "'"));
            cboLoaiCN.SelectFirstItem();
            lblChuy.Text = " *Lưu ý: Khi bắt đầu sử dụng phần mềm năm " + Convert.ToString(DateTime.Now.Year) + " " + "\n" + "thì khai báo giá trị của năm " + Convert.ToString(Convert.ToInt64(DateTime.Now.Year) - 1);
        }

        private void GetData_CongNoCT()
        {
            // Replaces dtInfo, so a row held in drInfo from the previous load is no longer part of
            // the table being saved.
            dtInfo =  Db.FetchTable("S00S_GetData_CongNoCT",
                        "@lang", SqlDbType.NVarChar, lg,
                        "@LoaiCN", SqlDbType.NVarChar, cboLoaiCN.SelectedValue);
            // Redraw is switched off while binding and formatting, then switched back on.
            g.Redraw = false;
            g.DataSource = dtInfo;
            FormatGrid();
            g.Redraw = true;
            // If the counter gives a code, the field is locked and sdCT is set; an empty result
            // leaves the code to be typed by the user.
            txtMaCT.Text = ModCounter.CongNoDK.GetID2(null, true);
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
            g.SetFormatGrid("S00F_DKCongNoCT.g", 0);
        }
        private void GetDataControl()
        {
            this.GetDataFromControl(drInfo);
            // The customer name is set from the combo's display name after the generic copy from
            // the controls.
            drInfo["TenKH"] = cboMaKH.aaValueName;
          
        }
        private void SaveData()
        {
            // The table update and the counter increment run in one transaction, so they take
            // effect together.
            Db.ExecTran(db =>
            {
                db.UpdateTable("SELECT * FROM S00T_DKCongNoCT", dtInfo);
                if (Mode == Status_Form.Insert & sdCT)
                {
                    ModCounter.IncreID2("CongNoDK", db);
                }
            });
        }
        private void ClearData()
        {
            // Year, debt type and document code are kept, so several records can be entered in a
            // row.
            txtSoTien.Text = "0";
            txtMota.Text = "";
            cboMaKH.SelectedValue = "";
            dtpNgayNhap.Value = DateTime.Now;
            txtID.Text = "0";
        }
        private void Delete(int ID)
        {
            Db.ExecNonQuery(string.Format("delete S00T_DKCongNoCT where id={0}", ID));
        }
        private string CheckDataBeforeSave()
        {
            // setFocus keeps the first failing field (1 type, 2 code, 3 partner, 4 amount); later
            // checks do not replace it.
            string status = "";
            int setFocus = 0;
            string errorCode = "";

            if (cboLoaiCN.IsEmpty)
            {
                status = "Chưa chọn loại công nợ.\r\n";
                if (setFocus == 0) setFocus = 1;
            }
            if (txtMaCT.IsEmpty)
            {
                status = "Chưa nhập mã chứng từ.\r\n";
                if (setFocus == 0) setFocus = 2;
            }
            if (!txtMaCT.IsValidNhapMa(ref errorCode))
            {
                status += "Mã chứng từ " + errorCode + "\r\n";
                if (setFocus == 0) setFocus = 2;
            }
            if (!txtMaCT.IsValidNhapMa(ref errorCode))
                status += errorCode;
            if (cboMaKH.IsEmpty)
            {
                status += "Chưa chọn khách hàng\r\n";
                if (setFocus == 0) setFocus = 3;
            }

            if ("0".Equals(txtSoTien.Text))
            {
                status += "Số tiền phải lớn hơn 0.\r\n";
                if (setFocus == 0) setFocus = 4;
            }

            // A duplicate has the same code, partner and year but a different ID; editing row 7
            // leaves out row 7 itself and matches only other rows.
            if (dtInfo.Select("MaCT='" + txtMaCT.Text.Replace("'", "''") + "' and MaKH='" + Convert.ToString(cboMaKH.SelectedValue).Replace("'", "''") + "' and ID<>'" + Convert.ToInt64(txtID.NumValue) + "' and Nam=" + Convert.ToInt64(txtNam.NumValue)).Length > 0)
            {
                status += "Đã tồn tại chứng từ này trên lưới.\r\n";
                // A duplicate always moves focus to the debt type field, even if an earlier check
                // failed.
                setFocus = 1;
            }
               
            
            switch (setFocus)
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
            }
            return status;
        }
        private void g_DoubleClick(object sender, EventArgs e)
        {
            LoadSelectedRow();
        }

        private void LoadSelectedRow()
        {
            if (g.Row < 0)
                return;

            rowIndex = g.Row;
            Mode = Status_Form.Update;

            // The grid row is matched to dtInfo by ID text, skipping rows for which CanAccess is
            // false.
            string ID = CoreCols.GetString("ID", g);
            foreach (DataRow dr in dtInfo.Rows)
            {
                if (dr.CanAccess() && ID.Equals(CoreCols.GetString("ID", dr)))
                {
                    drInfo = dr;
                    break;
                }
            }
            this.SetRowToControl(drInfo);
            txtMaCT.Focus();
        }
        #endregion

        /// <summary>
        /// Enter in the description field saves the record just as the add button does.
        /// </summary>
        private void txtMota_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
                return;
            btnAdd_Click(null,null);
            txtMaCT.Focus();
         }

        private void cboLoaiCN_aaItemChanged(object sender, EventArgs e)
        {
         
            // A receivable type picks customers for the partner combo; any other type picks
            // suppliers.
            bool isphaithu = CoreCols.Is("PhaiThu", cboLoaiCN.SelectedValue);
            if (isphaithu)
            {
                cboMaKH.LookupKey = typeof(LookupKhachHang);
            }
            else
            {
                cboMaKH.LookupKey = typeof(LookupNhaCungCap);
            }
            GetData_CongNoCT();
        }
    }
}
