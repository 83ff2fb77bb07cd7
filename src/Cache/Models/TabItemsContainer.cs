/*
 * Builds cached table rows from FieldsValue items, one CacheTabUnit per row number, and returns
 * them as a list paired with mainKey. AddItem routes each item by mode. Mode 1 fills the row
 * unit's own concept, bounds and unit. Mode 2 writes bounds into the unit itself for the main
 * column and into its per-concept conditions for other columns. Other modes only create the row
 * unit. Bounds are converted through Converter.ToPrimary whenever it reports a numeric primary
 * unit id.
 */
using ECPLib.Common.UnitsCalc;
using ECPLib.Common.UnitsCalc.Models;
using System;
using System.Collections.Generic;
using UMKBCoreAPI.Models.DataBase;

namespace EvlaVo.Cache.Models
{
    public class TabItemsContainer
    {

        /// <summary>
        /// Maps column numbers to concept ids. No method here writes to it, so a column missing
        /// from it reads as 0.
        /// </summary>
        internal Dictionary<int, ulong> ColumnsData = new Dictionary<int, ulong>();
        internal Dictionary<int, CacheTabUnit> CacheItems = new Dictionary<int, CacheTabUnit>();
        internal ulong mainKey;
        internal ushort mainFieldKey;
        internal int mainColumn;

        internal CacheTabUnit GetRowUnit(FieldsValue FV)
        {
            // Get-or-create: the first item for a row registers a new empty unit, and later items
            // for that row update the same instance.
            if (CacheItems.TryGetValue((int)FV.Row, out var Out))
            {
                return Out;
            }
            else
            {
                Out = new CacheTabUnit();
                CacheItems.Add((int)FV.Row, Out);
                return Out;
            }
        }

        public (ulong, List<CacheTabUnit>) ToCacheStructure()
        {
            var Out = new List<CacheTabUnit>();
            if (CacheItems != null)
            {
                // Units come out in the dictionary's enumeration order, not sorted by row.
                foreach (var item in CacheItems)
                {
                    Out.Add(item.Value);
                }
                return (mainKey, Out);
            }
            else
            {
                return (0, Out);
            }
        }

        public void AddItem(int MainColumn, UInt16 Mode, FieldsValue FV)
        {
            // The row unit is created before the mode switch, so modes 3, 4 and unknown modes
            // still leave an empty unit for that row in the output.
            var current = GetRowUnit(FV);
            switch (Mode)
            {
                case 1:
                    RowFieldToTab(FV, current);
                    break;
                case 2:
                    if (FV.Column != mainColumn)
                    {
                        FieldToBoundNomain(FV, current);
                    }
                    else
                    {
                        FieldToBoundMain(FV, current);
                    }
                    break;
                case 3:
                    break;
                case 4:
                    break;
            }
        }

        public void FieldToBoundMain(FieldsValue FV, CacheTabUnit CU)
        {
            CU.Field = FV.Field;
            ColumnsData.TryGetValue((int)FV.Column, out var value);
            switch (FV.Type)
            {
                case "range":
                    int InfoId = 0;
                    if (FV.Id1.HasValue)
                        InfoId = (int)FV.Id1.Value;
                    // The raw bounds are stored first, so they stay in place when no primary unit
                    // is found or when a conversion reports no id.
                    CU.LowBound = FV.Value1;
                    CU.HiBound = FV.Value2;
                    // Probes by converting 1 in the unit of Id1. Only when the probe returns a
                    // numeric primary id are the bounds converted and Unit set, and Unit then uses
                    // that primary id.
                    var PrimaryUnit = Converter.ToPrimary(1, FV.Id1.ToString());
                    if (!string.IsNullOrEmpty(PrimaryUnit.id) && int.TryParse(PrimaryUnit.id, out InfoId))
                    {
                        if (FV.Value1.HasValue)
                        {
                            var Primary = Converter.ToPrimary(FV.Value1.Value, FV.Id1.ToString());
                            if (Primary.id != null)
                                CU.LowBound = Primary.value;
                        }
                        if (FV.Value2.HasValue)
                        {
                            var Primary = Converter.ToPrimary(FV.Value2.Value, FV.Id1.ToString());
                            if (Primary.id != null)
                                CU.HiBound = Primary.value;
                        }
                        // Example: Lib1 3 with primary id 42 gives Unit 3 + 42 * 10000 = 420003.
                        CU.Unit = (ulong)(FV.Lib1 + (InfoId * 10000));
                    }
                    // A column never registered in ColumnsData gives concept 0.
                    CU.Concept = value;
                    // Uses the same id * 10000 + lib packing: MasterId 1962 with Lib 25 gives
                    // 19620025.
                    CU.Id = FV.MasterId * 10000 + FV.Lib;
                    break;
                case "concept":
                    
                    break;
            }
        }

        public void FieldToBoundNomain(FieldsValue FV, CacheTabUnit CU)
        {
            // The condition's unit key starts from Id1 and switches to the primary unit id when
            // the probe returns one that parses.
            var Key = (ulong)(FV.Lib1 + FV.Id1 * 10000);
            ulong NewId;
            var PrimaryUnit = Converter.ToPrimary(1, FV.Id1.ToString());
            if (!string.IsNullOrEmpty(PrimaryUnit.id) && ulong.TryParse(PrimaryUnit.id, out NewId))
            {
                Key = (ulong)(FV.Lib1 + NewId * 10000);
            }
            
            ColumnsData.TryGetValue((int)FV.Column, out var value);            
            // Reuses the condition already stored under this column's concept, so a later item for
            // the same row and column updates it.
            if (!CU.Conditions.TryGetValue(value, out var UB))
            {
                UB = new UnitsBounds()
                {
                    Id = value,            
                };
            }

            switch (FV.Type)
            {
                case "range":
                    {
                        if (FV.Value1.HasValue)
                        {
                            // As in the main column, a failed conversion keeps the raw value.
                            UB.LowBound = Converter.ToPrimary(FV.Value1.Value, FV.Id1.ToString()).value ?? FV.Value1;
                        }
                        if (FV.Value2.HasValue)
                        {
                            UB.HiBound = Converter.ToPrimary(FV.Value2.Value, FV.Id1.ToString()).value ?? FV.Value2;
                        }
                        UB.Unit = Key;
                        UB.Id = value;
                    }
                    break;
                case "concept":
                    {
                        // The concept case moves both the unit's own id and the condition's id to
                        // Id1 * 10000 + Lib1, so the condition is stored under that id and not
                        // under the column concept used for the lookup.
                        CU.Id = (ulong)(FV.Id1 * 10000 + FV.Lib1);
                        UB.Id = (ulong)(FV.Id1 * 10000 + FV.Lib1);
                    }
                    break;
            }
            
            AddBoundsCondition(CU, UB.Id, UB);
        }

        internal void AddBoundsCondition(CacheTabUnit CU, ulong ID, UnitsBounds UB)
        {
            // Keeps one condition per id, and the last one added replaces any earlier one.
            if (!CU.Conditions.ContainsKey(ID))
                CU.Conditions.Add(ID, UB);
            else
            {
                CU.Conditions.Remove(ID);
                CU.Conditions.Add(ID, UB);
            }
        }

        internal void RowFieldToTab(FieldsValue FV, CacheTabUnit CU)
        {
            // The range and less branches run the same steps. Nothing is written unless the
            // primary-unit probe succeeds, and each bound is replaced only when its conversion
            // yields a value.
            if (FV.Type == "range")
            {
                int InfoId = 0;
                if (FV.Id1.HasValue)
                    InfoId = (int)FV.Id1.Value;
                var PrimaryUnit = Converter.ToPrimary(1, FV.Id1.ToString());
                    if (!string.IsNullOrEmpty(PrimaryUnit.id) && int.TryParse(PrimaryUnit.id, out InfoId))
                    {
                        if (FV.Value1.HasValue)
                        {
                            var Primary = Converter.ToPrimary(FV.Value1.Value, FV.Id1.ToString());
                            if (Primary.value.HasValue)
                                CU.LowBound = Primary.value;
                        }
                        if (FV.Value2.HasValue)
                        {
                            var Primary = Converter.ToPrimary(FV.Value2.Value, FV.Id1.ToString());
                            if (Primary.value.HasValue)
                                CU.HiBound = Primary.value;
                        }
                        CU.Concept = FV.MasterId * 10000 + FV.Lib;
                        CU.Field = FV.Field;
                        CU.Unit = (ulong?)(FV.Lib1 + (InfoId * 10000));
                        CU.Type = FV.Type;
                    }
            }
                
            // A concept item sets only the concept, field and type. Types other than range,
            // concept and less leave the unit unchanged.
            if (FV.Type == "concept")
            {
                CU.Concept = FV.MasterId * 10000 + FV.Lib;
                CU.Field = FV.Field;
                CU.Type = FV.Type;
            }
            if (FV.Type == "less")
            {
                int InfoId = 0;
                if (FV.Id1.HasValue)
                    InfoId = (int)FV.Id1.Value;
                var PrimaryUnit = Converter.ToPrimary(1, FV.Id1.ToString());
                if (!string.IsNullOrEmpty(PrimaryUnit.id) && int.TryParse(PrimaryUnit.id, out InfoId))
                {
                    if (FV.Value1.HasValue)
                    {
                        var Primary = Converter.ToPrimary(FV.Value1.Value, FV.Id1.ToString());
                        if (Primary.value.HasValue)
                            CU.LowBound = Primary.value;
                    }
                    if (FV.Value2.HasValue)
                    {
                        var Primary = Converter.ToPrimary(FV.Value2.Value, FV.Id1.ToString());
                        if (Primary.value.HasValue)
                            CU.HiBound = Primary.value;
                    }
                    CU.Concept = FV.MasterId * 10000 + FV.Lib;
                    CU.Field = FV.Field;
                    CU.Unit = (ulong?)(FV.Lib1 + (InfoId * 10000));
                    CU.Type = FV.Type;
                }
            }
        }
    }
}
