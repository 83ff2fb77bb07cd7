namespace EvlaVo.Interface
{
    /// <summary>
    /// Names of keys read from configuration; EAT_Converter.Init reads four of them through
    /// KeysLocaleStorage.
    /// </summary>
    public interface IKeyProvider
    {
        string SemanticKey { get; set; }
        string ConceptKey { get; set; }
        string AuthKey { get; set; }
        string ParsingKey { get; set; }
        string TableValueKey { get; set; }
        string NamesKey { get; set; }
        string BetweenKey { get; set; }
        string DescriptionKey { get; set; }
    }
}
