/*
 * Finds a named combo box or checkbox on the form that hosts a grid, comparing names through
 * CoreCols.Is. Only the form's direct child controls are scanned, so controls inside panels or
 * group boxes are not found, and the first match is returned. Without a form or a match, the
 * result is null.
 */
using TalriRo;
using System.Data.Common;
using System.Windows.Forms;

namespace PrineVo
{
    public static class GridDataExtensions
    {
        public static SydaraComboBox FindFormCombo(this IGridData g, string cboName)
        {
            var frm = g?.FindForm();
            if (frm == null) return null;

            foreach (Control c in frm.Controls)
                if (c is SydaraComboBox cbo && CoreCols.Is(cboName, c.Name)) return cbo;
            return null;
        }

        public static AdaCheckBox FindFormCheckbox(this IGridData g, string chkName)
        {
            Form frm = g?.FindForm();
            if (frm == null) return null;

            foreach (Control c in frm.Controls)
                if (c is AdaCheckBox chk && CoreCols.Is(chkName, c.Name)) return chk;
            return null;
        }
    }
}
