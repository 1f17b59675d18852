/*
 * A clickable FontAwesome icon that grows 2 pixels on hover and, under the Supernova style, also
 * takes a hover colour; clicking it opens an attached FlatContextMenuStrip below itself. While
 * that menu is open, mouse enter and leave are ignored so the enlarged, recoloured state stays.
 * When the menu closes, the size and colour saved on mouse enter are restored. Its idle colour
 * comes from the global theme unless Customizeable is set.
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
        /// Holds the colour from before the hover, not the hover colour; mouse leave and menu close
        /// restore it.
        /// </summary>
        private Color IconHoverColor;
        /// <summary>
        /// The hover colour, set to the primary colour at handle creation under Supernova only.
        /// </summary>
        private Color CurrentColorIcon;
        /// <summary>
        /// Size before the hover began, restored when the mouse leaves or the menu closes.
        /// </summary>
        private int currentIconSize;
        private bool isMenuStripVisible = false;
        private bool customizeable;
        private bool isWarningMessage;
        private FlatContextMenuStrip ctxMenuStrip;

        public FlatIconPictureBox()
        {
            IconChar = IconChar.Github;
            IconColor = Color.Crimson;
            IconSize = 25;
            BackColor = Color.Transparent;
            this.SizeMode = PictureBoxSizeMode.AutoSize;
            Cursor = Cursors.Hand;

            HandleCreated += FlatCustomPictureBox_HandleCreated;
            MouseEnter += IconButton_MouseEnter;
            MouseLeave += FlatCustomPictureBox_MouseLeave;
        }

        [ReadOnly(true)]
        [Browsable(false)]
        new public ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return base.ContextMenuStrip;
            }
            set
            {
            }
        }

        [Category("Sydara")]
        public FlatContextMenuStrip FlatMenuStrip 
        { 
            get
            {
                return ctxMenuStrip;
            }

            set
            {
                // Attaching a menu wires up its VisibleChanged and the click that opens it; null
                // only clears the field.
                ctxMenuStrip = value;
                if (ctxMenuStrip == null)
                    return;
                ctxMenuStrip.VisibleChanged += CtxMenuStrip_VisibleChanged;
                Click += Fp_Click;
            } 
        }

        [Category("Sydara")]
        public bool Warning_Text_Color
        {
            get
            {
                return isWarningMessage;
            }
            // The colour is recomputed right away only in the designer; at runtime it is applied
            // when the handle is created.
            set
            {
                isWarningMessage = value;

                //Actualizar en el area de diseño
                if (!DesignMode)
                    return;
                SetIconColor();
            }
        }

        //Nueva propiedad
        [Category("Sydara")]
        public bool Customizeable
        {
            get
            {
                return customizeable;
            }
            set
            {
                customizeable = value;
            }
        }

        private void ShowDropdownMenu()
        {
            try
            {
                //Visualizar el menú contextual
                ctxMenuStrip.Show(this, FlatContextMenuPosition.BottomRight);
            }
            catch (Exception e)
            {
                // Failures to show the menu are logged, not shown to the user.
                log.Error("Show ctm {0}", e.Message, e);
            }
        }

        #region Internal Methods

        /// <summary>
        /// Customizeable leaves IconColor as it was. A warning uses the text colour; Supernova
        /// lightens the text colour by 65 in dark theme or darkens it by 25 in light theme; every
        /// other case gets WhiteSmoke.
        /// </summary>
        private void SetIconColor()
        {
            //Not continue
            if (customizeable)
                return;

            //Item color
            if (isWarningMessage)
            {
                IconColor = FlatGlobalLayout.TextColor;
                return;
            }

            if (FlatGlobalLayout.Theme == FlatTheme.Dark && FlatGlobalLayout.Style == FlatThemeStyle.Supernova)
                IconColor = ColorsConverter.Lighten(FlatGlobalLayout.TextColor, 65);
            else if (FlatGlobalLayout.Theme == FlatTheme.Light && FlatGlobalLayout.Style == FlatThemeStyle.Supernova)
                IconColor = ColorsConverter.Darken(FlatGlobalLayout.TextColor, 25);
            else
                IconColor = Color.WhiteSmoke;
        }

        #endregion

        #region Events

        private void FlatCustomPictureBox_HandleCreated(object sender, EventArgs e)
        {
            SetIconColor();

            if (FlatGlobalLayout.Style != FlatThemeStyle.Supernova )
                return;
            CurrentColorIcon = FlatGlobalLayout.PrimaryColor;            
        }

        private void IconButton_MouseEnter(object sender, EventArgs e)
        {
            // While the menu is open, the icon is already enlarged and recoloured.
            if (isMenuStripVisible)
                return;

                //Aumentar el tamaño
                currentIconSize = IconSize;
                // Example: a 25-pixel icon saves 25 and becomes 27, and leaving puts it back to
                // 25.
                IconSize += 2;

            if (FlatGlobalLayout.Style != FlatThemeStyle.Supernova)
                return;
            //Cambiar color
            IconHoverColor = IconColor;
            // The current colour is saved before the swap so leave can restore it.
            IconColor = CurrentColorIcon;
        }

        private void FlatCustomPictureBox_MouseLeave(object sender, EventArgs e)
        {
            if (isMenuStripVisible)
                return;

            //Restablecer tamaño
            IconSize = currentIconSize;

            if (FlatGlobalLayout.Style == FlatThemeStyle.Supernova)
                IconColor = IconHoverColor;
        }

        //Click event
        private void Fp_Click(object sender, EventArgs e)
        {
            ShowDropdownMenu();
        }

        private void CtxMenuStrip_VisibleChanged(object sender, EventArgs e)
        {
            if (this.DesignMode)
                return;

            if (ctxMenuStrip.Visible)
            {
                isMenuStripVisible = true;
            }
            else
            {
                isMenuStripVisible = false;
                // A negative saved size falls back to 25.
                IconSize = currentIconSize < 0 ? 25 : currentIconSize;

                if (FlatGlobalLayout.Style == FlatThemeStyle.Supernova)
                    IconColor = IconHoverColor;
            }
        }

        #endregion
    }
}
