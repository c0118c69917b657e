/*
 * A ScriptableObject holding quality and resolution settings, with a SetQuality hook that does
 * nothing here.
 */
using UnityEngine;

public class QualityDataBase : ScriptableObject
{
    public bool forceResolution;
    public GameQuality quality = GameQuality.Best;
    public int resolution = 1920;

    public virtual void SetQuality()
    {
    }
}
