/*
 * Groups settable inputs in one contract: ulong ids, ReadOnlyPair ids, selected field names,
 * locale settings, a forced-default-locale flag and a response type.
 */
using System.Collections.Generic;
using UMKBCoreAPI.Models;
using UMKBCoreAPI.Models.Enums;

namespace EvlaVo.Interface.DataProviderLegacy
{
    public interface IKeyLibIds
    {
        List<ulong> LongIds { get; set; }
        List<ReadOnlyPair> LibIds { get; set; }
        HashSet<string> SelectField { get; set; }

        /// <summary>
        /// Locale, the Locales set and the ordered FirstLocales list are independent properties,
        /// and nothing here keeps them consistent.
        /// </summary>
        string Locale { get; set; }
        HashSet<string> Locales { get; set; }
        List<string> FirstLocales { get; set; }

        bool IsForcedDefaultLocale { get; set; }

        ResponseTypeID ResponseTypeID { get; set; }
    }
}
