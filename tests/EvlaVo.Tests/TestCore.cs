using System;
using System.IO;
using EvlaVo.MethodsLib;
using UmkbCore;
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
            var path = Path.GetTempFileName();
            File.WriteAllText(path, json);
            ParametricDataPocessing.Init(new KnowledgeBaseCore(path));
            File.Delete(path);
        }
    }
}
