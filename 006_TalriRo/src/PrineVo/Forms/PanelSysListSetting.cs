/*
 * Shows the list types stored in sys_list and lets the user edit the rows of one type in a grid.
 * On Load it fills a colour reference grid, builds one navigation item per distinct list type and
 * selects the first one. Selecting a type loads its rows into g and records it in currentItem.
 * Saving uses currentItem to fill ListType on new rows and then reloads that type, and switching
 * away from unsaved grid changes asks for confirmation first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo.HeThong;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using FontAwesome.Sharp;

namespace PrineVo.Forms
{
    [ToolboxItem(false)] 
    public class PanelSysListSetting : UserControl
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The list type whose rows are in g. Only LoadGrid sets it, and SelectLoai and
        /// btnSave_Click read it.
        /// </summary>
        private CodeNameItem currentItem;

        private CustomFlowLayoutPanel flpLoaiList;
        private SettingCard crdLoai;
        private Panel pnlGapLeft;
        private FlatGrid gColor;
        private SettingCard crdMau;
        private Panel pnlGapRight;
        private FlatGrid g;
        private TextEditor txtCode;
        private NormalButton btnSave;
        private Panel pnlGiaTriTop;
        private Panel pnlGapTop;
        private SettingCard crdGiaTri;
        private IContainer components = null;

        public PanelSysListSetting()
        {
            InitializeComponent();
        }

        private void FormSysList_Load(object sender, EventArgs e)
        {
            g.AllowAddNew = true;
            // The MaMau column edits through a combo whose table LoadCboMau rebuilds on each
            // fetch. gColor shows the same colours as a reference, with the Code cell painted by
            // the Name column.
            g.RegisterComboGrid("MaMau",
                cbo => cbo.WithFetchTable(() => LoadCboMau()));
            gColor.DataSource = LoadCboMau();
            gColor.Options.WithCols(new List<ColView>
            {
                new ColView { ColName = "Code", CellColor = "Name", Title = "Color" },
                new ColView { ColName = "Name", Visible = false }
            });
            gColor.AfterFormat();

            flpLoaiList.Resize += flpLoaiList_Resize;
            LoadLoaiList();

            // Selecting the first item loads its grid. With no types nothing is loaded, so saving
            // is disabled.
            var firstNav = flpLoaiList.Controls.OfType<SettingNavItem>().FirstOrDefault();
            if (firstNav != null)
                SelectLoai(firstNav);
            else
                btnSave.Enabled = false;
        }

        private void LoadLoaiList()
        {
            flpLoaiList.SuspendLayout();
            try
            {
                // The ESCAPE clause makes the underscores literal, so only codes starting with
                // "_hidden_" are excluded. Unescaped, "_" matches any single character.
                const string sql = @"SELECT DISTINCT Code = ListType FROM sys_list
      WHERE ListType NOT LIKE '\_hidden\_%' ESCAPE '\'
      ORDER BY ListType";
                // The query returns only Code, so Name stays null and BuildLeftButton falls back
                // to Code for the caption.
                var items = Db.Query<CodeNameItem>(sql);
                foreach (var item in items)
                {
                    var nav = BuildLeftButton(item);
                    // The handler casts the sender back, and SelectLoai reads the CodeNameItem
                    // from its Tag.
                    nav.Click += (ss, ee) => SelectLoai((SettingNavItem)ss);
                    flpLoaiList.Controls.Add(nav);
                }
            }
            catch (Exception ex)
            {
                // Items added before the failure stay in the panel, and finally still resumes
                // layout.
                log.ErrorException("Load loại danh sách", ex);
                Msg.Error("Không tải được loại danh sách: " + ex.Message);
            }
            finally
            {
                flpLoaiList.ResumeLayout();
            }
        }

        private SettingNavItem BuildLeftButton(CodeNameItem item)
        {
            return new SettingNavItem
            {
                Name = "btnList" + item.Code,
                Text = item.Name ?? item.Code,
                Tag = item,
                Size = new System.Drawing.Size(ItemWidth(), 36),
                Margin = new Padding(0, 0, 0, 2)
            };
        }

        private int ItemWidth()
        {
            // Items fill the panel width less 2, with a floor of 80. For example, a client width
            // of 208 gives 206, and 50 gives 80.
            return Math.Max(80, flpLoaiList.ClientSize.Width - 2);
        }

        private void flpLoaiList_Resize(object sender, EventArgs e)
        {
            var w = ItemWidth();
            foreach (Control c in flpLoaiList.Controls)
                c.Width = w;
        }

        private void SelectLoai(SettingNavItem nav)
        {
            if (nav == null) return;
            var next = nav.Tag as CodeNameItem;
            if (next == null) return;

            // The comparison is by reference, so clicking the current type again skips the prompt
            // and reloads it from the database.
            if (currentItem != null && currentItem != next && HasPendingChanges())
            {
                if (Msg.Question("Loại [" + currentItem.Code + @"] có thay đổi chưa lưu. Bỏ thay đổi và chuyển loại?") != DialogResult.Yes)
                    return;
            }

            foreach (var child in flpLoaiList.Controls.OfType<SettingNavItem>())
                child.Selected = ReferenceEquals(child, nav);

            LoadGrid(next);
        }

        private bool HasPendingChanges()
        {
            var dt = g.Table;
            // GetChanges returns null when no row is added, modified or deleted.
            return dt != null && dt.GetChanges() != null;
        }

        private static bool IsHiddenListType(string listType)
        {
            return !string.IsNullOrEmpty(listType)
                && listType.StartsWith("_hidden_", StringComparison.OrdinalIgnoreCase);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var dt = g.Table;
            if (currentItem == null || dt == null)
            {
                Msg.Warning("Chọn một loại danh sách trước khi lưu.");
                return;
            }

            try
            {
                // Commits the cell being edited so its value is in dt before the loop and the
                // update.
                g.EndEdit();
                foreach (DataRow row in dt.Rows)
                {
                    // Covers new rows whose ListType is still blank despite the column default set
                    // in LoadGrid.
                    if (row.RowState == DataRowState.Added
                        && string.IsNullOrEmpty(Convert.ToString(row["ListType"])))
                    {
                        row["ListType"] = currentItem.Code;
                    }
                }
                var sql = "select * from sys_List";
                Db.QueryUpdateTable(sql, dt);
                Msg.SaveOk();
                // Reloading shows the stored state and clears change tracking, so
                // HasPendingChanges turns false.
                LoadGrid(currentItem);
            }
            catch (Exception ex)
            {
                log.ErrorException("Lưu sys_List " + currentItem.Code, ex);
                Msg.Error("Lưu danh sách không thành công. " + ex.Message);
            }
        }

        /// <summary>
        /// Lists the FlatColors names first, then every KnownColor enum value, with Code and Name
        /// holding the same value.
        /// </summary>
        private DataTable LoadCboMau()
        {
            DataTable dt = new DataTable();
            dt.AddColumn("Code");
            dt.AddColumn("Name");
            foreach (var color in FlatColors.ColorList)
            {
                DataRow row = dt.NewRow();
                dt.Rows.Add(row);
                row["Code"] = color;
                row["Name"] = color;
            }

            foreach (var color in Enum.GetValues(typeof(System.Drawing.KnownColor)))
            {
                DataRow row = dt.NewRow();
                dt.Rows.Add(row);
                row["Code"] = color;
                row["Name"] = color;
            }

            return dt;
        }

        private void LoadGrid(CodeNameItem item)
        {
            // Set before the query, so if loading fails currentItem already names the new type
            // while g keeps its previous table.
            currentItem = item;
            txtCode.Text = item.Code;
            crdGiaTri.Title = @"Giá trị: " + (item.Name ?? item.Code);
            var sql = "select  *  from sys_List where ListType = @ListType";

            g.Redraw = false;
            try
            {
                DataTable dt = Db.QueryReturnTable(sql, "@ListType", item.Code);
                // Gives rows added in the grid the current type without typing it.
                if (dt.Columns.Contains("ListType"))
                    dt.Columns["ListType"].DefaultValue = item.Code;
                g.DataSource = dt;
            }
            catch (Exception ex)
            {
                log.ErrorException("Load sys_List " + item.Code, ex);
                Msg.Error("Không tải được danh sách: " + ex.Message);
            }
            finally
            {
                // Runs even after a failed load, so editing rights, column layout and redraw are
                // always restored.
                bool readOnly = IsHiddenListType(item.Code);
                g.AllowEditing = !readOnly;
                g.AllowAddNew = !readOnly;
                btnSave.Visible = !readOnly;
                // Undoes the disable that Load applies when no type exists.
                btnSave.Enabled = true;
                g.Options.WithColViews(
                    ColView.WithEditable("STT", "STT", 10),
                    ColView.WithEditable("SapXep", "Thứ tự", 30),

                    ColView.WithEditable("MaMau", "Màu", 80),
                    ColView.WithCellColor("ListCode", "Mã", 100, "MaMau"),
                    ColView.WithEditable("ListName", "Tên", 120),

                    ColView.WithEditable("MacDinh", "Chọn mặc định", 80),
                    ColView.WithEditable("MultiSelect", "Chọn nhiều", 80),

                    ColView.WithEditable("GhiSo", "Ghi sổ", 80),
                    ColView.WithEditable("Nhom", "Nhóm", 80),
                    ColView.WithEditable("Note", "Ghi chú", 120),

                    ColView.WithHide("ListName2"),
                    ColView.WithHide("RowID")
                );
                g.FormatGridView();
                g.Redraw = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Docking follows reverse add order: crdLoai docks left first, then pnlGapLeft, crdMau
        /// docks right, then pnlGapRight, and crdGiaTri fills what remains. Inside crdGiaTri,
        /// pnlGiaTriTop docks top, then pnlGapTop, and g fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flpLoaiList = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.crdLoai = new TalriRo.HeThong.SettingCard();
            this.pnlGapLeft = new System.Windows.Forms.Panel();
            this.gColor = new PrineVo.FlatGrid();
            this.crdMau = new TalriRo.HeThong.SettingCard();
            this.pnlGapRight = new System.Windows.Forms.Panel();
            this.g = new PrineVo.FlatGrid();
            this.txtCode = new PrineVo.TextEditor();
            this.btnSave = new FontAwesome.Sharp.NormalButton();
            this.pnlGiaTriTop = new System.Windows.Forms.Panel();
            this.pnlGapTop = new System.Windows.Forms.Panel();
            this.crdGiaTri = new TalriRo.HeThong.SettingCard();
            this.flpLoaiList.SuspendLayout();
            this.crdLoai.SuspendLayout();
            this.pnlGapLeft.SuspendLayout();
            this.crdMau.SuspendLayout();
            this.pnlGapRight.SuspendLayout();
            this.pnlGiaTriTop.SuspendLayout();
            this.pnlGapTop.SuspendLayout();
            this.crdGiaTri.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpLoaiList
            // 
            this.flpLoaiList.AutoScroll = true;
            this.flpLoaiList.BackColor = System.Drawing.Color.White;
            this.flpLoaiList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpLoaiList.Name = "flpLoaiList";
            this.flpLoaiList.Size = new System.Drawing.Size(300, 42);
            this.flpLoaiList.TabIndex = 1;
            this.flpLoaiList.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpLoaiList.WrapContents = false;
            // 
            // crdLoai
            // 
            this.crdLoai.Controls.Add(this.flpLoaiList);
            this.crdLoai.Dock = System.Windows.Forms.DockStyle.Left;
            this.crdLoai.Name = "crdLoai";
            this.crdLoai.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.crdLoai.Size = new System.Drawing.Size(240, 500);
            this.crdLoai.TabIndex = 2;
            this.crdLoai.Title = "Loại danh sách";
            // 
            // pnlGapLeft
            // 
            this.pnlGapLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlGapLeft.Name = "pnlGapLeft";
            this.pnlGapLeft.Size = new System.Drawing.Size(16, 10);
            this.pnlGapLeft.TabIndex = 3;
            // 
            // gColor
            // 
            this.gColor.aaColNotNull = "";
            this.gColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gColor.ExtendLastCol = true;
            this.gColor.Name = "gColor";
            this.gColor.Size = new System.Drawing.Size(400, 400);
            this.gColor.TabIndex = 4;
            // 
            // crdMau
            // 
            this.crdMau.Controls.Add(this.gColor);
            this.crdMau.Dock = System.Windows.Forms.DockStyle.Right;
            this.crdMau.Name = "crdMau";
            this.crdMau.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.crdMau.Size = new System.Drawing.Size(220, 500);
            this.crdMau.TabIndex = 5;
            this.crdMau.Title = "Bảng mã màu";
            // 
            // pnlGapRight
            // 
            this.pnlGapRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlGapRight.Name = "pnlGapRight";
            this.pnlGapRight.Size = new System.Drawing.Size(16, 10);
            this.pnlGapRight.TabIndex = 6;
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.ExtendLastCol = true;
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(400, 400);
            this.g.TabIndex = 7;
            // 
            // txtCode
            // 
            this.txtCode.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtCode.aaLabelWidth = 120;
            this.txtCode.aaMultiline = false;
            this.txtCode.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtCode.AllowEdit = false;
            this.txtCode.BackColor = System.Drawing.Color.White;
            this.txtCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtCode.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtCode.Label = "Đang chọn";
            this.txtCode.MaxLength = 0;
            this.txtCode.Name = "txtCode";
            this.txtCode.PasswordChar = '\0';
            this.txtCode.Size = new System.Drawing.Size(200, 30);
            this.txtCode.TabIndex = 8;
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSave.BackColor = System.Drawing.Color.White;
            this.btnSave.BorderRadius = 5;
            this.btnSave.BorderSize = 1;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.Kind = FontAwesome.Sharp.ButtonKind.Primary;
            this.btnSave.ForeColor = System.Drawing.Color.Gray;
            this.btnSave.UseThemeColor = true;
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnSave.IconChar = FontAwesome.Sharp.IconChar.FloppyDisk;
            this.btnSave.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSave.IconSize = 16;
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSave.Location = new System.Drawing.Point(0, 4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnSave.Size = new System.Drawing.Size(100, 34);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "Lưu";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // pnlGiaTriTop
            // 
            this.pnlGiaTriTop.BackColor = System.Drawing.Color.White;
            this.pnlGiaTriTop.Controls.Add(this.txtCode);
            this.pnlGiaTriTop.Controls.Add(this.btnSave);
            this.pnlGiaTriTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlGiaTriTop.Name = "pnlGiaTriTop";
            this.pnlGiaTriTop.Size = new System.Drawing.Size(300, 34);
            this.pnlGiaTriTop.TabIndex = 10;
            // 
            // pnlGapTop
            // 
            this.pnlGapTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlGapTop.Name = "pnlGapTop";
            this.pnlGapTop.Size = new System.Drawing.Size(10, 10);
            this.pnlGapTop.TabIndex = 11;
            // 
            // crdGiaTri
            // 
            this.crdGiaTri.Controls.Add(this.g);
            this.crdGiaTri.Controls.Add(this.pnlGapTop);
            this.crdGiaTri.Controls.Add(this.pnlGiaTriTop);
            this.crdGiaTri.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crdGiaTri.Name = "crdGiaTri";
            this.crdGiaTri.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.crdGiaTri.Size = new System.Drawing.Size(300, 500);
            this.crdGiaTri.TabIndex = 12;
            this.crdGiaTri.Title = "Giá trị";
            // 
            // PanelSysListSetting
            // 
            this.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.Controls.Add(this.crdGiaTri);
            this.Controls.Add(this.pnlGapRight);
            this.Controls.Add(this.crdMau);
            this.Controls.Add(this.pnlGapLeft);
            this.Controls.Add(this.crdLoai);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Name = "PanelSysListSetting";
            this.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.Size = new System.Drawing.Size(1000, 560);
            this.Load += new System.EventHandler(this.FormSysList_Load);
            this.flpLoaiList.ResumeLayout(false);
            this.crdLoai.ResumeLayout(false);
            this.pnlGapLeft.ResumeLayout(false);
            this.crdMau.ResumeLayout(false);
            this.pnlGapRight.ResumeLayout(false);
            this.pnlGiaTriTop.ResumeLayout(false);
            this.pnlGapTop.ResumeLayout(false);
            this.crdGiaTri.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
