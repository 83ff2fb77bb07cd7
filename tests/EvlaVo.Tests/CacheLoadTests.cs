/*
 * Exercises how value tables are loaded into the static CacheManager. ParametricDataPocessing
 * reads a parameter's cells from the core set up by TestCore, turns them into CacheTabUnit rows
 * with bounds, units and conditions, and stores them under the parameter's long id.
 * TryGetTabsZENDARIA and CheckTabsInCacheZENDARIA then find them there. The tests check which ids
 * are loaded, skipped or replaced, how units and header cells reach a row, what message a
 * malformed table leaves, and how CacheManager keeps one slot per id and tag.
 */
using System.Collections.Generic;
using EvlaVo.Cache;
using EvlaVo.Cache.Models;
using EvlaVo.MethodsLib;
using UMKBCoreAPI.Models.DataBase;
using Xunit;

namespace EvlaVo.Tests
{
    public class CacheLoadTests
    {
        [Fact]
        public void AddParamDataToCache_LoadsMissesAndLeavesTheMessageOnTheFaultyParameter()
        {
            // Long ids here read as concept id times 10000 plus library, so 920044 is concept 92
            // of library 44. Table 910044 has two range cells in one row and no header row. Table
            // 940044 has a header row and a range row below it.
            TestCore.Use("""
                {"tables": [
                  {"param": 910044, "cells": [
                    {"row": 0, "column": 0, "field": "table", "type": "range", "id1": 1, "lib1": 56, "value1": 1},
                    {"row": 0, "column": 1, "field": "table", "type": "range", "id1": 1, "lib1": 56, "value1": 2}]},
                  {"param": 920044, "cells": [
                    {"row": 0, "column": 0, "field": "norm", "type": "range", "id1": 1, "lib1": 56, "value1": 120, "value2": 160}]},
                  {"param": 940044, "cells": [
                    {"row": 0, "column": 0, "field": "table", "type": "header", "id1": 4, "lib1": 44},
                    {"row": 0, "column": 1, "field": "table", "type": "header", "id1": 141, "lib1": 912},
                    {"row": 1, "column": 0, "field": "table", "type": "range", "id1": 99, "lib1": 56, "value1": 18, "value2": 60},
                    {"row": 1, "column": 1, "field": "table", "type": "range", "value1": 1, "value2": 10}]}]}
                """);
            // The first result has no IdParam, so it stays at 0, and the first assertion shows it
            // gets no message.
            var results = new List<ParamDataResult>
            {
                new ParamDataResult(), new ParamDataResult { IdParam = 910044 }, new ParamDataResult { IdParam = 920044 },
                new ParamDataResult { IdParam = 940044 }
            };

            // The faulty table leaves its message only on its own entry and does not stop 920044
            // and 940044 from loading.
            ParametricDataPocessing.AddParamDataToCache(results);

            Assert.Null(results[0].StatusMessage);
            Assert.Equal("incorrect valtab data from CoreStorage", results[1].StatusMessage);
            Assert.Null(results[2].StatusMessage);
            var norm = Assert.Single(CacheManager.TryGetTabsZENDARIA(920044));
            // The norm cell's unit, id1 1 with lib1 56, comes out as 1 × 10000 + 56 = 10056.
            Assert.Equal(("norm", 120d, 160d, 10056ul), (norm.Field, norm.LowBound, norm.HiBound, norm.Unit));
            // Bounds in a unit the converter does not know stay as they are.
            var row = CacheManager.TryGetTabsZENDARIA(940044).Find(x => x.Id == 940044);
            Assert.Equal((1d, 10d, (ulong?)null), (row.LowBound, row.HiBound, row.Unit));
            // Column 0 of the range row becomes a condition keyed by its column's header, 4 ×
            // 10000 + 44 = 40044. The condition keeps the bounds 18 to 60 in unit 99 × 10000 + 56
            // = 990056.
            var age = row.Conditions[40044];
            Assert.Equal((18d, 60d, 990056ul), (age.LowBound, age.HiBound, age.Unit));
        }

        [Fact]
        public void AddParamDataToCache_SkipsCachedIds_TryAddParamDataToCache_ReplacesThem()
        {
            TestCore.UseShipped();
            var seeded = new List<CacheTabUnit>();
            // Seeds an empty slot under the tag that TryGetTabsZENDARIA reads, so 20044 already
            // counts as cached.
            CacheManager.TryAddValTabs(20044, "EATField", seeded);
            var glucose = new List<ParamDataResult> { new ParamDataResult { IdParam = 20044 } };

            // AddParamDataToCache passes over an id that is already cached, so the seeded list
            // stays in place.
            ParametricDataPocessing.AddParamDataToCache(glucose);
            Assert.Same(seeded, CacheManager.TryGetTabsZENDARIA(20044));

            // TryAddParamDataToCache loads the id anyway, and the shipped norm row of 3.9 to 5.5
            // in unit 40056 takes the place of the seeded list.
            ParametricDataPocessing.TryAddParamDataToCache(glucose);
            var norm = Assert.Single(CacheManager.TryGetTabsZENDARIA(20044));
            Assert.Equal((3.9, 5.5, 40056ul), (norm.LowBound, norm.HiBound, norm.Unit));
        }

        [Fact]
        public void SecondStageCommon_LoadsNormAndScaleRowsInThePrimaryUnit()
        {
            TestCore.UseShipped();

#pragma warning disable CS0618
            ParametricDataPocessing.SecondStageCommon(new List<ParamDataResult> { new ParamDataResult { IdParam = 20044 } });
#pragma warning restore CS0618

            var rows = CacheManager.TryGetTabsZENDARIA(20044);
            var norm = rows.Find(x => x.Field == "norm");
            var scale = rows.Find(x => x.Field == "scale");
            Assert.Equal(2, rows.Count);
            Assert.Equal((3.9, 5.5, 40056ul), (norm.LowBound, norm.HiBound, norm.Unit));
            Assert.Equal((1d, 30d, 40056ul), (scale.LowBound, scale.HiBound, scale.Unit));

            // With a core that answers the value request with no tables, nothing is cached for
            // 1000044.
            ParametricDataPocessing.Init(new GivenCore { Values = new List<List<FieldsValue>>() });
#pragma warning disable CS0618
            ParametricDataPocessing.SecondStageCommon(new List<ParamDataResult> { new ParamDataResult { IdParam = 1000044 } });
#pragma warning restore CS0618
            Assert.False(CacheManager.CheckTabsInCacheZENDARIA(1000044));
        }

        [Fact]
        public void AggregateValTabData_PacksTheHeaderOfAOneHeaderTable()
        {
            // With a single header cell, the row's Concept is that header's id, 7 × 10000 + 11 =
            // 70011, and its Id is the long id passed in.
            ParametricDataPocessing.AggregateValTabData(930044, new List<FieldsValue>
            {
                new FieldsValue { Row = 0, Column = 0, Field = "table", Type = "header", Id1 = 7, Lib1 = 11 },
                new FieldsValue { Row = 1, Column = 0, Field = "table", Type = "range", Id1 = 1, Lib1 = 56, Value1 = 1, Value2 = 2, MasterId = 93, Lib = 44 },
            });

            var row = Assert.Single(CacheManager.TryGetTabsZENDARIA(930044));
            Assert.Equal((70011ul, 930044ul), (row.Concept, row.Id));
        }

        [Fact]
        public void AggregateValTabData_RefusesAHeaderField()
        {
            // This overload fills a TabItemsContainer and returns a message instead of caching. A
            // body cell whose field is header makes it return this text.
            var message = ParametricDataPocessing.AggregateValTabData(new TabItemsContainer(), new List<FieldsValue>
            {
                new FieldsValue { Row = 0, Column = 0, Field = "table", Type = "header", Id1 = 7, Lib1 = 11 },
                new FieldsValue { Row = 1, Column = 0, Field = "header", Type = "range", Id1 = 1, Lib1 = 56 },
            });

            Assert.Equal("unbeliveous mistake", message);
        }

        [Fact]
        public void CacheManager_AddsReplacesAndSharesSlots()
        {
            var first = new List<CacheTabUnit>();
            var second = new List<CacheTabUnit>();
            var untagged = new List<CacheTabUnit>();

            // TryAddValTabs gives true when it fills a new slot and false when it overwrites one;
            // the list added later is the one kept.
            Assert.True(CacheManager.TryAddValTabs(950044, "EATField", first));
            Assert.False(CacheManager.TryAddValTabs(950044, "EATField", second));
            Assert.Same(second, CacheManager.TryGetTabsZENDARIA(950044));

            // A tag other than EATField gets a separate slot, apart from the EATField slot of the
            // same id. An empty tag reads that same separate slot.
            Assert.True(CacheManager.TryAddValTabs(950044, "unknown tag", untagged));
            Assert.Same(untagged, CacheManager.TryGetTabs(950044, ""));
            // An id that was never added is absent under any tag and reads as null.
            Assert.False(CacheManager.CheckTabsInCache(960044, ""));
            Assert.Null(CacheManager.TryGetTabs(960044, "EATField"));
        }
    }
}
