// The library's caller: starts the core connection, hands EvlaVo the stand-in core, then
// recognises the parameters of a request, loads their value tables and rates them.
// Usage: dotnet run --project example [request.json] [kb.json]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using EvlaVo.MethodsLib;
using EvlaVo.Models;
using UMKBCoreAPI.Api;
using UmkbCore;

var requestPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "request.json");
var kbPath = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "kb.json");

var error = EAT_Converter.Initialize(UmkbApi: new UmkbApiWeb("http://localhost/"));
if (error != null)
{
    Console.Error.WriteLine(error.Message);
    return 1;
}
ParametricDataPocessing.Init(new KnowledgeBaseCore(kbPath));

var request = JsonSerializer.Deserialize<Request>(File.ReadAllText(requestPath),
    new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
var results = ParametricDataPocessing.FirstStageCommon(request.Parameters);
ParametricDataPocessing.AddParamDataToCache(results);
ParametricDataPocessing.FinalStage(results, new ConcurrentDictionary<ulong, Symptom>(request.Symptoms.ToDictionary(s => s.Id)));

foreach (var r in results)
{
    Console.WriteLine($"{r.IdParam} {r.NameParam}: {r.Value} (unit {r.IdUnit}), status {r.status}, rated {r.StatusResuilt}, " +
        $"outcome {r.IdResult} {r.NameResult} (via {r.IdChange}) {r.StatusMessage}");
}
return 0;

class Request
{
    public List<ParamData> Parameters { get; set; }
    public List<Symptom> Symptoms { get; set; }
}
