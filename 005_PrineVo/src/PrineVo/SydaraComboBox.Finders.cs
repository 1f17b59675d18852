using System.Linq;

namespace PrineVo
{
    /// <summary>
    /// Members the lookup handlers call on a combo: FindNumber, the number-box twin of FindCombo
    /// (number boxes are named with the "txt" prefix), and BindSingleItem, which shows one known
    /// code/name pair without loading the whole list.
    /// </summary>
    public partial class SydaraComboBox
    {
        /// <summary>The number box named name (the "txt" prefix is added when missing) on the same form, or null.</summary>
        public SydaraNumber FindNumber(string name)
        {
            var form = this.FindForm();
            if (form == null || string.IsNullOrEmpty(name)) return null;
            return form.Controls.Find(name.StartsWith("txt") ? name : "txt" + name, true).FirstOrDefault() as SydaraNumber;
        }

        /// <summary>Makes item the only row of the list and selects it; a null item changes nothing.</summary>
        public void BindSingleItem(CodeNameItem item)
        {
            if (item == null) return;
            DataSource = DbFuncs.DtCodeName(item.Code, item.Name);
            SelectedValue = item.Code;
        }
    }
}
