// Stand-in for UMKBCoreAPI, the knowledge-base core's client library: the responses of the core,
// with only the members EvlaVo reads.
using System.Collections.Generic;
using UMKBCoreAPI.Models.DataBase;

namespace UMKBCoreAPI.Models.Api.Responses
{
    /// <summary>
    /// Status of a response; Code "200" is success.
    /// </summary>
    public class Alert
    {
        public string Code { get; set; }
    }

    public class ResponseBase
    {
        public Alert Alert { get; set; }
    }

    public class ResponseBase<T> : ResponseBase
    {
        public T Result { get; set; }
    }
}

namespace UMKBCoreAPI.Models.Api.Responses.Anj
{
    public class FoundConcept
    {
        public ulong Id { get; set; }
        public ushort Lib { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// One list of found concepts for each searched text.
    /// </summary>
    public class ResponseSearchConceptList : ResponseBase<List<List<FoundConcept>>>
    {
    }
}

namespace UMKBCoreAPI.Models.Api.Responses.Pars
{
    /// <summary>
    /// Something found in a text: Id is a big id (lib * 10000000 + id), Val the text of a value.
    /// </summary>
    public class MeaningItem
    {
        public int Level { get; set; }
        public uint Id { get; set; }
        public string Name { get; set; }
        public string Val { get; set; }
    }

    public class MeaningFragment
    {
        public List<MeaningItem> MeaningObject { get; set; }
    }

    /// <summary>
    /// One list of fragments for each analysed text.
    /// </summary>
    public class ResponseMeaningObjects : ResponseBase<List<List<MeaningFragment>>>
    {
    }
}

namespace UMKBCoreAPI.Models.Api.Responses.Umkb
{
    /// <summary>
    /// One list of table cells for each requested id.
    /// </summary>
    public class ResponseGetValue : ResponseBase<List<List<FieldsValue>>>
    {
    }

    public class ResponseGetName : ResponseBase
    {
    }

    /// <summary>
    /// A link between two long ids, itself a concept with long id Id.
    /// </summary>
    public class GraphLink
    {
        public ulong Id { get; set; }
        public ulong IdA { get; set; }
        public ulong IdB { get; set; }
    }

    public class ResponseGetSemantic : ResponseBase
    {
        public List<GraphLink> Graph { get; set; }
        public Dictionary<ulong, string> Names { get; set; }
    }
}

namespace UMKBCoreAPI.Models.Api.Responses.UttConsts
{
    public enum EATFieldCacheTypes
    {
        EATField
    }
}
