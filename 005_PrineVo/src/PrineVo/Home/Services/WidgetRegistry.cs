/*
 * Holds the process-wide catalogue of Home widgets in three case-insensitive maps under one lock:
 * ready-made definitions, widget types that are instantiated on demand, and metadata for every
 * registered id. Register fills these maps, and Get resolves an id to a definition, using a stored
 * definition first and otherwise a new instance of the registered type. IsAvailable adds the
 * widget's own access check through WidgetAccess.Evaluate. The listing methods copy ids under the
 * lock and build definitions outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrineVo.Home.Models;

namespace PrineVo.Home.Services
{
    public static class WidgetRegistry
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private static readonly Dictionary<string, WidgetDefinition> _definitions =
            new Dictionary<string, WidgetDefinition>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Has an entry for every registered id. GetAll and GetByCategory enumerate this map, so an
        /// id without metadata is never listed.
        /// </summary>
        private static readonly Dictionary<string, WidgetMetadata> _metadata =
            new Dictionary<string, WidgetMetadata>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Type> _widgetTypes =
            new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// Replaces any stored definition for the id. Metadata passed in always replaces the
        /// existing entry; without it, existing metadata (for example from a type registration) is
        /// kept, and a missing entry is built from the definition with a column span of 1.
        /// </summary>
        public static void Register(WidgetDefinition def, WidgetMetadata metadata = null)
        {
            if (def == null || string.IsNullOrWhiteSpace(def.Id))
                return;

            lock (_syncRoot)
            {
                _definitions[def.Id] = def;
                if (metadata != null)
                    _metadata[def.Id] = metadata;
                else if (!_metadata.ContainsKey(def.Id))
                    _metadata[def.Id] = new WidgetMetadata(def.Id, def.Title, def.Title, def.Icon, 1, def.Category);
            }
        }

        public static void Register(IWidgetDefinition widget)
        {
            if (widget == null)
                return;

            Register(widget.CreateDefinition(), widget.CreateMetadata());
        }

        public static void Register(Type widgetType)
        {
            // Null, abstract and non-IWidgetDefinition types are ignored without logging; a type
            // that lacks the attribute or has a blank id is logged.
            if (widgetType == null || widgetType.IsAbstract || !typeof(IWidgetDefinition).IsAssignableFrom(widgetType))
                return;

            var attr = (HomeWidgetAttribute)Attribute.GetCustomAttribute(widgetType, typeof(HomeWidgetAttribute));
            if (attr == null || string.IsNullOrWhiteSpace(attr.Id))
            {
                log.Error("Widget type {0} thiếu HomeWidgetAttribute hoặc widget id.", widgetType.FullName);
                return;
            }

            lock (_syncRoot)
            {
                // A type registration always overwrites the id's metadata from the attribute but
                // leaves any stored definition in place, and Get still prefers that definition.
                _widgetTypes[attr.Id] = widgetType;
                _metadata[attr.Id] = new WidgetMetadata(
                    attr.Id,
                    attr.Title,
                    attr.Description,
                    attr.Icon,
                    attr.DefaultColumnSpan,
                    attr.Category);
            }
        }

        public static void Register(params Type[] widgetTypes)
        {
            if (widgetTypes == null)
                return;

            foreach (var type in widgetTypes)
                Register(type);
        }

        public static WidgetDefinition Get(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
                return null;

            Type widgetType;
            lock (_syncRoot)
            {
                WidgetDefinition definition;
                // A stored definition wins over a registered type with the same id.
                if (_definitions.TryGetValue(id, out definition))
                    return definition;

                if (!_widgetTypes.TryGetValue(id, out widgetType))
                    return null;
            }

            try
            {
                // Creation runs outside the lock, so a slow constructor does not block other
                // registry calls. A new instance is made on every call, and any exception or empty
                // definition gives null.
                var widget = (IWidgetDefinition)Activator.CreateInstance(widgetType);
                var widgetDefinition = widget.CreateDefinition();
                if (widgetDefinition == null || string.IsNullOrWhiteSpace(widgetDefinition.Id))
                {
                    log.Error("Widget type {0} trả về definition rỗng hoặc thiếu Id.", widgetType.FullName);
                    return null;
                }

                return widgetDefinition;
            }
            catch (Exception ex)
            {
                log.Error("Không thể khởi tạo widget type {0}: {1}", widgetType.FullName, ex);
                return null;
            }
        }

        public static bool IsAvailable(string id)
        {
            var def = Get(id);
            // Unknown ids are unavailable. A definition with no IsAvailable condition is
            // available, and a condition that throws counts as unavailable.
            return def != null && WidgetAccess.Evaluate(def.IsAvailable, id);
        }

        public static List<WidgetDefinition> GetAll()
        {
            List<string> keys;
            // Keys are copied under the lock because Get may instantiate widgets and takes the
            // lock itself.
            lock (_syncRoot)
                keys = _metadata.Keys.ToList();

            return keys.Select(Get).Where(w => w != null).ToList();
        }

        public static List<WidgetDefinition> GetByCategory(WidgetCategory category)
        {
            List<string> ids;
            lock (_syncRoot)
                ids = _metadata.Values.Where(m => m.Category == category).Select(m => m.Id).ToList();

            return ids.Select(Get).Where(w => w != null).ToList();
        }

        public static List<WidgetMetadata> GetAllMetadata()
        {
            // Returns a copy of the values, so callers can enumerate it while other threads
            // register widgets.
            lock (_syncRoot)
                return _metadata.Values.ToList();
        }

        /// <summary>
        /// Empties all three maps together, so no id resolves to anything until widgets are
        /// registered again.
        /// </summary>
        public static void Clear()
        {
            lock (_syncRoot)
            {
                _definitions.Clear();
                _metadata.Clear();
                _widgetTypes.Clear();
            }
        }
    }
}
