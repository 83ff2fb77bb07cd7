// Stand-in for ECPLib: unit conversion to the primary unit, over a small table of units
// (library 56) and their factors.
using System.Collections.Generic;
using ECPLib.Common.UnitsCalc.Models;

namespace ECPLib.Common.UnitsCalc.Models
{
    /// <summary>
    /// A value in its primary unit; both members are null for an unknown unit.
    /// </summary>
    public class PrimaryValue
    {
        public string id;
        public double? value;
    }
}

namespace ECPLib.Common.UnitsCalc
{
    public static class Converter
    {
        /// <summary>
        /// Unit id (without its library) to the id of its primary unit and the factor to it.
        /// </summary>
        private static readonly Dictionary<string, (string Primary, double Factor)> Units = new Dictionary<string, (string, double)>()
        {
            { "1", ("1", 1) },        // g/L
            { "2", ("1", 10) },       // g/dL
            { "3", ("1", 0.01) },     // mg/dL
            { "4", ("4", 1) },        // mmol/L
            { "5", ("4", 0.001) },    // µmol/L
            { "6", ("6", 1) },        // year
            { "7", ("6", 1.0 / 12) }, // month
        };

        public static PrimaryValue ToPrimary(double value, string unitId)
        {
            if (unitId != null && Units.TryGetValue(unitId, out var unit))
            {
                return new PrimaryValue { id = unit.Primary, value = value * unit.Factor };
            }
            return new PrimaryValue();
        }
    }
}
