using System.Collections.Generic;

using UMKBCoreAPI.Models.Enums;
using UMKBCoreAPI.Models.Enums.Index;



namespace EvlaVo.Interface.DataProviderLegacy;

/// <summary>
/// Semantic query; a null list means that filter is not applied.
/// </summary>
public class RequestApiGetSemantic
{
    /// <summary> Id services </summary>
    public List<ushort>? Tool { get; set; }
    /// <summary> Id libs </summary>
    public List<ushort>? Lib { get; set; }

    /// <summary> Processing for text </summary>
    public string? Processing { get; set; }

    /// <summary> 0b00000, 0b00011, 0b00101, 0b01001, 0b10001 USE REQUESTVALUE </summary>
    public int Binarization { get; set; }

    public List<ushort>? Level { get; set; }
    public List<string>? LibId { get; set; }

    /// <summary> Не используется </summary>
    public short Route { get; set; }

    /// <summary>
    /// Depth of traversal, as read by the service.
    /// </summary>
    public short Deep { get; set; }

    public HashSet<ushort>? SelectLevelB { get; set; }

    public string? Text { get; set; }
    public List<string>? Texts { get; set; }
    public string? Locale { get; set; }

    /// <summary>
    /// На запрошенных локалях значения для одного ID выдаются только на основной локали.
    /// 
    /// На нелокализованных значениях не действует.
    /// </summary>
    public bool IsForcedDefaultLocale { get; set; }

    /// <summary>
    /// Restricts which B-side ids are returned; null means no restriction.
    /// </summary>
    public HashSet<ulong>? SelectLongIDB { get; set; }
    /// <summary>
    /// Restricts B-side ids for each A-side id.
    /// </summary>
    public Dictionary<ulong, HashSet<ulong>>? SelectLongIDBByIDA { get; set; }
    public HashSet<ushort>?  InvisibleLevelB { get; set; }

    /// <summary>
    /// Выбор направления для определения следующей конструкции.
    /// <see cref="NextArm"/>
    /// </summary>
    public NextArm NextArm { get; set; }
    /// <summary>
    /// The ignore sets exclude levels, libraries or ids from the B side.
    /// </summary>
    public HashSet<ushort>? IgnoreLevelB { get; set; }
    public HashSet<ushort>? IgnoreLibB { get; set; }
    public HashSet<ulong>? IgnoreLongIDB { get; set; }
}
