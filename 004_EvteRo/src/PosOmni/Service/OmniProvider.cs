using EvteRo.PosOmni.View;

namespace EvteRo.PosOmni.Service
{
    /// <summary>
    /// One configured sales channel. The
    /// subclass adds its own credentials; OmniConfig stores the whole object as JSON in
    /// sys_OmniConfig, and ID links the channel's orders in sys_OmniOrder.
    /// </summary>
    internal abstract class OmniProvider
    {
        public long ID { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        /// <summary>Result of the last connection test.</summary>
        public bool ConnectionStatus { get; set; }
        /// <summary>Set by each subclass constructor.</summary>
        public OmniProviderType ProviderType { get; protected set; }

        /// <summary>Reads the channel's orders into sys_OmniOrder.</summary>
        public abstract void FetchOrders();

        /// <summary>The settings panel bound to this provider.</summary>
        public abstract IOmniConfigView NewView();
    }
}
