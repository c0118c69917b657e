/*
 * Asset that holds one translation per supported language and returns the one for the current
 * GameControllerBase language, falling back to English when that translation is left empty.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "GameTextSet", menuName = "Data/GameTextSet")]
public class GameTextSet : ScriptableObject
{
    /// <summary>
    /// English serves as the fallback for every other language, so it is the only field with a
    /// non-empty default.
    /// </summary>
    [Multiline]
    public string English = "English";
    [Multiline]
    public string Korean = string.Empty;
    [Multiline]
    public string ChineseSimplified = string.Empty;
    [Multiline]
    public string ChineseTraditional = string.Empty;
    [Multiline]
    public string Japanese = string.Empty;
    [Multiline]
    public string French = string.Empty;
    [Multiline]
    public string German = string.Empty;
    [Multiline]
    public string Spanish = string.Empty;
    [Multiline]
    public string Portugues = string.Empty;
    [Multiline]
    public string Italian = string.Empty;
    [Multiline]
    public string Russian = string.Empty;
    [Multiline]
    public string Arabic = string.Empty;

    public string GetTextByLanguage(GameLanguage language)
    {
        // Stays empty for a language with no matching case, which then also falls back to English.
        string returnString = string.Empty;

        switch (language)
        {
            case GameLanguage.English:
                returnString = English;
                break;

            case GameLanguage.Korean:
                returnString = Korean;
                break;

            case GameLanguage.ChineseSimplified:
                returnString = ChineseSimplified;
                break;

            case GameLanguage.ChineseTraditional:
                returnString = ChineseTraditional;
                break;

            case GameLanguage.Japanese:
                returnString = Japanese;
                break;

            case GameLanguage.French:
                returnString = French;
                break;

            case GameLanguage.German:
                returnString = German;
                break;

            case GameLanguage.Spanish:
                returnString = Spanish;
                break;

            case GameLanguage.Portugues:
                returnString = Portugues;
                break;

            case GameLanguage.Italian:
                returnString = Italian;
                break;

            case GameLanguage.Russian:
                returnString = Russian;
                break;

            case GameLanguage.Arabic:
                returnString = Arabic;
                break;
        }

        // An empty translation returns English instead, so a Korean player sees the English text
        // until Korean is filled in. If English is empty too, the result is empty.
        if (returnString == string.Empty)
        {
            return English;
        }
        
        return returnString;
    }

    public string Text
    {
        // Evaluated on every read, so a language change shows up on the next call without any
        // caching.
        get { return GetTextByLanguage(GameControllerBase.Instance.Language); }
    }
}
