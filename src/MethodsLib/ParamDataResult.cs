/*
 * Plain holder for one parameter's result: parameter and result ids and names, IdChange, status
 * fields with a message, a value with its unit id, a counter and a cached flag.
 */
using System;

namespace EvlaVo.MethodsLib
{
    public class ParamDataResult
    {
        public int Counter { get; set; }
        public string NameParam { get; set; }
        public ulong IdParam { get; set; }
        public ulong IdChange { get; set; }
        public string NameResult { get; set; }
        public int StatusResuilt { get; set; }
        public ulong IdResult { get; set; }
        public Int16 status { get; set; }
        public string StatusMessage { get; set; }
        public Double Value { get; set; }
        public ulong IdUnit { get; set; }
        public bool cached { get; set; }
    }
}
