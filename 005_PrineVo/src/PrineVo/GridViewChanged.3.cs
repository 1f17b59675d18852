/*
 * Tells listeners which grid had its view changed.
 */
using System.Reflection.Emit;
using Newtonsoft.Json;
namespace PrineVo
{
    public class GridViewChanged
    {
        public string GridName { get; set; }
    }
}
