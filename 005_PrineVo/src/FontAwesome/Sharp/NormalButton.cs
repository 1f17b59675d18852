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
    }
}
