/*
 * Form plugin with id and caption; CanAttach tests a context, Execute acts.
 */
namespace PrineVo.Forms
{
    public interface IFormPlugin<TContext>
    {
        string Id { get; }
        string Text { get; }
        bool CanAttach(TContext context);
        void Execute(TContext context);
    }
}
