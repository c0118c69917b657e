/*
 * Asset that maps each supported GameLanguage to a TextMeshPro font, looked up with the language
 * held by GameController.Instance.
 */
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
    /// Returns null when no branch matches the language.
    /// </summary>
    TMP_FontAsset GetFontAssetByLanguage(GameLanguage language)
    {
        if (language == GameLanguage.English) 
		{
            return English;
		}
		if (language == GameLanguage.Korean) 
		{
            return Korean;
		}
		if (language == GameLanguage.ChineseSimplified) 
		{
            return ChineseSimplified;
		}
		if (language == GameLanguage.ChineseTraditional) 
		{
            return ChineseTraditional;
		}
		if (language == GameLanguage.Japanese) 
		{
            return Japanese;
		}
		if (language == GameLanguage.French) 
		{
            return French;
		}
		if (language == GameLanguage.German) 
		{
            return German;
		}
		if (language == GameLanguage.Spanish) 
		{
            return Spanish;
		}
		if (language == GameLanguage.Portugues) 
		{
            return Portugues;
		}
		if (language == GameLanguage.Italian) 
		{
            return Italian;
		}
		if (language == GameLanguage.Russian) 
		{
            return Russian;
		}
		if (language == GameLanguage.Arabic) 
		{
            return Arabic;
		}
        return null;
    }

    /// <summary>
    /// Reads the language at call time, so each call reflects the latest switch.
    /// </summary>
    public TMP_FontAsset GetFont()
    {
        return GetFontAssetByLanguage(GameController.Instance.Language);
    }

    /// <summary>
    /// Gives the asset's name for use in a rich-text font tag, or an empty string when no font is
    /// found.
    /// </summary>
    public string GetFontName()
    {
        var font = GetFontAssetByLanguage(GameController.Instance.Language);
        if (font == null) return string.Empty;

        return font.name;
    }
}
