using System.ComponentModel;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Implicit values 0 to 7; Normal is 0 and the default.
    /// </summary>
    public enum FlatLabelStyles
    {
        /// <summary>
        /// None
        /// </summary>
        Normal,
        /// <summary>
        /// Description
        /// </summary>
        Description,
        /// <summary>
        /// Subtitle
        /// </summary>
        Subtitle,
        /// <summary>
        /// Title
        /// </summary>
        Title,
        /// <summary>
        /// Title2
        /// </summary>
        Title2,
        /// <summary>
        /// BarCaption
        /// </summary>
        BarCaption,
        /// <summary>
        /// BarText
        /// </summary>
        BarText,
        /// <summary>
        /// Custom sits last at 7; members added before it shift its value.
        /// </summary>
        Custom,
        /// <summary>
        /// Default is the same as Normal.
        /// </summary>
        Default = Normal
    }
}
