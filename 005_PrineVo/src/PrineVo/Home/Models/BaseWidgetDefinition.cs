/*
 * Obsolete abstract alias of BaseWidget; its constructor only calls the base constructor.
 */
using FastReport;
using System;

namespace PrineVo.Home.Models
{
    [Obsolete("Use BaseWidget instead")]
    public abstract class BaseWidgetDefinition : BaseWidget
    {
        protected BaseWidgetDefinition() : base()
        {
        }
    }
}
