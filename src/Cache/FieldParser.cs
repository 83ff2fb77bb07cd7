/*
 * Maps a field tag to the small number used in cache keys through a fixed lookup table, and
 * returns 0 for any tag that is not in the table.
 */
using System.Collections.Generic;

namespace EvlaVo.Cache
{
    public static class FieldParser
    {
        private static Dictionary<string, ushort> FieldsNums = new Dictionary<string, ushort>()
        {
            { "",                                                 0 },
            { "EATField",                                              1 },
            { "ttt",                                               16 },
            { "sddssd",                                               17 },
        };
        public static ushort TryGetNumeric(string field)
        {
            // A null tag makes TryGetValue throw rather than return 0.
            if (FieldsNums.TryGetValue(field, out var num))
                return num;
            return 0;
        }
    }
}
