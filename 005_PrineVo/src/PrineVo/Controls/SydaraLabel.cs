/*
 * A user control that places a FontAwesome icon box and a text label side by side and presents
 * them as one label. Its public properties forward each value to the matching child control, while
 * the icon character and colour are also kept in fields. When the handle is created the icon
 * colour is reset either to the theme's primary colour or to a fixed blue, depending on
 * UseThemeColor. Resizing keeps both children centred vertically.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Custom Label with Sydara theme
    /// Uses a FontAwesome icon with text side by side
    /// </summary>
    [DefaultProperty("Text")]
    public class SydaraLabel : UserControl
    {
        private FontAwesome.Sharp.IconPictureBox picIcon;
        private Label lblText;
        /// <summary>
        /// Default icon colour, also the colour UpdateColors applies when theme colouring is off.
        /// </summary>
        private Color _iconColor = Color.FromArgb(0, 174, 219);
        private FontAwesome.Sharp.IconChar _iconChar = FontAwesome.Sharp.IconChar.None;
        private bool _useThemeColor = true;

        public SydaraLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text starts at x = 28, which is the 24-pixel icon plus a 4-pixel gap, the same rule
        /// the IconSize setter uses.
        /// </summary>
        private void InitializeComponent()
        {
            picIcon = new FontAwesome.Sharp.IconPictureBox();
            lblText = new Label();
            ((System.ComponentModel.ISupportInitialize)picIcon).BeginInit();
            SuspendLayout();
            // 
            // picIcon
            // 
            picIcon.BackColor = Color.Transparent;
            picIcon.ForeColor = _iconColor;
            picIcon.IconChar = _iconChar;
            picIcon.IconColor = _iconColor;
            picIcon.IconSize = 24;
            picIcon.Location = new Point(0, 0);
            picIcon.Name = "picIcon";
            picIcon.Size = new Size(24, 24);
            picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            picIcon.TabIndex = 0;
            picIcon.TabStop = false;
            // 
            // lblText
            // 
            lblText.AutoSize = true;
            lblText.BackColor = Color.Transparent;
            lblText.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblText.Location = new Point(28, 3);
            lblText.Name = "lblText";
            lblText.Size = new Size(82, 17);
            lblText.TabIndex = 1;
            lblText.Text = "Sydara Label";
            lblText.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // SydaraLabel
            // 
            Controls.Add(picIcon);
            Controls.Add(lblText);
            Name = "SydaraLabel";
            Size = new Size(200, 24);
            BackColor = Color.Transparent;
            ((System.ComponentModel.ISupportInitialize)picIcon).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Text displayed on the label
        /// </summary>
        [Category("Sydara")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            // Before InitializeComponent has created the child label, Text falls back to the base
            // control's value.
            get => lblText != null ? lblText.Text : base.Text;
            set
            {
                base.Text = value;
                if (lblText != null)
                {
                    lblText.Text = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Icon for the FontAwesome icon
        /// </summary>
        [Category("Sydara")]
        public FontAwesome.Sharp.IconChar IconChar
        {
            get => _iconChar;
            set
            {
                _iconChar = value;
                if (picIcon != null)
                {
                    picIcon.IconChar = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Icon color
        /// </summary>
        [Category("Sydara")]
        public Color IconColor
        {
            get => _iconColor;
            set
            {
                _iconColor = value;
                if (picIcon != null)
                {
                    picIcon.IconColor = value;
                    picIcon.ForeColor = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Icon size
        /// </summary>
        [Category("Sydara")]
        public int IconSize
        {
            // Before the icon box exists this reports 24, the size InitializeComponent gives it.
            get => picIcon != null ? picIcon.IconSize : 24;
            set
            {
                if (picIcon != null)
                {
                    picIcon.IconSize = value;
                    picIcon.Size = new Size(value, value);
                    // The text moves to stay 4 pixels right of the icon; for example IconSize 32
                    // puts it at x = 36.
                    lblText.Location = new Point(value + 4, lblText.Location.Y);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Use Sydara theme color
        /// </summary>
        [Category("Sydara")]
        public bool UseThemeColor
        {
            get => _useThemeColor;
            set
            {
                _useThemeColor = value;
                // Applied at once, so switching this replaces any IconColor set before it.
                UpdateColors();
            }
        }

        /// <summary>
        /// Font for the label
        /// </summary>
        [Category("Sydara")]
        public override Font Font
        {
            get => base.Font;
            set
            {
                base.Font = value;
                if (lblText != null)
                {
                    lblText.Font = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Text foreground color
        /// </summary>
        [Category("Sydara")]
        public override Color ForeColor
        {
            get => base.ForeColor;
            set
            {
                base.ForeColor = value;
                if (lblText != null)
                {
                    lblText.ForeColor = value;
                }
                Invalidate();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // On handle creation the colour is recomputed, replacing an IconColor set earlier with
            // the theme colour or the fixed blue.
            UpdateColors();
        }

        private void UpdateColors()
        {
            if (_useThemeColor)
            {
                IconColor = FlatGlobalLayout.PrimaryColor;
            }
            else
            {
                IconColor = Color.FromArgb(0, 174, 219);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (picIcon != null && lblText != null)
            {
                // Centres each child vertically; with Height 24, the 24-pixel icon sits at 0 and
                // the 17-pixel label at 3.
                picIcon.Top = (Height - picIcon.Height) / 2;
                lblText.Top = (Height - lblText.Height) / 2;
            }
        }
    }
}
