/*
 * Presets two inherited SydaraComboBox flags when constructed and otherwise adds nothing to the
 * base class.
 */
using System.ComponentModel;

namespace PrineVo
{
    /// <summary>
    /// Makes aaItemChanged the event the Windows Forms designer selects by default for this
    /// control.
    /// </summary>
    [DefaultEvent("aaItemChanged")]
    public class SydaraBarcodeLookup : SydaraComboBox
    {
        #region Public Constructors

        public SydaraBarcodeLookup()
        {
            FilterEqual = true;
            ShowName = false;
        }

        #endregion
    }
}
