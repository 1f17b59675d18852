using System.Windows.Forms;
using PrineVo.Forms;

namespace PrineVo
{
	public class ActionArgs
	{
		/// <summary>
		/// Null when no grid is set; ID2 behaves the same way.
		/// </summary>
		public string ID1 {
			get => g?.ID1;
		}

		public string ID2 {
			get => g?.ID2;
		}

		public AdaGrid g {
			get;
			set;
		}

		/// <summary>
		/// Does nothing when FormBKe is null.
		/// </summary>
		public void btnF6_Click () => FormBKe?.BtnF6Click ();

		public Form Owner {
			get;
			set;
		}

		public SydaraFormBangKe FormBKe {
			get;
			set;
		} // khi kế thừa

		public void ShowDMSingle (ActionDMItem item) {
			var g = DmSingleLoader.NewForm (item);
			TalriRo.MainUI.Show (g, false);
		}

		/// <summary>
		/// SydaraFormChungTu instances always go through ShowChungTu with FormBKe. Other forms
		/// open as a dialog owned by FormBKe.
		/// </summary>
		public void ShowDialog(Form fct) {
			if (fct is SydaraFormChungTu) {
				TalriRo.MainUI.ShowChungTu(fct, FormBKe);
				return;
			}
			TalriRo.MainUI.ShowDialog(FormBKe, fct);
		}

		/// <summary>
		/// Same SydaraFormChungTu routing as ShowDialog; other forms are shown through
		/// MainUI.Show with true.
		/// </summary>
		public void ShowForm(Form fct) {
			if (fct is SydaraFormChungTu) {
				TalriRo.MainUI.ShowChungTu(fct, FormBKe);
				return;
			}
			TalriRo.MainUI.Show(fct, true);
		}

		/// <summary>
		/// Captures the grid form.g holds now. If form.g is reassigned later, these args keep the
		/// old grid.
		/// </summary>
		public static BKeArgsBuilder Form (SydaraFormBangKe form) => new BKeArgsBuilder ().form (form).g (form.g);
		public static BKeArgsBuilder grid (AdaGrid g) => new BKeArgsBuilder ().g (g);
	}

	public class FormChungTuArgs
	{
		public Form form;
		public AdaGrid g;

		public static FormChungTuArgs New (Form f, AdaGrid g = null) {
			return new FormChungTuArgs {form = f, g = g};
		}
	}

	public class FormBaoCaoArgs
	{
		public AdaGrid g {
			get;
			set;
		}

		public SydaraFormBaoCao FormBC {
			get;
			set;
		}

		public static BCArgsBuilder Form (SydaraFormBaoCao form) => new BCArgsBuilder().form (form).g (form.g);
		public static BCArgsBuilder grid (AdaGrid g) => new BCArgsBuilder().g (g);
	}
}
