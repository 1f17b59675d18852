using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// Flat icon button of the settings and dialog screens. It paints like the toolbar buttons
    /// (rounded corners, BorderSize/BorderColor, icon and caption), and adds a dialog preset
    /// (ButtonDialog: Confirm, Cancel, Delete …), a fill style (Solid = filled with the accent,
    /// Glass = white with an accent border) and a border colour for the hovered state.
    /// </summary>
    [ToolboxItem(true)]
    public class FlatButton : IconButtonBase
    {
        private ButtonDialog buttonDialog = PrineVo.Controls.ButtonDialog.Normal;
        private FlatFillStyle fillStyle = FlatFillStyle.Glass;
        private Color hoverBorderColor = Color.Empty;

        public FlatButton()
        {
            BackColor = Color.White;
            ForeColor = FlatGlobalLayout.TextColor;
            UseVisualStyleBackColor = false;
            Font = FlatGlobalLayout.ButtonFont;
            IconSize = 16;
            IconColor = FlatGlobalLayout.PrimaryColor;
            BorderRadius = 4;
            FlatAppearance.BorderColor = FlatGlobalLayout.PrimaryColor;
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        /// <summary>
        /// Dialog preset. Confirm, Cancel and Delete set their own colours; the others follow
        /// FillStyle and the theme.
        /// </summary>
        [Category("Sydara")]
        [DefaultValue(PrineVo.Controls.ButtonDialog.Normal)]
        public ButtonDialog ButtonDialog
        {
            get => buttonDialog;
            set
            {
                buttonDialog = value;
                if (UseThemeColor || IsPreset)
                    RefreshVariant();
            }
        }

        [Category("Sydara")]
        [DefaultValue(FlatFillStyle.Glass)]
        public FlatFillStyle FillStyle
        {
            get => fillStyle;
            set
            {
                fillStyle = value;
                if (UseThemeColor)
                    RefreshVariant();
                Invalidate();
            }
        }

        /// <summary>Border colour while the mouse is over the button; empty keeps BorderColor.</summary>
        [Category("Sydara")]
        public Color HoverBorderColor
        {
            get => hoverBorderColor;
            set
            {
                hoverBorderColor = value;
                Invalidate();
            }
        }

        private bool IsPreset =>
            buttonDialog == PrineVo.Controls.ButtonDialog.Confirm || buttonDialog == PrineVo.Controls.ButtonDialog.Cancel || buttonDialog == PrineVo.Controls.ButtonDialog.Delete;

        /// <summary>Re-applies the theme colour (FlatGlobalLayout.ApplyThemeColorToControl).</summary>
        public void ApplyThemeColor()
        {
            RefreshVariant();
        }

        protected override void ApplyVariantColors()
        {
            if (Variant != ButtonVariant.Classic)
            {
                base.ApplyVariantColors();
                return;
            }
            Color accent = Accent;
            switch (buttonDialog)
            {
                case PrineVo.Controls.ButtonDialog.Confirm:
                    SetColors(accent, Color.White, Color.White, accent);
                    return;
                case PrineVo.Controls.ButtonDialog.Cancel:
                    SetColors(Color.White, Color.FromArgb(71, 85, 105), Color.FromArgb(100, 116, 139), Color.FromArgb(203, 213, 225));
                    return;
                case PrineVo.Controls.ButtonDialog.Delete:
                    SetColors(SydaraTheme.Danger, Color.White, Color.White, SydaraTheme.Danger);
                    return;
            }
            if (!UseThemeColor)
                return;
            if (fillStyle == FlatFillStyle.Solid)
                SetColors(accent, Color.White, Color.White, accent);
            else
            {
                IconColor = accent;
                FlatAppearance.BorderColor = accent;
                if (!hoverBorderColor.IsEmpty)
                    hoverBorderColor = SydaraTheme.ReadableOnWhite(accent);
            }
        }

        protected override Color BorderColorFor(bool hover)
        {
            return hover && !hoverBorderColor.IsEmpty ? hoverBorderColor : base.BorderColorFor(hover);
        }
    }
}
