/*
 * Holds eight named string keys behind IKeyProvider so they can be handed to
 * KeysLocaleStorage.Init, which copies SemanticKey, NamesKey, TableValueKey and ConceptKey into
 * the core access keys. Values can be set by the eight-argument constructor, by Init on an
 * existing instance, or one by one through the setters.
 */
using EvlaVo.Interface;

namespace EvlaVo.MethodsLib
{
    public class HCKeyProvider : IKeyProvider
    {

        public HCKeyProvider(string SemanticKey,
                string ConceptKey,
                string AuthKey,
                string ParsingKey,
                string TableValueKey,
                string BetweenKey,
                string DescriptionKey,
                string NamesKey)
        {
            this.SemanticKey=SemanticKey;
            this.ConceptKey=ConceptKey;
            this.AuthKey=AuthKey;
            this.ParsingKey = ParsingKey;
            this.TableValueKey = TableValueKey;
            this.NamesKey = NamesKey;
            this.BetweenKey=BetweenKey;
            this.DescriptionKey=DescriptionKey;
        }

        /// <summary>
        /// Leaves every key null until Init or the setters fill them; passed to
        /// KeysLocaleStorage.Init as is, the null keys make Initialize return its missing-keys
        /// exception.
        /// </summary>
        public HCKeyProvider ()
        {

        }

        /// <summary>
        /// Makes the same assignments as the full constructor so one instance can be reused; each
        /// call overwrites all eight keys, including with null.
        /// </summary>
        public void Init(string SemanticKey,
    string ConceptKey,
    string AuthKey,
    string ParsingKey,
    string TableValueKey,
    string BetweenKey,
    string DescriptionKey,
    string NamesKey)
        {
            this.SemanticKey=SemanticKey;
            this.ConceptKey=ConceptKey;
            this.AuthKey=AuthKey;
            this.ParsingKey = ParsingKey;
            this.TableValueKey = TableValueKey;
            this.NamesKey = NamesKey;
            this.BetweenKey=BetweenKey;
            this.DescriptionKey=DescriptionKey;
        }
        public string NamesKey { get; set; }
        public string SemanticKey { get; set; }

        public string ConceptKey { get; set; }

        public string AuthKey { get; set; }
        public string ParsingKey { get; set; }
        public string TableValueKey { get; set; }
        public string BetweenKey { get; set; }
        public string DescriptionKey { get; set; }
    }
}
