/*
 * A Windows Forms edit form that lists the materials, quantities, warehouses and date ranges kept
 * for the item chosen in cboMaMon. The entity's load action fills dtInfo from a stored procedure,
 * and each mode method binds the grid to that table. The "Nhập NVL" group box builds one line at a
 * time, and btnThemNVL either adds it to dtInfo or overwrites a matching line. A double-click on
 * the grid copies a line back into the boxes for editing. Saving checks for duplicate materials
 * and required data, stamps MaMon on each line and writes dtInfo to S06T_DinhLuong, while F5
 * deletes every stored line for the item.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_DanhMuc;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS404_2KBDinhLuong")]
    public class S06F_KBDinhLuong : SydaraFormEdit
    {
        private IContainer components;
        private AdaGrid g;
        private ToolTip ToolTip1;
        private SydaraComboBox cboMaMon;
        private SydaraTextBox txtDVTMon;
        private SydaraComboBox cboMaNVL;
        private SydaraTextBox txtDVTNVL;
        private DateEditor dtpNgayBD;
        private DateEditor dtpNgayKT;
        private SydaraNumber txtDinhLuong;
        private GroupBox GroupBox1;
        private Button btnThemNVL;
        /// <summary>
        /// Hidden box holding the ID of the line being edited; btnThemNVL matches on it together
        /// with MaNVL to decide between updating and adding.
        /// </summary>
        private SydaraNumber txtID;
        private SydaraComboBox cboMaKho;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S06F_KBDinhLuong));
            g = new AdaGrid();
            ToolTip1 = new ToolTip(components);
            cboMaMon = new SydaraComboBox();
            txtDVTMon = new SydaraTextBox();
            cboMaNVL = new SydaraComboBox();
            txtDVTNVL = new SydaraTextBox();
            dtpNgayBD = new DateEditor();
            dtpNgayKT = new DateEditor();
            txtDinhLuong = new SydaraNumber();
            GroupBox1 = new GroupBox();
            cboMaKho = new SydaraComboBox();
            btnThemNVL = new Button();
            txtID = new SydaraNumber();
            ((ISupportInitialize)(g)).BeginInit();
            GroupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // btnF4
            // 
            btnF4.Location = new Point(768, 6);
            // 
            // btnESC
            // 
            btnESC.Location = new Point(836, 6);
            // 
            // btnF3
            // 
            btnF3.Location = new Point(517, 6);
            // 
            // btnF2
            // 
            btnF2.Location = new Point(611, 6);
            // 
            // btnF5
            // 
            btnF5.Location = new Point(692, 6);
            // 
            // btnRefresh
            // 
            btnRefresh.Location = new Point(412, 6);
            btnRefresh.Click += new EventHandler(lnkRefesh_LinkClicked);
            // 
            // lblLineHeader
            // 
            lblLineHeader.Size = new Size(919, 1);
            // 
            // g
            // 
            g.aaColNotNull = "MaHang,MaKho";
            g.AllowAddNew = true;
            g.AllowDelete = true;
            g.AllowFiltering = true;
            g.AllowSorting = AllowSortingEnum.None;
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.AutoClipboard = true;
            g.BackColor = Color.White;
            g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            g.DragMode = DragModeEnum.AutomaticCopy;
            g.DrawMode = DrawModeEnum.OwnerDraw;
            g.EditorText = "";
            g.ExtendLastCol = true;
            g.Font = new Font("Arial", 10F);
            g.ForeColor = Color.Black;
            g.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
            g.KeyActionTab = KeyActionEnum.MoveAcross;
            g.Location = new Point(3, 206);
            g.Margin = new Padding(3, 2, 3, 2);
            g.Name = "g";
            g.NewRowWatermark = "";
            g.Rows.DefaultSize = 20;
            g.ScrollOptions = ScrollFlags.AlwaysVisible | ScrollFlags.ScrollByRowColumn;
            g.SelectionMode = SelectionModeEnum.RowRange;
            g.ShowCellLabels = true;
            g.ShowFilterIcon = FilterIconVisibility.Always;
            g.ShowSortPosition = ShowSortPositionEnum.Top;
            g.Size = new Size(906, 315);
            g.StyleInfo = resources.GetString("g.StyleInfo");
            g.TabIndex = 3;
            g.StartEdit += new RowColEventHandler(g_StartEdit);
            g.AfterEdit += new RowColEventHandler(g_AfterEdit);
            g.DoubleClick += new EventHandler(g_DoubleClick);
            // 
            // cboMaMon
            // 
            cboMaMon.aaCodeWidth = 100;
            cboMaMon.aaLabel = "Mã TP";
            cboMaMon.aaLabelWidth = 70;
            cboMaMon.aaVisibleAddNew = true;
            cboMaMon.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaMon.DisableEdit = false;
            cboMaMon.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            cboMaMon.Label = "Mã TP";
            cboMaMon.Location = new Point(24, 70);
            cboMaMon.Margin = new Padding(5, 5, 7, 5);
            cboMaMon.Name = "cboMaMon";
            cboMaMon.Size = new Size(423, 24);
            cboMaMon.TabIndex = 0;
            cboMaMon.aaItemChanged += new EventHandler(cboMaMon_aaItemChanged);
            cboMaMon.aaClickAddNew += new EventHandler(cboMaMon_aaClickAddNew);
            // 
            // txtDVTMon
            // 
            txtDVTMon.aaForeColor = SystemColors.WindowText;
            txtDVTMon.aaLabelWidth = 80;
            txtDVTMon.AllowEdit = false;
            txtDVTMon.aaTextAlign = HorizontalAlignment.Left;
            txtDVTMon.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDVTMon.BackColor = Color.White;
            txtDVTMon.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            txtDVTMon.Label = "ĐVT";
            txtDVTMon.Location = new Point(453, 70);
            txtDVTMon.Margin = new Padding(3, 2, 3, 2);
            txtDVTMon.Name = "txtDVTMon";
            txtDVTMon.AllowEdit = true;
            txtDVTMon.Size = new Size(189, 25);
            txtDVTMon.TabIndex = 1;
            // 
            // cboMaNVL
            // 
            cboMaNVL.aaCodeWidth = 100;
            cboMaNVL.aaLabel = "Mã NVL";
            cboMaNVL.aaLabelWidth = 70;
            cboMaNVL.aaVisibleAddNew = true;
            cboMaNVL.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaNVL.DisableEdit = false;
            cboMaNVL.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            cboMaNVL.Label = "Mã NVL";
            cboMaNVL.Location = new Point(15, 20);
            cboMaNVL.Margin = new Padding(5, 5, 7, 5);
            cboMaNVL.Name = "cboMaNVL";
            cboMaNVL.Size = new Size(423, 24);
            cboMaNVL.TabIndex = 0;
            cboMaNVL.aaItemChanged += new EventHandler(cboMaNVL_aaItemChanged);
            cboMaNVL.aaClickAddNew += new EventHandler(cboMaNVL_aaClickAddNew);
            // 
            // txtDVTNVL
            // 
            txtDVTNVL.aaForeColor = SystemColors.WindowText;
            txtDVTNVL.aaLabelWidth = 80;
            txtDVTNVL.AllowEdit = false;
            txtDVTNVL.aaTextAlign = HorizontalAlignment.Left;
            txtDVTNVL.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDVTNVL.BackColor = Color.White;
            txtDVTNVL.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            txtDVTNVL.Label = "ĐVT";
            txtDVTNVL.Location = new Point(444, 19);
            txtDVTNVL.Margin = new Padding(3, 2, 3, 2);
            txtDVTNVL.Name = "txtDVTNVL";
            txtDVTNVL.AllowEdit = true;
            txtDVTNVL.Size = new Size(189, 25);
            txtDVTNVL.TabIndex = 4;
            // 
            // dtpNgayBD
            // 
            dtpNgayBD.aaLabelWidth = 70;
            dtpNgayBD.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayBD.BackColor = Color.White;
            dtpNgayBD.Label = "Ngày BD";
            dtpNgayBD.Location = new Point(16, 45);
            dtpNgayBD.Margin = new Padding(3, 2, 3, 2);
            dtpNgayBD.Name = "dtpNgayBD";
            dtpNgayBD.AllowEdit = true;
            dtpNgayBD.Size = new Size(194, 21);
            dtpNgayBD.TabIndex = 1;
            dtpNgayBD.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtpNgayKT
            // 
            dtpNgayKT.aaLabelWidth = 70;
            dtpNgayKT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayKT.BackColor = Color.White;
            dtpNgayKT.Label = "Ngày KT";
            dtpNgayKT.Location = new Point(220, 45);
            dtpNgayKT.Margin = new Padding(3, 2, 3, 2);
            dtpNgayKT.Name = "dtpNgayKT";
            dtpNgayKT.AllowEdit = true;
            dtpNgayKT.Size = new Size(218, 21);
            dtpNgayKT.TabIndex = 2;
            dtpNgayKT.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtDinhLuong
            // 
            txtDinhLuong.aaAcceptNextControl = false;
            txtDinhLuong.aaForeColor = SystemColors.WindowText;
            txtDinhLuong.aaLabelWidth = 80;
            txtDinhLuong.AllowEdit = true;
            txtDinhLuong.aaTextAlign = HorizontalAlignment.Right;
            txtDinhLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDinhLuong.BackColor = Color.White;
            txtDinhLuong.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            txtDinhLuong.Label = "Định lượng";
            txtDinhLuong.Location = new Point(444, 45);
            txtDinhLuong.Margin = new Padding(3, 2, 3, 2);
            txtDinhLuong.Name = "txtDinhLuong";
            txtDinhLuong.AllowEdit = true;
            txtDinhLuong.Size = new Size(189, 27);
            txtDinhLuong.TabIndex = 5;
            txtDinhLuong.aaKeyDown += new aaKeyDownHandler(txtDinhLuong_aaKeyDown);
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(cboMaKho);
            GroupBox1.Controls.Add(btnThemNVL);
            GroupBox1.Controls.Add(txtDVTNVL);
            GroupBox1.Controls.Add(txtDinhLuong);
            GroupBox1.Controls.Add(cboMaNVL);
            GroupBox1.Controls.Add(dtpNgayKT);
            GroupBox1.Controls.Add(dtpNgayBD);
            GroupBox1.Location = new Point(9, 102);
            GroupBox1.Margin = new Padding(3, 2, 3, 2);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Padding = new Padding(3, 2, 3, 2);
            GroupBox1.Size = new Size(806, 101);
            GroupBox1.TabIndex = 2;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "Nhập NVL";
            // 
            // cboMaKho
            // 
            cboMaKho.aaCodeWidth = 100;
            cboMaKho.aaLabel = "Kho hàng";
            cboMaKho.aaLabelWidth = 70;
            cboMaKho.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaKho.DisableEdit = false;
            cboMaKho.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            cboMaKho.Label = "Kho hàng";
            cboMaKho.Location = new Point(15, 67);
            cboMaKho.Margin = new Padding(5, 5, 7, 5);
            cboMaKho.Name = "cboMaKho";
            cboMaKho.Size = new Size(423, 24);
            cboMaKho.TabIndex = 3;
            // 
            // btnThemNVL
            // 
            btnThemNVL.Location = new Point(663, 33);
            btnThemNVL.Margin = new Padding(3, 2, 3, 2);
            btnThemNVL.Name = "btnThemNVL";
            btnThemNVL.Size = new Size(87, 34);
            btnThemNVL.TabIndex = 6;
            btnThemNVL.Text = "Thêm NVL";
            btnThemNVL.UseVisualStyleBackColor = true;
            btnThemNVL.Click += new EventHandler(btnThemNVL_Click);
            // 
            // txtID
            // 
            txtID.aaForeColor = SystemColors.WindowText;
            txtID.aaLabelWidth = 40;
            txtID.AllowEdit = false;
            txtID.aaTextAlign = HorizontalAlignment.Left;
            txtID.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtID.BackColor = Color.White;
            txtID.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            txtID.Label = "ID";
            txtID.Location = new Point(734, 70);
            txtID.Margin = new Padding(3, 2, 3, 2);
            txtID.Name = "txtID";
            txtID.AllowEdit = true;
            txtID.Size = new Size(99, 24);
            txtID.TabIndex = 31;
            txtID.Visible = false;
            // 
            // S06F_KBDinhLuong
            // 
            ClientSize = new Size(913, 531);
            Controls.Add(txtID);
            Controls.Add(GroupBox1);
            Controls.Add(cboMaMon);
            Controls.Add(txtDVTMon);
            Controls.Add(g);
            MaximizeBox = false;
            Name = "S06F_KBDinhLuong";
            Text = "KHAI BÁO ĐỊNH MỨC SX";
            Controls.SetChildIndex(g, 0);
            Controls.SetChildIndex(txtDVTMon, 0);
            Controls.SetChildIndex(cboMaMon, 0);
            Controls.SetChildIndex(GroupBox1, 0);
            Controls.SetChildIndex(txtID, 0);
            Controls.SetChildIndex(btnF4, 0);
            Controls.SetChildIndex(btnESC, 0);
            Controls.SetChildIndex(btnF3, 0);
            Controls.SetChildIndex(btnF2, 0);
            Controls.SetChildIndex(btnF5, 0);
            Controls.SetChildIndex(btnRefresh, 0);
            Controls.SetChildIndex(lblLineHeader, 0);
            ((ISupportInitialize)(g)).EndInit();
            GroupBox1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Chains with an empty code, so the form opens in New mode.
        /// </summary>
        public S06F_KBDinhLuong() : this("") { }
        public S06F_KBDinhLuong(string MaMon = "")
        {
            components = null;
            InitializeComponent();
            this.strID1 = MaMon;
            // An empty code means a new declaration; any other code opens its existing lines
            // read-only.
            Mode = string.IsNullOrEmpty(MaMon) ? Status_Form.New : Status_Form.ReadOnly;
            // Reads the lines for strID1 in the current language into dtInfo; in New mode strID1
            // is empty.
            Entity.LoadInfoAction = () => 
            {
                dtInfo = Db.FetchTable("S06F_GetData_DinhLuong",
                    "@MaMon", SqlDbType.NVarChar, this.strID1,
                    "@lang", SqlDbType.NVarChar, this.lg);
            };
        }

        #region --> Đóng hàm tạo <--
        protected override bool BeforeSave()
        {
            g.aaDeleteRowNull();

            foreach (DataRow item in Entity.dtInfo.Rows)
            {
                if (!DataUtil.CanAccess(item)) continue;
                // Counts the lines with this material, for example two lines with the same MaNVL
                // give Length 2, and the save stops at the first repeat.
                if ( Entity.dtInfo.Select(string.Format("MaNVL = '{0}'",item["MaNVL"])).Length > 1)
                {
                    Msg.Warning("Mã NVL " + item["MaNVL"].ToString() + " trùng nhau, đề nghị kiểm tra lại!");
                    return false;
                }
            }

            // CheckDataBeforeSave flags an empty dtInfo, so the else branch below only runs when
            // dtInfo.Rows[0] exists.
            string st = CheckDataBeforeSave();

            if (!string.IsNullOrEmpty(st))
            {
                Msg.Warning(st);
                return false;
            }
            else
            {
                // The save copies the form's boxes into the first line (FormEditEntity.Save): the
                // "Nhập NVL" boxes and txtID take that line back first, as a double-click on it does.
                UIForms.SetRowToControl(GroupBox1, dtInfo.Rows[0]);
                UIForms.SetRowToControl(txtID, dtInfo.Rows[0]);
                return base.BeforeSave();
            }
        }

        /// <summary>
        /// Asks for a Yes, then deletes every S06T_DinhLuong line for the selected item inside a
        /// transaction and closes the form; any exception is reported instead and the form stays
        /// open.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            try
            {
                string maMon = cboMaMon.SelectedValue;
                if (Msg.Question("Bạn có chắc muốn xoá định lượng của: " + maMon + " ?", "") != DialogResult.Yes) return;

                Db.ExecTranError(db =>
                {
                    db.ExecNonQuery(@"delete S06T_DinhLuong where MaMon=@MaMon",
                        "@MaMon", SqlDbType.NVarChar, maMon);
                });

                Msg.DeleteOk();
                Close();
            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }

        #endregion

        #region --> Setup form <--
        /// <summary>
        /// Both item boxes use the same item lookup, the start date defaults to today, the
        /// warehouse box starts on "KDL", and the grid's MaKho column edits through the warehouse
        /// lookup.
        /// </summary>
        protected override void Setupform()
        {
            cboMaMon.LookupKey = typeof(LookupHangHoaKhongMaBo);
            cboMaNVL.LookupKey = typeof(LookupHangHoaKhongMaBo);
            dtpNgayBD.Value = DateTime.Now;

            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaKho.SelectedValue = "KDL";
            g.RegisterComboEditor("MaKho", "LookupKho");
        }

        /// <summary>
        /// Returns the item row; callers read its DVT unit and its DaTaoDL flag.
        /// </summary>
        private DataTable LayThongTinMon(string MaMon)
        {
            return Db.FetchTable("S06S_LayThongTinHH", "@MaHang", SqlDbType.NVarChar, MaMon);
        }

        /// <summary>
        /// Only the grid's editing, adding and deleting are toggled; the header boxes keep their
        /// own state.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            g.AllowEditing = IsEnable;
            g.AllowDelete = IsEnable;
            g.AllowAddNew = IsEnable;
        }
        /// <summary>
        /// Builds one message from every failed check; an empty result means the data may be saved.
        /// The row check runs even after an item error, so both messages can appear together.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string tb = "";

            if (cboMaMon.IsEmpty)
            {
                tb += "Bạn chưa chọn hàng hóa.\r\n";
                cboMaMon.Focus();
            }
            else if (Mode == Status_Form.New)
            {
                // In New mode an item whose DaTaoDL is 1 already has lines and is rejected.
                DataTable dtMon = LayThongTinMon(Convert.ToString(cboMaMon.SelectedValue));
                if (dtMon.Rows.Count > 0 && dtMon.Rows[0]["DaTaoDL"].ToInt(0) == 1)
                {
                    tb += "Mã món này đã được tạo định lượng.\r\n";
                    cboMaMon.Focus();
                }
            }
            if (dtInfo.Rows.Count == 0) tb += "Bạn chưa nhập nguyên vật liệu.";

            return tb;
        }

        /// <summary>
        /// Writes the header item into each accessible line, so lines typed straight into the grid
        /// also carry MaMon.
        /// </summary>
        private void GetDataForSave()
        {
            foreach (DataRow row in dtInfo.Rows)
            {
                if (DataUtil.CanAccess(row))
                    row["MaMon"] = cboMaMon.SelectedValue;
            }
        }

        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            // Sends dtInfo's changes to S06T_DinhLuong, using this select as the table shape.
            db.UpdateTable("select * from S06T_DinhLuong", dtInfo);
        }

        #endregion

        #region --> Format grid <--
        protected override void FormatGrid()
        {
            // Clears the current row before the saved layout for "form name.g" is applied.
            g.Row = -1;
            g.SetFormatGrid(this.Name + "." + g.Name, 5);
        }
        #endregion

        #region Chế độ hiển thị (ReadOnly), thêm (New), sửa (EditMode)
        protected override void NewMode()
        {
            g.DataSource = dtInfo;
            cboMaMon.Enabled = true;
            cboMaMon.Focus();
        }
        /// <summary>
        /// Fills the header item and its unit from the first line, then locks the grid.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            g.DataSource = dtInfo;
            if (dtInfo.Rows.Count > 0)
            {
                cboMaMon.SelectedValue = Fields.ToText(dtInfo.Rows[0]["MaMon"], "");
                txtDVTMon.Text = Convert.ToString(dtInfo.Rows[0]["DVTMon"]);
            }
            SetEnableControl(false);
        }
        protected override void EditMode()
        {
            g.DataSource = dtInfo;
            SetEnableControl(true);
            // The item is locked while editing because every line is keyed to it.
            cboMaMon.Enabled = false;
            cboMaNVL.Focus();
        }
        #endregion

        #region --> Events <--
        private void cboMaMon_aaClickAddNew(object sender, EventArgs e)
        {
            new S00F_HangHoa().Show();
        }

        /// <summary>
        /// Fills the unit of a newly chosen item. If that item already has lines, it warns and
        /// keeps the focus on the box by turning off aaAcceptNextControl.
        /// </summary>
        private void cboMaMon_aaItemChanged(object sender, EventArgs e)
        {
            if (cboMaMon.IsEmpty) return;
            
            DataTable dt = LayThongTinMon(Convert.ToString(cboMaMon.SelectedValue));
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["DaTaoDL"].ToInt(0) == 1)
                {
                    Msg.Warning("Mã món này đã được tạo định lượng.");
                    cboMaMon.aaAcceptNextControl = false;
                    cboMaMon.Focus();
                    return;
                }
                else
                {
                    txtDVTMon.Text = Convert.ToString(dt.Rows[0]["DVT"]);
                }
            }
            cboMaMon.aaAcceptNextControl = true;
        }

        private void cboMaNVL_aaClickAddNew(object sender, EventArgs e)
        {
            new S00F_HangHoa().Show();
        }
        /// <summary>
        /// Copies the material's unit into txtDVTNVL when the lookup finds it.
        /// </summary>
        private void cboMaNVL_aaItemChanged(object sender, EventArgs e)
        {
            if (cboMaNVL.IsEmpty) return;
            DataTable dt = LayThongTinMon(Convert.ToString(cboMaNVL.SelectedValue));
            if (dt.Rows.Count > 0) txtDVTNVL.Text = Convert.ToString(dt.Rows[0]["DVT"]);
            cboMaNVL.aaAcceptNextControl = true;
        }

        /// <summary>
        /// Requires a material, a warehouse and a nonzero quantity before any line is touched.
        /// </summary>
        private void btnThemNVL_Click(object sender, EventArgs e)
        {
            if (cboMaNVL.IsEmpty)
            {
                Msg.Warning("Chưa chọn nguyên vật liệu");
                cboMaNVL.Focus();
                return;
            }
            if( cboMaKho.IsEmpty )
            {
                Msg.Warning("Chưa chọn kho xuất cho Nguyên vật liệu.");
                cboMaKho.Focus();
                return;
            }
            if (txtDinhLuong.NumValue == 0)
            {
                Msg.Warning("Chưa nhập định lượng");
                txtDinhLuong.Focus();
                return;
            }

            DataRow row = null;
            // A line with the same ID and material is updated in place; otherwise a new line is
            // appended.
            var selectedRow = dtInfo.Select("ID = '" + txtID.Text + "' and MaNVL='" + cboMaNVL.SelectedValue + "'");
            if (selectedRow.Length >= 1)
            {
                row = selectedRow[0];
            }
            else
            {
                row = dtInfo.NewRow();
                dtInfo.Rows.Add(row);
            }

            // Copies the form's boxes into the line, then adds the display names that the boxes
            // hold only as lookup text.
            UIForms.GetDataFromControl(this, row);
            row["TenKho"] = cboMaKho.aaValueName;
            row["TenNVL"] = cboMaNVL.aaValueName;
            cboMaNVL.Focus();
            cboMaNVL.aaAcceptNextControl = false;

            // After an append to a table of two lines, the count is 3 and txtID becomes "3".
            txtID.Text = Convert.ToString(dtInfo.Rows.Count);

        }

        /// <summary>
        /// Enter in the quantity box adds the line as the button does.
        /// </summary>
        private void txtDinhLuong_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            
            btnThemNVL.Focus();
            btnThemNVL_Click(null, null);
        }

        /// <summary>
        /// Finds the clicked line by material and ID and loads it back into the boxes, txtID
        /// included, so the next add overwrites that line.
        /// </summary>
        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CoreCols.GetString("MaNVL", g))) return;
            string maNVL = CoreCols.GetString("MaNVL", g);
            string ID = CoreCols.GetString("ID", g);
            
            DataRow row = DataUtil.SelectOne(dtInfo, "MaNVL='" + maNVL + "' and ID=" + ID);
            if (row != null)
            {
                UIForms.SetRowToControl(this, row);
            }
        }

        private void lnkRefesh_LinkClicked(object sender, EventArgs e)
        {

        }

        private void g_AfterEdit(object sender, RowColEventArgs e)
        {

        }

        private void g_StartEdit(object sender, RowColEventArgs e)
        {

        }
        #endregion
    }
}
