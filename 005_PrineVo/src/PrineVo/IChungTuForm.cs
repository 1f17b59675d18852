/*
 * Declares the document form interface: the entity it edits, its record ID, and callbacks whose
 * types match IBangKeForm.OnItemSaved and OnNavContext.
 */
using PrineVo.FormExtensions;
using System;

namespace PrineVo
{
    public enum ViewAction
    {
        NA = 0, ShowNotify = 1
    }

    /// <summary>
    /// Module role = CTForm.
    /// </summary>
    public interface IChungTuForm : IMenuName
    {
        bool IsDisposed { get; }
        FormChungTuEntity Entity { get; }

        string strID1 { get; set; }
        Action<BKEditSavedAction>		ReloadBangKeAction	{ get; set; }
        Func<BangKeNavContext, BangKeNavContext> BangKeNavAction { get; set; }
        void RegisterAutoFocusControl(System.Windows.Forms.Control control);
    }    
}
