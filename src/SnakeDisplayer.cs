using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The snake's head in a skin with its level, as on the challenge result.
/// </summary>
public class SnakeDisplayer : MonoBehaviour
{
    public Image image;
    public TextMeshProUGUI level;

    public void Setup(int level, SkinData skin)
    {
        this.level.text = "x" + level;
        image.sprite = skin.headSprite;
        image.color = skin.skinColor;
    }
}
