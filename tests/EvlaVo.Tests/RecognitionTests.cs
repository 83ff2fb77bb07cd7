/*
 * Checks FirstStageCommon. It turns free text, or a name with an optional detail, into a parameter
 * id, name, value and unit in the primary unit, and sets a negative status where nothing is
 * recognised. The second half puts in a GivenCore with fixed answers to cover a parse that finds
 * nothing.
 */
using System.Collections.Generic;
using EvlaVo.MethodsLib;
using UMKBCoreAPI.Models.Api.Responses.Anj;
using UMKBCoreAPI.Models.Api.Responses.Pars;
using Xunit;

namespace EvlaVo.Tests
{
    public class RecognitionTests
    {
        [Fact]
        public void FirstStageCommon_RecognisesTextNameAndDetail()
        {
            TestCore.UseShipped();

            var results = ParametricDataPocessing.FirstStageCommon(new List<ParamData>
            {
                new ParamData { Text = "Hemoglobin 9.5 g/dL" },
                new ParamData { NameParam = "glucose" },
                new ParamData { NameParam = "Creatinine", DetailParam = "130 µmol/L" },
                new ParamData { Text = "nothing known here" },
                new ParamData { NameParam = "Ferritin" },
            });

            // 9.5 in unit 20056 becomes 95 in 10056, and a name alone leaves value and unit at 0.
            // 130 µmol/L becomes 0.13 in 40056; that value is compared to 9 decimal places because
            // the conversion need not be exact.
            Assert.Equal((10044ul, "Hemoglobin", 95d, 10056ul), (results[0].IdParam, results[0].NameParam, results[0].Value, results[0].IdUnit));
            Assert.Equal((20044ul, "Glucose", 0d, 0ul), (results[1].IdParam, results[1].NameParam, results[1].Value, results[1].IdUnit));
            Assert.Equal((30044ul, "Creatinine", 40056ul), (results[2].IdParam, results[2].NameParam, results[2].IdUnit));
            Assert.Equal(0.13, results[2].Value, 9);
            // Text in which nothing is found gives status -2, and the lone name Ferritin gives -4.
            Assert.Equal((short)-2, results[3].status);
            Assert.Equal((short)-4, results[4].status);

            // A core whose answer holds only the text as a whole, with nothing found in it.
            ParametricDataPocessing.Init(new GivenCore
            {
                Concepts = new List<List<FoundConcept>> { new List<FoundConcept> { new FoundConcept { Id = 2, Lib = 44, Name = "Glucose" } } },
                Meanings = new List<List<MeaningFragment>> { new List<MeaningFragment> { new MeaningFragment { MeaningObject = new List<MeaningItem>() } } },
            });
            var wholeTextOnly = ParametricDataPocessing.FirstStageCommon(new List<ParamData>
            {
                new ParamData { Text = "unknown" },
                new ParamData { NameParam = "Glucose", DetailParam = "high" },
            });

            // A whole-text fragment alone is no finding, so the text still gets -2. The name is
            // found by concept search as 2 × 10000 + 44 = 20044, and the detail "high" leaves the
            // value at 0.
            Assert.Equal((short)-2, wholeTextOnly[0].status);
            Assert.Equal((20044ul, "Glucose", 0d), (wholeTextOnly[1].IdParam, wholeTextOnly[1].NameParam, wholeTextOnly[1].Value));
        }
    }
}
