/*
 * Sync adapter binding RowAclControl rows to sys_ModuleControl keyed by ControlID; Sync does
 * nothing, and Self holds a shared instance.
 */
using TalriRo;
using PrineVo.Menus;

namespace PrineVo.Sync
{
    public class SyncForm : SyncAdapter<RowAclControl>
    {
        public SyncForm() : base("sys_ModuleControl", "ControlID")
        {

        }

        public override void Sync(SyncContext ctx)
        {

        }

        public static SyncForm Self { get; } = new SyncForm();
    }
}
