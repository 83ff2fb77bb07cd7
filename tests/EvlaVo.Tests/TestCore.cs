/*
 * Lets tests choose the core the library works over. TestCore passes ParametricDataPocessing.Init
 * a KnowledgeBaseCore built on the shipped kb.json or on JSON that a test writes to a temporary
 * file. GivenCore is an IService whose concept, meaning and value calls return lists the test
 * sets, each under a "200" alert, and whose semantic, graph and name calls throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using EvlaVo.Interface;
using EvlaVo.Interface.DataProviderLegacy;
using EvlaVo.MethodsLib;
using UmkbCore;
using UMKBCoreAPI.Models.Api.Responses;
using UMKBCoreAPI.Models.Api.Responses.Anj;
using UMKBCoreAPI.Models.Api.Responses.Pars;
using UMKBCoreAPI.Models.Api.Responses.Umkb;
using UMKBCoreAPI.Models.DataBase;
using Xunit;

// ParametricDataPocessing.DP, CoreApi and CacheManager are static and shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvlaVo.Tests
{
    /// <summary>
    /// Hands the stand-in core to the library, over the shipped knowledge base or one of the test's own.
    /// </summary>
    internal static class TestCore
    {
        public static void UseShipped()
        {
            ParametricDataPocessing.Init(new KnowledgeBaseCore(Path.Combine(AppContext.BaseDirectory, "kb.json")));
        }

        public static void Use(string json)
        {
            // GetTempFileName creates an empty file with a unique name, so tests don't share one
            // path.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, json);
            ParametricDataPocessing.Init(new KnowledgeBaseCore(path));
            // The file is removed as soon as Init returns, so the core must not go back to this
            // path afterwards.
            File.Delete(path);
        }
    }

    /// <summary>
    /// A core that gives back the answers a test hands it: answers the stand-in core never gives.
    /// </summary>
    internal class GivenCore : IService
    {
        /// <summary>
        /// Each list is handed back unchanged as the Result of its call, so its outer list should
        /// hold one inner list per searched or requested item.
        /// </summary>
        public List<List<FoundConcept>> Concepts { get; set; }
        public List<List<MeaningFragment>> Meanings { get; set; }
        public List<List<FieldsValue>> Values { get; set; }

        /// <summary>
        /// The request is ignored: each call returns the list as it stands at that moment, null if
        /// the test set none.
        /// </summary>
        public Task<ResponseSearchConceptList> SearchConceptListAsync(RequestApiSearchConceptList request)
        {
            return Task.FromResult(new ResponseSearchConceptList { Alert = new Alert { Code = "200" }, Result = Concepts });
        }

        public Task<ResponseMeaningObjects> MeaningObjectsAsync(RequestApiMeaningObjects request)
        {
            return Task.FromResult(new ResponseMeaningObjects { Alert = new Alert { Code = "200" }, Result = Meanings });
        }

        public Task<ResponseGetValue> GetValueAsync(RequestApiGetValue request)
        {
            return Task.FromResult(new ResponseGetValue { Alert = new Alert { Code = "200" }, Result = Values });
        }

        public Task<ResponseGetSemantic> GetSemanticAsync(RequestApiGetSemantic request)
        {
            throw new NotSupportedException();
        }

        public Task<ResponseGetSemantic> GetGraphsBetweenAsync(RequestApiGetGraphsBetween request)
        {
            throw new NotSupportedException();
        }

        public Task<ResponseGetName> GetNameAsync(RequestApiGetName request)
        {
            throw new NotSupportedException();
        }
    }
}
