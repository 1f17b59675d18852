/*
 * Works out a form's menu name, loads its control settings from the remote repository and overlays
 * localized titles from I18nProvider. It returns the settings keyed by control name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using PrineVo.Forms;

namespace PrineVo.Sync;

public class FormFieldProvider
{
    public static Dictionary<string, RowFieldSetting> GetFields(Form form, string? menuName)
    {
        // An explicit menu name is used first; when it is null or empty, the form's IMenuName
        // value is tried, then its MenuFormAttribute.
        if (string.IsNullOrEmpty(menuName))
        {
            if (form is IMenuName menuNameObj)
            {
                menuName = menuNameObj.MenuName;
            }

            if (string.IsNullOrEmpty(menuName))
            {
                var attr = form.GetType().GetCustomAttribute<MenuFormAttribute>();
                if (attr != null)
                {
                    menuName = attr.MenuName;
                }
            }
        }

        var fields = new RemoteFormControlRepository().GetFields(menuName , form.Name);

        var changes = I18nProvider.GetTexts(form.Name);

        foreach(var kv in fields) {

            changes.TryGetValue(kv.Key , out string? txt);

            // An empty or missing translation keeps the title the repository returned.
            if (!string.IsNullOrEmpty(txt))
            {
                kv.Value.Title = txt;
            }
        }
        return fields;
    }
}
