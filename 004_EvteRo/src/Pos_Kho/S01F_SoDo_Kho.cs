/*
 * Shows a warehouse's storage positions as a diagram of day cards and lets the user edit the
 * selected position's name, note and maximum stock. Changing the warehouse in cboMaKho calls
 * LoadDiagramBlocked, which queries days and positions on a worker thread. RenderDiagramAsync then
 * rebuilds one S01F_ViTriKho_DayCard per day in flpMain and reselects the earlier position if it
 * still exists. Clicking a position raises PositionSelected, which highlights it in every card and
 * fills the side panel from a fresh detail query. Saving writes the edits back and refreshes that
 * card. The formReady and loadingDiagram flags keep loads from starting before Form Load finishes
 * and from overlapping each other or the stock update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BaoCao;
using FontAwesome.Sharp;

namespace EvteRo.Pos_Kho
{
    [MenuForm("S01F_SoDo_Kho")]
    public partial class S01F_SoDo_Kho : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Maps day Code to its card, ignoring case, so a position's MaDay finds its card whatever
        /// its casing. RenderDiagramAsync fills it, ClearDiagram empties it, and selection, save
        /// and resizing walk it.
        /// </summary>
        private readonly Dictionary<string, S01F_ViTriKho_DayCard> dayControls =
            new Dictionary<string, S01F_ViTriKho_DayCard>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The selected position, or null when nothing is selected. LoadSelectedPosition rebuilds
        /// it from a detail query. Save and view-stock check it first, and FetchDiagramData reads
        /// its Id so a reload can select it again.
        /// </summary>
        private SoDoKhoViTriItem currentPosition;
        /// <summary>
        /// Stays false until the end of Form Load, so the item-changed event fired while the combo
        /// is filled, and ReadOnlyMode, do not start a load.
        /// </summary>
        private bool formReady;
        /// <summary>
        /// Re-entry guard. LoadDiagramBlocked returns at once while it is true, and btnF4 holds it
        /// during the stock update.
        /// </summary>
        private bool loadingDiagram;

        /// <summary>
        /// The order matters: InitializeComponent must create the controls before
        /// AdjustLayoutSpacing moves them and InitializeSelectedPositionPanel moves
        /// grpSelectedViTri's children to new parents.
        /// </summary>
        public S01F_SoDo_Kho()
        {
            DisableEntity = true;
            InitializeComponent();
            AdjustLayoutSpacing();
            InitializeSelectedPositionPanel();
        }

        /// <summary>
        /// Moves the toolbar buttons and the content table up 3 px. The table grows by 3 px so its
        /// bottom edge stays where it was.
        /// </summary>
        private void AdjustLayoutSpacing()
        {
            btnRefresh.Top -= 3;
            btnF3.Top -= 3;
            btnF4.Top -= 3;
            btnESC.Top -= 3;
            tlpContent.Top -= 3;
            tlpContent.Height += 3;
        }

        /// <summary>
        /// Puts a frame in column 1 of tlpContent in place of grpSelectedViTri. The frame holds the
        /// blue header above an inner panel, and every designer child moves into that inner panel.
        /// </summary>
        private void InitializeSelectedPositionPanel()
        {
            var frame = new Panel
            {
                BackColor = Color.White,
                Dock = DockStyle.Fill,
                Margin = grpSelectedViTri.Margin,
                Padding = new Padding(1)
            };

            var form = new Panel
            {
                BackColor = Color.White,
                Dock = DockStyle.Fill,
                Padding = new Padding(8)
            };

            Label selectedTitleLabel;
            var header = CreateSectionHeader("Vị trí đang chọn", IconChar.CircleInfo, out selectedTitleLabel);

            tlpContent.Controls.Remove(grpSelectedViTri);
            tlpContent.Controls.Add(frame, 1, 0);
            // The form panel is added before the header, so the header sits lower in the z-order.
            // WinForms therefore docks the header to the top first, and the Fill panel takes the
            // space below it.
            frame.Controls.Add(form);
            frame.Controls.Add(header);
            frame.PerformLayout();

            // ToArray takes a snapshot, because each loop pass removes a child from the collection
            // being walked.
            var children = grpSelectedViTri.Controls.Cast<Control>().ToArray();
            foreach (var child in children)
            {
                // Bounds are read before the move and shifted up 25 px. For example, txtMaDay at Y
                // 38 ends at Y 13 inside the new panel.
                var bounds = child.Bounds;
                grpSelectedViTri.Controls.Remove(child);
                form.Controls.Add(child);
                bounds.Y -= 25;
                child.Bounds = bounds;
            }

            // The designer panel is empty now and is disposed. The field grpSelectedViTri still
            // refers to the disposed object, so later code must not use it.
            grpSelectedViTri.Dispose();
        }

        /// <summary>
        /// Builds a 42 px header strip. The title label fills the strip with 42 px of left padding,
        /// so its text starts right of the icon at x 14–34.
        /// </summary>
        private Panel CreateSectionHeader(string text, IconChar iconChar, out Label titleLabel)
        {
            var header = new Panel
            {
                BackColor = Color.FromArgb(240, 246, 255),
                Dock = DockStyle.Top,
                Height = 42
            };

            var iconColor = Color.FromArgb(26, 92, 246);
            var icon = new IconPictureBox
            {
                BackColor = Color.Transparent,
                ForeColor = iconColor,
                IconChar = iconChar,
                IconColor = iconColor,
                IconFont = IconFont.Auto,
                IconSize = 20,
                Location = new Point(14, 11),
                Size = new Size(20, 20),
                TabStop = false
            };

            titleLabel = new Label
            {
                BackColor = Color.Transparent,
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold),
                ForeColor = Color.FromArgb(20, 82, 170),
                Padding = new Padding(42, 0, 0, 0),
                Text = text,
                TextAlign = ContentAlignment.MiddleLeft
            };

            header.Controls.Add(titleLabel);
            header.Controls.Add(icon);
            // The Fill label was added first and covers the whole strip. BringToFront draws the
            // icon above it.
            icon.BringToFront();

            return header;
        }

        #region Form Events

        /// <summary>
        /// The detail panel is cleared and disabled before any data exists. The combo is filled and
        /// its first item selected while formReady is false, so that selection does not trigger a
        /// load. One explicit load follows if a warehouse was selected.
        /// </summary>
        private void S01F_SoDo_Kho_Load(object sender, EventArgs e)
        {
            this.Text = "Sơ đồ vị trí kho";
            this.MenuName = "S01F_SoDo_Kho";

            ConfigureToolbar();
            btnLuuViTri.Visible = false;
            SetDetailEnabled(false);
            ClearSelectedPosition();

            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaKho.LoadData(true);
            cboMaKho.SelectFirstItem();

            formReady = true;

            if (!string.IsNullOrEmpty(cboMaKho.SelectedValue))
                LoadDiagramBlocked();
        }

        /// <summary>
        /// Reloads the diagram when the base form switches to read-only mode, but only after Form
        /// Load has finished.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            if (formReady)
                LoadDiagramBlocked();
        }

        /// <summary>
        /// Opens the on-hand form with no position or warehouse set, unlike btnXemHangTon.
        /// </summary>
        protected override void btnF3_Click(object sender, EventArgs e)
        {
            TalriRo.MainUI.ShowDialog(new S10F_Onhand());
        }

        protected override async void btnF4_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(cboMaKho.SelectedValue) || loadingDiagram) return;

            loadingDiagram = true;
            try
            {
                await Task.Run(() => Db.ProcNonQuery(
                    "S01S_CapNhatSLTon_ViTriKho",
                    "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(DateTime.Now),
                    "@type", SqlDbType.Int, 0));
            }
            catch (Exception ex)
            {
                Msg.Warning("Không thể cập nhật tồn hiện tại.", ex);
                return;
            }
            finally
            {
                // The flag is reset before LoadDiagramBlocked, because that method would otherwise
                // reject the call by its own guard.
                loadingDiagram = false;
            }

            LoadDiagramBlocked();
        }

        private void ConfigureToolbar()
        {
            btnF2.Visible = false;
            btnF5.Visible = false;
            btnRefresh.Visible = true;
            btnRefresh.Text = "Làm mới";
            btnRefresh.IconChar = IconChar.Rotate;
            btnF3.Visible = true;
            btnF3.Text = "Kiểm tra tồn theo mã hàng";
            btnF3.IconChar = IconChar.Plus;
            btnF4.Visible = true;
            btnF4.Text = "Cập nhật tồn hiện tại";
            btnF4.IconChar = IconChar.CircleInfo;
            btnESC.Visible = true;
            btnESC.Text = "Đóng";
        }

        /// <summary>
        /// Clears the selection before loading. FetchDiagramData then passes an empty
        /// SelectedPositionId, so no position from the previous warehouse is selected again.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (!formReady) return;

            currentPosition = null;
            ClearSelectedPosition();
            LoadDiagramBlocked();
        }

        #endregion

        #region Diagram Data

        /// <summary>
        /// async void, so errors are caught here. While it runs, the combo is disabled, a WaitForm
        /// is shown and loadingDiagram stays true through rendering. The finally block restores all
        /// three, even when the fetch or render throws.
        /// </summary>
        private async void LoadDiagramBlocked()
        {
            if (loadingDiagram) return;

            var maKho = cboMaKho.SelectedValue;
            if (string.IsNullOrEmpty(maKho))
            {
                ClearDiagram();
                ClearSelectedPosition();
                return;
            }

            loadingDiagram = true;
            cboMaKho.Enabled = false;

            PrineVo.Controls.WaitForm wait = new PrineVo.Controls.WaitForm();
            wait.Show(this);
            wait.BringToFront();

            try
            {
                var data = await Task.Run(() => FetchDiagramData(maKho));

                // Renders only if the form still exists and the combo still holds the same
                // warehouse code, ignoring case. Otherwise the fetched data is dropped.
                if (!IsDisposed && string.Equals(cboMaKho.SelectedValue, maKho, StringComparison.OrdinalIgnoreCase))
                    await RenderDiagramAsync(data);
            }
            catch (Exception ex)
            {
                Msg.Warning("Không thể tải sơ đồ vị trí kho.", ex);
            }
            finally
            {
                loadingDiagram = false;
                cboMaKho.Enabled = true;
                wait.CloseLoadingForm();
            }
        }

        /// <summary>
        /// Runs on a worker thread. Days are rows with Huy=0 that have at least one position in the
        /// warehouse, ordered by STT and then Ma.
        /// </summary>
        private SoDoKhoData FetchDiagramData(string maKho)
        {
            var days = Db.Query<CodeNameItem>(@"SELECT Code=Ma, Name=Ten_V
FROM S00T_DMDayKho
WHERE Huy=0
  AND Ma IN (SELECT DISTINCT MaDay FROM S00T_DMViTriKho WHERE MaKho=@MaKho)
ORDER BY STT, Ma",
                "@MaKho", SqlDbType.NVarChar, maKho).ToList();
            // The stock column depends on IV_SodokhoTheoSoLuongCW: v.SLCWTon when it is true,
            // v.SLTon when it is false. Only one of these two literals goes into string.Format;
            // the warehouse code stays a SQL parameter.
            var tonColumn = PosThietLap.IV_SodokhoTheoSoLuongCW ? "v.SLCWTon" : "v.SLTon";

            var positions = Db.Query<SoDoKhoViTriItem>(string.Format(@"SELECT Id=v.MaViTri,
       v.MaDay,
       v.MaTang,
       v.MaKe,
       TangSTT=ISNULL(t.STT, 0),
       KeSTT=ISNULL(k.STT, 0),
       Ton={0},
       TonMax=ISNULL(v.SLTonToiDa, 0)
FROM S00T_DMViTriKho v
LEFT JOIN S00T_DMTangKho t ON t.Ma=v.MaTang
LEFT JOIN S00T_DMKeKho k ON k.Ma=v.MaKe
WHERE v.MaKho=@MaKho", tonColumn),
                "@MaKho", SqlDbType.NVarChar, maKho).ToList();

            // SelectedPositionId is the selection at fetch time, or an empty string when nothing
            // is selected.
            return new SoDoKhoData
            {
                Days = days,
                Positions = positions,
                SelectedPositionId = currentPosition == null ? string.Empty : currentPosition.Id
            };
        }

        /// <summary>
        /// Groups positions by MaDay ignoring case, with a null MaDay under the empty key. A day
        /// with no positions gets an empty list.
        /// </summary>
        private async Task RenderDiagramAsync(SoDoKhoData data)
        {
            var days = data.Days;
            var positions = data.Positions;
            var selectedPositionId = data.SelectedPositionId;
            var positionsByDay = positions
                .GroupBy(position => position.MaDay ?? string.Empty, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => group.ToList(), StringComparer.OrdinalIgnoreCase);

            flpMain.SuspendLayout();
            try
            {
                ClearDiagram();

                for (var dayIndex = 0; dayIndex < days.Count; dayIndex++)
                {
                    var day = days[dayIndex];
                    var dayControl = new S01F_ViTriKho_DayCard
                    {
                        Name = "dayCard_" + day.Code,
                        Margin = new Padding(4, 4, 4, 10)
                    };
                    dayControl.PositionSelected += DayControl_PositionSelected;
                    // A card can ask for fresh positions of its own day. The warehouse is read
                    // from cboMaKho when the call is made, not when the card was built.
                    dayControl.ReloadPositionsAsync = dayCode =>
                        Task.Run(() => FetchDayPositions(cboMaKho.SelectedValue, dayCode));

                    List<SoDoKhoViTriItem> dayPositions;
                    if (!positionsByDay.TryGetValue(day.Code ?? string.Empty, out dayPositions))
                        dayPositions = new List<SoDoKhoViTriItem>();

                    // The indexer replaces an entry with the same Code instead of throwing the way
                    // Add would.
                    dayControls[day.Code] = dayControl;
                    flpMain.Controls.Add(dayControl);
                    // Layout is resumed, the card is bound and selected, and Task.Yield lets the
                    // UI paint before the next card. Layout is then suspended again for that next
                    // card.
                    flpMain.ResumeLayout(true);

                    await dayControl.BindAsync(day.Code, day.Name, dayPositions, false);
                    dayControl.SetSelectedPosition(selectedPositionId);
                    await Task.Yield();

                    flpMain.SuspendLayout();
                    dayPositions = null;
                }
            }
            finally
            {
                // Resumes layout even if a bind throws, so flpMain is never left suspended.
                flpMain.ResumeLayout(true);
            }

            flpMain.PerformLayout();
            await Task.Yield();

            // Expand the first day
            if (days.Count > 0 && dayControls.TryGetValue(days[0].Code, out var firstDayControl))
            {
                await firstDayControl.ExpandAsync();
            }

            // Runs after the expansion, which may show the vertical scrollbar that
            // GetDayControlWidth subtracts.
            ResizeDayControls();

            // The old selection is restored only if its Id is among the new positions.
            // LoadSelectedPosition queries it again.
            var selectedStillExists = !string.IsNullOrEmpty(selectedPositionId) &&
                positions.Any(position => string.Equals(position.Id, selectedPositionId, StringComparison.OrdinalIgnoreCase));

            if (selectedStillExists)
                LoadSelectedPosition(selectedPositionId);
            else
            {
                currentPosition = null;
                ClearSelectedPosition();
            }

            // Shown when there are no days or no positions. BringToFront puts it above flpMain in
            // pnlDiagram.
            lblEmptyDiagram.Visible = days.Count == 0 || positions.Count == 0;
            if (lblEmptyDiagram.Visible)
                lblEmptyDiagram.BringToFront();
        }

        /// <summary>
        /// Same query as FetchDiagramData, limited to one day. It runs on a worker thread through
        /// ReloadPositionsAsync.
        /// </summary>
        private List<SoDoKhoViTriItem> FetchDayPositions(string maKho, string maDay)
        {
            var tonColumn = PosThietLap.IV_SodokhoTheoSoLuongCW ? "v.SLCWTon" : "v.SLTon";

            return Db.Query<SoDoKhoViTriItem>(string.Format(@"SELECT Id=v.MaViTri,
       v.MaDay,
       v.MaTang,
       v.MaKe,
       TangSTT=ISNULL(t.STT, 0),
       KeSTT=ISNULL(k.STT, 0),
       Ton={0},
       TonMax=ISNULL(v.SLTonToiDa, 0)
FROM S00T_DMViTriKho v
LEFT JOIN S00T_DMTangKho t ON t.Ma=v.MaTang
LEFT JOIN S00T_DMKeKho k ON k.Ma=v.MaKe
WHERE v.MaKho=@MaKho
  AND v.MaDay=@MaDay", tonColumn),
                "@MaKho", SqlDbType.NVarChar, maKho,
                "@MaDay", SqlDbType.NVarChar, maDay).ToList();
        }

        /// <summary>
        /// Removes and disposes each card, since removal alone leaves a control undisposed. The map
        /// is cleared so it keeps no removed cards.
        /// </summary>
        private void ClearDiagram()
        {
            while (flpMain.Controls.Count > 0)
            {
                var control = flpMain.Controls[0];
                flpMain.Controls.RemoveAt(0);
                control.Dispose();
            }

            dayControls.Clear();
            lblEmptyDiagram.Visible = false;
        }

        #endregion

        #region Position Selection

        /// <summary>
        /// Pushes the new Id to every card so the old card drops its highlight, then loads the
        /// detail.
        /// </summary>
        private void DayControl_PositionSelected(object sender, SoDoKhoViTriSelectedEventArgs e)
        {
            if (e.Position == null) return;

            currentPosition = e.Position;

            foreach (var control in dayControls.Values)
                control.SetSelectedPosition(currentPosition.Id);

            LoadSelectedPosition(currentPosition.Id);
        }

        /// <summary>
        /// Queries the database on the UI thread. If no row is found, the selection is cleared.
        /// currentPosition is rebuilt from the detail, and TangSTT and KeSTT stay at their
        /// defaults.
        /// </summary>
        private void LoadSelectedPosition(string positionId)
        {
            var detail = FetchPositionDetail(positionId);
            if (detail == null)
            {
                currentPosition = null;
                ClearSelectedPosition();
                return;
            }

            currentPosition = new SoDoKhoViTriItem
            {
                Id = detail.MaViTri,
                MaDay = detail.MaDay,
                MaTang = detail.MaTang,
                MaKe = detail.MaKe,
                Ton = detail.SLTon,
                TonMax = detail.SLTonToiDa
            };

            txtMaDay.Text = detail.MaDay;
            txtMaTang.Text = detail.MaTang;
            txtMaKe.Text = detail.MaKe;
            txtMaViTri.Text = detail.MaViTri;
            txtTenViTri.Text = detail.TenViTri;
            txtSLTon.NumValue = detail.SLTon;
            txtSLTonToiDa.NumValue = detail.SLTonToiDa;
            txtGhiChu.Text = detail.GhiChu;

            lblNoSelection.Visible = false;
            SetDetailEnabled(true);
        }

        /// <summary>
        /// Returns null when no row matches. TenViTri falls back to the code when the name is null
        /// or empty, so a blank TenViTri_V on position "A01" yields "A01".
        /// </summary>
        private SoDoKhoViTriDetail FetchPositionDetail(string positionId)
        {
            var tonColumn = PosThietLap.IV_SodokhoTheoSoLuongCW ? "SLCWTon" : "SLTon";

            return Db.QueryFirstOrDefault<SoDoKhoViTriDetail>(string.Format(@"SELECT MaViTri,
       TenViTri=COALESCE(NULLIF(TenViTri_V, ''), MaViTri),
       MaDay,
       MaTang,
       MaKe,
       GhiChu,
       SLTon={0},
       SLTonToiDa=ISNULL(SLTonToiDa, 0)
FROM S00T_DMViTriKho
WHERE MaViTri=@MaViTri", tonColumn),
                "@MaViTri", SqlDbType.NVarChar, positionId);
        }

        private void ClearSelectedPosition()
        {
            txtMaDay.Text = string.Empty;
            txtMaTang.Text = string.Empty;
            txtMaKe.Text = string.Empty;
            txtMaViTri.Text = string.Empty;
            txtTenViTri.Text = string.Empty;
            txtSLTon.NumValue = 0;
            txtSLTonToiDa.NumValue = 0;
            txtGhiChu.Text = string.Empty;

            lblNoSelection.Visible = true;
            SetDetailEnabled(false);
        }

        /// <summary>
        /// Key fields and current stock are always read-only. Name, maximum, note and both buttons
        /// work only while a position is selected.
        /// </summary>
        private void SetDetailEnabled(bool hasSelection)
        {
            txtMaDay.AllowEdit = false;
            txtMaTang.AllowEdit = false;
            txtMaKe.AllowEdit = false;
            txtMaViTri.AllowEdit = false;
            txtSLTon.AllowEdit = false;

            txtTenViTri.AllowEdit = hasSelection;
            txtSLTonToiDa.AllowEdit = hasSelection;
            txtGhiChu.AllowEdit = hasSelection;
            btnLuuViTri.Enabled = hasSelection;
            btnXemHangTon.Enabled = hasSelection;
        }

        /// <summary>
        /// A position must be selected and the maximum must be at least 0; zero is accepted. Text
        /// is trimmed before the UPDATE.
        /// </summary>
        private void btnLuuViTri_Click(object sender, EventArgs e)
        {
            if (currentPosition == null || string.IsNullOrEmpty(currentPosition.Id))
            {
                Msg.Warning("Chưa chọn vị trí kho cần lưu.");
                return;
            }
            if (txtSLTonToiDa.NumValue < 0)
            {
                Msg.Warning("Tồn tối đa không được nhỏ hơn 0.");
                txtSLTonToiDa.Focus();
                return;
            }
            Db.ExecNonQuery(@"UPDATE S00T_DMViTriKho
SET TenViTri_V=@TenViTri,
    GhiChu=@GhiChu,
    SLTonToiDa=@SLTonToiDa
WHERE MaViTri=@MaViTri",
                "@TenViTri", SqlDbType.NVarChar, txtTenViTri.Text.Trim(),
                "@GhiChu", SqlDbType.NVarChar, txtGhiChu.Text.Trim(),
                "@SLTonToiDa", SqlDbType.Float, txtSLTonToiDa.NumValue,
                "@MaViTri", SqlDbType.NVarChar, currentPosition.Id);

            // Reads the row back so the card's fill and the panel show the stored values. SaveOk
            // is shown even when the row is no longer found.
            var detail = FetchPositionDetail(currentPosition.Id);
            if (detail != null)
            {
                currentPosition.Ton = detail.SLTon;
                currentPosition.TonMax = detail.SLTonToiDa;
                if (dayControls.TryGetValue(currentPosition.MaDay, out var dayControl))
                {
                    dayControl.UpdatePosition(currentPosition);
                    dayControl.SetSelectedPosition(currentPosition.Id);
                }
                LoadSelectedPosition(currentPosition.Id);
            }

            Msg.SaveOk();
        }

        /// <summary>
        /// Opens the on-hand form filtered to the selected position and the current warehouse.
        /// </summary>
        private void btnXemHangTon_Click(object sender, EventArgs e)
        {
            if (currentPosition == null || string.IsNullOrEmpty(currentPosition.Id))
            {
                Msg.Warning("Chưa chọn vị trí kho cần xem tồn.");
                return;
            }

            var frmOnhand = new S10F_Onhand();
            frmOnhand.MaViTri = currentPosition.Id;
            frmOnhand.MaKho = cboMaKho.SelectedValue;
            TalriRo.MainUI.ShowDialog(frmOnhand);
        }

        private void flpMain_Resize(object sender, EventArgs e)
        {
            ResizeDayControls();
        }

        /// <summary>
        /// Only cards whose width differs are changed, so a resize with no width change sets
        /// nothing.
        /// </summary>
        private void ResizeDayControls()
        {
            int width = GetDayControlWidth();

            // Resize day controls to fit width
            foreach (var dayControl in dayControls.Values)
            {
                if (dayControl.Width != width)
                    dayControl.Width = width;
            }
        }

        /// <summary>
        /// Panel width minus the scrollbar, if shown, minus flpMain's horizontal padding (8) minus
        /// 10, with at least 420. For example, 1084 with no scrollbar gives 1066, a 17 px scrollbar
        /// gives 1049, and a 400 px panel gives 420.
        /// </summary>
        private int GetDayControlWidth()
        {
            var width = pnlDiagram.ClientSize.Width;
            if (flpMain.VerticalScroll.Visible)
                width -= SystemInformation.VerticalScrollBarWidth;

            return Math.Max(420, width - flpMain.Padding.Horizontal - 10);
        }

        #endregion
    }
}
