/*
 * Checks how values are rated against cached table rows. A row's body bounds give -1, 0 or 1 for
 * below, within or above. Conditions on other parameters or on symptoms decide which rows apply. A
 * missing parameter or a unit mismatch gives -10. Store and AgeBounds build a value store keyed by
 * IdParam and an age condition of 18 to 60 shared by the smaller tests. The first test runs the
 * whole chain from text to rating on the shipped tables.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using EvlaVo.Cache;
using EvlaVo.MethodsLib;
using EvlaVo.Models;
using Xunit;

namespace EvlaVo.Tests
{
    public class RatingTests
    {
        /// <summary>
        /// Male is a symptom id rather than a parameter, so a Store never holds a value for it.
        /// </summary>
        private const ulong Param = 30044, Age = 40044, Male = 10011, Mmol = 40056, Year = 60056;

        /// <summary>
        /// Keys each result by its IdParam, which is how the checks below look a parameter up.
        /// </summary>
        private static Dictionary<ulong, ParamDataResult> Store(double value, double age)
        {
            return new Dictionary<ulong, ParamDataResult>
            {
                { Param, new ParamDataResult { IdParam = Param, Value = value, IdUnit = Mmol } },
                { Age, new ParamDataResult { IdParam = Age, Value = age, IdUnit = Year } },
            };
        }

        private static UnitsBounds AgeBounds()
        {
            return new UnitsBounds { Id = Age, Unit = Year, LowBound = 18, HiBound = 60, IsParametric = true };
        }

        [Fact]
        public void FinalStage_RatesANormRowAndAConditionalTable()
        {
            TestCore.UseShipped();
            var results = ParametricDataPocessing.FirstStageCommon(new List<ParamData>
            {
                new ParamData { Text = "Hemoglobin 9.5 g/dL" },
                new ParamData { Text = "Glucose 5 mmol/L" },
                new ParamData { NameParam = "Creatinine", DetailParam = "50 µmol/L" },
                new ParamData { NameParam = "Age", DetailParam = "45 year" },
            });
            ParametricDataPocessing.AddParamDataToCache(results);
            var symptoms = new ConcurrentDictionary<ulong, Symptom>();
            symptoms[Male] = new Symptom { Id = Male, Name = "Male" };

            var rated = ParametricDataPocessing.FinalStage(results, symptoms);

            // Hemoglobin 9.5 is converted to 95 in unit 10056 and rated -1, with result 10057 and
            // a change id. Glucose 5 lies inside its 3.9 to 5.5 norm, so it gets 0 and no result.
            Assert.Equal((-1, 10057ul, "Anemia", 19630025ul), (rated[10044].StatusResuilt, rated[10044].IdResult, rated[10044].NameResult, rated[10044].IdChange));
            Assert.Equal((0, 0ul), (rated[20044].StatusResuilt, rated[20044].IdResult));
            // Creatinine 50 µmol/L becomes 0.05 in unit 40056, as 130 becomes 0.13 in recognition.
            // It is rated -1 with the male symptom and an age of 45 at hand.
            Assert.Equal((-1, 60057ul, "Low muscle mass"), (rated[30044].StatusResuilt, rated[30044].IdResult, rated[30044].NameResult));
        }

        [Fact]
        public void CheckAllConditionsInRow_TakesTheHoldingRowWithFewestConditions()
        {
            var bySexAndAge = new CacheTabUnit { Id = Param, Unit = Mmol, LowBound = 1, HiBound = 4 };
            bySexAndAge.Conditions.Add(Male, new UnitsBounds { Id = Male });
            bySexAndAge.Conditions.Add(Age, AgeBounds());
            var byAge = new CacheTabUnit { Id = Param, Unit = Mmol, LowBound = 1, HiBound = 10 };
            byAge.Conditions.Add(Age, AgeBounds());
            var rows = new List<CacheTabUnit> { bySexAndAge, byAge };
            var male = new ConcurrentDictionary<ulong, Symptom>();
            male[Male] = new Symptom { Id = Male };

            // Both rows hold for a male of 45. The row with fewer conditions, byAge, is used, and
            // 5 lies within its bounds of 1 to 10.
            Assert.Equal((0, null), ParametricDataPocessing.CheckAllConditionsInRow(Store(5, 45), rows, male, true));
            // With only bySexAndAge left, 5 is above its upper bound of 4, giving 1.
            Assert.Equal((1, null), ParametricDataPocessing.CheckAllConditionsInRow(Store(5, 45), new List<CacheTabUnit> { bySexAndAge }, male, true));
            // At age 70 the age condition fails in both rows, so no rating comes back.
            Assert.Equal((null, null), ParametricDataPocessing.CheckAllConditionsInRow(Store(5, 70), rows, male, true));
        }

        [Fact]
        public void CheckOnecondition_RatesAgainstTheRowBounds()
        {
            var row = new CacheTabUnit { LowBound = 3.5, HiBound = 5 };

            // Bounds are inclusive: 3 is under 3.5 (-1), 5 equals the upper bound (0), and 6.1 is
            // over it (1). A row with neither bound gives -2.
            Assert.Equal(-1, ParametricDataPocessing.CheckOnecondition(row, new ParamDataResult { Value = 3 }));
            Assert.Equal(0, ParametricDataPocessing.CheckOnecondition(row, new ParamDataResult { Value = 5 }));
            Assert.Equal(1, ParametricDataPocessing.CheckOnecondition(row, new ParamDataResult { Value = 6.1 }));
            Assert.Equal(-2, ParametricDataPocessing.CheckOnecondition(new CacheTabUnit(), new ParamDataResult { Value = 3 }));
        }

        [Fact]
        public void CheckCTabBodyAndCheckCondition_CannotCheckAnotherUnitOrAMissingParameter()
        {
            var row = new CacheTabUnit { Id = Param, Field = "norm", Unit = Mmol, LowBound = 1, HiBound = 4 };
            var cell = AgeBounds();

            // 5 over the upper bound 4 gives 1, and age 45 within 18 to 60 gives 0. With only a
            // lower bound of 1, the value 5 passes with 0.
            Assert.Equal(1, ParametricDataPocessing.CheckCTabBody(row, Store(5, 45)));
            Assert.Equal(0, ParametricDataPocessing.CheckCondition(cell, Store(5, 45)));
            Assert.Equal(0, ParametricDataPocessing.CheckCTabBody(new CacheTabUnit { Id = Param, Field = "norm", Unit = Mmol, LowBound = 1 }, Store(5, 45)));

            // Once the row's or the condition's unit differs from the unit of the stored value,
            // nothing is compared and both checks give -10. They give the same -10 when the
            // parameter is not in the store.
            row.Unit = Year;
            cell.Unit = Mmol;
            Assert.Equal(-10, ParametricDataPocessing.CheckCTabBody(row, Store(5, 45)));
            Assert.Equal(-10, ParametricDataPocessing.CheckCondition(cell, Store(5, 45)));

            var empty = new Dictionary<ulong, ParamDataResult>();
            Assert.Equal(-10, ParametricDataPocessing.CheckCTabBody(row, empty));
            Assert.Equal(-10, ParametricDataPocessing.CheckCondition(AgeBounds(), empty));
        }

        [Fact]
        public void CheckConditionGroup_CountsMismatchesAndFlagsAFullMatch()
        {
            var row = new CacheTabUnit();
            row.Conditions.Add(Age, AgeBounds());

            // An age of 45 meets the only condition, so there is no mismatch and the row is a full
            // match.
            Assert.Equal((0, true), ParametricDataPocessing.CheckConditionGroup(Store(5, 45), row));

            // A parametric Male condition has no value in the store, which adds 10 and clears the
            // full-match flag. The list overload gives the same result for its one row.
            row.Conditions.Add(Male, new UnitsBounds { Id = Male, IsParametric = true });
            Assert.Equal((10, false), ParametricDataPocessing.CheckConditionGroup(Store(5, 45), new List<CacheTabUnit> { row }));
        }

        [Fact]
        public void ParamBounds_Check()
        {
            var bounds = AgeBounds();

            // Check gives null when the id or unit asked for is not the bound's own. A
            // non-parametric bound with no value gives 0. A missing bound is not checked, so 18
            // meets a lower bound of 18, 17 falls under it, and 51 exceeds an upper bound of 50.
            Assert.Null(bounds.Check(45, Year, Param));
            Assert.Null(bounds.Check(45, Mmol, Age));
            Assert.Equal(0, new UnitsBounds { Id = Male }.Check(null, null, Male));
            Assert.Equal(0, bounds.Check(18, Year, Age));
            Assert.Equal(0, new UnitsBounds { Id = Age, Unit = Year, LowBound = 18 }.Check(18, Year, Age));
            Assert.Equal(-1, new UnitsBounds { Id = Age, Unit = Year, LowBound = 18 }.Check(17, Year, Age));
            Assert.Equal(1, new UnitsBounds { Id = Age, Unit = Year, HiBound = 50 }.Check(51, Year, Age));
        }
    }
}
