/*
 * Combines an icon picture box and an auto-sized label into one control. Public properties store
 * their values in backing fields where they have them and forward them to the child controls. When
 * the handle is created, UpdateColors sets the icon color either to the theme's primary color or
 * to a fixed default, depending on UseThemeColor. Resizing centers both children vertically.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// SydaraLabel - Nhãn tùy biến có kèm Icon, đồng bộ với PrineVo.
    /// </summary>
    [System.ComponentModel.DefaultProperty("Text")]
    public class SydaraLabel : UserControl
    {
        /// <summary>
        /// Declared nullable because the accessors below check them and fall back to base or
        /// default values until InitializeComponent has assigned them.
        /// </summary>
        private IconPictureBox? picIcon;
        private Label? lblText;

        /// <summary>
        /// Starting icon color; UpdateColors uses this same value when theme coloring is off.
        /// </summary>
        private Color _iconColor = Color.FromArgb(0, 174, 219);
        private IconChar _iconChar = IconChar.None;
        private bool _useThemeColor = true;

        public SydaraLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the picture box starts with the
        /// default icon color and IconChar.None.
        /// </summary>
        private void InitializeComponent()
        {
            this.picIcon = new IconPictureBox();
            this.lblText = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon!)).BeginInit();
            this.SuspendLayout();

            // 
            // picIcon
            // 
            this.picIcon.BackColor = Color.Transparent;
            this.picIcon.ForeColor = _iconColor;
            this.picIcon.IconChar = _iconChar;
            this.picIcon.IconColor = _iconColor;
            this.picIcon.IconSize = 24;
            this.picIcon.Location = new Point(0, 0);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(24, 24);
            this.picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picIcon.TabIndex = 0;
            this.picIcon.TabStop = false;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.BackColor = Color.Transparent;
            this.lblText.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblText.Location = new Point(28, 3);
            this.lblText.Name = "lblText";
            this.lblText.Size = new Size(82, 17);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "Sydara Label";
            this.lblText.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // this (UserControl)
            // 
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblText);
            this.Name = "SydaraLabel";
            this.Size = new Size(200, 24);
            this.BackColor = Color.Transparent;

            ((System.ComponentModel.ISupportInitialize)(this.picIcon!)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Properties

        [System.ComponentModel.Category("Sydara")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            // Once the label exists, its text is the source of truth; base.Text is also kept in
            // sync by the setter.
            get => lblText != null ? lblText.Text : base.Text;
            set
            {
                base.Text = value;
                if (lblText != null)
                {
                    lblText.Text = value;
                }
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Sydara")]
        public IconChar IconChar
        {
            get => _iconChar;
            set
            {
                _iconChar = value;
                if (picIcon != null)
                {
                    picIcon.IconChar = value;
                }
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Sydara")]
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
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Sydara")]
        public int IconSize
        {
            // Before the picture box exists, the getter reports 24 and the setter only
            // invalidates.
            get => picIcon != null ? picIcon.IconSize : 24;
            set
            {
                if (picIcon != null)
                {
                    picIcon.IconSize = value;
                    picIcon.Size = new Size(value, value);
                    // Keeps a 4-pixel gap after the icon: size 32 moves the label to X 36, while
                    // the default 24 gives the 28 set in InitializeComponent. The label's Y is
                    // kept.
                    lblText!.Location = new Point(value + 4, lblText.Location.Y);
                }
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Sydara")]
        public bool UseThemeColor
        {
            get => _useThemeColor;
            set
            {
                _useThemeColor = value;
                // Setting this overwrites IconColor at once, replacing any color assigned earlier.
                UpdateColors();
            }
        }

        [System.ComponentModel.Category("Sydara")]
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
                this.Invalidate();
            }
        }

        [System.ComponentModel.Category("Sydara")]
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
                this.Invalidate();
            }
        }

        #endregion

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The color is applied again at handle creation, so an IconColor set before then, for
            // example in the designer, is replaced by the theme or default color.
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
                // Centering uses integer division: a control 40 high with a 24-pixel icon puts the
                // icon's top at 8.
                picIcon.Top = (this.Height - picIcon.Height) / 2;
                lblText.Top = (this.Height - lblText.Height) / 2;
            }
        }
    }
}
