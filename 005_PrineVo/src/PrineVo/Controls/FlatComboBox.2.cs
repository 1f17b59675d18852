using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// A class provides for Sydara's flat combobox controls.
    /// </summary>
    [DefaultEvent("OnSelectedIndexChanged")]
    public class FlatComboBox : UserControl
    {
        private FlatFillStyle fillStyle;
        private Color solidBackColor, customIconColor, glassBackColor;
        private bool useCustomStyle = false;
        private int customPadding = 1;
        /// <summary>
        /// The real ComboBox sits behind the label. The label mirrors its text and the icon button
        /// opens its list.
        /// </summary>
        private System.Windows.Forms.ComboBox combo = new System.Windows.Forms.ComboBox();
        private IconButton iconCombo = new IconButton();
        private Label labelCombo = new Label();

        /// <summary>
        /// Initializes a new instance of the <see cref="FlatComboBox"/> class.
        /// </summary>
        public FlatComboBox()
        {
            fillStyle = FlatFillStyle.Solid;

            // Layout is suspended so docking is not recomputed as each child is added.
            this.SuspendLayout();

            combo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.5F);
            combo.FormattingEnabled = true;
            combo.Size = new System.Drawing.Size(170, 21);
            combo.SelectedIndexChanged += new System.EventHandler(combo_SelectedIndexChanged);
            combo.DropDownClosed += new EventHandler(dropdown_Closed);
            combo.TextChanged += combo_TextChanged;
            // 
            // iconCombo
            // 
            iconCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            iconCombo.FlatAppearance.BorderSize = 0;
            iconCombo.Size = new System.Drawing.Size(30, 30);
            iconCombo.Dock = System.Windows.Forms.DockStyle.Right;
            iconCombo.BackColor = System.Drawing.Color.White;
            iconCombo.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            IconColor = System.Drawing.Color.FromArgb(47, 168, 210);
            iconCombo.IconSize = 22;
            iconCombo.Location = new System.Drawing.Point(169, 1);
            iconCombo.Cursor = Cursors.Hand;
            iconCombo.Click += new System.EventHandler(iconCombo_Clicked);
            // 
            // labelCombo
            // 
            labelCombo.BackColor = System.Drawing.Color.White;
            labelCombo.Dock = System.Windows.Forms.DockStyle.Fill;
            labelCombo.Location = new System.Drawing.Point(1, 1);
            labelCombo.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            labelCombo.Size = new System.Drawing.Size(168, 30);
            labelCombo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelCombo.Text = "";
            labelCombo.Font = new System.Drawing.Font(FlatGlobalLayout.FontName, FlatGlobalLayout.FontSize);
            labelCombo.Click += new System.EventHandler(label_Clicked);
            labelCombo.KeyDown += label_KeyDown;
            labelCombo.KeyPress += combo_KeyPress;
            labelCombo.KeyUp += label_KeyUp;
            labelCombo.MouseEnter += new System.EventHandler(label_MouseEnter);
            // 
            // FlatComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            // Assigning through the property colours the label and the button in one step.
            CustomBackColor = System.Drawing.Color.White;
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(200, 32);
            // Add order matters for docking. Docking runs from the last added control back to the
            // first, so the right-docked button takes its 30 px before the label fills what
            // remains. Earlier-added controls are on top, so the label covers the combo.
            this.Controls.Add(labelCombo);
            this.Controls.Add(iconCombo);
            // The combo is not docked; OnResize positions it by hand.
            this.Controls.Add(combo);
            this.ResumeLayout(false);
        }
        //Events & Subscribers
        /// <summary>
        /// Occurs when an item changed in combo control.
        /// </summary>
        [Category("Sydara")]
        public event System.EventHandler OnSelectedIndexChanged;
        
        /// <summary>
        /// Gets or sets the fill style of the <see cref="FlatComboBox"/>.
        /// </summary>
        [Category("Sydara")]
        public FlatFillStyle FillStyle
        {
            get => fillStyle;
            set
            {
                fillStyle = value;

                // Outside the designer the value is only stored. Colours are then applied in
                // OnLoad and after the drop-down closes.
                if (!DesignMode)
                    return;
                fillStyleChange();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="FlatComboBox"/> ignores the sydara global style or not.
        /// </summary>
        [Category("Sydara")]
        public bool UseCustomStyle
        {
            get => useCustomStyle;
            set => useCustomStyle = value;
        }
        /// <summary>
        /// Gets or sets the BackColor property for color of <see cref="FlatComboBox"/>.
        /// </summary>
        [Category("Sydara")]
        public Color CustomBackColor
        {
            get => solidBackColor;
            set
            {
                solidBackColor = value;

                labelCombo.BackColor = solidBackColor;
                iconCombo.BackColor = solidBackColor;
            }
        }
        /// <summary>
        /// Gets or sets the glass style BackColor property for color of <see cref="FlatComboBox"/>.
        /// </summary>

        [Category("Sydara")]
        public Color SecondaryBackColor
        {
            // The getter returns CustomBackColor, not the stored glass colour. The setter keeps
            // the glass colour for the click highlight and also applies it as CustomBackColor.
            get => CustomBackColor;
            set
            {
                glassBackColor = value;
                CustomBackColor = glassBackColor;
            }
        }
        /// <summary>
        /// Gets or sets the Padding property for <see cref="FlatComboBox"/>.
        /// </summary>
        [Category("Sydara")]
        public int CustomPadding
        {
            get => customPadding;
            set
            {
                customPadding = value;
                this.Padding = new Padding(customPadding);
                // Calling OnResize repositions the combo for the new padding. Resize subscribers
                // receive null as the event args.
                OnResize(null);
            }
        }
        /// <summary>
        /// Gets or sets the text's Icon color for <see cref="FlatComboBox"/>.
        /// </summary>
        [Category("Sydara")]
        public Color IconColor
        {
            get => iconCombo.IconColor;
            set
            {
                customIconColor = value;
                iconCombo.IconColor = customIconColor;
            }
        }
        /// <summary>
        /// Gets or sets a value specifying the style of the combo box.
        /// </summary>
        [Category("Sydara")]
        public ComboBoxStyle CustomDropDownStype
        {
            get => combo.DropDownStyle;
            set
            {
                combo.DropDownStyle = value;

                // The Simple style shows its list permanently, so the drop button is hidden.
                if (combo.DropDownStyle == ComboBoxStyle.Simple)
                    iconCombo.Visible = false;
                else
                    iconCombo.Visible = true;
            }
        }
        /// <summary>
        /// Gets or sets a value that represents the background color of the combo box's list item area 
        /// to value for the <see cref="FlatComboBox"/>.
        /// </summary>
        [Category("Sydara")]public Color ComboBackColor
        {
            get => combo.BackColor;
            set => combo.BackColor = value;
        }
        /// <summary>
        /// Gets or sets the foreground color of the combo box's list items for the <see cref="FlatComboBox"/>.
        /// </summary>
        [Category("Sydara")]
        public Color ComboForeColor
        {
            get => combo.ForeColor;
            set => combo.ForeColor = value;
        }
        /// <summary>
        /// Gets or sets the foreColor.
        /// </summary>
        [Category("Sydara")]
        public override Color ForeColor
        {
            get => base.ForeColor;
            set
            {
                base.ForeColor = value;
                labelCombo.ForeColor = value;
            }
        }
        /// <summary>
        /// Gets a collection representing collection of items in the combo box.
        /// </summary>
        [Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
        Localizable(true),
        MergableProperty(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Sydara")]
        public ComboBox.ObjectCollection ComboItems
        {
            get => combo.Items;
        }
        /// <summary>
        /// Gets or sets a data source object containing one or more values about which to provide post-completion information.
        /// </summary>
        [Category("Sydara"),
        AttributeProvider(typeof(IListSource)),
        DefaultValue(""),
        RefreshProperties(RefreshProperties.Repaint)]
        public object DataSource
        {
            get => combo.DataSource;
            set => combo.DataSource = value;
        }
        /// <summary>
        /// Gets or sets the property to display in the suggestion list.
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
        Category("Sydara"),
        DefaultValue(""),
        TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design")]
        public string DisplayMember
        {
            get => combo.DisplayMember;
            set => combo.DisplayMember = value;
        }
        /// <summary>
        /// Gets or sets the property of underlying data source to associate with the value of the selected item.
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
        Category("Sydara"),
        DefaultValue("")]
        public string ValueMember
        {
            get => combo.ValueMember;
            set => combo.ValueMember = value;
        }
        /// <summary>
        /// Gets or sets the zero-based index of the currently selected item for the combo box.
        /// </summary>
        [Browsable(false)]
        public int SelectedIndex
        {
            get => combo.SelectedIndex;
            set
            {
                // Negative values are ignored, so the selection cannot be cleared through -1 here.
                if (value < 0)
                    return;
                combo.SelectedIndex = value;
            }
        }
        /// <summary>
        /// Gets the value of the member property specified by the <see cref="FlatComboBox.ValueMember"/> property.
        /// </summary>
        [Browsable(false)]
        public string SelectedValue
        {
            // A missing selected value comes back as an empty string, never null.
            get => combo.SelectedValue == null ? "" : combo.SelectedValue.ToString();
        }
        /// <summary>
        /// Gets the currently selected item in the combo box.
        /// </summary>
        [Browsable(false)]
        public object SelectedItem
        {
            get => combo.SelectedItem;
        }
        /// <summary>
        /// Gets or sets a <see cref="AutoCompleteStringCollection"/> 
        /// to use when the <see cref="AutoCompleteMode"/> property is set to the <see cref="AutoCompleteMode.Suggest"/> 
        /// value or the <see cref="AutoCompleteMode.SuggestAppend"/> value.
        /// </summary>
        [Category("Sydara"),
        Localizable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor)),
        Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get => combo.AutoCompleteCustomSource;
            set => combo.AutoCompleteCustomSource = value;
        }
        /// <summary>
        /// Gets or sets an options that controls how autocompletion works for the <see cref="FlatComboBox"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always), Browsable(true), Category("Sydara")]
        public AutoCompleteMode AutoCompleteMode
        {
            get => combo.AutoCompleteMode;
            set => combo.AutoCompleteMode = value;
        }
        /// <summary>
        /// Gets or sets a source of complete strings used for automatic completion.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always), Browsable(true), Category("Sydara")]
        public AutoCompleteSource AutoCompleteSource
        {
            get => combo.AutoCompleteSource;
            set => combo.AutoCompleteSource = value;
        }
        /// <summary>
        /// Gets or sets the displayed text in the label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        public string Label
        {
            get => labelCombo.Text;
            set => labelCombo.Text = value;
        }
        /// <summary>
        /// Gets or sets the displayed editing field value in the combo box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        public string Text
        {
            get => combo.Text;
            set => combo.Text = value;
        }
        //Methods
        private void fillStyleChange()
        {
            // With UseCustomStyle set, global colours are never applied and the hand-set colours
            // are kept.
            if (useCustomStyle)
                return;

            combo.ForeColor = FlatGlobalLayout.TextColor;
            combo.BackColor = FlatGlobalLayout.ItemBackgroundColor;

            switch (fillStyle)
            {
                case FlatFillStyle.Glass:
                    iconCombo.IconColor = FlatGlobalLayout.SecondaryColor;
                    labelCombo.ForeColor = FlatGlobalLayout.PrimaryTextColor;

                    if (Parent != null)
                        CustomBackColor = Parent.BackColor;

                    // In the dark theme the text colour goes through hgfhfg with 10 before use.
                    glassBackColor = FlatGlobalLayout.Theme == FlatTheme.Dark
                        ? ColorsConverter.hgfhfg(FlatGlobalLayout.TextColor, 10)
                        : FlatGlobalLayout.TextColor;
                    break;
                case FlatFillStyle.Solid:
                    SecondaryBackColor = FlatGlobalLayout.SecondaryColor;
                    // Solid removes the padding so the fill reaches the edges. Setting
                    // CustomPadding also re-places the combo.
                    CustomPadding = 0;

                    labelCombo.ForeColor = Color.White;
                    iconCombo.IconColor = Color.White;
                    CustomBackColor = FlatGlobalLayout.SecondaryColor;
                    break;
            }
        }
        /// <summary>
        /// Erase all text then clear the items of combo.
        /// </summary>
        public void Clear()
        {
            // The label is cleared as well as the items, because the label text is otherwise kept
            // until the combo text changes. Items.Clear throws while a DataSource is bound.
            labelCombo.Text = "";
            combo.Items.Clear();
        }
        //Control Events
        private void combo_TextChanged(object sender, System.EventArgs e) => labelCombo.Text = combo.Text;
        /// <summary>
        /// The combo is focused before opening so keyboard input goes to the list. The colours set
        /// here mark the button as pressed until dropdown_Closed restores them.
        /// </summary>
        private void iconCombo_Clicked(object sender, System.EventArgs e)
        {
            combo.Select();
            combo.DroppedDown = true;

            if (useCustomStyle)
            {
                switch (fillStyle)
                {
                    case FlatFillStyle.Glass:
                        iconCombo.BackColor = glassBackColor;
                        iconCombo.IconColor = Color.FromArgb(0, 174, 219);
                        break;
                    case FlatFillStyle.Solid:
                        iconCombo.BackColor = ColorsConverter.hgfhfg(solidBackColor, 10);
                        iconCombo.IconColor = Color.FromArgb(47, 168, 210);
                        break;
                }
            }
            else
            {
                switch (fillStyle)
                {
                    case FlatFillStyle.Glass:
                        iconCombo.BackColor = Color.White;
                        iconCombo.IconColor = Color.FromArgb(47, 168, 210);
                        SecondaryBackColor = Color.White;
                        break;
                    case FlatFillStyle.Solid:
                        iconCombo.BackColor = ColorsConverter.hgfhfg(FlatGlobalLayout.SecondaryColor, 10);
                        iconCombo.IconColor = Color.FromArgb(47, 168, 210);
                        break;
                }
            }
        }
        /// <summary>
        /// Without a custom style the full global scheme is reapplied. With one, only the button's
        /// background and icon colour are restored from the stored values.
        /// </summary>
        private void dropdown_Closed(object sender, EventArgs e)
        {
            if (!useCustomStyle)
                fillStyleChange();
            else
            {
                iconCombo.BackColor = solidBackColor;
                iconCombo.IconColor = customIconColor;
            }
        }
        private void combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no subscribers nothing happens. Note that the sender passed on is the inner
            // ComboBox, not this control.
            if (OnSelectedIndexChanged == null)
                return;
            OnSelectedIndexChanged(combo, e);
        }
        /// <summary>
        /// The label click is raised as this control's Click, and focus then moves to the combo so
        /// key presses reach it.
        /// </summary>
        private void label_Clicked(object sender, EventArgs e)
        {
            OnClick(e);
            combo.Select();
        }
        /// <summary>
        /// Label events are re-raised as this control's own, because the label covers most of its
        /// surface.
        /// </summary>
        private void label_MouseEnter(object sender, EventArgs e) => OnMouseEnter(e);
        private void label_KeyUp(object sender, KeyEventArgs e) => OnKeyUp(e);
        private void combo_KeyPress(object sender, KeyPressEventArgs e) => OnKeyPress(e);
        private void label_KeyDown(object sender, KeyEventArgs e) => OnKeyDown(e);     
        //Form Events
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The combo matches the label's width and is bottom-aligned with it, with its right
            // edge at Width - Padding.Right. With Width 200, Padding 1 and a 168 px label, X = 200
            // - 168 - 1 = 31.
            combo.Width = labelCombo.Width;
            combo.Location = new System.Drawing.Point(this.Width - combo.Width - this.Padding.Right,
               labelCombo.Bottom - combo.Height);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The control is hidden while colours are applied, so the intermediate states are not
            // painted.
            Visible = false;
            fillStyleChange();
            Visible = true;
        }
    }
}
