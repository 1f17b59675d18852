/*
 * Base window for edit forms: it lays out a thin header line and a right-aligned panel with Save
 * (F4) and Close (Esc) buttons, and routes load, save, close and key events into virtual hooks
 * that derived forms override. On Load it applies the theme, hands itself to Entity.SetView and
 * then calls OnLoadData. The Save button and the F4 key lead to OnSaveData, and closing consults
 * IsHasChange and then OnFormCancelClose. The edit mode lives on Entity, so Mode reads and writes
 * whichever entity is currently assigned. Resizing keeps the button panel pinned to the right
 * edge.
 */
using TalriRo;
using PrineVo.Controls;
using PrineVo.FormExtensions;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    public class SydaraForm: MetroFramework.Forms.MetroForm , IFormEdit
    {
    

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string lg
        {
            get
            {
                // Reads the current user's language on every access and is hidden from the
                // designer and IntelliSense.
                return CurrentUser.Language;
            }
        }
        protected static readonly NLog.Logger log = NLog.LogManager.GetLogger("Form");


        /// <summary>
        /// Defaults to a FormChungTuEntity. Replacing it also replaces what Mode and the Load
        /// handler's SetView act on.
        /// </summary>
        public FormEntity Entity { get; set; } = new FormChungTuEntity();
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblLine = new System.Windows.Forms.Label();
            this.btnF4 = new FontAwesome.Sharp.NormalButton();
            this.btnESC = new FontAwesome.Sharp.SecondaryButton();
            this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.ctmSettingActions = new FlatSettingMenuStrip(this.components);
            this.flpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(0, 47);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(775, 1);
            this.lblLine.TabIndex = 1500;
            this.lblLine.Tag = "N";
            // 
            // btnF4
            // 
            this.btnF4.BackColor = System.Drawing.Color.White;
            this.btnF4.BorderRadius = 5;
            this.btnF4.BorderSize = 1;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF4.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF4.ForeColor = System.Drawing.Color.Gray;
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 22;
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF4.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnF4.Location = new System.Drawing.Point(149, 1);
            this.btnF4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnF4.Name = "btnF4";
            this.btnF4.Padding = new System.Windows.Forms.Padding(1);
            this.btnF4.Size = new System.Drawing.Size(79, 34);
            this.btnF4.TabIndex = 1501;
            this.btnF4.Text = "Lưu";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF4.UseVisualStyleBackColor = true;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnESC
            // 
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.DarkGray;
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnESC.Location = new System.Drawing.Point(232, 1);
            this.btnESC.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1);
            this.btnESC.Size = new System.Drawing.Size(75, 34);
            this.btnESC.TabIndex = 1502;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // flpButtons
            // 
            this.flpButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpButtons.Controls.Add(this.btnESC);
            this.flpButtons.Controls.Add(this.btnF4);
            this.flpButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flpButtons.Location = new System.Drawing.Point(457, 8);
            this.flpButtons.Margin = new System.Windows.Forms.Padding(2,3,2,2);
            this.flpButtons.MinimumSize = new System.Drawing.Size(170, 38);
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Padding = new System.Windows.Forms.Padding(1, 1, 1, 2);
            this.flpButtons.Size = new System.Drawing.Size(311, 38);
            this.flpButtons.TabIndex = 1503;
            // 
            // ctmSettingActions
            // 
            this.ctmSettingActions.BackColor = System.Drawing.Color.White;
            this.ctmSettingActions.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctmSettingActions.HasTlsGenExcel = false;
            this.ctmSettingActions.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmSettingActions.Name = "ctmSettingActions";
            this.ctmSettingActions.OnAudit = null;
            this.ctmSettingActions.Size = new System.Drawing.Size(192, 270);
            // 
            // SydaraForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = MetroFramework.Forms.MetroFormBorderStyle.FixedSingle;
            this.ClientSize = new System.Drawing.Size(773, 523);
            this.ContextMenuStrip = this.ctmSettingActions;
            this.ControlBox = false;
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.flpButtons);
            this.Icon = global::PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Name = "SydaraForm";
            this.Style = MetroFramework.MetroColorStyle.Default;
            this.Text = "SydaraForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SydaraForm_FormClosing);
            this.Load += new System.EventHandler(this.SydaraForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SydaraForm_KeyDown);
            this.flpButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Ghi log lỗi
        /// </summary>
        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", Name, ex.Message, ex);
        }
        
        /// <summary>
        /// Trạng thái đang thêm mới hay sửa
        /// <see cref=" Status_Form"/>
        /// </summary>
        protected Status_Form Mode
        {
            get
            {
                return Entity.Mode;
            }
            set
            {
                Entity.Mode = value;
            }
        }

        #region Private variables
        private System.ComponentModel.IContainer components = null;
        protected Label lblLine;
        protected FontAwesome.Sharp.NormalButton btnF4;
        protected FontAwesome.Sharp.SecondaryButton btnESC;
        private FlatSettingMenuStrip ctmSettingActions;
        public FlowLayoutPanel flpButtons;
        /// <summary>
        /// Nếu overriden phải gọi base.Dispose(bool)
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        public SydaraForm()
        {
            // InitializeComponent must run first because it creates ctmSettingActions and btnF4,
            // which the following lines use.
            InitializeComponent();
            SizeChanged += SydaraForm_SizeChanged;
            ctmSettingActions.Form = this;
            btnF4.Visible = true;
        }

        private void SydaraForm_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, so theming, SetView and data loading run only at runtime.
            if (DesignMode)
                return;
            FlatGlobalLayout.ApplyThemeColorToControl(this);
            // SetView runs before OnLoadData, so overrides of OnLoadData see an entity that has
            // already been given this form.
            Entity.SetView(this, null);
            OnLoadData();
        }

        private void SydaraForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When the question returns No, the handler returns without cancelling, so the form
            // closes and OnFormCancelClose is not consulted. Any other answer cancels the close,
            // and OnFormCancelClose still runs.
            if (IsHasChange())
            {
                if (Views.Msg.QuestionClose() == DialogResult.No)
                    return;
                e.Cancel = true;
            }
            // An override returning true keeps the form open even when there are no pending
            // changes.
            if (OnFormCancelClose(sender, e))
            {
                e.Cancel = true;
            }
        }
        #region RelocateButtons when resize
        private void SydaraForm_SizeChanged(object sender, EventArgs e)
        {
            // Resizes raised off the UI thread are marshalled back with Invoke before any control
            // is touched.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate ()
                {
                    RelocateButtons();
                }));
            }
            else
            {
                RelocateButtons();
            }
        }

        private void RelocateButtons()
        {
            // The line is made 100 pixels wider than the form so it always reaches past the right
            // edge.
            lblLine.Size = new System.Drawing.Size(Width + 100, lblLine.Height);
            // Keeps the panel 5 pixels from the right edge at its current Y. For example, a width
            // of 773 and a panel of 311 give X 457, the designer's position.
            flpButtons.Location = new System.Drawing.Point(Width - flpButtons.Width - 5, flpButtons.Location.Y);
        }
        #endregion

        #region Nhận/đưa tham chiếu đến PM_Form
        /// <summary>
        /// aaReload, AfterClose and SelectedItem are not raised by this class. Derived forms raise
        /// them through their On methods, which do nothing when no handler is attached.
        /// </summary>
        public delegate void ReloadEventHandler(bool isDelete, bool isUpdate, string Code);
        public event ReloadEventHandler aaReload;
        protected virtual void OnReload(bool isDelete, bool isUpdate, string Code)
        {
            if (aaReload != null)
            {
                aaReload(isDelete, isUpdate, Code);
            }
        }
        #endregion


        #region AfterClose
        public delegate void AfterCloseEventHandler();
        public event AfterCloseEventHandler AfterClose;
        protected virtual void OnAfterClose()
        {
            if (AfterClose != null)
            {
                AfterClose();
            }
        }
        #endregion

        #region SelectedItem
        public delegate void SelectedItemEventHandler(String ID1, String ID2);
        public event SelectedItemEventHandler SelectedItem;
        protected virtual void OnSelectedItem(String ID1, String ID2)
        {
            if (SelectedItem != null)
            {
                SelectedItem(ID1, ID2);
            }
        }
        #endregion
        protected virtual void btnESC_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions thrown while closing, including those from FormClosing handlers, are
                // logged instead of propagated.
                log.Error(@"Escform {0}", ex.Message, ex);

            }
        }
        protected virtual void btnF4_Click(object sender, EventArgs e)
        {
            OnSaveData();
        }
        protected virtual void SydaraForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so these keys reach the form before the focused control.
            if (e.KeyCode == Keys.F1)
            {
                Views.ShowHelp(this);
                return;
            }
            if (e.KeyCode == Keys.Escape)
            {
                // Escape goes straight to Close, so the unsaved-change prompt in FormClosing still
                // applies.
                Close();
                return;
            }
            if (e.KeyCode == Keys.F4)
            {
                // Like btnF4Click, the save runs only when the button is both visible and enabled.
                if (btnF4.Visible && btnF4.Enabled)
                    btnF4_Click(sender, e);
                return;
            }
        }
        protected void btnF4Click()
        {
            if (btnF4.Visible && btnF4.Enabled)
            {
                // PerformClick raises Click, which reaches btnF4_Click and OnSaveData the same way
                // a mouse click does.
                btnF4.PerformClick();
            }
        }

        protected virtual void OnKeyEscape()
        {
            Close();
        }
        
        protected virtual bool btnF4Visible
        {
            get { return btnF4.Visible; }
            set { btnF4.Visible = value; }
        }
        protected virtual bool btnF4Enabled
        {
            get { return btnF4.Enabled; }
            set { btnF4.Enabled = value; }
        }
        protected virtual string btnF4Text
        {
            get { return btnF4.Text; }
            set { btnF4.Text = value; }
        }
        /// <summary>
        /// Called from the Load handler after SetView, and empty here.
        /// </summary>
        public virtual void OnLoadData()
        {

        }
        /// <summary>
        /// Called by the Save button and by F4. It is empty here, so a form without an override
        /// saves nothing.
        /// </summary>
        public virtual void OnSaveData()
        {

        }
    

        /// <summary>
        /// Kiểm tra có thay đổi dữ liệu không
        /// </summary>
        public virtual bool IsHasChange()
        {
            // An override returning true makes FormClosing ask the user before closing.
            return false;
        }
        public virtual bool OnFormCancelClose(object sender, FormClosingEventArgs e)
        {
            return false;
        }

        #region aaSaveFormatGrids
        /// <summary>
        /// Lets a form save its grids' layouts under names of its own (e.g. one per view mode)
        /// when it closes.
        /// </summary>
        public event EventHandler aaSaveFormatGrids;
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Raised before base.OnFormClosed, so subscribers save grid layouts before FormClosed
            // handlers run.
            aaSaveFormatGrids?.Invoke(this, EventArgs.Empty);
            base.OnFormClosed(e);
        }
        #endregion
    }
}
