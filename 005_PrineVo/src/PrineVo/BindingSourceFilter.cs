/*
 * Applies and removes row filters on a BindingSource in two forms: a string Filter expression, and
 * a predicate that FlatRowFilter attaches to the underlying DataView. Each setter clears the other
 * form before applying its own. SetSearch falls back to a LIKE expression from DbFuncs when the
 * list is not a DataView.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Helper methods for BindingSource filtering.
    /// </summary>
    public static class BindingSourceFilter
    {
        public static DataView View(BindingSource bs)
        {
            // The result is null when bs is null or when its list is anything other than a
            // DataView.
            return bs?.List as DataView;
        }

        public static void Remove(BindingSource bs)
        {
            if (bs == null)
            {
                return;
            }

            bs.RemoveFilter();
            FlatRowFilter.ClearPredicate(View(bs));
        }

        public static void SetExpression(BindingSource bs, string expression)
        {
            if (bs == null)
            {
                return;
            }

            // The predicate is cleared first so that the new expression is the only filter left on
            // the view.
            FlatRowFilter.ClearPredicate(View(bs));
            bs.Filter = expression;
        }

        public static void SetSearch(BindingSource bs, string text, IList<string> columns)
        {
            if (bs == null)
            {
                return;
            }

            DataView view = View(bs);
            if (view == null)
            {
                bs.Filter = DbFuncs.BuildFilterQuery(text, new List<string>(columns ?? new List<string>()));
                return;
            }

            // The string filter is removed so it does not narrow the rows further under the
            // predicate search.
            bs.RemoveFilter();
            FlatRowFilter.Apply(view, FlatRowFilter.Search(text, columns, view.Table));
        }
    }
}
