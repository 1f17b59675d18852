using PrineVo;
using static PrineVo.Views;
using NLog;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Sydara.Lookup {
	public abstract class LookupEditor : IDisposable {

		protected readonly Logger log = LogManager.GetCurrentClassLogger();

		public SydaraComboBox cbo { get; set; }
		
		protected virtual Form OnFormAddNew() {
			// Returning null means the lookup offers no add-new form.
			return null;
		}

		public virtual bool AutoStart => false;
		/// <summary>
		/// Skip fetch for composite combolist
		/// </summary>
		public virtual bool SkipFetchOnStart => false;
		public virtual bool AllowUse => true;
		public void Dispose() {
			try {
				if (cbo != null) {
					// Only the reference is dropped; the combo box itself is not disposed here.
					cbo = null;
				}
			} catch {
			}
		}

		/// <summary>
		/// This throws while cbo is null, including after Dispose.
		/// </summary>
		public AdaGrid g => cbo.CurrentGrid;

		public virtual string MenuFormList {
			get {
				var attribs = GetType().GetCustomAttribute<LookupAttribute>();
				// Without a LookupAttribute on the concrete type, an empty menu name is returned.
				return attribs != null ? attribs.MenuList : "";
			}
		}

		public Form GetFormAddNew() {
			return OnFormAddNew();
		}

		/// <summary>
		/// WOrk on setup custom grid
		/// </summary>
		public virtual void Setup() {
		}
		/// <summary>
		/// This will trigger when start editing in grid
		/// </summary>
		public virtual void GridStartEdit() {
		}
		/// <summary>
		/// Handle when selectedRow change
		/// </summary>
		public virtual void GridSelectedRow(DataRow dr) { }

		/// <summary>
		/// Based on e.action to determine action was triggered
		/// </summary>
		public virtual void OnFormEvent(FormEntityEventArgs e) { }

		/// <summary>
		/// FId by id in Grid cache data
		/// </summary>
		public virtual CodeNameItem FindById(string id) { return null; }

		public virtual bool OnNewItem(FormEntityEventArgs e) {
			return false;
		}
		public virtual bool OnViewItem(FormEntityEventArgs e) {
			return false;
		}

	}

	/// <summary>
	/// Concrete lookup with every base default, for lists needing no custom behaviour.
	/// </summary>
	public class DefaultLookupEditor : LookupEditor {
		public DefaultLookupEditor() {

		}
	}
}
