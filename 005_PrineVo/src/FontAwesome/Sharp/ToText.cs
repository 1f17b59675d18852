/*
 * Binds ToTextBase to IconChar; the base supplies all behaviour.
 */
using System.Windows.Markup;

namespace FontAwesome.Sharp
{
    public class ToText : ToTextBase<IconChar>
    {
        public ToText(IconChar icon) : base(icon)
        {
        }
    }
}
