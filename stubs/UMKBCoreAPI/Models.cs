// Stand-in for UMKBCoreAPI, the knowledge-base core's client library: the request models, enums
// and the value-table cell that EvlaVo uses, with only the members it calls.
namespace UMKBCoreAPI.Models
{
    public class ReadOnlyPair
    {
    }
}

namespace UMKBCoreAPI.Models.Enums
{
    public enum ResponseTypeID
    {
        SuccessSemanticsBinary
    }
}

namespace UMKBCoreAPI.Models.Enums.Index
{
    public enum NextArm
    {
    }
}

namespace UMKBCoreAPI.Models.Api.Requests.Shared
{
    public class FilterSearch
    {
    }

    /// <summary>
    /// A couple of long ids whose links are asked for.
    /// </summary>
    public class BetweenPairs
    {
        public string IdA { get; set; }
        public string IdB { get; set; }
    }
}

namespace UMKBCoreAPI.Models.DataBase
{
    /// <summary>
    /// One cell of a value table: Id1/Lib1 name its unit or concept, Value1..Value2 its range,
    /// MasterId/Lib the parameter the table belongs to.
    /// </summary>
    public class FieldsValue
    {
        public int Row { get; set; }
        public int Column { get; set; }
        public string Field { get; set; }
        public string Type { get; set; }
        public uint? Id1 { get; set; }
        public ushort Lib1 { get; set; }
        public double? Value1 { get; set; }
        public double? Value2 { get; set; }
        public ulong MasterId { get; set; }
        public ushort Lib { get; set; }
    }
}
