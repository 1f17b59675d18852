using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FontAwesome.Sharp
{
    /// <summary>
    /// The less prominent sibling of NormalButton (Cancel, Back …): white with a grey border and
    /// dark text, the icon in the accent colour. Same Kind/Variant/border behaviour as
    /// IconButtonBase.
    /// </summary>
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    public class SecondaryButton : IconButtonBase
    {
        public SecondaryButton()
        {
            BackColor = Color.White;
            ForeColor = Color.FromArgb(51, 65, 85);
            UseVisualStyleBackColor = false;
            IconColor = DefaultAccent;
            IconSize = 18;
            FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            ImageAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
            TextAlign = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// A secondary button keeps its grey border under the theme colour: only the icon takes
        /// the accent.
        /// </summary>
        protected override void ApplyClassicThemeColor(Color accent)
        {
            IconColor = accent;
        }
    }
}
