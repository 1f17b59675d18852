/*
 * A form editor that shows a start and an end date picker side by side and offers a popup calendar
 * for picking both at once. The popup wraps a dropdown control; when a range is picked there, it
 * is pushed into both pickers. Edits to either picker raise this editor's DateChanged with the
 * current pair. The dropdown's Start runs on Load outside design mode. Two small wrapper classes
 * at the end expose only the start or only the end date, including as an SQL string through
 * DateUtils.
 */
using TalriRo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Controls;
using FontAwesome.Sharp;

namespace PrineVo
{
    [DefaultEvent("DateChanged")]
    public partial class DateRangePickerEditor : BaseEditor
    {
        #region Properties/Events

        /// <summary>
        /// Raised with both picker values when either picker changes or a range is chosen in the
        /// popup.
        /// </summary>
        public event EventHandler<SelectionRange> DateChanged;

        public override string Text
        {
            get => Label;
            set => Label = value;
        }

        public DateTime Start => dtpStart.Value;

        public DateTime End => dtpEnd.Value;

        public string SelectionMode
        {
            get => dropdown?.SelectionMode;
            set => dropdown.SelectionMode = value;
        }

        bool IsInGrid => Parent != null && Parent as AdaGrid != null;
        
        #endregion
        public DateRangePickerEditor()
        {
            InitializeComponent();
            
            dropdown.DateChanged += Dropdown_DateChanged;
            // The dropdown is handed to the popup rather than added to Controls, so the popup
            // shows it and this control only listens to its DateChanged.
            popup = new Custom.SydaraDropdown.PopupEditor(dropdown);
            popup.AutoClose = true;
            
        }
        /// <summary>
        /// The dropdown and popup are not in this control's Controls collection, so base.Dispose
        /// does not release them. They are disposed here and set to null so a second call skips
        /// them, and errors are logged rather than thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            try
            {
                if (dropdown != null)
                {
                    dropdown.Dispose();
                    dropdown = null;
                }
                if (popup != null)
                {
                    popup.Dispose();
                    popup = null;
                }
            }
            catch (Exception ex) { LogError(ex); }
        }
        /// <summary>
        /// Only the start date is returned; the end date is read through End.
        /// </summary>
        public override object GetValue()
        {
            return dtpStart.Value;
        }
        public override void SetValue(object value)
        {
            
        }
        private void AdaDateTimePicker_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            try
            {
                dropdown.Start();
            }
            catch(Exception ex) { LogError(ex); }
        }
        /// <summary>
        /// For an end-date-only editor, the start picker and the separator are hidden and the width
        /// shrinks by the start picker's width, e.g. 339 - 105 = 234 with the designer sizes.
        /// </summary>
        public void HideStart()
        {
            dtpStart.Visible = false;
            lblDenNgayTop.Visible = false;
            label = "Đến ngày";
            lblDropdown.Text = label;
            
            Width -= dtpStart.Width;
        }
        /// <summary>
        /// For a start-only editor; the separator stays visible and the width drops by the end
        /// picker's width, e.g. 339 - 106 = 233.
        /// </summary>
        public void HideEnd()
        {
            dtpEnd.Visible = false;
            label = "Từ ngày";
            lblDropdown.Text = label;
    
            Width -= dtpEnd.Width;
        }
        protected override void OnLabelChanged()
        {
            lblDropdown.Text = label;
        }
        /// <summary>
        /// With a horizontal label, the pickers sit under the label and take the full width and the
        /// remaining height; otherwise they start right of the label width. With _aaLabelWidth 82
        /// and Width 339, the panel starts at x 82 and is 257 wide, as in the designer.
        /// </summary>
        protected override void SetControlLocation()
        {
            lblDropdown.Location = new Point(2, 5);

            if (LabelHorizontal)
            {
                flpContent.Location = new Point(0, lblDropdown.Bottom);
                flpContent.Height = Height - LabelHeight;
                flpContent.Width = Width;
            }
            else
            {
                flpContent.Location = new Point(this._aaLabelWidth, 0);
                flpContent.Height = Height;
                flpContent.Width = Width - this._aaLabelWidth;
            }
        }       
        public override void OnNewItem(FormEntityEventArgs e)
        {
            
        }

        public override void OnViewItem(FormEntityEventArgs e)
        {
            
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            
        }

        private void DateRangePickerEditor_Click(object sender, EventArgs e)
        {
            ShowPopup();
        }
        private void dtpStart_ValueChanged(object sender, EventArgs e)
        {
            BindValue();
        }

        private void dtpEnd_ValueChanged(object sender, EventArgs e)
        {
            BindValue();
        }
        /// <summary>
        /// Design mode is skipped so designer-time value changes do not reach handlers.
        /// </summary>
        private void BindValue()
        {
            if (DesignMode) return;
            DateChanged?.Invoke(this, new SelectionRange(dtpStart.Value, dtpEnd.Value));
        }
        private void ShowPopup()
        {
            // The popup is anchored to the start picker.
            popup.Show(dtpStart);
        }       
        /// <summary>
        /// Setting each picker raises its ValueChanged and so BindValue. When both dates differ,
        /// listeners first get the new start with the old end, then the new pair, then this final
        /// call with the dropdown's range.
        /// </summary>
        private void Dropdown_DateChanged(object sender, SelectionRange e)
        {
            if (DesignMode) return;
            dtpStart.Value = e.Start;
            dtpEnd.Value = e.End;
            DateChanged?.Invoke(this, e);
        }

        private void btnDropDown_Click(object sender, EventArgs e)
        {
            ShowPopup();
        }
    }
    /// <summary>
    /// Wraps the start date as a value object; Value and aaValue read and write the same picker.
    /// </summary>
    public class DateRangeEditorStartValue
    {
        protected DateRangePickerEditor Editor;
        public DateRangeEditorStartValue(DateRangePickerEditor editor)
        {
            Editor = editor;
        }
        public DateTime Value
        {
            get => Editor.Start;
            set
            {
                Editor.dtpStart.Value = value;
            }
        }
        public DateTime aaValue
        {
            get => Editor.Start;
            set
            {
                Editor.dtpStart.Value = value;
            }
        }
        public string SqlValue => DateUtils.SqlValue(Editor.Start);
    }
    /// <summary>
    /// The end-date counterpart with the same shape.
    /// </summary>
    public class DateRangeEditorEndValue
    {
        protected DateRangePickerEditor Editor;
        public DateRangeEditorEndValue(DateRangePickerEditor editor)
        {
            Editor = editor;
        }
        public DateTime Value 
        {  
            get => Editor.End;
            set
            {
                Editor.dtpEnd.Value = value;
            }
        }
        public DateTime aaValue
        {
            get => Editor.End;
            set
            {
                Editor.dtpEnd.Value = value;
            }
        }
        public string SqlValue => DateUtils.SqlValue(Editor.End);
    }
}
