/*
 * Sets up the shared connection to the core service for ECPLib, preloads its locale caches, and
 * offers a unit normalisation for parametric results. Initialize accepts either a ready
 * IUmkbApiInterface or a set of MainKeys. When only keys are given, it builds a UmkbApiWeb from
 * them, installs the API in ECPLib.Common.CoreApi and loads each requested locale. Init feeds
 * Initialize the keys held in KeysLocaleStorage. Both report failure by returning an Exception
 * instead of throwing, and return null on success.
 */
using System;
using System.Collections.Generic;
using ECPLib.Common;
using ECPLib.Common.UnitsCalc;
using UMKBCoreAPI.Api;
using UMKBCoreAPI.Api.Keys;
using UMKBCoreAPI.Interfaces;
using System.Linq;

namespace EvlaVo.MethodsLib
{
    public static class EAT_Converter
    {
        public static Exception Initialize(
           MainKeys keysUmkb = null,
            IUmkbApiInterface UmkbApi = null,
            String UMKBCoreUri = "https://cs.core-service.example/",
            HashSet<String> cacheLocalization = null
            )
        {
            // Every failure below ends in the catch and is returned, so callers must check the
            // result for null; this includes an exception from LocaleInit or a null Umkb or Anj
            // inside keysUmkb.
            try
            {
                //проверяем наличие нужных ключей
                if (keysUmkb == null && UmkbApi == null)
                {
                    return new Exception(
                        "Нужно указать реализацию IUmkbApiInterface или ключи для доступа к ядру");
                }
                else if (UmkbApi ==null )
                {
                    // The key checks run only when no API object is given, so a caller-supplied
                    // UmkbApi is used as is even if keysUmkb is also passed.
                    if (String.IsNullOrEmpty(keysUmkb.Umkb.GetSemantic) ||
                        String.IsNullOrEmpty(keysUmkb.Anj.SearchConceptList) ||
                        String.IsNullOrEmpty(keysUmkb.Umkb.GetName) ||
                        String.IsNullOrEmpty(keysUmkb.Umkb.GetValue))
                    {
                        return new Exception(
                            "Нужно указать реализацию IUmkbApiInterface или ключи для доступа к ядру");
                    }
                }

                if (keysUmkb!=null)
                {
                    if (UmkbApi == null)
                        UmkbApi = new UmkbApiWeb(keysUmkb, UMKBCoreUri);
                }
                else
                {
                    if (UmkbApi == null)
                        UmkbApi = new UmkbApiWeb(UMKBCoreUri);
                }


                //инициализация ECPLib
                ECPLib.Common.CoreApi.UmkbApi = UmkbApi;//инициализация ключей для работы с backend'ом
               

                // A null or empty set falls back to ru, en and la.
                if (cacheLocalization == null || cacheLocalization.Count < 1)
                {
                    cacheLocalization = new HashSet<string> { "ru", "en", "la" };
                }

                // The first locale that fails is rethrown to the catch, so the loop stops and any
                // locales not yet visited are not loaded.
                foreach (var l in cacheLocalization)
                {
                    var initEx = ECPLib.Common.Cache.LocaleInit(l, false);
                    if (initEx != null)
                    {
                        throw initEx;
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Takes the keys of ParametricDataPocessing.KeyProvider and returns what Initialize returns.
        /// With the default empty keys, the check in Initialize fails.
        /// </summary>
        public static Exception Init()
        {
            KeysLocaleStorage.Init(ParametricDataPocessing.KeyProvider);
            return Initialize(
                keysUmkb:KeysLocaleStorage.Keys,
                UMKBCoreUri:"https://cs.core-service.example/",
                cacheLocalization:KeysLocaleStorage.cacheLocalization
                );
        }
        /// <summary>
        /// Единственный вызывает метод, допускается для отображения и в дальнейшем переходит в состояние Deprecated
        /// </summary>
        /// <param name="param">Ссылка на возвращаемое значение Value</param>
        public static void CheckResult(ParamDataResult param)
        {
            // The unit id is split as in IdConverter's long form: the part above the last four
            // digits goes to Converter.ToPrimary as a string. For example, IdUnit 1230004 gives
            // (1230004 - 4) / 10000 = 123, which is sent as "123".
            var temp = Converter.ToPrimary(param.Value, ((int)((param.IdUnit - param.IdUnit % 10000) / 10000)).ToString());
            // param is changed in place: IdUnit is rebuilt only when the returned id parses as an
            // int, and Value only when a value comes back; otherwise the old field stays.
            if (int.TryParse(temp.id, out var id))
            {
                param.IdUnit = (ulong)(id * 10000) + 56;
            }

            if (temp.value != null)
            {
                param.Value = (double) temp.value.Value;
            }
        }
    }
}
