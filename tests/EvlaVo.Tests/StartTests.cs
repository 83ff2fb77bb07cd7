/*
 * Checks how EAT_Converter is started and how it converts a result. Initialize and Init take
 * either keys or a ready UmkbApiWeb and set CoreApi.UmkbApi. They return null on success and a
 * non-null result when they refuse. CheckResult converts a value to the primary unit. Keys puts
 * the same text into every key used here.
 */
using System.Collections.Generic;
using ECPLib.Common;
using EvlaVo.MethodsLib;
using UMKBCoreAPI.Api;
using UMKBCoreAPI.Api.Keys;
using Xunit;

namespace EvlaVo.Tests
{
    public class StartTests
    {
        private static MainKeys Keys(string key)
        {
            return new MainKeys
            {
                Umkb = new KeysUmkb { GetSemantic = key, GetName = key, GetValue = key },
                Anj = new KeysAnj { SearchConceptList = key }
            };
        }

        [Fact]
        public void Initialize_WithKeys_SetsTheWebApi()
        {
            var keys = Keys("key");

            // With keys and a core address, a UmkbApiWeb holding those very keys becomes the
            // shared API.
            Assert.Null(EAT_Converter.Initialize(keys, UMKBCoreUri: "http://localhost/"));
            var api = Assert.IsType<UmkbApiWeb>(CoreApi.UmkbApi);
            Assert.Same(keys, api.Keys);
        }

        [Fact]
        public void Initialize_WithApi_UsesItOverEmptyKeys()
        {
            var api = new UmkbApiWeb("http://localhost/");

            // A given API is taken as it is, even though every key is empty.
            Assert.Null(EAT_Converter.Initialize(Keys(""), api));
            Assert.Same(api, CoreApi.UmkbApi);
        }

        [Fact]
        public void Initialize_Refuses()
        {
            // Initialize refuses when given no arguments, when one required key is empty, or when
            // cacheLocalization holds an empty name.
            Assert.NotNull(EAT_Converter.Initialize());

            var keys = Keys("key");
            keys.Umkb.GetValue = "";
            Assert.NotNull(EAT_Converter.Initialize(keys));

            Assert.NotNull(EAT_Converter.Initialize(Keys("key"), cacheLocalization: new HashSet<string> { "ru", "" }));
        }

        [Fact]
        public void Init_TakesTheKeysOfTheKeyProvider()
        {
            // The API is cleared first, so the later Assert.Null shows that a refused Init leaves
            // it unset.
            CoreApi.UmkbApi = null;
            ParametricDataPocessing.KeyProvider = new HCKeyProvider();
            Assert.NotNull(EAT_Converter.Init());
            Assert.Null(CoreApi.UmkbApi);

            // Of the eight keys, the first becomes GetSemantic, the second SearchConceptList, the
            // fifth GetValue and the last GetName.
            ParametricDataPocessing.KeyProvider = new HCKeyProvider("semantic", "concept", "auth", "parsing", "value", "between", "description", "names");
            Assert.Null(EAT_Converter.Init());
            var keys = Assert.IsType<UmkbApiWeb>(CoreApi.UmkbApi).Keys;
            Assert.Equal(("semantic", "names", "value", "concept"),
                (keys.Umkb.GetSemantic, keys.Umkb.GetName, keys.Umkb.GetValue, keys.Anj.SearchConceptList));
        }

        [Fact]
        public void CheckResult_ConvertsToThePrimaryUnit()
        {
            var hemoglobin = new ParamDataResult { Value = 9.5, IdUnit = 20056 };
            // 9.5 in unit 20056 becomes 95 in 10056, a factor of 10. A unit the converter does not
            // know leaves both the value and the unit untouched.
            EAT_Converter.CheckResult(hemoglobin);
            Assert.Equal((95, 10056ul), (hemoglobin.Value, hemoglobin.IdUnit));

            var unknownUnit = new ParamDataResult { Value = 9.5, IdUnit = 990056 };
            EAT_Converter.CheckResult(unknownUnit);
            Assert.Equal((9.5, 990056ul), (unknownUnit.Value, unknownUnit.IdUnit));
        }
    }
}
