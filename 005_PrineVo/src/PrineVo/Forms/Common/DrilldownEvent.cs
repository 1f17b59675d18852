/*
 * Handlers take a single DrilldownEventArg and return nothing.
 */
namespace PrineVo.Forms.Common
{
    public delegate void DrilldownEvent(DrilldownEventArg arg);
}
