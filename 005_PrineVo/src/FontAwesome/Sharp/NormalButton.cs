using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FontAwesome.Sharp
{
    /// <summary>
    /// The program's standard toolbar/dialog button: a flat, white icon button with the theme's
    /// blue border. Kind, Variant, BorderRadius, BorderSize and UseThemeColor come from
    /// IconButtonBase.
    /// </summary>
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    public class NormalButton : IconButtonBase
    {
        public NormalButton()
        {
            BackColor = Color.White;
            ForeColor = Color.FromArgb(64, 64, 64);
            UseVisualStyleBackColor = false;
            IconColor = DefaultAccent;
            IconSize = 22;
            FlatAppearance.BorderColor = DefaultAccent;
            ImageAlign = ContentAlignment.MiddleLeft;
            TextAlign = ContentAlignment.MiddleRight;
            Padding = new Padding(1);
        }

        private Image noFocusImage, focusImage;
        private bool swapsImage;

        /// <summary>
        /// The rest image of the older link buttons: shown while the mouse is off the button and it
        /// has no focus; the Image set before comes back on hover or focus. Null shows Image always.
        /// </summary>
        public Image NoFocusImage
        {
            get { return noFocusImage; }
            set
            {
                if (!swapsImage)
                {
                    swapsImage = true;
                    focusImage = Image;
                    MouseEnter += delegate { ShowImage(true); };
                    GotFocus += delegate { ShowImage(true); };
                    MouseLeave += delegate { ShowImage(Focused); };
                    LostFocus += delegate { ShowImage(false); };
                }
                noFocusImage = value;
                ShowImage(Focused);
            }
        }

        private void ShowImage(bool active)
        {
            Image = active || noFocusImage == null ? focusImage : noFocusImage;
        }
    }
}
