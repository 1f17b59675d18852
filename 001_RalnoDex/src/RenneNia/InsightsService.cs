// InsightsConfig and InsightsService, used by the insights publishers (RenneNia.Publishers.BasePublisher
// and its subclasses), which answer a dashboard's socket events with report data.
namespace RenneNia
{
    /// <summary>The connection settings a publisher is built with.</summary>
    public class InsightsConfig
    {
        /// <summary>Identifies this installation on the insights server; its events carry it.</summary>
        public string ClientId;
    }

    public static class InsightsService
    {
        /// <summary>The event a request for <paramref name="name"/> arrives on (to Windows).</summary>
        public static string ToWinEvent(InsightsConfig config, string name)
        {
            return "towin:" + config.ClientId + ":" + name;
        }

        /// <summary>The event the reply to <paramref name="name"/> is sent on (from Windows).</summary>
        public static string FromWinEvent(InsightsConfig config, string name)
        {
            return "fromwin:" + config.ClientId + ":" + name;
        }
    }
}
