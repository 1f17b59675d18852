/*
 * Wraps a view definition in a DynamicView and shows it through MainUI.ShowDialog.
 */
namespace TalriRo.Dynamics {
	public static class DynamicViewFactory {
		public static void ShowView(DynamicViewDefinition def) {
			DynamicView view = new DynamicView {
				Definition = def
			};
			PrineVo.UI.MainUI.ShowDialog(view);
		}
	}
}
