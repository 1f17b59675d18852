/*
 * Names the login outcomes: normal, connection error, or database migration in progress.
 */
namespace TalriRo.User
{
    public enum LoginState
    {
        Normal,
        ConnectionError,
        Migrating
    }
}
