/*
 * Base class that carries an id, optional bounds and an optional unit, and tests a value against
 * them.
 */
namespace EvlaVo.Cache
{
    public class IParamBounds
    {
        public ulong Id { get; set; }
        public double? LowBound { get; set; }
        public double? HiBound { get; set; }
        public ulong? Unit { get; set; }

        /// <summary>
        /// Returns null when the id differs, or when a unit is set and the given unit differs or
        /// the value is missing. With no unit set, a matching id always gives 0.
        /// </summary>
        public int? Check(double? val, ulong? unit, ulong id)
        {
            if (id == Id && Unit.HasValue && Unit == unit && val.HasValue)
            {
                return checkConditions(val.Value);
            }
            else if (id == Id && !Unit.HasValue)
            {
                return 0;
            }
            return null;
        }

        private int checkConditions(double Val)
        {
            // Returns -1 below the range, 0 inside it and 1 above it. With bounds 10 and 20, a
            // value of 5 gives -1, 15 gives 0 and 25 gives 1. With no bounds set the result is 0.
            if (LowBound != null && HiBound != null)
            {
                if (Val <= HiBound && Val >= LowBound)
                {
                    return 0;
                }
                else if (Val <= HiBound)
                    return -1;
                else
                    return 1;
            }
            else if (HiBound != null)
            {
                if (Val <= HiBound)
                    return 0;
                else
                    return 1;
            }
            else if (LowBound != null)
            {
                // A value equal to the lower bound counts as inside, as with both bounds set.
                if (Val < LowBound)
                {
                    return -1;
                }
                else
                    return 0;
            }
            return 0;
        }
    }
}
