/*
 * Base user control for field editors on entity forms. It holds a FieldItem whose label, name and
 * edit flag it copies on assignment, sizes its caption from measured text, and gives derived
 * editors hooks for layout, value access and form modes. A form drives it through OnFormAction,
 * which enables the editor, applies permissions from Setting via UIForms, then calls the mode hook
 * or, on PrepareSave, writes GetValue into the row. Label, aaLabelWidth, LabelHeight and
 * LabelHorizontal feed SetControlLocation and the paint helpers, which derived editors override or
 * call. A context menu lets the user rename the caption or hide the control through
 * ModuleRegistry, keyed by form and control name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.Menus;
using NLog;

namespace PrineVo
{
    public partial class BaseEditor : UserControl, ITextEditor
    {
        protected void LogError(Exception ex)
        {
            // The exception goes to NLog as the exception, so the log shows its stack.
            log.Error(ex, "[{0}] Error: {1}", this.Name, ex.Message);
        }
        /// <summary>
        /// The editor name followed by name forms the NLog message, and error is passed as its
        /// formatting argument.
        /// </summary>
        protected void LogError(string name, string error)
        {
            log.Error(this.Name + name, error);
        }
        /// <summary>
        /// Same as the overload above, but error and ex are both passed as formatting arguments,
        /// not as the logged exception.
        /// </summary>
        protected void LogError(string name, object error, Exception ex)
        {
            log.Error(this.Name + name, error, ex);
        }
        #region Private fields
        public BaseEditor()
        {
            InitializeComponent();

            // Double buffering with AllPaintingInWmPaint and ResizeRedraw repaints the whole
            // control from an off-screen buffer on every resize, which avoids flicker while
            // caption and editor part are redrawn.
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
        }

        protected NLog.Logger log = LogManager.GetLogger("Editor");
        protected bool allowEdit { get; set; } = true;
        /// <summary>
        /// Font last assigned through the Font setter. It is used only while useCustomFont is true;
        /// otherwise the global editor font wins.
        /// </summary>
        private Font customFont = null;
        protected bool useCustomFont;
        protected bool useCustomForeColor;
        /// <summary>
        /// Created lazily by the Setting getter, so it is null only until first read.
        /// </summary>
        private RowFieldSetting _setting = null;
        protected FieldItem field = new FieldItem();
        private bool _aaAcceptNextControl = true;
        private bool _LabelHorizontal = false;
        protected bool _aaAllowNull = true;
        /// <summary>
        /// "Label1" is the designer default, and the Label setter ignores that exact value.
        /// </summary>
        protected string label = "Label1";
        /// <summary>
        /// Width in pixels of the label column when the caption sits left. Label can only widen it.
        /// </summary>
        protected int _aaLabelWidth = 100;
        private int _LabelHeight = 24;
        #endregion

        #region Method override

        /// <summary>
        /// For .net designer
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{this.Name},x={this.Location.X},y={this.Location.Y}";
        }

        /// <summary>
        /// The base control is disposed first, then the field is dropped. Assigning null through
        /// Field skips copying label, name and edit flag. Exceptions from the OnDispose hook are
        /// logged, not rethrown, so a failing derived cleanup does not break disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (Field != null)
            {
                Field = null;
            }
            try
            {
                OnDispose();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Hook for derived editors to release their own resources. It runs after base disposal and
        /// after Field is cleared.
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        #endregion

        #region Context menu: Rename, Hide
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip ctmTileContextMenu;
        private ToolStripMenuItem tlsTileMenuRename;
        private ToolStripMenuItem tlsHideControl;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrineVo.BaseEditor));
            this.ctmTileContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTileMenuRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsHideControl = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmTileContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctmTileContextMenu
            // 
            this.ctmTileContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmTileContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTileMenuRename,
            this.tlsHideControl});
            this.ctmTileContextMenu.Name = "ctmSettingActions";
            this.ctmTileContextMenu.Size = new System.Drawing.Size(129, 80);
            // 
            // tlsTileMenuRename
            // 
            this.tlsTileMenuRename.BackColor = System.Drawing.Color.White;
            this.tlsTileMenuRename.Image = ((System.Drawing.Image)(resources.GetObject("tlsTileMenuRename.Image")));
            this.tlsTileMenuRename.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTileMenuRename.Name = "tlsTileMenuRename";
            this.tlsTileMenuRename.Size = new System.Drawing.Size(128, 38);
            this.tlsTileMenuRename.Text = "Đổi tên";
            this.tlsTileMenuRename.Click += new System.EventHandler(this.tlsTileMenuRename_Click);
            // 
            // tlsHideControl
            // 
            this.tlsHideControl.BackColor = System.Drawing.Color.White;
            this.tlsHideControl.Image = ((System.Drawing.Image)(resources.GetObject("tlsHideControl.Image")));
            this.tlsHideControl.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsHideControl.Name = "tlsHideControl";
            this.tlsHideControl.Size = new System.Drawing.Size(128, 38);
            this.tlsHideControl.Text = "Ẩn";
            this.tlsHideControl.Click += new System.EventHandler(this.tlsHideControl_Click);
            // 
            // BaseEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenuStrip = this.ctmTileContextMenu;
            this.Font = global::PrineVo.Controls.FlatGlobalLayout.EditorFont;
            this.Name = "Editor";
            this.Size = new System.Drawing.Size(367, 24);
            this.Load += new System.EventHandler(this.BaseEditor_Load);
            this.Resize += new System.EventHandler(this.BaseEditor_Resize);
            this.ctmTileContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// A size change re-runs the derived layout before repainting, so the label column and
        /// editor part follow the new width.
        /// </summary>
        private void BaseEditor_Resize(object sender, EventArgs e)
        {
            SetControlLocation();
            Invalidate();
        }

        private void tlsTileMenuRename_Click(object sender, EventArgs e)
        {
            // The dialog gets this control and the containing form's name, so the new caption is
            // tied to that form.
            var renameForm = new RenameControlLabel()
            {
                CurrentControl = this,
                FormName = this.FindForm().Name
            };

            MainUI.ShowDialog(renameForm);
        }

        private void tlsHideControl_Click(object sender, EventArgs e)
        {
            // The registry receives the containing form's name and this control's Name as the key
            // pair.
            var formName = FindForm().Name;
            var controlName = Name;
            ModuleRegistry.HideControl(formName, controlName);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reading gives the custom font only while UseCustomFont is on, else the global editor
        /// font. Writing always stores the value but passes it to the base control only in custom
        /// mode, so a font set while the flag is off is used once the flag is turned on.
        /// </summary>
        public override Font Font { get => GetEditorFont(); set { customFont = value; if (useCustomFont) base.Font = customFont; else base.Font = GetEditorFont(); ; } }

        /// <summary>
        /// Setting for controlling UI
        /// </summary>
        /// 
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowFieldSetting Setting
        { get { if (_setting == null) { _setting = new RowFieldSetting() { Visible = true, Enabled = true }; } return _setting; } set => _setting = value; }

        /// <summary>
        /// FieldItem contain metadata
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FieldItem Field
        {
            get => field;
            set
            {
                field = value;
                // Null clears the field but leaves the current caption, Name and AllowEdit as they
                // were.
                if (field != null)
                {
                    // Label is assigned before Name, so the Label setter's name checks still see
                    // the control's previous Name.
                    Label = field.Label;
                    Name = field.Name;
                    AllowEdit = field.Editable;
                }
            }
        }
        /// <summary>
        /// giữ cho đúng ngữ cảnh tab theo ý đồ của dev
        /// true : nhấn tab đi tiếp
        /// false: nhấn tab không đi tiếp
        /// </summary>
        /// 
        [DefaultValue(true)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool aaAcceptNextControl { get => _aaAcceptNextControl; set => _aaAcceptNextControl = value; }

        /// <summary>
        /// Cho phép chỉnh sửa, xoá
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool AllowEdit { get { return allowEdit; } set { allowEdit = value; OnSetAllowEdit(value) ; } }

        /// <summary>
        /// The opposite of AllowEdit, for callers that lock editors through ReadOnly.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly { get { return !AllowEdit; } set { AllowEdit = !value; } }

        /// <summary>
        /// True keeps the editor out of the form's view/edit switching (UIForms.IsIgnore), so it
        /// stays as it is set, e.g. a filter box on a read-only form.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool IgnoreFormMode { get; set; }

        /// <summary>
        /// Code and caption a copy of this editor's value takes; false when there is nothing to
        /// copy. Here both are the value as text; lookup editors give their code and name.
        /// </summary>
        protected internal virtual bool TryGetCopyValues(out string code, out string name)
        {
            // Convert.ToString turns a null value into an empty string, so an editor whose
            // GetValue returns null reports nothing to copy.
            code = System.Convert.ToString(GetValue()) ?? "";
            name = code;
            return code.Length > 0;
        }

        /// <summary>
        /// Nhãn bên trái true thường false nhãn nằm dưới cái này chỉ làm DataColumn với nhãn
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool LabelHorizontal { get => _LabelHorizontal; set { _LabelHorizontal = value; SetControlLocation(); } }
        /// <summary>
        /// Cho phép giá trị rỗng
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool aaAllowNull { get { return _aaAllowNull; } set { _aaAllowNull = value; Invalidate(); } }

        /// <summary>
        /// Giá trị hiển thị trên nhãn editor, có thể tự thay đổi label exp:{tăng cảnh báo) cái này chỉ thay đổi màu chữ
        /// </summary>
        [DefaultValue("Label1")]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Label
        {
            get => label;
            set
            {
                // For these two control names the caption is cleared and its width forced to 0,
                // whatever value is given. aaLabelWidth also reads 0 for them.
                if (this.Name == "txtTienThue" || this.Name == "txtTienCKMaster")
                {
                    label = "";
                    _aaLabelWidth = 0;
                    OnLabelChanged();
                    Invalidate();
                    return;
                }
                // The designer default text is ignored, so the caption keeps its current value.
                if ("Label1".Equals(value)) return;
                label = value;
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        var f = GetLabelFont();

                        // With the caption above the editor, the text is wrapped to the control
                        // width less 4 px (at least 5), and the height grows to fit. For example,
                        // text measuring 34 px tall makes LabelHeight 36 if it was 24. The height
                        // is never shrunk here.
                        if (LabelHorizontal)
                        {
                            int width = Math.Max(5, this.Width - 4); // padding control
                            Size size = TextRenderer.MeasureText(value, f, new Size(width, int.MaxValue), TextFormatFlags.WordBreak);

                            int calcHeight = size.Height + 2;

                            if (calcHeight > LabelHeight)
                                LabelHeight = calcHeight;
                        }
                        else
                        {
                            // With the caption on the left, width is the single-line width plus 6
                            // px. A 120 px caption sets aaLabelWidth to 126, while an 80 px one
                            // leaves the default 100. Both setters relayout.
                            Size size = TextRenderer.MeasureText(value, f);

                            int calcWidth = size.Width + 6; // padding control

                            if (calcWidth > aaLabelWidth)
                                aaLabelWidth = calcWidth;
                        }
                    }
                    catch (Exception ex) { LogError(ex); }
                }
                // This runs even for an empty caption, so derived editors can relayout or repaint
                // when the text clears.
                OnLabelChanged();
                Invalidate();
            }
        }

        /// <summary>
        /// Độ rộng của nhãn
        /// Default: 100 Chỉ dùng cho Datacolumn
        /// </summary>
        [DefaultValue(100)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual int aaLabelWidth
        {
            get
            {
                if (this.Name == "txtTienThue" || this.Name == "txtTienCKMaster") return 0;
                return _aaLabelWidth;
            }
            set
            {
                // Values under 5 become 0, which hides the label column: 4 gives 0, and 5 stays 5.
                // Every assignment relayouts.
                if (this.Name == "txtTienThue" || this.Name == "txtTienCKMaster") _aaLabelWidth = 0;
                else _aaLabelWidth = value < 5 ? 0 : value;
                SetControlLocation();
            }
        }

        /// <summary>
        /// Max height of Label have wordwrap(Chiều cao của nhãn khi có wordwrap(tối đa))
        /// Default: TextBox height
        /// </summary>
        [DefaultValue(24)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual int LabelHeight
        {
            get
            {
                return _LabelHeight;
            }
            set
            {
                // Same floor as aaLabelWidth: heights below 5 collapse to 0, and each assignment
                // relayouts.
                _LabelHeight = value < 5 ? 0 : value;
                SetControlLocation();
            }
        }

        /// <summary>
        /// Bật tắt mầu tuỳ chọn cho cả nhãn và cả  control text
        /// Default: false
        /// </summary>
        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Behavior")]
        public bool UseCustomForeColor
        {
            get
            {
                return useCustomForeColor;
            }
            set
            {
                useCustomForeColor = value;
                Invalidate();
            }
        }


        /// <summary>
        /// Toggle font
        /// Default: false
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Behavior")]
        public bool UseCustomFont
        {
            get
            {
                return useCustomFont;
            }
            set
            {
                // This only stores the flag and repaints. The Font getter reads the flag, so it
                // switches at once, but base.Font is not reassigned here.
                useCustomFont = value;
                Invalidate();
            }
        }

        #endregion

        #region Method

        protected Font GetEditorFont()
        {
            // Custom mode falls back to the global editor font when no font has been set.
            if (useCustomFont) return customFont != null ? customFont : FlatGlobalLayout.EditorFont;
            return FlatGlobalLayout.EditorFont;
        }

        protected Font GetTextFont()
        {
            // In custom mode, text and caption share the editor font; otherwise each uses its own
            // global default.
            if (useCustomFont) return Font;
            return FlatGlobalLayout.DefaultTextFont;
        }

        protected virtual Font GetLabelFont()
        {
            if (useCustomFont) return Font;
            return FlatGlobalLayout.DefaultLabelFont;
        }

        /// <summary>Height of one caption line in the label font, plus 2 px.</summary>
        protected int AutoSizeLabelHeight => TextRenderer.MeasureText("Ag", GetLabelFont()).Height + 2;

        /// <summary>
        /// Caption box starting at <paramref name="location"/>: the whole width when the caption
        /// sits above the editor, the label column otherwise.
        /// </summary>
        protected Rectangle GetAutoSizeLabelBounds(Point location)
        {
            // For example, a side label with width 367, _aaLabelWidth 100 and location.X 4 gives
            // right 100 and a box 96 wide. Right never passes the control width, and a location
            // beyond it yields width 0.
            int right = LabelHorizontal ? Width : Math.Min(Width, _aaLabelWidth);
            return new Rectangle(location.X, location.Y, Math.Max(0, right - location.X), AutoSizeLabelHeight);
        }

        /// <summary>
        /// Draws the caption in <paramref name="bounds"/>. Empty colours and a null font take the
        /// editor's own (the custom fore colour when UseCustomForeColor, grey when disabled);
        /// <paramref name="indent"/> moves the text right.
        /// </summary>
        protected void DrawEditorLabel(Graphics g, Rectangle bounds, TextFormatFlags flags = TextFormatFlags.Default,
            Color backColor = default(Color), Font font = null, Color foreColor = default(Color), int indent = 0)
        {
            // Nothing is drawn without a graphics object or with an empty box.
            if (g == null || bounds.Width <= 0 || bounds.Height <= 0) return;
            if (!backColor.IsEmpty)
            {
                using (var brush = new SolidBrush(backColor))
                    g.FillRectangle(brush, bounds);
            }
            // The background is filled before this check, so an empty caption still paints its
            // box.
            if (string.IsNullOrEmpty(label)) return;
            // An explicit colour wins, then grey for a disabled editor, then ForeColor in custom
            // mode, else the global text colour.
            Color color = !foreColor.IsEmpty ? foreColor
                : !Enabled ? SystemColors.GrayText
                : useCustomForeColor ? ForeColor
                : FlatGlobalLayout.TextColor;
            // Indent shifts the text without moving the background. Bounds 100 wide with indent 8
            // draw text in the right 92 px.
            var textBounds = new Rectangle(bounds.X + indent, bounds.Y, Math.Max(0, bounds.Width - indent), bounds.Height);
            // Single line with ellipsis clips long captions. NoPrefix shows an ampersand as text
            // instead of a mnemonic.
            TextRenderer.DrawText(g, label, font ?? GetLabelFont(), textBounds, color,
                flags | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        }

        internal void SetNextControl(Control ctrl)
        {
            MainUI.SelectNextControl(ctrl);
        }

        public virtual void OnFormAction(FormEntityEventArgs e)
        {
            // The editor is re-enabled on every action before any permission rule runs, so
            // disabling is left to OnSetPermission and the mode hooks. Field must be set, as it is
            // dereferenced here.
            this.Enabled = true;
            Field.CurrentControl(this);
            switch (e.Mode)
            {
                // Item modes apply permissions before calling the hook, so overrides see the state
                // already set from Setting.
                case FormEntityMode.NewItem:
                    OnSetPermission();
                    OnNewItem(e);
                    break;
                case FormEntityMode.ViewItem:
                    OnSetPermission();
                    OnViewItem(e);
                    break;
                case FormEntityMode.EditItem:
                    OnSetPermission();
                    OnEditItem(e);
                    break;
                case FormEntityMode.PrepareSave:
                    // Saving copies this editor's current value into the row carried by the event,
                    // guided by the field's metadata.
                    UIForms.GetControlValue(e.drInfo, Field, GetValue());
                    break;
                case FormEntityMode.SetPermission:
                    OnSetPermission();
                    break;
                case FormEntityMode.AfterSave:
                    OnAfterSave(e);
                    break;
                default:
                    break;
            }
        }

        public virtual void OnSetPermission()
        {
            if (Setting != null)
            {
                // UIForms applies Setting to this control. An unset Setting is created with
                // Visible and Enabled true.
                UIForms.SetPermission(Setting, this);
            }
        }

        public virtual void OnNewItem(FormEntityEventArgs e)
        {


        }

        public virtual void OnViewItem(FormEntityEventArgs e)
        {

        }

        public virtual void OnEditItem(FormEntityEventArgs e)
        {

        }

        public virtual void OnAfterSave(FormEntityEventArgs e)
        {
        }

        /// <summary>
        /// Derived editors override this to place their parts from LabelHorizontal, aaLabelWidth
        /// and LabelHeight. The base does nothing, so those properties change the layout only in
        /// subclasses.
        /// </summary>
        protected virtual void SetControlLocation()
        {

        }

        public virtual void OnAcl(FormEntityEventArgs e) { }

        protected virtual void OnSetAllowEdit(bool value) { }

        protected virtual void OnLabelChanged()
        { }

        #endregion

        /// <summary>
        /// The base editor holds no value. Derived editors override this and SetValue, and
        /// PrepareSave and TryGetCopyValues read through it.
        /// </summary>
        public virtual object GetValue()
        {
            return null;
        }

        public virtual void SetValue(object value)
        {

        }

        private void BaseEditor_Load(object sender, EventArgs e)
        {

        }
    }
}
