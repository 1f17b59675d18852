/*
 * Fluent builder for ActionArgs: g and form set the grid and list form on one shared instance, and
 * Build returns that same instance.
 */
namespace PrineVo.Forms.Model
{
    public class BKeArgsBuilder
    {
        ActionArgs ctx = new ActionArgs();

        public BKeArgsBuilder() { }

        public ActionArgs Build()
        {
            return ctx;
        }

        public BKeArgsBuilder g(AdaGrid g)
        {
            ctx.g = g;
            return this;
        }

        public BKeArgsBuilder form(SydaraFormBangKe form)
        {
            ctx.FormBKe = form;
            return this;
        }
    }
}
