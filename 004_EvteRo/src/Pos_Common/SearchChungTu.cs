/*
 * Extends the document search form with a detail grid showing the item rows of the chosen
 * documents. Clicking or double-clicking the list, toggling the base select-all, or pressing the
 * view button asks the form to load detail rows. Loading fetches through Request.GetDetail inside
 * Utils.Run, then marshals back with Invoke, where a request counter drops stale results. Every
 * detail row gets a "Chon" checkbox that starts checked, and numeric columns are summed in the
 * footer. Confirming passes the checked list rows and detail rows to Request.OnSelected; the form
 * is hidden during that call and shown again if it throws.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Properties;
using FontAwesome.Sharp;
using MetroFramework.Forms;

#endregion

namespace EvteRo.Pos_Common
{
    public class SearchChungTu : SearchChungTuBase
    {
        /// <summary>
        /// Incremented on each LoadDetail call; a finished load binds only if its captured id still
        /// equals this field. For example, if loads 3 and 4 overlap, load 3 finishing last is
        /// discarded because the field is already 4.
        /// </summary>
        private long itemRequestId;

        private NormalButton btnXemCT;

        private Panel pnlDetail;
        private Panel pnlDetailHeader;

        private Label lblTieuDeDetail;

        private Label lblDaChonHang;
        private PictureBox lblItemLoading;
        private PrineVo.Controls.StatusLabel lblTonKho;

        private PrineVo.AdaCheckBox chkChonTatCaHang;

        private PrineVo.FlatGrid gChiTiet;
        private PrineVo.Controls.Grid.FlatGridFooter gChiTietFooter;
        #region Constructor

        public SearchChungTu() : this(null) { }

        #endregion
        /// <summary>
        /// True after a double-click, so LoadDetail uses only the current row's ID1 instead of the
        /// checked list; clicks and select-all reset it to false.
        /// </summary>
        private bool dbclick = false;
        private System.ComponentModel.IContainer components = null;
        public SearchChungTu(SearchRequest request) : base(request)
        {
            this.InitializeComponent();
            // Ties the stock label to the detail grid; OnSetup decides whether the label is
            // visible.
            this.lblTonKho.Bind(this.gChiTiet);
        }
        #region BaseHooks

        protected override void OnSetup()
        {
            this.gChiTiet.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;
            // Without a detail source the whole detail pane is collapsed, and every detail path
            // below checks the same condition.
            if (this.Request.GetDetail == null)
            {
                this.splitMain.Panel2Collapsed = true;
            }
            else
            {
                this.gChiTiet.GridViewName = this.Request.GridDetailName;
            }
            // Saved grid settings need both a detail source and a grid name to key them by.
            this.gChiTiet.AllowGridSetting = this.Request.GetDetail != null && !string.IsNullOrEmpty(this.Request.GridDetailName);
            this.gChiTiet.AllowUserSort = false;
        }

        protected override void ConfigureListGrid()
        {
            this.g.Column("Chon").Caption("Chọn").Width(50).AllowEdit(true).Display(true).Move(0);
        }

        protected override void UpdateSelection()
        {
            base.UpdateSelection();

            if (this.Request.GetDetail == null)
                return;

            // Counts only checked detail rows, so this label tracks the "Chon" column rather than
            // grid row selection.
            var item = SafeSelectedRows(gChiTiet);

            this.lblDaChonHang.Text = $"Đã chọn: {item.Count} mã hàng";
        }

        private void RequestDetail()
        {
            this.lblItemLoading.Visible = true;
            
            if (this.Request.GetDetail != null)
            {
                // Queues LoadDetail on the UI message loop, so it runs after the current click or
                // check handling has finished.
                BeginInvoke((MethodInvoker)delegate
                {
                    this.LoadDetail();
                });
            }
        }

        private void LoadDetail()
        {
            // Commits a pending checkbox edit in the list so ID1List reflects the latest ticks.
            this.g.FinishEditing();
            
            var id1 = this.g.ID1List;
            // Falls back to the current row when nothing is checked, or when a double-click asked
            // for that single document.
            if (string.IsNullOrEmpty(id1) || this.dbclick)
                id1 = this.g.ID1;

            var requestId = ++this.itemRequestId;

            Utils.Run(() =>
            {
                var dt = this.GetDetail(id1);

                Invoke((MethodInvoker)delegate
                {
                    // Only the newest request may hide the spinner and rebind; older results are
                    // dropped here on the UI thread.
                    if (requestId != this.itemRequestId) // item moi hon
                        return;

                    this.lblItemLoading.Visible = false;
                    this.BindDetail(dt);
                });
            });
        }

        private DataTable GetDetail(string ID1)
        {
            var dt = this.Request.GetDetail(new FormGetParam(this.GetParam), ID1);

            // Any incoming "Chon" value is discarded and the column re-added with default true, so
            // every detail row starts checked.
            if (dt.Columns.Contains("Chon"))
            {
                dt.Columns.Remove("Chon");
            }
            
            dt.AddColumnDf("Chon", typeof(bool), true);

            return dt;
        }

        private void BindDetail(DataTable dt)
        {
            try
            {
                // Painting is suspended while the source and columns change, and the finally block
                // restores it even if binding throws.
                this.gChiTiet.Redraw = false;

                this.gChiTiet.DataSource = dt;
                this.gChiTiet.SetFormatGrid();

                this.gChiTiet.Column("Chon").Caption("Chọn").Width(50).Display(true).Move(0);

                UseSelectOnly(this.gChiTiet);

                this.ApplyDefaultSubTotals(dt);

                // Matches the select-all box to the rows, which all start checked.
                this.chkChonTatCaHang.Checked = true;

            }
            finally
            {
                this.gChiTiet.Redraw = true;

            }

            this.UpdateSelection();
        }

        private void ApplyDefaultSubTotals(DataTable dt)
        {
            // Leaves existing subtotal columns, such as ones from saved grid settings, untouched
            // and adds none.
            if (dt == null || this.gChiTiet.GetSubTotalColNames().Any())
                return;

            foreach (DataColumn col in dt.Columns)
            {
                var type = col.DataType;
                // Only these four types are summed; long, short and other numeric types are
                // skipped.
                bool isNumeric = type == typeof(decimal)
                                 || type == typeof(double)
                                 || type == typeof(float)
                                 || type == typeof(int);

                if (!isNumeric)
                    continue;

                // Skips table columns the grid does not show.
                if (!this.gChiTiet.Columns.Contains(col.ColumnName))
                    continue;

                this.gChiTiet.WithAggCol(col.ColumnName, FlatAggregate.Sum);
            }

            this.gChiTiet.LoadSubTotals();
            this.gChiTiet.Footer?.Invalidate();
        }

        #endregion

        #region External Events

        protected override void OnListMouseClick()
        {
            this.dbclick = false;
            this.RequestDetail();
        }

        protected override void OnListDoubleClick()
        {
            this.dbclick = true;
            // Unchecks every list row and empties the detail grid, so only the double-clicked
            // document is loaded and later chosen.
            this.g.MassChange("Chon", false, changeAll: true);

            this.gChiTiet.Clear();
            this.RequestDetail();
        }

        protected override void OnChonTatCaChanged()
        {
            this.dbclick = false;
            this.RequestDetail();
        }

        private void btnXemCT_Click(object sender, EventArgs e)
        {
            this.RequestDetail();
        }

        protected override void ChonChungTu()
        {
            this.g.FinishEditing();
            var rows = SafeSelectedRows(g);

            // A list row counts as chosen only if its "Chon" box is ticked; the current row alone
            // is not enough.
            if (rows.Count <= 0)
            {
                Msg.Info("Bạn phải chọn một chứng từ");
                return;
            }

            DataTable dItem = null;
            List<DataRow> listItem = null;

            if (this.Request.GetDetail != null)
            {
                dItem = this.gChiTiet.Table;
                listItem = SafeSelectedRows(gChiTiet);
                
                // Fallback: if no detail rows are checked, take all detail rows
                if (rows.Count > 0 && listItem.Count <= 0 && dItem != null)
                {
                    listItem = dItem.Rows.Cast<DataRow>().ToList();
                }

                // Reached when the detail table is null or empty, meaning no document has been
                // loaded yet.
                if (listItem.Count < 1)
                {
                    Msg.Info("Chưa có chi tiết vui lòng click vào 1 chứng từ");
                    return;
                }
            }

            if (this.Request.OnCanSelect != null)
            {
                // The caller can veto the choice; the form then stays open with its state
                // unchanged.
                if (!this.Request.OnCanSelect(rows))
                    return;
            }

            // Hidden before the callback so any window it opens is not covered; closed on success,
            // and on an exception shown again with a warning.
            this.Hide();

            try
            {
                DataTable dInfo = this.g.Table;

                this.Request.OnSelected?.Invoke(new SearchContext
                {
                    ID1 = this.g.ID1List,
                    ID2 = this.g.ID2List,
                    dtInfo = dInfo,
                    dtItem = dItem,
                    rowsInfo = rows,
                    rowsItem = listItem
                });
                this.Close();
            }
            catch (Exception ex)
            {
                this.Show();
                Msg.Warning("Lỗi khi chọn: " + ex.Message, ex);
            }
        }

        #endregion

        private void chkChonTatCaHang_Click(object sender, EventArgs e)
        {
            if (this.gChiTiet.Table == null)
                return;

            this.gChiTiet.FinishEditing();
            // Applies the box state to all detail rows at once, after committing any in-progress
            // cell edit.
            this.gChiTiet.MassChange("Chon", this.chkChonTatCaHang.Checked, changeAll: true);

            this.UpdateSelection();
        }

        private void gChiTiet_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Recounts after each cell change, including a single "Chon" tick.
            this.UpdateSelection();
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
        /// Designer layout: splitMain.Panel2 holds the detail panel, made of a top header (title,
        /// count, spinner, stock label, select-all box), the detail grid filling the middle, and
        /// its footer docked at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchChungTu));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnXemCT = new FontAwesome.Sharp.NormalButton();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.gChiTiet = new PrineVo.FlatGrid();
            this.gChiTietFooter = new PrineVo.Controls.Grid.FlatGridFooter();
            this.pnlDetailHeader = new System.Windows.Forms.Panel();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.lblItemLoading = new System.Windows.Forms.PictureBox();
            this.lblDaChonHang = new System.Windows.Forms.Label();
            this.lblTieuDeDetail = new System.Windows.Forms.Label();
            this.chkChonTatCaHang = new PrineVo.AdaCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLoading)).BeginInit();
            this.pnlInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icoInfo)).BeginInit();
            this.pnlBody.SuspendLayout();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.pnlList.SuspendLayout();
            this.pnlListHeader.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            this.pnlDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gChiTiet)).BeginInit();
            this.pnlDetailHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblItemLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(248, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.CustomButton.Visible = false;
            this.txtTimKiem.Lines = new string[0];
            // 
            // g
            // 
            this.g.RowTemplate.Height = 32;
            this.g.Size = new System.Drawing.Size(938, 287);
            // 
            // btnChonCT
            // 
            this.btnChonCT.FlatAppearance.BorderSize = 0;
            this.btnChonCT.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(13)))), ((int)(((byte)(155)))), ((int)(((byte)(219)))));
            this.btnChonCT.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(12)))), ((int)(((byte)(145)))), ((int)(((byte)(205)))));
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            // 
            // lblInfo
            // 
            this.lblInfo.Text = "Chọn chứng từ và mã hàng, sau đó bấm Tiếp tục.";
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.pnlDetail);
            this.splitMain.Panel2Collapsed = false;
            // 
            // pnlList
            // 
            this.pnlList.Size = new System.Drawing.Size(962, 323);
            // 
            // btnXemCT
            // 
            this.btnXemCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnXemCT.BackColor = System.Drawing.Color.White;
            this.btnXemCT.BorderColor = System.Drawing.Color.DarkGray;
            this.btnXemCT.BorderRadius = 5;
            this.btnXemCT.BorderSize = 1;
            this.btnXemCT.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(14)))), ((int)(((byte)(165)))), ((int)(((byte)(233)))));
            this.btnXemCT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXemCT.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnXemCT.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(65)))), ((int)(((byte)(81)))));
            this.btnXemCT.IconChar = FontAwesome.Sharp.IconChar.Eye;
            this.btnXemCT.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXemCT.IconSize = 20;
            this.btnXemCT.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnXemCT.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnXemCT.Location = new System.Drawing.Point(934, 14);
            this.btnXemCT.Name = "btnXemCT";
            this.btnXemCT.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnXemCT.Size = new System.Drawing.Size(120, 36);
            this.btnXemCT.TabIndex = 1528;
            this.btnXemCT.Text = "Xem chi tiết";
            this.btnXemCT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnXemCT.UseThemeColor = true;
            this.btnXemCT.UseVisualStyleBackColor = false;
            this.btnXemCT.Click += new System.EventHandler(this.btnXemCT_Click);
            // 
            // pnlDetail
            // 
            this.pnlDetail.BackColor = System.Drawing.Color.White;
            this.pnlDetail.Controls.Add(this.gChiTiet);
            this.pnlDetail.Controls.Add(this.gChiTietFooter);
            this.pnlDetail.Controls.Add(this.pnlDetailHeader);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Padding = new System.Windows.Forms.Padding(12, 0, 12, 12);
            this.pnlDetail.Size = new System.Drawing.Size(962, 324);
            this.pnlDetail.TabIndex = 2;
            // 
            // gChiTiet
            // 
            this.gChiTiet.aaColNotNull = null;
            this.gChiTiet.AllowMerging = PrineVo.FlatMergeMode.None;
            this.gChiTiet.AllowUserToOrderColumns = true;
            this.gChiTiet.AllowUserToResizeRows = false;
            this.gChiTiet.AlternateRowBackColor = System.Drawing.Color.FromArgb(246, 251, 254);
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(246, 251, 254);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.gChiTiet.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gChiTiet.AutoGenerateColumns = false;
            this.gChiTiet.BackgroundColor = System.Drawing.Color.White;
            this.gChiTiet.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gChiTiet.Col = -1;
            this.gChiTiet.ColColor = null;
            this.gChiTiet.ColID = "ID1";
            this.gChiTiet.ColID2 = "ID2";
            this.gChiTiet.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(245, 251, 254);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(216, 240, 251);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gChiTiet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gChiTiet.ColumnHeadersHeight = 32;
            this.gChiTiet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gChiTiet.CustomBadgeEvaluator = null;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gChiTiet.DefaultCellStyle = dataGridViewCellStyle3;
            this.gChiTiet.DeleteRowAction = null;
            this.gChiTiet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gChiTiet.EditorText = null;
            this.gChiTiet.EnableHeadersVisualStyles = false;
            this.gChiTiet.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.gChiTiet.Footer = this.gChiTietFooter;
            this.gChiTiet.GridColor = System.Drawing.Color.FromArgb(211, 238, 251);
            this.gChiTiet.GridViewName = null;
            this.gChiTiet.HideGroupedColumns = true;
            this.gChiTiet.Location = new System.Drawing.Point(12, 48);
            this.gChiTiet.Name = "gChiTiet";
            this.gChiTiet.QuickFilterRowVisible = false;
            this.gChiTiet.ReadOnly = true;
            this.gChiTiet.Row = -1;
            this.gChiTiet.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.gChiTiet.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.gChiTiet.RowHeadersWidth = 36;
            this.gChiTiet.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gChiTiet.RowNumberOffset = 0;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(230, 246, 252);
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.gChiTiet.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.gChiTiet.ShowCellErrors = false;
            this.gChiTiet.ShowGroupSubtotalRow = false;
            this.gChiTiet.ShowTreeLines = true;
            this.gChiTiet.Size = new System.Drawing.Size(938, 200);
            this.gChiTiet.SubtotalPosition = PrineVo.FlatSubtotalPosition.Top;
            this.gChiTiet.TabIndex = 1;
            this.gChiTiet.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.gChiTiet.TreeColumn = null;
            this.gChiTiet.TreeIndent = 20;
            this.gChiTiet.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.gChiTiet.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gChiTiet_CellValueChanged);
            // 
            // gChiTietFooter
            // 
            this.gChiTietFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gChiTietFooter.Location = new System.Drawing.Point(12, 284);
            this.gChiTietFooter.Name = "gChiTietFooter";
            this.gChiTietFooter.Size = new System.Drawing.Size(938, 28);
            this.gChiTietFooter.TabIndex = 2;
            // 
            // pnlDetailHeader
            // 
            this.pnlDetailHeader.Controls.Add(this.lblTonKho);
            this.pnlDetailHeader.Controls.Add(this.lblItemLoading);
            this.pnlDetailHeader.Controls.Add(this.lblDaChonHang);
            this.pnlDetailHeader.Controls.Add(this.lblTieuDeDetail);
            this.pnlDetailHeader.Controls.Add(this.chkChonTatCaHang);
            this.pnlDetailHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDetailHeader.Location = new System.Drawing.Point(12, 0);
            this.pnlDetailHeader.Name = "pnlDetailHeader";
            this.pnlDetailHeader.Padding = new System.Windows.Forms.Padding(0, 6, 0, 6);
            this.pnlDetailHeader.Size = new System.Drawing.Size(938, 48);
            this.pnlDetailHeader.TabIndex = 0;
            // 
            // lblTonKho
            // 
            this.lblTonKho.BackColor = System.Drawing.Color.White;
            this.lblTonKho.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblTonKho.Location = new System.Drawing.Point(582, 6);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(220, 36);
            this.lblTonKho.TabIndex = 1504;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            this.lblTonKho.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTonKho.ViewStockSetting = true;
            this.lblTonKho.Visible = false;
            // 
            // lblItemLoading
            // 
            this.lblItemLoading.BackColor = System.Drawing.Color.Transparent;
            this.lblItemLoading.BackgroundImage = global::EvteRo.Properties.Resources.Spinner_3;
            this.lblItemLoading.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.lblItemLoading.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblItemLoading.ErrorImage = null;
            this.lblItemLoading.InitialImage = null;
            this.lblItemLoading.Location = new System.Drawing.Point(550, 6);
            this.lblItemLoading.Name = "lblItemLoading";
            this.lblItemLoading.Size = new System.Drawing.Size(32, 36);
            this.lblItemLoading.TabIndex = 1520;
            this.lblItemLoading.TabStop = false;
            this.lblItemLoading.Visible = false;
            // 
            // lblDaChonHang
            // 
            this.lblDaChonHang.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblDaChonHang.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDaChonHang.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(99)))), ((int)(((byte)(235)))));
            this.lblDaChonHang.Location = new System.Drawing.Point(390, 6);
            this.lblDaChonHang.Name = "lblDaChonHang";
            this.lblDaChonHang.Size = new System.Drawing.Size(160, 36);
            this.lblDaChonHang.TabIndex = 1;
            this.lblDaChonHang.Text = "Đã chọn: 0 mã hàng";
            this.lblDaChonHang.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTieuDeDetail
            // 
            this.lblTieuDeDetail.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTieuDeDetail.Font = new System.Drawing.Font("Segoe UI", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTieuDeDetail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(24)))), ((int)(((byte)(39)))));
            this.lblTieuDeDetail.Location = new System.Drawing.Point(0, 6);
            this.lblTieuDeDetail.Name = "lblTieuDeDetail";
            this.lblTieuDeDetail.Size = new System.Drawing.Size(390, 36);
            this.lblTieuDeDetail.TabIndex = 0;
            this.lblTieuDeDetail.Text = "CHI TIẾT MÃ HÀNG CỦA CÁC CHỨNG TỪ ĐÃ CHỌN";
            this.lblTieuDeDetail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkChonTatCaHang
            // 
            this.chkChonTatCaHang.aaLabel = "Chọn tất cả mã hàng";
            this.chkChonTatCaHang.BackColor = System.Drawing.Color.White;
            this.chkChonTatCaHang.Checked = true;
            this.chkChonTatCaHang.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkChonTatCaHang.Dock = System.Windows.Forms.DockStyle.Right;
            this.chkChonTatCaHang.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkChonTatCaHang.Label = "Chọn tất cả mã hàng";
            this.chkChonTatCaHang.Location = new System.Drawing.Point(778, 6);
            this.chkChonTatCaHang.Margin = new System.Windows.Forms.Padding(4);
            this.chkChonTatCaHang.Name = "chkChonTatCaHang";
            this.chkChonTatCaHang.Size = new System.Drawing.Size(160, 36);
            this.chkChonTatCaHang.TabIndex = 2;
            this.chkChonTatCaHang.Text = "Chọn tất cả mã hàng";
            this.chkChonTatCaHang.UseCustomBackColor = false;
            this.chkChonTatCaHang.UseCustomForeColor = false;
            this.chkChonTatCaHang.UseSelectable = false;
            this.chkChonTatCaHang.UseStyleColors = false;
            this.chkChonTatCaHang.UseVisualStyleBackColor = true;
            this.chkChonTatCaHang.Click += new System.EventHandler(this.chkChonTatCaHang_Click);
            // 
            // SearchChungTu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1300, 744);
            this.Controls.Add(this.btnXemCT);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SearchChungTu";
            this.Controls.SetChildIndex(this.btnXemCT, 0);
            this.Controls.SetChildIndex(this.pnlInfo, 0);
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.Controls.SetChildIndex(this.btnChonCT, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLoading)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.icoInfo)).EndInit();
            this.pnlBody.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.pnlList.ResumeLayout(false);
            this.pnlListHeader.ResumeLayout(false);
            this.pnlFilter.ResumeLayout(false);
            this.pnlDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gChiTiet)).EndInit();
            this.pnlDetailHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblItemLoading)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
