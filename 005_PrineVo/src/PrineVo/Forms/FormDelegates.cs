/*
 * Callback signatures that look up a control or parameter by field name, or set a parameter's
 * value.
 */
using System.Windows.Forms;

namespace PrineVo.Forms
{
    public delegate Control FormGetControl(string field);

    public delegate object FormGetParam(string field);

    public delegate void FormSetParam(string field, object value);
}
