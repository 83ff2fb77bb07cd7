using System.Collections.Generic;

using UMKBCoreAPI.Models.Api.Requests.Shared;



namespace EvlaVo.Interface.DataProviderLegacy;

/// <summary>
/// Concept search over texts; the meaning of the integer options is set by the service.
/// </summary>
public class RequestApiSearchConceptList
{
    public List<string>? Texts { get; set; }
    public HashSet<ushort>? Libs { get; set; }
    public HashSet<ushort>? Tools { get; set; }
    public int Chain { get; set; }
    public int Deep { get; set; }
    public int Linguistics { get; set; }
    public int Secondary { get; set; }
    public int Greedy { get; set; }

    /// <summary>
    ///    Type:
    /// <list type="number">
    /// <item>
    /// <description>
    ///     0 - Not verified by first letter
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    ///     1 - Split words and pinpoint
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    ///     2 - Pinpoint
    /// </description>
    /// </item>
    /// </list>
    /// </summary>
    public int LetterSearch { get; set; }
    /// <summary>
    /// Null means no search filter.
    /// </summary>
    public FilterSearch? FilterSearch { get; set; }
    public int LimitCount { get; set; }
    public string? Locale { get; set; }
    public HashSet<string>? Extra { get; set; }
    /// <summary>
    /// Threshold passed to the service as is.
    /// </summary>
    public float Chance { get; set; }
    public bool IsTryCorrectCulture { get; set; }
    public HashSet<string>? Fields { get; set; }

    /// <summary>
    /// На запрошенных локалях значения для одного ID выдаются только на основной локали.
    /// 
    /// На нелокализованных значениях не действует.
    /// </summary>
    public bool IsLocaleDefault { get; set; }
}
