/*
 * Keeps the TextMeshProUGUI font on this object matched to the current language. It applies the
 * GameFontData font at Start and again on every OnLanguageChanged message until the object is
 * destroyed.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class GameFontComponent : MonoBehaviour
{
    TextMeshProUGUI text;

    [Header("Data")]
    public GameFontData gameFontData;

    void Awake()
    {
        Messenger.AddListener("OnLanguageChanged", SetFont);
        text = GetComponent<TextMeshProUGUI>();

        if (text == null)
        {
            throw new MissingComponentException("There is no TextMeshProUGUI component.");
        }
    }

    void Start()
    {
        SetFont();
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("OnLanguageChanged", SetFont);
    }

    void SetFont()
    {
        if (text == null)
            return;

        text.font = gameFontData.GetFont();
    }
}
