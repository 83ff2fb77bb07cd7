/*
 * Describes one cached table row: its field, type and concept, plus conditions keyed by concept
 * that can nest through ConditionsFrstL. Both types inherit the id, bounds, unit and Check of
 * IParamBounds.
 */
using System;
using System.Collections.Generic;


namespace EvlaVo.Cache
{
    public class CacheTabUnit: IParamBounds
    {
        public string Field { get; set; }
        public string Type { get; set; }
        public ulong Concept { get; set; }

        public Dictionary<ulong, UnitsBounds> Conditions { get; set; } = new Dictionary<ulong, UnitsBounds>();
    }

    public class UnitsBounds:IParamBounds
    {
        public bool IsParametric { get; set; }
        public Dictionary<ulong, UnitsBounds> ConditionsFrstL { get; set; }
    }
}
