/*
 * Fills a TextMeshProUGUI with the localized string from a GameTextSet, rebuilding it at Start and
 * on each OnLanguageChanged message.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class GameTextComponent : MonoBehaviour
{
    TextMeshProUGUI text;

    [Header("Data")]
    public GameTextSet gameTextSet;
	public GameFontData gameFontData;

	[Header("Properties")]
	public bool upperCase;
	public string formatString = string.Empty;

    public void Awake()
    {
        Messenger.AddListener("OnLanguageChanged", SetText);
        text = GetComponent<TextMeshProUGUI>();

        if (text == null)
        {
            throw new MissingComponentException("There is no TextMeshProUGUI component.");
        }

		// The inspector font size becomes the ceiling for auto-sizing, so longer translations
		// shrink to fit but never grow past it.
		text.fontSizeMax = text.fontSize;
		text.enableAutoSizing = true;
	}

	void Start()
	{
		SetText();
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("OnLanguageChanged", SetText);
	}

    void SetText()
    {
        if (text == null)
            return;

		string formattedText = gameTextSet.Text;

		// The placeholder is replaced before uppercasing. For example, formatString "Level <text>"
		// with text "Start" and upperCase set gives "LEVEL START".
		if ( formatString != string.Empty )
			formattedText = formatString.Replace ( "<text>", formattedText );

		if ( upperCase )
			formattedText = formattedText.ToUpper ();

		// Wraps the text in a rich-text font tag that names the language's font asset.
		if (gameFontData != null)
		    formattedText = "<font=\"" + gameFontData.GetFontName () + "\">" + formattedText + "</font>";

        text.SetText(formattedText);
	}
}
