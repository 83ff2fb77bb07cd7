using System.Collections.Generic;
using EvlaVo.MethodsLib;

namespace EvlaVo.Consts
{
    /// <summary>
    /// Fixed id lists, kept as mutable static lists, so any caller can change them for the whole
    /// process.
    /// </summary>
    public static class PairsConsts
    {
        /// <summary>
        /// Both lists hold packed long ids built by IdConverter.ToLongUid from a pair of numbers;
        /// membership tests must compare against ids built the same way.
        /// </summary>
        public static List<ulong> Increment = new List<ulong>() {
            IdConverter.ToLongUid(1962, 25), //<ta=25 taRef=1962 class=Increment  Increase Decrease /> 
		    IdConverter.ToLongUid(1967, 25) //<ta=25 taRef=1967 class=Increment degree Celsius_Max />
		};

        public static List<ulong> Decrement = new List<ulong>() {
            IdConverter.ToLongUid(1963,          25), //<ta=25 taRef=1963 class=Decrement   Increase Decrease /> 
		    IdConverter.ToLongUid(17285,          25) //<ta=25 taRef=17285 class=Decrement   Climate_env T Degree celsius grad S humidity />
		};
    }
}
