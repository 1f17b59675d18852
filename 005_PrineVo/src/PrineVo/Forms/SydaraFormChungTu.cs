/*
 * Base window for editing a voucher. It has a header area of flow panels, a tabbed detail grid, a
 * footer bar and a toolbar, all driven by a FormChungTuEntity that holds the data, the mode and an
 * edit lock. The constructor wires input events that renew the lock. Load runs OnFormLoad, which
 * checks access, initializes the entity, subscribes OnFormState and asks the entity's Processor to
 * render declared fields into panels. Shown then applies panel visibility, runs Setupform and
 * plugins, and posts the first data load, whose steps come back through OnFormState to the
 * NewMode, EditMode, ReadOnlyMode and OnItemLoaded hooks. Saving runs from btnF4 through
 * SaveChungTuAsync, which validates, saves through the entity, reloads and notifies a linked list
 * form.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Forms;
using WelteRex;
using PrineVo.Controls;

namespace PrineVo.Forms
{
    public partial class SydaraFormChungTu : MetroFramework.Forms.MetroForm, FormExtensions.IFormEdit, IMenuName, ILogTraceOwner, IChungTuForm
    {
        /// <summary>
        /// Logger named "FormCT"; the catch in btnF4_Click looks up a logger by the same name
        /// instead of using this field.
        /// </summary>
        protected readonly NLog.Logger log = NLog.LogManager.GetLogger("FormCT");
        /// <summary>
        /// Backing field for Entity. Several members read it directly, which skips the lock
        /// rewiring that the Entity getter performs. OnDispose disposes it and sets it to null.
        /// </summary>
        protected FormExtensions.FormChungTuEntity entity = new FormExtensions.FormChungTuEntity();
        /// <summary>
        /// Prefixes the message with the form's Name; only the message text goes into the format,
        /// and the exception is passed as an extra argument.
        /// </summary>
        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", Name, ex.Message, ex);
        }

        /// <summary>
        /// Explicit IFormEdit member that forwards to the typed getter, so callers holding the
        /// interface also get the lock rewiring.
        /// </summary>
        FormExtensions.FormEntity FormExtensions.IFormEdit.Entity { get => Entity; }
        /// <summary>
        /// Every read goes through WireEditLock, so the entity's lock-lost callback always points
        /// at this form. Counter, dtInfo, dtItem, strID1 and Mode all read through here.
        /// </summary>
        public FormExtensions.FormChungTuEntity Entity
        {
            get
            {
                WireEditLock(entity);
                return entity;
            }
        }

        /// <summary>
        /// A null entity is ignored. OnLockLostAction is reassigned on each call, while
        /// InitEditLock runs only when HasEditLock is false, so repeated reads do not restart an
        /// existing lock.
        /// </summary>
        protected void WireEditLock(FormExtensions.FormChungTuEntity ent)
        {
            if (ent != null)
            {
                ent.OnLockLostAction = OnEditLockTimeout;
                if (!ent.HasEditLock)
                    ent.InitEditLock(OnEditLockTimeout);
            }
        }

        /// <summary>
        /// Designer components are disposed first, then the base form, then OnDispose runs.
        /// Subclass cleanup in OnDispose therefore runs after the child controls have been
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
            OnDispose();
        }
        /// <summary>
        /// Counter and the two tables live on the entity; the form keeps no copies, and each access
        /// passes through the Entity getter.
        /// </summary>
        protected Counter Counter
        {
            get => Entity.Counter;
            set => Entity.Counter = value;
        }
        protected DataTable dtInfo
        {
            get => Entity.dtInfo;
            set => Entity.dtInfo = value;
        }
        protected DataTable dtItem
        {
            get => Entity.dtItem;
            set => Entity.dtItem = value;
        }
        /// <summary>
        /// Mirrors the save button's Enabled state, which EnableControl sets from edit mode and the
        /// btnF4 permission.
        /// </summary>
        protected bool BtnF4Enabled { get => btnF4.Enabled; }
        public string MenuName { get; set; }
        /// <summary>
        /// Caption of the form's tab (FrmMdiTabs): for a saved voucher its ID in front of the menu
        /// title, as the form's own caption is set on load; otherwise the caption.
        /// </summary>
        public string FullText => Entity != null && !string.IsNullOrEmpty(strID1) && !IsNewForm
            ? strID1 + " - " + I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName)
            : Text;
        /// <summary>
        /// Layout knobs for subclasses. ShowExtraInfoTab keeps tabPageMore even when it is empty.
        /// UseDynamicFooter false stops designer footer controls from being moved. A header height
        /// override resizes the top panels in OnFormLoad. Designer layout mode skips GetPanels
        /// entirely.
        /// </summary>
        protected virtual bool ShowExtraInfoTab { get => false; }
        protected virtual bool UseDynamicFooter { get => true; }
        protected virtual int? DynamicHeaderHeightOverride { get => null; }
        protected virtual FormControlLayoutMode ControlLayoutMode { get => FormControlLayoutMode.Auto; }
        /// <summary>
        /// True once GetPanels has declared at least one of the four header or bottom panels; the
        /// first read triggers the lazy resolution.
        /// </summary>
        protected bool HasDynamicPanels
        {
            get
            {
                EnsureDeclaredPanelsResolved();
                return declaredPanels.Count > 0;
            }
        }

        /// <summary>
        /// Resolves declaredPanels once per form; the flag makes later calls from Resize,
        /// ApplyControls and OnFormLoad do nothing. Designer mode leaves the set empty, so
        /// ApplyControls later hides all four panels. A null list from GetPanels counts as empty,
        /// and categories other than the four panel ones, such as footer, are dropped here.
        /// </summary>
        private void EnsureDeclaredPanelsResolved()
        {
            if (declaredPanelsResolved) return;
            FormControlLayoutMode mode = ControlLayoutMode;
            if (mode == FormControlLayoutMode.Designer)
            {
                declaredPanelsResolved = true;
                return;
            }
            foreach (FieldCategory category in GetPanels() ?? new List<FieldCategory>())
            {
                bool isPanel = category == FieldCategory.topLeft || category == FieldCategory.topRight
                    || category == FieldCategory.bottomLeft || category == FieldCategory.bottomRight;
                if (isPanel) declaredPanels.Add(category);
            }
            // With an empty set, ApplyControls hides all four panels, the same outcome as Designer
            // mode.
            if (mode == FormControlLayoutMode.DeclaredPanels && declaredPanels.Count == 0)
                log.Warn("{0} declares panel layout without any valid panels; using designer layout.", GetType().Name);
            declaredPanelsResolved = true;
        }

        /// <summary>
        /// Builds the designer controls, then wires lifecycle and input events. Nothing here
        /// touches data, which waits for Load and Shown.
        /// </summary>
        public SydaraFormChungTu()
        {
            this.InitializeComponent();
            if (this.ctmMenuMore != null) UIForms.StyleModernContextMenu(this.ctmMenuMore);
            // Double buffering with AllPaintingInWmPaint and ResizeRedraw reduces flicker when the
            // window is resized and repainted.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            this.UpdateStyles();
            this.ctmFrmTemplate.HasTlsGenExcel = false;
            // The template menu gets the form and the grid it acts on.
            this.ctmFrmTemplate.Form = this;
            this.ctmFrmTemplate.g = g;
            this.Resize += SydaraFormChungTu_Resize;
            this.Shown += SydaraFormChungTu_Shown;
            this.tabFormInfo.SelectedIndexChanged += TabFormInfo_SelectedIndexChanged;
            this.tabPageMore.ClientSizeChanged += TabPageMore_ClientSizeChanged;
            this.ctmMenuMore.Opening += CtmMenuMore_Opening;
            // Save-as is wired in code. The grid's delete-row action is then routed to
            // btnDeleteRow_Click, so deleting from the grid goes through the same confirmation and
            // total recalculation as the button.
            tlsSaveAs.Click += TlsSaveAs_Click;
            //grid
            this.g.DeleteRowAction = () => this.btnDeleteRow_Click(null, null);
            // Filters are allowed here, but FormatGrid sets HideFilter back to true whenever items
            // are bound.
            this.g.HideFilter = false;
            // lock advisory: gia hạn khi user thao tác (gõ/dán). Form mở edit ở nhiều chỗ nên đặt ở WireEditLock.
            this.Entity.InitEditLock(OnEditLockTimeout);
            // KeyPreview lets the form see key presses before the focused child, so typing
            // anywhere renews the lock; grid edits and cell moves renew it too.
            this.KeyPreview = true;
            this.KeyDown += delegate { this.Entity?.ResetEditLockTimer(); };
            if (this.g != null)
            {
                this.g.AfterEdit += delegate { this.Entity?.ResetEditLockTimer(); };
                this.g.RowColChange += delegate { this.Entity?.ResetEditLockTimer(); };
                // Every sort request is cancelled, so the rows stay in their bound order.
                this.g.BeforeSort += delegate (object s, SortColEventArgs e) { e.Cancel = true; };
            }
            this.log.Info("Form start load {0}",DateTime.Now);
        }

        #region event
        /// <summary>
        /// Set by OnFormLoad and consumed once in the Shown handler. An OnFormLoad that closes the
        /// form early leaves both false, so no setup or load runs.
        /// </summary>
        private bool pendingPostShownSetup = false;
        private bool pendingInitialDataLoad = false;
        /// <summary>
        /// Set when a focus request is queued for Application.Idle and cleared when the request is
        /// handled.
        /// </summary>
        private bool pendingNewModeFocus = false;
        /// <summary>
        /// True only from the moment the checks pass until the save finishes; a second F4 during
        /// the awaited save is ignored while it is set.
        /// </summary>
        private bool saveInProgress = false;
        /// <summary>
        /// The first control registered through RegisterAutoFocusControl; later registrations are
        /// ignored.
        /// </summary>
        private Control autoFocusControl = null;
        /// <summary>
        /// Set by SetImportVisible(false). It keeps the F7 key and the menu item off even if
        /// something else makes btnF7 available.
        /// </summary>
        private bool importHiddenByForm = false;
        private FlowLayoutPanel flpFooter;
        private FlowLayoutPanel flpFooterLeft;
        /// <summary>
        /// Permission settings cached on the first IsGranted call and kept for the form's life;
        /// OnDispose clears them.
        /// </summary>
        IDictionary<string, RowFieldSetting> permissionSettings = null;
        private bool declaredPanelsResolved = false;
        /// <summary>
        /// -1 marks pnTop's geometry as not yet captured; the first Resize records it.
        /// </summary>
        private int originalPnTopLeft = -1;
        private int originalPnTopWidth = -1;
        private int pnTopRightMargin = -1;
        /// <summary>
        /// The panel categories this form fills, taken from GetPanels; empty until
        /// EnsureDeclaredPanelsResolved runs.
        /// </summary>
        private readonly HashSet<FieldCategory> declaredPanels = new HashSet<FieldCategory>();
        /// <summary>
        /// Default grid columns that get subtotals; OnFormLoad replaces the set when SubTotalOns
        /// returns a non-empty one.
        /// </summary>
        protected HashSet<string> SubtotalCols = new HashSet<string>() { "SoLuong", "ThanhTien", "SoLuongCW", "DoDai", "DoRong", "TienHang" };

        /// <summary>
        /// Runs after the form is first displayed. Panel visibility is applied first so Setupform
        /// sees the final panels. Each pending flag is cleared before its work, so a later Shown
        /// cannot repeat it. Plugins load after Setupform.
        /// </summary>
        private void SydaraFormChungTu_Shown(object sender, EventArgs e)
        {
            if (this.DesignMode) return;
            this.ApplyControls();
            if (this.pendingPostShownSetup)
            {
                this.pendingPostShownSetup = false;
                var setupTimer = Stopwatch.StartNew();
                try { this.Setupform(); } finally { setupTimer.Stop(); this.log.Info("Form setup complete in {0}", setupTimer.Elapsed); }
                this.LoadPlugins();
            }
            if (!this.pendingInitialDataLoad) return;
            this.pendingInitialDataLoad = false;
            // Posted with BeginInvoke, so the data load starts after this handler returns rather
            // than inside Shown.
            this.BeginInvoke(new MethodInvoker(this.RunInitialDataLoad));
        }

        /// <summary>
        /// Switching tabs reapplies panel visibility and the extra tab's layout.
        /// </summary>
        private void TabFormInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.DesignMode) return;
            this.ApplyControls();
        }

        /// <summary>
        /// Keeps the bottom panels' split in step with the extra tab's size.
        /// </summary>
        private void TabPageMore_ClientSizeChanged(object sender, EventArgs e)
        {
            if (DesignMode) return;
            LayoutClassicExtraInfoPanels();
        }

        /// <summary>
        /// Panels are suspended outer to inner and resumed in reverse inside finally, so a failure
        /// in RegisterToolbarButtons or OnFormLoad still leaves layout resumed. The output-history
        /// hooks are set after OnFormLoad and read Entity only when the menu uses them.
        /// </summary>
        private void SydaraFormChungTu_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            FlatGlobalLayout.ApplyThemeColorToControl(this);
            this.SuspendLayout();
            this.flpTopLeft.SuspendLayout();
            this.flpTopRight.SuspendLayout();
            this.flpBottomLeft.SuspendLayout();
            this.flpBottomRight.SuspendLayout();
            //
            btnPrevRow.Visible = true;
            // Both navigation buttons are visible on every voucher form. EnableControl enables
            // them only in view mode, and NavigateToRow needs a linked list to do anything.
            btnNextRow.Visible = true;
            try
            {
                // The template menu needs MenuName before OnFormLoad runs.
                ctmFrmTemplate.MenuName = MenuName;
                RegisterToolbarButtons();
                OnFormLoad();
            }
            finally
            {
                this.flpBottomRight.ResumeLayout(true);
                this.flpBottomLeft.ResumeLayout(true);
                this.flpTopRight.ResumeLayout(true);
                this.flpTopLeft.ResumeLayout(true);
                this.ResumeLayout(true);
            }
            // Output history is offered only outside new mode and with a non-empty ID1; the click
            // handler checks the same condition again.
            ctmFrmTemplate.CanShowOutputHistory = () => !Entity.IsNewMode && !string.IsNullOrEmpty(Entity.ID1);
            ctmFrmTemplate.OnOutputHistory = () => {
                if (Entity.IsNewMode || string.IsNullOrEmpty(Entity.ID1)) return;
                TalriRo.MainUI.Show(new Reports.ReportHistoryForm(Entity.ID1, Entity.ID2) { Owner = this }, true);
            };
            ctmFrmTemplate.OnAudit = () => { ShowHistory(); };
            this.log.Info("Form end load {0}", DateTime.Now);
        }

        /// <summary>
        /// Runs once, posted from Shown; the form may already be closed by then, hence the disposal
        /// check. The processor registers the form, the load is dispatched as new or edit according
        /// to IsNewForm, permissions apply to the resulting state, and controls are enabled unless
        /// the form is in view mode.
        /// </summary>
        private void RunInitialDataLoad()
        {
            if (this.IsDisposed || this.Disposing) return;
            Entity.Processor?.Register(this, MenuName);
            Entity.DispatchDataLoading(new DataLoadingAction()
            {
                State = IsNewForm ? FormEntityState.NewLoading
                                  : FormEntityState.EditLoading
            });
            // Permissions are applied after the load dispatch, so they act on the controls as the
            // load left them.
            Entity?.Processor?.ApplyPermission(this, MenuName);
            if (Entity != null && !IsDisposed && !Disposing)
                EnableControl(!Entity.IsViewMode);
        }

        /// <summary>
        /// Keeps pnTop right-aligned with its original right margin, shrinking from the left but
        /// never starting left of 180 px. Example: a Width of 1240 with pnTop at 16/1220 gives a
        /// margin of 4. Resizing to 1000 gives rightEdge 996, startLeft max(180, -224) = 180 and
        /// width 816. Resizing to 1600 gives startLeft 376 and the full 1220.
        /// </summary>
        private void SydaraFormChungTu_Resize(object sender, EventArgs e)
        {
            // Like the detail forms, dynamic design-panel layout is complete before the
            // window's size or maximized state changes panel visibility.
            EnsureDeclaredPanelsResolved();

            // Captured once, on the first Resize, from the designer placement.
            if (this.originalPnTopLeft == -1 && this.pnTop != null)
            {
                this.originalPnTopLeft = this.pnTop.Left;
                this.originalPnTopWidth = this.pnTop.Width;
                this.pnTopRightMargin = this.Width - (this.pnTop.Left + this.pnTop.Width);
            }

            if (this.originalPnTopLeft != -1 && this.pnTop != null)
            {
                int minLeft = 180;
                int rightEdge = this.Width - this.pnTopRightMargin;
                int startLeft = Math.Max(minLeft, rightEdge - this.originalPnTopWidth);
                int newWidth = rightEdge - startLeft;
                // A non-positive width, which happens when the window is narrower than 180 plus
                // the margin, leaves pnTop where it was.
                if (newWidth > 0)
                {
                    this.pnTop.Left = startLeft;
                    this.pnTop.Width = newWidth;
                }
            }

            // Made 100 px wider than the window so the line reaches both edges.
            this.lblLineHeader.Width = this.Width + 100;
            this.lblLineHeader.Visible = true;

            // The grid's button strip tracks the tab control's top, and pnMore sits 2 px above the
            // strip.
            this.pnlBtnMore.Location = new Point(this.pnlBtnMore.Location.X, tabFormInfo.Location.Y);
            this.pnMore.Location = new Point(this.pnMore.Location.X, pnlBtnMore.Location.Y - 2);
            // Runs on every resize, but the order check inside returns early when nothing needs to
            // move.
            this.ApplyHeaderZOrder();
        }

        /// <summary>
        /// Puts the header stack in a fixed z-order. lblLineHeader, pnTop, pnlBtnMore and pnMore
        /// are frontmost, then any declared top panels; undeclared top panels go to the very back.
        /// </summary>
        private void ApplyHeaderZOrder()
        {
            // Empty declared panels stay below the shared menu controls. Raising an
            // empty panel above tabFormInfo would cover the entire grid tab.
            bool hasLeft = this.declaredPanels.Contains(FieldCategory.topLeft);
            // Declared panels join the front list behind the menu controls and undeclared ones
            // join the back list; the right panel is listed first in both lists.
            bool hasRight = this.declaredPanels.Contains(FieldCategory.topRight);
            var front = new System.Collections.Generic.List<Control>
            {
                this.lblLineHeader,
                this.pnTop,
                this.pnlBtnMore,
                this.pnMore
            };
            var back = new System.Collections.Generic.List<Control>();
            (hasRight ? front : back).Add(this.flpTopRight);
            (hasLeft ? front : back).Add(this.flpTopLeft);

            // Skips reordering when the order already holds, since each BringToFront or SendToBack
            // changes the child order.
            if (this.IsZOrder(front, back)) return;
            // Each BringToFront puts its control at index 0, so the last call, for lblLineHeader,
            // ends frontmost. With both panels declared this gives lblLineHeader, pnTop,
            // pnlBtnMore, pnMore, flpTopRight and flpTopLeft at indexes 0 to 5. With neither
            // declared, flpTopLeft's SendToBack runs first, so flpTopRight ends last and
            // flpTopLeft second to last, which matches the back list.
            if (hasLeft) this.flpTopLeft.BringToFront(); else this.flpTopLeft.SendToBack();
            if (hasRight) this.flpTopRight.BringToFront(); else this.flpTopRight.SendToBack();
            this.pnMore.BringToFront();
            this.pnlBtnMore.BringToFront();
            this.pnTop.BringToFront();
            this.lblLineHeader.BringToFront();
        }

        // No-op once the header stack is already correct, so Resize/Shown does not
        // invalidate unrelated child controls or create a visible layout transition.
        private bool IsZOrder(System.Collections.Generic.List<Control> front,
            System.Collections.Generic.List<Control> back)
        {
            // Index 0 of Controls is the frontmost child. front[i] must sit at index i and back[i]
            // at count-1-i. A null entry or a control with another parent fails the check, which
            // forces a reorder.
            int count = this.Controls.Count;
            for (int i = 0; i < front.Count; i++)
                if (front[i] == null || front[i].Parent != this || this.Controls.GetChildIndex(front[i]) != i)
                    return false;
            for (int i = 0; i < back.Count; i++)
                if (back[i] == null || back[i].Parent != this || this.Controls.GetChildIndex(back[i]) != count - 1 - i)
                    return false;
            return true;
        }

        /// <summary>
        /// Shows each panel only if it is declared, relays out and repaints the extra tab, then
        /// decides whether that tab stays. It is called from Shown and on every tab switch; an
        /// override that skips base leaves panel visibility unset.
        /// </summary>
        protected virtual void ApplyControls()
        {
            if (this.DesignMode) return;
            EnsureDeclaredPanelsResolved();
            ApplyPanelVisibility(this.flpTopLeft, FieldCategory.topLeft);
            ApplyPanelVisibility(this.flpTopRight, FieldCategory.topRight);
            ApplyPanelVisibility(this.flpBottomLeft, FieldCategory.bottomLeft);
            ApplyPanelVisibility(this.flpBottomRight, FieldCategory.bottomRight);
            this.tabPageMore?.PerformLayout();
            this.tabPageMore?.Invalidate(true);
            UpdateExtraInfoTabVisibility();
        }

        /// <summary>
        /// The extra tab stays when a subclass forces it, when a bottom panel is declared, or when
        /// the designer put any other control on it; otherwise it is removed.
        /// </summary>
        private void UpdateExtraInfoTabVisibility()
        {
            if (this.tabFormInfo == null || this.tabPageMore == null || DesignMode) return;

            bool hasDeclaredBottom = this.declaredPanels.Contains(FieldCategory.bottomLeft)
                || this.declaredPanels.Contains(FieldCategory.bottomRight);
            // Any child other than the two bottom flow panels counts as designer content.
            bool hasDesignerControls = this.tabPageMore.Controls.Cast<Control>()
                .Any(c => c != this.flpBottomLeft && c != this.flpBottomRight);
            bool needsExtraTab = this.ShowExtraInfoTab || hasDeclaredBottom || hasDesignerControls;

            if (needsExtraTab && !this.tabFormInfo.TabPages.Contains(this.tabPageMore))
                this.tabFormInfo.TabPages.Add(this.tabPageMore);
            else if (!needsExtraTab && this.tabFormInfo.TabPages.Contains(this.tabPageMore))
            {
                // The grid tab is selected first, so the tab control does not keep a page that is
                // being removed as its selection.
                if (this.tabFormInfo.SelectedTab == this.tabPageMore)
                    this.tabFormInfo.SelectedTab = this.tabPageInfo;
                this.tabFormInfo.TabPages.Remove(this.tabPageMore);
            }

            // Also runs on ClientSizeChanged of the extra tab.
            LayoutClassicExtraInfoPanels();
        }

        /// <summary>
        /// Lays out the bottom panels inside the extra tab, 3 px in from each edge. With both
        /// panels declared, the left one gets 70% of the width and the right one the rest, with 3
        /// px on each side of the split. A single declared panel fills the area. With neither
        /// declared, the panels are left as they are.
        /// </summary>
        private void LayoutClassicExtraInfoPanels()
        {
            if (this.tabPageMore == null) return;

            bool left = this.declaredPanels.Contains(FieldCategory.bottomLeft);
            bool right = this.declaredPanels.Contains(FieldCategory.bottomRight);
            Rectangle client = this.tabPageMore.ClientRectangle;
            // Example: a 1226x376 client area becomes 1220x370 at (3,3).
            client.Inflate(-3, -3);

            // Dock and Anchor are cleared first, because a Dock of Fill left from an earlier
            // one-panel layout would override the explicit bounds.
            if (left && right)
            {
                this.flpBottomLeft.Dock = DockStyle.None;
                this.flpBottomRight.Dock = DockStyle.None;
                this.flpBottomLeft.Anchor = AnchorStyles.None;
                this.flpBottomRight.Anchor = AnchorStyles.None;

                // Continuing the example, leftWidth is 854, so the left panel is 851 wide from x
                // 3, and the right panel starts at x 860 and is 363 wide.
                int leftWidth = (int)(client.Width * 0.7f);
                this.flpBottomLeft.Bounds = new Rectangle(client.Left, client.Top,
                    leftWidth - 3, client.Height);
                this.flpBottomRight.Bounds = new Rectangle(client.Left + leftWidth + 3, client.Top,
                    client.Width - leftWidth - 3, client.Height);
            }
            else if (left)
            {
                // Fill docking sizes the panel with the tab, so no bounds are needed.
                this.flpBottomLeft.Dock = DockStyle.Fill;
            }
            else if (right)
            {
                this.flpBottomRight.Dock = DockStyle.Fill;
            }

            // Multi-row bottom fields scroll inside their own panel. The designer
            // editor grid remains on tabPageMore itself between the two panels.
            this.flpBottomLeft.AutoScroll = left;
            // Each declared panel scrolls its own content; undeclared panels get no scrollbars.
            this.flpBottomRight.AutoScroll = right;
        }

        /// <summary>
        /// Declared panels come to the front of their parent's z-order and hidden ones go to the
        /// back.
        /// </summary>
        private void ApplyPanelVisibility(Control panel, FieldCategory category)
        {
            bool hasFields = this.declaredPanels.Contains(category);
            panel.Visible = hasFields;
            // Do not Show panels merely to find headers; that forces them to
            // be laid out/painted before their fields have been created.
            if (hasFields) panel.BringToFront(); else panel.SendToBack();
        }

        /// <summary>
        /// Looks up a button created by RegisterToolbarButtons and sets Visible and Enabled
        /// together. For an unknown name the button is null and the resulting exception is caught,
        /// so nothing changes.
        /// </summary>
        protected void QuickButtonVisible(string name, bool visible)
        {
            try
            {
                dicPnlMoreButtons.TryGetValue(name, out var button);
                button.Visible = visible;
                button.Enabled = visible;
            }
            catch { }
        }
        /// <summary>
        /// Changes only Enabled; an unknown name returns before touching anything.
        /// </summary>
        protected void QuickButtonEnabled(string name, bool enabled)
        {
            try
            {
                dicPnlMoreButtons.TryGetValue(name, out var button);
                if (button == null) return;
                button.Enabled = enabled;
            }
            catch { }
        }
        /// <summary>
        /// The tab selected when the form loads; override it to open on another page.
        /// </summary>
        protected virtual MetroFramework.Controls.MetroTabPage DefaultActiveTab()
        {
            return this.tabPageInfo;
        }
        /// <summary>
        /// Runs inside Load with layout suspended. Any early return closes the form and skips the
        /// pending flags, so Shown neither sets up the form nor loads data. Otherwise it wires the
        /// entity to this form, resolves panels, applies header and grid settings, moves designer
        /// footer controls, and renders declared fields through the entity's Processor.
        /// </summary>
        private void OnFormLoad()
        {
            this.SuspendLayout();
            try
            {
                if (DesignMode) { return; }
                // When multiple-machine use is on, more than one distinct client Version in
                // dbo.sys_Client blocks the form. A null result converts to 0 and passes.
                if (ThamSoHeThong.SuDungNhieuMay)
                {
                    int clientCount = TalriRo.Fields.ToInt(Db.QueryScalar(@"SELECT count(DISTINCT Version) as total FROM dbo.sys_Client"), 0);
                    if (clientCount > 1)
                    {
                        Views.Msg.Warning("Bạn vui lòng nâng cấp phiên bản mới nhất cho các máy tính còn lại");
                        Close();
                        return;
                    }
                }
                // Forms the module registry does not grant are closed.
                if (!Menus.ModuleRegistry.CanAccessForm(Name))
                {
                    Views.Msg.AccessDenied();
                    Close();
                    return;
                }
                // The entity gets the form and grid, then the two save hooks, before Init.
                // Subscribe comes after Init and before any load is dispatched, so OnFormState
                // receives every load step.
                Entity.SetView(this, g);
                Entity.PrepareSaveAction = PrepareSaveData;
                Entity.SaveAction = Save;
                Entity.Init();
                Entity.Subscribe(OnFormState);
                // Resolved before the header override and rendering, both of which read
                // declaredPanels.
                EnsureDeclaredPanelsResolved();
                ApplyDynamicHeaderLayoutOverride();
                // Copying rows recalculates totals. An Excel paste fills product fields through
                // AfterPasteDataExcel, which recalculates as well.
                this.g.AfterCopyRows += (ss,ee) => TinhTongTien();
                this.g.AfterCopyDataExcel += (ss, ee) => AfterPasteDataExcel();
                this.tabFormInfo.SelectedTab = DefaultActiveTab();
                // Pins the footer bar to the current bottom edge.
                this.pnlBottom.Location = new Point(this.pnlBottom.Location.X, this.Height - pnlBottom.Height);
                this.g.SelectionMode = SelectionModeEnum.CellRange;
                // A saved voucher shows its ID in the caption, in the same form FullText produces.
                if (!string.IsNullOrEmpty(strID1) && !IsNewForm)
                {
                    this.Text = strID1 + " - " + I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName);
                }
                // Same value as the GridName property.
                this.g.Options.GridName = this.Name + "." + this.g.Name;
                var customSubtotalCols = SubTotalOns;
                if (customSubtotalCols != null && customSubtotalCols.Count > 0)
                    SubtotalCols = customSubtotalCols;
                // Applies whichever subtotal set won: SubTotalOns when it is non-empty, otherwise
                // the default SubtotalCols.
                this.g.WithSubTotals(SubtotalCols);
                // Runs before rendering, so designer controls are already in the footer panels
                // when processor fields are added to them.
                AdoptDesignerFooterControls();
                // Reflection over this type's properties; true when any of them carries a footer
                // category.
                bool hasFooterFields = HasDeclaredFooterFields();
                // Rendering runs only when there is something dynamic to create, and the target
                // map lists only the declared panels.
                if (HasDynamicPanels || hasFooterFields)
                {
                    FieldRenderContext context = new FieldRenderContext(FieldCategory.topLeft, this);
                    var targets = new System.Collections.Generic.Dictionary<FieldCategory, Control>();
                    if (this.declaredPanels.Contains(FieldCategory.topLeft))
                        targets[FieldCategory.topLeft] = this.flpTopLeft;
                    if (this.declaredPanels.Contains(FieldCategory.topRight))
                        targets[FieldCategory.topRight] = this.flpTopRight;
                    if (this.declaredPanels.Contains(FieldCategory.bottomLeft))
                        targets[FieldCategory.bottomLeft] = this.flpBottomLeft;
                    if (this.declaredPanels.Contains(FieldCategory.bottomRight))
                        targets[FieldCategory.bottomRight] = this.flpBottomRight;
                    // Footer fields get their own rows inside the footer panels of
                    // pnlBottom (window-bottom bar, below the detail grid) while
                    // keeping their category metadata.
                    if (hasFooterFields)
                    {
                        // The first call creates both footer panels, so the two targets are always
                        // the pair from EnsureFooterPanel.
                        targets[FieldCategory.footer] = this.EnsureFooterPanel(FooterAlign.Right);
                        targets[FieldCategory.footerLeft] = this.EnsureFooterPanel(FooterAlign.Left);
                    }

                    // A declared footer without a processor cannot create fields,
                    // while a completely static form has nothing dynamic to create.
                    // Report only the incomplete cooperation contract.
                    if (Entity.Processor == null && hasFooterFields)
                        log.Error("{0} declares footer fields but its entity has no Processor; footer controls will not be created.", GetType().Name);
                    // Without a Processor nothing is rendered; for footer fields that case is
                    // logged just above.
                    Entity.Processor?.Render(this, context, MenuName, targets);
                }
                // Both flags are read in the Shown handler.
                this.pendingPostShownSetup = true;
                this.pendingInitialDataLoad = true;
            }
            finally
            {
                this.ResumeLayout(true);
            }
        }

        // Footer panel: created lazily only when a declared field category needs
        // it (category->panel table above). Docked to the window-bottom bar;
        // left-aligned fields flow left, right-aligned fields flow right.
        protected FlowLayoutPanel EnsureFooterPanel(FooterAlign align)
        {
            // Both footer panels are created together, keyed on flpFooter. Later calls only pick
            // one by alignment, so any FooterAlign other than Left gets the right-hand panel.
            if (flpFooter == null)
            {
                flpFooterLeft = new FlowLayoutPanel
                {
                    Name = "flpFooterLeft",
                    Dock = DockStyle.Left,
                    AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    FlowDirection = FlowDirection.LeftToRight, WrapContents = false,
                    AutoScroll = false, BackColor = Color.Transparent,
                    Margin = Padding.Empty, Padding = new Padding(2, 2, 0, 0)
                };
                flpFooter = new FlowLayoutPanel
                {
                    Name = "flpFooter",
                    // Docked after flpFooterLeft so it fills only the remaining space;
                    // this keeps left- and right-aligned footer groups apart.
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.RightToLeft, WrapContents = false,
                    AutoScroll = false, BackColor = Color.Transparent,
                    Margin = Padding.Empty, Padding = new Padding(0, 2, 2, 0)
                };
                // pnlBottom already holds lbllinebottom, docked at the top.
                pnlBottom.Controls.Add(flpFooterLeft);
                pnlBottom.Controls.Add(flpFooter);
                // After these calls flpFooter is frontmost and flpFooterLeft comes next. WinForms
                // docks from the back of the z-order, so lbllinebottom's Top strip and
                // flpFooterLeft's Left strip are claimed before flpFooter fills what remains.
                flpFooterLeft.BringToFront();
                flpFooter.BringToFront();
            }
            return align == FooterAlign.Left ? flpFooterLeft : flpFooter;
        }

        // Controls placed on pnlBottom by the designer move into the managed
        // footer panels: left-anchored ones to the left group, the rest to the right.
        private void AdoptDesignerFooterControls()
        {
            // Skipped when the subclass turns the dynamic footer off or there is no footer bar.
            if (!UseDynamicFooter || pnlBottom == null) return;
            // Candidates are undocked controls other than the line label and the footer panels
            // themselves, so a second call finds only controls added since the first.
            var controls = pnlBottom.Controls.Cast<Control>()
                .Where(c => !ReferenceEquals(c, lbllinebottom)
                    && !ReferenceEquals(c, flpFooter) && !ReferenceEquals(c, flpFooterLeft)
                    && c.Dock == DockStyle.None)
                .ToList();
            if (controls.Count == 0) return;
            // Left-bound means anchored Left and not Right. Example: Bottom|Left goes to the left
            // group, while Bottom|Right, Left|Right and None go to the right group.
            Func<Control, bool> isLeftBound = c => (c.Anchor & AnchorStyles.Left) != 0
                && (c.Anchor & AnchorStyles.Right) == 0;
            // Left controls keep their designer left-to-right order.
            var left = controls.Where(isLeftBound).OrderBy(c => c.Left).ToList();
            // Right-aligned controls flow right to left, so the rightmost comes first.
            var right = controls.Where(c => !isLeftBound(c)).OrderByDescending(c => c.Left).ToList();
            // Margins leave 8 px on the side facing the next control in each flow.
            this.MoveToFooter(left, EnsureFooterPanel(FooterAlign.Left), new Padding(0, 0, 8, 0));
            this.MoveToFooter(right, EnsureFooterPanel(FooterAlign.Right), new Padding(8, 0, 0, 0));
        }

        /// <summary>
        /// Moves each control from pnlBottom into the host flow panel, in list order, with one
        /// layout pass at the end.
        /// </summary>
        private void MoveToFooter(System.Collections.Generic.IList<Control> controls, FlowLayoutPanel host, Padding margin)
        {
            if (controls.Count == 0) return;
            host.SuspendLayout();
            try
            {
                foreach (var c in controls)
                {
                    pnlBottom.Controls.Remove(c);
                    // Anchor is reset to Top|Left so the old bottom or right anchoring does not
                    // fight the flow panel's positioning.
                    c.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    c.Margin = margin;
                    host.Controls.Add(c);
                }
            }
            finally { host.ResumeLayout(true); }
        }

        /// <summary>
        /// Checks the public instance properties of the runtime type, so properties declared in a
        /// subclass count. Properties without FieldAttribute give null and never match.
        /// </summary>
        private bool HasDeclaredFooterFields()
        {
            return GetType().GetProperties(
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                .Select(p => p.GetCustomAttribute<FieldAttribute>(false)?.Category)
                .Any(c => c == FieldCategory.footer || c == FieldCategory.footerLeft);
        }

        /// <summary>
        /// Resizes the two top panels to the override height and moves the tab control to start 3
        /// px below them while keeping its bottom edge. Example: an override of 100, with
        /// flpTopLeft at y 56 and a tab bottom of 627, puts the tab at 159 with height 468, pnMore
        /// at 157 and pnlBtnMore at 158.
        /// </summary>
        private void ApplyDynamicHeaderLayoutOverride()
        {
            if (!this.DynamicHeaderHeightOverride.HasValue) return;

            // The bottom is captured before Top moves, so the height can be recomputed from it.
            int tabBottom = this.tabFormInfo.Bottom;
            // Values below 1 become 1.
            int height = Math.Max(1, this.DynamicHeaderHeightOverride.Value);
            this.flpTopLeft.Height = height;
            this.flpTopRight.Height = height;

            this.tabFormInfo.Top = this.flpTopLeft.Top + height + 3;
            this.tabFormInfo.Height = Math.Max(1, tabBottom - this.tabFormInfo.Top);
            this.pnMore.Top = this.tabFormInfo.Top - 2;
            this.pnlBtnMore.Top = this.tabFormInfo.Top - 1;
        }

        /// <summary>
        /// The default empty set keeps SubtotalCols; return a non-empty set to replace it.
        /// </summary>
        protected virtual HashSet<string> SubTotalOns { get => new HashSet<string>(); }

        /// <summary>
        /// Plugin host for this form. activePlugins stays empty until Shown calls LoadPlugins, so
        /// Ctrl keys pressed before that reach no plugin.
        /// </summary>
        private readonly PluginHost<ChungTuPluginContext> pluginHost = new PluginHost<ChungTuPluginContext>();
        private IReadOnlyList<IFormPlugin<ChungTuPluginContext>> activePlugins = new List<IFormPlugin<ChungTuPluginContext>>();
        /// <summary>
        /// Gives the host the extra menu, a loader for voucher plugins, an initial context, a
        /// factory for fresh contexts, the upgrade gate and the Delete separator. It keeps the
        /// plugins the host returns. A null ViewProvider or Plugin makes the loader return null.
        /// </summary>
        private void LoadPlugins()
        {
            activePlugins = pluginHost.Attach(this, ctmMenuMore,
                () => ViewProvider.Instance?.Plugin?.LoadChungTuPlugins().AsFormPlugins(),
                ChungTuPluginContext.New(this, g),
                () => ChungTuPluginContext.New(this, g),
                EnsureNotTrial, tlsDeleteSeparator);
        }

        /// <summary>
        /// Toolbar buttons keyed by ButtonEvent name; a repeated name keeps the last button.
        /// OnDispose clears and nulls the dictionary.
        /// </summary>
        Dictionary<string, System.Windows.Forms.Button> dicPnlMoreButtons = new Dictionary<string, System.Windows.Forms.Button>();

        /// <summary>
        /// Entity callback for load steps. Invoke runs the body synchronously on the UI thread, so
        /// a callback from another thread waits until the UI work is done. Layout and redraw are
        /// suspended around the switch, and step marks go to the entity's LoadTimer when one
        /// exists.
        /// </summary>
        private void OnFormState(FormEntityAction state)
        {
            this.Invoke((MethodInvoker)(() => {
                // Root-window redraw suppression around these child-control mutations.
                using (PrineVo.Controls.WinApis.SuspendRedraw(this))
                {
                    this.flpTopLeft.SuspendLayout();
                    this.flpTopRight.SuspendLayout();
                    this.flpBottomLeft.SuspendLayout();
                    this.flpBottomRight.SuspendLayout();
                    FormExtensions.StepTimer loadTimer = this.Entity.LoadTimer;
                    try
                    {
                        switch (state.State)
                        {
                            // New and edit loads follow the same shape: the mode hook, FireMode,
                            // enabling controls and binding IDs. Edit loads also call AfterEdit
                            // between enabling and binding.
                            case FormEntityState.NewLoaded:
                                loadTimer?.Mark("after load info", "UI");
                                NewMode();
                                loadTimer?.Mark("new mode", "UI");
                                Entity.FireMode(FormEntityMode.NewItem);
                                loadTimer?.Mark("fire new mode", "UI");
                                EnableControl(true);
                                BindIDControls();
                                loadTimer?.Mark("enable controls", "UI");
                                break;
                            case FormEntityState.EditLoaded:
                                loadTimer?.Mark("after load info", "UI");
                                EditMode();
                                loadTimer?.Mark("edit mode", "UI");
                                Entity.FireMode(FormEntityMode.EditItem);
                                loadTimer?.Mark("fire edit mode", "UI");
                                EnableControl(true);
                                AfterEdit();
                                BindIDControls();
                                loadTimer?.Mark("enable controls", "UI");
                                break;
                            // Read-only loads disable controls and skip ID binding.
                            case FormEntityState.ReadOnlyLoaded:
                                loadTimer?.Mark("after load info", "UI");
                                ReadOnlyMode();
                                loadTimer?.Mark("readonly mode", "UI");
                                Entity.FireMode(FormEntityMode.ViewItem);
                                loadTimer?.Mark("fire view mode", "UI");
                                EnableControl(false);
                                loadTimer?.Mark("enable controls", "UI");
                                break;
                            // Item loads bind the grid through BindData; states not listed here
                            // are ignored.
                            case FormEntityState.ItemLoaded:
                                loadTimer?.Mark("before bind items", "UI");
                                BindData();
                                loadTimer?.Mark("bind items", "UI");
                                break;
                            // The caption becomes ID2 when the entity asks for a title.
                            case FormEntityState.SetTitle:
                                this.Text = Entity.ID2;
                                break;
                            case FormEntityState.BindID:
                                BindIDControls();
                                break;
                        }
                    }
                    finally
                    {
                        this.flpBottomRight.ResumeLayout(true);
                        this.flpBottomLeft.ResumeLayout(true);
                        this.flpTopRight.ResumeLayout(true);
                        this.flpTopLeft.ResumeLayout(true);
                    }
                }
                // Focus only after this layout batch has made the focus target visible.
                if (state.State == FormEntityState.ItemLoaded && Entity.IsNewMode)
                    ScheduleNewModeFocus();
            }));
        }

        /// <summary>
        /// Detaching before attaching keeps exactly one Idle handler, even when focus is scheduled
        /// twice before the application goes idle.
        /// </summary>
        private void ScheduleNewModeFocus()
        {
            this.pendingNewModeFocus = true;
            Application.Idle -= FocusNewModeControlOnIdle;
            Application.Idle += FocusNewModeControlOnIdle;
        }

        /// <summary>
        /// One-shot: the handler detaches itself on the first Idle, after the layout batch has
        /// finished.
        /// </summary>
        private void FocusNewModeControlOnIdle(object sender, EventArgs e)
        {
            Application.Idle -= FocusNewModeControlOnIdle;
            if (!this.pendingNewModeFocus) return;
            // Cleared before focusing, so each schedule produces one focus at most.
            this.pendingNewModeFocus = false;
            this.FocusNewModeControl();
        }

        /// <summary>
        /// Null is ignored, and only the first control registered is kept.
        /// </summary>
        public void RegisterAutoFocusControl(Control control)
        {
            if (control != null && this.autoFocusControl == null)
                this.autoFocusControl = control;
        }

        /// <summary>
        /// Falls back to the lowest TabIndex among focusable controls in both top panels. OrderBy
        /// is stable, so on a tie a topLeft control beats a topRight one.
        /// </summary>
        private Control FindNewModeFocusTarget()
        {
            // Prefer the explicitly declared control ([AutoFocus]). topRight contains
            // the common "chi nhánh/showroom" controls and otherwise wins by tab index.
            if (this.autoFocusControl != null && !this.autoFocusControl.IsDisposed
                && CanFocusNewModeControl(this.autoFocusControl))
                return this.autoFocusControl;

            return this.flpTopLeft.Controls.Cast<Control>()
                .Concat(this.flpTopRight.Controls.Cast<Control>())
                .Where(CanFocusNewModeControl)
                .OrderBy(c => c.TabIndex)
                .FirstOrDefault();
        }

        // WinForms gives keyboard focus to the top-level form while idle. A
        // container focus request turns that into Next/SelectNextControl after
        // layout has finished, leaving the mouse cursor in its old location.
        private void FocusNewModeControl()
        {
            // Drops the request if the form went away or left new mode while it waited for Idle.
            if (this.IsDisposed || this.Disposing || !Entity.IsNewMode) return;
            var target = FindNewModeFocusTarget();
            if (target == null) return;
            // ActiveControl and Select make the target current. A container then moves into its
            // first tab-stop descendant, because SelectNextControl from null walks forward through
            // nested controls without wrapping. A plain control takes focus directly.
            ActiveControl = target;
            target.Select();
            if (target is ContainerControl container)
                container.SelectNextControl(null, true, true, true, false);
            else
                target.Focus();
            log.Debug("New-mode focus target={0}, focused={1}, active={2}",
                target.Name, target.ContainsFocus, ActiveControl?.Name);
        }

        /// <summary>
        /// A target must be visible, enabled and a tab stop; a BaseEditor must also allow editing.
        /// </summary>
        private static bool CanFocusNewModeControl(Control control)
        {
            if (control == null || !control.Visible || !control.Enabled || !control.TabStop) return false;
            return !(control is BaseEditor editor) || editor.AllowEdit;
        }

        /// <summary>
        /// Lets the entity fill its ID controls. When the entity reports an automatic ID, every
        /// txtID2 editor found anywhere in the form is made read-only and removed from the tab
        /// order.
        /// </summary>
        private void BindIDControls()
        {
            //auto id control
            this.Entity.BindID(this);
            //ID2 auto ID is determine in server, make it uneditable
            Control[] ctls = this.Controls.Find("txtID2", true);
            foreach (Control c in ctls)
            {
                if (c is BaseEditor BaseEditor)
                {
                    BaseEditor.AllowEdit = !Entity.IsAutoID;
                    BaseEditor.TabStop = !Entity.IsAutoID;
                }
            }
        }

        /// <summary>
        /// Binds items through OnItemLoaded, then, in new mode, seeds the approval columns of the
        /// header row and sets the caption.
        /// </summary>
        private void BindData()
        {
            OnItemLoaded();
            // if this is new form, then we set Duyetcode value
            // ... after bind data.
            if (entity.IsNewMode)
            {
                // if this form doesn't require approval then set it to fullfil; else this form is awaiting.
                if (!ThamSoHeThong.DuyetCT(entity.Counter.Code))
                {
                    // When DuyetCT is false for the counter code, ApprovalStatus is set to "97"
                    // with the current user and time as approver; otherwise ApprovalStatus is set
                    // to "1".
                    CoreCols.SetValue("ApprovalStatus", Entity.drInfo, "97");
                    CoreCols.SetValue("ApprovedBy", Entity.drInfo, CurrentUser.User);
                    CoreCols.SetValue("ApprovedOn", Entity.drInfo, DateTime.Now);
                }
                else
                {
                    CoreCols.SetValue("ApprovalStatus", Entity.drInfo, "1");
                }

                // A string Tag wins as the caption. Otherwise the menu title is used, and an empty
                // title leaves the caption unchanged.
                if (Tag is string name)
                    Text = name;
                else
                {
                    // Fall back to the menu title.
                    var title = I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName);
                    if (!string.IsNullOrEmpty(title)) Text = title;
                }
            }
        }

        /// <summary>
        /// Binding failures are logged and swallowed. FormatGrid still runs, the grid is enabled in
        /// edit mode, and redraw is restored in finally, so the grid never stays frozen.
        /// </summary>
        protected virtual void OnItemLoaded()
        {
            try
            {
                // Redraw stays off during binding so the grid is not repainted row by row.
                g.Redraw = false;
                g.DataSource = Entity.dtItem;
            }
            catch (Exception ex)
            {
                log.Error("[{0}] Error while bind data {1}", Entity.ID1, ex.Message);
            }
            finally
            {
                FormatGrid();
                if (Entity != null && Entity.IsEditMode)
                {
                    g.EnableControl(true);
                    // The delete button follows the grid's own AllowDelete after enabling.
                    btnDeleteRow.Enabled = g.AllowDelete;
                }
                g.Redraw = true;
            }
        }
        /// <summary>
        /// Thin forwards to the report window.
        /// </summary>
        protected void ShowReportWithMeta(Form f, DataSet ds_, string LoaiBaoCao_, ReportRequest reportMeta)
        {
            Reports.frmReport.ShowReportWithMeta(f, ds_, LoaiBaoCao_, reportMeta);
        }
        protected void ShowReport(Form f, DataSet ds_, string LoaiBaoCao_ = null)
        {
            Reports.frmReport.ShowReport(f, ds_, LoaiBaoCao_);
        }
        #endregion
        #region C1 Grid
        /// <summary>
        /// By default no panels are declared, so all four stay hidden.
        /// </summary>
        protected virtual List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>();
        }
        /// <summary>
        /// Total recalculation hook, called after row copies, pastes, imports and deletions, and at
        /// the start of each save.
        /// </summary>
        protected virtual void TinhTongTien() { }

        /// <summary>
        /// A null result adds nothing and skips the layout pass; an empty list also adds nothing.
        /// </summary>
        protected virtual List<ButtonEvent> GetToolbarButtons()
        {
            return new List<ButtonEvent>(); // return null khong tao button
        }
        /// <summary>
        /// Doubles each single quote so a code fits inside a quoted SQL or DataTable filter
        /// literal; null becomes empty. Example: a'b becomes a''b.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        /// <summary>
        /// Fills product details for grid rows after a paste or import. One query fetches all
        /// products whose MaHang matches a pasted MaBienThe. Each row then gets ID1 and, for empty
        /// fields only, values from the matching product row or, when nothing matched, from a
        /// separate single-value query per field. Totals are recalculated at the end.
        /// </summary>
        protected void AfterPasteDataExcel()
        {
            DataTable dtHangHoa = new DataTable();
            // Distinct quoted codes from non-deleted rows. Example: rows A, B, A give 'A','B'.
            string MaHangList = string.Join(",", g.Table.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted)
                .Select(r => "'" + SqlText(CoreCols.GetString("MaBienThe", r)) + "'")
                .Distinct());
            // No rows give an empty list, which is replaced by '' so the IN clause stays valid and
            // matches nothing.
            if (string.IsNullOrEmpty(MaHangList)) MaHangList = "''";
            // The aliases give the result the column names read below.
            string sql = "SELECT MaHang,MaHang2,DVT,MaDVTCW,HSQDCW,ChieuDai as DoDai,ChieuRong as DoRong,CongThuc,TenHang_V AS TenHang2 FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang IN (" + MaHangList + ")";
            dtHangHoa = Db.QueryReturnTable(sql);
            // Deleted rows are skipped here as well, since reading a deleted DataRow's values
            // throws.
            foreach (DataRow row in g.Table.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                CoreCols.SetValue("ID1", row, strID1);
                string strMaBienThe = CoreCols.GetString("MaBienThe", row);
                string safeMaBienThe = SqlText(strMaBienThe);
                // The in-memory lookup accepts a match on either MaHang or MaHang2 and takes the
                // first row found.
                DataRow[] drows = dtHangHoa.Select("MaHang = '" + safeMaBienThe + "' or MaHang2 = '" + safeMaBienThe + "'");
                DataRow drHangHoa = drows.Length > 0 ? drows[0] : null; 
                // The unit comes first from the product's DVT, otherwise from the base unit (CoBan
                // = 1) in S00T_HangHoa_DVT. A null result becomes an empty string through
                // Convert.ToString.
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("MaDVT", row)))
                {
                    if (drHangHoa != null)
                    {
                        CoreCols.SetValue("MaDVT", row, CoreCols.GetString("DVT", drHangHoa));
                    }
                    else
                    {
                        CoreCols.SetValue("MaDVT", row, Convert.ToString(Db.QueryScalar("SELECT TOP(1) MaDVT FROM dbo.S00T_HangHoa_DVT WHERE MaHang = '" + SqlText(CoreCols.GetString("MaBienThe", row)) + "' AND CoBan = 1")));
                    }
                }
                // Every field below follows the same rule: only empty cells are filled, so values
                // that came with the paste are kept.
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("MaDVTCW", row)))
                {
                    if (drHangHoa != null)
                    {
                        CoreCols.SetValue("MaDVTCW", row, CoreCols.GetString("MaDVTCW", drHangHoa));
                    }
                    else
                    {
                        CoreCols.SetValue("MaDVTCW", row, Convert.ToString(Db.QueryScalar("SELECT TOP(1) MaDVTCW FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + safeMaBienThe + "'")));
                    }
                }
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("HSQDCW", row)))
                {
                    if (drHangHoa != null)
                    {
                        CoreCols.SetValue("HSQDCW", row, CoreCols.GetDouble("HSQDCW", drHangHoa));

                    }
                    else
                    {
                        CoreCols.SetValue("HSQDCW", row, TalriRo.Fields.ToDouble(Db.QueryScalar("SELECT TOP(1) HSQDCW FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + safeMaBienThe + "'"), 0d));
                    }
                }
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("CongThuc", row)))
                {
                    if (drHangHoa != null)
                    {
                        CoreCols.SetValue("CongThuc", row,CoreCols.GetString("CongThuc", drHangHoa));
                    }
                    else
                    {
                        CoreCols.SetValue("CongThuc", row, TalriRo.Fields.ToDouble(Db.QueryScalar("SELECT TOP(1) CongThuc FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + safeMaBienThe + "'"), 0d));
                    }
                }
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("TenHang2", row)))
                {
                    if (drHangHoa != null)
                    {
                        CoreCols.SetValue("TenHang2",row, CoreCols.GetString("TenHang2", drHangHoa));
                    }
                    else
                    {
                        CoreCols.SetValue("TenHang2",row, TalriRo.Fields.ToDouble(Db.QueryScalar("SELECT TOP(1) TenHang_V FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + safeMaBienThe + "'"), 0d));
                    }
                }
                //ten hang
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("TenHang", row)))
                {
                    if (drHangHoa != null)
                    {
                        // TenHang takes the product's TenHang_V value, which the query above
                        // aliases as TenHang2.
                        CoreCols.SetValue("TenHang", row, CoreCols.GetString("TenHang2", drHangHoa));
                    }
                    else
                    {
                        CoreCols.SetValue("TenHang", row, TalriRo.Fields.ToDouble(Db.QueryScalar("SELECT TOP(1) TenHang_V FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE MaHang = '" + safeMaBienThe + "'"), 0d));
                    }
                }
                //ma hang
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("MaHang", row)))
                {
                    // A row with no MaHang falls back to its variant code.
                    CoreCols.SetValue("MaHang", row, strMaBienThe);
                }
            }
            // Totals are recalculated once, after all rows are filled.
            TinhTongTien();
        }
        #endregion
        #region control
        protected void SetMoRongButtonVisible(bool visible)
        {
            this.btnMoRong.Visible = visible;
        }
        protected void SetDeleteRowButtonVisible(bool visible)
        {
            this.btnDeleteRow.Visible = visible;
        }
        /// <summary>
        /// Super users and empty names are always granted. Otherwise settings are fetched once from
        /// the entity's Processor, or an empty case-insensitive map is used when there is none. A
        /// control is refused only when it has a non-null entry whose Enabled is false. Example: a
        /// button with no entry is granted.
        /// </summary>
        protected bool IsGranted(string controlName)
        {
            // Super users and an empty control name are always granted.
            if (CurrentUser.IsSuper
                || string.IsNullOrEmpty(controlName))
                return true;
            if (permissionSettings == null)
                permissionSettings = Entity?.Processor?.GetSettings(this, MenuName)
                    ?? new Dictionary<string, RowFieldSetting>(StringComparer.OrdinalIgnoreCase);
            return !permissionSettings.TryGetValue(controlName, out var permission)
                || permission == null || permission.Enabled;
        }
        /// <summary>
        /// Button states come from the entity's mode and permissions, not from IsEnable: edit-only
        /// actions need edit mode and view-only actions need view mode. IsEnable goes to the grid
        /// and to SetEnableControl.
        /// </summary>
        protected void EnableControl(bool IsEnable)
        {
            bool isEditMode = Entity.IsEditMode;
            bool isViewMode = Entity.IsViewMode;
            btnF2.Enabled = isViewMode && IsGranted(this.btnF2.Name);
            btnF3.Enabled = isViewMode && IsGranted(this.btnF3.Name);
            // Search follows edit mode without a permission check.
            btnSearch.Enabled = isEditMode;
            btnF4.Enabled = isEditMode && IsGranted(this.btnF4.Name);
            btnF5.Enabled = isViewMode && IsGranted(this.btnF5.Name);
            btnF7.Enabled = isEditMode && IsGranted(this.btnF7.Name);
            btnF8.Enabled = isViewMode && IsGranted(this.btnF8.Name);
            btnF9.Enabled = isViewMode && IsGranted(this.btnF9.Name);
            btnRefresh.Enabled = isViewMode && IsGranted(this.btnRefresh.Name);
            btnDeleteRow.Enabled = isEditMode && IsGranted(btnDeleteRow.Name);
            btnPrevRow.Enabled = isViewMode && IsGranted(btnPrevRow.Name);
            btnNextRow.Enabled = isViewMode && IsGranted(btnNextRow.Name);
            g.EnableControl(IsEnable);
            SetEnableControl(IsEnable);
            // This second assignment replaces the one above. The delete button ends up following
            // the grid's AllowDelete, as left by g.EnableControl, together with the permission.
            btnDeleteRow.Enabled = g.AllowDelete && IsGranted(btnDeleteRow.Name);
        }
        #endregion
        #region BeforeAfter
        /// <summary>
        /// Runs once from the Shown handler, after the panels are applied and before plugins load.
        /// </summary>
        protected virtual void Setupform()
        {
            return;
        }
        /// <summary>
        /// Runs after every item bind. It marks MaHang as the grid's not-null column when the table
        /// has that column, hides the filter row and applies the grid's format.
        /// </summary>
        protected virtual void FormatGrid()
        {
            //gan cot not null
            if (DataUtil.IsAllColumnExist(this.dtItem, new string[] { "MaHang" }))
            {
                this.g.aaColNotNull = "MaHang";
            }
            g.HideFilter = true;
            this.g.SetFormatGrid();
        }
        /// <summary>
        /// Returning false cancels F2 editing; the base refuses when CheckKhoaSo reports true.
        /// </summary>
        protected virtual bool PreEdit()
        {
            if (this.entity.CheckKhoaSo()) return false;
            return true;
        }
        /// <summary>
        /// Mode hooks called from OnFormState before FireMode for the matching mode.
        /// </summary>
        protected virtual void NewMode()
        {
            //gan value mac dinh
            
        }
        protected virtual void EditMode()
        {
            
        }
        protected virtual void ReadOnlyMode()
        {

        }
        /// <summary>
        /// Called only for edit loads, after controls are enabled.
        /// </summary>
        protected virtual void AfterEdit()
        {

        }
        /// <summary>
        /// Receives the same flag as the grid in EnableControl.
        /// </summary>
        protected virtual void SetEnableControl(bool IsEnable)
        {

        }
        /// <summary>
        /// Step timer of the current save attempt, replaced on every F4.
        /// </summary>
        protected FormExtensions.StepTimer CheckTimer { get; private set; }
        /// <summary>
        /// Commits the cell being edited and lets the grid drop null rows. It runs after the date
        /// check; returning false aborts the save.
        /// </summary>
        protected virtual bool BeforeSave()
        {
            if (this.g != null) this.g.FinishEditing(true);
            g.aaDeleteRowNull();
            return true;
        }

        /// <summary>
        /// Asks for confirmation when dtpNgayLap's year differs from the current year by two or
        /// more; a missing editor or an empty date passes. Only year numbers are compared, not full
        /// dates: years one apart pass and years two apart ask.
        /// </summary>
        private bool ValidateNgayLapBeforeSave()
        {
            BaseEditor ngayLapEditor = this.FindNgayLapEditor();
            if (ngayLapEditor == null) return true;
            if (!this.TryGetEditorDateValue(ngayLapEditor, out DateTime ngayLap)) return true;

            DateTime now = DateTime.Today;
            if (Math.Abs(ngayLap.Year - now.Year) < 2) return true;

            // The editor's own label names the field when it is set.
            string fieldLabel = string.IsNullOrWhiteSpace(ngayLapEditor.Label) ? "Ngày lập" : ngayLapEditor.Label;
            string content = $"{fieldLabel} đang là {ngayLap:dd/MM/yyyy}, lệch năm so với ngày hiện tại {now:dd/MM/yyyy}.\r\nBạn có muốn tiếp tục lưu không?";
            // Only Yes lets the save continue.
            return Views.Msg.Question(content) == DialogResult.Yes;
        }

        /// <summary>
        /// Takes the first control named dtpNgayLap anywhere in the form; a control of another type
        /// counts as no editor.
        /// </summary>
        private BaseEditor FindNgayLapEditor()
        {
            Control[] found = this.Controls.Find("dtpNgayLap", true);
            if (found == null || found.Length == 0) return null;
            return found[0] as BaseEditor;
        }

        /// <summary>
        /// Reads a date from the known editor types. Empty editors, non-date values and values not
        /// after the 1900 cutoff report false, and out stays DateTime.MinValue.
        /// </summary>
        private bool TryGetEditorDateValue(BaseEditor editor, out DateTime value)
        {
            value = DateTime.MinValue;
            if (editor == null) return false;

            if (editor is DateEditor dateEditor)
            {
                if (dateEditor.IsEmpty) return false;
                value = dateEditor.Value;
                return true;
            }

            if (editor is DateTimeEditor dateTimeEditor)
            {
                if (dateTimeEditor.IsEmpty) return false;
                value = dateTimeEditor.Value;
                return true;
            }

            if (editor is AdaDateTimePicker dateTimePicker)
            {
                object raw = dateTimePicker.GetValue();
                if (!(raw is DateTime dt) || dt <= new DateTime(1900, 1, 1)) return false;
                value = dt;
                return true;
            }

            // Generic fallback for other BaseEditor types.
            object fallback = editor.GetValue();
            if (fallback is DateTime parsed && parsed > new DateTime(1900, 1, 1))
            {
                value = parsed;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Assigned to the entity in OnFormLoad as PrepareSaveAction, with Save as SaveAction; the
        /// entity decides when to call them.
        /// </summary>
        protected virtual void PrepareSaveData()
        {
        }
        protected virtual void Save(DbExecutor db)
        {
        }
        /// <summary>
        /// Releases the edit lock once the saved voucher has been reloaded; an override that skips
        /// base keeps the lock.
        /// </summary>
        protected virtual void AfterSave()
        {
            Entity.ReleaseEditLock();
        }
        #endregion
        #region button action
        /// <summary>
        /// Exceptions raised while closing, including those from FormClosing handlers, are logged
        /// instead of propagating.
        /// </summary>
        public void DoClose()
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Builds a context menu from the actions through UIBuilder, owned by the form's components
        /// container.
        /// </summary>
        protected ContextMenuStrip RegisterPrintMenuItem(List<ButtonEvent> actions, string name = "ctmPrintReport")
        {
            return UIBuilder.AttachContextMenu(this, components, name, actions);
        }
        /// <summary>
        /// Turns each declared ButtonEvent into a FlatButton in pnMore and registers it by name for
        /// QuickButtonVisible and QuickButtonEnabled. Layout is resumed without a pass and then
        /// performed once.
        /// </summary>
        private void RegisterToolbarButtons()
        {
            var actions = GetToolbarButtons();
            if (actions == null) return;
            pnMore.SuspendLayout();
            try
            {
                foreach (var ev in actions)
                {
                    var btn = new FlatButton();
                    btn.AutoSize = true;
                    btn.ButtonDialog = ButtonDialog.Custom;
                    btn.Font = FlatGlobalLayout.ButtonFont;
                    // IconChar.None leaves the button's default icon.
                    if (ev.IconChar != FontAwesome.Sharp.IconChar.None) btn.IconChar = ev.IconChar;
                    btn.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
                    btn.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
                    btn.FlatAppearance.BorderColor = btn.BorderColor;
                    btn.Location = new System.Drawing.Point(166, 4);
                    btn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
                    btn.Name = ev.Name;
                    btn.Size = new System.Drawing.Size(121, 27);
                    btn.Tag = "L";
                    btn.Text = ev.Text;
                    // Buttons without a handler are still added.
                    if (ev.OnClick != null) btn.Click += ev.OnClick;
                    btn.Enabled = true;
                    pnMore.Controls.Add(btn);
                    dicPnlMoreButtons[ev.Name] = btn;
                }
            }
            finally
            {
                pnMore.ResumeLayout(false);
                pnMore.PerformLayout();
            }
        }
        protected virtual void btnESC_Click(object sender, EventArgs e)
        {
            DoClose();
        }
        /// <summary>
        /// F-keys fire a button only while it is visible and enabled, so disabled actions cannot be
        /// reached from the keyboard. F1, Escape and F12 always act. Ctrl combinations go to key
        /// plugins in order until one handles them.
        /// </summary>
        private void SydaraFormChungTu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                Views.ShowHelp(this);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                btnESC_Click(null, null);
            }
            else if (e.KeyCode == Keys.F2 && btnF2.Visible && btnF2.Enabled)
            {
                btnF2.PerformClick();
            }
            else if (e.KeyCode == Keys.F3 && btnF3.Visible && btnF3.Enabled)
            {
                btnF3.PerformClick();
            }
            else if (e.KeyCode == Keys.F4 && btnF4.Visible && btnF4.Enabled)
            {
                btnF4.PerformClick();
            }
            else if (e.KeyCode == Keys.F7 && this.IsImportAvailable())
            {
                // btnF7 lives in the extra menu, so its handler is called directly, gated by
                // IsImportAvailable, and the key is marked handled.
                btnF7_Click(btnF7, EventArgs.Empty);
				e.Handled = true;
            }
            else if (e.KeyCode == Keys.F8 && btnF8.Visible && btnF8.Enabled)
            {
                btnF8.PerformClick();
            }
            else if (e.KeyCode == Keys.F9 && btnF9.Visible && btnF9.Enabled)
            {
                btnF9.PerformClick();
            }
            else if (e.KeyCode == Keys.F12)
            {
                ShowHistory();
            }
            else if (e.Control)
            {
                // A fresh context is created for each key press.
                var keyContext = ChungTuPluginContext.New(this, g);
                foreach (var key in activePlugins.OfType<IKeyPlugin<ChungTuPluginContext>>())
                {
                    if (key.HandleKey(keyContext, e))
                    {
                        e.Handled = true;
                        break;
                    }
                }
            }
        }

        // Only allow copy/share when this form can actually use it.
        // A form opts in by overriding CanCopyVoucher and CopyVoucher.
        // This lets each form suppress copy for unsupported voucher types
        // without changing the menu-wiring logic.
        protected virtual bool CanCopyVoucher => false;

        /// <summary>
        /// Called by the save-as menu item only when CanCopyVoucher is true and the upgrade gate
        /// passes.
        /// </summary>
        protected virtual void CopyVoucher() { }

        /// <summary>
        /// Opens the audit log for the voucher. It uses the text of the first txtID1 control when
        /// one exists and strID1 otherwise; an empty ID opens nothing. Failures are logged.
        /// </summary>
        private void ShowHistory()
        {
            // use ID1 here
            // ... try use text box binding
            Control[] ctls = this.Controls.Find("txtID1", true);
            string id1 = strID1;
            if (ctls.Length > 0)
            {
                id1 = ctls[0].Text;
            }
            if (!string.IsNullOrEmpty(id1))
            {
                try
                {
                    var frm = new PrineVo.AuditLog.AuditLogForm(id1, entity.EntityType)
                    { // Dont use Mode. Some forms override Mode to return readonly.
                        Owner = this,
                        Entity = this.entity
                    };
                    TalriRo.MainUI.Show(frm, true);
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            }
        }
        /// <summary>
        /// Opens the extra menu under the button; its Opening handler decides which items show.
        /// </summary>
        protected virtual void btnMoRong_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(btnMoRong, ctmMenuMore);
        }

        // Gate for actions that are unavailable while the current user needs an upgrade.
        private static bool EnsureNotTrial()
        {
            // Shows the upgrade notice and returns false while the user needs an upgrade. Used by
            // copy and attachments, and passed to the plugin host.
            if (CurrentUser.NeedUpgrade)
            {
                Views.Msg.NeedUpgrade();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Import needs all three conditions: not hidden by the form, btnF7 available and btnF7
        /// enabled.
        /// </summary>
        private bool IsImportAvailable()
        {
            return this.importHiddenByForm == false && this.btnF7.Available && this.btnF7.Enabled;
        }

        /// <summary>
        /// The flag keeps the item hidden on later menu openings too.
        /// </summary>
        protected void SetImportVisible(bool visible)
        {
            this.importHiddenByForm = !visible;
            this.btnF7.Available = visible;
        }

        private void TlsSaveAs_Click(object sender, EventArgs e)
        {
            // Both gates must pass before the subclass copy runs.
            if (!CanCopyVoucher) return;
            if (!EnsureNotTrial()) return;
            CopyVoucher();
        }

        /// <summary>
        /// Hides unsupported items, then shows the separator only when an available command sits on
        /// each side of it, and cancels the menu when no command remains. Example: with the items
        /// save-as, attachment, import, separator and delete, hiding delete also hides the
        /// separator.
        /// </summary>
        private void CtmMenuMore_Opening(object sender, CancelEventArgs e)
        {
            // Hide the copy and import items when the form does not support them.
            if (!CanCopyVoucher) this.tlsSaveAs.Available = false;
            if (this.importHiddenByForm) this.btnF7.Available = false;
            // Show the Delete separator only when an item remains on both sides.
            var items = this.ctmMenuMore.Items.Cast<ToolStripItem>().ToList();
            int separatorIndex = items.IndexOf(this.tlsDeleteSeparator);
            if (separatorIndex >= 0)
            {
                bool hasAvailableBefore = items.Take(separatorIndex)
                    .Any(i => !(i is ToolStripSeparator) && i.Available);
                bool hasAvailableAfter = items.Skip(separatorIndex + 1)
                    .Any(i => !(i is ToolStripSeparator) && i.Available);
                this.tlsDeleteSeparator.Available = hasAvailableBefore && hasAvailableAfter;
            }

            // Suppress the whole drop-down while no menu command is available.
            bool hasAvailableItem = items.Any(i => !(i is ToolStripSeparator) && i.Available);
            if (!hasAvailableItem) e.Cancel = true;
        }

        /// <summary>
        /// Opens the attachment window, modeless, for the current ID1 after the upgrade gate
        /// passes.
        /// </summary>
        private void tlsAttachment_Click(object sender, EventArgs e)
        {
            if (!EnsureNotTrial()) return;
            var f = new FormAttachment();
            f.ID1 = strID1;
            f.Kind = AttachmentKind.ChungTu;
            f.Show(this);
        }

        /// <summary>
        /// Drops the edit lock and reloads the voucher in read-only mode.
        /// </summary>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            Entity.ReleaseEditLock();
            Mode = Status_Form.ReadOnlyForm;
            Entity.DispatchDataLoading(new DataLoadingAction()
            {
                State = FormEntityState.ReadOnlyLoading
            });
        }
        /// <summary>
        /// Starts a fresh voucher: not a copy, new mode, new load.
        /// </summary>
        protected void btnF3_Click(object sender, EventArgs e)
        {
            IsCopy = false;
            Mode = Status_Form.NewForm;
            Entity.DispatchDataLoading(new DataLoadingAction()
            {
                State = FormEntityState.NewLoading
            });
        }
        /// <summary>
        /// Order matters. A deleted voucher must be confirmed for restore, approval rules must
        /// allow editing, and PreEdit must pass before the lock is taken and the edit load
        /// dispatched. The Huy flags are cleared after the dispatch returns, on the header and on
        /// every detail row.
        /// </summary>
        protected void btnF2_Click(object sender, EventArgs e)
        {
            // A missing Huy column or header row leaves isDeleted false.
            bool isDeleted = false;
            try
            {
                isDeleted = CoreCols.GetInt("Huy", entity.drInfo) == 1;
            }
            catch
            {
            }
            // Only Yes lets editing of a deleted voucher continue.
            if (isDeleted && Views.Msg.Question("Phiếu đã bị xoá, bạn có muốn khôi phục ?") != DialogResult.Yes) return;

            // Under approval control, statuses 3 and 97 block editing with a warning.
            if (ThamSoHeThong.CheckXetDuyet(Counter.Code, Counter.MaCounter))
            {
                int approvalStatus = CoreCols.GetInt("ApprovalStatus", entity.drInfo);
                if (approvalStatus == 3)
                {
                    Views.Msg.Warning("Phiếu đang đề nghị duyệt, không được sửa");
                    return;
                }
                if (approvalStatus == 97)
                {
                    Views.Msg.Warning("Phiếu đã được duyệt, không được sửa");
                    return;
                }
            }

            if (PreEdit())
            {
                Entity.TryAcquireEditLock();
                Mode = Status_Form.UpdateForm;
                Entity.DispatchDataLoading(new DataLoadingAction()
                {
                    State = FormEntityState.EditLoading
                });
                if (isDeleted)
                {
                    CoreCols.SetValue("Huy", entity.drInfo, 0);
                }
                // Clearing the detail flags is best-effort; any error is ignored.
                try
                {
                    foreach (DataRow dr in entity.dtItem.Rows)
                        CoreCols.SetValue("Huy", dr, 0);
                }
                catch { }
            }
        }
        /// <summary>
        /// The base version only warns for statuses 3 and 97 under approval control; it deletes
        /// nothing itself.
        /// </summary>
        protected virtual void btnF5_Click(object sender, EventArgs e)
        {
            if (ThamSoHeThong.QLXetDuyet)
            {
                int approvalStatus = CoreCols.GetInt("ApprovalStatus", entity.drInfo);
                if (approvalStatus == 3)
                {
                    Views.Msg.Warning("Phiếu đang đề nghị duyệt, không được xóa");
                } else if (approvalStatus == 97)
                {
                    Views.Msg.Warning("Phiếu đã được duyệt, không được xóa");
                    return;
                }
            }
        }

        /// <summary>
        /// Trace ID used to group the save and reload log scopes.
        /// </summary>
        public string LogTraceId => this.entity?.LogTraceId;

        /// <summary>
        /// Async void event handler: exceptions escaping SaveChungTuAsync are caught here, logged
        /// and shown.
        /// </summary>
        private async void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                using (LogTrace.Begin(this.entity.LogTraceId, "save"))
                {
                    await this.SaveChungTuAsync();
                }
            }
            catch (Exception ex)
            {
                // Failures before SaveChungTuAsync's own try (such as BeforeSave)
                // are logged and reported here.
                NLog.LogManager.GetLogger("FormCT").ErrorException(
                    string.Format("[Save:{0}] Check before save failed: {1}", this.entity?.ID1, ex.Message), ex);
                Views.Msg.Warning("Lưu không thành công: " + ex.Message, null);
            }
        }

        /// <summary>
        /// Checks run first, then the guarded save. It commits grid edits, recalculates totals,
        /// adopts the grid's table as dtItem, rejects an empty grid, confirms an unusual NgayLap
        /// and runs BeforeSave. It then saves through the entity, shows success, reloads, links
        /// references, runs AfterSave, notifies the list and the event bus, and sends mail for new
        /// vouchers. committed tells a failed save from a failed reload.
        /// </summary>
        private async System.Threading.Tasks.Task SaveChungTuAsync()
        {
            // Only one save runs at a time; a click during the awaited save lands here.
            if (saveInProgress)
            {
                log.Warn("[Save:{0}] Ignored overlapping save", Entity.ID1);
                return;
            }

            this.log.Info("[Save:{0}] Before", Entity.ID1);
            var timer = new FormExtensions.StepTimer();
            CheckTimer = timer;
            if (this.g != null) { this.g.BeginSave(); this.g.FinishEditing(true); }
            timer.Mark("finish edit", "Check");
            TinhTongTien();
            timer.Mark("tong tien", "Check");
            // The grid may have been rebound to another table, for example by an import, so the
            // save uses the table the grid shows.
            if (this.g != null)
            {
                var activeDt = this.g.Table;
                if (activeDt != null) dtItem = activeDt;
            }
            // A null dtItem skips this check.
            if (dtItem != null && dtItem.Rows.Count <= 0)
            {
                Views.Msg.Warning("Lưới dữ liệu không được để trống.");
                return;
            }
            if (!ValidateNgayLapBeforeSave())
            {
                log.Info("[Save:{0}] Reject invalid ngayLap", Entity.ID1);
                return;
            }
            timer.Mark("ngay lap", "Check");
            if (!BeforeSave())
            {
                this.log.Info("[Save:{0}] Reject invalid, check: {1}", Entity.ID1, timer.Describe("Check"));
                return;
            }
            // Set only after all checks pass, and reset in finally on every path after this point.
            saveInProgress = true;
            timer.Mark("before save", "Check");
            this.log.Info("[Save:{0}] Start save, check: {1}", Entity.ID1, timer.Describe("Check"));
            Entity.SaveTimer = timer;
            bool saveLogged = false;
            bool committed = false;
            bool wasNew = false;
            try
            {
                this.btnF4?.ShowLoading("Đang lưu...");
                // Captured before the save, so the mail and the event use the mode the voucher had
                // when it was saved.
                wasNew = Entity.IsNewMode;
                timer.Mark("wait form", "UI");
                await Entity.SaveDataAsync(this);
                // From here on the data is stored; later failures concern only the reload.
                committed = true;
                timer.Mark("wait form close", "UI");
                Views.Msg.SaveOk();
                timer.Mark("toast", "UI");
                this.log.Info("[Save:{0}] End save {1}", Entity.ID1, timer);
                saveLogged = true;
                // The reload steps run under a replaced trace scope and a new timer.
                using (LogTrace.Replace(this.entity.LogTraceId, "reload"))
                {
                    var loadTimer = new FormExtensions.StepTimer();
                    Entity.SaveTimer = loadTimer;
                    this.btnF4?.SetLoadingText("Đang tải...");
                    loadTimer.Mark("wait form", "UI");
                    Entity.ShowSaved(this);
                    loadTimer.Mark("wait form close", "UI");
                    // Link references are saved after the reload.
                    AddLinkVoucher();
                    AfterSave();
                    loadTimer.Mark("form after-save", "UI");
                    // Let a list that shows this voucher refresh it.
                    this.ReloadBangKeAction?.Invoke(new BKEditSavedAction { ID1 = entity.ID1 });
                    // Publish the saved-voucher event.
                    Forms.FormEventBus.PublishSaved(this,
                        this.Entity == null ? this.Name : this.Entity.EntityType.ToString(),
                        entity.ID1, null, wasNew);
                    loadTimer.Mark("refresh list", "UI");
                    this.log.Info("[Save:{0}] End reload {1} | UI: {2}", Entity.ID1, loadTimer,
                        loadTimer.Describe("UI"));
                }
                // Mail goes out only for newly created vouchers and runs on a background task.
                if (wasNew && IsSendMail())
                {
                    TalriRo.Utils.Run(() => { SendMail(); });
                }
                return;
            }
            catch (Exception ex)
            {
                log.ErrorException(string.Format("SaveChungTu {0} (committed={1})", ex.Message, committed), ex);
                // After a commit the user is told not to save again, because the voucher already
                // exists.
                if (committed)
                    Views.Msg.Warning("Chứng từ đã được lưu nhưng nạp lại không thành công: " + ex.Message + Environment.NewLine
                        + "Không lưu lại lần nữa; hãy đóng và mở lại chứng từ để xem.", null);
                else
                    Views.Msg.Warning("Lưu không thành công: " + ex.Message, null);
            }
            finally
            {
                saveInProgress = false;
                // The loading state is hidden either way; the argument is true only when nothing
                // was committed.
                this.btnF4?.HideLoading(!committed);
                var current = this.entity;
                if (current != null)
                    current.SaveTimer = null;
                // A failed save logs its timings here when the success path did not.
                if (!saveLogged)
                    this.log.Info("[Save:{0}] End save {1}", current?.ID1, timer);
            }
        }

        /// <summary>
        /// Reads SenEmail from the first counter row; no row means no mail.
        /// </summary>
        private bool IsSendMail()
        {
            DataTable dt = DbFuncs.GetDataCounter(Counter.MaCounter);
            if (!(dt.Rows.Count > 0))
            {
                return false;
            }
            DataRow drow = dt.Rows[0];
            return CoreCols.GetBool("SenEmail", drow);
        }

        /// <summary>
        /// Both hooks are null until Subscribe runs and are cleared in OnDispose.
        /// </summary>
        public Action<BKEditSavedAction> ReloadBangKeAction { get; set; }
        public System.Func<BangKeNavContext, BangKeNavContext> BangKeNavAction { get; set; }

        /// <summary>
        /// Ties this voucher to the list it was opened from: a save marks the list stale, and
        /// next/previous walk the list's rows.
        /// </summary>
        public void Subscribe(SydaraFormBangKe fbk)
        {
            // Points the two list hooks at the list form's handlers.
            ReloadBangKeAction = fbk.OnItemSaved;
            BangKeNavAction = fbk.OnNavContext;
        }

        /// <summary>
        /// Builds the mail body from the counter's EmailBody, replacing each {Column} placeholder
        /// with the header row's value formatted by column type: doubles with "0,00", dates as
        /// dd/MM/yyyy, bools and strings as text, and any other type as empty. The subject combines
        /// the menu title and ID2. Nothing is sent without a counter row, and errors are logged.
        /// </summary>
        private void SendMail()
        {
            DataTable dt = DbFuncs.GetDataCounter(Counter.MaCounter);
            if (!(dt.Rows.Count > 0)) return;
            DataRow drow = dt.Rows[0];
            try
            {
                // The template is padded with a space at each end.
                string body = " " + CoreCols.GetString("EmailBody", drow) + " ";
                foreach (DataColumn col in this.entity.dtInfo.Columns)
                {
                    string fieldName = col.ColumnName;
                    string newValue = "{" + col.ColumnName + "}";
                    if (body.Contains(newValue))
                    {
                        string value = "";
                        if (col.DataType == typeof(double))
                        {
                            value = CoreCols.GetDouble(fieldName, this.entity.drInfo).ToString("0,00");
                        } else if (col.DataType == typeof(string))
                        {
                            value = CoreCols.GetString(fieldName, this.entity.drInfo);
                        } else if (col.DataType == typeof(bool))
                        {
                            value = CoreCols.GetBool(fieldName, this.entity.drInfo).ToString();
                        } else if (col.DataType == typeof(DateTime))
                        {
                            value = CoreCols.GetDateTime(fieldName, this.entity.drInfo).ToString("dd/MM/yyyy");
                        }
                        body = body.Replace(newValue, value);
                    }
                }
                TalriRo.Mailer.sendmail_smtpGmail("xác nhận " + I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? Name : MenuName) + ", số : " + Entity.ID2 + " ", body, CoreCols.GetString("EmailTo", drow) ?? "", CoreCols.GetString("EmailCC", drow) ?? "");
            } catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Saves references only when the entity has any.
        /// </summary>
        private void AddLinkVoucher()
        {
            if (Entity.IDRefs.Count > 0)
            {
                Entity.SaveRef();
            }
        }
        
        protected virtual void btnF7_Click(object sender, EventArgs e)
        {
            this.ShowImport();
        }
        /// <summary>
        /// Opens the import stepper on the header table and GetTableForImport. When it finishes,
        /// mapped header columns are copied from the first imported master row into the first
        /// dtInfo row and the grid is rebound to the imported detail. Each row is then re-evaluated
        /// for its variant column, and AfterPasteDataExcel fills product fields and totals.
        /// </summary>
        protected virtual void ShowImport()
        {
            DorvoTixStepper frm = new DorvoTixStepper(dtInfo, GetTableForImport());
            frm.FormName = this.Name;
            frm.TargetGrid = g;
            frm.OnDone = (DataTable master, DataTable detail) =>
            {
                try
                {
                    g.Redraw = false;
                    // Header values are copied only when both tables have a row, and only for
                    // columns that dtInfo has.
                    if (master != null && master.Rows.Count > 0 && dtInfo != null && dtInfo.Rows.Count > 0)
                    {
                        foreach (string col in frm.MasterMappedColumns)
                        {
                            if (dtInfo.Columns.Contains(col)) dtInfo.Rows[0][col] = master.Rows[0][col];
                        }
                    }
                    g.DataSource = detail;
                }
                finally
                {
                    // Redraw and formatting are restored even when copying or binding throws.
                    g.Redraw = true;
                    g.SetFormatGrid("", 0);
                }
                if (g != null && g.Rows != null)
                {
                    // The import maps the spreadsheet variant into the grid's
                    // bound variant column.
                    string variantCol = frm.VariantColumnName ?? "MaBienThe";
                    // Starts at Rows.Fixed to skip header rows; a failing row is skipped so the
                    // remaining rows are still evaluated.
                    for (int i = g.Rows.Fixed; i < g.Rows.Count; i++)
                    {
                        try { g.EvalAll(g.Rows[i], variantCol); } catch { }
                    }
                }
                // The callback returns true once it reaches the end.
                AfterPasteDataExcel();
                return true;
            };
            ShowImport(frm);
        }

        #endregion
        #region Nhập xuất
        /// <summary>
        /// Detail table handed to the import stepper; defaults to the entity's items.
        /// </summary>
        protected virtual DataTable GetTableForImport()
        {
            return entity.dtItem;
        }
        /// <summary>
        /// Null when no template factory is registered.
        /// </summary>
        protected virtual ImportExport.ImportEntityTemplate GetImportTemplate()
        {
            return FormExtensions.FormChungTuEntity.NewImportTemplate?.Invoke(entity);
        }
        /// <summary>
        /// Shows the import window modeless.
        /// </summary>
        protected void ShowImport(Form frm)
        {
            frm.Show();
        }
        /// <summary>
        /// The default export uses the header table.
        /// </summary>
        protected virtual void btnF8_Click(object sender, EventArgs e)
        {
            ShowExport(dtInfo);
        }
        /// <summary>
        /// Each call builds a new menu and shows it under btnF8.
        /// </summary>
        protected void ShowExportMenu(List<ButtonEvent> actions)
        {
            var ctm = RegisterPrintMenuItem(actions);
            UIForms.ShowContextMenu(btnF8, ctm);
        }
        protected void ShowExport(DataTable dt)
        {
            Reports.ReportProcessor.DoExportVoucher(this, components, g, btnF8, dt, "");
        }
        protected void ShowExport(DataTable dt, string fileName)
        {
            Reports.ReportProcessor.DoExportVoucher(this, components, g, btnF8, dt, fileName);
        }
        /// <summary>
        /// Printing does nothing by default; ShowInAnMenu lets overrides show a print menu under
        /// btnF9.
        /// </summary>
        protected virtual void btnF9_Click(object sender, EventArgs e)
        {
        }
        protected void ShowInAnMenu(List<ButtonEvent> actions)
        {
            var ctm = RegisterPrintMenuItem(actions);
            UIForms.ShowContextMenu(btnF9, ctm);
        }
        #endregion
        /// <summary>
        /// Under Mono a Form validates every child control when it closes,
        /// where .NET validates only the active one (Validate(true)); a read-only date editor, whose
        /// picker cancels Validating, kept a saved voucher from closing.
        /// </summary>
        public override bool ValidateChildren() => Type.GetType("Mono.Runtime") != null ? Validate(true) : base.ValidateChildren();

        /// <summary>
        /// Only a visible grid with rows in edit mode triggers the close question. Any answer other
        /// than No releases the lock and lets the form close, while No cancels the close. In every
        /// other case the lock is released.
        /// </summary>
        private void SydaraFormChungTu_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.g != null && this.g.Visible && this.entity != null && this.entity.IsEditMode)
            {
                var dt = this.g.Table;
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (Views.Msg.QuestionClose() != DialogResult.No)
                    {
                        entity?.ReleaseEditLock();
                        return;
                    }
                    // A disposed form is not held open.
                    if (!this.IsDisposed)
                        e.Cancel = true;
                    return;
                }
            }
            entity?.ReleaseEditLock();
        }

        /// <summary>
        /// Detaches the pending Idle handler so a disposed form is never focused, drops the caches
        /// and callbacks, and disposes the entity; errors are logged. After this, Entity returns
        /// null.
        /// </summary>
        protected virtual void OnDispose()
        {
            try
            {
                Application.Idle -= FocusNewModeControlOnIdle;
                this.autoFocusControl = null;
                this.permissionSettings = null;
                this.entity?.Dispose(); this.entity = null;
                if (this.dicPnlMoreButtons != null)
                {
                    this.dicPnlMoreButtons.Clear(); this.dicPnlMoreButtons = null;
                }
                this.ReloadBangKeAction = null;
                this.BangKeNavAction = null;
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }
        /// <summary>
        /// These forward to the entity, so mode and IDs have a single source.
        /// </summary>
        public virtual bool IsCopy { get => Entity.IsCopy; set => Entity.IsCopy = value; }
        public bool IsNewForm { get => Entity.IsNewMode; }
        public string lg { get { return CurrentUser.Language; } }
        public string GridName => this.Name + "." + this.g.Name;
        /// <summary>
        /// Setting strID1 changes the entity's ID1 directly; NavigateToRow does this before
        /// reloading.
        /// </summary>
        public string strID1 { get => Entity.ID1; set => Entity.ID1 = value; }
        protected Status_Form Mode
        {
            get => Entity.Mode;
            set
            {
                Entity.Mode = value;
            }
        }
        /// <summary>
        /// Centers the loading label and sizes the grid to the info tab, less 2 px in width and 32
        /// px in height. Example: a 1226x377 page gives a 1224x345 grid.
        /// </summary>
        private void SydaraFormChungTu_SizeChanged(object sender, EventArgs e)
        {
            lblLoading.Location = new Point(
          this.Width / 2 - lblLoading.Width / 2,
          this.Height / 2 - lblLoading.Height / 2);
            this.g.Size = new Size(this.tabPageInfo.Width - 2, this.tabPageInfo.Height - 32);
        }
        /// <summary>
        /// Column named in the delete confirmation; an empty value selects one of the common key
        /// columns.
        /// </summary>
        protected virtual string DeleteRowKeyColumn => "";

        /// <summary>
        /// Also the target of the grid's delete-row action wired in the constructor.
        /// </summary>
        protected virtual void btnDeleteRow_Click(object sender, EventArgs e)
        {
            PerformDeleteRow();
        }

        /// <summary>
        /// A row of 0 or below means no data row, so nothing happens. A multi-row selection is
        /// deleted after one confirmation. A single row is removed without asking when its key cell
        /// is empty, otherwise after a confirmation naming the key value. Totals are recalculated
        /// after each deletion.
        /// </summary>
        protected void PerformDeleteRow()
        {
            if (g.Row <= 0) return;

            // Only a selection spanning more than one row counts here; a single row takes the
            // key-column route.
            bool hasSelection = g.Selection.IsValid && g.Selection.BottomRow > g.Selection.TopRow;
            if (hasSelection)
            {
                if (Views.Msg.Question("Bạn có chắc muốn xóa các dòng đang chọn?") == DialogResult.Yes)
                {
                    g.DeleteSelectedRows();
                    TinhTongTien();
                }
                return;
            }

            // Choice order: the override, then MaBienThe, MaHang, MaPhi and MaHD2, then the first
            // visible non-fixed column.
            string key = DeleteRowKeyColumn;
            if (string.IsNullOrEmpty(key))
            {
                // Fall back to the usual key columns, then to the first visible column.
                if (g.Cols.Contains("MaBienThe")) key = "MaBienThe";
                else if (g.Cols.Contains("MaHang")) key = "MaHang";
                else if (g.Cols.Contains("MaPhi")) key = "MaPhi";
                else if (g.Cols.Contains("MaHD2")) key = "MaHD2";
                else
                {
                    for (int i = g.Cols.Fixed; i < g.Cols.Count; i++)
                        if (g.Cols[i].Visible) { key = g.Cols[i].Name; break; }
                }
            }
            var ma = "";
            if (!string.IsNullOrEmpty(key) && g.Cols.Contains(key))
            {
                ma = Convert.ToString(g[g.Row, key]);
            }
            // An empty key value treats the row as blank and removes it without asking.
            if (string.IsNullOrEmpty(ma))
            {
                g.Rows.Remove(g.Row);
                TinhTongTien();
                return;
            }
            if (Views.Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + ma + "]") == DialogResult.Yes)
            {
                g.Rows.Remove(g.Row);
                TinhTongTien();
            }
        }

        private void btnPrevRow_Click(object sender, EventArgs e)
        {
            NavigateToRow(false);
        }

        private void btnNextRow_Click(object sender, EventArgs e)
        {
            NavigateToRow(true);
        }

        private BangKeNavContext navContext = null;
        /// <summary>
        /// Moves to the previous or next voucher of the linked list, only in view mode. The context
        /// starts from the current IDs and is kept between calls. A changed index with an ID1
        /// reloads this form read-only on that voucher; anything else shows an info message. A null
        /// result is stored, so the next call starts over from the current IDs.
        /// </summary>
        private void NavigateToRow(bool forward)
        {
            if (BangKeNavAction == null) return;
            if (!Entity.IsViewMode) return;
            if (this.navContext == null)
            {
                this.navContext = new BangKeNavContext() { ID1 = this.entity.ID1, ID2 = this.entity.ID2 };
            }
            this.navContext.MoveNext = forward;
            // The index before the call shows whether the list actually moved.
            int prevIndex = this.navContext.Index;
            navContext = BangKeNavAction(this.navContext);
            if (navContext != null && navContext.Index != prevIndex && !string.IsNullOrEmpty(navContext.ID1))
            {
                // The lock is released before switching vouchers.
                Entity.ReleaseEditLock();
                strID1 = navContext.ID1;
                Mode = Status_Form.ReadOnlyForm;
                Entity.DispatchDataLoading(new DataLoadingAction()
                {
                    State = FormEntityState.ReadOnlyLoading
                });
                if (!string.IsNullOrEmpty(strID1))
                {
                    this.Text = navContext.ID2;
                }
            }
            else
            {
                string direction = forward ? "sau" : "trước";
                Views.Msg.Info("Không có chứng từ " + direction + " tiếp theo.");
            }
        }

        /// <summary>
        /// Lock-lost callback. It marshals to the UI thread with BeginInvoke, ignores hidden or
        /// disposed forms, and warns only while editing, naming the other user when known.
        /// </summary>
        private void OnEditLockTimeout(string otherUser)
        {
            if (this.InvokeRequired) { this.BeginInvoke((MethodInvoker)(() => this.OnEditLockTimeout(otherUser))); return; }
            if (this.IsDisposed || !this.Visible) return;
            if (!this.Entity.IsEditMode) return; // đã ở edit: hết lock là cảnh báo nhưng vẫn cho lưu
            string who = string.IsNullOrEmpty(otherUser) ? "người dùng khác" : ("người dùng '" + otherUser + "'");
            Views.Msg.Warning(string.Format("Trong thời gian bạn không thao tác (quá {0} phút), chứng từ này đã được {1} mở sửa.\nLưu ý: Dữ liệu của bạn vẫn có thể lưu nhưng có thể ghi đè các thay đổi của người dùng này.",
                15, who));
        }
        #region component
        /// <summary>
        /// Container for designer components such as the tooltip and the menus; disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Detail grid shared with the template menu, plugin contexts, the import stepper and
        /// exports.
        /// </summary>
        public AdaGrid g;
        
        /// <summary>
        /// Explicit member, so IChungTuForm callers see the control's disposal state.
        /// </summary>
        bool IChungTuForm.IsDisposed => this.IsDisposed;

        #endregion
        #region Designer
        /// <summary>
        /// Builds the designer control tree. The order of the form's Controls.Add calls sets the
        /// initial z-order, which ApplyHeaderZOrder later rearranges. ctmMenuMore lists save-as,
        /// attachment and import before tlsDeleteSeparator and delete after it, the layout the
        /// Opening handler's separator check works on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraFormChungTu));
            this.pnTop = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.btnESC = new FontAwesome.Sharp.SecondaryButton();
            this.btnRefresh = new FontAwesome.Sharp.NormalButton();
            this.btnF9 = new FontAwesome.Sharp.NormalButton();
            this.btnF4 = new FontAwesome.Sharp.NormalButton();
            this.btnF5 = new FontAwesome.Sharp.IconMenuItem();
            this.btnF2 = new FontAwesome.Sharp.NormalButton();
            this.btnF3 = new FontAwesome.Sharp.NormalButton();
            this.btnF7 = new FontAwesome.Sharp.IconMenuItem();
            this.btnF8 = new FontAwesome.Sharp.NormalButton();
            this.btnNextRow = new FontAwesome.Sharp.NormalButton();
            this.btnPrevRow = new FontAwesome.Sharp.NormalButton();
            this.lblLineHeader = new System.Windows.Forms.Label();
            this.ctmMenuMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsSaveAs = new FontAwesome.Sharp.IconMenuItem();
            this.tlsAttachment = new FontAwesome.Sharp.IconMenuItem();
            this.tlsDeleteSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tabFormInfo = new PrineVo.Controls.FlatTabControl();
            this.tabPageInfo = new MetroFramework.Controls.MetroTabPage();
            this.g = new AdaGrid();
            this.lblLoading = new System.Windows.Forms.Label();
            this.tabPageMore = new MetroFramework.Controls.MetroTabPage();
            this.flpBottomLeft = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.flpBottomRight = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lbllinebottom = new System.Windows.Forms.Label();
            this.pnMore = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.pnlBtnMore = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.btnDeleteRow = new FontAwesome.Sharp.IconButton();
            this.btnMoRong = new FontAwesome.Sharp.IconButton();
            this.btnSearch = new FontAwesome.Sharp.IconButton();
            this.ctmFrmTemplate = new FlatSettingMenuStrip(this.components);
            this.flpTopLeft = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.flpTopRight = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.pnTop.SuspendLayout();
            this.ctmMenuMore.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.tabPageMore.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlBtnMore.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnTop
            // 
            this.pnTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnTop.BackColor = System.Drawing.Color.White;
            this.pnTop.Controls.Add(this.btnESC);
            this.pnTop.Controls.Add(this.btnRefresh);
            this.pnTop.Controls.Add(this.btnMoRong);
            this.pnTop.Controls.Add(this.btnF8);
            this.pnTop.Controls.Add(this.btnF9);
            this.pnTop.Controls.Add(this.btnF4);
            this.pnTop.Controls.Add(this.btnF2);
            this.pnTop.Controls.Add(this.btnF3);
            this.pnTop.Controls.Add(this.btnNextRow);
            this.pnTop.Controls.Add(this.btnPrevRow);
            this.pnTop.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnTop.Location = new System.Drawing.Point(16, 1);
            this.pnTop.Margin = new System.Windows.Forms.Padding(1, 2, 1, 1);
            this.pnTop.Name = "pnTop";
            this.pnTop.Padding = new System.Windows.Forms.Padding(1, 4, 1, 1);
            this.pnTop.Size = new System.Drawing.Size(1220, 48);
            this.pnTop.TabIndex = 2;
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnESC.Location = new System.Drawing.Point(1128, 7);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1);
            this.btnESC.Size = new System.Drawing.Size(87, 34);
            this.btnESC.TabIndex = 1520;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseThemeColor = true;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.BackColor = System.Drawing.Color.White;
            this.btnRefresh.BorderRadius = 5;
            this.btnRefresh.BorderSize = 1;
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRefresh.ForeColor = System.Drawing.Color.Gray;
            this.btnRefresh.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            this.btnRefresh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnRefresh.IconSize = 22;
            this.btnRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefresh.Kind = FontAwesome.Sharp.ButtonKind.BtnRefresh;
            this.btnRefresh.Location = new System.Drawing.Point(1016, 7);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Padding = new System.Windows.Forms.Padding(1);
            this.btnRefresh.Size = new System.Drawing.Size(106, 34);
            this.btnRefresh.TabIndex = 1516;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRefresh.UseThemeColor = true;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnF9
            // 
            this.btnF9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF9.BackColor = System.Drawing.Color.White;
            this.btnF9.BorderRadius = 5;
            this.btnF9.BorderSize = 1;
            this.btnF9.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF9.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF9.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF9.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnF9.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF9.IconSize = 22;
            this.btnF9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF9.Kind = FontAwesome.Sharp.ButtonKind.BtnF9;
            this.btnF9.Location = new System.Drawing.Point(904, 7);
            this.btnF9.Name = "btnF9";
            this.btnF9.Padding = new System.Windows.Forms.Padding(1);
            this.btnF9.Size = new System.Drawing.Size(106, 34);
            this.btnF9.TabIndex = 1522;
            this.btnF9.Text = "In ấn(F9)";
            this.btnF9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF9.UseThemeColor = true;
            this.btnF9.UseVisualStyleBackColor = false;
            this.btnF9.Click += new System.EventHandler(this.btnF9_Click);
            // 
            // btnF4
            // 
            this.btnF4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF4.BackColor = System.Drawing.Color.White;
            this.btnF4.BorderRadius = 5;
            this.btnF4.BorderSize = 1;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF4.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF4.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 22;
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF4.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnF4.Location = new System.Drawing.Point(800, 7);
            this.btnF4.Name = "btnF4";
            this.btnF4.Padding = new System.Windows.Forms.Padding(1);
            this.btnF4.Size = new System.Drawing.Size(98, 34);
            this.btnF4.TabIndex = 1516;
            this.btnF4.Text = "Lưu(F4)";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF4.UseThemeColor = true;
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnF5
            // 
            this.btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashAlt;
            this.btnF5.IconColor = System.Drawing.Color.Firebrick;
            this.btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF5.IconSize = 32;
            this.btnF5.Name = "btnF5";
            this.btnF5.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.btnF5.Size = new System.Drawing.Size(218, 38);
            this.btnF5.Text = "Xóa chứng từ";
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // btnF2
            // 
            this.btnF2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF2.BackColor = System.Drawing.Color.White;
            this.btnF2.BorderRadius = 5;
            this.btnF2.BorderSize = 1;
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF2.IconChar = FontAwesome.Sharp.IconChar.Edit;
            this.btnF2.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF2.IconSize = 22;
            this.btnF2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF2.Kind = FontAwesome.Sharp.ButtonKind.BtnF2;
            this.btnF2.Location = new System.Drawing.Point(576, 7);
            this.btnF2.Name = "btnF2";
            this.btnF2.Padding = new System.Windows.Forms.Padding(1);
            this.btnF2.Size = new System.Drawing.Size(110, 34);
            this.btnF2.TabIndex = 1518;
            this.btnF2.Text = "Sửa(F2)";
            this.btnF2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF2.UseThemeColor = true;
            this.btnF2.UseVisualStyleBackColor = false;
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            // 
            // btnF3
            // 
            this.btnF3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF3.BackColor = System.Drawing.Color.White;
            this.btnF3.BorderRadius = 5;
            this.btnF3.BorderSize = 1;
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF3.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF3.IconChar = FontAwesome.Sharp.IconChar.Add;
            this.btnF3.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF3.IconSize = 22;
            this.btnF3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF3.Kind = FontAwesome.Sharp.ButtonKind.BtnF3;
            this.btnF3.Location = new System.Drawing.Point(455, 7);
            this.btnF3.Name = "btnF3";
            this.btnF3.Padding = new System.Windows.Forms.Padding(1);
            this.btnF3.Size = new System.Drawing.Size(115, 34);
            this.btnF3.TabIndex = 1519;
            this.btnF3.Text = "Thêm(F3)";
            this.btnF3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF3.UseThemeColor = true;
            this.btnF3.UseVisualStyleBackColor = false;
            this.btnF3.Click += new System.EventHandler(this.btnF3_Click);
            // 
            // btnF7
            // 
            this.btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnF7.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF7.IconSize = 32;
            this.btnF7.Name = "btnF7";
            this.btnF7.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.btnF7.Size = new System.Drawing.Size(218, 38);
            this.btnF7.Text = "Import (F7)";
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // btnF8
            // 
            this.btnF8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF8.BackColor = System.Drawing.Color.White;
            this.btnF8.BorderRadius = 5;
            this.btnF8.BorderSize = 1;
            this.btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF8.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Kind = FontAwesome.Sharp.ButtonKind.BtnF8;
            this.btnF8.Location = new System.Drawing.Point(190, 7);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1);
            this.btnF8.Size = new System.Drawing.Size(133, 34);
            this.btnF8.TabIndex = 1519;
            this.btnF8.Text = "Export(F8)";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseThemeColor = true;
            this.btnF8.UseVisualStyleBackColor = false;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // btnNextRow
            // 
            this.btnNextRow.BackColor = System.Drawing.Color.White;
            this.btnNextRow.BorderRadius = 5;
            this.btnNextRow.BorderSize = 1;
            this.btnNextRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnNextRow.FlatAppearance.BorderSize = 0;
            this.btnNextRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextRow.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNextRow.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnNextRow.IconChar = FontAwesome.Sharp.IconChar.ChevronRight;
            this.btnNextRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnNextRow.IconSize = 22;
            this.btnNextRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNextRow.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnNextRow.Location = new System.Drawing.Point(141, 7);
            this.btnNextRow.Name = "btnNextRow";
            this.btnNextRow.Padding = new System.Windows.Forms.Padding(1);
            this.btnNextRow.Size = new System.Drawing.Size(43, 34);
            this.btnNextRow.TabIndex = 1524;
            this.btnNextRow.Tag = "n";
            this.btnNextRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNextRow.UseThemeColor = true;
            this.btnNextRow.UseVisualStyleBackColor = false;
            this.btnNextRow.Click += new System.EventHandler(this.btnNextRow_Click);
            // 
            // btnPrevRow
            // 
            this.btnPrevRow.BackColor = System.Drawing.Color.White;
            this.btnPrevRow.BorderRadius = 5;
            this.btnPrevRow.BorderSize = 1;
            this.btnPrevRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnPrevRow.FlatAppearance.BorderSize = 0;
            this.btnPrevRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrevRow.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrevRow.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnPrevRow.IconChar = FontAwesome.Sharp.IconChar.ChevronLeft;
            this.btnPrevRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnPrevRow.IconSize = 22;
            this.btnPrevRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrevRow.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnPrevRow.Location = new System.Drawing.Point(95, 7);
            this.btnPrevRow.Name = "btnPrevRow";
            this.btnPrevRow.Padding = new System.Windows.Forms.Padding(1);
            this.btnPrevRow.Size = new System.Drawing.Size(40, 34);
            this.btnPrevRow.TabIndex = 1523;
            this.btnPrevRow.Tag = "n";
            this.btnPrevRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrevRow.UseThemeColor = true;
            this.btnPrevRow.UseVisualStyleBackColor = false;
            this.btnPrevRow.Click += new System.EventHandler(this.btnPrevRow_Click);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLineHeader.BackColor = System.Drawing.Color.LightBlue;
            this.lblLineHeader.Location = new System.Drawing.Point(-4, 50);
            this.lblLineHeader.Name = "lblLineHeader";
            this.lblLineHeader.Size = new System.Drawing.Size(2243, 1);
            this.lblLineHeader.TabIndex = 1111;
            this.lblLineHeader.Tag = "N";
            // 
            // ctmMenuMore
            // 
            this.ctmMenuMore.BackColor = System.Drawing.Color.White;
            this.ctmMenuMore.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.ctmMenuMore.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmMenuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsSaveAs,
            this.tlsAttachment,
            this.btnF7,
            this.tlsDeleteSeparator,
            this.btnF5});
            this.ctmMenuMore.Name = "ctmMenuBottom";
            this.ctmMenuMore.Size = new System.Drawing.Size(219, 80);
            // 
            // tlsSaveAs
            // 
            this.tlsSaveAs.IconChar = FontAwesome.Sharp.IconChar.Copy;
            this.tlsSaveAs.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsSaveAs.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsSaveAs.IconSize = 32;
            this.tlsSaveAs.Name = "tlsSaveAs";
            this.tlsSaveAs.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tlsSaveAs.Size = new System.Drawing.Size(218, 38);
            this.tlsSaveAs.Text = "Sao chép chứng từ";
            // 
            // tlsAttachment
            // 
            this.tlsAttachment.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.tlsAttachment.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsAttachment.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsAttachment.IconSize = 32;
            this.tlsAttachment.Name = "tlsAttachment";
            this.tlsAttachment.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tlsAttachment.Size = new System.Drawing.Size(218, 38);
            this.tlsAttachment.Text = "Đính kèm file";
            this.tlsAttachment.Click += new System.EventHandler(this.tlsAttachment_Click);
            this.tlsDeleteSeparator.Name = "tlsDeleteSeparator";
            this.tlsDeleteSeparator.Size = new System.Drawing.Size(215, 6);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabFormInfo.Controls.Add(this.tabPageInfo);
            this.tabFormInfo.Controls.Add(this.tabPageMore);
            this.tabFormInfo.Location = new System.Drawing.Point(2, 208);
            this.tabFormInfo.Name = "tabFormInfo";
            this.tabFormInfo.SelectedIndex = 0;
            this.tabFormInfo.Size = new System.Drawing.Size(1234, 419);
            this.tabFormInfo.TabIndex = 83;
            this.tabFormInfo.UseSelectable = true;
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.BackColor = System.Drawing.Color.White;
            this.tabPageInfo.Controls.Add(this.g);
            this.tabPageInfo.Controls.Add(this.lblLoading);
            this.tabPageInfo.Font = new System.Drawing.Font("Arial", 9F);
            this.tabPageInfo.HorizontalScrollbarBarColor = true;
            this.tabPageInfo.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPageInfo.HorizontalScrollbarSize = 10;
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.Size = new System.Drawing.Size(1226, 377);
            this.tabPageInfo.TabIndex = 0;
            this.tabPageInfo.Text = "Lưới dữ liệu     ";
            this.tabPageInfo.VerticalScrollbarBarColor = true;
            this.tabPageInfo.VerticalScrollbarHighlightOnWheel = false;
            this.tabPageInfo.VerticalScrollbarSize = 10;
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowFiltering = false;
            this.g.HideFilter = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(10, 27);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Never;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.g.Size = new System.Drawing.Size(1201, 350);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1517;
            // 
            // lblLoading
            // 
            this.lblLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoading.BackColor = System.Drawing.Color.White;
            this.lblLoading.Image = global::PrineVo.Properties.Resources.loading;
            this.lblLoading.Location = new System.Drawing.Point(535, 49);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(101, 94);
            this.lblLoading.TabIndex = 1516;
            this.lblLoading.Tag = "n";
            this.lblLoading.Visible = false;
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.flpBottomLeft);
            this.tabPageMore.Controls.Add(this.flpBottomRight);
            this.tabPageMore.Font = new System.Drawing.Font("Arial", 9F);
            this.tabPageMore.HorizontalScrollbarBarColor = true;
            this.tabPageMore.HorizontalScrollbarHighlightOnWheel = false;
            this.tabPageMore.HorizontalScrollbarSize = 10;
            this.tabPageMore.Location = new System.Drawing.Point(4, 39);
            this.tabPageMore.Name = "tabPageMore";
            this.tabPageMore.Size = new System.Drawing.Size(1226, 376);
            this.tabPageMore.TabIndex = 0;
            this.tabPageMore.Text = "Thông tin thêm ";
            this.tabPageMore.VerticalScrollbarBarColor = true;
            this.tabPageMore.VerticalScrollbarHighlightOnWheel = false;
            this.tabPageMore.VerticalScrollbarSize = 10;
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flpBottomLeft.BackColor = System.Drawing.Color.White;
            this.flpBottomLeft.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.flpBottomLeft.Location = new System.Drawing.Point(3, 3);
            this.flpBottomLeft.Name = "flpBottomLeft";
            this.flpBottomLeft.Size = new System.Drawing.Size(833, 368);
            this.flpBottomLeft.TabIndex = 1;
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flpBottomRight.BackColor = System.Drawing.Color.White;
            this.flpBottomRight.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.flpBottomRight.Location = new System.Drawing.Point(842, 5);
            this.flpBottomRight.Name = "flpBottomRight";
            this.flpBottomRight.Size = new System.Drawing.Size(378, 366);
            this.flpBottomRight.TabIndex = 2;
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottom.Controls.Add(this.lbllinebottom);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(10, 628);
            this.pnlBottom.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Padding = new System.Windows.Forms.Padding(2);
            this.pnlBottom.Size = new System.Drawing.Size(1220, 35);
            this.pnlBottom.TabIndex = 80;
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.lbllinebottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbllinebottom.Location = new System.Drawing.Point(2, 2);
            this.lbllinebottom.Name = "lbllinebottom";
            this.lbllinebottom.Size = new System.Drawing.Size(1216, 1);
            this.lbllinebottom.TabIndex = 16;
            this.lbllinebottom.Tag = "N";
            // 
            // pnMore
            // 
            this.pnMore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnMore.BackColor = System.Drawing.Color.White;
            this.pnMore.Location = new System.Drawing.Point(251, 206);
            this.pnMore.Margin = new System.Windows.Forms.Padding(0);
            this.pnMore.Name = "pnMore";
            this.pnMore.Padding = new System.Windows.Forms.Padding(2);
            this.pnMore.Size = new System.Drawing.Size(743, 31);
            this.pnMore.TabIndex = 81;
            // 
            // pnlBtnMore
            // 
            this.pnlBtnMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBtnMore.Controls.Add(this.btnDeleteRow);
            this.pnlBtnMore.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnlBtnMore.Location = new System.Drawing.Point(1036, 207);
            this.pnlBtnMore.Margin = new System.Windows.Forms.Padding(1);
            this.pnlBtnMore.Name = "pnlBtnMore";
            this.pnlBtnMore.Padding = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.pnlBtnMore.Size = new System.Drawing.Size(189, 31);
            this.pnlBtnMore.TabIndex = 1522;
            // 
            // btnDeleteRow
            // 
            this.btnDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteRow.BackColor = System.Drawing.Color.White;
            this.btnDeleteRow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(78, 91, 199);
            this.btnDeleteRow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(73, 85, 186);
            this.btnDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteRow.ForeColor = System.Drawing.Color.Gray;
            this.btnDeleteRow.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnDeleteRow.IconColor = System.Drawing.Color.White;
            this.btnDeleteRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDeleteRow.IconSize = 16;
            this.btnDeleteRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDeleteRow.Location = new System.Drawing.Point(102, 1);
            this.btnDeleteRow.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnDeleteRow.Name = "btnDeleteRow";
            this.btnDeleteRow.Size = new System.Drawing.Size(84, 28);
            this.btnDeleteRow.TabIndex = 1511;
            this.btnDeleteRow.Text = "Xóa dòng";
            this.btnDeleteRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDeleteRow.UseVisualStyleBackColor = true;
            this.btnDeleteRow.Click += new System.EventHandler(this.btnDeleteRow_Click);
            // 
            // btnMoRong
            // 
            this.btnMoRong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoRong.ContextMenuStrip = this.ctmMenuMore;
            this.btnMoRong.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMoRong.ForeColor = System.Drawing.Color.Gray;
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.Ellipsis;
            this.btnMoRong.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnMoRong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoRong.IconSize = 22;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoRong.Location = new System.Drawing.Point(796, 7);
            this.btnMoRong.Margin = new System.Windows.Forms.Padding(3);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Size = new System.Drawing.Size(102, 34);
            this.btnMoRong.TabIndex = 1521;
            this.btnMoRong.Text = "Khác";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseVisualStyleBackColor = true;
            this.btnMoRong.Click += new System.EventHandler(this.btnMoRong_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSearch.ForeColor = System.Drawing.Color.Gray;
            this.btnSearch.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            this.btnSearch.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnSearch.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSearch.IconSize = 22;
            this.btnSearch.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnSearch.Location = new System.Drawing.Point(186, 4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnSearch.Size = new System.Drawing.Size(101, 34);
            this.btnSearch.TabIndex = 1520;
            this.btnSearch.Text = "Tìm C.Từ";
            this.btnSearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSearch.UseVisualStyleBackColor = true;
            // 
            // ctmFrmTemplate
            // 
            this.ctmFrmTemplate.BackColor = System.Drawing.Color.White;
            this.ctmFrmTemplate.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctmFrmTemplate.HasTlsGenExcel = false;
            this.ctmFrmTemplate.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmFrmTemplate.Name = "ctmFrmTemplate";
            this.ctmFrmTemplate.OnAudit = null;
            this.ctmFrmTemplate.Size = new System.Drawing.Size(221, 270);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flpTopLeft.BackColor = System.Drawing.Color.White;
            this.flpTopLeft.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flpTopLeft.Location = new System.Drawing.Point(9, 56);
            this.flpTopLeft.Name = "flpTopLeft";
            this.flpTopLeft.Size = new System.Drawing.Size(864, 148);
            this.flpTopLeft.TabIndex = 1;
            // 
            // flpTopRight
            // 
            this.flpTopRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flpTopRight.BackColor = System.Drawing.Color.White;
            this.flpTopRight.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.flpTopRight.Location = new System.Drawing.Point(867, 55);
            this.flpTopRight.Name = "flpTopRight";
            this.flpTopRight.Size = new System.Drawing.Size(358, 150);
            this.flpTopRight.TabIndex = 2;
            // 
            // SydaraFormChungTu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.ContextMenuStrip = this.ctmFrmTemplate;
            this.Controls.Add(this.pnlBtnMore);
            this.Controls.Add(this.pnMore);
            this.Controls.Add(this.pnTop);
            this.Controls.Add(this.lblLineHeader);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.tabFormInfo);
            this.Controls.Add(this.flpTopRight);
            this.Controls.Add(this.flpTopLeft);
            this.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.Icon = global::PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Name = "SydaraFormChungTu";
            this.Padding = new System.Windows.Forms.Padding(10, 55, 10, 10);
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Sydara Chứng từ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SydaraFormChungTu_FormClosing);
            this.Load += new System.EventHandler(this.SydaraFormChungTu_Load);
            this.SizeChanged += new System.EventHandler(this.SydaraFormChungTu_SizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SydaraFormChungTu_KeyDown);
            this.pnTop.ResumeLayout(false);
            this.ctmMenuMore.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.tabPageMore.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBtnMore.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Designer fields; the public panels and tabs are reachable from code outside the form.
        /// </summary>
        protected System.Windows.Forms.Panel pnlBottom;
        public PrineVo.Controls.FlatTabControl tabFormInfo;
        public MetroFramework.Controls.MetroTabPage tabPageInfo;
        public MetroFramework.Controls.MetroTabPage tabPageMore;
        public System.Windows.Forms.ToolTip ToolTip1;
        public System.Windows.Forms.ContextMenuStrip ctmMenuMore;
        public FontAwesome.Sharp.IconMenuItem tlsSaveAs;
        private FontAwesome.Sharp.IconButton btnDeleteRow;
        private FontAwesome.Sharp.IconMenuItem tlsAttachment;
        public System.Windows.Forms.Label lbllinebottom;
        private System.Windows.Forms.Label lblLoading;
        private FontAwesome.Sharp.IconButton btnMoRong;
        protected FontAwesome.Sharp.IconButton btnSearch;

        #endregion
        /// <summary>
        /// Toolbar controls: btnF5 and btnF7 are items in ctmMenuMore, and the other buttons sit on
        /// pnTop.
        /// </summary>
        private FontAwesome.Sharp.SecondaryButton btnESC;
        private FontAwesome.Sharp.NormalButton btnRefresh;
        private FontAwesome.Sharp.NormalButton btnF9;
        private FontAwesome.Sharp.NormalButton btnF4;
        private FontAwesome.Sharp.NormalButton btnF3;
        private FontAwesome.Sharp.NormalButton btnF2;
        private FontAwesome.Sharp.IconMenuItem btnF5;
        private FontAwesome.Sharp.NormalButton btnF8;
        private FontAwesome.Sharp.IconMenuItem btnF7;
        private System.Windows.Forms.ToolStripSeparator tlsDeleteSeparator;
        /// <summary>
        /// Strip that holds btnDeleteRow; Resize keeps it aligned with the tab control's top.
        /// </summary>
        private PrineVo.Controls.CustomFlowLayoutPanel pnlBtnMore;
        protected FlatSettingMenuStrip ctmFrmTemplate;
        public PrineVo.Controls.CustomFlowLayoutPanel pnTop;
        public PrineVo.Controls.CustomFlowLayoutPanel pnMore;
        public PrineVo.Controls.CustomFlowLayoutPanel flpBottomLeft;
        public PrineVo.Controls.CustomFlowLayoutPanel flpBottomRight;
        public PrineVo.Controls.CustomFlowLayoutPanel flpTopLeft;
        public PrineVo.Controls.CustomFlowLayoutPanel flpTopRight;
        protected Label lblLineHeader;
        private FontAwesome.Sharp.NormalButton btnPrevRow;
        private FontAwesome.Sharp.NormalButton btnNextRow;
    }
}
