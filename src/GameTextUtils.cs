using UnityEngine;

/// <summary>
/// Helpers that pick a GameLanguage: one steps through the supported languages in a fixed cycle,
/// and the other maps the device's system language, defaulting to English.
/// </summary>
public static class GameTextUtils
{
    /// <summary>
    /// The order is English, Korean, ChineseSimplified, ChineseTraditional, Japanese, French,
    /// German, Spanish, Portugues, Italian, Russian, Arabic. After Arabic, and for any other value,
    /// it wraps back to English. For example, Russian returns Arabic, and the next call returns
    /// English.
    /// </summary>
    public static GameLanguage GetNextLanguage()
    {
        // Reads GameController.Instance.Language afresh in each comparison, and the caller must
        // assign the result for anything to change.
        if (GameController.Instance.Language == GameLanguage.English)
            return GameLanguage.Korean;
        else if (GameController.Instance.Language == GameLanguage.Korean)
            return GameLanguage.ChineseSimplified;
        else if (GameController.Instance.Language == GameLanguage.ChineseSimplified)
            return GameLanguage.ChineseTraditional;
        else if (GameController.Instance.Language == GameLanguage.ChineseTraditional)
            return GameLanguage.Japanese;
        else if (GameController.Instance.Language == GameLanguage.Japanese)
            return GameLanguage.French;
        else if (GameController.Instance.Language == GameLanguage.French)
            return GameLanguage.German;
        else if (GameController.Instance.Language == GameLanguage.German)
            return GameLanguage.Spanish;
        else if (GameController.Instance.Language == GameLanguage.Spanish)
            return GameLanguage.Portugues;
        else if (GameController.Instance.Language == GameLanguage.Portugues)
            return GameLanguage.Italian;
        else if (GameController.Instance.Language == GameLanguage.Italian)
            return GameLanguage.Russian;
        else if (GameController.Instance.Language == GameLanguage.Russian)
            return GameLanguage.Arabic;
        else
            return GameLanguage.English;
    }

    public static GameLanguage GetSystemLanguage()
    {
        // Any system language without a branch, such as Dutch, keeps this English default.
        GameLanguage returnLanguage = GameLanguage.English;

		// At most one of these comparisons can match, so their order does not change the result.
		if ( Application.systemLanguage == SystemLanguage.English )
			returnLanguage = GameLanguage.English;
		if ( Application.systemLanguage == SystemLanguage.Korean )
            returnLanguage = GameLanguage.Korean;
        if ( Application.systemLanguage == SystemLanguage.ChineseSimplified )
            returnLanguage = GameLanguage.ChineseSimplified;
        if ( Application.systemLanguage == SystemLanguage.ChineseTraditional )
            returnLanguage = GameLanguage.ChineseTraditional;
        if ( Application.systemLanguage == SystemLanguage.Japanese )
            returnLanguage = GameLanguage.Japanese;
        if ( Application.systemLanguage == SystemLanguage.French )
            returnLanguage = GameLanguage.French;
        if ( Application.systemLanguage == SystemLanguage.German )
            returnLanguage = GameLanguage.German;
        if ( Application.systemLanguage == SystemLanguage.Spanish )
			returnLanguage = GameLanguage.Spanish;
        // Unity's Portuguese maps to the GameLanguage member spelled Portugues.
        if ( Application.systemLanguage == SystemLanguage.Portuguese )
			returnLanguage = GameLanguage.Portugues;
        if ( Application.systemLanguage == SystemLanguage.Italian )
			returnLanguage = GameLanguage.Italian;
        if ( Application.systemLanguage == SystemLanguage.Russian )
			returnLanguage = GameLanguage.Russian;
        if ( Application.systemLanguage == SystemLanguage.Arabic )
            returnLanguage = GameLanguage.Arabic;

        return returnLanguage;
    }
}
