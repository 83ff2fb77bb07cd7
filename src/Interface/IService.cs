/*
 * Declares six asynchronous operations, each taking one request object and returning a task of its
 * response type that callers await for the result.
 */
using EvlaVo.Interface.DataProviderLegacy;
using System.Threading.Tasks;
using UMKBCoreAPI.Models.Api.Responses.Anj;
using UMKBCoreAPI.Models.Api.Responses.Pars;
using UMKBCoreAPI.Models.Api.Responses.Umkb;

namespace EvlaVo.Interface
{
    public interface IService
    {
        Task<ResponseGetSemantic> GetSemanticAsync(RequestApiGetSemantic request);
        /// <summary>
        /// Returns ResponseGetSemantic, the same type as GetSemanticAsync, so both results can go
        /// through the same handling.
        /// </summary>
        Task<ResponseGetSemantic> GetGraphsBetweenAsync(RequestApiGetGraphsBetween request);
        Task<ResponseGetName> GetNameAsync(RequestApiGetName request);
        Task<ResponseGetValue> GetValueAsync(RequestApiGetValue request);
        Task<ResponseSearchConceptList> SearchConceptListAsync(RequestApiSearchConceptList request);
        Task<ResponseMeaningObjects> MeaningObjectsAsync(RequestApiMeaningObjects request);
    }
}
