using UnityEngine;
using TMPro;

[System.Serializable]
[CreateAssetMenu(fileName = "GameFontData", menuName = "Data/GameFontData")]
public class GameFontData : ScriptableObject
{
    public TMP_FontAsset English;
    public TMP_FontAsset Korean;
    public TMP_FontAsset ChineseSimplified;
    public TMP_FontAsset ChineseTraditional;
    public TMP_FontAsset Japanese;
    public TMP_FontAsset French;
    public TMP_FontAsset German;
    public TMP_FontAsset Spanish;
    public TMP_FontAsset Portugues;
    public TMP_FontAsset Italian;
    public TMP_FontAsset Russian;
    public TMP_FontAsset Arabic;

    /// <summary>
    /// Null for any language without a branch here or with an unassigned slot.
    /// </summary>
    TMP_FontAsset GetFontAssetByLanguage(GameLanguage languge)
    {
        if (languge == GameLanguage.English) 
		{
            return English;
		}
		if (languge == GameLanguage.Korean) 
		{
            return Korean;
		}
		if (languge == GameLanguage.ChineseSimplified) 
		{
            return ChineseSimplified;
		}
		if (languge == GameLanguage.ChineseTraditional) 
		{
            return ChineseTraditional;
		}
		if (languge == GameLanguage.Japanese) 
		{
            return Japanese;
		}
		if (languge == GameLanguage.French) 
		{
            return French;
		}
		if (languge == GameLanguage.German) 
		{
            return German;
		}
		if (languge == GameLanguage.Spanish) 
		{
            return Spanish;
		}
		if (languge == GameLanguage.Portugues) 
		{
            return Portugues;
		}
		if (languge == GameLanguage.Italian) 
		{
            return Italian;
		}
		if (languge == GameLanguage.Russian) 
		{
            return Russian;
		}
		if (languge == GameLanguage.Arabic) 
		{
            return Arabic;
		}
        return null;
    }

    public TMP_FontAsset GetFont()
    {
        // Reads the language from GameController, not GameControllerBase.
        return GetFontAssetByLanguage(GameController.Instance.Language);
    }

    public string GetFontName()
    {
        var font = GetFontAssetByLanguage(GameController.Instance.Language);
        // Empty when no font is mapped, which yields <font=""> in GameTextComponent.
        if (font == null) return string.Empty;

        return font.name;
    }
}
