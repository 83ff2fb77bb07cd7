/*
 * Checks what CheckParametricData reports for one parameter id, loading its tables into the cache
 * on first use. The result holds two flags, a text, the primary unit, and the scale bounds with a
 * text. The cases are an id of library 57, a norm-only table, a norm with a scale in another unit,
 * a table with only conditional rows, and a core that answers with nothing.
 */
using System.Collections.Generic;
using EvlaVo.Cache;
using EvlaVo.MethodsLib;
using UMKBCoreAPI.Models.DataBase;
using Xunit;

namespace EvlaVo.Tests
{
    public class DescribeTests
    {
        [Fact]
        public void CheckParametricData_DescribesAParameter()
        {
            TestCore.Use("""
                {"tables": [
                  {"param": 970044, "cells": [
                    {"row": 0, "column": 0, "field": "norm", "type": "range", "id1": 2, "lib1": 56, "value1": 12, "value2": 16}]},
                  {"param": 980044, "cells": [
                    {"row": 0, "column": 0, "field": "norm", "type": "range", "id1": 4, "lib1": 56, "value1": 3.9, "value2": 5.5},
                    {"row": 1, "column": 0, "field": "scale", "type": "range", "id1": 5, "lib1": 56, "value1": 1000, "value2": 30000}]},
                  {"param": 1010044, "cells": [
                    {"row": 0, "column": 0, "field": "table", "type": "header", "id1": 4, "lib1": 44},
                    {"row": 0, "column": 1, "field": "table", "type": "header", "id1": 141, "lib1": 912},
                    {"row": 1, "column": 0, "field": "table", "type": "range", "id1": 6, "lib1": 56, "value1": 18, "value2": 60},
                    {"row": 1, "column": 1, "field": "table", "type": "range", "id1": 4, "lib1": 56, "value1": 1, "value2": 10}]}]}
                """);

            // 970057 is concept 97 of library 57. Every field of the answer is empty, and nothing
            // is loaded into the cache.
            Assert.Equal((false, false, null, 0ul, (null, null, null)), ParametricDataPocessing.CheckParametricData(970057));
            Assert.False(CacheManager.CheckTabsInCacheZENDARIA(970057));

            Assert.False(CacheManager.CheckTabsInCacheZENDARIA(970044));
            // The first call loads 970044. Its norm cell is in unit 2 × 10000 + 56 = 20056, yet
            // the answer gives the primary unit 10056.
            Assert.Equal((true, true, "", 10056ul, (null, null, null)), ParametricDataPocessing.CheckParametricData(970044));
            Assert.True(CacheManager.CheckTabsInCacheZENDARIA(970044));

            // The scale of 1000 to 30000, stored in unit 50056, comes back as 1 to 30 in the
            // norm's unit 40056.
            Assert.Equal((true, true, "", 40056ul, (1d, 30d, "")), ParametricDataPocessing.CheckParametricData(980044));
            // A table made only of a header row and a range row reports no text, no unit and no
            // scale, though both flags are true.
            Assert.Equal((true, true, null, 0ul, (null, null, null)), ParametricDataPocessing.CheckParametricData(1010044));

            // A core that answers with no entry, then with a null entry, for an id with no table.
            ParametricDataPocessing.Init(new GivenCore { Values = new List<List<FieldsValue>>() });
            // An empty answer and a null entry are both taken as no table: the second flag is
            // false while the first stays true.
            Assert.Equal((true, false, null, 0ul, (null, null, null)), ParametricDataPocessing.CheckParametricData(990044));
            ParametricDataPocessing.Init(new GivenCore { Values = new List<List<FieldsValue>> { null } });
            Assert.Equal((true, false, null, 0ul, (null, null, null)), ParametricDataPocessing.CheckParametricData(990044));
        }
    }
}
