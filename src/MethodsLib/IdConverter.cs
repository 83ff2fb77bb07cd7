/*
 * Converts library-qualified ids between two packed forms: a uint that puts lib above seven
 * decimal digits of id, and a ulong that puts id above four decimal digits of lib.
 */
namespace EvlaVo.MethodsLib
{
    internal static class  IdConverter
    {
        public static uint ToBigUid(uint id, ushort lib)
        {
            // For example, id 123 and lib 4 give 4 * 10000000 + 123 = 40000123.
            return (uint)((lib *10000000) + id);
        }
        public static ulong ToLongUid(uint id, uint lib)
        {
            // Only the last four digits of lib are kept; id 123 and lib 4 give 1230004.
            return (((ulong)id) * 10000u + lib % 10000u);
        }
        public static (uint id, ushort lib) ToIdLibTuple(uint uid)
        {
            return (id: uid % 10000000, lib: (ushort)(uid / 10000000));
        }

        public static (uint id, ushort lib) ToIdLibTuple(ulong uid)
        {
            return ((uint)(uid / 10000u), (ushort)(uid % 10000u));
        }
        public static ulong BigToLongUid(uint big)
        {
            return ToLongUid(ToIdLibTuple(big).id, ToIdLibTuple(big).lib);
        }
        public static ulong BigToLongUid(ulong big)
        {
            return ToLongUid(ToIdLibTuple(big).id, ToIdLibTuple(big).lib);
        }
        public static uint LongToBigUid(ulong _long)
        {
            return ToBigUid(ToIdLibTuple(_long).id, ToIdLibTuple(_long).lib);
        }

    }
}
