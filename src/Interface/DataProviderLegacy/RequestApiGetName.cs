using System.Collections.Generic;

using UMKBCoreAPI.Models;
using UMKBCoreAPI.Models.Enums;



namespace EvlaVo.Interface.DataProviderLegacy;

/// <summary>
/// Request for names by long ids or by lib-id pairs.
/// </summary>
public class RequestApiGetName : IKeyLibIds
{
    public List<ulong> LongIds { get; set; } = new();
    /// <summary> [LibId]-[Id] or [NameText] if LibId send default lib id if NameText send default locale </summary>
    public List<ReadOnlyPair> LibIds { get; set; } = new();

    public string Locale { get; set; } = string.Empty;
    /// <summary>
    /// Null means no extra locales were requested.
    /// </summary>
    public HashSet<string>? Locales { get; set; }

    public List<string>? FirstLocales { get; set; }


    /// <summary>
    /// By default, asks for semantic results in binary form.
    /// </summary>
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
