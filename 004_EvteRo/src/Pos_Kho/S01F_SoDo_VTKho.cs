/*
 * Shows a warehouse location map: after a warehouse is picked in cboMaKho, LoadData fills flpMain
 * with one S01F_ViTriKho_DayKho panel per aisle that has locations in that warehouse. Clicking a
 * location in a panel runs OnSelectedViTri, which loads that location's row into the
 * grpSelectedViTri side panel and records the panel in Current. btnLuuViTri_Click writes the side
 * panel back to S00T_DMViTriKho and asks Current to refresh. The F4 button recomputes stock per
 * location through a stored procedure and then rebuilds the map, while F3 and btnXemHangTon open
 * the on-hand report.
 */
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using EvteRo.PosDanhMuc;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    [MenuForm("S01F_SoDo_VTKho")]
    public class S01F_SoDo_VTKho : SydaraFormEdit, IFormAddTap
    {
        private AdaGrid g;
        private SydaraSearch txtTimKiem;
        private SydaraComboBox cboRef;
        private Panel panel1;
        private SydaraComboBox cboMaKho;
        private Label label2;
        private FlowLayoutPanel flpMain;
        private GroupBox grpSelectedViTri;
        private SydaraTextBox txtTenViTri;
        private SydaraTextBox txtMaViTri;
        private SydaraTextBox txtMaDay;
        private SydaraTextBox txtMaTang;
        private SydaraTextBox txtMaKe;
        private SydaraTextBox txtGhiChu;
        private SydaraNumber txtSLTonToiDa;
        private SydaraNumber txtSLTon;
        private FontAwesome.Sharp.NormalButton btnLuuViTri;
        private FontAwesome.Sharp.NormalButton btnXemHangTon;
        /// <summary>
        /// Settings shared by load, delete and button setup: grid column names, the table used by
        /// the delete path, and RowID as the key column.
        /// </summary>
        private ActionDMItem act = new ActionDMItem() { Name = "S01F_SoDo_VTKho", TableName = "S10T_ViTri_SLTon", Text = "Sơ đồ vị trí kho", ColID = "RowID" };
        /// <summary>
        /// Aisle panel that raised the latest selection; stays null until a location is clicked.
        /// </summary>
        private S01F_ViTriKho_DayKho Current = null;
        private System.ComponentModel.IContainer components = null;

        public S01F_SoDo_VTKho()
        {
            DisableEntity = true;
            InitializeComponent();
        }

        /// <summary>
        /// cboMaKho needs its LookupKey before LoadData is called, so the combo is fed from
        /// LookupKho and then set to its first warehouse.
        /// </summary>
        private void S00F_DMChung_Load(object sender, EventArgs e)
        {
            if (act == null)
            {
                Close();
                return;
            }
            Text = act.Text;
            if (!string.IsNullOrEmpty(act.ColID))
                g.Options.ColID = act.ColID;
            g.Options.GridName = string.IsNullOrEmpty(act.GridView) ? act.Name + ".g" : act.GridView;
            foreach (var item in act.ComboEditors)
                g.RegisterComboEditor(item.Key, item.Value);
            EnableButton(true, true, false, true, true);
            cboMaKho.LookupKey = typeof(LookupKho);
            HideControl();
            act.BeforeSelect?.Invoke();
            grpSelectedViTri.Tag = "N";
            cboMaKho.LoadData();
            cboMaKho.SelectFirstItem();
        }

        /// <summary>
        /// Overrides the designer visibility: btnF3 and btnRefresh start hidden in
        /// InitializeComponent and are shown here, while F2 and F5 stay hidden.
        /// </summary>
        private void HideControl()
        {
            btnF2.Visible = false;
            btnF3.Visible = true;
            btnF4.Visible = true;
            btnRefresh.Visible = true;
            btnF5.Visible = false;
        }

        private void GetList()
        {

        }

        /// <summary>
        /// Only aisles with Huy = 0 that have at least one location in the selected warehouse are
        /// listed, ordered by STT and then Ma.
        /// </summary>
        private void LoadData()
        {
            // Clear
            flpMain.Controls.Clear();

            // Lấy danh sách dãy kho
            var danhSachDayKho = Db.Query<CodeNameItem>(@"select Code = Ma, Name = Ten_V from S00T_DMDayKho WHERE Huy = 0
 AND Ma IN(SELECT DISTINCT MaDay FROM dbo.S00T_DMViTriKho WHERE MaKho=@MaKho) order by STT,Ma", "@MaKho", SqlDbType.NVarChar, cboMaKho.SelectedValue);

            // Tạo ViTrikho_Day và bắt đầu load dữ liệu
            flpMain.Invoke(new MethodInvoker(() =>
            {
                // Invoke runs each change on the thread that owns flpMain, so these calls work
                // even when UIBlock.Block runs LoadData off the UI thread.
                flpMain.Controls.Clear();
            }));

            foreach (var item in danhSachDayKho)
            {
                // Width leaves 100 pixels of margin, so a 1431-pixel form gives 1331-pixel aisle
                // panels.
                var pnlDayKho = new S01F_ViTriKho_DayKho()
                {
                    Width = Width - 100,
                    Name = "flpDayKho_" + item.Code,
                    DayKho = item,
                    MaKho = cboMaKho.SelectedValue
                };
                // The lambda captures this aisle's panel, so Current always names the panel the
                // clicked location belongs to.
                pnlDayKho.OnSelectedViTri = (row) =>
                {
                    Current = pnlDayKho;
                    OnSelectedViTri(row);
                };
                flpMain.Invoke(new MethodInvoker(() =>
                {
                    flpMain.Controls.Add(pnlDayKho);
                }));
            }
        }

        private void OnSelectedViTri(ViTriKhoRow row)
        {
            // The PosThietLap setting chooses which stock column is read, and both queries alias
            // it as SLTon so txtSLTon binds the same way.
            var sql = PosThietLap.IV_SodokhoTheoSoLuongCW ?
                "SELECT MaViTri, TenViTri=TenViTri_V, LoaiViTri, NhomViTri, MaDay, MaTang, MaKe, MaKho, GhiChu, MoTa, slcwton as SLTon, SLTonToiDa  FROM S00T_DMViTriKho WHERE MaViTri=@MaViTri" :
                "SELECT MaViTri, TenViTri=TenViTri_V, LoaiViTri, NhomViTri, MaDay, MaTang, MaKe, MaKho, GhiChu, MoTa, SLTon as SLTon, SLTonToiDa  FROM S00T_DMViTriKho WHERE MaViTri=@MaViTri";
            var data = Db.FetchTable(sql, "@MaViTri", SqlDbType.NVarChar, row.Id);
            // An unknown location code still yields one blank row, so SetRowToControl clears the
            // side panel instead of keeping the last values.
            if (!(data.Rows.Count > 0))
                data.Rows.Add(data.NewRow());

            UIForms.SetRowToControl(grpSelectedViTri, data.Rows[0]);
            // Set after binding so the aisle, shelf, level, code and stock stay read-only whatever
            // the binding changes.
            txtMaDay.AllowEdit = false;
            txtMaKe.AllowEdit = false;
            txtMaTang.AllowEdit = false;
            txtSLTon.AllowEdit = false;
            txtMaViTri.AllowEdit = false;
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            UIBlock.Block(this, () =>
            {
                // Recomputes location stock as of now, with @type 0, and then rebuilds the map so
                // the panels show the new quantities.
                Db.ProcNonQuery("S01S_CapNhatSLTon_ViTriKho",
                    "@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                    "@type", System.Data.SqlDbType.Int, 0);
                LoadData();
            });
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // The grid row must be above 0 and must have a key value, and the user must confirm,
            // before anything is changed.
            if (g.Row <= 0) return;

            var sName = "";
            if (!string.IsNullOrEmpty(act.ColID))
                sName = CoreCols.GetString(act.ColID, g);

            if (string.IsNullOrEmpty(sName)) { return; }

            if (Msg.Question($"Bạn có chắc muốn xóa: {sName}?") != DialogResult.Yes) return;

            // A referenced record with a Huy column is only flagged as cancelled in the grid and
            // in the table, and without a Huy column the delete is refused.
            if (act.ShouldCheckRef && DataUtil.CheckExistData(act.TableName, act.ColCheckExists, sName) > 0)
            {
                if (g.Cols.Contains("Huy"))
                {
                    CoreCols.SetValue("Huy", g, true);
                    CoreCols.SetValue("NgayHuy", g, DateTime.Now);
                    CoreCols.SetValue("UserHuy", g, CurrentUser.User);
                    if (!string.IsNullOrEmpty(act.ColID))
                    {
                        Db.ExecNonQuery(string.Format("UPDATE {0} SET Huy = 1, UserHuy = @User, NgayHuy = GETDATE() where {1} = @ID",
                            act.TableName, act.ColID),
                            "@User", SqlDbType.NVarChar, CurrentUser.User,
                            "@ID", SqlDbType.NVarChar, Convert.ToString(g.GetValue(act.ColID)));
                        GetList();
                    }
                }
                else
                {
                    Msg.Warning($"{sName} đang được tham chiếu trong chứng từ, không được xóa!");
                    return;
                }
            }
            else
            {
                // An unreferenced record is also flagged when Huy exists, and otherwise its grid
                // row is removed.
                if (g.Cols.Contains("Huy"))
                {
                    CoreCols.SetValue("Huy", g, true);
                    CoreCols.SetValue("NgayHuy", g, DateTime.Now);
                    CoreCols.SetValue("UserHuy", g, CurrentUser.User);
                    if (!string.IsNullOrEmpty(act.ColID))
                    {
                        Db.ExecNonQuery(string.Format("UPDATE {0} SET Huy = 1, UserHuy = @User, NgayHuy = GETDATE() where {1} = @ID",
                            act.TableName, act.ColID),
                            "@User", SqlDbType.NVarChar, CurrentUser.User,
                            "@ID", SqlDbType.NVarChar, Convert.ToString(g.GetValue(act.ColID)));
                        GetList();
                    }
                }
                else
                    g.Rows.Remove(g.Row);
            }
            // Refreshes through F4 only when that button can be clicked.
            if (btnF4.Visible && btnF4.Enabled) btnF4.PerformClick();
            Msg.DeleteOk();
        }

        /// <summary>
        /// Makes the grid read-only and then applies the column and row locks from act.
        /// </summary>
        private void EnableButton(bool Sua, bool Them, bool Luu, bool Xoa, bool Import = false, bool Export = true)
        {
            g.AllowEditing = false;

            if (act.LockFieldGrid != null)
            {
                foreach (var field in act.LockFieldGrid)
                {
                    g.Column(field).AllowEdit(false);
                }
            }

            if (act.LockRowGv != null && act.LockRowGv.Count > 0)
            {
                foreach (var item in act.LockRowGv)
                {
                    g.LockRow(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// Every warehouse change rebuilds the whole map under UIBlock.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            UIBlock.Block(this, () => { LoadData(); });
        }

        protected override void btnF3_Click(object sender, EventArgs e)
        {
            var f = new Pos_BaoCao.S10F_Onhand();
            MainUI.ShowDialog(f);
        }
        /// <summary>
        /// Reads the stored row for the shown code, overwrites it with the side panel's values and
        /// saves it through QueryUpdateTable. It then asks the aisle panel to reload using the
        /// level and shelf fields.
        /// </summary>
        private void btnLuuViTri_Click(object sender, EventArgs e)
        {
            if (txtMaViTri.IsEmpty) return;

            var data = Db.FetchTable("SELECT * FROM S00T_DMViTriKho WHERE MaViTri=@MaViTri", "@MaViTri", SqlDbType.NVarChar, txtMaViTri.Text);
            UIForms.GetDataFromControl(grpSelectedViTri, data.Rows[0]);
            Db.QueryUpdateTable("select * from S00T_DMViTriKho", data);
            Msg.SaveOk();

            if (Current != null)
            {
                Current.ReloadMaViTri(txtMaTang.Text, txtMaKe.Text);
            }
        }

        private void btnXemHangTon_Click(object sender, EventArgs e)
        {
            // Opens the on-hand report limited to the shown location and warehouse.
            var f = new Pos_BaoCao.S10F_Onhand();
            f.MaViTri = txtMaViTri.Text;
            f.MaKho = cboMaKho.SelectedValue;
            MainUI.ShowDialog(f);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex(x, 0) moves x to the front, so grpSelectedViTri, set last, ends up
        /// frontmost. g is set first, ends up backmost, and lies under flpMain, which covers its
        /// area from 401,163.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S01F_SoDo_VTKho));
            this.g = new PrineVo.AdaGrid();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.cboRef = new PrineVo.SydaraComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.flpMain = new System.Windows.Forms.FlowLayoutPanel();
            this.grpSelectedViTri = new System.Windows.Forms.GroupBox();
            this.btnLuuViTri = new FontAwesome.Sharp.NormalButton();
            this.txtSLTonToiDa = new PrineVo.SydaraNumber();
            this.txtSLTon = new PrineVo.SydaraNumber();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.txtMaKe = new PrineVo.SydaraTextBox();
            this.txtMaTang = new PrineVo.SydaraTextBox();
            this.txtMaDay = new PrineVo.SydaraTextBox();
            this.txtTenViTri = new PrineVo.SydaraTextBox();
            this.txtMaViTri = new PrineVo.SydaraTextBox();
            this.btnXemHangTon = new FontAwesome.Sharp.NormalButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.panel1.SuspendLayout();
            this.grpSelectedViTri.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.Location = new System.Drawing.Point(1356, 8);
            // 
            // btnF4
            // 
            this.btnF4.Location = new System.Drawing.Point(1024, 7);
            this.btnF4.Size = new System.Drawing.Size(199, 34);
            this.btnF4.Text = "Cập nhật tồn hiện tại";
            // 
            // btnF5
            // 
            this.btnF5.Location = new System.Drawing.Point(666, 8);
            this.btnF5.Size = new System.Drawing.Size(62, 33);
            this.btnF5.Visible = false;
            // 
            // btnF2
            // 
            this.btnF2.Location = new System.Drawing.Point(578, 8);
            this.btnF2.Size = new System.Drawing.Size(62, 33);
            this.btnF2.Visible = false;
            // 
            // btnF3
            // 
            this.btnF3.Location = new System.Drawing.Point(782, 7);
            this.btnF3.Size = new System.Drawing.Size(236, 35);
            this.btnF3.Text = "Kiểm tra tồn theo mã hàng";
            this.btnF3.Visible = false;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(472, 8);
            this.btnRefresh.Size = new System.Drawing.Size(85, 33);
            this.btnRefresh.Visible = false;
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1439, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(401, 163);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Both;
            this.g.Size = new System.Drawing.Size(452, 350);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 102;
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(293, 1);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(8, 3);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(315, 23);
            this.txtTimKiem.TabIndex = 103;
            this.txtTimKiem.Tag = "N";
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.Visible = false;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // cboRef
            // 
            this.cboRef.aaCodeWidth = 150;
            this.cboRef.aaLabel = "Ref";
            this.cboRef.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboRef.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboRef.Label = "Ref";
            this.cboRef.Location = new System.Drawing.Point(375, 176);
            this.cboRef.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboRef.Name = "cboRef";
            this.cboRef.aaLabelWidth = 0;
            this.cboRef.Size = new System.Drawing.Size(395, 25);
            this.cboRef.TabIndex = 104;
            this.cboRef.Tag = "N";
            this.cboRef.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cboMaKho);
            this.panel1.Controls.Add(this.txtTimKiem);
            this.panel1.Location = new System.Drawing.Point(4, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1425, 29);
            this.panel1.TabIndex = 1514;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.label2.Location = new System.Drawing.Point(901, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(295, 25);
            this.label2.TabIndex = 105;
            this.label2.Text = "Chọn kho để hiển thị sơ đồ vị trí";
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaCodeWidth = 180;
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.aaLabelWidth = 100;
            this.cboMaKho.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.BackColor = System.Drawing.Color.Transparent;
            this.cboMaKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(331, 2);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(524, 25);
            this.cboMaKho.TabIndex = 318;
            this.cboMaKho.aaItemChanged += new System.EventHandler(this.cboMaKho_aaItemChanged);
            // 
            // flpMain
            // 
            this.flpMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpMain.AutoScroll = true;
            this.flpMain.Location = new System.Drawing.Point(4, 82);
            this.flpMain.Name = "flpMain";
            this.flpMain.Size = new System.Drawing.Size(1167, 623);
            this.flpMain.TabIndex = 1518;
            // 
            // grpSelectedViTri
            // 
            this.grpSelectedViTri.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSelectedViTri.Controls.Add(this.btnXemHangTon);
            this.grpSelectedViTri.Controls.Add(this.btnLuuViTri);
            this.grpSelectedViTri.Controls.Add(this.txtSLTonToiDa);
            this.grpSelectedViTri.Controls.Add(this.txtSLTon);
            this.grpSelectedViTri.Controls.Add(this.txtGhiChu);
            this.grpSelectedViTri.Controls.Add(this.txtMaKe);
            this.grpSelectedViTri.Controls.Add(this.txtMaTang);
            this.grpSelectedViTri.Controls.Add(this.txtMaDay);
            this.grpSelectedViTri.Controls.Add(this.txtTenViTri);
            this.grpSelectedViTri.Controls.Add(this.txtMaViTri);
            this.grpSelectedViTri.Location = new System.Drawing.Point(1177, 81);
            this.grpSelectedViTri.Name = "grpSelectedViTri";
            this.grpSelectedViTri.Size = new System.Drawing.Size(250, 621);
            this.grpSelectedViTri.TabIndex = 1519;
            this.grpSelectedViTri.TabStop = false;
            this.grpSelectedViTri.Text = "Vị trí đang chọn";
            // 
            // btnLuuViTri
            // 
            this.btnLuuViTri.BackColor = System.Drawing.Color.White;
            this.btnLuuViTri.BorderRadius = 5;
            this.btnLuuViTri.BorderSize = 1;
            this.btnLuuViTri.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnLuuViTri.FlatAppearance.BorderSize = 0;
            this.btnLuuViTri.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLuuViTri.ForeColor = System.Drawing.Color.Gray;
            this.btnLuuViTri.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnLuuViTri.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnLuuViTri.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLuuViTri.IconSize = 22;
            this.btnLuuViTri.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLuuViTri.Kind = FontAwesome.Sharp.ButtonKind.Outline;
            this.btnLuuViTri.Location = new System.Drawing.Point(161, 460);
            this.btnLuuViTri.Name = "btnLuuViTri";
            this.btnLuuViTri.Padding = new System.Windows.Forms.Padding(1);
            this.btnLuuViTri.Size = new System.Drawing.Size(81, 34);
            this.btnLuuViTri.TabIndex = 11;
            this.btnLuuViTri.Text = "Lưu";
            this.btnLuuViTri.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLuuViTri.UseVisualStyleBackColor = false;
            this.btnLuuViTri.Click += new System.EventHandler(this.btnLuuViTri_Click);
            // 
            // txtSLTonToiDa
            // 
            this.txtSLTonToiDa.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSLTonToiDa.AllowEdit = true;
            this.txtSLTonToiDa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSLTonToiDa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSLTonToiDa.BackColor = System.Drawing.Color.White;
            this.txtSLTonToiDa.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtSLTonToiDa.Label = "Tồn tối đa";
            this.txtSLTonToiDa.LabelHorizontal = true;
            this.txtSLTonToiDa.Location = new System.Drawing.Point(134, 189);
            this.txtSLTonToiDa.Name = "txtSLTonToiDa";
            this.txtSLTonToiDa.AllowEdit = true;
            this.txtSLTonToiDa.Size = new System.Drawing.Size(110, 55);
            this.txtSLTonToiDa.TabIndex = 10;
            // 
            // txtSLTon
            // 
            this.txtSLTon.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSLTon.AllowEdit = false;
            this.txtSLTon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSLTon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSLTon.BackColor = System.Drawing.Color.White;
            this.txtSLTon.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtSLTon.Label = "Số lượng tồn";
            this.txtSLTon.LabelHorizontal = true;
            this.txtSLTon.Location = new System.Drawing.Point(6, 189);
            this.txtSLTon.Name = "txtSLTon";
            this.txtSLTon.AllowEdit = true;
            this.txtSLTon.Size = new System.Drawing.Size(122, 55);
            this.txtSLTon.TabIndex = 9;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtGhiChu.Label = "Ghi chú";
            this.txtGhiChu.LabelHorizontal = true;
            this.txtGhiChu.Location = new System.Drawing.Point(0, 263);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Size = new System.Drawing.Size(242, 110);
            this.txtGhiChu.TabIndex = 5;
            // 
            // txtMaKe
            // 
            this.txtMaKe.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaKe.MaxLength = 100;
            this.txtMaKe.AllowEdit = false;
            this.txtMaKe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaKe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaKe.BackColor = System.Drawing.Color.White;
            this.txtMaKe.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaKe.Label = "Kệ";
            this.txtMaKe.LabelHorizontal = true;
            this.txtMaKe.Location = new System.Drawing.Point(168, 24);
            this.txtMaKe.Name = "txtMaKe";
            this.txtMaKe.AllowEdit = true;
            this.txtMaKe.Size = new System.Drawing.Size(81, 48);
            this.txtMaKe.TabIndex = 4;
            // 
            // txtMaTang
            // 
            this.txtMaTang.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaTang.MaxLength = 100;
            this.txtMaTang.AllowEdit = false;
            this.txtMaTang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaTang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTang.BackColor = System.Drawing.Color.White;
            this.txtMaTang.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTang.Label = "Tầng";
            this.txtMaTang.LabelHorizontal = true;
            this.txtMaTang.Location = new System.Drawing.Point(87, 24);
            this.txtMaTang.Name = "txtMaTang";
            this.txtMaTang.AllowEdit = true;
            this.txtMaTang.Size = new System.Drawing.Size(81, 48);
            this.txtMaTang.TabIndex = 3;
            // 
            // txtMaDay
            // 
            this.txtMaDay.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaDay.MaxLength = 100;
            this.txtMaDay.AllowEdit = false;
            this.txtMaDay.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaDay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaDay.BackColor = System.Drawing.Color.White;
            this.txtMaDay.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaDay.Label = "Dãy";
            this.txtMaDay.LabelHorizontal = true;
            this.txtMaDay.Location = new System.Drawing.Point(6, 24);
            this.txtMaDay.Name = "txtMaDay";
            this.txtMaDay.AllowEdit = true;
            this.txtMaDay.Size = new System.Drawing.Size(81, 48);
            this.txtMaDay.TabIndex = 2;
            // 
            // txtTenViTri
            // 
            this.txtTenViTri.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtTenViTri.AllowEdit = true;
            this.txtTenViTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenViTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenViTri.BackColor = System.Drawing.Color.White;
            this.txtTenViTri.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtTenViTri.Label = "Tên vị trí";
            this.txtTenViTri.LabelHorizontal = true;
            this.txtTenViTri.Location = new System.Drawing.Point(6, 128);
            this.txtTenViTri.Name = "txtTenViTri";
            this.txtTenViTri.AllowEdit = true;
            this.txtTenViTri.Size = new System.Drawing.Size(238, 48);
            this.txtTenViTri.TabIndex = 1;
            // 
            // txtMaViTri
            // 
            this.txtMaViTri.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaViTri.AllowEdit = true;
            this.txtMaViTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaViTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaViTri.BackColor = System.Drawing.Color.White;
            this.txtMaViTri.Font = new System.Drawing.Font("Arial", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaViTri.Label = "Mã vị trí";
            this.txtMaViTri.LabelHorizontal = true;
            this.txtMaViTri.Location = new System.Drawing.Point(6, 77);
            this.txtMaViTri.Name = "txtMaViTri";
            this.txtMaViTri.AllowEdit = true;
            this.txtMaViTri.Size = new System.Drawing.Size(238, 48);
            this.txtMaViTri.TabIndex = 0;
            // 
            // btnXemHangTon
            // 
            this.btnXemHangTon.BackColor = System.Drawing.Color.White;
            this.btnXemHangTon.BorderRadius = 5;
            this.btnXemHangTon.BorderSize = 1;
            this.btnXemHangTon.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnXemHangTon.FlatAppearance.BorderSize = 0;
            this.btnXemHangTon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXemHangTon.ForeColor = System.Drawing.Color.Gray;
            this.btnXemHangTon.IconChar = FontAwesome.Sharp.IconChar.ChartSimple;
            this.btnXemHangTon.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnXemHangTon.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXemHangTon.IconSize = 22;
            this.btnXemHangTon.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnXemHangTon.Kind = FontAwesome.Sharp.ButtonKind.Outline;
            this.btnXemHangTon.Location = new System.Drawing.Point(7, 386);
            this.btnXemHangTon.Name = "btnXemHangTon";
            this.btnXemHangTon.Padding = new System.Windows.Forms.Padding(1);
            this.btnXemHangTon.Size = new System.Drawing.Size(235, 34);
            this.btnXemHangTon.TabIndex = 11;
            this.btnXemHangTon.Text = "Xem mặt hàng tồn ở vị trí";
            this.btnXemHangTon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnXemHangTon.UseVisualStyleBackColor = false;
            this.btnXemHangTon.Click += new System.EventHandler(this.btnXemHangTon_Click);
            // 
            // S01F_SoDo_VTKho
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1431, 711);
            this.Controls.Add(this.grpSelectedViTri);
            this.Controls.Add(this.flpMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cboRef);
            this.Controls.Add(this.g);
            this.Name = "S01F_SoDo_VTKho";
            this.Text = "Sơ đồ vị trí kho";
            this.Load += new System.EventHandler(this.S00F_DMChung_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.cboRef, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.flpMain, 0);
            this.Controls.SetChildIndex(this.grpSelectedViTri, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.grpSelectedViTri.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
