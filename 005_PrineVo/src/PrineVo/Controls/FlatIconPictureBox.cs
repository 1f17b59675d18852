/*
 * An icon picture box whose colour follows the global flat theme and which reacts to the mouse and
 * to an attached flat context menu. Entering the control saves the icon size and enlarges it by 2,
 * and in Supernova style it also saves the icon colour and swaps in the primary colour captured at
 * handle creation; leaving restores the saved values. Clicking opens the assigned FlatMenuStrip at
 * the bottom-right. While that menu is visible the onClicking flag suspends the hover handlers, so
 * the enlarged look stays until the menu hides and restores the saved size and colour.
 */
using FontAwesome.Sharp;
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public class FlatIconPictureBox : IconPictureBox
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Supernova hover colour, taken from the primary colour when the handle is created;
        /// outside Supernova style it is never read.
        /// </summary>
        private Color temporalBackColor;
        private Color temporalIconColor;
        /// <summary>
        /// Size saved before the hover enlargement and written back on leave or menu close; for
        /// example 25 grows to 27 on enter and returns to 25.
        /// </summary>
        private int temporalIconSize;
        /// <summary>
        /// True while the flat menu is visible; MouseEnter and MouseLeave return early during that
        /// time.
        /// </summary>
        private bool onClicking = false;
        /// <summary>
        /// When true, SetColors returns at once and IconColor keeps whatever value it was given.
        /// </summary>
        private bool _Customizeable = false;
        private bool _AutoTheme = false;
        private FlatContextMenuStrip ctxMenuStrip;

        public FlatIconPictureBox()
        {
            IconChar = IconChar.Github;
            IconColor = Color.Crimson;
            IconSize = 25;
            BackColor = Color.Transparent;
            SizeMode = PictureBoxSizeMode.AutoSize;
            Cursor = Cursors.Hand;

            HandleCreated += FlatIconPictureBox_HandleCreated;
            MouseEnter += FlatIconPictureBox_MouseEnter;
            MouseLeave += FlatIconPictureBox_MouseLeave;
        }

        /// <summary>
        /// Hidden from the designer, and any value assigned to it is discarded, so menus reach this
        /// control only through FlatMenuStrip.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        public new ContextMenuStrip ContextMenuStrip
        {
            get => base.ContextMenuStrip;
            set { return; }
        }

        [Category("Sydara")]
        public FlatContextMenuStrip FlatMenuStrip
        {
            get => ctxMenuStrip;
            set
            {
                ctxMenuStrip = value;
                // The VisibleChanged and Click handlers are wired only when a non-null menu is
                // assigned, so a click opens nothing until a menu is set.
                if (ctxMenuStrip != null)
                {
                    ctxMenuStrip.VisibleChanged += FlatMenuStrip_VisibleChanged;
                    Click += FlatIconPictureBox_Click;
                }
            }
        }

        [Category("Sydara")]
        public bool AutoTheme
        {
            get => _AutoTheme;
            set
            {
                _AutoTheme = value;
                // At design time the colour is recomputed at once; at run time it is applied when
                // the handle is created.
                if (DesignMode) SetColors();
            }
        }

        [Category("Sydara")]
        public bool Customizeable
        {
            get => _Customizeable;
            set => _Customizeable = value;
        }

        private void OpenContextMenu()
        {
            try
            {
                // A failure while showing the menu is logged and not rethrown to the click
                // handler.
                ctxMenuStrip.Show(this, FlatContextMenuPosition.BottomRight);
            }
            catch (Exception ex)
            {
                log.Error("Show ctm {0}", ex.Message, ex);
            }
        }

        private void SetColors()
        {
            // The checks run in priority order: Customizeable, then AutoTheme's text colour, then
            // a brightened text colour for Dark or Light Supernova, and WhiteSmoke for every other
            // combination.
            if (_Customizeable) return;

            if (_AutoTheme) IconColor = FlatGlobalLayout.TextColor;
            else if (FlatGlobalLayout.Theme == FlatTheme.Dark && FlatGlobalLayout.Style == FlatThemeStyle.Supernova)
                IconColor = ColorsConverter.GetColorBright(FlatGlobalLayout.TextColor, 65);
            else if (FlatGlobalLayout.Theme == FlatTheme.Light && FlatGlobalLayout.Style == FlatThemeStyle.Supernova)
                IconColor = ColorsConverter.GetColorBrighter(FlatGlobalLayout.TextColor, 25);
            else
                IconColor = Color.WhiteSmoke;
        }

        private void FlatIconPictureBox_HandleCreated(object sender, EventArgs e)
        {
            SetColors();
            if (FlatGlobalLayout.Style != FlatThemeStyle.Supernova) return;
            temporalBackColor = FlatGlobalLayout.PrimaryColor;
        }

        private void FlatIconPictureBox_MouseEnter(object sender, EventArgs e)
        {
            // While the menu is open the icon is already enlarged and recoloured.
            if (onClicking) return;

            // Saved before enlarging so MouseLeave can restore the exact earlier size.
            temporalIconSize = IconSize;
            IconSize = IconSize + 2;

            // Outside Supernova only the size changes on hover, and the colour is left as is.
            if (FlatGlobalLayout.Style != FlatThemeStyle.Supernova) return;
            temporalIconColor = IconColor;
            IconColor = temporalBackColor;
        }

        private void FlatIconPictureBox_MouseLeave(object sender, EventArgs e)
        {
            if (onClicking) return;

            IconSize = temporalIconSize;
            if (FlatGlobalLayout.Style == FlatThemeStyle.Supernova) IconColor = temporalIconColor;
        }

        private void FlatIconPictureBox_Click(object sender, EventArgs e)
        {
            OpenContextMenu();
        }

        private void FlatMenuStrip_VisibleChanged(object sender, EventArgs e)
        {
            if (DesignMode) return;

            if (ctxMenuStrip.Visible)
            {
                onClicking = true;
            }
            else
            {
                onClicking = false;
                // When the menu closes, the hover state is undone here; a negative saved size
                // falls back to 25, the constructor's default.
                IconSize = temporalIconSize < 0 ? 25 : temporalIconSize;
                if (FlatGlobalLayout.Style == FlatThemeStyle.Supernova) IconColor = temporalIconColor;
            }
        }
    }
}
