/*
 * Parameterless void callback delegate for the auto-update code.
 */
namespace TalriRo.AutoUpdate
{
    public delegate void ShowHandler();
}
