// Registry of the lookups: every concrete LookupDefinition (and SydaraLookup) class of the program,
// found by reflection and keyed by class name, so a grid column or report parameter can name its
// lookup by a short key ("LookupGridHangHoaBan") or by type.
using PrineVo;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Sydara.Lookups
{
    public static class LookupRegistry
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private static readonly object sync = new object();
        private static Dictionary<string, Type> types;
        private static readonly ConcurrentDictionary<Type, LookupDefinition> definitions = new ConcurrentDictionary<Type, LookupDefinition>();

        private static Dictionary<string, Type> Types
        {
            get
            {
                if (types != null) return types;
                lock (sync)
                {
                    if (types != null) return types;
                    var map = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                    Type[] all;
                    try { all = typeof(LookupDefinition).Assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in all.Where(IsLookupType).OrderBy(t => t.FullName, StringComparer.Ordinal))
                    {
                        // Definitions win over SydaraLookup adapters of the same name; the first of a name is kept.
                        if (!map.TryGetValue(t.Name, out var had) || (!typeof(LookupDefinition).IsAssignableFrom(had) && typeof(LookupDefinition).IsAssignableFrom(t)))
                            map[t.Name] = t;
                    }
                    types = map;
                    return types;
                }
            }
        }

        private static bool IsLookupType(Type t)
            => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
               && ((typeof(LookupDefinition).IsAssignableFrom(t) && t != typeof(LookupDefinition)) || (typeof(SydaraLookup).IsAssignableFrom(t) && t != typeof(SydaraLookup)));

        /// <summary>Registers (or replaces) a lookup class under a key.</summary>
        public static void Register(string key, Type type)
        {
            if (string.IsNullOrEmpty(key) || type == null || !IsLookupType(type)) return;
            lock (sync) { Types[key] = type; }
        }

        /// <summary>
        /// Registers a lookup class under its class name. lazy: keep only the type, and create the
        /// shared definition on first use; otherwise create it now.
        /// </summary>
        public static void Register(Type type, bool lazy)
        {
            if (type == null) return;
            Register(type.Name, type);
            if (!lazy) GetDefinition(type);
        }

        public static Type Resolve(string key) => !string.IsNullOrEmpty(key) && Types.TryGetValue(key, out var t) ? t : null;

        /// <summary>The (shared) definition of a lookup class; null when the type is not a LookupDefinition.</summary>
        public static LookupDefinition GetDefinition(Type type)
        {
            if (type == null || !typeof(LookupDefinition).IsAssignableFrom(type) || type.IsAbstract) return null;
            return definitions.GetOrAdd(type, t => (LookupDefinition)Activator.CreateInstance(t, true));
        }

        public static LookupDefinition GetDefinition(string key) => GetDefinition(Resolve(key));

        /// <summary>A new lookup adapter: a definition wrapped in SydaraLookup, or the SydaraLookup class itself.</summary>
        public static SydaraLookup Create(Type type)
        {
            if (type == null) return null;
            try
            {
                if (typeof(LookupDefinition).IsAssignableFrom(type))
                {
                    // A new definition per adapter: hooks set on one combo do not leak into another.
                    var def = type.IsAbstract ? null : (LookupDefinition)Activator.CreateInstance(type, true);
                    return def == null ? null : new SydaraLookup(def);
                }
                if (typeof(SydaraLookup).IsAssignableFrom(type) && !type.IsAbstract)
                    return (SydaraLookup)Activator.CreateInstance(type, true);
            }
            catch (Exception ex)
            {
                log.Error("LookupRegistry.Create {0}: {1}", type.FullName, (ex.InnerException ?? ex).Message);
            }
            return null;
        }

        public static SydaraLookup Create(string key)
        {
            var t = Resolve(key);
            if (t == null) log.Warn("LookupRegistry: no lookup named {0}", key);
            return Create(t);
        }
    }
}
