/*
 * Shows the tasks of one document (ID1, with customer ID2) on a kanban board whose columns are
 * either task statuses or staff members; a button switches between the two. LoadBoard rebuilds the
 * columns in dicBoard and on kbbTasks. LoadData then queries CRM_PhanBoCongViec, sorts the rows
 * into those existing columns and renders them, so LoadBoard must run first and again whenever the
 * column axis changes. Dragging a card writes the new status or assignee straight to the database.
 * Clicking a card, adding a card and copying are handed to the embedded grpTask editor, which
 * shares kbbTasks and gets its document context from LoadData.
 */
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Panels;
using PrineVo.Reports;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Crm {
    [MenuForm( "lblS12_Task" ) ]
    public partial class S12F_Task : SydaraForm, IFormAddTap {
        /// <summary>
        /// InitializeComponent must run first because the column-mode button reads ClientSize and
        /// is added next to the designer controls.
        /// </summary>
        public S12F_Task() {
            InitializeComponent();
            btnF4Visible = false;
            InitializeColumnModeButton();
        }
        /// <summary>
        /// These document fields are set by ShowFormTask or by picking an invoice in
        /// frmHDS_SelectItem, and LoadData reads them on every reload.
        /// </summary>
        public string VcType { get; set; }
        public string ID2 { get; set; }
        public string TenKH { get; set; }
        public string ID1 { get; set; }
        public DateTime NgayLap { get; set; }
        public string DcGiaoHang { get; set; }

        /// <summary>
        /// Chooses the column axis: task status (TrangThai) or assigned staff (NhanVien). It starts
        /// in status mode.
        /// </summary>
        KanbanColumnMode columnMode = KanbanColumnMode.TrangThai;

        enum KanbanColumnMode {
            TrangThai , NhanVien
        }

        /// <summary>
        /// Maps each column code to its column: a status code, or a staff code in staff mode, where
        /// the unassigned column uses the empty string. LoadBoard rebuilds it; LoadData only
        /// empties and refills the cards.
        /// </summary>
        Dictionary<string , BoardColumnItem> dicBoard = new Dictionary<string , BoardColumnItem>();

        public Func<DataTable> WithFetchTable { get; set; } = null;
        /// <summary>
        /// Builds the mode toggle in code. If the base form has a button panel, the panel grows by
        /// the button width plus 10 and moves so it ends 5 px from the form's right edge. Otherwise
        /// the button sits at ClientSize.Width - 294; with the designer width of 1011 that gives x
        /// = 717.
        /// </summary>
        private void InitializeColumnModeButton() {
            btnColumnMode = new FontAwesome.Sharp.NormalButton();
            btnColumnMode.Anchor = ( AnchorStyles.Top | AnchorStyles.Right );
            btnColumnMode.BackColor = System.Drawing.Color.White;
            btnColumnMode.BorderRadius = 5;
            btnColumnMode.BorderSize = 1;
            btnColumnMode.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb( 47 , 168 , 210 );
            btnColumnMode.FlatStyle = FlatStyle.Flat;
            btnColumnMode.Font = new System.Drawing.Font( "Segoe UI" , 9.75F );
            btnColumnMode.ForeColor = System.Drawing.Color.Gray;
            btnColumnMode.IconChar = FontAwesome.Sharp.IconChar.ExchangeAlt;
            btnColumnMode.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnColumnMode.IconSize = 20;
            btnColumnMode.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnColumnMode.Location = new System.Drawing.Point( ClientSize.Width - 294 , 8 );
            btnColumnMode.Name = "btnColumnMode";
            btnColumnMode.Size = new System.Drawing.Size( 165 , 34 );
            btnColumnMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnColumnMode.UseVisualStyleBackColor = false;
            btnColumnMode.Click += btnColumnMode_Click;
            if ( flpButtons != null ) {
                btnColumnMode.Margin = new Padding( 2,0,2,0 );
                btnColumnMode.Padding = new Padding( 1 );
                flpButtons.Controls.Add( btnColumnMode );
                flpButtons.Width += btnColumnMode.Width+10;
                flpButtons.Location = new System.Drawing.Point( Width-flpButtons.Width-5 , flpButtons.Location.Y );
            } else {
                Controls.Add( btnColumnMode );
                btnColumnMode.BringToFront();
            } UpdateColumnModeButton();
        }
        private void UpdateColumnModeButton() {
            btnColumnMode.Text = columnMode == KanbanColumnMode.TrangThai ? "Cột: Trạng thái" : "Cột: Nhân viên";
        }
        /// <summary>
        /// The columns must be rebuilt before the reload because the dictionary keys change from
        /// status codes to staff codes.
        /// </summary>
        private void btnColumnMode_Click( object sender, EventArgs e ) {
            columnMode = columnMode == KanbanColumnMode.TrangThai ? KanbanColumnMode.NhanVien : KanbanColumnMode.TrangThai;
            UpdateColumnModeButton();
            LoadBoard();
            LoadData( NgayLap , ID1 , ID2 );
        }

        /// <summary>
        /// Opens the form for the document in ctx. TenKH and NgayLap come from the TenKH and
        /// NgayThucHien cells of the caller's grid, and WithFetchTable is always left null here.
        /// </summary>
        public static void ShowFormTask( ActionArgs ctx , string vcType , Func<DataTable> fetchTable ) {
            var form = new S12F_Task {
                VcType = vcType,
                ID2 = ctx.ID2,
                ID1 = ctx.ID1,
                TenKH = CoreCols.GetString( "TenKH" , ctx.Grid ),
                NgayLap = CoreCols.GetDateTime( "NgayThucHien" , ctx.Grid ),
                WithFetchTable = null
            };
            MainUI.Show( form , true );
        }

        /// <summary>
        /// While the task editor overlay is visible, Escape is swallowed so it cannot reach the
        /// base handling; the base handling runs only when the editor is hidden.
        /// </summary>
        protected override void OnKeyEscape() {
            if(grpTask.Visible) {
            } else {
                base.OnKeyEscape();
            }
        }

        /// <summary>
        /// If the CRM feature flag is off, the board is disabled and the method returns before the
        /// combo, the editor or any data is set up.
        /// </summary>
        private void S12F_Task_Load( object sender, EventArgs e ) {
            grpTask.Visible = false;
            if(!PosThietLap.QuanLyCRM) {
                kbbTasks.Enabled = false;
                Msg.NeedUpgrade();
                return;
            }
            // An empty task-type selection is allowed and means no type filter in LoadData.
            cboLoaiCongViec.aaAllowNull = true;
            cboLoaiCongViec.WithFetchTable( ( ) => DataFuncs.SysList.GetListLoaiCongViec() );
            grpTask.kbbTasks = kbbTasks;
            lblID2.Text = ID2 + " , " + TenKH;
            LoadBoard();
            LoadData( NgayLap , ID1 , ID2 );
        }
        private void btnRefresh_Click( object sender, EventArgs e ) {
            LoadData( NgayLap , ID1 , ID2 );
        }
        /// <summary>
        /// The child controls are copied to a list, the collection is cleared, and only then are
        /// they disposed, so the collection is never enumerated while it changes.
        /// </summary>
        private void LoadBoard() {
            var controls = kbbTasks.Controls.Cast<Control>().ToList();
            kbbTasks.Controls.Clear();
            foreach(var control in controls) control.Dispose();
            dicBoard.Clear();

            // In staff mode the columns come from S00T_KhachHang rows that pass
            // f_ktThuocTinh(LoaiKH,1) and SuDung=1. They are keyed by MaKH, all get the same grey
            // colour, and they are matched against each task's MaNVPhuTrach.
            var tblTrangThaiCV = columnMode == KanbanColumnMode.TrangThai
                ? DataFuncs.SysList.GetListTrangThaiCV()
                : Db.FetchTable( "select Code=MaKH, [Name]=TenKH_V, MaMau='#607D8B'\r\n"
                + "from S00T_KhachHang\r\n"
                + "where dbo.f_ktThuocTinh(LoaiKH,1)=1 and SuDung=1\r\n"
                + "order by TenKH_V" );
            // Adds a leading column with an empty code, so tasks whose MaNVPhuTrach reads as an
            // empty string get a column of their own.
            if ( columnMode == KanbanColumnMode.NhanVien ) {
                var unassigned = tblTrangThaiCV.NewRow();
                unassigned[ "Code" ] = "";
                unassigned[ "Name" ] = "Chưa phân công";
                unassigned[ "MaMau" ] = "#EA4833";
                tblTrangThaiCV.Rows.InsertAt(unassigned, 0);
            }

            // Staff mode always has the unassigned row, so this early exit happens only in status
            // mode with an empty status list; dicBoard then stays empty and LoadData places no
            // cards.
            if(!( tblTrangThaiCV.Rows.Count>0 )) return;

            // Integer division spreads the width over the columns, with a minimum of 230. For 999
            // px and 5 columns, 199-10 = 189 is raised to 230 and the scroll width becomes 240*5 =
            // 1200. For 3 columns each is 323 wide and the scroll width is 999.
            var clientWidth = Math.Max( 0 , kbbTasks.ClientSize.Width-kbbTasks.Padding.Horizontal );
            kbbTasks.ColumnWidth = Math.Max( 230 , ( clientWidth/tblTrangThaiCV.Rows.Count )-10 );
            kbbTasks.AutoScrollMinSize = new System.Drawing.Size( ( kbbTasks.ColumnWidth+10 )*tblTrangThaiCV.Rows.Count+kbbTasks.Padding.Horizontal , 0 );

            foreach(DataRow row in tblTrangThaiCV.Rows) {
                var item = new CodeNameItem { Code = CoreCols.GetString( "Code" , row ) , Name = CoreCols.GetString( "Name" , row ) , MaMau = CoreCols.GetString( "MaMau" , row ) };
                // A duplicate code overwrites the earlier column, so the last row with that code
                // wins.
                dicBoard[ item.Code ] = new BoardColumnItem {
                    CodeItem = item ,
                    BackColor = System.Drawing.Color.Empty ,
                    Items = new List<BoardCellItem>() ,
                    AddNew = OnAddNewCell ,
                    OnMove = OnMoveCell
                };
            }

            // In staff mode the board places cards by their MaNV; in status mode the selector is
            // cleared.
            if(columnMode == KanbanColumnMode.NhanVien) {
                kbbTasks.ColumnKeySelector = item => item.MaNV;
            } else {
                kbbTasks.ColumnKeySelector = null;
            }

            // The status lookup always holds the task statuses, even in staff mode, where
            // ShowStatusOnCell shows each card's status. Lookup ignores case.
            var statusSource = columnMode == KanbanColumnMode.TrangThai
                ? tblTrangThaiCV
                : DataFuncs.SysList.GetListTrangThaiCV();
            var statusItems = new Dictionary<string , CodeNameItem>( StringComparer.OrdinalIgnoreCase );
            foreach(DataRow row in statusSource.Rows) {
                var code = CoreCols.GetString( "Code" , row );
                statusItems[ code ] = new CodeNameItem {
                    Code = code ,
                    Name = CoreCols.GetString( "Name" , row ) ,
                    MaMau = CoreCols.GetString( "MaMau" , row )
                };
            }
            kbbTasks.StatusItems = statusItems;
            kbbTasks.ShowStatusOnCell = columnMode == KanbanColumnMode.NhanVien;
            // "HT" is the done status; OnMoveCell uses the same code to award points.
            kbbTasks.DoneStatuses = new[] { "HT" };
            // Removing before adding keeps a single subscription even though LoadBoard runs again
            // on every mode toggle.
            kbbTasks.CopyClicked -= KbbTasks_CopyClicked;
            kbbTasks.CopyClicked += KbbTasks_CopyClicked;
            kbbTasks.Load( dicBoard );
            kbbTasks.PerformLayout();
            // Xóa border cho các nút copy
            RemoveCopyButtonBorders(kbbTasks);
        }
        
        /// <summary>
        /// Walks every descendant recursively and makes each copy-icon IconButton flat with no
        /// border. It runs after kbbTasks.Load so that the buttons it creates already exist.
        /// </summary>
        private void RemoveCopyButtonBorders( Control parent ) {
            foreach(Control ctrl in parent.Controls) {
                if(ctrl is FontAwesome.Sharp.IconButton iconBtn && iconBtn.IconChar == FontAwesome.Sharp.IconChar.Copy) {
                    iconBtn.FlatStyle = FlatStyle.Flat;
                    iconBtn.FlatAppearance.BorderSize = 0;
                }
                RemoveCopyButtonBorders(ctrl);
            }
        }

        private void KbbTasks_CopyClicked( long rowId , KanbanBoardCell e ) {
            grpTask.CopyClicked( rowId , e );
        }
        /// <summary>
        /// Maps database columns to card fields: TrangThai to Status, TenCongViec to Title,
        /// MaNVPhuTrach to MaNV and NgayThucHien to NgayLap.
        /// </summary>
        private BoardCellItem RowToCellItem( DataRow row ) {
            var item = new BoardCellItem {
                RowID = CoreCols.GetLong( "RowID" , row ) ,
                Status = CoreCols.GetString( "TrangThai" , row ) ,
                Title = CoreCols.GetString( "TenCongViec" , row ) ,
                MaNV = CoreCols.GetString( "MaNVPhuTrach" , row ) ,
                NgayLap = CoreCols.GetDateTime( "NgayThucHien" , row ) ,
                GhiChu = CoreCols.GetString( "GhiChu" , row ) ,
                OnClick = OnClickCell
            };
            return item;
        }
        /// <summary>
        /// In status mode the new task takes the column's code as its status and no assignee. In
        /// staff mode it takes the first status in the list, or null if the list is empty, and the
        /// column code becomes the assignee.
        /// </summary>
        public void OnAddNewCell( BoardColumnItem column ) {
            if( columnMode == KanbanColumnMode.TrangThai ) {
                grpTask.AddNew( column.Status , "" );
            } else {
                var firstStatus = DataFuncs.SysList.GetListTrangThaiCV().Rows.Cast<DataRow>()
                    .Select( row => CoreCols.GetString( "Code" , row ) )
                    .FirstOrDefault();
                grpTask.AddNew( firstStatus , column.Status );
            }
        }
        
        /// <summary>
        /// Cards without a positive RowID are ignored and nothing is written for them.
        /// </summary>
        public void OnMoveCell( BoardColumnItem column, BoardCellItem cell ) {
            long rowId = cell.RowID;
            if(rowId <= 0) return;
            
            // Moving to the unassigned column writes an empty MaNVPhuTrach. The message names the
            // target column by its Title, not its code.
            if(columnMode == KanbanColumnMode.NhanVien) {
                var oldValue = cell.MaNV;
                Db.ExecNonQuery( "Update CRM_PhanBoCongViec\r\nset MaNVPhuTrach=@MaNVPhuTrach,UserCapNhat=@User,NgayCapNhat=getdate()\r\nwhere RowID=@RowID" , "@MaNVPhuTrach" , SqlDbType.NVarChar , column.Status , "@RowID" , SqlDbType.BigInt , rowId , "@User" , SqlDbType.NVarChar , CurrentUser.User );
                cell.MaNV = column.Status;
                Msg.Info( "Đổi nhân viên phụ trách công việc ["+cell.Title+"] từ ["+oldValue+"] sang ["+column.Title+"] thành công" );
            } else {
                // Both score columns become 1 only when the target is "HT", so moving a task out
                // of "HT" resets them to 0.
                var soDiem = "HT".Equals(column.Status) ? 1 : 0;
                var oldValue = cell.Status;
                var sql = "Update CRM_PhanBoCongViec set TrangThai=@TrangThai,UserCapNhat=@User,NgayCapNhat=getdate(),DiemCoBan=@SoDiem,DiemThucNhan=@SoDiem\r\nwhere RowID=@RowID";
                
                Db.ExecNonQuery( sql , "@TrangThai" , SqlDbType.NVarChar , column.Status , "@RowID" , SqlDbType.BigInt , rowId , "@SoDiem" , SqlDbType.Int , soDiem , "@User" , SqlDbType.NVarChar , CurrentUser.User );
                Msg.Info("Đổi trạng thái công việc ["+cell.Title+"] từ ["+oldValue+"] sang ["+column.Status+"] thành công");
                cell.Status = column.Status;
                {
                    // Once the status is saved, the scores for the whole document are recalculated
                    // through CRM_TinhAllDiemCV, but only when ID1 is set.
                    if(!string.IsNullOrEmpty( ID1 )) {
                        Db.ProcNonQuery( "CRM_TinhAllDiemCV" , "@ID1" , SqlDbType.NVarChar , ID1 , "@LoaiCV" , SqlDbType.NVarChar , "" , "@Type" , SqlDbType.SmallInt , 0 );
                    }
                }
            }
        }
        public void OnClickCell( KanbanBoardCell kbCell ) {
            grpTask.CellClicked( kbCell );
        }
        private void cboLoaiCongViec_aaItemChanged( object sender , EventArgs e ) {
            LoadData( NgayLap , ID1 , ID2 );
        }
        /// <summary>
        /// The ID1 and ID2 parameters hide the properties of the same name, while VcType is read
        /// from the property; null values become empty strings. maKH goes only into the editor
        /// context and does not filter the query.
        /// </summary>
        private void LoadData( DateTime ngayLap , string ID1 = "" , string ID2 = "" ) {
            var vcType = VcType ?? "";
            var maDonHang = ID1 ?? "";
            var maKH = ID2 ?? "";
            dtpNgayChungTu.Value = ngayLap;
            grpTask.TenKH = TenKH;
            grpTask.Context = new BoardCellContext {
                ID1 = maDonHang ,
                ID2 = maKH ,
                VcType = vcType ,
                NgayLap = ngayLap
            };
            // The query always filters by document type and ID1; the Loai filter is added only
            // when a task type is selected.
            var loaiCV = cboLoaiCongViec.SelectedValue;
            var sql = "select * from CRM_PhanBoCongViec where LoaiCT=@LoaiCT and ID1=@ID1";
            DataTable tbl;
            if(!string.IsNullOrEmpty(loaiCV)) {
                sql += " and Loai=@Loai";
                tbl = Db.FetchTable( sql , "@LoaiCT" , SqlDbType.NVarChar , vcType , "@ID1" , SqlDbType.NVarChar , maDonHang , "@Loai" , SqlDbType.NVarChar , loaiCV );
            } else {
                tbl = Db.FetchTable( sql , "@LoaiCT" , SqlDbType.NVarChar , vcType , "@ID1" , SqlDbType.NVarChar , maDonHang );
            }

            // Only the cards are cleared; the columns built by LoadBoard are kept.
            foreach(var column in dicBoard.Values) {
                column.Items.Clear();
            }

            foreach(DataRow row in tbl.Rows) {
                var item = RowToCellItem( row );
                /* ⚠️ TRỤC COLUMN: NhanVien mode dùng MaNVPhuTrach không phải TrangThai.
                 Nếu hiểu sai mode này, mọi nghiệp vụ kéo/thả/cập nhật sẽ ghi sai trục dữ liệu. */
                var key = columnMode == KanbanColumnMode.TrangThai ? item.Status : item.MaNV;
                // In status mode a blank status goes to the "Moi" column if one exists, otherwise
                // to the first key. The card's Status is then set to that key in memory only.
                if(columnMode == KanbanColumnMode.TrangThai && string.IsNullOrWhiteSpace( key )) {
                    key = dicBoard.ContainsKey( "Moi" ) ? "Moi" : dicBoard.Keys.FirstOrDefault();
                }
                // An unknown key, such as a staff code with no column or a status that is no
                // longer listed, falls back to the first column and is logged; the card's Status
                // is not rewritten. If dicBoard is empty, the row is dropped.
                if(key != null && dicBoard.TryGetValue( key , out var column )) {
                    if(columnMode == KanbanColumnMode.TrangThai) {
                        item.Status = key;
                    }
                    column.Items.Add( item );
                } else {
                    // Nếu lẻ quá mà ko có thì qui vào cột đầu
                    var defaultColumn = dicBoard.Values.FirstOrDefault();
                    if(defaultColumn != null) {
                        defaultColumn.Items.Add( item );
                        PrineVo.SydaraForm.log.Debug( $"Cột '{key}' không hợp lệ, chuyển sang '{defaultColumn.Status}'" );
                    }
                }
            }

            // Columns are rendered only after every row has been sorted into them.
            foreach(var column in dicBoard.Values) {
                column.BoardColumn.Render();
            }
        }

        /// <summary>
        /// Opens a single-selection search over wholesale invoices. The selection callback runs
        /// under UIBlock and is invoked on the form's thread before the document is switched.
        /// </summary>
        private void btnTimDonHang_Click( object sender , EventArgs e ) {
            var reportMaster = ReportDef.New( "" )
                .WithStoreMaster( "sp_GetList_Master" )
                .WithGrid( "S04F_BK_HoaDonBanSi.g" )
                .WithSystemParam( true , true , true , false )
                .AddLookupKey( "TrangThaiCT" , "Tình trạng" , typeof( Lookup.Handlers.LookupTrangThaiCT ) )
                .ComboMaKH( "MaKH" , "Khách hàng" )
                .ComboNhomKH( "NhomKH" , "Nhóm khách hàng" )
                .ComboKhoHang( "MaKho" , "Kho hàng" )
                .AddHidden( "NVLP" , SqlDbType.NVarChar , "" )
                .ComboNhanVien( "NVKD" , "NV KD" )
                .AddHidden( "MaCN" , SqlDbType.NVarChar , "" )
                .AddHidden( "MaBP" , SqlDbType.NVarChar , "" )
                .AddHidden( "Huy" , SqlDbType.Bit , 0 )
                .AddHidden( "Type" , SqlDbType.Int , (int)PosBKMasterType.HoaDonBanSi );
            var searchForm = new Pos_Common.SearchChungTuSingle( new Pos_Common.SearchRequest {
                Multiple = false ,
                ReportMaster = reportMaster ,
                GridDetailName = "S04F_HoaDonBanSi.gSearch" ,
                OnSelected = ctx => UIBlock.Block( this , ( ) => { Invoke( new MethodInvoker( ( ) => { frmHDS_SelectItem( ctx ); } ) ); }) ,
                OnCanSelect = selectedRows => selectedRows.Count == 1,
                SetParam = setParam => {}
            } ) { Owner = this };
            searchForm.Show();
        }

        /// <summary>
        /// OnCanSelect allows exactly one selected row, so index 0 is that row. Only the data is
        /// reloaded, because the columns do not depend on which document is shown.
        /// </summary>
        private void frmHDS_SelectItem( Pos_Common.SearchContext ctx ) {
            var row = ctx.rowsItem[ 0 ];
            VcType = VCTypes.HoaDonSi;
            ID2 = CoreCols.GetString( Cols.ID2 , row );
            ID1 = CoreCols.GetString( Cols.ID1 , row );
            NgayLap = CoreCols.GetDateTime( Cols.NgayLap , row );
            TenKH = CoreCols.GetString( Cols.TenKH , row );
            dtpNgayChungTu.Value = NgayLap;
            lblID2.Text = ID2 +" , "+ TenKH;

            LoadData( NgayLap , ID1 , ID2 );
        }
    }
}
