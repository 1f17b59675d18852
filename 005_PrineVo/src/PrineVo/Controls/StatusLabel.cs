/*
 * Shows a stock quantity for the current row of either a C1FlexGrid or a FlatGrid. Row changes and
 * edits to the variant-code or warehouse-code column restart a 150 ms timer, so a burst of changes
 * ends in one refresh. On each tick ShowCurrentRow reads the two codes, falls back to the
 * warehouse control's SelectedValue when the row has no warehouse, and hands them to ShowTonKho.
 * ShowTonKho runs the fetch delegate on a background task and posts the text back through the
 * captured synchronization context, where a request counter drops stale results. ViewStockSetting
 * turns the whole path off and hides the label.
 */
using C1.Win.C1FlexGrid;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace PrineVo.Controls
{
    /// <summary>
    /// Label hiển thị số lượng tồn kho, tự cập nhật khi đổi mã hàng hoặc kho trên dòng hiện hành của grid (C1FlexGrid hoặc FlatGrid).
    /// Kết quả hiển thị = OnFetchStock( maBienThe, maKho ) hoặc DefaultFetchStock( maBienThe, maKho )
    /// </summary>
    public class StatusLabel : Label
    {
        private const string ColMaBienThe = "MaBienThe";

        /// <summary>
        /// Captured in the constructor so background results are applied through the context that
        /// was current when the label was created.
        /// </summary>
        private readonly SynchronizationContext _syncContext;
        private readonly Timer _refreshTimer;
        private C1FlexGrid _grid;
        /// <summary>
        /// Raised on every ShowTonKho call; a posted result is applied only if its id still equals
        /// the latest, so if requests 3 and 4 overlap and 3 finishes last, it is dropped.
        /// </summary>
        private int _requestId;
        private FlatGrid _flatGrid;
        /// <summary>
        /// Last FlatGrid row seen, so moving between cells of the same row triggers no refresh; -1
        /// means no current cell.
        /// </summary>
        private int _flatGridLastRow = -1;

        /// <summary>
        /// Delegate mặc định dùng chung cho tất cả StatusLabel, dùng khi OnFetchStock chưa được gán.
        /// </summary>
        public static Func< string, string, string > DefaultFetchStock { get; set; }
        /// <summary>
        /// When set, Bind replaces ViewStockSetting with this delegate's result before binding.
        /// </summary>
        public static Func<bool> DefaultViewStock { get; set; }

        /// <summary>
        /// Delegate xác định số lượng tồn kho.
        /// Tham số 1: maBienThe (MaBienThe grid/row hiện hành)
        /// Tham số 2: maKho (Option)
        /// Trả về: chuỗi số lượng tồn kho hiển thị trên label
        /// </summary>
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public Func< string, string, string > OnFetchStock { get; set; }

        [DefaultValue( null )]
        public C1FlexGrid Grid
        {
            get => _grid;
            set
            {
                // Assigning the same grid again returns early, which keeps the handlers from being
                // attached twice.
                if ( _grid == value )
                    return;

                if ( _grid != null )
                {
                    _grid.AfterRowColChange -= Grid_AfterRowColChange;
                    _grid.CellChanged -= Grid_CellChanged;
                }

                _grid = value;

                // In design mode the grid is stored but no event handlers are attached.
                if ( _grid != null && !this.DesignMode )
                {
                    _grid.AfterRowColChange += Grid_AfterRowColChange;
                    _grid.CellChanged += Grid_CellChanged;
                }
            }
        }

        /// <summary>
        /// Control chọn kho; dùng SelectedValue khi dòng hiện hành không có mã kho.
        /// </summary>
        [DefaultValue( null )]
        public Control WarehouseControl { get; set; }

        /// <summary>
        /// Tên cột mã kho trong grid; nếu ô trống thì lấy SelectedValue của WarehouseControl.
        /// </summary>
        [DefaultValue("MaKho")]
        public string ColMaKho { get; set; } = "MaKho";
        public bool ViewStockSetting { get; set; } = true;

        public StatusLabel()
        {
            _syncContext = SynchronizationContext.Current ?? new SynchronizationContext();
            _refreshTimer = new Timer { Interval = 150 };
            _refreshTimer.Tick += RefreshTimer_Tick;
        }

        public void Bind( C1FlexGrid grid, Control warehouseControl = null, string colMaKho = null )
        {
            if (DefaultViewStock != null)
                ViewStockSetting = DefaultViewStock();
            // With stock viewing off, the label is hidden, the C1FlexGrid is detached and the
            // remaining arguments are ignored.
            if (!ViewStockSetting)
            {
                Visible = false;
                Grid = null;
                return;
            }
            WarehouseControl = warehouseControl;
            if ( !string.IsNullOrEmpty( colMaKho ) )
            {
                ColMaKho = colMaKho;
            }

            Grid = grid;
        }

        public void Bind( FlatGrid grid, Control warehouseControl = null, string colMaKho = null )
        {
            // Runs the C1FlexGrid overload with null first: that detaches any C1FlexGrid and
            // applies the view setting, the warehouse control and the column name.
            Bind( (C1FlexGrid)null, warehouseControl, colMaKho );

            if (!ViewStockSetting)
                return;
            SetFlatGrid( grid );
        }

        private void SetFlatGrid( FlatGrid grid )
        {
            if ( _flatGrid == grid )
                return;

            if ( _flatGrid != null )
            {
                _flatGrid.CurrentCellChanged -= FlatGrid_CurrentCellChanged;
                _flatGrid.CellValueChanged -= FlatGrid_CellValueChanged;
            }

            _flatGrid = grid;

            if ( _flatGrid != null && !this.DesignMode )
            {
                _flatGrid.CurrentCellChanged += FlatGrid_CurrentCellChanged;
                _flatGrid.CellValueChanged += FlatGrid_CellValueChanged;
            }
        }

        private void FlatGrid_CurrentCellChanged( object sender, EventArgs e )
        {
            // A missing grid or current cell gives -1, which also counts as a row change.
            var row = _flatGrid?.CurrentCell?.RowIndex ?? -1;
            if ( row != _flatGridLastRow )
            {
                _flatGridLastRow = row;
                ScheduleRefresh();
            }
        }

        private void FlatGrid_CellValueChanged( object sender, DataGridViewCellEventArgs e )
        {
            FlatGrid grid = _flatGrid;
            if ( grid == null || e.ColumnIndex < 0 || e.ColumnIndex >= grid.Columns.Count )
                return;

            // Edits on rows other than the current one are ignored, because the label shows only
            // the current row.
            if ( e.RowIndex != ( grid.CurrentCell?.RowIndex ?? -1 ) )
                return;

            string colName = grid.Columns[e.ColumnIndex].Name;
            if ( string.Equals( colName, ColMaBienThe, StringComparison.OrdinalIgnoreCase )
                || string.Equals( colName, ColMaKho, StringComparison.OrdinalIgnoreCase ) )
            {
                ScheduleRefresh();
            }
        }

        /// <summary>
        /// Cập nhật label ngay với dòng hiện hành trong grid.
        /// </summary>
        public void ShowCurrentRow()
        {
            // A bound FlatGrid takes precedence over the C1FlexGrid.
            if ( _flatGrid != null )
            {
                ShowCurrentFlatGridRow( _flatGrid );
                return;
            }

            C1FlexGrid grid = _grid;
            if ( grid == null || grid.IsDisposed )
                return;

            int row = grid.Row;
            // Header rows below Rows.Fixed and out-of-range rows clear the text through the
            // empty-code path.
            if ( row < grid.Rows.Fixed || row >= grid.Rows.Count )
            {
                ShowTonKho( null, null );
                return;
            }

            string maBienThe = GetCellString( grid, row, ColMaBienThe );
            string maKho = GetCellString( grid, row, ColMaKho );
            if ( string.IsNullOrEmpty( maKho ) )
            {
                maKho = GetSelectedValue( WarehouseControl );
            }

            ShowTonKho( maBienThe, maKho );
        }

        private void ShowCurrentFlatGridRow( FlatGrid grid )
        {
            if ( grid.IsDisposed )
                return;

            IGridData data = grid;
            int row = data.Row;
            if ( !data.IsDataRow( row ) )
            {
                ShowTonKho( null, null );
                return;
            }

            string maBienThe = data.GetValueString( row, ColMaBienThe, "" );
            // A missing warehouse column yields null, which leads to the WarehouseControl fallback
            // below.
            string maKho = data.ContainsCol( ColMaKho ) ? data.GetValueString( row, ColMaKho, "" ) : null;
            if ( string.IsNullOrEmpty( maKho ) )
            {
                maKho = GetSelectedValue( WarehouseControl );
            }

            ShowTonKho( maBienThe, maKho );
        }

        /// <summary>
        /// Đọc tồn kho qua OnFetchStock (hoặc DefaultFetchStock) ở luồng nền và hiển thị lên label.
        /// </summary>
        public void ShowTonKho( string maBienThe, string maKho = null )
        {
            // The id is raised before any early return, so a later call that only clears or hides
            // the label still makes any fetch still in flight stale.
            int requestId = Interlocked.Increment( ref _requestId );

            // The Forms timer is stopped only on its own thread; a call from another thread leaves
            // a pending tick running.
            if (!InvokeRequired)
                _refreshTimer.Stop();

            if (!ViewStockSetting)
            {
                _syncContext.Post( _ =>
                {
                    Visible = false;
                }, null );
                return;
            }

            if ( string.IsNullOrEmpty( maBienThe ) )
            {
                _syncContext.Post( _ =>
                {
                    Text = "";
                }, null );
                return;
            }

            Func<string, string, string > func = OnFetchStock ?? DefaultFetchStock;
            // With no delegate the method returns and the label keeps its previous text.
            if (func == null)
                return;

            Task.Run( () =>
            {
                try
                {
                    // The delegate runs on a thread-pool thread, so it must not touch controls
                    // itself.
                    string tonKho = func( maBienThe, maKho );
                    _syncContext.Post( _ =>
                    {
                        // Checked on the context thread against the latest id, so only the newest
                        // request writes Text.
                        if ( requestId != Volatile.Read( ref _requestId ) )
                            return;
                        if ( IsDisposed || Disposing )
                            return;

                        Text = tonKho;
                        Visible = true;
                    }, null );
                }
                catch
                {
                    // Giữ giá trị cũ khi lỗi đọc tồn kho
                }
            } );
        }

        /// <summary>
        /// Binding to control
        /// </summary>
        public void BindToUI(Control CtrlToBind, string maBienThe, string maKho = null)
        {
            // Performs the same fetch for any control, with no request id, so overlapping calls
            // apply results in the order their fetches finish.
            if (CtrlToBind == null || string.IsNullOrEmpty(maBienThe))
                return;

            if (!ViewStockSetting)
            {
                _syncContext.Post(_ =>
                {
                    CtrlToBind.Visible = false;
                }, null);
                return;
            }

            Func<string, string, string> func = OnFetchStock ?? DefaultFetchStock;
            if (func == null)
                return;

            Task.Run(() =>
            {
                try
                {
                    string tonKho = func(maBienThe, maKho);
                    _syncContext.Post(_ =>
                    {
                        if (CtrlToBind.IsDisposed || CtrlToBind.Disposing)
                            return;

                        CtrlToBind.Text = tonKho;
                        CtrlToBind.Visible = true;
                    }, null);
                }
                catch
                {
                    // Giữ giá trị cũ khi lỗi đọc tồn kho
                }
            });
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                // Setting both grids to null detaches every event handler before the timer is
                // disposed.
                Grid = null;
                SetFlatGrid( null );
                _refreshTimer.Dispose();
            }

            base.Dispose( disposing );
        }

        private void Grid_AfterRowColChange( object sender, RangeEventArgs e )
        {
            // Only a change of row (r1) schedules a refresh; moving between columns of the same
            // row does not.
            if ( e.OldRange.r1 != e.NewRange.r1 )
            {
                ScheduleRefresh();
            }
        }

        private void Grid_CellChanged( object sender, RowColEventArgs e )
        {
            C1FlexGrid grid = _grid;
            // Edits outside the current row or with a column index out of range are ignored.
            if ( grid == null || e.Row != grid.Row || e.Col < 0 || e.Col >= grid.Cols.Count )
                return;

            string colName = grid.Cols[e.Col].Name;
            if ( string.Equals( colName, ColMaBienThe, StringComparison.OrdinalIgnoreCase )
                || string.Equals( colName, ColMaKho, StringComparison.OrdinalIgnoreCase ) )
            {
                ScheduleRefresh();
            }
        }

        private void ScheduleRefresh()
        {
            if ( ! ViewStockSetting)
                return;
            if ( this.IsDisposed )
                return;

            // Stop then Start restarts the full 150 ms interval; changes 50 ms apart therefore
            // give one refresh, 150 ms after the last.
            _refreshTimer.Stop();
            _refreshTimer.Start();
        }

        private void RefreshTimer_Tick( object sender, EventArgs e )
        {
            // Stopped first so each scheduling produces a single tick.
            _refreshTimer.Stop();
            ShowCurrentRow();
        }

        private static string GetCellString( C1FlexGrid grid, int row, string colName )
        {
            // A missing or empty column name returns null instead of indexing the grid.
            if ( string.IsNullOrEmpty( colName ) || !grid.Cols.Contains( colName ) )
                return null;

            return grid[row, colName]?.ToString();
        }

        private static string GetSelectedValue( Control cbo )
        {
            if ( cbo == null )
                return null;

            if ( cbo is ComboBox comboBox )
                return comboBox.SelectedValue?.ToString();

            try
            {
                // Controls other than ComboBox are read through a public SelectedValue property
                // found by reflection; a missing property or any exception gives null.
                return cbo.GetType().GetProperty( "SelectedValue" )?.GetValue( cbo, null )?.ToString();
            }
            catch
            {
                return null;
            }
        }
    }
}
