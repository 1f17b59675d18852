using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Older designer properties of the text box (aa* names): label colour, text font, casing,
    /// length, select-on-entry, hiding the text, the minus sign of a number box, the message shown
    /// when a required box is left empty, and the text read or written as a number.
    /// </summary>
    public partial class SydaraTextBox
    {
        private bool selectAllFocus;
        private bool selectAllHooked;
        private bool negative = true;
        private bool negativeHooked;
        private string errorMessage;
        private ErrorProvider errorProvider;

        [Category("Behavior")]
        public Color aaForeColorLabel
        {
            get { return lblLabel.ForeColor; }
            set { lblLabel.ForeColor = value; }
        }

        /// <summary>Draws a single line around the text part; off leaves it without a frame.</summary>
        [Category("Behavior")]
        public bool aaBorderLine
        {
            get { return txtText.BorderStyle != BorderStyle.None; }
            set { txtText.BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
        }

        [Category("Behavior")]
        public Font aaFontText
        {
            get { return txtText.Font; }
            set { if (value != null) txtText.Font = value; }
        }

        [Category("Behavior")]
        public CharacterCasing aaCharacterCasing
        {
            get { return CharacterCasing; }
            set { CharacterCasing = value; }
        }

        [Category("Behavior")]
        public int aaMaxLength
        {
            get { return MaxLength; }
            set { MaxLength = value; }
        }

        /// <summary>Entering the box selects its whole text.</summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool aaSelectAllFocus
        {
            get { return selectAllFocus; }
            set
            {
                selectAllFocus = value;
                if (value && !selectAllHooked)
                {
                    selectAllHooked = true;
                    // Deferred, so the mouse click that gave the focus does not undo the selection.
                    txtText.Enter += (s, e) => { if (selectAllFocus && IsHandleCreated) BeginInvoke((MethodInvoker)txtText.SelectAll); };
                }
            }
        }

        /// <summary>Shows or hides the text part; the label stays.</summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool aaVisibleText
        {
            get { return txtText.Visible; }
            set { txtText.Visible = value; }
        }

        /// <summary>A number box (aaOnlyNumber) accepts a minus sign only while this is on.</summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool aaNegative
        {
            get { return negative; }
            set
            {
                negative = value;
                if (!value && !negativeHooked)
                {
                    negativeHooked = true;
                    txtText.KeyPress += (s, e) => { if (!negative && aaOnlyNumber && e.KeyChar == '-') e.Handled = true; };
                }
            }
        }

        /// <summary>Shown beside the box when a required box (aaAllowNull off) is left empty.</summary>
        [Category("Behavior")]
        [DefaultValue(null)]
        public string aaErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorProvider == null)
                {
                    errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                    txtText.Leave += (s, e) => errorProvider.SetError(this, !aaAllowNull && IsEmpty ? errorMessage ?? "" : "");
                    Disposed += (s, e) => errorProvider.Dispose();
                }
                errorMessage = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int IntValue
        {
            get { return TalriRo.Fields.ToInt(Text); }
            set { Text = value.ToString(); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double NumValue
        {
            get { return TalriRo.Fields.ToDouble(Text); }
            set { Text = string.IsNullOrEmpty(aaCustomFormat) ? value.ToString() : value.ToString(aaCustomFormat); }
        }
    }
}
