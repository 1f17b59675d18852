/*
 * Drives one sales document screen: a header in Entity.dtInfo and line items in Entity.dtItem,
 * shown in grid g and loaded through stored procedures that the Load handler assigns as Entity
 * load actions. Entity is the state the code shares, and the states it publishes come back through
 * OnFormState, which switches the screen between create, edit and view modes and binds the grid.
 * Picking an item in cboBarcode runs sfBarcode_aaItemSelected, which either expands a bundle into
 * several grid rows or adds or increments a single line, then recomputes totals. Function keys
 * press the toolbar buttons. F4 validates, totals and saves, then returns to view mode and may
 * print.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.FormExtensions;
using WelteRex;
using EvteRo;
namespace EvteRo.BanHang
{
    [MenuForm("lblS203_HoaDonBanLe")]
    public partial class S04F_HoaDonBanLe : MetroFramework.Forms.MetroForm, IFormAddTap, IFormEdit
    {
        private double TienCKLine;
        /// <summary>
        /// Created empty in the constructor, so it is not null once the form exists.
        /// </summary>
        private DataTable dtCTKM;
        /// <summary>
        /// Printer settings reloaded by ValidateMayIn at the start of each save; if loading throws,
        /// the previous value stays.
        /// </summary>
        private PrinterSetting MayIn;
        /// <summary>
        /// Item grid; after BindData its DataSource is Entity.dtItem, so rows added to that table
        /// show up here.
        /// </summary>
        private AdaGrid g;
        private GroupBox grpBarcode;
        private SydaraTextBox txtDiaChi;
        private SydaraComboBox cboMaNVKD;
        private SydaraComboBox cboMaNVLap;
        private SydaraComboBox cboThueSuat;
        private SydaraTextBox txtID2;
        private Label Label2;
        private SydaraNumber txtTienHang;
        /// <summary>
        /// Header discount amount; it is copied into CK2 of every new line, and a value above zero
        /// makes each pick re-run txtCK_Validated.
        /// </summary>
        private SydaraNumber txtTienCKMaster;
        /// <summary>
        /// Header discount rate, used for the TienCK2 of bundle part lines.
        /// </summary>
        private SydaraNumber txtCK;
        private Label Label7;
        private Label Label6;
        private Label Label5;
        private SydaraNumber txtTienTraLai;
        private SydaraNumber txtTienKhachDua;
        private SydaraNumber txtTienThue;
        private ToolTip ToolTip1;
        private PrineVo.Controls.FlatButton btnF3;
        private PrineVo.Controls.FlatButton btnF2;
        private PrineVo.Controls.FlatButton btnF4;
        private PrineVo.Controls.FlatButton btnESC;
        private SydaraTextBox txtDienThoai;
        private SydaraTextBox txtID1;
        private DateEditor dtpNgayHT;
        private SydaraTextBox txtGhiChu;
        private SydaraTextBox txtSoSeri;
        private DateEditor dtpNgayHoaDon;
        private SydaraTextBox txtSoHoaDon;
        private AdaCheckBox chkSTTien;
        private BarcodeTextBox txtMaHang1;
        private PrineVo.Controls.FlatButton btnKMai;
        private Label Label19;
        private AdaCheckBox chkKhoaSo;
        /// <summary>
        /// Multiplier for the next pick; zero or negative counts as 1, and the single-item path
        /// resets it to 1 afterwards.
        /// </summary>
        private SydaraNumber txtSoLuong1;
        private PrineVo.Controls.StatusLabel lblTonKho;
        private PrineVo.Controls.FlatButton btnTaoTheVip;
        private PrineVo.Controls.FlatButton btnLuu;
        private SydaraComboBox cboMaKho;
        private FlatSettingMenuStrip ctmSettingActions;
        public SydaraTextBox txtMaCNBP;
        private SydaraNumber txtTienCK;
        private SydaraComboBox cboBarcode;
        private Label Label1;
        private Label Label4;
        private Label label12;
        private Label Label3;
        private MetroFramework.Controls.MetroTabControl tabInfo;
        private MetroFramework.Controls.MetroTabPage pageMoRong;
        private MetroFramework.Controls.MetroTabPage pageInfo;
        private GroupBox grpTheVip;
        private SydaraComboBox cboMaKH;
        private Label lblThanhToanOnline;
        private SydaraTextBox txtTenKH;
        private DateEditor dtpNgayLap;
        public Label lblLineHeader;
        private PrineVo.Controls.FlatButton btnDeleteRow;
        private SydaraNumber txtDiemTichLuy;
        private SydaraNumber txtMucChietKhau;
        private SydaraComboBox txtMaTheVip;
        private SydaraComboBox cboHinhThuc;
        private Label lblUser;
        private PrineVo.Controls.FlatButton btnF5;
        private PrineVo.Controls.FlatButton btnF8;
        private PrineVo.Controls.FlatButton btnChonMayIn;
        private MetroFramework.Controls.MetroTabPage pageMayIn;
        private Label lblSettingMayInMacDinh;
        private MetroFramework.Controls.MetroComboBox cboSettingMayIn;
        private Label lblSettingSoLanIn;
        private NumericUpDown numSettingSoLanIn;
        private FontAwesome.Sharp.NormalButton btnSettingSuaMauIn;
        private FontAwesome.Sharp.NormalButton btnSettingLuuThietLap;
        private TextBox txtTongTien;
        /// <summary>
        /// When checked, picking an item that already has a line adds one to that line instead of
        /// appending another; it is checked on load.
        /// </summary>
        private AdaCheckBox ckbUpdateSL;
        private PrineVo.Controls.FlatButton btnIn;
        private FlowLayoutPanel pnlButtons;
        private PrineVo.Controls.FlatButton btnBarCode;

        #region Initialization: constructors, Setup, Load, Dispose

        /// <summary>
        /// Passes an empty ID1, which opens the form in add mode.
        /// </summary>
        public S04F_HoaDonBanLe() : this("")
        {
        }

        /// <summary>
        /// A non-empty ID1 opens that existing document in view mode.
        /// </summary>
        public S04F_HoaDonBanLe(string ID1 = "", bool copy = false)
        {
            // Entity is usable here because the entity field initializer has already run; ID1 must
            // be set before Load, whose stored procedure calls pass it as @ID1.
            Entity.ID1 = ID1;
            Entity.ID2ByCreateDate = true;
            Entity.Counter = TalriRo.ModCounter.HDBanLe;
            InitializeComponent();

            // Empty or null ID1 means a new document; any other value means view.
            Mode = string.IsNullOrEmpty(ID1) ? Status_Form.FormAdd : Status_Form.FormView;
            dtCTKM = new DataTable();
            // These lines use g and other controls, so they must stay after InitializeComponent,
            // which creates them.
            g.Options.GridName = Name + ".g";
            cboBarcode.aaAcceptNextControl = !PosThietLap.cboBarcode;
            ctmSettingActions.Form = this;
            ctmSettingActions.g = g;
            // The lambda reads Entity when the audit menu item is used, not when it is assigned,
            // so it always shows the current ID1 and entity type.
            ctmSettingActions.OnAudit = () => TalriRo.MainUI.Show(new PrineVo.AuditLog.AuditLogForm(Entity.ID1, Entity.EntityType) { Entity = Entity }, true);
            g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
        }

        /// <summary>
        /// Item loads and errors are logged here, prefixed with the document ID1 or the form name.
        /// </summary>
        protected readonly NLog.Logger log = NLog.LogManager.GetLogger("S04F_HoaDonBanLe");
        /// <summary>
        /// Code of the first active price list of type 1, preferring the highest MaBGMacDinh;
        /// filled in Load and left empty when the query finds nothing.
        /// </summary>
        private string mabg = "";
        /// <summary>
        /// Readonly document state behind Entity; field initializers run before any constructor
        /// body, which lets the constructor set Entity.ID1 first.
        /// </summary>
        private readonly FormChungTuEntity entity = new FormChungTuEntity
        {
            EntityType = EntityTableType.S04T_HOADONBAN_INFO
        };
        /// <summary>
        /// Stock display helper, bound to lblTonKho, g and cboMaKho during Load.
        /// </summary>
        EvteRo.Pos_Kho.TonKhoHienTai tonKhoNow = new EvteRo.Pos_Kho.TonKhoHienTai();
        private IContainer components = null;
        /// <summary>
        /// Exposes entity as a FormEntity; methods such as CheckKhoaSo and GhiSoIDs are called
        /// through the private field instead.
        /// </summary>
        public FormEntity Entity => entity;

        /// <summary>
        /// Has no storage of its own: reads and writes go straight to Entity.Mode, so the form and
        /// Entity cannot disagree about the mode.
        /// </summary>
        protected Status_Form Mode
        {
            get => Entity.Mode;
            set => Entity.Mode = value;
        }

        /// <summary>
        /// dtInfo and dtItem likewise pass through to Entity, where the load actions assign them.
        /// </summary>
        public DataTable dtInfo
        {
            get => Entity.dtInfo;
            set => Entity.dtInfo = value;
        }

        public DataTable dtItem
        {
            get => Entity.dtItem;
            set => Entity.dtItem = value;
        }

        protected string lg => CurrentUser.Language;

        /// <summary>
        /// Raised after a successful delete with (true, false, ID1), just before the form closes.
        /// </summary>
        public event ReloadEventHandler aaReload;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }

        private void S04F_HoaDonBanLe_Load(object sender, EventArgs e)
        {
            // The load actions are only stored here and run whenever Entity invokes them, so ID1
            // and lg are read at that moment.
            Entity.LoadInfoAction = () =>
            {
                Entity.dtInfo = Db.FetchTable("S04S_GetHoaDonBanLeInfo", "@ID1", SqlDbType.NVarChar, Entity.ID1);
            };
            Entity.LoadItemAction = () =>
            {
                // Items come from a different procedure than the header, with @type 0 and rows in
                // the user's language.
                Entity.dtItem = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, Entity.ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 0);
                log.Info("Load item {0}", Entity.ID1);
            };
            // ToText turns a null result into an empty string.
            mabg = TalriRo.Fields.ToText(Db.QueryScalar(@"SELECT TOP(1) MaBG FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK)
WHERE SuDung = 1 AND LoaiBG = 1
ORDER BY MaBGMacDinh DESC"), "");
            Entity.SaveAction = Save;
            // The save action, view, grid and state subscription are all in place before the first
            // dispatch below, so any state published in response reaches OnFormState.
            Entity.SetView(this, g);
            Entity.Init();
            Entity.Subscribe((state) => OnFormState(state));
            Setupform();
            Entity.Processor?.Register(this, null);
            
            // A new document starts at DataLoadBegin and an existing one at FormViewBegin.
            Entity.DispatchDataLoading(new DataLoadingAction() { State = Entity.IsNewMode ? FormEntityState.DataLoadBegin : FormEntityState.FormViewBegin });
            
            tonKhoNow.Setup(lblTonKho,g, cboMaKho);
            ckbUpdateSL.Checked = true;
        }

        private void OnFormState(FormEntityAction state)
        {
            // Control.Invoke runs the switch synchronously on the UI thread, so Entity may publish
            // from another thread and the caller waits until the switch finishes.
            Invoke((MethodInvoker)(() =>
            {
                switch (state.State)
                {
                    // Only create mode also clears the payment fields; edit and view leave them as
                    // they are.
                    case FormEntityState.FormCreateMode:
                        Entity.FireMode(FormEntityMode.Create);
                        NewMode();
                        ClearThanhToan();
                        break;

                    case FormEntityState.FormEditMode:
                        Entity.FireMode(FormEntityMode.Edit);
                        EditMode();
                        break;
                    case FormEntityState.FormViewMode:
                        Entity.FireMode(FormEntityMode.View);
                        ReadOnlyMode();
                        break;

                    // An info bind triggers the item grid binding, InfoDataBound puts ID2 in the
                    // title bar, FormIDBound copies the IDs onto the form, and every other state
                    // is ignored.
                    case FormEntityState.FormInfoBound:
                        BindData();
                        break;

                    case FormEntityState.InfoDataBound:
                        Text = Entity.ID2;
                        break;

                    case FormEntityState.FormIDBound:
                        Entity.BindID(this);
                        break;

                    default:
                        break;
                }
            }));
        }

        /// <summary>
        /// Redraw stays off while the DataSource changes, and the finally block turns it back on
        /// after formatting, so the grid repaints once and is not left frozen if binding throws.
        /// </summary>
        private void BindData()
        {
            try
            {
                g.Redraw = false;
                g.DataSource = Entity.dtItem;
            }
            finally
            {
                log.Info("[{0}] end bind data items {1}", Entity.ID1, Entity.dtItem.Rows.Count);
                FormatGrid();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Turns off sorting, applies the stored layout for this grid and locks CK2 and TienCK2,
        /// which sfBarcode_aaItemSelected fills from header values.
        /// </summary>
        private void FormatGrid()
        {
            g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            g.SetFormatGrid("S04F_HoaDonBanLe.g");
            EvteRo.Pos_BanHang.PosBanHangs.FormatSumTotal(g, new string[] { });
            g.Column("CK2").AllowEdit(false);
            g.Column("TienCK2").AllowEdit(false);
        }

        #endregion Initialization: constructors, Setup, Load, Dispose
        #region Control events

        /// <summary>
        /// Each function key presses its toolbar button only when that button is enabled and
        /// visible, so a key does nothing in a mode that hides its button; Escape presses btnESC
        /// without a check.
        /// </summary>
        private void MyForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                btnESC.PerformClick();
            }
            else if (e.KeyCode == Keys.F2)
            {
                if (btnF2.Enabled && btnF2.Visible)
                {
                    btnF2.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F3)
            {
                if (btnF3.Enabled && btnF3.Visible)
                {
                    btnF3.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F4)
            {
                if (btnF4.Enabled && btnF4.Visible)
                {
                    // F4, F9 and F5 focus the button before clicking, so the control being edited
                    // loses focus and its Validated handler, such as a discount recalculation,
                    // runs before the action.
                    btnF4.Focus();
                    btnF4.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F9)
            {
                if (btnLuu.Enabled && btnLuu.Visible)
                {
                    btnLuu.Focus();
                    btnLuu.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F5)
            {
                if (btnF5.Enabled && btnF5.Visible)
                {
                    btnF5.Focus();
                    btnF5.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F8)
            {
                // F8 presses btnKMai, not btnF8.
                if (btnKMai.Enabled && btnKMai.Visible)
                {
                    btnKMai.PerformClick();
                }
            }
            else if (e.KeyCode == Keys.F10)
            {
                if (txtMaTheVip.Enabled && txtMaTheVip.Visible)
                {
                    txtMaTheVip.Focus();
                }
            }
            else if (e.KeyCode == Keys.F12)
            {
                // F12 and F6 have no checks and just move focus, to the amount paid field and to
                // barcode entry.
                txtTienKhachDua.Focus();
            }
            else if (e.KeyCode == Keys.F6)
            {
                focusbarcode();
            }
        }

        private void btnF2_Click(object sender, EventArgs e)
        {
            // A true result from CheckKhoaSo blocks editing. Otherwise the mode is set before
            // FormEditBegin is dispatched, so anything reacting to the dispatch already sees edit
            // mode.
            if (entity.CheckKhoaSo())
            {
                return;
            }

            Mode = Status_Form.FormEdit;
            Entity.DispatchDataLoading(new DataLoadingAction() { State = FormEntityState.FormEditBegin });
            focusbarcode();
        }
        private void btnF3_Click(object sender, EventArgs e)
        {
            // No CheckKhoaSo here; btnF4 runs it when a document in add mode is saved.
            Mode = Status_Form.FormAdd;
            Entity.DispatchDataLoading(new DataLoadingAction() { State = FormEntityState.DataLoadBegin });
            focusbarcode();
        }

        /// <summary>
        /// Never throws: a missing or unusable printer only produces a warning, and the save in
        /// btnF4 goes on either way.
        /// </summary>
        private void ValidateMayIn()
        {
            try
            {
                MayIn = PrinterSetting.LoadPrinter();
                if (!MayIn.IsValidBanLe())
                {
                    Views.Msg.Warning($"Máy in [{MayIn.MayInBanLe}] không kết nối, bạn cần thiết lập máy in");
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                Views.Msg.Warning($"Bạn cần thiết lập máy in");
            }
        }

        /// <summary>
        /// Writes the form name and the exception message at error level.
        /// </summary>
        protected void LogError(Exception ex)
        {
            this.log.Error("[{0}] Error: {1}", this.Name, ex.Message, ex);
        }

        private void btnF4_Click(object sender, EventArgs e)
        {
            ValidateMayIn();
            try
            {
                // Moving focus to txtDiaChi takes it off the grid and any edited field, so pending
                // edits finish before the checks read the data.
                txtDiaChi.Focus();
                g.aaDeleteRowNull();
                // Any non-empty message from CheckDataBeforeSave is shown and stops the save.
                var mss = CheckDataBeforeSave();

                if (!string.IsNullOrEmpty(mss))
                {
                    Views.Msg.Warning(mss);
                    return;
                }
                // Only add mode is checked here; an existing document was checked when btnF2
                // switched to edit.
                if (Mode == Status_Form.FormAdd)
                {
                    if (entity.CheckKhoaSo())
                    {
                        return;
                    }
                }

                // Totals, the ConfirmTaoTheVip step and GetDataControl run in that order before
                // Entity.Save; AfterSave runs only if Save returns without throwing.
                TinhTongTien();
                ConfirmTaoTheVip();
                GetDataControl();
                Entity.Save(this);
                AfterSave();
                // With the print-on-save setting on, the document is printed instead of showing
                // the save message.
                if (PosThietLap.BanLeInHoaDonKhiLuu)
                {
                    PrintBC();
                }
                else
                {
                    Views.Msg.SaveOk();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks, the save or the printing is reported as a save
                // error.
                Views.Msg.SaveError(ex);
            }
            finally
            {
                // Also runs after the early returns: the form is reactivated and btnF3 gets focus,
                // ready for the next document.
                this.Focus();
                this.Activate();
                btnF3.Focus();
            }

        }

        private void btnF5_Click(object sender, EventArgs e)
        {
            // Nothing is deleted unless CheckKhoaSo passes and the user answers Yes to a prompt
            // that shows ID2. After Delete, listeners get aaReload with ID1 and the form closes;
            // on an exception the error is shown and the form stays open.
            if (entity.CheckKhoaSo()) return;
            try
            {
                if (Views.Msg.ConfirmDelete(txtID2.Text) != DialogResult.Yes)
                {
                    return;
                }

                Delete();
                Views.Msg.DeleteOk();
                aaReload?.Invoke(true, false, txtID1.Text);
                Close();
            }
            catch (Exception ex)
            {
                Views.Msg.DeleteError(ex);
            }
        }

        protected void AfterSave()
        {
            // Passes ID1 and the HoaDonSi type twice to GhiSoIDs, then switches to view and
            // dispatches FormViewBegin, the same state Load uses for an existing document.
            entity.GhiSoIDs(entity.ID1, VCTypes.HoaDonSi, VCTypes.HoaDonSi);
            Mode = Status_Form.FormView;
            Entity.DispatchDataLoading(new DataLoadingAction() { State = FormEntityState.FormViewBegin });
        }

        private void btnChonMayIn_Click(object sender, EventArgs e)
        {
            // Only switches to the printer settings tab; nothing is saved.
            tabInfo.SelectedTab = pageMayIn;
        }

        private void btnTheVip_Click(object sender, EventArgs e)
        {
        }

        #endregion Control events

        #region Properties
        /// <summary>
        /// Each change to a header amount recomputes totals with TinhTongTien.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            TinhTongTien();
        }
        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        private void txtTienCKMaster_Validated(object sender, EventArgs e)
        {
            // Both discount fields call the same helper with the same controls and differ only in
            // the first argument (false here, true in txtCK_Validated); totals are recomputed
            // after it.
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the note field starts editing the first non-fixed cell of the grid.
            if (e.KeyCode == Keys.Enter)
            {
                g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
            }
        }
        public DataTable GetCodeName_HangHoaByBarcode()
        {
            // Returns the barcode lookup table for the user's language, with type 0 and an empty
            // filter.
            return Db.FetchTable("S00S_GetCodeName_HangHoaByBarcode", 
                "@lang", SqlDbType.NVarChar, lg, "@Type", SqlDbType.Int, 0, "@strFilter", SqlDbType.NVarChar, string.Empty);
        }
        #endregion Properties
        #region Cac ham khac
        /// <summary>
        /// Called once from Load after Entity.Init. It wires the lookups, the barcode pick handler,
        /// employee and payment combos, money formats, the default payment value "TM" and the
        /// printer list, and hides btnKMai, txtMaTheVip, btnTaoTheVip and lblTonKho when their
        /// PosThietLap switches are off.
        /// </summary>
        private void Setupform()
        {
            tonKhoNow.Setup(lblTonKho, g, cboMaKho);
            ckbUpdateSL.Checked = true;
            cboBarcode.Visible = true;
            cboBarcode.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupGridHangHoaBan);
            // Every pick in cboBarcode goes through sfBarcode_aaItemSelected.
            cboBarcode.OnSelectedItem = sfBarcode_aaItemSelected;
            lblUser.Text = CurrentUser.DisplayUser;
            SetupEditor();
            EvteRo.Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            cboMaKho.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho);
            txtMaTheVip.aaAllowNull = true;
            txtMaTheVip.AddStore("S07S_GetInfo_TheVip");
            // One setting controls both the card field and the create-card button.
            var isVip = PosThietLap.QuanLyTheVip;
            btnKMai.Visible = PosThietLap.QuanLyCTKM;
            txtMaTheVip.Visible = isVip;
            btnTaoTheVip.Visible = isVip;
            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;
            cboMaKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKhachHang);
            txtTienHang.FormatType = AdaTxtFormat.SoTien;
            txtTienHang.Font = new Font("Arial", 12F, FontStyle.Bold);
            txtTienThue.FormatType = AdaTxtFormat.SoTien;
            txtTienCK.FormatType = AdaTxtFormat.SoTien;
            txtTienCKMaster.FormatType = AdaTxtFormat.SoTien;
            txtTienKhachDua.FormatType = AdaTxtFormat.SoTien;
            txtTienTraLai.FormatType = AdaTxtFormat.SoTien;
            EvteRo.Lookup.Handlers.LookupHinhThucTT.ComboMaster_HTTT(cboHinhThuc);
            cboHinhThuc.SelectedValue = "TM";
            LoadMayIn();
        }
        
        /// <summary>
        /// Adds the picked row dr to the document. If SyncMaBo finds parts for its Code, each part
        /// that cboBarcode's data holds becomes its own grid line; otherwise the item is merged
        /// into an existing line or appended to dtItem. Then stock is shown, the header discount is
        /// re-applied when set, and totals are recomputed.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            // A null pick returns before the try, so totals and focus are left untouched.
            if (dr == null)
            {
                return;
            }

            try
            {
                string maBienThe = TalriRo.CoreCols.GetString("Code", dr);
                var items = EvteRo.DataSync.SyncMaBo.FindByMa(maBienThe);
                g.Redraw = false;
                double soluong1 = txtSoLuong1.NumValue;
                // For example, entering 3 gives a multiplier of 3, while entering 0 or -2 gives 1.
                soluong1 = soluong1 <= 0 ? 1 : soluong1;
                if (items != null && items.Count > 0)
                {
                    foreach (var item in items)
                    {
                        // Single quotes are doubled so a code containing one does not break the
                        // DataTable.Select filter; a part missing from the lookup data is skipped.
                        var foundRows = cboBarcode.DataSource.Select("MaHang = '" + (item.MaHang ?? "").Replace("'", "''") + "'");
                        if (foundRows.Length == 0)
                        {
                            continue;
                        }
                        var newRow = foundRows[0];
                        // Each part is written into the grid's current row, and g.Rows.Add() at
                        // the end of the loop gives the next part a fresh row, which is then made
                        // the current row.
                        int r = g.Row;
                        string code = TalriRo.CoreCols.GetString("Code", newRow);
                        g.EditorText = code;

                        TalriRo.CoreCols.SetValue("ID1", r, g, Entity.ID1);
                        TalriRo.CoreCols.SetValue("MaBarCode", r, g, TalriRo.CoreCols.GetString("MaBarCode", newRow));
                        TalriRo.CoreCols.SetValue("MaBienThe", r, g, code);
                        EvteRo.Lookup.Handlers.LookupKho.SetMaKho(g, code, cboMaKho);
                        TalriRo.CoreCols.SetValue("MaHang", r, g, TalriRo.CoreCols.GetString("MaHang", newRow));
                        TalriRo.CoreCols.SetValue("TenHang", r, g, TalriRo.CoreCols.GetString("Name", newRow));
                        TalriRo.CoreCols.SetValue("TenHang2", r, g, TalriRo.CoreCols.GetString("Name", newRow));
                        TalriRo.CoreCols.SetValue("TenSize", r, g, TalriRo.CoreCols.GetString("TenSize", newRow));
                        TalriRo.CoreCols.SetValue("TenMau", r, g, TalriRo.CoreCols.GetString("TenMau", newRow));

                        TalriRo.CoreCols.SetValue("TenQuyCach", r, g, TalriRo.CoreCols.GetString("QuiCach", newRow));
                        string maDVT = TalriRo.CoreCols.GetString("DVT", newRow);

                       PosUIHelper.BindDVTCWBan(g, g.Row, dr);
                        TalriRo.CoreCols.SetValue("MaDVT", r, g, maDVT);
                        TalriRo.CoreCols.SetValue("TenDVT", r, g, PosUIHelper.GetTenDVT(maDVT));
                        // Part quantity scales with the multiplier: a multiplier of 3 and a part
                        // quantity of 2 give 6.
                        double soLuong = soluong1 * item.SoLuong;
                        TalriRo.CoreCols.SetValue("SoLuong", r, g, soLuong);
                        // The price is the GiaBanSi column of the part's lookup row.
                        double gia = TalriRo.CoreCols.GetDouble("GiaBanSi", newRow);
                        TalriRo.CoreCols.SetValue("GiaBan", r, g, gia);    //GIÁ bán tự động
                        double ck = txtTienCKMaster.NumValue;
                        // CK2 takes the header amount txtTienCKMaster, while TienCK starts at
                        // zero.
                        TalriRo.CoreCols.SetValue("CK2", r, g, ck);
                        TalriRo.CoreCols.SetValue("TienCK", r, g, 0);

                        // A bundle line's discount amount is its value at the header discount
                        // rate (txtCK). With quantity 2, price 50,000 and rate 10, it is
                        // 2 * 50,000 * 10 / 100 = 10,000. With no header discount it is zero.
                        TalriRo.CoreCols.SetValue("TienCK2", r, g, ck > 0 ? (soLuong * gia * txtCK.NumValue / 100) : 0);
                        // Line amounts are rounded with RoundSoTien; 6 × 12,500 gives 75,000 for
                        // both ThanhTien and TienHang.
                        TalriRo.CoreCols.SetValue("ThanhTien", r, g, TalriRo.NumUtils.RoundSoTien(soLuong * gia));
                        TalriRo.CoreCols.SetValue("TienHang", r, g, TalriRo.NumUtils.RoundSoTien(soLuong * gia));
                        g.Rows.Add();
                        g.Row = g.Rows.Count - 1;
                    }

                    g.Redraw = true;
                    // Once all parts are written, editing starts on the SoLuong column.
                    PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
                }
                else
                {
                    // Looks in dtItem for an existing line with the same code, with quotes escaped
                    // as above.
                    var dr1 = PrineVo.DataUtil.SelectOne(Entity.dtItem, $"MaBienThe='{(maBienThe ?? "").Replace("'", "''")}'");
                    // An existing line is incremented only while ckbUpdateSL is checked; if it is
                    // unchecked, picking the item again adds a separate line.
                    if (TalriRo.CoreCols.GetString("MaBienThe", dr1).Equals(maBienThe) && ckbUpdateSL.Checked)
                    {
                        for (int i = g.Rows.Fixed; i < g.Rows.Count; i++)
                        {
                            var b = g[i, "MaBienThe"];
                            if (b != null && b.ToString() == maBienThe)
                            {
                                double SoLuong = TalriRo.CoreCols.GetDouble("SoLuong", g, i);
                                // Adds exactly 1 whatever txtSoLuong1 holds, then re-evaluates
                                // TienHang and ThanhTien for that row; only the first matching
                                // grid row changes.
                                g.SetValue(i, "SoLuong", SoLuong + 1);
                                g.Eval(g.Rows[i], "TienHang");
                                g.Eval(g.Rows[i], "ThanhTien");
                                break;
                            }
                        }
                    }
                    else
                    {
                        // In a new line, CK, TienCK, STCK and KhuyenMai start at 0, CK2 takes the
                        // header amount, and GiaTruoc keeps the starting price next to GiaBan.
                        DataRow nrow = Entity.dtItem.NewRow();
                        TalriRo.CoreCols.SetValue("MaBienThe", nrow, maBienThe);
                        TalriRo.CoreCols.SetValue("TenHang", nrow, TalriRo.CoreCols.GetString("Name", dr));
                        TalriRo.CoreCols.SetValue("MaHang", nrow, TalriRo.CoreCols.GetString("MaHang", dr));
                        TalriRo.CoreCols.SetValue("TenHang2", nrow, TalriRo.CoreCols.GetString("Name", dr));
                        TalriRo.CoreCols.SetValue("MaHang2", nrow, TalriRo.CoreCols.GetString("MaBarCode", dr));
                        TalriRo.CoreCols.SetValue("TenQuyCach", nrow, TalriRo.CoreCols.GetString("QuiCach", dr));
                        TalriRo.CoreCols.SetValue("GhiChu", nrow, TalriRo.CoreCols.GetString("MoTa", dr));
                        PosUIHelper.SetDvt(dr, nrow, "DVT");
                        // Size and colour are copied only when those PosThietLap options are on.
                        if (PosThietLap.IsQLSizeItem)
                        {
                            TalriRo.CoreCols.SetValue("TenSize", nrow, TalriRo.CoreCols.GetString("TenSize", dr));
                        }
                        if (PosThietLap.IsQLColorItem)
                        {
                            TalriRo.CoreCols.SetValue("TenMau", nrow, TalriRo.CoreCols.GetString("TenMau", dr));
                        }
                        nrow["CK"] = 0;
                        nrow["CK2"] = txtTienCKMaster.NumValue;
                        nrow["TienCK"] = 0;
                        nrow["STCK"] = 0;
                        nrow["KhuyenMai"] = 0;
                        nrow["SoLuong"] = soluong1;
                        double gia = TalriRo.CoreCols.GetDouble("GiaBanSi", dr);
                        TalriRo.CoreCols.SetValue("GiaBan", nrow, gia);
                        TalriRo.CoreCols.SetValue("GiaTruoc", nrow, gia);
                        EvteRo.Lookup.Handlers.LookupKho.SetMaKho(g, maBienThe, cboMaKho);
                        // If the row has no MaKho after SetMaKho, the value and name from cboMaKho
                        // are used.
                        if (StringUtils.IsNullOrEmpty(TalriRo.Fields.ToText(nrow["MaKho"],"")))
                        {
                            nrow["MaKho"] = cboMaKho.SelectedValue;
                            nrow["TenKho"] = cboMaKho.aaValueName;
                        }
                        // The amount is multiplier × price, for example 2 × 15,000 = 30,000,
                        // stored as both ThanhTien and TienHang.
                        double tien = soluong1 * gia;
                        TalriRo.CoreCols.SetValue("ThanhTien", nrow, tien);
                        TalriRo.CoreCols.SetValue("TienHang", nrow, tien);
                        TalriRo.CoreCols.SetValue("Huy", nrow, 0);
                        TalriRo.CoreCols.SetValue("ID1", nrow, Entity.ID1);
                        TalriRo.CoreCols.SetValue("Field5", nrow, TalriRo.CoreCols.GetString("MaBG",dr));
                        TalriRo.CoreCols.SetValue("MaBarCode", nrow, TalriRo.CoreCols.GetString("MaBarCode", dr));
                        // Adding the row to dtItem makes the line appear in g, which is bound to
                        // this table.
                        Entity.dtItem.Rows.Add(nrow);
                    }
                    // Only this path resets the multiplier to 1; after a bundle it keeps its
                    // value.
                    txtSoLuong1.Text = "1";
                    g.AfterFormat();
                }
                // The warehouse for the stock display comes from dr when it has one and from
                // cboMaKho otherwise; nothing is shown for an empty code.
                string maKho = PrineVo.StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString(TalriRo.Cols.MaKho, dr)) ? cboMaKho.SelectedValue : TalriRo.CoreCols.GetString(TalriRo.Cols.MaKho, dr);
                if (!string.IsNullOrEmpty(maBienThe))
                    lblTonKho.ShowTonKho(maBienThe, maKho);
            }
            finally
            {
                // Runs even if adding failed: redraw is restored, txtCK_Validated runs again when
                // the header amount is above zero so CalculateTienCK sees the new lines, and
                // totals are recomputed.
                g.Redraw = true;
                if (txtTienCKMaster.NumValue > 0)
                    txtCK_Validated(this, null);
                TinhTongTien();
            }
            // Reached only when no exception escaped; focus returns to barcode entry for the next
            // pick.
            focusbarcode();
        }


        #endregion Cac ham khac
    }
}
