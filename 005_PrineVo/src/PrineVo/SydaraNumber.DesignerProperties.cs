using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Designer properties of the text box (aa* names) that forms also set on the number box:
    /// label colour, text font, casing, length, lines, locking, select-on-entry, hiding the text
    /// and the minus sign.
    /// </summary>
    public partial class SydaraNumber
    {
        private bool selectAllFocus;
        private bool selectAllHooked;
        private bool negative = true;
        private bool negativeHooked;
        private bool readOnlyAlways;

        [Category("Behavior")]
        public Color aaForeColorLabel
        {
            get { return lblLabel.ForeColor; }
            set { lblLabel.ForeColor = value; }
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
            get { return txtText.CharacterCasing; }
            set { txtText.CharacterCasing = value; }
        }

        [Category("Behavior")]
        public int aaMaxLength
        {
            get { return txtText.MaxLength; }
            set { txtText.MaxLength = value; }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool aaMultiline
        {
            get { return txtText.Multiline; }
            set { txtText.Multiline = value; }
        }

        /// <summary>Always read-only, whatever the form mode: setting it locks the box.</summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool aaReadOnly
        {
            get { return readOnlyAlways; }
            set { readOnlyAlways = value; if (value) ReadOnly = true; }
        }

        /// <summary>The number box takes numbers only in any case; kept for designer code.</summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool aaOnlyNumber { get; set; } = true;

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

        /// <summary>A minus sign can be typed only while this is on.</summary>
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
                    txtText.KeyPress += (s, e) => { if (!negative && e.KeyChar == '-') e.Handled = true; };
                }
            }
        }
    }
}
