/*
 * Abstract source of a form's per-control settings, keyed by control name.
 */
using System.Collections.Generic;
using PrineVo.Forms;

namespace PrineVo.Sync;
internal abstract class FormControlRepository
{
    internal abstract Dictionary<string, RowFieldSetting> GetFields(string? menu, string formName);
}
