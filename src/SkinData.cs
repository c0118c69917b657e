/*
 * A skin's id, tier, colour and sprites; SnakeDisplayer shows the head sprite and the colour.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SkinData", menuName = "Data/SkinData")]
public class SkinData : ScriptableObject
{
    public string id;
    public SkinTier tier;
    public Color skinColor;
    public Sprite headSprite;
    public Sprite largeSprite;
}
