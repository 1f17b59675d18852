using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Context menu that restyles its items every time it is opened through one of the Show methods
    /// declared here: uniform image slots, theme text colours, and placement beside an owner
    /// control.
    /// </summary>
    public class FlatContextMenuStrip:ContextMenuStrip
    {
        /// <summary>
        /// Determina si el context menu será invocado desde el menu lateral
        /// </summary>
        private bool flatMenuButtonOwner;


        private bool keepItemForeColor;

        private Bitmap iconImage;

        public FlatContextMenuStrip()
        {
            // The renderer gets the flag's value at construction, which is still false here.
            // Setting FlatMenuButtonOwner later builds a new renderer.
            Renderer = new FlatToolsStripeRenderer(flatMenuButtonOwner);
            Font = FlatGlobalLayout.DefaultTextFont;
        }

        public FlatContextMenuStrip(IContainer container):base(container)
        {
            Renderer = new FlatToolsStripeRenderer(flatMenuButtonOwner);
            Font = FlatGlobalLayout.DefaultTextFont;
        }

        /// <summary>
        /// Determina si la instancia de FlatContextMenuStrip es invocado desde el menú lateral
        /// </summary>
        [Browsable(false)]
        public bool FlatMenuButtonOwner
        {
            get
            {
                return flatMenuButtonOwner;
            }

            set
            {
                flatMenuButtonOwner = value;
                // The renderer takes the flag only when it is built, so it is replaced to make a
                // change take effect.
                Renderer = new FlatToolsStripeRenderer(flatMenuButtonOwner);
            }
        }
        /// <summary>
        /// Whether the menu ignores the sydara global style: its items then keep their own text
        /// colours when it is shown.
        /// </summary>
        [Category("Sydara")]
        public bool UseCustomStyle { get; set; }
        [Browsable(false)]
        public bool KeepItemForeColor
        {
            get
            {
                return keepItemForeColor;
            }

            set
            {
                keepItemForeColor = value;
            }
        }
        /// <summary>
        /// A fresh blank bitmap is made on every Show: 22x25 normally, or 25x45 when the menu is
        /// opened from the side menu. Every item without an image shares this one instance.
        /// </summary>
        private void ApplyMenuItemIcons()
        {
            //Create a custom bitmap for drawing MenuItem image
            if(!FlatMenuButtonOwner)
              iconImage = new Bitmap(22, 25);
            else
                iconImage = new Bitmap(25, 45);
            //Procesar cada ToolStripMenuItem
            ProcessMenuItems(Items);//process the MAIN MENU ITEMS
        }


        /// <summary>
        /// Process menu items specific appearance
        /// </summary>
        /// <param name="items">ToolStripItemCollection to be processed</param>
        private void ProcessMenuItems(ToolStripItemCollection items)
        {
            if (items == null)
                return;
            foreach (ToolStripItem item in items)
            {
                //In case is a menu option and not a separator, process it
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {                    
                    //prevent image from being resized
                    menuItem.ImageScaling = ToolStripItemImageScaling.None;
                    //Assign text color
                    if (FlatGlobalLayout.Theme == FlatTheme.Dark | FlatMenuButtonOwner == true)
                    {
                        
                        // The dark theme and side-menu ownership both use the dark text colour.
                        // KeepItemForeColor leaves every item's colour as it is, in either branch.
                        if (KeepItemForeColor == false && !UseCustomStyle)
                        {
                            menuItem.ForeColor = FlatColors.DarkTextColor;
                        }
                    }
                    else
                    {
                        if (KeepItemForeColor == false && !UseCustomStyle)
                        {
                            menuItem.ForeColor = FlatColors.LightTextColor;
                        }
                    }
                    
                    //Colocar las opciones del menú un imagen del mismo tamaño
                    if (menuItem.Image == null)
                    {
                        menuItem.Image = iconImage;
                    }
                    else
                    {
                        // Images that already match the slot size are kept, so blanks from an
                        // earlier Show of the same size are not rebuilt. Any other size is centred
                        // on a new blank of the slot size.
                        if (menuItem.Image.Width != iconImage.Width | menuItem.Image.Height != iconImage.Height)
                        {
                            menuItem.Image = ResizeIcon(menuItem.Image);
                        }
                    }


                    //Dibujar menu item recursivamente 
                    if (menuItem.DropDownItems.Count > 0)
                    {
                        // Submenus are handled recursively. Separators and other non-menu items
                        // are skipped at every level.
                        ProcessMenuItems(menuItem.DropDownItems);
                    }
                }            
            
            }
        }

        /// <summary>
        /// Create an empty image that has the specisied menuImage centered
        /// </summary>
        /// <param name="menuImage">The image to be centered</param>
        /// <returns>An emptu image with with the referenced image centered</returns>
        private Image ResizeIcon(Image menuImage)
        {
            //Create a new image and draw the center the menu image on it
            Bitmap img = new Bitmap(iconImage.Width, iconImage.Height);
            // Only the width is compared. A wider image is scaled to a square one pixel narrower
            // than the slot. Example: a 32x32 icon in a 25x45 slot becomes 24x24, drawn at x=0,
            // y=10. An image that is too tall but not too wide gets a negative y and is cut off at
            // top and bottom.
            if (menuImage.Size.Width > img.Size.Width)
                menuImage = new Bitmap(menuImage, new Size(img.Width - 1, img.Width - 1)); // width should be same
            int x = (iconImage.Width - menuImage.Width) / 2;
            int y = (iconImage.Height - menuImage.Height) / 2;
            using (Graphics graphic = Graphics.FromImage(img))
            {
                //Draw new  image
                graphic.DrawImage(menuImage, x, y);
            }
            return img;
        }

        /// <summary>
        /// Shows the contextmenustrip in a specifc position
        /// </summary>
        /// <param name="ownerControl">The control that will be owner of the contextmenustrip</param>
        /// <param name="position">Aposition to show the contextmenustrip</param>
        public void Show(Control ownerControl,FlatContextMenuPosition position)
        {
            //Aplica iconos
            ApplyMenuItemIcons();
            //X, Y coordinate for showing the menuStrip
            int xPos = 0, yPos = 0;
            //Set coordinates
            if (position == FlatContextMenuPosition.TopRight)
            {
                // Opens to the right of the owner, with the top edges aligned.
                xPos = ownerControl.Width;
                yPos = 0;
            }
            else if (position == FlatContextMenuPosition.BottomRight)
            {
                // Opens below the owner with the right edges aligned. This uses the menu's width
                // at the moment of the call.
                xPos = ownerControl.Width - this.Width;
                yPos = ownerControl.Height;
            }
            else if (position == FlatContextMenuPosition.LeftTop)
            {
                // Opens to the left of the owner, with the top edges aligned.
                xPos = -this.Width;
                yPos = 0;
            }
            else if (position == FlatContextMenuPosition.LeftBottom)
            {
                // Opens below the owner with the left edges aligned. Any other position value
                // leaves the menu at the owner's top-left corner.
                xPos = 0;
                yPos = ownerControl.Height;
            }

            //Show the menustrip
            Show(ownerControl, xPos, yPos);
        }

        /// <summary>
        /// Now the menutrip can draw manuImage
        /// </summary>

        new public void Show()
        {
            // These methods hide the base Show rather than override it. A call made through a
            // ContextMenuStrip or ToolStripDropDown reference goes straight to the base and skips
            // ApplyMenuItemIcons.
            ApplyMenuItemIcons();
            base.Show();
        }

        new public void Show(Point screenLocation)
        {
            ApplyMenuItemIcons();
            base.Show(screenLocation);
        }

        new public void Show(int x, int y)
        {
            ApplyMenuItemIcons();
            base.Show(x, y);
        }

        new public void Show(Point position, ToolStripDropDownDirection direction)
        {
            ApplyMenuItemIcons();
            base.Show(position, direction);
        }

        new public void Show(Control ownerControl,Point position)
        {
            ApplyMenuItemIcons();
            base.Show(ownerControl, position);
        }

        new public void Show(Control ownerControl, int x, int y)
        {
            ApplyMenuItemIcons();
            base.Show(ownerControl, x, y);
        }

        new public void Show(Control ownerControl, Point position, ToolStripDropDownDirection direction)
        {
            ApplyMenuItemIcons();
            base.Show(ownerControl, position, direction);
        }
    }
}
