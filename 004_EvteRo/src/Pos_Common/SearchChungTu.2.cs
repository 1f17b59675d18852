/*
 * A search form for vouchers: the user filters by a date range and dynamic filter controls, checks
 * header rows in grid g, loads their detail rows into gChiTiet, and hands the choice back to the
 * caller. Loading runs through a small state machine: Dispatch raises SearchAction, the Loading
 * cases hand a fetch to Utils.Run, and the Loaded cases use Invoke to bind the result on the UI
 * thread. The caller's SearchRequest drives it all. ReportMaster builds the header query and
 * filters, GetDetail (optional) fetches details, SetParam pre-fills filters, OnCanSelect can veto,
 * and OnSelected receives the result.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_Kho;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace EvteRo.Pos_Common
{
    public class SearchChungTu : MetroForm
    {
        public SydaraSearch txtTimKiem;
        public AdaGrid g;
        private Label lblTieuDeDetail;
        private AdaGrid gChiTiet;
        private GroupBox grpDynamicFilter;
        public Label lblLine;
        private StatusLabel lblTonKho;
        private Label lblMultipleMode;
        private Label lblIDs;
        private PictureBox lblLoading;
        private PictureBox lblItemLoading;
        private SydaraDateRangePickerEditor dtpNgay;
        private NormalButton btnF6;
        private NormalButton btnChonCT;
        private NormalButton btnXemCT;
        private SecondaryButton btnESC;

        /// <summary>
        /// Its only subscriber is the handler added in the constructor, so every Dispatch runs that
        /// handler at once, on the calling thread.
        /// </summary>
        private event EventHandler<SearchActionEventArgs> SearchAction;

        private ReportDef ReportMaster { get { return Request.ReportMaster; } }
        private SearchRequest Request { get; set; }
        /// <summary>
        /// Set by a double-click and cleared by a single click; GetDetail reads it to load only the
        /// current row instead of the checked list.
        /// </summary>
        private bool dbclick = false;
        /// <summary>
        /// Incremented for each detail request; each loaded result carries the number it started
        /// with, so only the newest request is bound.
        /// </summary>
        private int itemLoadSeq = 0;

        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();

        private System.ComponentModel.IContainer components = null;

        public SearchChungTu(SearchRequest request = null)
        {
            InitializeComponent();
            // Nếu request null thì tự tạo mới, có thì dùng cái người ta gửi
            Request = (request != null) ? request : new SearchRequest
            {
                ReportMaster = new ReportDef() // Khởi tạo mặc định để tránh null
            };
            tonKhoNow.Setup(lblTonKho, gChiTiet, null);
            this.SearchAction += SearchChungTu_SearchAction;
        }

        private void SearchChungTu_SearchAction(object sender, SearchActionEventArgs e)
        {
            switch (e.Action)
            {
                case SearchStatus.InfoLoading:
                    lblLoading.Visible = true;
                    // The fetched table is forwarded as InfoLoaded from the context Utils.Run
                    // uses, not from the UI thread.
                    Utils.Run(() =>
                    {
                        DataTable dt = GetList();
                        var nextArgs = new SearchActionEventArgs
                        {
                            Action = SearchStatus.InfoLoaded,
                            dt = dt
                        };
                        Dispatch(nextArgs);
                    });
                    break;

                case SearchStatus.InfoLoaded:
                    // Invoke is needed because this case is dispatched from the Utils.Run context;
                    // it returns only after the grid is bound.
                    this.Invoke((MethodInvoker)delegate
                    {
                        lblLoading.Visible = false;
                        BindInfo(e.dt);
                    });
                    // Terminal Action: Báo là loading xong rồi
                    Dispatch(new SearchActionEventArgs { Action = SearchStatus.NA });
                    break;

                case SearchStatus.ItemLoading:
                    lblItemLoading.Visible = true;
                    // Without a GetDetail callback no detail fetch starts.
                    if (Request.GetDetail != null)
                    {
                        int seq = ++itemLoadSeq;
                        Utils.Run(() =>
                        {
                            DataTable dt = GetDetail();
                            var nextArgs = new SearchActionEventArgs
                            {
                                Action = SearchStatus.ItemLoaded,
                                dt = dt,
                                Seq = seq
                            };
                            Dispatch(nextArgs);
                        });
                    }
                    break;

                case SearchStatus.ItemLoaded:
                    this.Invoke((MethodInvoker)delegate
                    {
                        // Example: clicks start requests 1 and 2; if 1 finishes last, its Seq 1
                        // differs from itemLoadSeq 2, so it is dropped.
                        if (e.Seq != itemLoadSeq) return;
                        lblItemLoading.Visible = false;
                        BindDetail(e.dt);
                    });
                    // Terminal Action
                    Dispatch(new SearchActionEventArgs { Action = SearchStatus.NA });
                    break;
            }
        }

        private void Dispatch(SearchActionEventArgs e)
        {
            SearchAction?.Invoke(this, e);
        }
        /// <summary>
        /// hàm get param controls
        /// </summary>
        private object GetParam(string field)
        {
            // TuNgay and DenNgay come from the date picker. Any other field matches the first
            // control in grpDynamicFilter whose Name ends with it, and null is returned when none
            // matches. GetDetail receives this method as its lookup.
            if ("TuNgay".Equals(field))
            {
                return DateUtils.SqlValue(dtpNgay.Start);
            }
            else if ("DenNgay".Equals(field))
            {
                return DateUtils.SqlValue(dtpNgay.End);
            }
            foreach (Control item in grpDynamicFilter.Controls)
            {
                if (item.Name.EndsWith(field))
                {
                    return UIForms.GetValue(item);
                }
            }
            return null;
        }
        /// <summary>
        /// hàm set param controls
        /// </summary>
        private void SetParam(string field, object value)
        {
            // Uses the same suffix match and stops at the first hit; an unmatched field is
            // ignored.
            foreach (Control item in grpDynamicFilter.Controls)
            {
                if (item.Name.EndsWith(field))
                {
                    UIForms.SetFieldToControl(item, value);
                    break;
                }
            }          
        }

        private void SearchChungTu_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            lblIDs.Text = "";
            lblMultipleMode.Text = "Chọn nhiều phiếu";
            g.SelectionMode = SelectionModeEnum.ListBox;
            gChiTiet.SelectionMode = SelectionModeEnum.ListBox;
            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;
            // The grid name is set before any data is bound.
            g.Options.GridName = ReportMaster.GridName;
            if (Request.GetDetail == null)
            {
                gChiTiet.Visible = false;
                lblTieuDeDetail.Visible = false;
            }
            else
            {
                gChiTiet.Options.GridName = Request.GridDetailName;
            }
            // These lambdas read the picker when the query runs, not now, so later date changes
            // are picked up.
            ReportMaster.getTuNgay = () => dtpNgay.Start;
            ReportMaster.getDenNgay = () => dtpNgay.End;
            ReportProcessor.SetupControlsHorizontal(ReportMaster, grpDynamicFilter);
            // Must follow SetupControlsHorizontal, because SetParam can only find controls that
            // have already been built.
            Request.SetParam?.Invoke(SetParam);
            // Starts the first header load as soon as the form opens.
            btnF6_Click(this,e);         
        }

        private void btnXemCT_Click(object sender, EventArgs e)
        {
            Dispatch(new SearchActionEventArgs() { Action = SearchStatus.ItemLoading });
        }
        private void g_DoubleClick(object sender, EventArgs e)
        {
            dbclick = true;
            // A double-click also raises a MouseClick, which starts a detail load; this later
            // request gets a higher sequence number, so the earlier one is discarded.
            g.MassChange("Chon", false, true);
            gChiTiet.Clear();
            Dispatch(new SearchActionEventArgs() { Action = SearchStatus.ItemLoading });
        }

        private void btnF6_Click(object sender, EventArgs e)
        {
            Dispatch(new SearchActionEventArgs() { Action = SearchStatus.InfoLoading });

        }
        private void BindInfo(DataTable dt)
        {
            g.Redraw = false;
            g.DataSource = dt;
            g.SetFormatGrid();
            g.AllowEditing = true;
            // Move(1) places Chon right after column 0, which the grid's ColumnInfo names STT.
            g.Column("Chon").Caption("Chọn").Width(50).AllowEdit(true).Display(true).Move(1);
            g.Redraw = true;
        }

        private DataTable GetList()
        {
            DataTable dt = (DataTable)ReportProcessor.FetchData(ReportMaster, this);
            // Any Chon column from the query is replaced by a fresh Boolean column at position 0,
            // so the checkbox column always has the same type and place.
            if (dt.Columns.Contains("Chon"))
            {
                dt.Columns.Remove("Chon");
            }
            dt.AddColumn("Chon", typeof(Boolean)).SetOrdinal(0);
            return dt;
        }
        private DataTable GetDetail()
        {
            // The checked rows' ID list is used unless it is empty or the load came from a
            // double-click, in which case only the current row's ID1 is used.
            string id = g.ID1List;
            if (string.IsNullOrEmpty(id) || dbclick)
            {
                id = g.ID1;
            }
            DataTable dt = Request.GetDetail(GetParam, id);
            if (dt.Columns.Contains("Chon"))
            {
                dt.Columns.Remove("Chon");
            }
            // Every detail row starts checked, because the column's default value is true.
            dt.AddColumnDf("Chon", typeof(Boolean), true);
            return dt;
        }
        private void BindDetail(DataTable dt)
        {
            try
            {
                // Shows the checked headers' ID2 list beside the filters.
                lblIDs.Text = g.ID2List;
                gChiTiet.Visible = true;
                gChiTiet.Redraw = false;
                gChiTiet.DataSource = dt;
                gChiTiet.SetFormatGrid();
                gChiTiet.AllowEditing = true;
                gChiTiet.Column("Chon").Caption("Chọn").Width(50).AllowEdit(true).Display(true).Move(1);
            }
            finally
            {
                // Redraw is turned back on even if binding throws, so the grid does not stay
                // frozen.
                gChiTiet.Redraw = true;
            }
        }

        private void btnChonCT_Click(object sender, EventArgs e)
        {            
            // Commits a pending checkbox edit so that SelectedRows includes it.
            g.FinishEditing();            
            List<DataRow> list = g.SelectedRows;
            if (list.Count <= 0)
            {
                Msg.Info("Bạn phải chọn một chứng từ");
                return;
            }
            DataTable dtItem = null;
            List<DataRow> itemRows = null;
            if (Request.GetDetail != null)
            {
                dtItem = gChiTiet.Table;
                itemRows = gChiTiet.SelectedRows;
                // With no detail rows checked, every row of the detail table is passed on instead.
                if (list.Count > 0 && itemRows.Count <= 0)
                {
                    itemRows = dtItem.Rows.Cast<DataRow>().ToList();
                }
                // Reached when the detail table is empty, for example before any header has been
                // loaded.
                if (itemRows.Count < 1)
                {
                    Msg.Info("Chưa có chi tiết vui lòng click vào 1 chứng từ");
                    return;
                }
            }            
            if (Request.OnCanSelect != null)
            {
                // The caller can refuse the chosen headers; the form then stays open and
                // unchanged.
                if (!Request.OnCanSelect(list))
                {
                    return;
                }
            }
            // rời khỏi form
            this.Hide();
            try
            {
                DataTable dtInfo = g.Table;
                // dtItem and rowsItem are null when the request has no GetDetail.
                Request.OnSelected?.Invoke(new SearchContext { ID1 = g.ID1List, ID2 = g.ID2List, dtInfo = dtInfo, dtItem = dtItem, rowsInfo = list, rowsItem = itemRows });
                this.Close();
            }
            catch (Exception ex)
            {
                this.Show();
                Msg.Warning("Lỗi khi chọn: " + ex.Message, ex);
            }
        }

        private void btnESC_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void SearchChungTu_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void g_AfterSelChange(object sender, RangeEventArgs e)
        {

        }

        private void g_MouseClick(object sender, MouseEventArgs e)
        {
            // Each single click resets the double-click flag and reloads details for the current
            // checks.
            dbclick = false;
            Dispatch(new SearchActionEventArgs() { Action = SearchStatus.ItemLoading });
        }

        private void gChiTiet_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Stock is shown only for a detail row whose variant code is non-empty, together with
            // that row's warehouse code.
            string itemcode = Cols.GetString(Cols.MaBienThe, gChiTiet);
            if (!string.IsNullOrEmpty(itemcode))
            {
                lblTonKho.ShowTonKho(itemcode, Cols.GetString(Cols.MaKho, gChiTiet));
            }
        }

        private void g_CellChecked(object sender, RowColEventArgs e)
        {

        }

        private void SearchChungTu_SizeChanged(object sender, EventArgs e)
        {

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
        /// lblItemLoading and lblIDs are placed inside grpDynamicFilter, so GetParam and SetParam
        /// also scan them by name suffix.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchChungTu));
            this.txtTimKiem = new SydaraSearch();
            this.g = new AdaGrid();
            this.gChiTiet = new AdaGrid();
            this.lblTieuDeDetail = new Label();
            this.grpDynamicFilter = new GroupBox();
            this.lblItemLoading = new PictureBox();
            this.lblIDs = new Label();
            this.lblLine = new Label();
            this.lblTonKho = new StatusLabel();
            this.lblMultipleMode = new Label();
            this.lblLoading = new PictureBox();
            this.dtpNgay = new SydaraDateRangePickerEditor();
            this.btnF6 = new NormalButton();
            this.btnChonCT = new NormalButton();
            this.btnXemCT = new NormalButton();
            this.btnESC = new SecondaryButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gChiTiet)).BeginInit();
            this.grpDynamicFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblItemLoading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new Point(332, 14);
            this.txtTimKiem.MaximumSize = new Size(300, 26);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new Size(300, 26);
            this.txtTimKiem.TabIndex = 107;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = Color.FromArgb(109, 109, 109);
            this.txtTimKiem.WaterMarkFont = new Font("Segoe UI", 12F, FontStyle.Italic, GraphicsUnit.Pixel);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.AutoResize = true;
            this.g.AutoSearch = AutoSearchEnum.FromTop;
            this.g.BackColor = Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = DragModeEnum.AutomaticCopy;
            this.g.DrawMode = DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new Font("Arial", 10F);
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = KeyActionEnum.MoveAcross;
            this.g.Location = new Point(332, 50);
            this.g.Name = "g";
            this.g.NewRowWatermark = "Thêm dòng mới";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ScrollFlags.ShowScrollTips;
            this.g.SelectionMode = SelectionModeEnum.ListBox;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = FilterIconVisibility.Always;
            this.g.ShowSortPosition = ShowSortPositionEnum.Always;
            this.g.Size = new Size(964, 338);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 101;
            this.g.AfterSelChange += new RangeEventHandler(this.g_AfterSelChange);
            this.g.CellChecked += new RowColEventHandler(this.g_CellChecked);
            this.g.DoubleClick += new EventHandler(this.g_DoubleClick);
            this.g.MouseClick += new MouseEventHandler(this.g_MouseClick);
            // 
            // gChiTiet
            // 
            this.gChiTiet.aaColNotNull = "";
            this.gChiTiet.AllowEditing = false;
            this.gChiTiet.AllowFiltering = true;
            this.gChiTiet.AllowSorting = AllowSortingEnum.MultiColumn;
            this.gChiTiet.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gChiTiet.AutoClipboard = true;
            this.gChiTiet.AutoSearch = AutoSearchEnum.FromTop;
            this.gChiTiet.BackColor = Color.White;
            this.gChiTiet.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gChiTiet.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gChiTiet.DragMode = DragModeEnum.AutomaticCopy;
            this.gChiTiet.DrawMode = DrawModeEnum.OwnerDraw;
            this.gChiTiet.EditorText = "";
            this.gChiTiet.ExtendLastCol = true;
            this.gChiTiet.Font = new Font("Arial", 10F);
            this.gChiTiet.HideGroupedColumns = true;
            this.gChiTiet.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.gChiTiet.KeyActionTab = KeyActionEnum.MoveAcross;
            this.gChiTiet.Location = new Point(332, 427);
            this.gChiTiet.Name = "gChiTiet";
            this.gChiTiet.NewRowWatermark = "Thêm dòng mới";
            this.gChiTiet.Rows.DefaultSize = 20;
            this.gChiTiet.ScrollOptions = ((ScrollFlags)((ScrollFlags.ShowScrollTips | ScrollFlags.ScrollByRowColumn)));
            this.gChiTiet.SelectionMode = SelectionModeEnum.ListBox;
            this.gChiTiet.ShowCellLabels = true;
            this.gChiTiet.ShowFilterIcon = FilterIconVisibility.Always;
            this.gChiTiet.ShowSortPosition = ShowSortPositionEnum.Always;
            this.gChiTiet.Size = new Size(970, 277);
            this.gChiTiet.StyleInfo = resources.GetString("gChiTiet.StyleInfo");
            this.gChiTiet.TabIndex = 71;
            this.gChiTiet.AfterSelChange += new RangeEventHandler(this.gChiTiet_AfterSelChange);
            // 
            // lblTieuDeDetail
            // 
            this.lblTieuDeDetail.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblTieuDeDetail.BackColor = Color.White;
            this.lblTieuDeDetail.BorderStyle = BorderStyle.Fixed3D;
            this.lblTieuDeDetail.Font = new Font("Segoe UI", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTieuDeDetail.ForeColor = Color.LightSeaGreen;
            this.lblTieuDeDetail.Location = new Point(332, 389);
            this.lblTieuDeDetail.Name = "lblTieuDeDetail";
            this.lblTieuDeDetail.Size = new Size(966, 33);
            this.lblTieuDeDetail.TabIndex = 0;
            this.lblTieuDeDetail.Text = "Chi tiết chứng từ đang chọn xem";
            this.lblTieuDeDetail.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // grpDynamicFilter
            // 
            this.grpDynamicFilter.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            this.grpDynamicFilter.BackColor = Color.White;
            this.grpDynamicFilter.Controls.Add(this.lblItemLoading);
            this.grpDynamicFilter.Controls.Add(this.lblIDs);
            this.grpDynamicFilter.Location = new Point(3, 85);
            this.grpDynamicFilter.Name = "grpDynamicFilter";
            this.grpDynamicFilter.Size = new Size(323, 619);
            this.grpDynamicFilter.TabIndex = 1501;
            this.grpDynamicFilter.TabStop = false;
            // 
            // lblItemLoading
            // 
            this.lblItemLoading.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblItemLoading.BackColor = Color.Transparent;
            this.lblItemLoading.BackgroundImage = Properties.Resources.Spinner_3;
            this.lblItemLoading.BackgroundImageLayout = ImageLayout.Zoom;
            this.lblItemLoading.ErrorImage = null;
            this.lblItemLoading.InitialImage = null;
            this.lblItemLoading.Location = new Point(268, 342);
            this.lblItemLoading.Name = "lblItemLoading";
            this.lblItemLoading.Size = new Size(49, 46);
            this.lblItemLoading.TabIndex = 1520;
            this.lblItemLoading.TabStop = false;
            this.lblItemLoading.Visible = false;
            // 
            // lblIDs
            // 
            this.lblIDs.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblIDs.BackColor = Color.White;
            this.lblIDs.Font = new Font("Segoe UI", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblIDs.ForeColor = Color.LightSeaGreen;
            this.lblIDs.Location = new Point(4, 444);
            this.lblIDs.Name = "lblIDs";
            this.lblIDs.RightToLeft = RightToLeft.Yes;
            this.lblIDs.Size = new Size(317, 168);
            this.lblIDs.TabIndex = 1506;
            this.lblIDs.Text = "Đang chọn";
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblLine.BackColor = Color.LightBlue;
            this.lblLine.Location = new Point(0, 46);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new Size(2000, 1);
            this.lblLine.TabIndex = 1503;
            this.lblLine.Tag = "N";
            // 
            // lblTonKho
            // 
            this.lblTonKho.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.BackColor = Color.White;
            this.lblTonKho.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = Color.FromArgb(255, 128, 0);
            this.lblTonKho.Location = new Point(584, 398);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new Size(141, 16);
            this.lblTonKho.TabIndex = 1504;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            this.lblTonKho.Visible = false;
            // 
            // lblMultipleMode
            // 
            this.lblMultipleMode.AutoSize = true;
            this.lblMultipleMode.BackColor = Color.White;
            this.lblMultipleMode.Font = new Font("Segoe UI", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblMultipleMode.ForeColor = Color.LightSeaGreen;
            this.lblMultipleMode.Location = new Point(638, 15);
            this.lblMultipleMode.Name = "lblMultipleMode";
            this.lblMultipleMode.Size = new Size(121, 20);
            this.lblMultipleMode.TabIndex = 1505;
            this.lblMultipleMode.Text = "Chọn một phiếu";
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = Color.Transparent;
            this.lblLoading.BackgroundImage = Properties.Resources.Spinner_3;
            this.lblLoading.BackgroundImageLayout = ImageLayout.Stretch;
            this.lblLoading.InitialImage = null;
            this.lblLoading.Location = new Point(716, 77);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new Size(41, 37);
            this.lblLoading.TabIndex = 1519;
            this.lblLoading.TabStop = false;
            this.lblLoading.Visible = false;
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaLabelWidth = 90;
            this.dtpNgay.AccessibleName = "90";
            this.dtpNgay.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = Color.White;
            this.dtpNgay.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgay.Label = "Chọn ngày";
            this.dtpNgay.Location = new Point(-11, 53);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.Size = new Size(343, 30);
            this.dtpNgay.TabIndex = 0;
            // 
            // btnF6
            // 
            this.btnF6.BackColor = Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF6.FlatStyle = FlatStyle.Flat;
            this.btnF6.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnF6.ForeColor = Color.Gray;
            this.btnF6.IconChar = IconChar.Search;
            this.btnF6.IconFont = IconFont.Auto;
            this.btnF6.IconSize = 24;
            this.btnF6.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnF6.Kind = ButtonKind.Filter;
            this.btnF6.Location = new Point(219, 11);
            this.btnF6.Name = "btnF6";
            this.btnF6.Padding = new Padding(1, 0, 1, 0);
            this.btnF6.Size = new Size(110, 29);
            this.btnF6.TabIndex = 1527;
            this.btnF6.Text = "Lọc dữ liệu";
            this.btnF6.TextAlign = ContentAlignment.MiddleRight;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new EventHandler(this.btnF6_Click);
            // 
            // btnChonCT
            // 
            this.btnChonCT.BackColor = Color.White;
            this.btnChonCT.BorderRadius = 5;
            this.btnChonCT.BorderSize = 1;
            this.btnChonCT.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnChonCT.FlatStyle = FlatStyle.Flat;
            this.btnChonCT.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnChonCT.ForeColor = Color.Gray;
            this.btnChonCT.IconChar = IconChar.Check;
            this.btnChonCT.IconFont = IconFont.Auto;
            this.btnChonCT.IconSize = 28;
            this.btnChonCT.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnChonCT.Kind = ButtonKind.Default;
            this.btnChonCT.Location = new Point(765, 11);
            this.btnChonCT.Name = "btnChonCT";
            this.btnChonCT.Padding = new Padding(1);
            this.btnChonCT.Size = new Size(104, 29);
            this.btnChonCT.TabIndex = 1528;
            this.btnChonCT.Text = "Chọn phiếu";
            this.btnChonCT.TextAlign = ContentAlignment.MiddleRight;
            this.btnChonCT.UseVisualStyleBackColor = false;
            this.btnChonCT.Click += new EventHandler(this.btnChonCT_Click);
            // 
            // btnXemCT
            // 
            this.btnXemCT.BackColor = Color.White;
            this.btnXemCT.BorderRadius = 5;
            this.btnXemCT.BorderSize = 1;
            this.btnXemCT.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnXemCT.FlatStyle = FlatStyle.Flat;
            this.btnXemCT.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnXemCT.ForeColor = Color.Gray;
            this.btnXemCT.IconChar = IconChar.Eye;
            this.btnXemCT.IconFont = IconFont.Auto;
            this.btnXemCT.IconSize = 28;
            this.btnXemCT.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnXemCT.Kind = ButtonKind.Default;
            this.btnXemCT.Location = new Point(885, 12);
            this.btnXemCT.Name = "btnXemCT";
            this.btnXemCT.Padding = new Padding(1);
            this.btnXemCT.Size = new Size(104, 29);
            this.btnXemCT.TabIndex = 1529;
            this.btnXemCT.Text = "Xem phiếu";
            this.btnXemCT.TextAlign = ContentAlignment.MiddleRight;
            this.btnXemCT.UseVisualStyleBackColor = false;
            this.btnXemCT.Click += new EventHandler(this.btnXemCT_Click);
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnESC.BackColor = Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatStyle = FlatStyle.Flat;
            this.btnESC.ForeColor = SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = IconChar.ArrowLeft;
            this.btnESC.IconColor = Color.DarkGray;
            this.btnESC.IconFont = IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnESC.Kind = ButtonKind.Close;
            this.btnESC.Location = new Point(1225, 12);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new Padding(1);
            this.btnESC.Size = new Size(71, 29);
            this.btnESC.TabIndex = 1530;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = ContentAlignment.MiddleRight;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new EventHandler(this.btnESC_Click);
            // 
            // SearchChungTu
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1300, 707);
            this.Controls.Add(this.btnESC);
            this.Controls.Add(this.btnXemCT);
            this.Controls.Add(this.btnChonCT);
            this.Controls.Add(this.btnF6);
            this.Controls.Add(this.dtpNgay);
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.lblMultipleMode);
            this.Controls.Add(this.lblTonKho);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.gChiTiet);
            this.Controls.Add(this.lblTieuDeDetail);
            this.Controls.Add(this.grpDynamicFilter);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.g);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SearchChungTu";
            this.Text = "Tìm chứng từ";
            this.Theme = MetroFramework.MetroThemeStyle.Default;
            this.WindowState = FormWindowState.Maximized;
            this.FormClosing += new FormClosingEventHandler(this.SearchChungTu_FormClosing);
            this.Load += new EventHandler(this.SearchChungTu_Load);
            this.SizeChanged += new EventHandler(this.SearchChungTu_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gChiTiet)).EndInit();
            this.grpDynamicFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblItemLoading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLoading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public enum SearchStatus
        {
            NA,            // Không làm gì / Idle
            InfoLoading,   // Đang tải thông tin (Header)
            InfoLoaded,    // Đã tải xong thông tin (Header)
            ItemLoading,   // Đang tải chi tiết (Item)
            ItemLoaded     // Đã tải xong chi tiết (Item)
        }
        // Class chứa tham số
        private class SearchActionEventArgs
        {
            public SearchStatus Action;
            /// <summary>
            /// Only ItemLoading requests set this; the other actions leave it at 0.
            /// </summary>
            public int Seq;
            /// <summary>
            /// Set only for InfoLoaded and ItemLoaded; null otherwise.
            /// </summary>
            public DataTable dt { get; set; }
        }
    }
}
