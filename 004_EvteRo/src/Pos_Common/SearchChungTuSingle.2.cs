/*
 * A WinForms dialog that fetches a list of documents from a ReportDef, shows them in a grid and
 * hands the chosen rows back through callbacks on a SearchRequest. Loading runs as a small chain
 * on the private SearchAction event: btnF6 dispatches InfoLoading, whose handler shows a spinner
 * and passes GetList to Utils.Run. That run dispatches InfoLoaded, which binds the table on the UI
 * thread through Invoke. Filter values are read and written by matching control names inside
 * grpDynamicFilter, which ReportProcessor fills on Load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using MetroFramework.Forms;

namespace EvteRo.Pos_Common
{
    public class SearchChungTuSingle : MetroForm
    {
        /// <summary>
        /// Stages of one load cycle; each Loading stage dispatches its Loaded stage, which then
        /// dispatches NA, and the handler has no case for NA, so the chain stops there.
        /// </summary>
        public enum SearchStatus
        {
            NA,
            InfoLoading,
            InfoLoaded,
            ItemLoading,
            ItemLoaded
        }

        /// <summary>
        /// Payload of SearchAction; dt is only filled for InfoLoaded, carrying the table GetList
        /// returned.
        /// </summary>
        private class SearchActionEventArgs{
            public SearchStatus Action;
            public DataTable dt { get; set; }
        }

        public SydaraSearch txtTimKiem;
        public AdaGrid g;
        private GroupBox grpDynamicFilter;
        public Label lblLine;
        private Label lblMultipleMode;
        private Label lblIDs;
        private PictureBox lblLoading;
        private PictureBox lblItemLoading;
        private SydaraDateRangePickerEditor dtpNgay;
        private NormalButton btnF6;
        private NormalButton btnXemCT;
        private NormalButton btnChonCT;
        private SecondaryButton btnESC;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// A null request is replaced by one with an empty ReportDef, so Request and ReportMaster
        /// are set before Load reads them.
        /// </summary>
        public SearchChungTuSingle(SearchRequest request=null){
            InitializeComponent();
            Request= request ?? new SearchRequest{
                ReportMaster= new ReportDef()
            };
            SearchAction+=SearchChungTuSingle_SearchAction;
        }

        private void SearchChungTuSingle_SearchAction(object sender, SearchActionEventArgs e)
        {
            switch (e.Action) {
                case SearchStatus.InfoLoading:
                    lblLoading.Visible= true;
                    Utils.Run(()=> {
                        var dt= GetList();
                        var e2= new SearchActionEventArgs{
                            Action= SearchStatus.InfoLoaded,
                            dt= dt
                        };
                        Dispatch(e2);
                    });
                    break;
                case SearchStatus.InfoLoaded:
                    // This case is dispatched from inside the Utils.Run delegate, so grid and
                    // label changes go through Invoke; Invoke waits for BindInfo to finish before
                    // NA is dispatched.
                    Invoke((MethodInvoker)delegate(){
                        lblLoading.Visible= false;
                        BindInfo(e.dt);
                    });
                    Dispatch(new SearchActionEventArgs{Action= SearchStatus.NA});
                    break;
                case SearchStatus.ItemLoading:
                    lblItemLoading.Visible= true;
                    Utils.Run(()=> {
                        var e2= new SearchActionEventArgs{
                            Action= SearchStatus.ItemLoaded
                        };
                        Dispatch(e2);
                    });
                    break;
                case SearchStatus.ItemLoaded:
                    Dispatch(new SearchActionEventArgs{Action= SearchStatus.NA});
                    break;
            }
        }

        /// <summary>
        /// Only subscriber is the handler attached in the constructor; Dispatch is a no-op if none
        /// is attached.
        /// </summary>
        private event EventHandler<SearchActionEventArgs> SearchAction;
        
        private void Dispatch(SearchActionEventArgs e){
            SearchAction?.Invoke(this, e);
        }

        private ReportDef ReportMaster=> Request.ReportMaster;
        private SearchRequest Request{ get; set; }

        /// <summary>
        /// TuNgay and DenNgay come from the date range picker. Any other field returns the value of
        /// the first filter control whose name ends with it, e.g. "Kho" matches a control named
        /// "cboKho", so a short field can match an unintended control earlier in Controls order.
        /// Returns null when nothing matches.
        /// </summary>
        private object GetParam(string field){
            if("TuNgay".Equals(field)) return DateUtils.SqlValue(dtpNgay.Start);
            else if("DenNgay".Equals(field)) return DateUtils.SqlValue(dtpNgay.End);
            else {
                foreach(Control ctrl in grpDynamicFilter.Controls){
                    if(ctrl.Name.EndsWith(field)){
                        return UIForms.GetValue(ctrl);
                    }
                }
                return null;
            } 
        }
        /// <summary>
        /// Same suffix matching as GetParam; only the first match is set, and an unmatched field is
        /// ignored.
        /// </summary>
        private void SetParam(string field, object value){
            foreach(Control ctrl in grpDynamicFilter.Controls){
                if(ctrl.Name.EndsWith(field)){
                    UIForms.SetFieldToControl(ctrl, value);
                    break;
                }
            }
        }

        /// <summary>
        /// Order matters: the date delegates and filter controls must exist before Request.SetParam
        /// prefills them, and both must precede btnF6_Click, which starts the first fetch with
        /// those values.
        /// </summary>
        private void SearchChungTuSingle_Load(object sender, EventArgs e)
        {
            if(DesignMode) return;
            lblIDs.Text= "";
            lblMultipleMode.Text= Request.Multiple ? "Chọn nhiều phiếu" : "Chọn một phiếu";
            g.SelectionMode = SelectionModeEnum.ListBox;
            g.Options.GridName= ReportMaster.GridName;
            
            // ReportDef reads the dates through these delegates, so each fetch sees the picker's
            // current range.
            ReportMaster.getTuNgay= () => dtpNgay.Start;
            ReportMaster.getDenNgay= () => dtpNgay.End;
            ReportProcessor.SetupControlsHorizontal(ReportMaster, grpDynamicFilter);
            // The caller receives SetParam as a callback to prefill filter controls by field name.
            Request.SetParam?.Invoke(SetParam);
            btnF6_Click(this,e);
        }

        private void btnXemCT_Click(object sender, EventArgs e)
        {
            
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            // In multiple mode a double click only commits the pending grid edit, such as a
            // checkbox; in single mode it confirms the selection.
            if (Request.Multiple)
            {
                g.FinishEditing();
            }
            else
            {
                btnChonCT_Click(sender, e);
            }
        }

        private void btnF6_Click(object sender, EventArgs e)
        {
            
            Dispatch(new SearchActionEventArgs{Action= SearchStatus.InfoLoading});
        }

        private void BindInfo(DataTable dt){
            g.Redraw= false;
            g.DataSource = dt;
            
            g.SetFormatGrid();
            
            g.AllowEditing = true;
            // Move(1) places Chon right after column 0, which the designer ColumnInfo names STT.
            g.Column("Chon").Caption("Chọn").AllowEdit(true).Display(true).Move(1);
            
            g.MassChange("Chon", false, true);

        }

        /// <summary>
        /// Any Chon column coming from the data source is dropped; in multiple mode a fresh bool
        /// Chon is inserted at ordinal 0, so the checkbox column always has type bool.
        /// </summary>
        private DataTable GetList(){
            var dt = (DataTable)ReportProcessor.FetchData(ReportMaster,this);
            if (dt.Columns.Contains("Chon"))
            {
                dt.Columns.Remove("Chon");
            }
            if (Request.Multiple)
            {
                dt.AddColumn("Chon", typeof(bool)).SetOrdinal(0);
            }
            return dt;
        }

        /// <summary>
        /// Needs at least one selected row; Request.OnCanSelect may veto. The form is hidden while
        /// OnSelected runs and is closed only after it returns, so a throwing callback can reshow
        /// the same form with a warning.
        /// </summary>
        private void btnChonCT_Click(object sender, EventArgs e)
        {
            var chonList= g.SelectedRows;
            if (chonList.Count <= 0)
            {
                Msg.Info("Bạn phải chọn một chứng từ", "");
                return;
            } 
            
            var dtItem = g.Table;
            var rowsItem= g.SelectedRows;
            if(chonList.Count>0 && rowsItem.Count<=0){
                rowsItem= dtItem.Rows.Cast<DataRow>().ToList();
            }
            if (chonList.Count < 1)
            {
                Msg.Info("Chưa có chi tiết vui lòng click vào 1 chứng từ", "");
                return;
            }
            
            if(Request.OnCanSelect!=null){
                if(!Request.OnCanSelect(chonList)) return;
            }
            Hide();
            try
            {
                Request.OnSelected?.Invoke(new SearchContext
                {
                    ID1 = g.ID1List,
                    ID2 = g.ID2List,
                    dtItem = dtItem,
                    rowsItem = rowsItem,
                });

                Close();
            }
            catch (Exception ex)
            {
                Show();
                Msg.Warning(ex.Message,ex);
            }
        }

        private void btnESC_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SearchChungTuSingle_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void g_AfterSelChange(object sender, RangeEventArgs e)
        {
            
        }

        private void g_MouseClick(object sender, MouseEventArgs e)
        {
            
        }

        private void g_CellChecked(object sender, RowColEventArgs e)
        {
            
        }

        private void SearchChungTuSingle_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer container holding non-control components, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid starts read-only with ListBox selection, and grpDynamicFilter
        /// holds only lblItemLoading until Load adds the report's filter controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchChungTuSingle));
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.g = new PrineVo.AdaGrid();
            this.grpDynamicFilter = new System.Windows.Forms.GroupBox();
            this.lblItemLoading = new System.Windows.Forms.PictureBox();
            this.lblIDs = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Label();
            this.lblMultipleMode = new System.Windows.Forms.Label();
            this.lblLoading = new System.Windows.Forms.PictureBox();
            this.dtpNgay = new PrineVo.SydaraDateRangePickerEditor();
            this.btnF6 = new FontAwesome.Sharp.NormalButton();
            this.btnXemCT = new FontAwesome.Sharp.NormalButton();
            this.btnChonCT = new FontAwesome.Sharp.NormalButton();
            this.btnESC = new FontAwesome.Sharp.SecondaryButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpDynamicFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblItemLoading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(332, 14);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 26);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 26);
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
            this.txtTimKiem.Size = new System.Drawing.Size(300, 26);
            this.txtTimKiem.TabIndex = 107;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.AutoResize = true;
            this.g.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(332, 50);
            this.g.Name = "g";
            this.g.NewRowWatermark = "Thêm dòng mới";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.g.Size = new System.Drawing.Size(964, 647);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 101;
            this.g.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.g_AfterSelChange);
            this.g.CellChecked += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_CellChecked);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            this.g.MouseClick += new System.Windows.Forms.MouseEventHandler(this.g_MouseClick);
            // 
            // grpDynamicFilter
            // 
            this.grpDynamicFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.grpDynamicFilter.BackColor = System.Drawing.Color.White;
            this.grpDynamicFilter.Controls.Add(this.lblItemLoading);
            this.grpDynamicFilter.Location = new System.Drawing.Point(3, 82);
            this.grpDynamicFilter.Name = "grpDynamicFilter";
            this.grpDynamicFilter.Size = new System.Drawing.Size(323, 551);
            this.grpDynamicFilter.TabIndex = 1501;
            this.grpDynamicFilter.TabStop = false;
            // 
            // lblItemLoading
            // 
            this.lblItemLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblItemLoading.BackColor = System.Drawing.Color.Transparent;
            this.lblItemLoading.BackgroundImage = global::EvteRo.Properties.Resources.Spinner_3;
            this.lblItemLoading.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.lblItemLoading.ErrorImage = null;
            this.lblItemLoading.InitialImage = null;
            this.lblItemLoading.Location = new System.Drawing.Point(268, 274);
            this.lblItemLoading.Name = "lblItemLoading";
            this.lblItemLoading.Size = new System.Drawing.Size(49, 46);
            this.lblItemLoading.TabIndex = 1520;
            this.lblItemLoading.TabStop = false;
            this.lblItemLoading.Visible = false;
            // 
            // lblIDs
            // 
            this.lblIDs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblIDs.BackColor = System.Drawing.Color.White;
            this.lblIDs.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIDs.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.lblIDs.Location = new System.Drawing.Point(2, 637);
            this.lblIDs.Name = "lblIDs";
            this.lblIDs.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblIDs.Size = new System.Drawing.Size(325, 68);
            this.lblIDs.TabIndex = 1506;
            this.lblIDs.Text = "Đang chọn";
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(0, 46);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(2000, 1);
            this.lblLine.TabIndex = 1503;
            this.lblLine.Tag = "N";
            // 
            // lblMultipleMode
            // 
            this.lblMultipleMode.AutoSize = true;
            this.lblMultipleMode.BackColor = System.Drawing.Color.White;
            this.lblMultipleMode.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMultipleMode.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.lblMultipleMode.Location = new System.Drawing.Point(638, 20);
            this.lblMultipleMode.Name = "lblMultipleMode";
            this.lblMultipleMode.Size = new System.Drawing.Size(121, 20);
            this.lblMultipleMode.TabIndex = 1505;
            this.lblMultipleMode.Text = "Chọn một phiếu";
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = System.Drawing.Color.Transparent;
            this.lblLoading.BackgroundImage = global::EvteRo.Properties.Resources.Spinner_3;
            this.lblLoading.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lblLoading.InitialImage = null;
            this.lblLoading.Location = new System.Drawing.Point(786, 72);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(41, 37);
            this.lblLoading.TabIndex = 1519;
            this.lblLoading.TabStop = false;
            this.lblLoading.Visible = false;
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaLabelWidth = 90;
            this.dtpNgay.AccessibleName = "90";
            this.dtpNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = System.Drawing.Color.White;
            this.dtpNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgay.Label = "Chọn ngày";
            this.dtpNgay.Location = new System.Drawing.Point(-11, 53);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.Size = new System.Drawing.Size(346, 30);
            this.dtpNgay.TabIndex = 1520;
            // 
            // btnF6
            // 
            this.btnF6.BackColor = System.Drawing.Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF6.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF6.ForeColor = System.Drawing.Color.Gray;
            this.btnF6.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            this.btnF6.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF6.IconSize = 22;
            this.btnF6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF6.Kind = FontAwesome.Sharp.ButtonKind.Search;
            this.btnF6.Location = new System.Drawing.Point(216, 11);
            this.btnF6.Name = "btnF6";
            this.btnF6.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF6.Size = new System.Drawing.Size(110, 29);
            this.btnF6.TabIndex = 1528;
            this.btnF6.Text = "Lọc dữ liệu";
            this.btnF6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new System.EventHandler(this.btnF6_Click);
            // 
            // btnXemCT
            // 
            this.btnXemCT.BackColor = System.Drawing.Color.White;
            this.btnXemCT.BorderRadius = 5;
            this.btnXemCT.BorderSize = 1;
            this.btnXemCT.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnXemCT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXemCT.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnXemCT.ForeColor = System.Drawing.Color.Gray;
            this.btnXemCT.IconChar = FontAwesome.Sharp.IconChar.Eye;
            this.btnXemCT.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXemCT.IconSize = 28;
            this.btnXemCT.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnXemCT.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnXemCT.Location = new System.Drawing.Point(881, 13);
            this.btnXemCT.Name = "btnXemCT";
            this.btnXemCT.Padding = new System.Windows.Forms.Padding(1);
            this.btnXemCT.Size = new System.Drawing.Size(104, 29);
            this.btnXemCT.TabIndex = 1531;
            this.btnXemCT.Text = "Xem phiếu";
            this.btnXemCT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnXemCT.UseVisualStyleBackColor = false;
            this.btnXemCT.Click += new System.EventHandler(this.btnXemCT_Click);
            // 
            // btnChonCT
            // 
            this.btnChonCT.BackColor = System.Drawing.Color.White;
            this.btnChonCT.BorderRadius = 5;
            this.btnChonCT.BorderSize = 1;
            this.btnChonCT.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnChonCT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChonCT.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChonCT.ForeColor = System.Drawing.Color.Gray;
            this.btnChonCT.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnChonCT.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChonCT.IconSize = 28;
            this.btnChonCT.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChonCT.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnChonCT.Location = new System.Drawing.Point(761, 12);
            this.btnChonCT.Name = "btnChonCT";
            this.btnChonCT.Padding = new System.Windows.Forms.Padding(1);
            this.btnChonCT.Size = new System.Drawing.Size(104, 29);
            this.btnChonCT.TabIndex = 1530;
            this.btnChonCT.Text = "Chọn phiếu";
            this.btnChonCT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChonCT.UseVisualStyleBackColor = false;
            this.btnChonCT.Click += new System.EventHandler(this.btnChonCT_Click);
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.DarkGray;
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.Close;
            this.btnESC.Location = new System.Drawing.Point(1225, 12);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1);
            this.btnESC.Size = new System.Drawing.Size(71, 29);
            this.btnESC.TabIndex = 1532;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // SearchChungTuSingle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1300, 707);
            this.Controls.Add(this.btnESC);
            this.Controls.Add(this.btnXemCT);
            this.Controls.Add(this.btnChonCT);
            this.Controls.Add(this.btnF6);
            this.Controls.Add(this.dtpNgay);
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.lblIDs);
            this.Controls.Add(this.lblMultipleMode);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.grpDynamicFilter);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.g);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SearchChungTuSingle";
            this.Text = "Tìm chứng từ";
            this.Theme = MetroFramework.MetroThemeStyle.Default;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchChungTuSingle_FormClosing);
            this.Load += new System.EventHandler(this.SearchChungTuSingle_Load);
            this.SizeChanged += new System.EventHandler(this.SearchChungTuSingle_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpDynamicFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lblItemLoading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLoading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
