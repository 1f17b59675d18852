/*
 * A check box that edits one boolean field of a data form. Assigning Field copies its label, name
 * and editable flag onto the control. OnFormAction then routes each form mode to a handler: new,
 * view and edit apply permissions, set Enabled and load Checked from the field's value through
 * Fields.ToBool. Save preparation and permission modes are handed to UIForms. GetValue and
 * SetValue expose the checked state as a plain object, and pressing Enter moves focus to the next
 * control.
 */
using TalriRo;
using PrineVo.Controls;
using PrineVo.Forms;
using MetroFramework;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    public class AdaCheckBox : CheckBox, ITextEditor
    {
        public MetroColorStyle Style = MetroColorStyle.Blue;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowFieldSetting Setting { get; set; } = new RowFieldSetting() { Visible = true, Enabled = true };
        protected FieldItem field = new FieldItem();
        /// <summary>
        /// Backing flag for AllowEdit. Once it is false, the permission and edit handlers keep the
        /// control disabled.
        /// </summary>
        private bool allowEdit = true;

        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseSelectable { get; set; }
        public bool UseStyleColors { get; set; }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Font = FlatGlobalLayout.DefaultTextFont;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(150, 24);
            this.BackColor = FlatColors.FormBackColor;
            this.UseVisualStyleBackColor = true;

            this.ResumeLayout(false);
        }

        public AdaCheckBox()
        {
            // The key handler is attached before InitializeComponent, so it is in place before any
            // designer-style setup runs.
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AdaCheckBox_KeyUp);
            InitializeComponent();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FieldItem Field
        {
            get => field;
            // A null value is stored, but the label, name and edit flag stay as they were. Later
            // calls such as OnFormAction dereference Field, so null fails there.
            set
            {
                field = value;
                if (field != null)
                {
                    this.Label = field.Label;
                    this.Name = field.Name;
                    AllowEdit = field.Editable;
                }
            }
        }

        [Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowEdit
        {
            get { return allowEdit; }
            set
            {
                allowEdit = value;
                // Setting true does not re-enable the control; only false changes Enabled here.
                if (!value) { this.Enabled = false; }
            }
        }
        /// <summary>
        /// Hides the base property while passing reads and writes straight through to it.
        /// </summary>
        public new bool UseVisualStyleBackColor
        {
            get => base.UseVisualStyleBackColor;
            set => base.UseVisualStyleBackColor = value;
        }

        public string aaLabel
        {
            get => this.Text;
            set
            {
                this.Text = value;
                this.Invalidate();
            }
        }

        public string Label
        {
            get => this.Text;
            set
            {
                this.Text = value;
                this.Invalidate();
            }
        }

        private void AdaCheckBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    MainUI.SelectNextControl(this);
                }
            }
            catch
            {
                // If the first call throws, one more attempt is made, whatever key was pressed,
                // and any second error is swallowed.
                try
                {
                    MainUI.SelectNextControl(this);
                }
                catch { }
            }
        }

        public virtual void OnFormAction(FormEntityEventArgs e)
        {
            // Runs before the mode switch, so Field must be non-null for every mode.
            Field.CurrentControl(this);
            switch (e.Mode)
            {
                case FormEntityMode.NewItem: OnNewItem(e); break;
                case FormEntityMode.ViewItem: OnViewItem(e); break;
                case FormEntityMode.EditItem: OnEditItem(e); break;
                case FormEntityMode.PrepareSave: UIForms.GetValueFromControl(this, e); break;
                case FormEntityMode.SetPermission: UIForms.SetPermission(Setting, this); break;
                case FormEntityMode.AfterSave: Enabled = false; break;
            }
        }

        public void OnNewItem(FormEntityEventArgs e)
        {
            OnSetPermission();
            this.Enabled = AllowEdit;
            // The default is applied first. A non-DBNull field value then overrides it, so the
            // default only shows when the record has no value.
            if (Setting != null && Setting.HasDefault)
            {
                UIForms.ApplyDefaultValue(Setting, this);
            }

            object val = Field.GetValue(e);
            // On DBNull, Checked keeps whatever the default or an earlier record left.
            if (!(val == DBNull.Value))
            {
                Checked = Fields.ToBool(val);
            }
        }

        public void OnViewItem(FormEntityEventArgs e)
        {
            OnSetPermission();
            // View mode always disables the box, regardless of AllowEdit.
            this.Enabled = false;
            Checked = Fields.ToBool(Field.GetValue(e));
        }

        public void OnEditItem(FormEntityEventArgs e)
        {
            OnSetPermission();
            this.Enabled = AllowEdit;
            Checked = Fields.ToBool(Field.GetValue(e));
        }

        public void OnSetPermission()
        {
            if (Setting != null)
            {
                UIForms.SetPermission(Setting, this);
                // SetPermission may enable the control, so a non-editable field is disabled again
                // afterwards.
                if (!AllowEdit) { this.Enabled = false; }
            }
        }

        /// <summary>
        /// Because the base method is not called, the CheckedChanged event is not raised from here.
        /// </summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
        }

        public object GetValue()
        {
            // Returns the checked state as a boxed bool, never DBNull.
            return Checked;
        }

        /// <summary>
        /// Any value accepted by Fields.ToBool can be passed in.
        /// </summary>
        public void SetValue(object value)
        {
            Checked = Fields.ToBool(value);
        }
    }
}
