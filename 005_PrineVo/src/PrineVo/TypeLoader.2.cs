/*
 * Static helpers for reflection-based loading. They resolve application directories from the entry
 * assembly, read embedded resources, and scan a filtered set of loaded assemblies for types that
 * carry a given attribute or implement a given type. Other helpers walk a control's instance
 * fields by reflection to collect its grids, context-menu items and combo boxes, including combo
 * boxes held in the fields of its grids. The base directory and the assembly query are kept in
 * static fields after first use.
 */
using TalriRo.Forms;
using static TalriRo.Utils;
using PrineVo.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo
{
	public static class TypeLoader
	{
		private static readonly Logger log = LogManager.GetCurrentClassLogger();
		private static IEnumerable<Assembly> _assemblies;
		public static FileVersionInfo EntryAssemblyInfo => FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);

		private static string baseDir = "";
		public static string AppPath
		{
			get
			{
				// Computed once, then cached in baseDir.
				if (string.IsNullOrEmpty(baseDir))
				{
					baseDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
					// When the entry assembly's directory contains both "Windows" and "System",
					// the directory of the executing assembly is used instead.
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
				string dir = Path.Combine(AppPath, "Temp");
				// Returns AppPath\Temp, calling CreateDirectory whenever File.Exists reports no
				// file at that path.
				if (!System.IO.File.Exists(dir))
				{
					TalriRo.Utils.File.CreateDirectory(dir);
				}
				return dir;
			}
		}
		public static string DatabaseDir => Path.Combine(AppPath, "Database");
		public static string DbSourcesDir => Path.Combine(AppPath, "DbSources");

		public static string ExecutingAssemblyPath => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

		public static string ReadResourceFile(string fileName)
		{
			try
			{
				var assembly = Assembly.GetExecutingAssembly();
				// Matches by name suffix. More than one match makes SingleOrDefault throw, and no
				// match passes a null name to GetManifestResourceStream; both cases end in the
				// catch and return null.
				var resourcePath = assembly.GetManifestResourceNames().SingleOrDefault(s => s.EndsWith(fileName));
				using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(resourcePath)))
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

		public static IEnumerable<Assembly> GetAssemblies()
		{
			if (_assemblies == null)
			{
				// Stores a deferred LINQ query rather than a list, so each enumeration re-reads
				// the AppDomain and includes assemblies loaded later. Matching is a case-sensitive
				// substring test on FullName.
				_assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.Contains("AppManager") || a.FullName.Contains("Sydara") || a.FullName.Contains("Modules") || a.FullName.Contains("App"));
			}
			return _assemblies;
		}

		public static IDictionary<Type, Attribute> LoadByAttribute(Type attribute)
		{
			Dictionary<Type, Attribute> results = new Dictionary<Type, Attribute>();
			Attribute attr;

			foreach (Assembly assembly in GetAssemblies())
			{
				try
				{
					// A failure while reading one assembly's types is logged and that assembly is
					// skipped, so the result can be partial.
					foreach (var type in assembly.DefinedTypes.Where(dt => dt.IsDefined(attribute)))
					{
						attr = type.GetCustomAttribute(attribute);
						if (attr != null)
						{
							results[type] = attr;
						}
					}
				}
				catch (Exception ex)
				{
					log.Warn("[{0}] Error load type {1}: {2}", assembly.FullName, attribute.Name, ex);
				}
			}
			return results;
		}

		public static List<Type> LoadInheritInterface(Type t)
		{
			List<Type> results = new List<Type>();
			foreach (Assembly assembly in GetAssemblies())
			{
				try
				{
					// Collects only concrete classes; t itself is included when it is concrete.
					foreach (var type in assembly.DefinedTypes.Where(dt => t.IsAssignableFrom(dt) && !dt.IsInterface && !dt.IsAbstract))
					{
						results.Add(type);
					}
				}
				catch (Exception ex)
				{
					log.Warn("[{0}] Error load inherit type {1}: {2}", assembly.FullName, t.Name, ex);
				}
			}
			return results;
		}

		public static Dictionary<PropertyInfo, Attribute> GetFields(Type source, Type attrType)
		{
			var fields = new Dictionary<PropertyInfo, Attribute>();
			Attribute attr;
			// Sorting by MetadataToken gives a stable order that follows metadata order.
			foreach (PropertyInfo propInfo in source.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(x => x.MetadataToken))
			{
				attr = propInfo.GetCustomAttribute(attrType);
				if (attr != null)
				{
					fields[propInfo] = attr;
				}
			}
			return fields;
		}

		/// <summary>
		/// Collects items from every non-null ContextMenuStrip field except the Flat menu types,
		/// skipping top-level items whose Tag is "n" in any case, and includes one level of
		/// drop-down children. Keys are item names, and a later duplicate replaces an earlier one.
		/// </summary>
		public static IDictionary<string, ToolStripMenuItem> GetToolStripItems(Control form)
		{
			var results = new Dictionary<string, ToolStripMenuItem>();
			ContextMenuStrip menu = null;
			foreach (ContextMenuStrip contextMenuStrip in GetMenuStrips(form))
			{
				if (contextMenuStrip != null)
				{
					menu = contextMenuStrip;
				}
				if (contextMenuStrip != null && !(contextMenuStrip is FlatContextMenuStrip) && !(contextMenuStrip is FlatSettingMenuStrip))
				{
					foreach (ToolStripItem item in menu.Items)
					{
						if (!(item is ToolStripMenuItem toolStrip))
						{
							continue;
						}
						if (toolStrip.Tag == null || !toolStrip.Tag.ToString().ToLower().Equals("n"))
						{
							results[toolStrip.Name] = toolStrip;
							foreach (ToolStripItem subitem in toolStrip.DropDownItems)
							{
								if (subitem is ToolStripMenuItem ddi)
								{
									results[subitem.Name] = ddi;
								}
							}
						}
					}
				}
			}

			return results;
		}

		/// <summary>
		/// GetFields does not return private fields declared in base classes, so grids held there
		/// are not found. The query is lazy and reads the field values only when enumerated.
		/// </summary>
		public static IEnumerable<AdaGrid> GetGrids(Control form)
		{
			return form.GetType()
				.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
				.Where(field => typeof(AdaGrid).IsAssignableFrom(field.FieldType))
				.Select(field => new { field, component = (AdaGrid)field.GetValue(form) })
				.Where(a => a.component != (Object)null)
				.Select(a => a.component);
		}
		private static IEnumerable<ContextMenuStrip> GetMenuStrips(Control form)
		{
			return form.GetType()
				.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
				.Where(field => typeof(ContextMenuStrip).IsAssignableFrom(field.FieldType))
				.Select(field => new { field, component = (ContextMenuStrip)field.GetValue(form) })
				.Where(a => a.component != null)
				.Select(a => a.component);
		}

		/// <summary>
		/// Returns false when either type is null.
		/// </summary>
		public static bool IsTypeOf(Type child, Type parent)
		{
			return child != null && parent != null && parent.IsAssignableFrom(child);
		}

		public static IEnumerable<SydaraComboBox> GetCombos(Control form)
		{
			List<SydaraComboBox> comboBoxes = form.GetType()
					.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
					.Where(field => typeof(SydaraComboBox).IsAssignableFrom(field.FieldType))
					.Select(field => new { field, component = (SydaraComboBox)field.GetValue(form) })
					.Where(a => a.component != null)
					.Select(a => a.component).ToList();
			List<AdaGrid> grids = form.GetType()
				.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
				.Where(field => typeof(AdaGrid).IsAssignableFrom(field.FieldType))
				.Select(field => new { field, component = (AdaGrid)field.GetValue(form) })
				.Where(a => a.component != (Object)null)
				.Select(a => a.component).ToList();

			// Adds combo boxes stored as fields of each grid, one level deep; a combo box
			// referenced by both the form and a grid appears twice.
			foreach (AdaGrid grid in grids)
			{
				List<SydaraComboBox> cbs = grid.GetType()
					.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
					.Where(field => typeof(SydaraComboBox).IsAssignableFrom(field.FieldType))
					.Select(field => new { field, component = (SydaraComboBox)field.GetValue(grid) })
					.Where(a => a.component != null)
					.Select(a => a.component).ToList();
				comboBoxes.AddRange(cbs);
			}
			return comboBoxes;
		}
	}
}
