/*
 * A labelled input control that pairs a Label with a MetroTextBox and forwards most of its
 * properties to the inner box. SetControlLocation lays out the two parts, with the label either
 * above the box or beside it. It runs on load, on resize and whenever multiline or label width
 * changes. Form lifecycle hooks (new, view, edit, after save) switch the box between read-only and
 * editable and copy the bound field's value into Text. Key and text events of the inner box are
 * raised again as the aa* events. The Return key can move focus to the next control. Helpers parse
 * a cell-range text into a row count and check code input.
 */
using TalriRo;
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PrineVo
{
    /// <summary>
    /// Editor text control for form input used PrineVo framework.
    /// It support bind value to entity (form binding).
    /// </summary>
    [DefaultEvent("aaTextChanged")]
    public partial class TextEditor : BaseEditor
    {
        /// <summary>
        /// While true, focus entering the box and the next mouse down set the selection length to
        /// 0. Every mouse down then resets it to false.
        /// </summary>
        private bool _aaEnter;
        private bool isTextChange;
        /// <summary>
        /// This mirror is what MaxLength returns. It reads 0 until set, even though the designer
        /// gives the inner box 32767.
        /// </summary>
        private int maxLength;
        private bool multiline;
        private Label lblLabel;
        private MetroFramework.Controls.MetroTextBox txtText;
        /// <summary>
        /// Holds designer components, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TextEditor()
        {
            InitializeComponent();
            // These fonts are set after InitializeComponent, so they replace the designer's Segoe
            // UI 11.25 on the control, the label and the box.
            this.Font = FlatGlobalLayout.DefaultTextFont;
            this.lblLabel.Font = FlatGlobalLayout.DefaultLabelFont;
            this.txtText.Font = FlatGlobalLayout.DefaultTextFont;
            this.txtText.Text = "";
            this.txtText.Padding = new Padding(1, 10, 1, 1);
        }

        /// <summary>
        /// Each of these events is raised from the inner box's handler with the inner box as
        /// sender, not this control.
        /// </summary>
        public event aaTextChangedEventHandler aaTextChanged;
        public event aaKeyPressHandler aaKeyPress;
        public event aaKeyUpHandler aaKeyUp;
        public event aaKeyDownHandler aaKeyDown;

        /// <summary>
        /// Gets or sets the char to use for the password masking.
        /// </summary>
        /// <returns>The masking character</returns>
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public char PasswordChar
        {
            get { return this.txtText.PasswordChar; }
            set { this.txtText.PasswordChar = value; }
        }

        /// <summary>
        /// Gets or sets whether the MetroTextBox modifies the case of characters as they are typed.
        /// </summary>
        /// <returns>
        /// One of the <see cref="T:System.Windows.Forms.CharacterCasing" /> values.
        /// </returns>
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public CharacterCasing CharacterCasing
        {
            get => this.txtText.CharacterCasing;
            set { this.txtText.CharacterCasing = value; }
        }

        /// <summary>
        /// Gets or sets the maximum number of characters the user can type into the MetroTextBox control.
        /// </summary>
        /// <returns>The number of characters</returns>
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int MaxLength
        {
            get => this.maxLength;
            set
            {
                this.maxLength = value;
                this.txtText.MaxLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        /// <returns>The text alignment.</returns>
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public HorizontalAlignment aaTextAlign
        {
            get => this.txtText.TextAlign;
            set { this.txtText.TextAlign = value; }
        }

        /// <summary>
        /// Gets whether the editor multiline.
        /// </summary>
        ///
        /// <returns>
        /// Whether the editor multiline.
        /// </returns>
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool aaMultiline
        {
            get => this.multiline;
            set
            {
                this.multiline = value;
                // Multiline changes the box's height and scrollbars, so the layout is redone at
                // once.
                this.txtText.Multiline = value;
                this.SetControlLocation();
            }
        }

        /// <summary>
        /// The width of label.
        /// </summary>
        [Category("Behavior")]
        public override int aaLabelWidth
        {
            get => base.aaLabelWidth;
            set
            {
                base.aaLabelWidth = value;
                // When the label sits above the box, any value set here is replaced by the
                // control's width. For example, with Width 300, setting 100 stores 300, and layout
                // is not redone in that branch.
                if (LabelHorizontal)
                    base.aaLabelWidth = this.Width;
                else
                    SetControlLocation();
            }
        }

        /// <summary>
        /// Render text foreground on control.
        /// </summary>
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color aaForeColor
        {
            get => this.txtText.ForeColor;
            set { this.txtText.ForeColor = value; }
        }

        /// <summary>
        /// Whether the text is empty.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(this.Text);

        public override object GetValue()
        {
            return this.Text;
        }

        public override void SetValue(object value)
        {
            // A null value becomes "". Any other value goes through ToString, so 12 becomes "12".
            this.Text = value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Override text property control.
        /// </summary>
        /// <returns>
        /// The text displayed in the control.
        /// </returns>
        public override string Text
        {
            set => this.txtText.Text = value;
            // Mono's Control constructor reads Text (CreateParams) before the inner box exists.
            get => this.txtText != null ? this.txtText.Text : base.Text;
        }

        /// <summary>
        /// True when the box is read-only and already has text.
        /// </summary>
        public bool IsAutoID => this.txtText.ReadOnly && !this.IsEmpty;

        private void TextEditor_ControlAdded(object sender, ControlEventArgs e)
        {
            this.txtText.Font = this.GetTextFont();
            this.lblLabel.Font = this.GetLabelFont();

            this.lblLabel.ForeColor = FlatGlobalLayout.PrimaryColor;
        }

        protected override void OnSetAllowEdit(bool value)
        {
            // AllowEdit maps to the inner box's ReadOnly flag and nothing else here.
            this.txtText.ReadOnly = !value;
            this.Invalidate();
        }

        /// <summary>
        /// A text without a colon is converted as a whole. A colon splits it into start and end,
        /// giving end minus start, and 0 when the end is not greater. When a part converts to no
        /// positive number, the first run of digits in it is parsed instead. For example, if "A5"
        /// and "A20" convert to 0, the fallback gives 5 and 20, so the result is 15. For "20:5" the
        /// result is 0.
        /// </summary>
        public int GetExcelRowOffset()
        {
            string txt = Text;
            if (string.IsNullOrEmpty(txt))
            {
                return 0;
            }

            try
            {
                if (!txt.Contains(":"))
                {
                    return txt.ToInt(0);
                }

                string[] arr = txt.Split(':');
                int r = arr[0].ToInt(0);
                if (r <= 0)
                {
                    try
                    {
                        r = int.Parse(System.Text.RegularExpressions.Regex.Match(arr[0], @"\d+")
                            .Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                    }
                    catch (Exception ex)
                    {
                        // A part with no digits gives an empty match, so int.Parse throws. The
                        // error is logged and r keeps its earlier value.
                        LogError(ex);
                    }
                }

                int c = arr[1].ToInt(0);
                if (c <= 0)
                {
                    try
                    {
                        c = int.Parse(System.Text.RegularExpressions.Regex.Match(arr[1], @"\d+")
                            .Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                    }
                    catch (Exception ex)
                    {
                        LogError(ex);
                    }
                }

                return c - r <= 0 ? 0 : c - r;

            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return 0;
        }

        /// <summary>
        /// Empty text is valid when aaAllowNull is set or the box is read-only (auto-numbered);
        /// otherwise the code rule check decides and writes its reason into msg.
        /// </summary>
        public bool IsValidNhapMa(ref String msg)
        {
            string txt = Text;
            if (string.IsNullOrEmpty(txt))
            {
                // An auto-numbered box (read-only) gets its number at the save.
                return aaAllowNull || !AllowEdit;
            }

            return StringUtils.KiemTraQuyTacNhapMaChuongTrinh(Text, ref msg);
        }

        /// <summary>
        /// Label above the box: the label spans the width at (1,1), and the box sits under it with
        /// height Height - LabelHeight - 1. For example, 50 - 20 - 1 gives 29. Label beside the
        /// box: the box starts at x = aaLabelWidth. For example, Width 300 with label width 100
        /// gives a 200-wide box at x 100.
        /// </summary>
        protected override void SetControlLocation()
        {
            if (this.LabelHorizontal)
            {
                this.lblLabel.Width = this.Width;
                this.lblLabel.Height = this.LabelHeight;
                this.lblLabel.Location = new Point(1, 1);
                this.txtText.Width = this.Width;
                this.txtText.Location = new Point(0, this.lblLabel.Bottom);
                this.txtText.Height = this.Height - this.LabelHeight - 1;

                if (this.aaMultiline)
                {
                    this.txtText.ScrollBars = ScrollBars.Both;
                }
                else
                {
                    this.txtText.ScrollBars = ScrollBars.None;
                }
            }
            else
            {
                this.lblLabel.Location = new Point(2, 2);
                if (this.aaLabelWidth > 0)
                {
                    this.txtText.Width = this.Width - this.aaLabelWidth;
                    this.txtText.Location = new Point(this.aaLabelWidth, 0);
                }
                else
                {
                    this.txtText.Width = this.Width;
                    this.txtText.Location = new Point(0, 0);
                }

                if (this.aaMultiline)
                {
                    this.txtText.Height = this.Height;
                    this.txtText.Location = new Point(this.aaLabelWidth, 0);
                    this.txtText.ScrollBars = ScrollBars.Both;
                }
                else
                {
                    this.txtText.ScrollBars = ScrollBars.None;
                    this.txtText.Height = this.Height;
                }

                // The side-label layout forces the control height to 26 even when multiline is
                // set, so the Height used above is the height before this reset. Docked to fill, the
                // parent gives the height: under Mono forcing it made the two resize each other without end.
                if (this.Dock != DockStyle.Fill)
                    this.Size = new Size(this.Width, 26);
            }
        }

        protected override void OnLabelChanged()
        {
            // Copies the base class's label field into the visible Label.
            this.lblLabel.Text = this.label;
        }

        private void TextEditor_Resize(object sender, EventArgs e)
        {
            this.SetControlLocation();
            this.Invalidate();
        }

        private void TextEditor_Load(object sender, EventArgs e)
        {
            this.SetControlLocation();
            // Only the label-above layout gets a white background on the control; the box is made
            // white in both layouts.
            if (LabelHorizontal)
            {
                this.BackColor = Color.White;
            }

            this.txtText.BackColor = Color.White;
            this.lblLabel.Text = this.Label;
        }

        private void txtText_Enter(object sender, EventArgs e)
        {
            if (!this._aaEnter)
            {
                return;
            }

            this.txtText.SelectionLength = 0;
        }

        private void txtText_TextChanged(object sender, EventArgs e)
        {
            aaTextChanged?.Invoke(sender, e);
        }

        private void txtText_KeyPress(object sender, KeyPressEventArgs e)
        {
            aaKeyPress?.Invoke(sender, e);
        }

        private void txtText_MouseDown(object sender, MouseEventArgs e)
        {
            if (this._aaEnter)
            {
                this.txtText.SelectionLength = 0;
            }

            this._aaEnter = false;
        }

        private void txtText_KeyDown(object sender, KeyEventArgs e)
        {
            aaKeyDown?.Invoke(sender, e);
        }

        private void txtText_KeyUp(object sender, KeyEventArgs e)
        {
            aaKeyUp?.Invoke(sender, e);
            if (this.isTextChange)
            {
                this.isTextChange = false;
            }

            try
            {
                // The aaKeyUp event has already been raised at this point. Return moves focus to
                // the next control only when aaAcceptNextControl is set and the box is
                // single-line, so multiline boxes keep Return for new lines.
                if (e.KeyCode != Keys.Return || !this.aaAcceptNextControl || this.txtText.Multiline)
                {
                    return;
                }

                this.SetNextControl(this);
            }
            catch (Exception exception)
            {
                this.LogError(exception);
            }
        }

        private void txtText_Leave(object sender, EventArgs e)
        {
        }

        private void txtText_Validated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each call replaces the previous suggestion list instead of adding to it. Suggestions
        /// complete and append while the user types.
        /// </summary>
        public void AddSuggestSource(List<string> sources)
        {
            this.txtText.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.txtText.AutoCompleteSource = AutoCompleteSource.CustomSource;
            AutoCompleteStringCollection col = new AutoCompleteStringCollection();
            col.AddRange(sources.ToArray());
            this.txtText.AutoCompleteCustomSource = col;
        }

        public override void OnNewItem(FormEntityEventArgs e)
        {
            this.txtText.ReadOnly = !this.AllowEdit;
            // The control named txtMaCNBP takes the current user's value instead of the entity's
            // field.
            if ("txtMaCNBP".Equals(this.Name))
            {
                this.Text = CurrentUser.MaCNBP;
            }
            else
            {
                this.BindValue(e);
            }

            this.EnableControls(true);
        }

        public override void OnViewItem(FormEntityEventArgs e)
        {
            // Viewing always makes the box read-only, whatever AllowEdit says.
            this.txtText.ReadOnly = true;
            this.BindValue(e);
            this.EnableControls(false);
        }

        public override void OnAfterSave(FormEntityEventArgs e)
        {
            // The text is left as is after save; only editing is turned off.
            this.txtText.ReadOnly = true;
            this.EnableControls(false);
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            this.txtText.ReadOnly = !this.AllowEdit;
            this.BindValue(e);
            this.EnableControls(true);
        }

        private void BindValue(FormEntityEventArgs e)
        {
            // When the entity has no column for Field, the existing text stays unchanged. A null
            // field value becomes "".
            if (!this.Field.HasColumn(e))
            {
                return;
            }

            object value = this.Field.GetValue(e);
            this.Text = value?.ToString() ?? "";
        }

        /// <summary>
        /// Only the control named txtID2 is checked, and any other name returns "". For txtID2, a
        /// missing-ID line may be added first, and the rule check may then append its own text to
        /// the same msg.
        /// </summary>
        public string ValidateOnSave()
        {
            string msg = "";

            if ("txtID2".Equals(this.Name))
            {
                if (IsMissingID2)
                {
                    msg += "Chưa nhập mã phiếu.\r\n";
                }

                if (StringUtils.KiemTraQuyTacNhapMaChuongTrinh(this.Text, ref msg))
                {
                    return msg;
                }
            }

            return msg;
        }

        private void EnableControls(bool edit)
        {
            // This runs on every lifecycle hook, so txtMaCNBP is always locked. It is refilled
            // from the current user whenever its text is empty.
            if ("txtMaCNBP".Equals(this.Name))
            {
                this.AllowEdit = false;
                this.txtText.ReadOnly = true;
                if (string.IsNullOrEmpty(this.txtText.Text))
                {
                    this.txtText.Text = CurrentUser.MaCNBP;
                }
            }

            if (edit && this.AllowEdit)
            {
                this.lblLabel.ForeColor = SystemColors.ActiveCaptionText;
            }
            else
            {
                this.lblLabel.ForeColor = SystemColors.ActiveCaptionText;
            }
        }

        private void lblLabel_EnabledChanged(object sender, EventArgs e)
        {
            if (this.AllowEdit)
            {
                this.lblLabel.ForeColor = SystemColors.ActiveCaptionText;
            }
            else
            {
                this.lblLabel.ForeColor = SystemColors.ActiveCaptionText;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, and base disposal
            // always follows.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The fonts set here are replaced by the constructor. Anchors let the box stretch left to
        /// right while the label stretches top to bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtText = new MetroFramework.Controls.MetroTextBox();
            this.SuspendLayout();
            // 
            // lblLabel
            // 
            this.lblLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lblLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblLabel.Location = new System.Drawing.Point(5, 3);
            this.lblLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblLabel.Size = new System.Drawing.Size(88, 18);
            this.lblLabel.TabIndex = 1;
            this.lblLabel.Text = "label1";
            // 
            // txtText
            // 
            this.txtText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.txtText.CustomButton.Image = null;
            this.txtText.CustomButton.Location = new System.Drawing.Point(180, 1);
            this.txtText.CustomButton.Name = "";
            this.txtText.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtText.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtText.CustomButton.TabIndex = 1;
            this.txtText.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtText.CustomButton.UseSelectable = true;
            this.txtText.CustomButton.Visible = false;
            this.txtText.Lines = new string[0];
            this.txtText.Location = new System.Drawing.Point(98, 0);
            this.txtText.Margin = new System.Windows.Forms.Padding(0);
            this.txtText.MaxLength = 32767;
            this.txtText.Name = "txtText";
            this.txtText.PasswordChar = '\0';
            this.txtText.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtText.SelectedText = "";
            this.txtText.SelectionLength = 0;
            this.txtText.SelectionStart = 0;
            this.txtText.ShortcutsEnabled = true;
            this.txtText.Size = new System.Drawing.Size(204, 25);
            this.txtText.TabIndex = 2;
            this.txtText.UseSelectable = true;
            this.txtText.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtText.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtText.TextChanged += new System.EventHandler(this.txtText_TextChanged);
            this.txtText.Enter += new System.EventHandler(this.txtText_Enter);
            this.txtText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyDown);
            this.txtText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtText_KeyPress);
            this.txtText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyUp);
            this.txtText.Leave += new System.EventHandler(this.txtText_Leave);
            this.txtText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtText_MouseDown);
            this.txtText.Validated += new System.EventHandler(this.txtText_Validated);
            // 
            // TextEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblLabel);
            this.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.Location = new System.Drawing.Point(0, 3);
            this.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.Name = "TextEditor";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.Size = new System.Drawing.Size(301, 25);
            this.Load += new System.EventHandler(this.TextEditor_Load);
            this.Resize += new System.EventHandler(this.TextEditor_Resize);
            this.ResumeLayout(false);
        }
    }
}
