/*
 * Shows the tasks recorded in CRM_PhanBoCongViec for one document (matched by VcType and ID1) as
 * cards on a kanban board, with columns taken either from the task status list or from
 * customer-table rows treated as assignees. On load, LoadBoard builds one BoardColumnItem per
 * column into dicBoard and hands it to kbbTasks, then LoadData queries the tasks and puts each
 * card into the column whose key matches its status or assignee. LoadBoard must run before
 * LoadData, because LoadData only fills and renders columns already in dicBoard. Dragging a card
 * writes the new status or assignee straight to the database, while adding or clicking a card is
 * passed to the grpTask panel.
 */
using TalriRo;
using PrineVo;
using PrineVo.Core;
using PrineVo.Panels;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_Common;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Crm
{
    [MenuForm("lblS12_Task")]
    public partial class S12F_Task : SydaraForm, IFormAddTap
    {
        private NormalButton btnColumnMode = null!;
        /// <summary>
        /// Column code to column, where the code is a status code or MaKH, plus "" for the
        /// unassigned column in staff mode. LoadBoard rebuilds it and LoadData refills its item
        /// lists.
        /// </summary>
        private Dictionary<string, BoardColumnItem> dicBoard = new Dictionary<string, BoardColumnItem>();
        /// <summary>
        /// Decides where LoadBoard gets its columns, which card field LoadData uses as the column
        /// key, and which field OnMoveCell and OnAddNewCell write.
        /// </summary>
        private KanbanColumnMode columnMode = KanbanColumnMode.TrangThai;

        public Func<DataTable>? WithFetchTable { get; set; } = null;

        public S12F_Task()
        {
            // Must run first: the column-mode button is placed using the ClientSize that
            // InitializeComponent sets (1011 - 294 = 717).
            InitializeComponent();

            btnF4Visible = false;
            InitializeColumnModeButton();
        }

        private void InitializeColumnModeButton()
        {
            btnColumnMode = new NormalButton
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                BackColor = Color.White,
                BorderRadius = 5,
                BorderSize = 1,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.75F),
                ForeColor = Color.Gray,
                IconChar = IconChar.ArrowRightArrowLeft,
                IconFont = IconFont.Auto,
                IconSize = 20,
                ImageAlign = ContentAlignment.MiddleLeft,
                Location = new Point(ClientSize.Width - 294, 8),
                Name = "btnColumnMode",
                Size = new Size(165, 34),
                TextAlign = ContentAlignment.MiddleRight,
                UseVisualStyleBackColor = false
            };
            btnColumnMode.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            btnColumnMode.Click += btnColumnMode_Click;
            Controls.Add(btnColumnMode);
            // Brings the button in front of the designer controls that were added earlier and
            // overlap the top row.
            btnColumnMode.BringToFront();

            UpdateColumnModeButton();
        }

        private void UpdateColumnModeButton()
        {
            btnColumnMode.Text = columnMode == KanbanColumnMode.TrangThai ? "Cột: Trạng thái" : "Cột: Nhân viên";
        }

        private void btnColumnMode_Click(object? sender, EventArgs e)
        {
            // Changing the mode changes the column keys, so the board is rebuilt before the cards
            // are reloaded into it.
            columnMode = columnMode == KanbanColumnMode.TrangThai ? KanbanColumnMode.NhanVien : KanbanColumnMode.TrangThai;
            UpdateColumnModeButton();
            LoadBoard();
            LoadData(NgayLap, ID1, ID2);
        }

        /// <summary>
        /// Opens the form for the document given in the context row. NgayLap comes from that row's
        /// NgayThucHien column.
        /// </summary>
        public static void ShowFormTask(ActionArgs ctx, string vcType, Func<DataTable>? fetchTable)
        {
            S12F_Task frm = new S12F_Task
            {
                VcType = vcType,
                ID2 = ctx.ID2,
                ID1 = ctx.ID1,
                TenKH = CoreCols.GetString(Cols.TenKH, ctx.g),
                NgayLap = CoreCols.GetDateTime(Cols.NgayThucHien, ctx.g),
                WithFetchTable = null
            };
            MainUI.Show(frm);
        }

        public string VcType { get; set; } = null!;

        public string ID2 { get; set; } = null!;

        public string TenKH { get; set; } = null!;

        public string ID1 { get; set; } = null!;

        public DateTime NgayLap { get; set; }

        public string DcGiaoHang { get; set; } = null!;

        protected override void OnKeyEscape()
        {
            // While the task detail panel is showing, Escape is ignored so it does not close the
            // whole form.
            if (grpTask.Visible == true)
            { return; }
            base.OnKeyEscape();
        }

        private void S12F_Task_Load(object? sender, EventArgs e)
        {
            // Without the CRM setting the board is disabled and nothing is set up or loaded.
            if (!PosThietLap.QuanLyCRM)
            {
                kbbTasks.Enabled = false;
                Msg.NeedUpgrade();
                return;
            }

            cboLoaiCongViec.aaAllowNull = true;
            cboLoaiCongViec.WithFetchTable(() => DataFuncs.SysList.GetListLoaiCongViec());

            // Gives the detail panel a reference to the board.
            grpTask.kbbTasks = kbbTasks;
            lblID2.Text = ID2 + " , " + TenKH;
            LoadBoard();

            // With no document selected the board stays empty until an invoice is picked through
            // btnTimDonHang.
            if (!string.IsNullOrWhiteSpace(ID1))
            {
                LoadData(NgayLap, ID1, ID2);
            }
        }

        private void btnRefresh_Click(object? sender, EventArgs e)
        {
            LoadData(NgayLap, ID1, ID2);
        }

        private void LoadBoard()
        {
            // Clears the old column controls and entries so columns from the previous mode are not
            // left behind.
            kbbTasks.Controls.Clear();
            dicBoard.Clear();

            // Status mode uses the task status list. Staff mode uses active customer rows that
            // pass the attribute check, all in one grey colour and sorted by TenKH_V.
            DataTable dtColumn = columnMode == KanbanColumnMode.TrangThai
                ? DataFuncs.SysList.GetListTrangThaiCV()
                : Db.FetchTable(@"select Code=MaKH, [Name]=TenKH_V, MaMau='#607D8B'
from S00T_KhachHang
where dbo.f_ktThuocTinh(LoaiKH,1)=1 and SuDung=1
order by TenKH_V");

            if (columnMode == KanbanColumnMode.NhanVien)
            {
                // Inserted at index 0 with code "", so cards with an empty MaNVPhuTrach land here.
                // Being first, it is also the fallback column in LoadData.
                DataRow drUnassigned = dtColumn.NewRow();
                drUnassigned["Code"] = "";
                drUnassigned["Name"] = "Chưa phân công";
                drUnassigned["MaMau"] = "#EA4833";
                dtColumn.Rows.InsertAt(drUnassigned, 0);
            }

            // Returning here avoids dividing by a zero row count below. dicBoard stays empty, so
            // LoadData places no cards.
            if (dtColumn.Rows.Count <= 0)
            {
                return;
            }

            int totalWidth = Math.Max(0, kbbTasks.ClientSize.Width - kbbTasks.Padding.Horizontal);
            // Each column gets an equal share less a 10px gap, but never less than 230. Example:
            // width 999 with 4 columns gives 999/4 - 10 = 239 and a scroll width of 249*4 = 996.
            // With 6 columns the share is 156, so the width is raised to 230 and the scroll width
            // becomes 240*6 = 1440, which makes the board scroll horizontally.
            kbbTasks.ColumnWidth = Math.Max(230, totalWidth / dtColumn.Rows.Count - 10);
            kbbTasks.AutoScrollMinSize = new Size(((kbbTasks.ColumnWidth + 10) * dtColumn.Rows.Count) + kbbTasks.Padding.Horizontal, 0);

            foreach (DataRow row in dtColumn.Rows)
            {
                CodeNameItem codeItem = new CodeNameItem
                {
                    Code = CoreCols.GetString("Code", row),
                    Name = CoreCols.GetString("Name", row),
                    MaMau = CoreCols.GetString("MaMau", row)
                };

                // Assigning by indexer means a duplicate code replaces the earlier column, so the
                // last row with that code wins.
                dicBoard[codeItem.Code] = new BoardColumnItem
                {
                    CodeItem = codeItem,
                    BackColor = Color.White,
                    Items = new List<BoardCellItem>(),
                    AddNew = OnAddNewCell,
                    OnMove = OnMoveCell
                };
            }
            // Unsubscribing first keeps repeated LoadBoard calls from mode toggles from attaching
            // the handler twice.
            kbbTasks.CopyClicked -= KbbTasks_CopyClicked;
            kbbTasks.CopyClicked += KbbTasks_CopyClicked;
            kbbTasks.Load(dicBoard);
            // Runs after Load, because the copy buttons are child controls that the board creates
            // while loading.
            RemoveCopyButtonBorders(kbbTasks);
            // Centers the detail panel horizontally, for example 1011/2 - 890/2 = 60.
            grpTask.Location = new Point(ClientSize.Width / 2 - grpTask.Width / 2, grpTask.Location.Y);
        }

        private void RemoveCopyButtonBorders(Control parent)
        {
            // Walks every descendant, so copy buttons at any nesting depth lose their border.
            foreach (Control child in parent.Controls)
            {
                if (child is IconButton iconButton && iconButton.IconChar == IconChar.Copy)
                {
                    iconButton.FlatStyle = FlatStyle.Flat;
                    iconButton.FlatAppearance.BorderSize = 0;
                }
                RemoveCopyButtonBorders(child); // đệ quy
            }
        }

        private void KbbTasks_CopyClicked(long rowId, KanbanBoardCell e)
        {
            grpTask.CopyClicked(rowId, e);
        }

        private BoardCellItem RowToCellItem(DataRow row)
        {
            // Maps a CRM_PhanBoCongViec row to a card, including RowID, which OnMoveCell uses to
            // tell whether the card is saved.
            BoardCellItem cellItem = new BoardCellItem
            {
                RowID = CoreCols.GetLong("RowID", row),
                Status = CoreCols.GetString("TrangThai", row),
                Title = CoreCols.GetString("TenCongViec", row),
                MaNV = CoreCols.GetString("MaNVPhuTrach", row),
                NgayLap = CoreCols.GetDateTime("NgayThucHien", row),
                GhiChu = CoreCols.GetString("GhiChu", row),
                OnClick = OnClickCell
            };
            return cellItem;
        }

        public void OnAddNewCell(BoardColumnItem column)
        {
            // In status mode the column's code is the status for the new task, and no assignee is
            // set.
            if (columnMode == KanbanColumnMode.TrangThai)
            {
                grpTask.AddNew(column.Status, "");
                return;
            }

            // In staff mode the new task takes the first status in the list and is assigned to the
            // column's code.
            string defaultStatus = DataFuncs.SysList.GetListTrangThaiCV().Rows.Cast<DataRow>()
                .Select(row => CoreCols.GetString("Code", row)).FirstOrDefault()!;
            grpTask.AddNew(defaultStatus, column.Status);
        }

        public void OnMoveCell(BoardColumnItem column, BoardCellItem cell)
        {
            long id = cell.RowID;
            // A card without a positive RowID has no saved row, so moving it writes nothing.
            if (id <= 0) { return; }

            if (columnMode == KanbanColumnMode.NhanVien)
            {
                string oldNV = cell.MaNV;
                // Staff mode changes only the assignee and does not recalculate points.
                Db.ExecNonQuery("Update CRM_PhanBoCongViec\r\nset MaNVPhuTrach=@MaNVPhuTrach,UserCapNhat=@User,NgayCapNhat=getdate()\r\nwhere RowID=@RowID",
                    "@MaNVPhuTrach", SqlDbType.NVarChar, column.Status, "@RowID", SqlDbType.BigInt, id, "@User", SqlDbType.NVarChar, CurrentUser.User);
                cell.MaNV = column.Status;
                Msg.Info("Đổi nhân viên phụ trách công việc [" + cell.Title + "] từ [" + oldNV + "] sang [" + column.Title + "] thành công", "");
                return;
            }

            // Moving into "HT" sets both point fields to 1, and any other status resets them to 0.
            int soDiem = "HT".Equals(column.Status) ? 1 : 0;
            string oldStatus = cell.Status;
            const string sql = "Update CRM_PhanBoCongViec set TrangThai=@TrangThai,UserCapNhat=@User,NgayCapNhat=getdate(),DiemCoBan=@SoDiem,DiemThucNhan=@SoDiem\r\nwhere RowID=@RowID";
            Db.ExecNonQuery(sql, "@TrangThai", SqlDbType.NVarChar, column.Status, "@RowID", SqlDbType.BigInt, id, "@SoDiem", SqlDbType.Int, soDiem, "@User", SqlDbType.NVarChar, CurrentUser.User);
            Msg.Info("Đổi trạng thái công việc [" + cell.Title + "] từ [" + oldStatus + "] sang [" + column.Status + "] thành công", "");
            cell.Status = column.Status;

            // Recalculates the points for the whole document after a status change, with an empty
            // task type and type 0.
            Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", SqlDbType.NVarChar, ID1, "@LoaiCV", SqlDbType.NVarChar, "", "@Type", SqlDbType.SmallInt, 0);
        }

        public void OnClickCell(KanbanBoardCell kbCell)
        {
            grpTask.CellClicked(kbCell);
        }

        private void cboLoaiCongViec_aaItemChanged(object? sender, EventArgs e)
        {
            LoadData(NgayLap, ID1, ID2);
        }

        private void LoadData(DateTime ngayLap, string? id1 = "", string? id2 = "")
        {
            // Nulls become empty strings, so the query then matches tasks with an empty ID1 rather
            // than failing.
            id1 ??= "";
            id2 ??= "";
            string vcType = VcType ?? "";
            dtpNgayChungTu.Value = ngayLap;

            // The context is set before the query so that tasks added from grpTask belong to the
            // same document and date.
            grpTask.Context = new BoardCellContext
            {
                ID1 = id1,
                ID2 = id2,
                VcType = vcType,
                NgayLap = ngayLap
            };

            string loaiCv = cboLoaiCongViec.SelectedValue;
            string sql = "select * from CRM_PhanBoCongViec where LoaiCT=@LoaiCT and ID1=@ID1";
            DataTable dt;
            // When a task type is chosen, the results are also filtered by Loai. An empty
            // selection shows all types.
            if (!string.IsNullOrEmpty(loaiCv))
            {
                sql += " and Loai=@Loai";
                dt = Db.FetchTable(sql, "@LoaiCT", SqlDbType.NVarChar, vcType, "@ID1", SqlDbType.NVarChar, id1, "@Loai", SqlDbType.NVarChar, loaiCv);
            }
            else
            {
                dt = Db.FetchTable(sql, "@LoaiCT", SqlDbType.NVarChar, vcType, "@ID1", SqlDbType.NVarChar, id1);
            }

            // Columns persist between loads, so their old cards are cleared before refilling.
            foreach (BoardColumnItem item in dicBoard.Values)
            {
                item.Items.Clear();
            }

            foreach (DataRow row in dt.Rows)
            {
                BoardCellItem item = RowToCellItem(row);
                string columnKey = columnMode == KanbanColumnMode.TrangThai ? item.Status : item.MaNV;
                // In status mode a blank status goes to the "Moi" column if there is one,
                // otherwise to the first column. In staff mode a blank assignee already matches
                // the "" column.
                if (columnMode == KanbanColumnMode.TrangThai && string.IsNullOrWhiteSpace(columnKey))
                {
                    columnKey = dicBoard.ContainsKey("Moi") ? "Moi" : dicBoard.Keys.FirstOrDefault()!;
                }

                if (columnKey != null && dicBoard.TryGetValue(columnKey, out BoardColumnItem? value))
                {
                    if (columnMode == KanbanColumnMode.TrangThai)
                    {
                        // Writing the resolved key back makes a later move report the column the
                        // card was really shown in as its old status.
                        item.Status = columnKey;
                    }
                    value.Items.Add(item);
                }
                else
                {
                    // An unknown key puts the card in the first column, which in staff mode is the
                    // unassigned column. With no columns the card is dropped.
                    BoardColumnItem? firstColumn = dicBoard.Values.FirstOrDefault();
                    if (firstColumn != null)
                    {
                        firstColumn.Items.Add(item);
                        Debug.WriteLine("Cột '" + columnKey + "' không hợp lệ, chuyển sang '" + firstColumn.Status + "'");
                    }
                }
            }

            foreach (BoardColumnItem boardItem in dicBoard.Values)
            {
                // Renders only after every card is assigned, so each column draws once with its
                // full list.
                boardItem.BoardColumn.Render();
            }
        }

        private void btnTimDonHang_Click(object sender, EventArgs e)
        {
            // Defines the wholesale-invoice search, with date-range, staff, customer, group and
            // warehouse filters, and hidden parameters for the master procedure.
            var reportSearch = ReportDef.New("")
                .WithSyncAdapter(Tables.S04T_HDS)
                .WithCacheDateRange(Cols.TuNgay, Cols.DenNgay, Cols.NgayLap)
                .WithCacheEquals(Cols.NVLP, Cols.MaNVLap)
                .WithCacheEquals(Cols.NVKD, Cols.MaNVKD)
                .WithCacheConstant(Cols.SiLe, false)
                .WithCacheOrderByDescending(Cols.NgayLap)
                .WithStoreMaster("sp_GetList_Master")
                .WithGrid("S04F_BK_HoaDonBanSi.g")
                .WithSystemParam(true, true, true, false)
                .AddLookupKey(Cols.TrangThaiCT, "Tình trạng", typeof(EvteRo.Lookup.Handlers.LookupTrangThaiCT))
                .ComboMaKH(Cols.MaKH, "Khách hàng", "")
                .ComboNhomKH(Cols.NhomKH, "Nhóm khách hàng", "")
                .ComboKhoHang(Cols.MaKho, "Kho hàng", "")
                .AddHidden(Cols.NVLP, SqlDbType.NVarChar, "")
                .ComboNhanVien(Cols.NVKD, "NV KD", "")
                .AddHidden(Cols.MaCN, SqlDbType.NVarChar, "")
                .AddHidden(Cols.MaBP, SqlDbType.NVarChar, "")
                .AddHidden(Cols.Huy, SqlDbType.Bit, 0)
                .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi);

            var frmSearch = new SearchChungTuSingle(new SearchRequest
            {
                Multiple = false,
                ReportMaster = reportSearch,
                GridDetailName = "S04F_HoaDonBanSi.gSearch",
                OnSelected = (ctx) =>
                {
                    // The selection handler runs under a UI block and is invoked on the form's
                    // thread.
                    UIBlock.Block(this, () => { Invoke(new MethodInvoker(() => { frmHDS_SelectItem(ctx); })); });
                },
                OnCanSelect = (selectedRows) =>
                {
                    // Only a single selected row is accepted, which frmHDS_SelectItem relies on
                    // when it reads rowsItem[0].
                    return selectedRows.Count == 1;
                },
                SetParam = (setParam) =>
                {
                }
            })
            {
                Owner = this,
            };
            frmSearch.Show();
        }

        private void frmHDS_SelectItem(SearchContext ctx)
        {
            DataRow row = ctx.rowsItem[0];

            // Switches the form to the chosen invoice with type "HDBH". The columns do not depend
            // on the document, so only LoadData is needed.
            VcType = "HDBH";
            ID2 = CoreCols.GetString(Cols.ID2, row);
            ID1 = CoreCols.GetString(Cols.ID1, row);
            NgayLap = CoreCols.GetDateTime(Cols.NgayLap, row);
            TenKH = CoreCols.GetString(Cols.TenKH, row);
            dtpNgayChungTu.Value = NgayLap;

            lblID2.Text = ID2 + " , " + TenKH;

            LoadData(NgayLap, ID1, ID2);
        }

        /// <summary>
        /// TrangThai makes columns from statuses and NhanVien makes columns from assignees.
        /// </summary>
        private enum KanbanColumnMode
        {
            TrangThai,
            NhanVien
        }
    }
}
