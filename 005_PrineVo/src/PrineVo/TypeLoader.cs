/*
 * Static helpers for the application's folders and for reflection scans. AppPath finds the install
 * directory from the entry assembly and caches it in baseDir. LocalDataDir derives a per-install
 * folder under LocalApplicationData from a hash of that path, and TempDir, UpdatesDir,
 * DataExcelsDir and DbSourcesDir sit under it. GetAssemblies caches a name-filtered set of loaded
 * assemblies, which LoadByAttribute and LoadInheritInterface scan. The remaining helpers read a
 * control's fields by reflection to collect grids, combo boxes and context-menu items.
 */
using static TalriRo.Utils;
using PrineVo.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace PrineVo
{
    public static class TypeLoader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        
        public static FileVersionInfo EntryAssemblyInfo
        {
            get
            {
                var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return FileVersionInfo.GetVersionInfo(assembly.Location);
            }
        }

        /// <summary>
        /// An empty string means not yet computed; AppPath fills it on first read.
        /// </summary>
        static string baseDir = "";

        public static string AppPath
        {
            get
            {
                if (string.IsNullOrEmpty(baseDir))
                {
                    var entryAss = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                    baseDir = Path.GetDirectoryName(entryAss.Location);
                    // The check is a case-sensitive substring test; e.g. an entry directory of
                    // C:\Windows\System32 switches AppPath to the directory of this library's
                    // assembly.
                    if (baseDir.Contains("Windows") && baseDir.Contains("System"))
                    {
                        baseDir = ExecutingAssemblyPath;
                    }
                }
                return baseDir;
            }
        }

        public static string TempDir
        {
            get
            {
                var path = Path.Combine(LocalDataDir, "Temp");
                // Only TempDir creates its folder when it is missing; the other *Dir properties
                // just return a path.
                if (!Directory.Exists(path)) TalriRo.Utils.File.CreateDirectory(path);
                return path;
            }
        }
        public static string LocalDataDir
        {
            get
            {
                using (var sha = SHA256.Create())
                {
                    // The path is made absolute, stripped of a trailing separator and upper-cased,
                    // so "c:\apps\x\" and "C:\APPS\X" give the same key. The hash is recomputed on
                    // every read.
                    var fullPath = Path.GetFullPath(AppPath).TrimEnd(Path.DirectorySeparatorChar).ToUpperInvariant();
                    var bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(fullPath));
                    // The first 8 digest bytes become 16 uppercase hex characters once the dashes
                    // are removed, which gives each install folder its own data directory.
                    var instanceKey = BitConverter.ToString(bytes, 0, 8).Replace("-", "");
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sydara", "AppManager", instanceKey);
                }
            }
        }
        public static string UpdatesDir => Path.Combine(LocalDataDir, "Updates");
        public static string DataExcelsDir => Path.Combine(LocalDataDir, "DataExcels");
        public static string DatabaseDir => Path.Combine(AppPath, "Database");
        public static string DbSourcesDir => Path.Combine(LocalDataDir, "DbSources");
        public static string ExecutingAssemblyPath => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static string ReadResourceFile(string fileName)
        {
            try
            {
                var execAssembly = Assembly.GetExecutingAssembly();
                // No match leaves resourceName null, which makes GetManifestResourceStream throw;
                // several matches make SingleOrDefault throw. Either way the error is logged and
                // null is returned.
                var resourceName = execAssembly.GetManifestResourceNames().SingleOrDefault(s => s.EndsWith(fileName));
                using (StreamReader reader = new StreamReader(execAssembly.GetManifestResourceStream(resourceName)))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                log.Error("Read resource file: {0}", ex);
                return null;
            }
        }


        private static IEnumerable<Assembly> _assemblies;
        public static IEnumerable<Assembly> GetAssemblies()
        {
            if (_assemblies == null)
            {
                // The assembly array is captured on the first call, and the filter is re-run over
                // that snapshot on each enumeration, so assemblies loaded later are never
                // included.
                _assemblies = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.FullName.Contains("AppManager") || a.FullName.Contains("Sydara")
                            || a.FullName.Contains("Modules") || a.FullName.Contains("App"));
            }
            return _assemblies;
        }

        public static IDictionary<Type, Attribute> LoadByAttribute(Type attribute)
        {
            var allAssemblies = GetAssemblies();

            var list = new Dictionary<Type, Attribute>();
            foreach (var ass in allAssemblies)
            {
                try
                {
                    // An assembly whose types can't be read throws here; the catch skips that
                    // whole assembly and the scan moves on to the next one.
                    foreach (var type in ass.DefinedTypes.Where(dt => dt.IsDefined(attribute)))
                    {
                        var attrib = type.GetCustomAttribute(attribute);
                        if (attrib != null)
                        {
                            list[type] = attrib;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Warn("[{0}] Error load type {1}: {2}", ass.FullName, attribute.Name, ex);
                }
            }
            return list;
        }

        public static List<Type> LoadInheritInterface(Type t)
        {
            List<Type> types = new List<Type>();
            var allAssemblies = GetAssemblies();
            foreach (var ass in allAssemblies)
            {
                try
                {
                    // Returns concrete types only, including t itself when t is a non-abstract
                    // class.
                    foreach (var type in ass.DefinedTypes.Where(dt => t.IsAssignableFrom(dt) && !dt.IsInterface && !dt.IsAbstract))
                    {
                        types.Add(type);
                    }
                }
                catch (Exception ex)
                {
                    log.Warn("[{0}] Error load inherit type {1}: {2}", ass.FullName, t.Name, ex);
                }                
            }
            return types;
        }

        public static Dictionary<PropertyInfo, Attribute> GetFields(Type source, Type attrType)
        {
            var dict = new Dictionary<PropertyInfo, Attribute>();
            // Public instance properties, inherited ones included, are sorted by metadata token so
            // repeated calls return them in the same order.
            var sourceProps = source.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                                          .OrderBy(x => x.MetadataToken);
            foreach (var item in sourceProps)
            {
                var att = item.GetCustomAttribute(attrType);
                if (att != null) dict[item] = att;
            }
            return dict;
        }

        /// <summary>
        /// Tìm kiếm menuItem trong các context menu của form
        /// </summary>
        /// <param name="form"></param>
        /// <returns>Dictionary ret[Name] = menu item</returns>
        public static IDictionary<string, ToolStripMenuItem> GetToolStripItems(Control form)
        {
            var dicts = new Dictionary<string, ToolStripMenuItem>();
            foreach (ContextMenuStrip c in GetMenuStrips(form))
            {
                // Only context-menu fields of the control's type are read, and the Flat* menu
                // strip types are skipped.
                if (c != null && !(c is FlatContextMenuStrip) && !(c is FlatSettingMenuStrip))
                {
                    var menu = c as ContextMenuStrip;
                    foreach (var item in menu.Items)
                    {
                        if (item is ToolStripMenuItem menuItem)
                        {
                            // A Tag of "n", in any case, excludes the item along with its
                            // drop-down children. Only one drop-down level is collected, and a
                            // later item with the same Name replaces an earlier one.
                            if (menuItem.Tag != null && menuItem.Tag.ToString().ToLower().Equals("n"))
                                continue;
                            dicts[menuItem.Name] = menuItem;
                            foreach (var item2 in menuItem.DropDownItems)
                            {
                                if (item2 is ToolStripMenuItem menuItem2)
                                {
                                    dicts[menuItem2.Name] = menuItem2;
                                }
                            }
                        }
                    }
                }
            }
            return dicts;
        }

        public static IEnumerable<AdaGrid> GetGrids(this Control form)
        {
            // The query is lazy, so field values are read at enumeration time. The null check
            // casts to object so that any == overload on AdaGrid is bypassed.
            return form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Where(field => typeof(AdaGrid).IsAssignableFrom(field.FieldType))
                .Select(field => new { field, component = (AdaGrid)field.GetValue(form) })
                .Where(a => (object)a.component != null)
                .Select(a => a.component);
        }

        public static IEnumerable<FlatGrid> GetFlatGrids(this Control form)
        {
            return form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Where(field => typeof(FlatGrid).IsAssignableFrom(field.FieldType))
                .Select(field => new { field, component = (FlatGrid)field.GetValue(form) })
                .Where(a => a.component != null)
                .Select(a => a.component);
        }

        static IEnumerable<ContextMenuStrip> GetMenuStrips(Control form)
        {
            return form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Where(field => typeof(ContextMenuStrip).IsAssignableFrom(field.FieldType))
                .Select(field => new { field, component = (ContextMenuStrip)field.GetValue(form) })
                .Where(a => a.component != null)
                .Select(a => a.component);
        }

        public static bool IsTypeOf(Type child, Type parent)
        {
            // Returns false if either type is null; e.g. IsTypeOf(typeof(BangKeLoader),
            // typeof(BaseFormLoader)) returns true.
            return child != null && parent != null && parent.IsAssignableFrom(child);
        }

        public static IEnumerable<SydaraComboBox> GetCombos(Control form)
        {
            // Collects combos from the form's own fields, then from the fields of each AdaGrid
            // field one level deep. A combo referenced from both places appears twice.
            var ret = form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
               .Where(field => typeof(SydaraComboBox).IsAssignableFrom(field.FieldType))
               .Select(field => new { field, component = (SydaraComboBox)field.GetValue(form) })
               .Where(a => a.component != null)
               .Select(a => a.component).ToList();

            // Tính đệ quy cả trong Grid
            var allGrids = form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Where(field => typeof(AdaGrid).IsAssignableFrom(field.FieldType))
                .Select(field => new { field, component = (AdaGrid)field.GetValue(form) })
                .Where(a => (object)a.component != null)
                .Select(a => a.component).ToList();

            foreach (var grid in allGrids)
            {
                var childCos = grid.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Where(field => typeof(SydaraComboBox).IsAssignableFrom(field.FieldType))
                .Select(field => new { field, component = (SydaraComboBox)field.GetValue(grid) })
                .Where(a => a.component != null)
                .Select(a => a.component).ToList();

                ret.AddRange(childCos);
            }

            return ret;
        }
    }
}
