/*
 * Declares a void callback type that takes one string argument.
 */
namespace PrineVo
{
    public delegate void DbConfigChangedEvent(string s);
}
