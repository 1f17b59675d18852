/*
 * Chained builder filling one FormBaoCaoArgs; Build returns that same instance, not a copy.
 */
namespace PrineVo
{
	public class BCArgsBuilder
	{
		public FormBaoCaoArgs Build () => ctx;

		public BCArgsBuilder g (AdaGrid g) {
			ctx.g = g;
			return this;
		}

		public BCArgsBuilder form (SydaraFormBaoCao form) {
			ctx.FormBC = form;
			return this;
		}

		private FormBaoCaoArgs ctx = new FormBaoCaoArgs ();
	}
}
