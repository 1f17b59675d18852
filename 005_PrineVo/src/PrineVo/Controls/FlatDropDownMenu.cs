/*
 * A side-menu button that, once given a FlatContextMenuStrip, opens it on click and draws an arrow
 * into its own BackgroundImage to show whether the menu is open or closed. Child forms opened from
 * the menu are counted in selectedFormCount. While that count is nonzero the button keeps its
 * highlight colours, and the linked menu item shows a dot or the form's icon. Closing forms lowers
 * the count; at zero the idle colours and arrow come back and the item's image and colour are
 * restored. Below 100 pixels wide the button drops its text and arrow and shows only its icon.
 */
using FontAwesome.Sharp;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public class FlatDropDownMenu : IconButton
    {
        private string spaceText;
        /// <summary>
        /// Text as it stood when the handle was created, already carrying the three-space prefix;
        /// it is put back when the button widens to 100 pixels or more again.
        /// </summary>
        private string originText;

        /// <summary>
        /// True while a menu is attached; resize and reset only draw or clear the arrow when it is
        /// set.
        /// </summary>
        private bool contextMenuHandler;
        /// <summary>
        /// Open child forms linked to this button: showDropDownMenu sets it to 1, setIconDropDown
        /// adds 1, and closing forms reset it to 0 or subtract 1.
        /// </summary>
        private int selectedFormCount;
        /// <summary>
        /// A single field, so it holds the colour saved for the most recently highlighted item, and
        /// every reset item gets that colour back.
        /// </summary>
        private Color menuItemForeColor;


        /// <summary>
        /// Idle text and icon colour; the next two are the highlight text colour and the background
        /// shown while the menu is open.
        /// </summary>
        private static readonly Color defaultForeColor = Color.FromArgb(122, 119, 170);
        private static readonly Color defaultItemForeColor= Color.FromArgb(206, 203, 226);
        private static readonly Color defaultBackColor = Color.FromArgb(58,50,97);

        private FlatContextMenuStrip ctxMenuStrip;
        /// <summary>
        /// Off-screen FontAwesome picture box used here only to render the arrow glyph that
        /// ShowStatusArrow copies into a bitmap.
        /// </summary>
        private IconPictureBox icon;
        
        public FlatDropDownMenu()
        {
            icon = new IconPictureBox();

            Dock = DockStyle.Top;
            
            BackColor = FlatColors.SideMenuColor;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.MouseDownBackColor = FlatColors.DarkItemBackground;
            FlatStyle = FlatStyle.Flat;            
            Flip = FlipOrientation.Normal;
            Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ForeColor = defaultForeColor;
            IconChar = IconChar.DiceD6;
            IconColor = defaultForeColor;
            IconSize = 28;
            Rotation = 0;
            Size = new Size(220, 55);
            TextAlign = ContentAlignment.MiddleLeft;
            ImageAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
            Padding = new Padding(12, 0, 0, 0);
            // Collapses or restores text and arrow when the width crosses 100 pixels.
            SizeChanged += FormMenuDropdown_SizeChanged;
            // originText can only be captured once the handle exists and Text has been set.
            HandleCreated += FormMenuDropdown_HandleCreated;
        }

        [Category("Sydara")]
        override public String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                //No continue
                if (value == null)
                    return;

                //Colocar entre el texto y el icono un espacio 
                spaceText = "   ";
                // Trimming before adding the prefix keeps spaces from piling up, so setting "
                // Sales " and then setting the result again both give "   Sales".
                base.Text = spaceText + value.Trim();
            }
        }

        //Nuevo
        [ReadOnly(true)]
        [Browsable(false)]
        new public ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return base.ContextMenuStrip;
            }
            // Assignments are ignored, so no right-click menu is attached; the menu is opened only
            // through FlatContextMenu's click handler.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the FlatDropdownMenu associated with this control
        /// </summary>
        [Description("Gets or sets the FlatDropdownMenu associated with this control")]
        [Category("Sydara")]
        public FlatContextMenuStrip FlatContextMenu
        {
            get
            {
                return ctxMenuStrip;
            }

            // A non-null menu gets the VisibleChanged and Click handlers plus a right arrow, while
            // null clears the flag and removes the arrow image.
            set
            {
                ctxMenuStrip = value;

                if (ctxMenuStrip != null)
                {
                    //Establecer
                    contextMenuHandler = true;
                    ctxMenuStrip.VisibleChanged += CtxMenuStrip_VisibleChanged;

                    //Mostrar la flecha derecha
                    ShowStatusArrow(false);

                    Click += DropdownMenuButton_Click;
                }
                else
                {
                        contextMenuHandler = false;
                    BackgroundImage = null;

                }
            }
        }

        #region Public Methods

        /// <summary>
        /// Adds new child form to the dropdown menu button
        /// </summary>
        /// <param name="childForm">The child form that will be added</param>
        public void showDropDownMenu(FlatChildForm childForm)
        {
            //Comprobar si existe algún otro formulario agregado
            ResetDropdownMenuButtonIcon();

            // ResetDropdownMenuButtonIcon runs before the count is set, so it only recolours when
            // no other form is already counted.
            childForm.FormClosed += ChildForm_FormClosed;
            // The count is set to 1, not incremented, and ChildForm_FormClosed puts it straight
            // back to 0.
            selectedFormCount = 1;
        }

        /// <summary>
        /// Example: two forms opened through this method give a count of 2; closing the first
        /// leaves 1 and the button stays highlighted, and closing the second reaches 0 and restores
        /// the idle look.
        /// </summary>
        public void setIconDropDown(FlatChildForm childForm, ToolStripMenuItem menuItem)
        {
            ResetDropdownMenuButtonIcon();
            HighlightMenuItem(childForm, menuItem);
            if (Width > 100)
            {
                ShowStatusArrow(false); //Angle Right
            }

            //Quitar la selección del ToolStripMenuItem(selected indicator dot)
            childForm.FormClosed += (sender, e) => ChildFormWithMenuItem_FormClosed(sender, e, menuItem);
            selectedFormCount += 1;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Applies the active look: highlight text colour plus the primary icon colour under
        /// Supernova or the secondary one otherwise, only when no linked form is counted yet.
        /// </summary>
        private void ResetDropdownMenuButtonIcon()
        {
            //Hay formularios en uso?
            if (selectedFormCount != 0)
                return;

            //Aplicar reseteo
            this.ForeColor = defaultItemForeColor;

            if (FlatGlobalLayout.Style == FlatThemeStyle.Supernova)
            {
                IconColor = FlatGlobalLayout.PrimaryColor;
            }
            else
            {
                IconColor = FlatGlobalLayout.SecondaryColor;
            }
        }

        /// <summary>
        /// Returns the idle colours once the count is zero. The arrow is redrawn because
        /// ShowStatusArrow reads IconColor, so without the redraw it would keep the old colour.
        /// </summary>
        private void ApplyResetDropdownMenuButtonIcon()
        {
            //Hay formularios en uso?
            if (selectedFormCount != 0)
                return;

            //Aplicar reseteo
            IconColor = defaultForeColor;
            this.ForeColor = defaultForeColor;
            if (Width > 100 & contextMenuHandler)
                ShowStatusArrow(false);
        }

        /// <summary>
        /// Setting FlatMenuButtonOwner rebuilds the renderer and gives items a 25x45 icon slot. A
        /// wide button opens the menu below it with right edges aligned, for example a 220x55
        /// button with a 180-wide menu gives x=40, y=55, while a narrow button opens it to its
        /// right at the top.
        /// </summary>
        private void ShowDropdownMenu()
        {
            try
            {               
                //Mostrar el menú lateral 
                ctxMenuStrip.FlatMenuButtonOwner = true;
                if (Width > 100)
                    ctxMenuStrip.Show(this, FlatContextMenuPosition.BottomRight);
                else
                    ctxMenuStrip.Show(this, FlatContextMenuPosition.TopRight);

            }
            catch (Exception e)
            {
                Views.Msg.Error("An error has occurred\n" + e.ToString(), null);
            }
        }

        //Flecha y Punto
        private void ShowStatusArrow(bool value)
        {
            // Draws a 25-pixel glyph into a bitmap the size of the button, placed 15 pixels from
            // the right and nudged 3 down; for 220x55 the rectangle starts at x=180, y=18.
            int statusSize = 25; //size

            icon.IconSize = statusSize;
            icon.IconColor = IconColor;

            //Show down arrow or right arrow
            if (value)
            {
                icon.IconChar = IconChar.AngleDown;                
            }
            else
            {
                icon.IconChar = IconChar.AngleRight;
                
            }

            //Create a new Bitmap
            Bitmap bm = new Bitmap(this.Width, this.Height);
            
            //Draw the arrow on the Bitmap object
            using (Graphics g = Graphics.FromImage(bm))
            {               
                //Set rectangle size and location to draw arrow
                Rectangle newRect = new Rectangle(new Point(this.Width - statusSize - 15, (this.Height - statusSize) / 2 + 3), new Size(statusSize, statusSize));
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.DrawImage(icon.Image, newRect);

                //Set the current bitmap image to this.BackGroundImage
                this.BackgroundImage = bm;
            }
        }

        //Perform highlighing of ToolStripMenuitem related to this formcount
        private void HighlightMenuItem(FlatChildForm childForm, ToolStripMenuItem menuItem)
        {
            //Save menuItem forecolor
            menuItemForeColor = menuItem.ForeColor;
            // The original colour is saved first so ResetMenuItem can restore it.
            menuItem.ForeColor = defaultItemForeColor;
            //Keep the item colors while the form is open
            ctxMenuStrip.KeepItemForeColor = true;
            // The item shows either the form's own icon in the primary colour or a
            // primary-coloured dot.
            if(FlatGlobalLayout.FormIconActiveMenuItem)
            {
                Bitmap b1 = childForm.IconValue.ToBitmap(FlatGlobalLayout.PrimaryColor, 25);
                menuItem.Image = b1;
            }
            else {
                
            //Create dot bitmap
            Bitmap bitmap = new Bitmap(14, 14);
            //Create an ellipse and apply opacity effect
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias; //Draw antialias shape
                using (Brush myBrush = new SolidBrush(FlatGlobalLayout.PrimaryColor))
                {
                    // A 13-pixel ellipse inside the 14-pixel bitmap keeps the antialiased edge
                    // from being clipped.
                    graphics.FillEllipse(myBrush, 0, 0, 13, 13);
                }
            }
            //Assign new menuItem icon
            menuItem.Image = bitmap;
            }
        }

        /// <summary>
        /// Clearing the image lets the next Show fill the slot with the blank spacer icon.
        /// KeepItemForeColor is released only when the count is zero, which the caller ensures by
        /// decrementing first.
        /// </summary>
        private void ResetMenuItem(ToolStripMenuItem v)
        {
            if (v == null)
                return;

            //Quitar la imagen
            v.Image = null;
            //Restablecer color
            v.ForeColor = menuItemForeColor;
           if(selectedFormCount==0)
                ctxMenuStrip.KeepItemForeColor = false;
        }
        #endregion


        #region Events

        private void FormMenuDropdown_HandleCreated(object sender, EventArgs e)
        {
            // Skipped in the designer so design-time text is not captured.
            if (this.DesignMode)
                return;
            originText = Text;
        }

        /// <summary>
        /// Closing the single form from showDropDownMenu zeroes the count whatever its value was.
        /// </summary>
        private void ChildForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            selectedFormCount = 0;
            ApplyResetDropdownMenuButtonIcon();
        }

        private void ChildFormWithMenuItem_FormClosed(object sender, FormClosedEventArgs e, ToolStripMenuItem menuItem)
        {
            // Decrementing before the reset calls is needed so the last close sees zero and
            // restores both button and item.
            selectedFormCount--;
            ApplyResetDropdownMenuButtonIcon();
            ResetMenuItem(menuItem);
        }

        private void DropdownMenuButton_Click(object sender, EventArgs e)
        {
            ShowDropdownMenu();
        }

        /// <summary>
        /// On opening, the active colours, the dark background and a down arrow are applied. On
        /// closing, the idle look returns if no forms remain, otherwise a right arrow is redrawn
        /// over the down arrow.
        /// </summary>
        private void CtxMenuStrip_VisibleChanged(object sender, EventArgs e)
        {
            if (this.DesignMode)
                return;

            if (ctxMenuStrip.Visible)
            {
                ResetDropdownMenuButtonIcon();

                this.BackColor = defaultBackColor;
                


                //FLECHA ABAJO
                if (Width > 100)
                    ShowStatusArrow(true); //Angle Down
            }
            else
            {
                ApplyResetDropdownMenuButtonIcon();

                this.BackColor = FlatColors.SideMenuColor;

                if (Width > 100 & selectedFormCount != 0)
                    ShowStatusArrow(false); //Angle Right
            }

        }

        private void FormMenuDropdown_SizeChanged(object sender, EventArgs e)
        {
            if (this.DesignMode)
                return;

            if (Size.Width < 100)
            {
                // Passing "" through the Text setter leaves just the three-space prefix, which
                // keeps the text from showing beside the icon.
                Text="";
                if(contextMenuHandler){
                    BackgroundImage = null;
                }
            }
            else
            {
                Text = originText;
                if (contextMenuHandler)
                {
                    // The arrow bitmap is sized to the current width, so it must be redrawn after
                    // every resize.
                    ShowStatusArrow(false);
                }
            }
        }

        #endregion
    }
}
