/*
 * Shows the CRM_PhanBoCongViec tasks of one document (matched on LoaiCT and ID1) as a kanban
 * board. Columns are either task statuses or the entries of an S00T_KhachHang query, and
 * btnColumnMode switches between the two. LoadBoard rebuilds the columns in dicBoard, and LoadData
 * then fetches the rows and sorts them into those columns, so LoadData must always run after the
 * most recent LoadBoard. Dragging a card to another column writes the change back to the database
 * in OnMoveCell. Adding or opening a card is handed to the embedded grpTask editor. The invoice
 * search can switch the form to another document, which triggers a reload.
 */
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Panels;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_Common;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Crm
{
    [MenuForm("lblS12_Task")]
    public partial class S12F_Task : SydaraForm, IFormAddTap
    {
        public Func<DataTable> WithFetchTable { get; set; } = null;
        private NormalButton btnColumnMode;
        /// <summary>
        /// Starts in status mode. Every LoadBoard and LoadData branches on this value to decide
        /// what a column key means.
        /// </summary>
        private KanbanColumnMode columnMode = KanbanColumnMode.TrangThai;
        enum KanbanColumnMode
        {
            TrangThai, NhanVien
        }
        /// <summary>
        /// F4 is hidden before the extra mode button is added. The button is created in code, after
        /// InitializeComponent, so it appears alongside the designer controls.
        /// </summary>
        public S12F_Task()
        {
            InitializeComponent();
            btnF4Visible = false;

            InitializeColumnModeButton();
        }

        private void InitializeColumnModeButton()
        {
            btnColumnMode = new NormalButton();
            this.btnColumnMode.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.btnColumnMode.BackColor = System.Drawing.Color.White;
            this.btnColumnMode.BorderRadius = 5;
            this.btnColumnMode.BorderSize = 1;
            this.btnColumnMode.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnColumnMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnColumnMode.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnColumnMode.ForeColor = System.Drawing.Color.Gray;
            this.btnColumnMode.IconChar = FontAwesome.Sharp.IconChar.RightLeft;
            this.btnColumnMode.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnColumnMode.IconSize = 20;
            this.btnColumnMode.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // The X position is taken from the designed ClientSize at construction time, 1011 -
            // 294 = 717, which is just right of btnRefresh (620 + 91 = 711). The top-right anchor
            // then keeps it there as the form resizes.
            this.btnColumnMode.Location = new System.Drawing.Point(this.ClientSize.Width - 294, 8);
            this.btnColumnMode.Name = "btnColumnMode";
            this.btnColumnMode.Size = new System.Drawing.Size(165, 34);
            this.btnColumnMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnColumnMode.UseVisualStyleBackColor = false;
            this.btnColumnMode.Click += new System.EventHandler(this.btnColumnMode_Click);
            this.Controls.Add(this.btnColumnMode);
            // Brought to the front so it stays above the other top-level controls instead of being
            // covered by them.
            this.btnColumnMode.BringToFront();
            UpdateColumnModeButton();
        }

        private void UpdateColumnModeButton()
        {
            btnColumnMode.Text = columnMode == KanbanColumnMode.TrangThai
                ? "Cột: Trạng thái"
                : "Cột: Nhân viên";
        }

        private void btnColumnMode_Click(object sender, EventArgs e)
        {
            // Toggles between the two modes.
            columnMode = columnMode == KanbanColumnMode.TrangThai
                ? KanbanColumnMode.NhanVien
                : KanbanColumnMode.TrangThai;

            UpdateColumnModeButton();
            // The order matters here. LoadBoard clears dicBoard and builds the new columns, and
            // only then can LoadData sort rows by the new key. Reversing the two calls would leave
            // an empty board.
            LoadBoard(); // vẽ lại cột
            LoadData(NgayLap, ID1, ID2); // nạp lại dữ liệu theo cột mới
        }

        /// <summary>
        /// Builds the form from the caller's context. TenKH is read from the "TenKH" column of
        /// ctx.g and NgayLap from its "NgayThucHien" column. The form is then shown through MainUI.
        /// </summary>
        public static void ShowFormTask(ActionArgs ctx, string vcType, Func<DataTable> fetchTable)
        {
            S12F_Task frm = new S12F_Task()
            {
                VcType = vcType,
                ID2 = ctx.ID2,
                ID1 = ctx.ID1,
                TenKH = CoreCols.GetString("TenKH", ctx.g),
                NgayLap = CoreCols.GetDateTime("NgayThucHien", ctx.g),
                WithFetchTable = null,
            };
            MainUI.Show(frm, true);
        }
        public string VcType { get; set; }
        public string ID2 { get; set; }
        public string TenKH { get; set; }
        /// <summary>
        /// ID1 is the key LoadData filters tasks by. ID2 and TenKH are only shown in lblID2.
        /// </summary>
        public string ID1 { get; set; }
        public DateTime NgayLap { get; set; }
        public string DcGiaoHang { get; set; }

        protected override void OnKeyEscape()
        {
            // While the task editor is visible, Escape is swallowed so it doesn't fall through to
            // the base handling. Otherwise the base behaviour applies.
            if (grpTask.Visible)
            {
            }
            else base.OnKeyEscape();
        }

        private void S12F_Task_Load(object sender, EventArgs e)
        {
            // Without the CRM setting, the board is disabled and nothing is loaded. The combo, the
            // columns and grpTask's link to the board stay unset.
            if (!PosThietLap.QuanLyCRM)
            {
                kbbTasks.Enabled = false;
                Msg.NeedUpgrade();
                return;
            }

            cboLoaiCongViec.aaAllowNull = true;
            // aaAllowNull lets the combo be empty, and LoadData treats an empty value as "all task
            // types".
            cboLoaiCongViec.WithFetchTable(() => SysList.GetListLoaiCongViec());
            // Gives the editor a reference to the same board instance this form fills.
            grpTask.kbbTasks = kbbTasks;
            lblID2.Text = ID2 + " , " + TenKH;
            LoadBoard();
            // The columns are always built, but rows are fetched only when a document key is
            // present. A form opened without ID1 shows empty columns until a document is chosen
            // through the search.
            if (!string.IsNullOrWhiteSpace(ID1))
            {
                LoadData(NgayLap, ID1, ID2);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadData(NgayLap, ID1, ID2);
        }

        /// <summary>
        /// Maps each column key to its column. In status mode the key is a status code; in the
        /// other mode it is a MaKH value, with "" for the unassigned column. LoadBoard builds this
        /// map, and LoadData clears and refills each entry's Items.
        /// </summary>
        Dictionary<string, BoardColumnItem> dicBoard = new Dictionary<string, BoardColumnItem>();
        private void LoadBoard()
        {
            kbbTasks.Controls.Clear();
            dicBoard.Clear();

            // In status mode the columns come from SysList. In the other mode they come from
            // S00T_KhachHang rows that pass dbo.f_ktThuocTinh(LoaiKH,1) with SuDung=1, ordered by
            // TenKH_V, all in one fixed colour.
            DataTable listItem = columnMode == KanbanColumnMode.TrangThai ? SysList.GetListTrangThaiCV() : Db.FetchTable(@"select Code=MaKH, [Name]=TenKH_V, MaMau='#607D8B'
from S00T_KhachHang
where dbo.f_ktThuocTinh(LoaiKH,1)=1 and SuDung=1
order by TenKH_V");
            if (columnMode == KanbanColumnMode.NhanVien)
            {
                // Inserts a column with the empty code at position 0. Tasks whose MaNVPhuTrach is
                // "" then land there as "Chưa phân công".
                DataRow newRow = listItem.NewRow();
                newRow["Code"] = "";
                newRow["Name"] = "Chưa phân công";
                newRow["MaMau"] = "#EA4833";
                listItem.Rows.InsertAt(newRow, 0);
            }
            if (listItem.Rows.Count > 0)
            {
                // Tính toán width dựa trên số cột thực tế
                // available width = ClientSize trừ đi (left+right) Padding của container (KanbanBoardPanel)
                int containerAvailableW = Math.Max(0,
                    kbbTasks.ClientSize.Width - kbbTasks.Padding.Horizontal);
                // Each column gets an equal share of the usable width, minus a 10px gap, but never
                // less than 230. With a 999px client, zero padding and 4 columns, 999/4 - 10 =
                // 239. With 6 columns, 166 - 10 = 156, which is raised to 230.
                kbbTasks.ColumnWidth = Math.Max(230, containerAvailableW / listItem.Rows.Count - 10);
                // Sets the scroll width to (ColumnWidth + gap) per column. In the 6-column example
                // that is 240 * 6 = 1440, wider than 999, so the board scrolls horizontally.
                kbbTasks.AutoScrollMinSize = new Size(
                    (kbbTasks.ColumnWidth + 10) * listItem.Rows.Count
                       + kbbTasks.Padding.Horizontal,
                    0);
                foreach (DataRow row in listItem.Rows)
                {
                    CodeNameItem codeItem = new CodeNameItem()
                    {
                        Code = CoreCols.GetString("Code", row),
                        Name = CoreCols.GetString("Name", row),
                        MaMau = CoreCols.GetString("MaMau", row),

                    };
                    // Assigned by key, so a later row with a duplicate Code replaces the earlier
                    // column.
                    dicBoard[codeItem.Code] = new BoardColumnItem()
                    {
                        CodeItem = codeItem,
                        BackColor = Color.White,
                        Items = new List<BoardCellItem>(),
                          AddNew = OnAddNewCell, // Callback
                            OnMove = OnMoveCell, // Callback
                    };
                }
                // LoadBoard runs again on every mode switch. Removing the handler before adding it
                // keeps KbbTasks_CopyClicked subscribed exactly once.
                kbbTasks.CopyClicked -= KbbTasks_CopyClicked;
                kbbTasks.CopyClicked += KbbTasks_CopyClicked;
                kbbTasks.Load(dicBoard);
                // Runs after kbbTasks.Load, so it walks the controls that exist on the board at
                // that point.
                RemoveCopyButtonBorders(kbbTasks);
                // Centres the editor horizontally and keeps its Y position. For example, 1011/2 -
                // 890/2 = 505 - 445 = 60.
                grpTask.Location = new Point(this.ClientSize.Width / 2 - grpTask.Width / 2, grpTask.Location.Y);
            }
        }
        // Method để xóa border của các copy buttons
        private void RemoveCopyButtonBorders(Control parent)
        {
            // Recurses into every child, so Copy buttons nested at any depth under the board lose
            // their border.
            foreach (Control control in parent.Controls)
            {
                if (control is IconButton iconButton &&
                    iconButton.IconChar == IconChar.Copy)
                {
                    iconButton.FlatStyle = FlatStyle.Flat;
                    iconButton.FlatAppearance.BorderSize = 0;
                }

                RemoveCopyButtonBorders(control);
            }
        }
        private void KbbTasks_CopyClicked(long rowId, KanbanBoardCell e)
        {
            grpTask.CopyClicked(rowId, e);
        }
        private BoardCellItem RowToCellItem(DataRow row)
        {
            // Maps database columns to a card: TrangThai becomes Status and MaNVPhuTrach becomes
            // MaNV. These are the two fields LoadData uses as column keys.
            BoardCellItem cellItem = new BoardCellItem()
            {
                RowID = CoreCols.GetLong("RowID", row),
                Status = CoreCols.GetString("TrangThai", row),
                Title = CoreCols.GetString("TenCongViec", row),
                MaNV = CoreCols.GetString("MaNVPhuTrach", row),
                NgayLap = CoreCols.GetDateTime("NgayThucHien", row),
                GhiChu = CoreCols.GetString("GhiChu", row),
                OnClick = OnClickCell,
            };
            return cellItem;
        }
        public void OnAddNewCell(BoardColumnItem column)
        {
            // column.Status holds the column's key in both modes. In status mode the new task
            // takes that status with no assignee.
            if (columnMode == KanbanColumnMode.TrangThai)
            {
                grpTask.AddNew(column.Status, "");
            }
            else
            {
                // In the other mode the new task gets the first status code from SysList (null if
                // the list is empty), and the column key is passed as the assignee.
                string trangThai = SysList.GetListTrangThaiCV().Rows.Cast<DataRow>().Select(row => CoreCols.GetString("Code", row)).FirstOrDefault();
                grpTask.AddNew(trangThai, column.Status);
            }
        }
        public void OnMoveCell(BoardColumnItem column, BoardCellItem cell)
        {
            long rowID = cell.RowID;
            // Cards with a RowID of 0 or less have no database row, so the move is not persisted.
            if (rowID <= 0) return;
            {
                if (columnMode == KanbanColumnMode.NhanVien)
                {
                    // The old assignee is captured before it is overwritten, because the
                    // confirmation message needs both the old and new values.
                    string maNVPhuTrach = cell.MaNV;
                    Db.ExecNonQuery(@"Update CRM_PhanBoCongViec
set MaNVPhuTrach=@MaNVPhuTrach,UserCapNhat=@User,NgayCapNhat=getdate()
where RowID=@RowID",
                    @"@MaNVPhuTrach", SqlDbType.NVarChar, column.Status,
                    @"@RowID", SqlDbType.BigInt, rowID,
                    @"@User", SqlDbType.NVarChar, CurrentUser.User);
                    // The in-memory card is updated only after the database write, so it matches
                    // what was stored.
                    cell.MaNV = column.Status;
                    Msg.Info("Đổi nhân viên phụ trách công việc [" + cell.Title + "] từ [" + maNVPhuTrach + "] sang [" + column.Title + "] thành công", "");
                }
                else
                {
                    // Moving into the "HT" column sets both DiemCoBan and DiemThucNhan to 1.
                    // Moving into any other status resets both to 0.
                    int soDiem = "HT".Equals(column.Status) ? 1 : 0;
                    string trangThai = cell.Status;
                    string sSql = @"Update CRM_PhanBoCongViec set TrangThai=@TrangThai,UserCapNhat=@User,NgayCapNhat=getdate(),DiemCoBan=@SoDiem,DiemThucNhan=@SoDiem
where RowID=@RowID";
                    Db.ExecNonQuery(sSql,
                        @"@TrangThai", SqlDbType.NVarChar, column.Status,
                        @"@RowID", SqlDbType.BigInt, rowID,
                     @"@SoDiem", SqlDbType.Int, soDiem,
                    @"@User", SqlDbType.NVarChar, CurrentUser.User);
                    Msg.Info("Đổi trạng thái công việc [" + cell.Title + "] từ [" + trangThai + "] sang [" + column.Status + "] thành công", "");
                    cell.Status = column.Status;
                    // After a status change, the stored procedure recomputes scores for the whole
                    // document ID1. It is called with an empty LoaiCV and Type 0.
                    Db.ProcNonQuery("CRM_TinhAllDiemCV",
           @"@ID1", SqlDbType.NVarChar, ID1,
           @"@LoaiCV", SqlDbType.NVarChar, "",
            @"@Type", SqlDbType.SmallInt, 0);
                }

            }
        }
        public void OnClickCell(KanbanBoardCell kbCell)
        {
            grpTask.CellClicked(kbCell);
        }

        private void cboLoaiCongViec_aaItemChanged(object sender, EventArgs e)
        {
            LoadData(NgayLap, ID1, ID2);
        }
        private void LoadData(DateTime ngayLap, string id1 = "", string id2 = "")
        {
            // Null keys are normalised to "", so the query always binds a string parameter.
            id1 = id1 ?? "";
            id2 = id2 ?? "";
            string vcType = VcType ?? "";
            dtpNgayChungTu.Value = ngayLap;
            // The editor receives the keys and date of the document being loaded, replacing any
            // previous context.
            grpTask.Context = new BoardCellContext() { ID1 = id1, ID2 = id2, VcType = vcType, NgayLap = ngayLap };
            string maLoai = cboLoaiCongViec.SelectedValue;
            string sSql = "select * from CRM_PhanBoCongViec where LoaiCT=@LoaiCT and ID1=@ID1";
            DataTable dt;
            // A selected task type narrows the query with Loai. An empty selection fetches all
            // types for the document.
            if (!string.IsNullOrEmpty(maLoai))
            {
                sSql += " and Loai=@Loai";
                dt = Db.FetchTable(sSql,
                    @"@LoaiCT", SqlDbType.NVarChar, vcType,
                    @"@ID1", SqlDbType.NVarChar, id1,
                    @"@Loai", SqlDbType.NVarChar, maLoai);
            }
            else
            {
                dt = Db.FetchTable(sSql,
                    @"@LoaiCT", SqlDbType.NVarChar, vcType,
                    @"@ID1", SqlDbType.NVarChar, id1);
            }

            // Xóa items cũ
            foreach (var c in dicBoard.Values) { c.Items.Clear(); }

            // Every column's Items list is cleared first (just above), so repeated loads replace
            // cards instead of appending duplicates.
            foreach (DataRow row in dt.Rows)
            {
                var cell = RowToCellItem(row);
                string key = columnMode == KanbanColumnMode.TrangThai
    ? cell.Status
    : cell.MaNV;

                // In status mode, a blank status goes to the "Moi" column if one exists, otherwise
                // to the first key in dicBoard. The card's Status is then rewritten to that key.
                if (columnMode == KanbanColumnMode.TrangThai &&
                    string.IsNullOrWhiteSpace(key))
                {
                    key = dicBoard.ContainsKey("Moi")
                        ? "Moi"
                        : dicBoard.Keys.FirstOrDefault();
                }
                if (key != null && dicBoard.TryGetValue(key, out var column))
                {
                    if (columnMode == KanbanColumnMode.TrangThai)
                    {
                        cell.Status = key;
                    }

                    column.Items.Add(cell);
                }
                else
                {
                    // A key with no matching column falls back to the first column dicBoard
                    // enumerates. If dicBoard is empty, the row is dropped.
                    var defaultColumn = dicBoard.Values.FirstOrDefault();
                    if (defaultColumn != null)
                    {
                        defaultColumn.Items.Add(cell);
                        System.Diagnostics.Debug.WriteLine(
                            $"Cột '{key}' không hợp lệ, chuyển sang '{defaultColumn.Status}'");
                    }
                }
            }
            // Every column is redrawn after the lists are filled, including columns that ended up
            // empty.
            foreach (var column in dicBoard.Values)
            {
                column.BoardColumn.Render();
            }
        }

        private void btnTimDonHang_Click(object sender, EventArgs e)
        {
            // Defines an invoice list through sp_GetList_Master. It has visible filters for
            // status, customer, customer group, warehouse and sales staff, and fixed hidden
            // values, including Huy = 0 and the HoaDonBanSi type.
            var reportDef = ReportDef.New("").WithStoreMaster("sp_GetList_Master")
                .WithGrid("S04F_BK_HoaDonBanSi.g")
                .WithSystemParam(true, true, true, false)
                .AddLookupKey("TrangThaiCT", "Tình trạng", typeof(EvteRo.Lookup.Handlers.LookupTrangThaiCT))
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "", true)
                .ComboKhoHang("MaKho", "Kho hàng", "", true)
                .AddHidden("NVLP", SqlDbType.NVarChar, "")
                .ComboNhanVien("NVKD", "NV KD", "", true)
                .AddHidden("MaCN", SqlDbType.NVarChar, "")
                .AddHidden("MaBP", SqlDbType.NVarChar, "")
                .AddHidden("Huy", SqlDbType.Bit, 0)
                .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi);
            var frmSearch = new SearchChungTuSingle(new SearchRequest
            {

                Multiple = false,
                ReportMaster = reportDef,
                GridDetailName = "S04F_HoaDonBanSi.gSearch",
                OnSelected = (SearchContext ctx) =>
                {
                    // Invoke runs the selection handler on the form's UI thread, where the labels
                    // and board can be updated.
                    this.Block(() =>
                    {
                        this.Invoke((MethodInvoker)(() => frmHDS_SelectItem(ctx)));
                    });
                },
                OnCanSelect = (selectedRows) =>
                {
                    // Selection is accepted only for exactly one row. Together with Multiple =
                    // false, this is what frmHDS_SelectItem relies on when it reads row 0.
                    return selectedRows.Count == 1;
                },
                SetParam = (setParam) =>
                {

                },
            });
            frmSearch.Owner = this;
            frmSearch.Show();
        }
        private void frmHDS_SelectItem(SearchContext ctx)
        {
            var row = ctx.rowsItem[0];
            // Switches the form to this invoice: the LoaiCT filter becomes "HDBH" and ID1 becomes
            // the invoice's ID1, so the reload shows that invoice's tasks.
            VcType = "HDBH";
            ID2 = CoreCols.GetString(Cols.ID2, row);
            ID1 = CoreCols.GetString(Cols.ID1, row);
            NgayLap = CoreCols.GetDateTime(Cols.NgayLap, row);
            TenKH = CoreCols.GetString(Cols.TenKH, row);
            dtpNgayChungTu.Value = NgayLap;
            lblID2.Text = ID2+" , "+ TenKH;
            LoadData(NgayLap, ID1, ID2);
        }
    }
}
