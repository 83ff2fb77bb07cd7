/*
 * Combines integer hash codes by shifting and XOR-ing them.
 */
namespace EvlaVo.Cache
{
    public static class HashCodeHelper
    {
        public static int Combine(int x, int y)
        {
            // Example: Combine(5, 3) is (3 << 1) ^ 5 = 6 ^ 5 = 3.
            unchecked
            {
                // Overflow is fine, just wrap
                return (int)((((long)y) << 1) ^ x);
            }
        }

        public static int Combine(params int[] args)
        {
            unchecked
            {
                ulong result = 0;
                for(int i = 0; i < args.Length; i++)
                {
                    // Each argument is shifted left by its index before the XOR, so [1, 1] gives 1
                    // ^ 2 = 3. The final cast keeps only the low 32 bits.
                    result ^= (((ulong)args[i]) << i);
                }
                return (int)result;
            }
        }
    }
}
