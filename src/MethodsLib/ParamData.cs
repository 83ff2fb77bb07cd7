/*
 * Plain holder for one parameter: its id, unit id, numeric value and text fields, plus a public
 * nullable _innerId field.
 */
namespace EvlaVo.MethodsLib
{
    public class ParamData
    {
        public ulong IdParam { get; set; }
        public ulong IdUnit { get; set; }
        public double Value { get; set; }
        public string Text { get; set; }
        public string NameParam { get; set; }
        public string DetailParam { get; set; }

        public int? _innerId;
    }
}
