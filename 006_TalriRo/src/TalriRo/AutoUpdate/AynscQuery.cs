/*
 * Declares ShowHandler, a delegate type that takes no arguments and returns nothing.
 */
namespace TalriRo.AutoUpdate
{
    public delegate void ShowHandler();
}
