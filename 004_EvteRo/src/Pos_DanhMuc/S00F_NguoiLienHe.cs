/*
 * Edits the contact rows of table S00T_DSLienHe for one object type and the customer chosen in
 * cboMaKH. On load, both combo boxes get the customer lookup, the customer code passed to the
 * constructor is selected, and GetData queries the rows into dtInfo and binds them to the grid.
 * Choosing another customer runs the query again. Saving with F4 sets the object type and the
 * selected customer on each named row, writes dtInfo back in one transaction and then reloads it.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_DanhMuc
{
    public class S00F_NguoiLienHe : SydaraForm
    {
        private DataTable dtInfo;
        /// <summary>
        /// Customer code given to the constructor. LoadData puts it into cboMaKH, and it may be
        /// null.
        /// </summary>
        private string MaKH;
        
        // ObjectType mặc định là 1 (Khách hàng)
        private int objectType = 1; 
        private FlatGrid g;
        private FontAwesome.Sharp.SecondaryButton btnF5;
        private Label label1;
        private Label label2;
        private SydaraSearch txtTImKiem;
        private IContainer components = null;
        private SydaraComboBox cboMaKH;
        private SydaraComboBox editorMaKH;

        /// <summary>
        /// MaKH is only read later in the Load handler, so storing it after InitializeComponent is
        /// enough.
        /// </summary>
        public S00F_NguoiLienHe(string maKH = null)
        {
            this.InitializeComponent();

            // Bắt sự kiện bắt đầu sửa dòng trên Grid
            this.g.StartEdit += new EventHandler<FlatEditEventArgs>(this.g_StartEdit);

            MaKH = maKH; // Đóng gói đối số dòng truyền vào
        }

        private void S00F_NguoiLienHe_Load(object sender, EventArgs e)
        {
            #region Scaffold: S00M_DSLienHe/Grid/S00F_NguoiLienHe/Form_Load

            // Gán Grid tìm kiếm = g

            txtTImKiem.FlatGrid = this.g;

            LoadData();

            #endregion

        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                // Đóng gói đối số ra biến
               
                var CoSoChamSocID = this.cboMaKH.SelectedValue;

                // Xóa dòng rỗng
                g.aaDeleteRowNull();
                foreach (var dr in dtInfo.Rows.Cast<DataRow>())
                {
                    if (dr.CanAccess())
                    {
                        var ContactName = dr["ContactName"].ToText();



                        // Rows with an empty ContactName are left untouched and keep whatever
                        // ObjectType and ObjectID they already had.
                        if (!string.IsNullOrEmpty(ContactName))
                        {
                            dr["ObjectType"] = objectType;
                            // Every named row is moved to the customer now selected in cboMaKH.
                            // This overwrites any ObjectID set per row through editorMaKH.
                            dr["ObjectID"] = CoSoChamSocID;

                            // A 620-character name is saved as its first 500 characters.
                            dr["ContactName"] = ContactName.Length > 500 ? ContactName.Substring(0, 500) : ContactName;

                          
                        }
                    }
                }

                // The save confirmation appears only if SaveData did not throw. SaveData also
                // replaces dtInfo with a fresh query.
                SaveData();
                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                Msg.SaveError(ex);
            }
        }

        // Phím F5: xóa dòng đang chọn
        private void S00F_NguoiLienHe_KeyDown(object sender, KeyEventArgs e)
        {
            // The F5 shortcut does nothing while the delete button is hidden or disabled.
            if (e.KeyCode == Keys.F5 && btnF5.Enabled && btnF5.Visible)
            {
                this.btnF5_Click(null, null);
            }
        }

        private void GetData()
        {

            #region Scaffold: S00M_DSLienHe/DataGet/S00F_NguoiLienHe/FormLoad

            // Single quotes in the selected value are doubled, so O'Neil becomes O''Neil. A null
            // selection formats as an empty string, giving ObjectID = ''.
            var aaStrSQL = string.Format(@"SELECT dc.*
                        FROM S00T_DSLienHe dc
                        WHERE dc.ObjectType = {0} AND dc.ObjectID = '{1}'", objectType, cboMaKH.SelectedValue?.Replace("'", "''"));
            dtInfo = Db.QueryReturnTable(aaStrSQL);


            // Redrawing stays off while the data is bound and the grid is formatted, then is
            // turned back on.
            g.Redraw = false;
            g.DataSource = dtInfo;
            this.FormatGrid();
            g.Redraw = true;
            g.Focus();

            #endregion

        }

        private void SaveData()
        {
            // The reload runs only after the transaction delegate returns. An exception skips it
            // and reaches the caller.
            Db.ExecTran(db =>
            {
                #region Scaffold: S00M_DSLienHe/DataSet/S00F_NguoiLienHe/FormSave

                db.UpdateTable("SELECT * FROM S00T_DSLienHe", dtInfo);

                #endregion

            });
            // Tải lại dữ liệu sau khi cập nhật

            GetData();
        }

        private void FormatGrid()
        {
            #region Scaffold: S00M_DSLienHe/Grid/S00F_NguoiLienHe/FormatGrid

            var g = this.g;
            g.SetFormatGrid("S00F_NguoiLienHe.g");
            #endregion

        }

        /// <summary>
        /// The lookup types must be set before SelectedValue is assigned and before GetData reads
        /// the selection.
        /// </summary>
        private void LoadData()
        {
            #region Scaffold: S00M_DSLienHe/DataSet/S00F_NguoiLienHe/FormLoad

            #region lOAD DỮ LIỆU LOOKUP KHACH HANG 


            cboMaKH.LookupKey = typeof(LookupKhachHang);
            editorMaKH.LookupKey = typeof(LookupKhachHang);

            #endregion
            
            // Truyền mã khách hàng để lọc.
            cboMaKH.SelectedValue = MaKH;
            
            // Gọi hàm Load dữ liệu
            GetData();

            #endregion

        }

        private void btnF5_Click(object sender, EventArgs e)
        {

            // Xóa dòng đang chọn
            if (g.Row < 0) return;
            // The confirmation shows the ContactName of the current row. Answering anything but
            // Yes keeps the row.
            if (Msg.ConfirmDelete(CoreCols.GetString("ContactName", g)) != DialogResult.Yes) return;
            g.RemoveItem(g.Row);
        }

        public override bool IsHasChange()
        {
            // Returns true when dtInfo holds any added, modified or deleted rows. dtInfo must
            // already be loaded.
            if ((dtInfo.GetChanges()) != null) return true;

            return false;
        }

        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            // Changing the customer replaces dtInfo, so edits that were not saved are dropped.
            this.GetData();
        }

        // Action bắt đầu cho phép sửa trên Grid
        private void g_StartEdit(object sender, FlatEditEventArgs e)
        {
           
        }

      
        private void editorMaKH_Load(object sender, EventArgs e)
        {

        }

        private void editorMaKH_aaItemChanged(object sender, EventArgs e)
        {
            try
            {
                // Writes ObjectID and TenKH into the current row only when the chosen code differs
                // from the stored one. Editing then moves to the AdressName column, and any
                // exception is swallowed.
                string MaKhachHang = editorMaKH.SelectedValue;
                string TenKhachHang = editorMaKH.aaValueName;

                g.EditorText = editorMaKH.SelectedValue;
                if (!(g.GetValueString("ObjectID") ?? "").Equals(MaKhachHang))
                {
                    // Gán kết quả lấy ra grid
                    g[g.Row, "ObjectID"] = MaKhachHang;
                    g[g.Row, "TenKH"] = TenKhachHang;
                }

                g.StartEditing(g.Row, g.Cols["AdressName"].Index);
            }
            catch
            {
                // ignored
            }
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
        /// The grid's aaColNotNull names ObjectID and ContactName. editorMaKH starts hidden and out
        /// of the tab order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle18 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle19 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle20 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle21 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_NguoiLienHe));
            g = new FlatGrid();
            btnF5 = new FontAwesome.Sharp.SecondaryButton();
            label1 = new Label();
            label2 = new Label();
            txtTImKiem = new SydaraSearch();
            cboMaKH = new SydaraComboBox();
            editorMaKH = new SydaraComboBox();
            ((System.ComponentModel.ISupportInitialize)g).BeginInit();
            SuspendLayout();
            // 
            // g
            // 
            g.aaColNotNull = "ObjectID,ContactName";
            g.AllowMerging = FlatMergeMode.None;
            g.AllowUserToOrderColumns = true;
            g.AllowUserToResizeRows = false;
            g.AlternateRowBackColor = Color.White;
            dataGridViewCellStyle18.BackColor = Color.White;
            dataGridViewCellStyle18.Font = new Font("Segoe UI", 11F);
            dataGridViewCellStyle18.ForeColor = Color.Black;
            dataGridViewCellStyle18.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle18.SelectionForeColor = SystemColors.WindowText;
            g.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle18;
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.AutoGenerateColumns = false;
            g.BackgroundColor = Color.White;
            g.BorderStyle = BorderStyle.None;
            g.Col = -1;
            g.ColColor = null;
            g.ColID = "ID1";
            g.ColID2 = "ID2";
            g.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle19.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle19.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle19.Font = new Font("Arial", 10F);
            dataGridViewCellStyle19.ForeColor = Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle19.SelectionBackColor = Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle19.SelectionForeColor = Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle19.WrapMode = DataGridViewTriState.False;
            g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle19;
            g.ColumnHeadersHeight = 32;
            g.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            g.CustomBadgeEvaluator = null;
            g.DeleteRowAction = null;
            g.EditorText = "";
            g.EnableHeadersVisualStyles = false;
            g.Font = new Font("Arial", 10F);
            g.Footer = null;
            g.GridColor = Color.FromArgb(173, 216, 230);
            g.GridViewName = null;
            g.HideGroupedColumns = true;
            g.Location = new Point(4, 90);
            g.Name = "g";
            g.QuickFilterRowVisible = false;
            g.Row = -1;
            g.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle20.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle20.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle20.Font = new Font("Arial", 10F);
            dataGridViewCellStyle20.ForeColor = Color.FromArgb(100, 116, 139);
            g.RowHeadersDefaultCellStyle = dataGridViewCellStyle20;
            g.RowHeadersWidth = 36;
            g.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            g.RowNumberOffset = 0;
            dataGridViewCellStyle21.BackColor = Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle21.Font = new Font("Segoe UI", 11F);
            dataGridViewCellStyle21.ForeColor = Color.Black;
            dataGridViewCellStyle21.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle21.SelectionForeColor = SystemColors.WindowText;
            g.RowsDefaultCellStyle = dataGridViewCellStyle21;
            g.ShowCellErrors = false;
            g.ShowGroupSubtotalRow = false;
            g.ShowTreeLines = true;
            g.Size = new Size(845, 322);
            g.SubtotalPosition = FlatSubtotalPosition.Top;
            g.TabIndex = 0;
            g.ThemeColor = Color.FromArgb(14, 165, 233);
            g.TreeColumn = null;
            g.TreeIndent = 20;
            g.TreeLineColor = Color.FromArgb(203, 213, 225);
            // 
            // btnF5
            // 
            btnF5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnF5.BackColor = Color.White;
            btnF5.BorderRadius = 5;
            btnF5.FlatStyle = FlatStyle.Flat;
            btnF5.ForeColor = SystemColors.ActiveCaptionText;
            btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashCan;
            btnF5.IconColor = Color.FromArgb(14, 165, 233);
            btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF5.IconSize = 22;
            btnF5.ImageAlign = ContentAlignment.MiddleLeft;
            btnF5.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnF5.Location = new Point(585, 9);
            btnF5.Name = "btnF5";
            btnF5.Padding = new Padding(1);
            btnF5.Size = new Size(77, 36);
            btnF5.TabIndex = 6;
            btnF5.Text = "Xóa";
            btnF5.TextAlign = ContentAlignment.MiddleRight;
            btnF5.UseThemeColor = true;
            btnF5.UseVisualStyleBackColor = false;
            btnF5.Click += btnF5_Click;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label1.BackColor = Color.LightBlue;
            label1.Location = new Point(-1, 48);
            label1.Name = "label1";
            label1.Size = new Size(854, 1);
            label1.TabIndex = 48;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(449, 62);
            label2.Name = "label2";
            label2.Size = new Size(49, 13);
            label2.TabIndex = 50;
            label2.Text = "Tìm kiếm";
            // 
            // txtTImKiem
            // 
            txtTImKiem.AllowEdit = true;
            // 
            // txtTImKiem.CustomButton
            // 
            txtTImKiem.CustomButton.Image = (Image)resources.GetObject("resource.Image");
            txtTImKiem.CustomButton.Location = new Point(324, 1);
            txtTImKiem.CustomButton.Name = "";
            txtTImKiem.CustomButton.Size = new Size(21, 21);
            txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtTImKiem.CustomButton.TabIndex = 1;
            txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtTImKiem.CustomButton.UseSelectable = true;
            txtTImKiem.CustomButton.Visible = false;
            txtTImKiem.Label = "Tìm kiếm";
            txtTImKiem.Lines = new string[0];
            txtTImKiem.Location = new Point(503, 56);
            txtTImKiem.MaxLength = 32767;
            txtTImKiem.Name = "txtTImKiem";
            txtTImKiem.OnRemoteSearch = null;
            txtTImKiem.PasswordChar = '\0';
            txtTImKiem.PromptText = "Tìm kiếm";
            txtTImKiem.ScrollBars = ScrollBars.None;
            txtTImKiem.SelectedText = "";
            txtTImKiem.SelectionLength = 0;
            txtTImKiem.SelectionStart = 0;
            txtTImKiem.ShortcutsEnabled = true;
            txtTImKiem.ShowButton = true;
            txtTImKiem.Size = new Size(346, 23);
            txtTImKiem.TabIndex = 1;
            txtTImKiem.UseSelectable = true;
            txtTImKiem.WaterMark = "Tìm kiếm";
            txtTImKiem.WaterMarkColor = Color.FromArgb(109, 109, 109);
            txtTImKiem.WaterMarkFont = new Font("Segoe UI", 12F, FontStyle.Italic, GraphicsUnit.Pixel);
            // 
            // cboMaKH
            // 
            cboMaKH.aaInsertRowNull = true;
            cboMaKH.aaLabel = "Khách hàng";
            cboMaKH.aaParaNameFilter = null;
            cboMaKH.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaKH.BackColor = Color.White;
            cboMaKH.FetchOnCascade = true;
            cboMaKH.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaKH.Label = "Khách hàng";
            cboMaKH.Location = new Point(14, 55);
            cboMaKH.Margin = new Padding(5, 5, 7, 5);
            cboMaKH.Name = "cboMaKH";
            cboMaKH.Size = new Size(435, 25);
            cboMaKH.TabIndex = 3;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            // 
            // editorMaKH
            // 
            editorMaKH.aaAcceptNextControl = false;
            editorMaKH.aaLabel = "Label1";
            editorMaKH.aaLabelWidth = 0;
            editorMaKH.aaParaNameFilter = null;
            editorMaKH.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            editorMaKH.BackColor = Color.White;
            editorMaKH.FetchOnCascade = true;
            editorMaKH.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            editorMaKH.HideLabel = true;
            editorMaKH.Location = new Point(314, 225);
            editorMaKH.Margin = new Padding(5, 5, 7, 5);
            editorMaKH.Name = "editorMaKH";
            editorMaKH.Size = new Size(395, 25);
            editorMaKH.TabIndex = 53;
            editorMaKH.TabStop = false;
            editorMaKH.Visible = false;
            editorMaKH.aaItemChanged += editorMaKH_aaItemChanged;
            editorMaKH.Load += editorMaKH_Load;
            // 
            // S00F_NguoiLienHe
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(852, 417);
            Controls.Add(editorMaKH);
            Controls.Add(cboMaKH);
            Controls.Add(txtTImKiem);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(btnF5);
            Controls.Add(g);
            Name = "S00F_NguoiLienHe";
            ShowInTaskbar = false;
            Text = "Danh sách người liên  hệ";
            Load += S00F_NguoiLienHe_Load;
            KeyDown += S00F_NguoiLienHe_KeyDown;
            Controls.SetChildIndex(flpButtons, 0);
            Controls.SetChildIndex(g, 0);
            Controls.SetChildIndex(btnF5, 0);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(label2, 0);
            Controls.SetChildIndex(txtTImKiem, 0);
            Controls.SetChildIndex(cboMaKH, 0);
            Controls.SetChildIndex(editorMaKH, 0);
            ((System.ComponentModel.ISupportInitialize)g).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
