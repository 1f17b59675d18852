#region

using PrineVo;
using System.Collections.Generic;

#endregion

namespace EvteRo.Lookup.Handlers;

/// <summary>
/// Lookup "Hệ số vất vả" - một ô trống và 9 cặp giá trị (5, 10, ..., 45).
/// Mã và tên đều là giá trị số.
/// </summary>
public sealed class LookupHeSoVatVa : Sydara.Lookups.LookupDefinition
{
    public LookupHeSoVatVa()
    {
        Label = "Hệ số vất vả";
        FetchTable = () =>
        {
            var data = new List<string> { "", "" }; // ô trống ở đầu lookup
            // Values are appended as code/name pairs, so the list stays even: the blank pair plus
            // nine pairs from 5 to 45 in steps of 5, 20 entries in all.
            for (var i = 1; i <= 9; i++)
            {
                data.Add((i * 5).ToString()); // code  = giá trị
                data.Add((i * 5).ToString()); // name  = giá trị
            }

            return DbFuncs.DtCodeName(data.ToArray());
        };
    }
}
