using System.Collections.Generic;



namespace EvlaVo.Interface.DataProviderLegacy;

/// <summary>
/// Request to find meaning objects in texts.
/// </summary>
public class RequestApiMeaningObjects
{
    /// <summary> Список текстов для анализа </summary>
    public List<string>? Texts { get; set; }

    /// <summary> Идентификаторы библиотек для которых идет поиск </summary>
    public List<ushort>? Libs { get; set; }

    /// <summary> Метод расчета </summary>
    public uint? Method { get; set; }

    /// <summary>Определитель степени дробимости</summary>
    public int? Fragmentation { get; set; }
}
