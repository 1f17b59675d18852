/*
 * Interfaces for objects that have a menu name and for field editors that get and set values and
 * react to form events.
 */
namespace PrineVo
{
    public interface IMenuName
    {
        string MenuName { get; set; }
    }

    public interface ITextEditor
    {
        string Label { get; set; }

        PrineVo.Forms.FieldItem Field { get; set; }
        PrineVo.Forms.RowFieldSetting Setting { get; set; }

        object GetValue();
        void SetValue(object value);
        void OnFormAction(FormEntityEventArgs e);
        void OnNewItem(FormEntityEventArgs e);
        void OnViewItem(FormEntityEventArgs e);
        void OnEditItem(FormEntityEventArgs e);
    }
}
