/*
 * A check box editor that binds a boolean field to a data-entry form. Assigning Field copies that
 * field's label, name and editable flag onto the control. OnFormAction routes each form mode to a
 * handler. New, view and edit modes apply permissions, set Enabled, and load Checked from the
 * field's value. PrepareSave hands the control to UIForms to read its value back, and AfterSave
 * disables it. Pressing Enter moves focus to the next control through the main UI.
 */
using PrineVo.Controls;
using PrineVo.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MetroFramework;
namespace PrineVo
{
    public class AdaCheckBox : CheckBox, ITextEditor
    {
        public MetroColorStyle Style = MetroColorStyle.Blue;

        /// <summary>
        /// Starts visible and enabled. It is passed to UIForms.SetPermission both from the
        /// SetPermission mode and from OnSetPermission, which skips the call when Setting is null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowFieldSetting Setting { get; set; } = new RowFieldSetting()
        { Visible = true, Enabled = true };

        /// <summary>
        /// Starts as an empty FieldItem, so Field is non-null until a caller assigns null.
        /// </summary>
        protected FieldItem field = new FieldItem();

        private bool allowEdit = true;

        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseSelectable { get; set; }
        public bool UseStyleColors { get; set; }

        public AdaCheckBox()
        {
            this.KeyUp += AdaCheckBox_KeyUp;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AdaCheckBox
            // 
            this.Font = PrineVo.Controls.FlatGlobalLayout.DefaultTextFont;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(150, 24);
            BackColor = FlatColors.FormBackColor;
            UseVisualStyleBackColor = true;
            this.ResumeLayout(false);

        }
        void AdaCheckBox_Resize(object sender, EventArgs e)
        {

        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FieldItem Field
        {
            get => field;
            // A null value is stored but leaves Label, Name and AllowEdit unchanged. A non-null
            // value overwrites all three from the field.
            set
            {
                field = value;
                if (field != null)
                {
                    Label = field.Label;
                    Name = field.Name;
                    AllowEdit = field.Editable;
                }
            }
        }
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowEdit
        {
            get { return allowEdit; }

            set
            {
                allowEdit = value;
            }
        }

        public new bool UseVisualStyleBackColor
        {
            get
            {
                return base.UseVisualStyleBackColor;
            }
            set
            {
                base.UseVisualStyleBackColor = value;
            }
        }
        /// <summary>
        /// Same backing value as Label: both read and write Text and repaint.
        /// </summary>
        public string aaLabel
        {
            get { return this.Text; }

            set
            {
                this.Text = value;
                this.Invalidate();
            }

        }

        public string Label
        {
            get { return this.Text; }

            set
            {
                this.Text = value;
                this.Invalidate();
            }

        }
        /// <summary>
        /// If moving focus throws, the move is tried once more, and a second failure is ignored.
        /// </summary>
        private void AdaCheckBox_KeyUp(object sender, KeyEventArgs e)

        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    TalriRo.MainUI.SelectNextControl(this);
                }
            }
            catch
            {
                try
                {
                    TalriRo.MainUI.SelectNextControl(this);
                }
                catch
                {
                }
            }

        }
        #region Methods

        public virtual void OnFormAction(FormEntityEventArgs e)
        {

            // Field is used before dispatch, so every mode below relies on Field being assigned.
            Field.CurrentControl(this);
            switch (e.Mode)
            {
                case FormEntityMode.NewItem:
                    OnNewItem(e);
                    break;
                case FormEntityMode.ViewItem:
                    OnViewItem(e);
                    break;
                case FormEntityMode.EditItem:
                    OnEditItem(e);
                    break;
                case FormEntityMode.PrepareSave:

                    // PrepareSave reads the current Checked state back into the entity through
                    // UIForms, using GetValue below.
                    UIForms.GetValueFromControl(this,e);
                    break;
                case FormEntityMode.SetPermission:
                    UIForms.SetPermission(Setting, this);
                    break;
                case FormEntityMode.AfterSave:
                    // After a save the box stays disabled until the next New or Edit mode
                    // re-enables it from AllowEdit.
                    this.Enabled = false;
                    break;
                default:
                    break;
            }
        }

        public void OnNewItem(FormEntityEventArgs e)
        {
            OnSetPermission();
            // Enabled is set after permissions are applied, so AllowEdit has the last word on
            // whether the box can be clicked.
            Enabled = AllowEdit;
            var value = Field.GetValue(e);
            // A DBNull value leaves Checked as it was, so a new record keeps the box's current
            // state instead of being forced to false.
            if (value != DBNull.Value)
            {
                Checked = TalriRo.Fields.ToBool(value);
            }
        }

        public void OnViewItem(FormEntityEventArgs e)
        {
            OnSetPermission();
            // View mode disables the box even when AllowEdit is true.
            this.Enabled = false;
            Checked = TalriRo.Fields.ToBool(Field.GetValue(e));
        }

        public void OnEditItem(FormEntityEventArgs e)
        {
            OnSetPermission();
            Enabled = AllowEdit;
            Checked = TalriRo.Fields.ToBool(Field.GetValue(e));
        }
        public void OnSetPermission()
        {
            if (Setting != null)
            {
                UIForms.SetPermission(Setting, this);
            }
        }

        #endregion



        /// <summary>
        /// The base method is not called, so CheckedChanged handlers attached to this control are
        /// not raised.
        /// </summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Returns the boxed bool, not DBNull, so an unchecked box always yields false.
        /// </summary>
        public object GetValue()
        {
            return Checked;
        }

        public void SetValue(object value)
        {
            Checked = TalriRo.Fields.ToBool(value);
        }
    }
}
