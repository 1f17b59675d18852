/*
 * A shared base edit dialog for record forms: the constructor builds the toolbar buttons, and Load
 * binds the form to its FormEntity, renders field panels, calls the subclass setup hook and
 * dispatches the first loading state. The entity reports later states back through OnFormState,
 * which runs on the UI thread and calls the virtual NewMode/EditMode/ReadOnlyMode hooks, FireMode
 * and EnableControl in a fixed order. Toolbar clicks and F-keys feed back into the entity: F3 and
 * F2 dispatch loading states, F4 saves through Entity.Save, which calls the subclass Save
 * override. Subclasses customise behaviour only by overriding the empty virtual hooks.
 */
using WelteRex;
using PrineVo.AuditLog;
using PrineVo.Controls;
using PrineVo.Controls.Attachment;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using MetroFramework.Forms;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Subclasses fill in fields and behaviour through the virtual hooks; the base class owns the
    /// button bar, the two field panels and the wiring to Entity.
    /// </summary>
    public class SydaraFormEdit : MetroForm, IFormEdit, IMenuName
    {
        /// <summary>
        /// One logger named "FormEdit" is shared by every edit form; LogError tells entries apart
        /// by putting the form's Name in front.
        /// </summary>
        protected static readonly NLog.Logger log = NLog.LogManager.GetLogger("FormEdit");

        /// <summary>
        /// Entity holds the record data, IDs and mode. A subclass may replace it through the
        /// protected setter, but it must do so before Load, because Load wires callbacks onto
        /// whichever instance is current.
        /// </summary>
        public FormEntity Entity { get; protected set; } = new FormEditEntity();

        protected FontAwesome.Sharp.SecondaryButton btnESC;

        protected FontAwesome.Sharp.NormalButton btnF4;

        protected FontAwesome.Sharp.NormalButton btnF5;

        protected FontAwesome.Sharp.NormalButton btnF2;

        protected FontAwesome.Sharp.NormalButton btnF3;

        protected FontAwesome.Sharp.SecondaryButton btnRefresh;

        /// <summary>
        /// OnReload invokes this after a successful save, passing Entity.ID2 in the ID1 field.
        /// </summary>
        public Action<BKEditSavedAction> ReloadBangKeAction;

        protected Action OnFetchId;
        public System.Windows.Forms.Label lblLineHeader;
        /// <summary>
        /// The constructor sets the menu's Form, and Load sets its OnAudit; both steps need the
        /// menu that InitializeComponent creates.
        /// </summary>
        private FlatSettingMenuStrip ctmSettingActions;
        public CustomFlowLayoutPanel flpTLeft;
        public CustomFlowLayoutPanel flpTRight;

        private System.ComponentModel.IContainer components = null;

        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", Name, ex.Message, ex);
        }

        /// <summary>
        /// When true, Load skips Save/FetchIdAction wiring, Init, Subscribe and the initial loading
        /// dispatch. OnFormState is then never subscribed, so the mode hooks and EnableControl are
        /// not driven by entity states.
        /// </summary>
        public bool DisableEntity { get; set; }
        public string MenuName { get; set; }
        /// <summary>
        /// These properties pass straight through to Entity, so a replaced Entity changes what they
        /// read and write.
        /// </summary>
        public DataTable dtInfo { get => Entity.dtInfo; set => Entity.dtInfo = value; }
        protected virtual EntityTableType EntityType => Entity.EntityType;
        public string strID1 { get => Entity.ID1; set => Entity.ID1 = value; }
        public virtual bool IsCopy { get => Entity.IsCopy; set => Entity.IsCopy = value; }
        public bool IsNewForm => Entity.IsNewMode;
        public string lg { get { return CurrentUser.Language; } }
        protected Status_Form Mode { get => Entity.Mode; set { Entity.Mode = value; }
        }
        /// <summary>
        /// Load hands this to Entity. The base getter has no body, so it returns null unless a
        /// subclass overrides it.
        /// </summary>
        protected virtual Action<WelteRex.DbExecutor> FetchIdAction { get; }

        /// <summary>
        /// InitializeComponent must run first because it creates ctmSettingActions. The buttons are
        /// added after the designer controls, and Shown fires after Load, so ApplyControls sees the
        /// fully rendered form.
        /// </summary>
        public SydaraFormEdit()
        {
            InitializeComponent();
            DoubleBuffered = true;
            // Double buffering with repaint on resize limits flicker when the anchored panels and
            // buttons move.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            ctmSettingActions.Form = this;
            LoadButtons();
            Shown += SydaraFormEdit_Shown;
        }

        /// <summary>
        /// Called only after a successful save; the entity is asked to store references only when
        /// at least one reference ID is queued.
        /// </summary>
        private void AddLinkVoucher()
        {
            if (Entity.IDRefs.Count > 0)
            {
                Entity.SaveRef();
            }
        }

        /// <summary>
        /// Order matters here: entity wiring, then panel rendering, then Setupform, then Register,
        /// and only then the first loading dispatch. The mode hooks therefore run against controls
        /// that already exist.
        /// </summary>
        private void SydaraEditForm_Load(object sender, EventArgs e)
        {
            if(DesignMode) return;

            FlatGlobalLayout.ApplyThemeColorToControl(this);
            // The handle state is read once, so the message sent in finally always pairs with the
            // one sent here, even if a handle is created in between.
            bool handleCreated = IsHandleCreated;
            if (handleCreated)
            {
                // This message is sent with 0 here and with 1 in finally, around the layout work;
                // neither is sent when the form has no handle yet.
                WinApis.SendMessage(Handle, 0x0B, 0, 0);
            }

            // The form and both panels are suspended, then resumed in reverse order in finally, so
            // layout resumes even if entity setup or rendering throws.
            SuspendLayout();
            flpTLeft?.SuspendLayout();
            flpTRight?.SuspendLayout();
            try
            {
                Entity.SetView(this, null);

                // The context-menu audit passes this Entity to AuditLogForm. The F12 path
                // (OnShowAudit) sets Owner instead.
                ctmSettingActions.OnAudit = () =>
                {
                    var frm = new AuditLogForm(Entity.ID1, Entity.EntityType)
                    {
                        Entity = Entity,
                    };
                    TalriRo.MainUI.Show(frm, true);
                };

                if (!DisableEntity)
                {
                    // Entity.Save, called from btnF4_Click, calls back into this form's Save
                    // override with a DbExecutor.
                    Entity.SaveAction = Save;
                    Entity.FetchIdAction = FetchIdAction;

                    // Init runs before Subscribe, so OnFormState only receives states the entity
                    // raises after this point.
                    Entity.Init();
                    Entity.Subscribe(OnFormState);
                }

                // An empty list, which is the base default, skips all field rendering; both panels
                // then stay hidden as the designer left them.
                var panels = GetPanels();
                if (panels.Count > 0)
                {
                    // With no topRight category, the right panel is hidden and the left one is
                    // stretched to the client edge less a 9px margin. Example: client width 783,
                    // flpTLeft.Left 9 → width 783 − 9 − 9 = 765.
                    bool hasTopRight = panels.Contains(FieldCategory.topRight);
                    if (!hasTopRight)
                    {
                        if (flpTRight != null) flpTRight.Visible = false;
                        if (flpTLeft != null) flpTLeft.Width = ClientSize.Width - flpTLeft.Left - 9;
                    }
                    // The render context is always built for topLeft; the per-category target
                    // panels are passed separately in dicControls.
                    var ctlContainer = new FieldRenderContext(FieldCategory.topLeft, this);
                    var dicControls = new Dictionary<FieldCategory, Control>();

                    // Every category except topRight maps to flpTLeft. A repeated category just
                    // writes the same dictionary key again.
                    foreach (var panel in panels)
                    {
                        if (panel == FieldCategory.topRight)
                        {
                            dicControls[panel] = flpTRight;
                            if (flpTRight != null) flpTRight.Visible = true;
                        }
                        else
                        {
                            dicControls[panel] = flpTLeft;
                            if (flpTLeft != null) flpTLeft.Visible = true;
                        }
                    }
                    // When Processor is null nothing is rendered, but Setupform and the loading
                    // dispatch still run.
                    Entity.Processor?.Render(this, ctlContainer, MenuName, dicControls);
                }
                Setupform();

                // Register runs after Setupform, so controls added by the subclass there already
                // exist when the processor registers the form.
                Entity.Processor?.Register(this, MenuName);

                if (!DisableEntity)
                {
                    // A Loading state: the entity loads the record and then raises the Loaded state
                    // that runs NewMode/EditMode/ReadOnlyMode (a Loaded state loaded nothing).
                    var state = IsNewForm ? FormEntityState.NewLoading : Entity.IsViewMode ? FormEntityState.ReadOnlyLoading : FormEntityState.EditLoading;
                    // The mode is set only when it is still None, so a mode set before the form
                    // loads is kept. The loading state is dispatched either way.
                    if (Entity.Mode == Status_Form.None)
                    {
                        Entity.SetMode(state);
                    }
                    Entity.DispatchDataLoading(new DataLoadingAction { State = state });
                }
            }
            finally
            {
                flpTRight?.ResumeLayout();
                flpTLeft?.ResumeLayout();
                ResumeLayout();
                if (handleCreated)
                {
                    WinApis.SendMessage(Handle, 0x000B, 1, 0);
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Shown fires once, after Load, when the form is first displayed; permissions are applied
        /// only then.
        /// </summary>
        private void SydaraFormEdit_Shown(object sender, EventArgs e)
        {
            if (DesignMode) return;
            ApplyControls();
        }

        /// <summary>
        /// Both panels are sent to the back so the buttons and header line stay drawn above them.
        /// Only AttachmentUploader controls that are direct children of the form are found, because
        /// Controls.OfType does not search nested containers.
        /// </summary>
        protected virtual void ApplyControls()
        {
            if (DesignMode) return;

            if (this.flpTLeft != null)
            {
                this.flpTLeft.SendToBack();
            }
            if (this.flpTRight != null)
            {
                this.flpTRight.SendToBack();
            }

            UIForms.ApplyPermission(this, MenuName);
            var attachments = this.Controls.OfType<AttachmentUploader>();
            if (attachments != null)
            {
                foreach (var attachment in attachments)
                {
                    attachment.SetPermission(this);
                }
            }
        }

        /// <summary>
        /// Exceptions from Close, including any thrown by FormClosing handlers, are logged here and
        /// not rethrown.
        /// </summary>
        public void DoClose()
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                log.Error("Closeformedit {0}", ex.Message, ex);
            }
        }

        /// <summary>
        /// ResumeLayout(false) skips an immediate layout pass; Load performs the real layout later.
        /// </summary>
        private void LoadButtons()
        {
            try
            {
                SuspendLayout();
                var buttons = GetDefaultButtons();
                foreach (var button in buttons)
                {
                    Controls.Add(button);
                }
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Creates fresh button instances and assigns them to the fields; it is called only from
        /// the constructor. All buttons are anchored top-right, positioned for the designer's 783px
        /// client width, and given tab indices 1503–1508 so they come after the designer's panels.
        /// </summary>
        private List<Control> GetDefaultButtons()
        {
            btnRefresh = new FontAwesome.Sharp.SecondaryButton();
            btnF3 = new FontAwesome.Sharp.NormalButton();
            btnF2 = new FontAwesome.Sharp.NormalButton();
            btnF5 = new FontAwesome.Sharp.NormalButton();
            btnF4 = new FontAwesome.Sharp.NormalButton();
            btnESC = new FontAwesome.Sharp.SecondaryButton();
            // Esc closes the form. KeyDown routes the Escape key here without checking Enabled,
            // because this button is never disabled.
            btnESC.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnESC.ForeColor = System.Drawing.Color.Gray;
            btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            btnESC.IconColor = System.Drawing.Color.Gray;
            btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnESC.IconSize = 22;
            btnESC.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            btnESC.Location = new System.Drawing.Point(709, 11);
            btnESC.Name = "btnESC";
            btnESC.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            btnESC.Size = new System.Drawing.Size(71, 34);
            btnESC.TabIndex = 1504;
            btnESC.Text = "Đóng";
            btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnESC.UseVisualStyleBackColor = true;
            btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // F4 is the save button, enabled by EnableControl only in edit mode.
            btnF4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnF4.ForeColor = System.Drawing.Color.Gray;
            btnF4.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            btnF4.IconColor = System.Drawing.Color.Green;
            btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF4.IconSize = 22;
            btnF4.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            btnF4.Location = new System.Drawing.Point(638, 11);
            btnF4.Name = "btnF4";
            btnF4.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            btnF4.Size = new System.Drawing.Size(66, 34);
            btnF4.TabIndex = 1503;
            btnF4.Text = "Lưu";
            btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF4.UseVisualStyleBackColor = true;
            btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // F5 does nothing in the base class (btnF5_Click is empty); EnableControl and the
            // KhoaSo flag govern whether it can be pressed.
            btnF5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnF5.ForeColor = System.Drawing.Color.Gray;
            btnF5.Kind = FontAwesome.Sharp.ButtonKind.BtnF5;
            btnF5.IconChar = FontAwesome.Sharp.IconChar.Close;
            btnF5.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF5.IconSize = 22;
            btnF5.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            btnF5.Location = new System.Drawing.Point(556, 11);
            btnF5.Name = "btnF5";
            btnF5.Size = new System.Drawing.Size(64, 34);
            btnF5.TabIndex = 1505;
            btnF5.Text = "Xóa";
            btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF5.UseVisualStyleBackColor = true;
            btnF5.Click += new System.EventHandler(this.btnF5_Click);
            btnF2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnF2.ForeColor = System.Drawing.Color.Gray;
            btnF2.Kind = FontAwesome.Sharp.ButtonKind.BtnF2;
            btnF2.IconChar = FontAwesome.Sharp.IconChar.Edit;
            btnF2.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            btnF2.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF2.IconSize = 22;
            btnF2.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            btnF2.Location = new System.Drawing.Point(483, 11);
            btnF2.Name = "btnF2";
            btnF2.Size = new System.Drawing.Size(63, 34);
            btnF2.TabIndex = 1506;
            btnF2.Text = "Sửa";
            btnF2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF2.UseVisualStyleBackColor = true;
            btnF2.Click += new System.EventHandler(this.btnF2_Click);
            btnF3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnF3.ForeColor = System.Drawing.Color.Gray;
            btnF3.Kind = FontAwesome.Sharp.ButtonKind.BtnF3;
            btnF3.IconChar = FontAwesome.Sharp.IconChar.Add;
            btnF3.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            btnF3.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF3.IconSize = 22;
            btnF3.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            btnF3.Location = new System.Drawing.Point(399, 11);
            btnF3.Name = "btnF3";
            btnF3.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            btnF3.Size = new System.Drawing.Size(76, 34);
            btnF3.TabIndex = 1507;
            btnF3.Text = "Thêm";
            btnF3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF3.UseVisualStyleBackColor = false;
            btnF3.Click += new System.EventHandler(this.btnF3_Click);
            btnRefresh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnRefresh.ForeColor = System.Drawing.Color.Gray;
            btnRefresh.Kind = FontAwesome.Sharp.ButtonKind.BtnRefresh;
            btnRefresh.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            btnRefresh.IconColor = System.Drawing.Color.Gray;
            btnRefresh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnRefresh.IconSize = 22;
            btnRefresh.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            btnRefresh.Location = new System.Drawing.Point(297, 11);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new System.Drawing.Size(88, 34);
            btnRefresh.TabIndex = 1508;
            btnRefresh.Text = "Refresh";
            btnRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // The list order is the order in which LoadButtons adds the buttons to Controls.
            return new List<Control>
            {
                btnRefresh,
                btnF3,
                btnF2,
                btnF5,
                btnF4,
                btnESC
            };
        }
        /// <summary>
        /// Button states follow Entity.IsViewMode and IsEditMode, not the IsEnable argument. For
        /// example, after ReadOnlyLoaded in view mode, F2, F3, F5 and Refresh are on and F4 is off.
        /// A true "KhoaSo" column in drInfo (false when missing) then turns off F5 and F2 even in
        /// view mode. IsEnable reaches only SetEnableControl, which runs after FormatGrid.
        /// </summary>
        protected virtual void EnableControl(bool IsEnable)
        {
            var Editmode = Entity.IsEditMode;
            var ViewMode = Entity.IsViewMode;
            btnF2.Enabled = ViewMode;
            btnF3.Enabled = ViewMode;
            btnF4.Enabled = Editmode;
            btnF5.Enabled = ViewMode;
            btnRefresh.Enabled = ViewMode;

            if (TalriRo.CoreCols.GetBool("KhoaSo", Entity.drInfo, false))
            {
                btnF5.Enabled = false;
                btnF2.Enabled = false;
            }
            FormatGrid();
            SetEnableControl(IsEnable);
        }
        /// <summary>
        /// In the base class the three parameters are not read. ReloadRow receives only the first
        /// row of dtInfo, and is skipped when dtInfo is null or empty, while ReloadBangKeAction is
        /// always invoked if set.
        /// </summary>
        protected virtual void OnReload(bool isDelete, bool isUpdate, string Code)
        {
            if (this.dtInfo != null && this.dtInfo.Rows.Count > 0)
            {
                ReloadRow?.Invoke(this.dtInfo.Rows[0]);
            }
            ReloadBangKeAction?.Invoke(new BKEditSavedAction { ID1 = this.Entity.ID2 });
        }

        public event AfterCloseEventHandler AfterClose;
        /// <summary>
        /// Raised from FormClosing only when SydaraFormCancelClose did not cancel the close.
        /// </summary>
        protected virtual void OnAfterClose()
        {
            if (this.AfterClose != null)
            {
                AfterClose?.Invoke();
            }
        }
        public event ReloadRowEventHandler ReloadRow;

        /// <summary>
        /// Invoke runs the body on the thread that owns the form's handle and blocks the caller
        /// until it finishes. Entity states can therefore be raised from any thread, but only while
        /// the handle exists.
        /// </summary>
        private void OnFormState(FormEntityAction state)
        {
            if (DesignMode) return;

            Invoke((MethodInvoker)delegate {
                bool handleCreated = IsHandleCreated;
                if (handleCreated)
                {
                    WinApis.SendMessage(Handle, 0x0B, 0, 0);
                }

                SuspendLayout();
                flpTLeft?.SuspendLayout();
                flpTRight?.SuspendLayout();
                try
                {
                    // Each Loaded state runs the same four steps in order: subclass mode hook,
                    // entity FireMode, EnableControl, then the After hook. ReadOnly passes false
                    // to EnableControl and the other two pass true. Unlisted states are ignored
                    // but still go through the layout suspend/resume.
                    switch (state.State)
                    {
                        case FormEntityState.NewLoaded:
                            NewMode();
                            this.Entity.FireMode(FormEntityMode.NewItem);
                            EnableControl(true);
                            AfterNewMode();
                            break;
                        case FormEntityState.EditLoaded:
                            EditMode();
                            this.Entity.FireMode(FormEntityMode.EditItem);
                            EnableControl(true);
                            AfterEditMode();
                            break;
                        case FormEntityState.ReadOnlyLoaded:
                            ReadOnlyMode();
                            this.Entity.FireMode(FormEntityMode.ViewItem);
                            EnableControl(false);
                            AfterReadOnlyMode();
                            break;
                        case FormEntityState.SetTitle:
                            // The entity's ID2 becomes the window caption.
                            this.Text = this.Entity.ID2;
                            break;
                        case FormEntityState.BindID:
                            Entity.BindID(this);
                            break;
                    }
                }
                finally
                {
                    flpTRight?.ResumeLayout();
                    flpTLeft?.ResumeLayout();
                    ResumeLayout();
                    if (handleCreated)
                    {
                        WinApis.SendMessage(Handle, 0x000B, 1, 0);
                        Invalidate(true);
                    }
                }
            });
        }

        /// <summary>
        /// Override to return the field categories to render; see Load for how they map onto the
        /// two panels.
        /// </summary>
        protected virtual List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>();
        }

        protected virtual void Setupform()
        {

        }
        protected virtual void FormatGrid()
        {

        }
        /// <summary>
        /// Returning false stops btnF2_Click before the mode changes or any loading state is
        /// dispatched.
        /// </summary>
        protected virtual bool PreEdit()
        {
            return true;
        }
        protected virtual void NewMode()
        {

        }
        protected virtual void AfterNewMode()
        {

        }
        protected virtual void EditMode()
        {

        }
        protected virtual void AfterEditMode()
        {

        }
        protected virtual void ReadOnlyMode()
        {

        }
        protected virtual void AfterReadOnlyMode()
        {

        }
        /// <summary>
        /// Returning false aborts btnF4_Click silently, before Entity.Save, so no message is shown.
        /// </summary>
        protected virtual bool BeforeSave()
        {
            return true;
        }
        /// <summary>
        /// Not called directly by this class; Load hands it to Entity as SaveAction, and
        /// Entity.Save invokes it.
        /// </summary>
        protected virtual void Save(WelteRex.DbExecutor db)
        {

        }

        protected virtual void AfterSave()
        {

        }
        protected virtual void SetEnableControl(bool IsEnable)
        {

        }
        private void btnESC_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// KeyPreview is true, so the form sees these keys before the focused control. F2–F5 act
        /// only when their button is enabled; Esc, F1 and F12 always act.
        /// </summary>
        private void SydaraEditForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                Views.ShowHelp(this);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                btnESC.PerformClick();
            }
            else if (e.KeyCode == Keys.F2 && btnF2.Enabled)
            {
                btnF2.PerformClick();
            }
            else if (e.KeyCode == Keys.F3 && btnF3.Enabled)
            {
                btnF3.PerformClick();
            }
            else if (e.KeyCode == Keys.F4 && btnF4.Enabled)
            {
                btnF4.PerformClick();
            }
            else if (e.KeyCode == Keys.F5 && btnF5.Enabled)
            {
                btnF5.PerformClick();
            }
            else if (e.KeyCode == Keys.F12)
            {
                OnShowAudit();
            }
        }
        /// <summary>
        /// Unlike the context-menu audit, this sets Owner and does not share Entity with the audit
        /// form.
        /// </summary>
        protected virtual void OnShowAudit()
        {
            var frm = new AuditLogForm(Entity.ID1, this.EntityType)
            {
                Owner = this,
            };
            TalriRo.MainUI.Show(frm, true);
        }
        protected virtual string OnGetGridName()
        {
            return "";
        }
        /// <summary>
        /// When the close is cancelled, AfterClose is not raised; otherwise it is raised before the
        /// form actually closes.
        /// </summary>
        private void SydaraEditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (SydaraFormCancelClose(sender, e))
            {
                e.Cancel = true;
            }
            else
                OnAfterClose();
        }

        /// <summary>
        /// Override and return true to keep the form open, for example to keep unsaved changes.
        /// </summary>
        public virtual bool SydaraFormCancelClose(object sender, FormClosingEventArgs e) { return false; }

        /// <summary>
        /// Written for the run under Mono: its Form validates every child control when it closes,
        /// where .NET validates only the active one (Validate(true)); a read-only date editor, whose
        /// picker cancels Validating, kept a saved record's dialog from closing.
        /// </summary>
        public override bool ValidateChildren() => Type.GetType("Mono.Runtime") != null ? Validate(true) : base.ValidateChildren();

        /// <summary>
        /// Only the ReadOnlyMode hook runs here; no loading state is dispatched, so FireMode,
        /// EnableControl and AfterReadOnlyMode are not called.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            ReadOnlyMode();
        }

        /// <summary>
        /// With no data rows, save returns without a message. The steps after Entity.Save run in
        /// order; an exception from any of them, including AfterSave after the success message,
        /// shows SaveError and skips the rest.
        /// </summary>
        protected virtual void btnF4_Click(object sender, EventArgs e)
        {
            if (Entity.dtInfo == null || Entity.dtInfo.Rows.Count <= 0)
                return;

            if (!this.BeforeSave())
                return;

            try
            {
                Entity.Save(this);
               
                Views.Msg.SaveOk();
                this.EnableControl(false);
                this.AddLinkVoucher();
                this.AfterSave();

                this.OnReload(false, false, this.Entity.ID1);
            }
            catch (Exception ex)
            {
                Views.Msg.SaveError(ex);
                return;
            }
        }

        /// <summary>
        /// Mode is set before dispatching so the entity loads in new mode; NewLoaded then reaches
        /// OnFormState.
        /// </summary>
        protected virtual void btnF3_Click(object sender, EventArgs e)
        {
            Mode = Status_Form.NewForm;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.NewLoading });
        }
        /// <summary>
        /// PreEdit can veto the switch; otherwise the mode becomes UpdateForm before EditLoading is
        /// dispatched.
        /// </summary>
        protected virtual void btnF2_Click(object sender, EventArgs e)
        {
            if (!this.PreEdit()) return;
            Mode = Status_Form.UpdateForm;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.EditLoading });
        }
        /// <summary>
        /// Empty in the base class; subclasses override it to give F5 an action.
        /// </summary>
        protected virtual void btnF5_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer container, which owns ctmSettingActions, before the base form is
        /// disposed.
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
        /// Designer layout: a 1px header line at y=45, both field panels starting at y=56 and
        /// hidden until Load shows them, and a 50px top padding that keeps docked content below the
        /// button bar. It also wires the FormClosing, Load and KeyDown handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblLineHeader = new System.Windows.Forms.Label();
            this.ctmSettingActions = new FlatSettingMenuStrip(this.components);
            this.flpTLeft = new CustomFlowLayoutPanel();
            this.flpTRight = new CustomFlowLayoutPanel();
            this.SuspendLayout();
            this.lblLineHeader.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblLineHeader.BackColor = System.Drawing.Color.LightBlue;
            this.lblLineHeader.Location = new System.Drawing.Point(-1, 45);
            this.lblLineHeader.Name = "lblLineHeader";
            this.lblLineHeader.Size = new System.Drawing.Size(786, 1);
            this.lblLineHeader.TabIndex = 100;
            this.lblLineHeader.Tag = "N";
            this.ctmSettingActions.BackColor = System.Drawing.Color.White;
            this.ctmSettingActions.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctmSettingActions.HasTlsGenExcel = true;
            this.ctmSettingActions.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmSettingActions.Name = "ctmSettingActions";
            this.ctmSettingActions.OnAudit = null;
            this.ctmSettingActions.Size = new System.Drawing.Size(227, 298);
            this.flpTLeft.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.flpTLeft.BackColor = System.Drawing.Color.White;
            this.flpTLeft.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.flpTLeft.Location = new System.Drawing.Point(9, 56);
            this.flpTLeft.Name = "flpTLeft";
            this.flpTLeft.Size = new System.Drawing.Size(430, 365);
            this.flpTLeft.TabIndex = 1000;
            this.flpTLeft.Visible = false;
            this.flpTRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.flpTRight.BackColor = System.Drawing.Color.White;
            this.flpTRight.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.flpTRight.Location = new System.Drawing.Point(445, 56);
            this.flpTRight.Name = "flpTRight";
            this.flpTRight.Size = new System.Drawing.Size(329, 365);
            this.flpTRight.TabIndex = 1001;
            this.flpTRight.Visible = false;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(783, 432);
            this.ContextMenuStrip = this.ctmSettingActions;
            this.Controls.Add(this.flpTRight);
            this.Controls.Add(this.flpTLeft);
            this.Controls.Add(this.lblLineHeader);
            this.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Icon = PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Name = "SydaraFormEdit";
            this.Padding = new System.Windows.Forms.Padding(0, 50, 0, 0);
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.Text = "Sydara Edit";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SydaraEditForm_FormClosing);
            this.Load += new System.EventHandler(this.SydaraEditForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SydaraEditForm_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
