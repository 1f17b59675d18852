/*
 * Base row type carrying the Version number that sync rows share.
 */
using System;
using TalriRo;

namespace PrineVo.Sync
{
    public class IRow
    {
        public virtual long Version { get; set; }
    }
}
