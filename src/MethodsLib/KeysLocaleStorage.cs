/*
 * Keeps the process-wide MainKeys and the default locale set that EAT_Converter.Init passes to
 * Initialize. The keys start as empty strings, which Initialize rejects, so one of the Init
 * overloads must run first. Both overloads replace the Umkb and Anj objects inside the same Keys
 * instance.
 */
using UMKBCoreAPI.Api.Keys;
using System;
using System.Collections.Generic;
using EvlaVo.Interface;

namespace EvlaVo.MethodsLib
{
    internal static class KeysLocaleStorage
    {
        internal static MainKeys Keys=new MainKeys()
        {
            Umkb=new KeysUmkb
            {
                GetSemantic="",
                GetName="",
                GetValue=""
            },
            Anj=new KeysAnj
            {
                SearchConceptList=""
            }
        };

        /// <summary>
        /// These are the default locales used by Init; unlike Initialize's own fallback, the set
        /// leaves out la.
        /// </summary>
        internal static HashSet<String> cacheLocalization=new HashSet<string> {"ru", "en"};

        public static void Init(string GetSemantic,
    string GetName,
    string GetValue,
    string SearchConceptList)
        {
            Keys.Umkb=new KeysUmkb()
            {
                GetSemantic=GetSemantic,
                GetName=GetName,
                GetValue=GetValue
            };
            Keys.Anj=new KeysAnj()
            {
                SearchConceptList=SearchConceptList
            };

        }

        /// <summary>
        /// Maps the provider's keys so that NamesKey becomes GetName and TableValueKey becomes
        /// GetValue.
        /// </summary>
        public static void Init(IKeyProvider Provider)
        {
            Keys.Umkb=new KeysUmkb()
            {
                GetSemantic=Provider.SemanticKey,
                GetName=Provider.NamesKey,
                GetValue=Provider.TableValueKey
            };
            Keys.Anj=new KeysAnj()
            {
                SearchConceptList=Provider.ConceptKey
            };
        }
    }
}
