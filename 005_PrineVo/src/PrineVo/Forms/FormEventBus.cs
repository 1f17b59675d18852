using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    /// <summary>
    /// Raised after a voucher form saved an entity, so open lists can refresh it.
    /// </summary>
    public class EntityChangedEvent
    {
        public object Sender { get; set; }

        /// <summary>
        /// Entity type (LoaiCT) of the saved voucher; empty when the sender gave none.
        /// </summary>
        public string EntityType { get; set; }

        public string ID1 { get; set; }

        public string ID2 { get; set; }

        public bool IsNew { get; set; }
    }

    /// <summary>
    /// Form-to-form notifications. A subscriber is tied to its owner control: it is removed when
    /// the owner is disposed, and called on the owner's UI thread.
    /// </summary>
    public static class FormEventBus
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private static readonly object sync = new object();
        private static readonly List<KeyValuePair<Control, Action<EntityChangedEvent>>> subscribers = new List<KeyValuePair<Control, Action<EntityChangedEvent>>>();

        public static void Subscribe(Control owner, Action<EntityChangedEvent> handler)
        {
            if (owner == null) throw new ArgumentNullException(nameof(owner));
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            var entry = new KeyValuePair<Control, Action<EntityChangedEvent>>(owner, handler);
            lock (sync)
            {
                subscribers.Add(entry);
            }
            owner.Disposed += (s, e) =>
            {
                lock (sync)
                {
                    subscribers.Remove(entry);
                }
            };
        }

        public static void PublishSaved(object sender, string entityType, string id1, string id2, bool isNew)
        {
            Publish(new EntityChangedEvent { Sender = sender, EntityType = entityType, ID1 = id1, ID2 = id2, IsNew = isNew });
        }

        public static void Publish(EntityChangedEvent evt)
        {
            if (evt == null) return;
            KeyValuePair<Control, Action<EntityChangedEvent>>[] targets;
            lock (sync)
            {
                targets = subscribers.ToArray();
            }
            foreach (var target in targets)
            {
                Control owner = target.Key;
                // The sender does not hear its own event.
                if (owner == null || owner.IsDisposed || ReferenceEquals(owner, evt.Sender)) continue;
                try
                {
                    if (owner.IsHandleCreated && owner.InvokeRequired)
                        owner.BeginInvoke(target.Value, evt);
                    else
                        target.Value(evt);
                }
                catch (Exception ex)
                {
                    log.Error("FormEventBus handler failed: {0}", ex.Message);
                }
            }
        }
    }
}
