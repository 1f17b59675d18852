/*
 * Access row tying a group to a menu with its Allowed value and Visible/Enabled flags.
 */
using System;

namespace PrineVo.Sync;

[Serializable]
public class RowAcl : IRow
{
    public RowMenu RefMenu { get; set; }
    public long GroupID { get; set; }
    public int Allowed { get; set; }
    public bool Visible { get; set; }
    public bool Enabled { get; set; }
}
