/// <summary>
/// Twelve languages; English, listed first, is the enum's default value.
/// </summary>
public enum GameLanguage
{
    English,
    Korean,
    ChineseSimplified,
    ChineseTraditional,
    Japanese,
    French,
    German,
    Spanish,
    Portugues,
    Italian,
    Russian,
    Arabic
}
