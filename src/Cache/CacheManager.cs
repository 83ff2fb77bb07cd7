/*
 * Keeps one process-wide concurrent store of row-unit lists, keyed by an id plus a field number
 * that FieldParser derives from a tag. The ZENDARIA variants skip the tag and always use field
 * number 1. Writers replace any list already stored under the key. Readers get the stored list or
 * null.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace EvlaVo.Cache
{
    public static class CacheManager
    {
        /// <summary>
        /// Keys match by both id and field number through the Equals and GetHashCode overrides of
        /// CacheTabUnitHdr.
        /// </summary>
        private static ConcurrentDictionary<CacheTabUnitHdr, List<CacheTabUnit>> ValTabs = new ConcurrentDictionary<CacheTabUnitHdr, List<CacheTabUnit>>();

        public static bool TryAddValTabs(ulong id, string Tag, List<CacheTabUnit> Tabs)
        {
            CacheTabUnitHdr key = new CacheTabUnitHdr(id, FieldParser.TryGetNumeric(Tag));
            if (ValTabs.TryAdd(key, Tabs))
            {
                return true;
            }
            else
            {
                // An existing key is removed and set again, so the new list replaces the old one,
                // but the call still returns false.
                ValTabs.TryRemove(key, out _);
                ValTabs[key] = Tabs;
            }
            return false;
        }

        public static bool TryAddValTabsZENDARIA(ulong id, List<CacheTabUnit> Tabs)
        {
            CacheTabUnitHdr key = new CacheTabUnitHdr(id, 1);
            if (ValTabs.TryAdd(key, Tabs))
            {
                return true;
            }
            else
            {
                ValTabs.TryRemove(key, out _);
                ValTabs[key] = Tabs;
            }
            return false;
        }

        /// <summary>
        /// Returns null when nothing is cached.
        /// </summary>
        public static List<CacheTabUnit> TryGetTabs(ulong id, string Tag)
        {
            // A tag that is not in the table gives field number 0, so it reads the same slot as
            // every other unmapped tag.
            ValTabs.TryGetValue(new CacheTabUnitHdr(id, FieldParser.TryGetNumeric(Tag)), out var Out);

            return Out;
        }

        public static List<CacheTabUnit> TryGetTabsZENDARIA(ulong id)
        {
            ValTabs.TryGetValue(new CacheTabUnitHdr(id, 1), out var Out);
            return Out;
        }

        public static bool CheckTabsInCacheZENDARIA(ulong id)
        {
            return ValTabs.ContainsKey(new CacheTabUnitHdr(id, 1));
        }

        public static bool CheckTabsInCache(ulong id, string Tag)
        {
            return ValTabs.ContainsKey(new CacheTabUnitHdr(id, FieldParser.TryGetNumeric(Tag)));
        }
    }
}
