/*
 * Pairs a string value with a string label; it has no behavior.
 */
using System.Data.SqlClient;

namespace PrineVo.Controls
{
    public class OptionItem
    {
        public string Value { get; set; }

        public string Label { get; set; }
    }
}
