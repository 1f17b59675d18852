/*
 * Sets up the document entity for approval policies. Its header row comes from
 * sys_ApprovalPolicies and its rules from sys_ApprovalRules, both matched on PolicyID bound to
 * @ID1.
 */
using System.Data.SqlClient;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.ImportExport;
using static PrineVo.Views;
using PrineVo;
using PrineVo.FormExtensions;

namespace EvteRo
{
    public class ApprovalEntity : FormChungTuEntity
    {
        public ApprovalEntity(string id1, bool copy) : base()
        {
            Counter = ModCounter.DeNghiNK;
            ID1 = id1;
            IsCopy = copy;
            this.EntityType = EntityTableType.sys_ApprovalPolicies;
            ID2ByCreateDate = false;
            // An empty ID1 or a copy opens in Add mode. Only an existing ID1 that is not being
            // copied opens in Edit mode.
            Mode = string.IsNullOrEmpty(ID1) || IsCopy ? Status_Form.Add : Status_Form.Edit;
            HasLangParam = false;
            SqlGetInfo = @"select * from sys_ApprovalPolicies where PolicyID = @ID1";
            SqlGetItem = @"select * from sys_ApprovalRules where PolicyID = @ID1";
        }
    }
}
