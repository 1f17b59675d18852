/*
 * Form states, from new and loading through update, save, read-only, input and copy.
 */
using Sydara.Tabs;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PrineVo
{
    public enum Status_Form
    {
        None,
        NewForm, LoadForm, UpdateForm, SaveForm, ReadOnlyForm,
        InputForm, CopyForm
    }
}
