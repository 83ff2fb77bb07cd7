using System.Collections.Generic;

using UMKBCoreAPI.Models;
using UMKBCoreAPI.Models.Enums;



namespace EvlaVo.Interface.DataProviderLegacy;

/// <summary>
/// Request for values by long ids or lib-id pairs; it has the same shape as RequestApiGetName.
/// </summary>
public class RequestApiGetValue : IKeyLibIds
{
    public List<ulong> LongIds { get; set; } = new();
    public List<ReadOnlyPair> LibIds { get; set; } = new();

    public string Locale { get; set; } = string.Empty;
    public HashSet<string>? Locales { get; set; }

    public List<string>? FirstLocales { get; set; }

    public ResponseTypeID ResponseTypeID { get; set; } = ResponseTypeID.SuccessSemanticsBinary;
    /// <summary>
    /// На запрошенных локалях значения для одного ID выдаются только на основной локали.
    /// 
    /// На нелокализованных значениях не действует.
    /// </summary>
    public bool IsForcedDefaultLocale { get; set; }
    
    /// <summary>
    /// An empty set requests no field filter.
    /// </summary>
    public HashSet<string> SelectField { get; set; } = new();
}
