/*
 * Fluent builder for FormBaoCaoArgs: g and form set the grid and report form on one shared
 * instance, and Build returns that same instance.
 */
namespace PrineVo.Forms.Model
{
    public class BCArgsBuilder
    {
        FormBaoCaoArgs ctx = new FormBaoCaoArgs();

        public BCArgsBuilder() { }

        public FormBaoCaoArgs Build()
        {
            return ctx;
        }

        public BCArgsBuilder g(AdaGrid g)
        {
            ctx.g = g;
            return this;
        }

        public BCArgsBuilder form(SydaraFormBaoCao form)
        {
            ctx.FormBC = form;
            return this;
        }
    }
}
