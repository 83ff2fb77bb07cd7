using System.Collections.Generic;

using UMKBCoreAPI.Models.Api.Requests.Shared;



namespace EvlaVo.Interface.DataProviderLegacy;

/// <summary>
/// Request for graph links between pairs of concepts in the listed libraries.
/// </summary>
public class RequestApiGetGraphsBetween
{
    public List<ushort> Libs { get; set; } = new();
    public List<BetweenPairs> Couples { get; set; } = new();

    /// <summary>
    /// A bit mask; its bits are decided by the service.
    /// </summary>
    public int Binarization { get; set; }

    /// <summary>
    /// Empty means no locale was chosen.
    /// </summary>
    public string Locale { get; set; } = string.Empty;

    /// <summary>
    /// На запрошенных локалях значения для одного ID выдаются только на основной локали.
    /// 
    /// На нелокализованных значениях не действует.
    /// </summary>
    public bool IsForcedDefaultLocale { get; set; }
    /// <summary>
    /// Искать код связи для локали пользователя с дополнительной служебной информацией такой как:
    /// <list type="bullet">
    /// <item>Полное наименование</item>
    /// <item>Модификаторы</item>
    /// </list>
    /// default:true
    /// </summary>
    public bool IsFillAdditionalData { get; set; } = true;
}
